using System;
using System.Collections.Generic;
using System.Linq;
using Tirescan.Data;

namespace Tirescan.Core
{
   /// <summary>
   /// Holds the extra objects attached to one map, keyed by name; every access locks the inner
   /// dictionary so several threads may use one instance.
   /// </summary>
   internal class MapAddition
   {
      public IBaseMap Map { get; private set; }

      /// The dictionary contains additionals to map or objects on map.
      private Dictionary<string, object> additions = new Dictionary<string, object>();

      public MapAddition(IBaseMap map)
      {
         Map = map;
      }

      ///<summary>
      /// Set or overwrite additional object by key.
      /// <param name="key">Key of additional.</param>
      /// <param name="addition">Any object.</param>
      ///</summary>
      public void Set(string key, object addition)
      {
         // Null or empty keys are ignored silently rather than stored or rejected.
         if (string.IsNullOrEmpty(key))
         {
            return;
         }

         lock (additions)
         {
            additions[key] = addition;
         }
      }

      public void SetRange(IEnumerable<KeyValuePair<string, object>> additions)
      {
         if (additions == null)
         {
            return;
         }

         // The parameter hides the field here, so the field must be reached through this.
         lock (this.additions)
         {
            foreach (KeyValuePair<string, object> addition in additions)
            {
               // Entries with a null or empty key are skipped while the rest are still written;
               // later duplicates overwrite earlier ones.
               if (!string.IsNullOrEmpty(addition.Key))
               {
                  this.additions[addition.Key] = addition.Value;
               }
            }
         }
      }

      ///<summary>
      /// Removes all keys and values.
      ///</summary>
      public void Clear()
      {
         lock (additions)
         {
            additions.Clear();
         }
      }

      ///<summary>
      /// Removes the value with the specified key.
      /// <param name="key">Key of additional.</param>
      /// <returns>Return true if the additional was found and removed.</returns>
      ///</summary>
      public bool Remove(string key)
      {
         lock (additions)
         {
            return additions.Remove(key);
         }
      }

      ///<summary>
      /// Get the addition with the specified key.
      /// <typeparam name="T">Type of addition.</typeparam>
      /// <param name="key">Key of additional.</param>
      /// <returns>Return addition or <code>default(T)</code> if key wasn't found.</returns>
      ///</summary>
      public T GetByKey<T>(string key)
      {
         object addition = GetByKey(key);
         // A stored null or a value of another type both yield default(T), so callers cannot tell
         // them from a missing key.
         if (addition is T)
         {
            return (T)addition;
         }

         return default(T);
      }

      ///<summary>
      /// Get the addition with the specified key.
      /// <param name="key">Key of additional.</param>
      /// <returns>Return addition or <code>null</code> if key wasn't found.</returns>
      ///</summary>
      public object GetByKey(string key)
      {
         lock (additions)
         {
            object addition;
            if (additions.TryGetValue(key, out addition))
            {
               return addition;
            }

            return null;
         }
      }

      /// <summary>
      /// Returns true if and only if corresponding object for key has found.
      /// </summary>
      /// <param name="key">Key of additional.</param>
      /// <returns>Return true if additional exist.</returns>
      public bool Exists(string key)
      {
         lock (additions)
         {
            return additions.ContainsKey(key);
         }
      }

      /// <summary>
      /// Returns all additions by type.
      /// <typeparam name="T">Type of additions.</typeparam>
      /// <returns>Return all additional of specified type in an array.</returns>
      /// </summary>
      public T[] GetByType<T>()
      {
         List<T> additionsByType = new List<T>();

         lock (additions)
         {
            // Only the exact runtime type matches; subclasses and interface implementations of T
            // are not returned.
            foreach (KeyValuePair<string, object> addition in additions.ToArray())
            {
               if (addition.Value != null && addition.Value.GetType() == typeof(T))
               {
                  additionsByType.Add((T)addition.Value);
               }
            }
         }

         return additionsByType.ToArray();
      }

      ///<summary>
      /// Get all additions as a single dictionary.
      /// <returns>Return all additions in an dictionary.</returns>
      ///</summary>
      public KeyValuePair<string, object>[] GetAll()
      {
         lock (additions)
         {
            // Returns a snapshot copy, so callers may enumerate it while other threads keep
            // changing the additions.
            return additions.ToArray<KeyValuePair<string, object>>();
         }
      }
   }
}
