/*
 * Stores custom properties keyed by their Name, so adding an item whose name already exists
 * replaces the earlier entry. The collection relays each property's ValueChanged as
 * PropertyValueChanged. Adding and removing raise per-item events first and one CollectionChanged
 * per public call afterwards. Add, AddRange, Clear and Remove run under one lock. The whole
 * collection can be written to and read from XML through XmlSerializer.
 */
using LANNELIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Tirescan.Data
{
	[Serializable]
	[XmlType(TypeName = $"{nameof(CustomPropertyCollection)}")]
	public class CustomPropertyCollection : ICollection<CustomPropertyBase>
	{
        [XmlIgnore]
        private object LOCK_collection = new object();

#pragma warning disable IDE0060 // Nicht verwendete Parameter entfernen
        private readonly XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces(new XmlQualifiedName[1]
        {
            new XmlQualifiedName("p2", "http://www.w3.org/2001/XMLSchema-instance") // Add 'p2' namespace to xml, to prevent serializing the separate namespace for each sub element
        });
#pragma warning restore IDE0060 // Nicht verwendete Parameter entfernen

        /// <summary>
        /// One entry per name. GetByName, Contains and enumeration read it without taking
        /// LOCK_collection.
        /// </summary>
        private Dictionary<string, CustomPropertyBase> list = new Dictionary<string, CustomPropertyBase>();

		public int Count => list.Count;
		public bool IsReadOnly => false;

		public event CustomPropertyEventHandler? PropertyChanged;
		public event CustomPropertyEventHandler? PropertyValueChanged;
		public event CustomPropertyCollectionChangedEventHandler? CollectionChanged;
		public event CustomPropertyEventHandler? PropertyAdded;
		public event CustomPropertyEventHandler? PropertyRemoved;

		public CustomPropertyCollection()
        {
        }

		public CustomPropertyBase[] GetAll()
        {
			lock (LOCK_collection)
            {
				return list.Values.ToArray();
            }
        }

        public bool Exists(string name)
		{
			return GetByName(name) != null;
		}

		public CustomPropertyBase? GetByName(string? name)
		{
			CustomPropertyBase? customProperty = null;

			if (name != null) 
				list.TryGetValue(name, out customProperty);

			return customProperty;
		}

		public void Add(CustomPropertyBase? item)
		{
			if (item == null)
				return;

			lock (LOCK_collection)
			{
				AddIntern(item);
				CollectionChanged?.Invoke(this, new CustomPropertyCollectionChangedEventArgs(completeCollectionChanged: false));
			}
		}

		public void AddRange(IEnumerable<CustomPropertyBase>? items)
		{
			// An empty sequence returns before any event, so no CollectionChanged is raised for
			// it. Null items inside the sequence are skipped.
			if (items == null || !items.Any())
				return;

			lock (LOCK_collection)
            {
				foreach (CustomPropertyBase? item in items)
					if (item != null)
						AddIntern(item);

				CollectionChanged?.Invoke(this, new CustomPropertyCollectionChangedEventArgs(completeCollectionChanged: false));
			}
		}

		public void Clear()
		{
			lock (LOCK_collection)
			{
				if (list.Count > 0)
				{
					// Iterates over a snapshot because RemoveIntern deletes from the dictionary
					// during the loop. Each removal raises PropertyRemoved, followed by a single
					// CollectionChanged.
					foreach (KeyValuePair<string, CustomPropertyBase> item in list.ToList())
						RemoveIntern(item.Key);

					CollectionChanged?.Invoke(this, new CustomPropertyCollectionChangedEventArgs(false));
				}
			}
		}

		public void Swap(CustomPropertyCollection collectionToSwap)
		{
			if (collectionToSwap == null
				|| collectionToSwap.Count == 0 && Count == 0) // Kein Tausch notwendig, beide sind eh leer
				return;

			// Exchanges the underlying dictionaries by reference instead of copying items. Each
			// collection keeps its own ValueChanged subscriptions on the items it held before.
			// Both CollectionChanged events are raised with the flag for a complete change and
			// pass this collection as sender.
			var tempList = collectionToSwap.list;

			collectionToSwap.list = list;
			list = tempList;

			CollectionChanged?.Invoke(this, new CustomPropertyCollectionChangedEventArgs(true));
			collectionToSwap.CollectionChanged?.Invoke(this, new CustomPropertyCollectionChangedEventArgs(true));
		}

		public bool Contains(CustomPropertyBase? item)
		{
			return list.Values.Contains(item);
		}

		public void CopyTo(CustomPropertyBase?[] array, int arrayIndex)
		{
			list.Values.CopyTo(array!, arrayIndex);
		}

		public IEnumerator<CustomPropertyBase> GetEnumerator()
		{
			return list.Values.GetEnumerator();
		}

		public bool Remove(CustomPropertyBase? item)
		{
			if (item == null)
				return false;

			lock (LOCK_collection)
            {
				bool success = RemoveIntern(item.Name);

				// CollectionChanged is raised whether or not the name was found.
				CollectionChanged?.Invoke(this, new CustomPropertyCollectionChangedEventArgs(false));
				return success;
			}
		}

		public bool RemoveByName(string name)
		{
			CustomPropertyBase? item = GetByName(name);
			
			return Remove(item); // If item is null, Remove(CustomPropertyBase item) return false;
		}

		private void AddIntern(CustomPropertyBase? item)
		{
			if (item == null)
				return;

			var oldItem = GetByName(item.Name);
			
			// The replaced item is unhooked first, so it stops reporting value changes once it is
			// no longer in the collection.
			SetCustomPropertyEvents(oldItem, false);
			list[item.Name] = item;
			SetCustomPropertyEvents(item, true); // Needs to be added to the extended list. Done in the CustomPropertyGroupDescription

			// A new name raises PropertyAdded and a replaced name raises PropertyChanged. In both
			// cases PropertyValueChanged follows, since the value under that name is new.
			if (oldItem == null)
				PropertyAdded?.Invoke(this, new CustomPropertyEventArgs(item));
			else
				PropertyChanged?.Invoke(this, new CustomPropertyEventArgs(item));

			PropertyValueChanged?.Invoke(this, new CustomPropertyEventArgs(item));
		}

		private bool RemoveIntern(string key)
		{
			if (!list.TryGetValue(key, out var oldItem))
				return false;

			SetCustomPropertyEvents(oldItem, false);
			list.Remove(key);
			PropertyRemoved?.Invoke(this, new CustomPropertyEventArgs(oldItem));

			return true;
		}

		private void SetCustomPropertyEvents(CustomPropertyBase? customProperty, bool add)
		{
			if (customProperty == null)
				return;

			// Removing first makes the method idempotent: calling it twice with add true still
			// leaves one subscription.
			customProperty.ValueChanged -= OnCustomProperty_ValueChanged;

			if (add)
				customProperty.ValueChanged += OnCustomProperty_ValueChanged;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return list.Values.GetEnumerator();
		}

        /// <summary>
        /// Serializes the collection to a string.
        /// </summary>
        /// <returns>The serialized object as XML string.</returns>
        public string Serialize()
        {
			string xmlStr;

			using (var utf8Writer = new Utf8StringWriter())
			{
				using (var writer = XmlWriter.Create(utf8Writer, new XmlWriterSettings { Indent = false, Encoding = Encoding.UTF8 }))
				{
					// Uses the runtime type, so a derived collection is written with its own type
					// name.
					var serializer = new XmlSerializer(GetType());

					serializer.Serialize(writer, this, xmlNamespace);
				}

				xmlStr = utf8Writer.ToString();
			}
            return xmlStr;
		}

        /// <summary>
        /// Deserializes the xml string to CustomPropertyCollection.
        /// </summary>
        /// <param name="xmlString">Input XML string.</param>
        /// <returns>The deserialized CustomPropertyCollection.</returns>
        public static CustomPropertyCollection? Deserialize(string xmlString)
        {
			CustomPropertyCollection? collection = null;

			if (!string.IsNullOrEmpty(xmlString))
			{
				using (TextReader reader = new StringReader(xmlString))
				{
					var serializer = new XmlSerializer(typeof(CustomPropertyCollection));
					// XmlSerializer rebuilds the items through Add, so the new collection raises
					// its add events during reading, before any caller can subscribe.
					collection = (CustomPropertyCollection?)serializer.Deserialize(reader);
				}
			}

            return collection;
		}

        public static bool TryDeserialize(string xmlString, out CustomPropertyCollection? collection)
        {
            try
            {
                collection = Deserialize(xmlString);
                return collection != null;
            }
            catch (Exception ex)
            {
                // Parse errors are logged and reported as false with a null result instead of
                // propagating. A null or empty input also yields false.
                Logger.Log(ex, "Failed to deserialize CustomPropertyCollection", ELogType.Error);
            }

            collection = null;
            return false;
		}

		private void OnCustomProperty_ValueChanged(object? sender, EventArgs e)
		{
			if (sender is CustomPropertyBase customProperty)
				PropertyValueChanged?.Invoke(this, new CustomPropertyEventArgs(customProperty));
		}
	}

	public class CustomPropertyEventArgs : EventArgs
	{
		public CustomPropertyBase CustomProperty { get; }

		public CustomPropertyEventArgs(CustomPropertyBase customProperty)
		{
			CustomProperty = customProperty;
		}
	}

	public class CustomPropertyCollectionChangedEventArgs : EventArgs
	{
		public Boolean CompleteCollectionChanged { get; }

		public CustomPropertyCollectionChangedEventArgs(Boolean completeCollectionChanged)
		{
			CompleteCollectionChanged = completeCollectionChanged;
		}
	}
}
