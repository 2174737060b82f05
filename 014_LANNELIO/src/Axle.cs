using System;
using System.Collections.Generic;

namespace LANNELIO
{
    /// <summary>
    /// Tire axle struct for saving data like axle number, tire count and tire type. <br />
    /// IMPORTANT: Axle numbes must be set!
    /// </summary>
    public struct Axle
    {
        /// <summary>
        /// Default Axle with Axle number = 0. Axle number must be set!
        /// </summary>
        public static Axle Empty
        {
            get
            {
                return new Axle();
            }
        }

        /// <summary>
        /// The Axle number
        /// </summary>
        public int Number { get; set; }

        public EAxleTireType TiresType { get; set; }

        public EAxleSides Sides { get; set; }

        public EVehicleSegment VehicleLocation { get; set; }

        /// <summary>
        /// Determines if it's an empty axle.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // An axle equals Empty only when every field is default, including Number 0.
                return this.Equals(Empty);
            }
        }

        /// <summary>
        /// Determines if it's a valid axle. [Number > 0] AND [TiresType != None] AND [Sides != None]
        /// </summary>
        public bool IsValid
        {
            get
            {
                return Number > 0 && TiresType != EAxleTireType.None && Sides != EAxleSides.None;
            }
        }

        /// <summary>
        /// The parameter named layout is stored in Sides.
        /// </summary>
        public Axle(int number, EAxleTireType tiresType, EAxleSides layout, EVehicleSegment vehicleLocation = EVehicleSegment.Default)
        {
            this.Number = number;
            this.TiresType = tiresType;
            this.Sides = layout;
            this.VehicleLocation = vehicleLocation;
        }

        /// <summary>
        /// Creates a TirePosition[] array to work with it later e.g. create AxleTires objects from it.
        /// </summary>
        /// <returns></returns>
        public TirePosition[] CreateTirePositions()
        {
            // Order is left, right, center; twin tires add inner before outer for each side.
            List<TirePosition> tirePositions = new List<TirePosition>();
            // For any tire type other than single or twin, an empty array is returned.
            if (TiresType == EAxleTireType.SingleTires)
            {
                if (Sides.HasFlag(EAxleSides.Left))
                    tirePositions.Add(new TirePosition(Number, ESide.Left, ETwinType.Single, VehicleLocation));
                if (Sides.HasFlag(EAxleSides.Right))
                    tirePositions.Add(new TirePosition(Number, ESide.Right, ETwinType.Single, VehicleLocation));
                if (Sides.HasFlag(EAxleSides.Center))
                    tirePositions.Add(new TirePosition(Number, ESide.Center, ETwinType.Single, VehicleLocation));
            }
            else if (TiresType == EAxleTireType.TwinTires)
            {
                if (Sides.HasFlag(EAxleSides.Left))
                {
                    tirePositions.Add(new TirePosition(Number, ESide.Left, ETwinType.InnerPos, VehicleLocation));
                    tirePositions.Add(new TirePosition(Number, ESide.Left, ETwinType.OuterPos, VehicleLocation));
                }
                if (Sides.HasFlag(EAxleSides.Right))
                {
                    tirePositions.Add(new TirePosition(Number, ESide.Right, ETwinType.InnerPos, VehicleLocation));
                    tirePositions.Add(new TirePosition(Number, ESide.Right, ETwinType.OuterPos, VehicleLocation));
                }
                if (Sides.HasFlag(EAxleSides.Center))
                {
                    tirePositions.Add(new TirePosition(Number, ESide.Center, ETwinType.InnerPos, VehicleLocation));
                    tirePositions.Add(new TirePosition(Number, ESide.Center, ETwinType.OuterPos, VehicleLocation));
                }
            }
            return tirePositions.ToArray();
        }

        public static bool operator ==(Axle obj1, Axle obj2)
        {
            // Always false for structs, because each boxes separately into its own object.
            if (object.ReferenceEquals(obj1, obj2))
                return true;
            // Boxed structs are never null, so this never returns here.
            if ((object)obj1 == null || (object)obj2 == null)
                return false;

            return obj1.Number == obj2.Number && obj1.TiresType == obj2.TiresType &&
                obj1.Sides == obj2.Sides && obj1.VehicleLocation == obj2.VehicleLocation;
        }

        public static bool operator !=(Axle obj1, Axle obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            return this == (Axle)obj;
        }

        public override int GetHashCode()
        {
            // returns a unique hash for all axles until the number of tire types, sides number and vehile location.
            // may return a same hash for different axles e.g. axle1 with 1 sides number and AB as tire type and axle2 with 11 sides number and A as tire type.
            // chances for both tire types equal 0, so such combinations are not possible
            return int.Parse(Number.ToString() + (int)TiresType + (int)Sides + (int)VehicleLocation);
        }
    }
}
