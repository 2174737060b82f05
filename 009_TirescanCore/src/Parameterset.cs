/*
 * Holds a named set of tread-depth thresholds and applicable tire seasons, and converts it to and
 * from TireRatingParams. Being a struct, it is copied on assignment, so a setter changes only the
 * copy at hand. Equality looks only at the name and the four depth values; seasons and the default
 * season are ignored.
 */
using System;
using System.Linq;
using Tirescan.Data;

namespace Tirescan.Core
{
   public struct Parameterset
   {
      string name;
      public string Name
      {
         readonly get
         {
            return name;
         }
         set
         {
            name = value;
         }
      }
      float marginalDepth;
      public float MarginalDepth
      {
         readonly get
         {
            return marginalDepth;
         }
         set
         {
            marginalDepth = value;
         }
      }
      float criticalDepth;
      public float CriticalDepth
      {
         readonly get
         {
            return criticalDepth;
         }
         set
         {
            criticalDepth = value;
         }
      }
      float marginalShoulderDepth;
      public float MarginalShoulderDepth
      {
         readonly get
         {
            return marginalShoulderDepth;
         }
         set
         {
            marginalShoulderDepth = value;
         }
      }
      float criticalShoulderDepth;
      public float CriticalShoulderDepth
      {
         readonly get
         {
            return criticalShoulderDepth;
         }
         set
         {
            criticalShoulderDepth = value;
         }
      }

      ETireSeasons[] seasons;
      public ETireSeasons[] Seasons
      {
         readonly get
         {
            return seasons;
         }
         set
         {
            seasons = value;
         }
      }

      ETireSeasons defaultProjectSeason;
      public ETireSeasons DefaultProjectSeason
      {
         readonly get
         {
            return defaultProjectSeason;
         }
         set
         {
            defaultProjectSeason = value;
         }
      }

       /// <summary>
       /// A set counts as valid only with a non-empty name, and ParametersetsHandler drops unnamed
       /// sets both when reading and when writing. default(Parameterset) has a null Name and is
       /// invalid too.
       /// </summary>
       public bool IsValid => !string.IsNullOrEmpty(Name);

      /// <summary>
      /// Both constructors start from the empty rating thresholds and no seasons; this one gives an
      /// empty name, so the result stays invalid until Name is set.
      /// </summary>
      public Parameterset()
      {
         seasons = null;
         defaultProjectSeason = 0;
         marginalDepth = TireRatingParams.Empty.MarginalDepth;
         criticalDepth = TireRatingParams.Empty.CriticalDepth;
         marginalShoulderDepth = TireRatingParams.Empty.MarginalShoulderDepth;
         criticalShoulderDepth = TireRatingParams.Empty.CriticalShoulderDepth;
         Name = string.Empty;
      }
      
      public Parameterset(string name)
      {
         seasons = null;
         defaultProjectSeason = 0;
         marginalDepth = TireRatingParams.Empty.MarginalDepth;
         criticalDepth = TireRatingParams.Empty.CriticalDepth;
         marginalShoulderDepth = TireRatingParams.Empty.MarginalShoulderDepth;
         criticalShoulderDepth = TireRatingParams.Empty.CriticalShoulderDepth;
         Name = name;
      }

      /// <summary>
      /// Creates tire rating params wiht the current parameter set.
      /// </summary>
      /// <returns>Tire rating parameters.</returns>
      public TireRatingParams CreateTireRatingParams()
      {
         // Only the four depth thresholds are copied; the name and the seasons are not part of the
         // result.
         return new TireRatingParams
         {
            MarginalDepth = MarginalDepth,
            CriticalDepth = CriticalDepth,
            MarginalShoulderDepth = MarginalShoulderDepth,
            CriticalShoulderDepth = CriticalShoulderDepth
         };
      }

      /// <summary>
      /// Sets the tire rating params.
      /// </summary>
      /// <param name="tireRatingParams">New tire rating params.</param>
      public void SetByTireRatingParams(TireRatingParams tireRatingParams)
      {
         // Overwrites only the depths and keeps the name and the seasons. Called on a copy taken
         // from a property, it changes only that copy.
         this.MarginalDepth = tireRatingParams.MarginalDepth;
         this.CriticalDepth = tireRatingParams.CriticalDepth;
         this.MarginalShoulderDepth = tireRatingParams.MarginalShoulderDepth;
         this.CriticalShoulderDepth = tireRatingParams.CriticalShoulderDepth;
      }

      public bool ContainsSeason(ETireSeasons season)
      {
         // A null season list matches no season.
         return Seasons != null && Seasons.Contains(season);
      }

      public override bool Equals(object obj)
      {
         if (!(obj is Parameterset))
         {
            return false;
         }
         // Any object that is not a Parameterset, null included, is unequal.
         return this == (Parameterset)obj;
      }

      public static bool operator ==(Parameterset obj1, Parameterset obj2)
      {
         if ((obj1 == null) || (obj2 == null))
         {
            return false;
         }

         // Floats are compared with Equals, under which NaN matches NaN, unlike ==; the names are
         // compared ordinally.
         if (obj1.Name == obj2.Name &&
            obj1.MarginalDepth.Equals(obj2.MarginalDepth) &&
            obj1.CriticalDepth.Equals(obj2.CriticalDepth) &&
            obj1.MarginalShoulderDepth.Equals(obj2.MarginalShoulderDepth) &&
            obj1.CriticalShoulderDepth.Equals(obj2.CriticalShoulderDepth))
         {
            return true;
         }

         return false;
      }

      public static bool operator !=(Parameterset obj1, Parameterset obj2)
      {
         return !(obj1 == obj2);
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override string ToString()
      {
         // Gives the struct's full type name followed by the name in braces, e.g.
         // "Tirescan.Core.Parameterset {Default}".
         return base.ToString() + " {" + Name + "}";
      }
   }
}
