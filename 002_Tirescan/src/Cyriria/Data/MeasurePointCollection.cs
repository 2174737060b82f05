/*
 * A list of measures that raises events when it changes. Add, Insert, Remove, RemoveAt and Clear
 * raise MeasurePointAdded or MeasurePointRemoved once for each item they handle, each followed by
 * MeasurePointsChanged. Listeners therefore get one changed event per item, not one per call.
 * Setting an item through the indexer raises nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Tirescan.Data
{
	public class MeasurePointCollection : IList<IMeasure>
	{
		/// <summary>
		/// The setter replaces the entry without raising any event.
		/// </summary>
		public IMeasure this[int index] { get => measurementList[index]; set => measurementList[index] = value; }
		public int Count { get => measurementList.Count; }
		public bool IsReadOnly { get => false; }

		public event MeasurePointEventHandler MeasurePointAdded;
		public event MeasurePointEventHandler MeasurePointRemoved;
		public event EventHandler? MeasurePointsChanged;

		List<IMeasure> measurementList = new List<IMeasure>();

		public MeasurePointCollection()
		{}

		public void Add(IMeasure? item)
		{
			// Null items are dropped without notice, so AddRange on an array that contains nulls
			// adds only the other items.
			if (item == null)
				return;
			measurementList.Add(item);
			OnMeasurePointAdded(new MeasurePointEventArgs(item));
		}
		public void AddRange(IMeasure[] items)
		{
			foreach (var item in items)
			{
				Add(item);
			}
		}

		public void Clear()
		{
			// The snapshot is taken before clearing so that each removed event can name its item.
			// Listeners already see an empty list when they run, and an empty list raises no
			// events at all.
			var prev = measurementList.ToArray();
			measurementList.Clear();
			foreach (var item in prev)
				OnMeasurePointRemoved(new MeasurePointEventArgs(item));
		}

		public bool Contains(IMeasure item)
		{
			return measurementList.Contains(item);
		}

		/// <summary>
		/// Copies the items into the target array starting at arrayIndex and raises no event,
		/// as the list itself is not changed.
		/// </summary>
		public void CopyTo(IMeasure[] array, int arrayIndex)
		{
			measurementList.CopyTo(array, arrayIndex);
		}

		public IEnumerator<IMeasure> GetEnumerator()
		{
			return measurementList.GetEnumerator();
		}

		public int IndexOf(IMeasure item)
		{
			return measurementList.IndexOf(item);
		}

		public void Insert(int index, IMeasure item)
		{
			// Inserting raises an added event, then a changed event.
			measurementList.Insert(index, item);
			OnMeasurePointAdded(new MeasurePointEventArgs(item));
		}

		public bool Remove(IMeasure item)
		{
			var res = measurementList.Remove(item);
			OnMeasurePointRemoved(new MeasurePointEventArgs(item));
			return res;
		}

		public void RemoveAt(int index)
		{
			// A negative index, such as the -1 that IndexOf returns for an absent item, is
			// ignored. An index at or past Count still throws from the list.
			if(index > -1)
			{
				var prev = measurementList[index];
				measurementList.RemoveAt(index);
				OnMeasurePointRemoved(new MeasurePointEventArgs(prev));
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return measurementList.GetEnumerator();
		}

		/// <summary>
		/// Public, so outside code can raise the events without changing the list.
		/// </summary>
		public void OnMeasurePointAdded(MeasurePointEventArgs e)
		{
			MeasurePointAdded?.Invoke(this, e);
			MeasurePointsChanged?.Invoke(this, EventArgs.Empty);
		}
		public void OnMeasurePointRemoved(MeasurePointEventArgs e)
		{
			MeasurePointRemoved?.Invoke(this, e);
			MeasurePointsChanged?.Invoke(this, EventArgs.Empty);
		}

		public IMeasure[] ToArray()
		{
			return measurementList.ToArray();
		}
	}
}
