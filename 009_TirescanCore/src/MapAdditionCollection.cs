using System;
using System.Collections.Generic;
using System.Linq;
using Tirescan.Data;

namespace Tirescan.Core
{
   /// <summary>
   /// Maps each map to its additions and drops the entry when the map raises Disposed, so disposed
   /// maps are not kept alive here.
   /// </summary>
   internal class MapAdditionCollection
   {
      ///<summary>
        /// Collection of additionals to maps.
        ///</summary>
      private Dictionary<IBaseMap, MapAddition> mapAdditions = new Dictionary<IBaseMap, MapAddition>();
      private object lockAdditions = new object();

      public MapAdditionCollection()
      {
      }

      /// <summary>
      /// Returns true if and only if entry for map has found.
      /// </summary>
      /// <param name="map">The corresponding map or object.</param>
      /// <returns>Return true if map is an entry.</returns>
      public bool Exists(IBaseMap map)
      {
         // Reads the dictionary without the lock.
         return mapAdditions.ContainsKey(map);
      }

      ///<summary>
            /// Set or overwrite additional object by key and map.
            /// <param name="map">The corresponding map or object.</param>
            /// <param name="key">Key of additional.</param>
            /// <param name="addition">Any object.</param>
            ///</summary>
      public void Set(IBaseMap map, string key, object addition)
      {
         if (map == null)
         {
            return;
         }

         lock (lockAdditions)
         {
            MapAddition mapAddition;

            // Check if map exists, else create it
            if (mapAdditions.TryGetValue(map, out mapAddition) && mapAddition != null)
            {
               mapAddition.Set(key, addition);
               return;
            }

            // Remove additions when the map is disposed
            map.Disposed += OnMapDisposed;

            // Create new MapAddition object
            mapAddition = new MapAddition(map);
            mapAddition.Set(key, addition);
            mapAdditions[map] = mapAddition;
         }
      }

      public void Set(MapAddition addition)
      {
         if (addition == null || addition.Map == null)
         {
            return;
         }

         lock (lockAdditions)
         {
            // Replacing an existing entry keeps the handler already attached; subscribing again
            // would make RemoveMap unsubscribe only once.
            if (!mapAdditions.ContainsKey(addition.Map))
            {
               addition.Map.Disposed += OnMapDisposed;
            }

            mapAdditions[addition.Map] = addition;
         }
      }

      /// <summary>
      /// Try to get with the specified map and key.
      /// <typeparam name="T">Type of addition.</typeparam>
      /// <param name="map">The corresponding map or object.</param>
      /// <param name="key">Key of additional.</param>
      /// <param name="addition">The utilized parameter.</param>
      /// <returns>Return true if the parameter for a key was found.</returns>
      /// </summary>
      public bool TryGet<T>(IBaseMap map, string key, ref T addition)
      {
         // The count check runs outside the lock as a shortcut for an empty collection.
         if (mapAdditions.Count > 0)
         {
            lock (lockAdditions)
            {
               MapAddition mapAddition;
               // True is returned whenever the key exists, even when the stored value is null or
               // not of type T, in which case addition becomes default(T).
               if (mapAdditions.TryGetValue(map, out mapAddition) && mapAddition.Exists(key))
               {
                  addition = mapAddition.GetByKey<T>(key);
                  return true;
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Get with the specified map and key.
      /// <typeparam name="T">Type of addition.</typeparam>
      /// <param name="map">The corresponding map or object.</param>
      /// <param name="key">Key of additional.</param>
      /// <returns>Return addition or <code>default(T)</code> if map doesn't have any additional.</returns>
      /// </summary>
      public T Get<T>(IBaseMap map, string key)
      {
         // This is a direct cast, so a value of another type throws InvalidCastException; a
         // missing key gives default(T).
         object value = Get(map, key);
         return value == null ? default(T) : (T)value;
      }

      /// <summary>
      /// Get with the specified map and key.
      /// <param name="map">The corresponding map or object.</param>
      /// <param name="key">Key of additional.</param>
      /// <returns>Return addition or <code>null</code> if map doesn't have any additional.</returns>
      /// </summary>
      public object Get(IBaseMap map, string key)
      {
         if (mapAdditions.Count > 0)
         {
            lock (lockAdditions)
            {
               MapAddition mapAddition;
               if (mapAdditions.TryGetValue(map, out mapAddition))
               {
                  return mapAddition.GetByKey(key);
               }
            }
         }

         return null;
      }

      public MapAddition GetAdditions(IBaseMap map)
      {
         lock (lockAdditions)
         {
            MapAddition mapAddition;
            if (mapAdditions.TryGetValue(map, out mapAddition))
            {
               return mapAddition;
            }
         }

         return null;
      }

      public KeyValuePair<IBaseMap, MapAddition>[] GetAll()
      {
         lock (lockAdditions)
         {
            return mapAdditions.ToArray();
         }
      }

      public void RemoveMaps(IEnumerable<IBaseMap> maps)
      {
         foreach (IBaseMap map in maps)
         {
            RemoveMap(map);
         }
      }

      /// <summary>
      /// Remove all additions of the specified map.
      /// <param name="map">The corresponding map or object.</param>
      /// <returns>Return true if removed.</returns>
      /// </summary>
      public bool RemoveMap(IBaseMap map)
      {
         if ((map) == null)
         {
            return false;
         }

         lock (lockAdditions)
         {
            // Unsubscribing before the remove means a later disposal of this map no longer reaches
            // this collection.
            map.Disposed -= OnMapDisposed;
            return mapAdditions.Remove(map);
         }
      }

      /// <summary>
      /// Remove additison for a specified map and key.
      /// <param name="map">The corresponding map or object.</param>
      /// <param name="key">Key of additional.</param>
      /// <returns>Returns true if and only if additional was found and removed.</returns>
      /// </summary>
      public bool RemoveKey(IBaseMap map, string key)
      {
         lock (lockAdditions)
         {
            if (mapAdditions.ContainsKey(map))
            {
               return mapAdditions[map].Remove(key);
            }
         }

         return false;
      }

      /// <summary>
      /// Removes all entries (map and additions).
      /// </summary>
      public void ClearAll()
      {
         // RemoveMap removes entries, so this loop enumerates a copy of the dictionary's keys.
         lock (lockAdditions)
         {
            foreach (IBaseMap map in mapAdditions.Keys.ToArray())
            {
               RemoveMap(map);
            }
         }
      }

      void OnMapDisposed(object sender, EventArgs e)
      {
         var map = sender as IBaseMap;
         // Exists is checked first so disposal of a map that was already removed does nothing.
         if (map != null && Exists(map))
         {
            RemoveMap(map);
         }
      }
   }
}
