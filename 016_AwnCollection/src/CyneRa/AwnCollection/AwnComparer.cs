/*
 * Orders IAwnSend items for sorts that take a non-generic IComparer, picking one of several field
 * comparisons by the sort key fixed at construction. Compare dispatches to a private helper. Each
 * helper computes a primary comparison, may break ties through another helper, and negates its
 * result when SortUp is set. SortUp is the only mutable state and is read on every call, so
 * changing it during a sort would mix two orderings.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnCollection
{
	public class AwnComparer : IComparer
	{
		/// <summary>
		/// Chosen once and never changed. Key values without a case fall back to reference order.
		/// </summary>
		readonly AwnCollectionSortKey _sortKey;
		/// <summary>
		/// When true, every helper negates its result, reversing the order it produces.
		/// </summary>
		bool _sortUp;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnComparer(AwnCollectionSortKey sortKey)
		{
			_sortKey = sortKey;
		}

		public bool SortUp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _sortUp; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _sortUp = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(object q, object r)
		{
			// Both casts throw InvalidCastException for non-IAwnSend arguments. A null argument
			// casts to null and then fails on member access.
			var x = (IAwnSend)q;
			var y = (IAwnSend)r;
			switch (_sortKey)
			{
				case AwnCollectionSortKey.ByDId:
					return CompareByDId(x, y);
				case AwnCollectionSortKey.ByReference:
					return CompareByReference(x, y);
				case AwnCollectionSortKey.ByReferenceAndDate:
					return CompareByReferenceAndDate(x, y);
				case AwnCollectionSortKey.ByDate:
					return CompareByDate(x, y);
				case AwnCollectionSortKey.ByPosition:
					return CompareByPosition(x, y);
				case AwnCollectionSortKey.ByState:
					return CompareByState(x, y);
				case AwnCollectionSortKey.ByLicensePlate:
					return CompareByLicensePlate(x, y);
				case AwnCollectionSortKey.ByOrder:
					return CompareByOrder(x, y);
				case AwnCollectionSortKey.ByOrderDescription:
					return CompareByOrderDescription(x, y);
				case AwnCollectionSortKey.ByPlannedStartDate:
					return CompareByPlannedStartDate(x, y);
				case AwnCollectionSortKey.ByResult:
					return CompareByResult(x, y);
				case AwnCollectionSortKey.ByResultText:
					return CompareByResultText(x, y);
				// The outer negation stacks on CompareByDate's own SortUp negation. If x is
				// earlier, CompareByDate gives -1 with SortUp false, so the result is 1 and x
				// sorts later. With SortUp true it gives 1, so the result is -1 and x sorts first
				// again.
				case AwnCollectionSortKey.DateDescending:
					return -CompareByDate(x, y);
				default:
					return CompareByReference(x, y);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByDate(IAwnSend x, IAwnSend y)
		{
			var result = x.Header.Time.Time.CompareTo(y.Header.Time.Time);
			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByOrderDescription(IAwnSend x, IAwnSend y)
		{
			// If either item's Data is not an AwnOrder, result stays 0 and the pair counts as
			// equal.
			var orderX = x.Data as AwnOrder;
			var orderY = y.Data as AwnOrder;
			int result = 0;
			if (orderX != null && orderY != null)
			{
				result = string.Compare(orderX.OrderText, orderY.OrderText, StringComparison.Ordinal);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByDId(IAwnSend x, IAwnSend y)
		{
			// Ordinal comparison is case-sensitive and culture-independent, and a null DId sorts
			// before any string.
			var result = string.Compare(x.Header.DId, y.Header.DId, StringComparison.Ordinal);
			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByOrder(IAwnSend x, IAwnSend y)
		{
			var result = string.Compare(x.Reference.Order, y.Reference.Order, StringComparison.Ordinal);
			// Items on the same order are ranked by Pos, so rows within one order keep their
			// position sequence.
			if (result == 0)
			{
				result = x.Pos.CompareTo(y.Pos);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByLicensePlate(IAwnSend x, IAwnSend y)
		{
			var result = string.Compare(x.Reference.LicensePlate, y.Reference.LicensePlate, StringComparison.Ordinal);
			// On equal plates, this returns CompareByOrder's result directly. That helper already
			// applied SortUp, so negating here would reverse it twice.
			if (result == 0)
			{
				return CompareByOrder(x, y);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByPosition(IAwnSend x, IAwnSend y)
		{
			// The roles of CompareByOrder are swapped here: Pos is primary and the order string
			// only breaks ties.
			var result = x.Pos.CompareTo(y.Pos);
			if (result == 0)
			{
				result = string.Compare(x.Reference.Order, y.Reference.Order, StringComparison.Ordinal);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByReference(IAwnSend x, IAwnSend y)
		{
			var result = string.Compare(x.Reference.Reference, y.Reference.Reference, StringComparison.Ordinal);
			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByReferenceAndDate(IAwnSend x, IAwnSend y)
		{
			var result = string.Compare(x.Reference.Reference, y.Reference.Reference, StringComparison.Ordinal);
			// Ties go to date, then to DId. Both helpers apply SortUp themselves, so their results
			// return without further negation.
			if (result == 0)
			{
				result = CompareByDate(x, y);
				if (result == 0)
				{
					return CompareByDId(x, y);
				}

				return result;
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByResult(IAwnSend x, IAwnSend y)
		{
			var orderX = x.Data as AwnOrder;
			var orderY = y.Data as AwnOrder;
			int result = 0;
			// Result codes are compared only when both items carry an AwnOrder; otherwise they tie
			// at 0.
			if (orderX != null && orderY != null)
			{
				AwnResult resultCode = orderX.ResultCode;
				result = resultCode.CompareTo(orderY.ResultCode);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByResultText(IAwnSend x, IAwnSend y)
		{
			// Uses the item's own Result text rather than the order's result code used by
			// CompareByResult.
			var result = string.Compare(x.Result, y.Result, StringComparison.Ordinal);
			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByPlannedStartDate(IAwnSend x, IAwnSend y)
		{
			var orderX = x.Data as AwnOrder;
			var orderY = y.Data as AwnOrder;
			int result = 0;
			// Compares only the Time part of each planned start, like CompareByDate does with the
			// header time.
			if (orderX != null && orderY != null)
			{
				DateTime start = orderX.OrderPlannedStart.Time;
				result = start.CompareTo(orderY.OrderPlannedStart.Time);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CompareByState(IAwnSend x, IAwnSend y)
		{
			var orderX = x.Data as AwnOrder;
			var orderY = y.Data as AwnOrder;
			int result = 0;
			if (orderX != null && orderY != null)
			{
				AwnOrderState state = orderX.OrderState;
				result = state.CompareTo(orderY.OrderState);
			}

			// This branch also handles the case where either Data is not an AwnOrder, so such
			// items fall back to order and position ordering instead of tying.
			if (result == 0)
			{
				return CompareByOrder(x, y);
			}

			if (SortUp)
			{
				return -result;
			}

			return result;
		}
	}
}
