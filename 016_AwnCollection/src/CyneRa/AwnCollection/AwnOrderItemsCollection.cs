using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnCollection
{
    /// <summary>
    /// Represents the collection of <see cref="IAwnSend"/> objects with cargo vehicle.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// This object represents the collection serialize and deserialize pharmacy orders.
    /// </para>
    /// </remarks>
    /// 
    /// <see cref="PelleRio.Interfaces.IAwnObject"/>
    /// 
    [SuppressMessage("ReSharper", "ConvertConditionalTernaryToNullCoalescingExpression")]
    public partial class AwnOrderItemsCollection : AwnBaseCollection, IComparable
    {
        #region Private Fields

        private readonly AwnComparer __comparer;

        #endregion
        #region Private Fields -> Properties

        private IAwnSend __pharmacyVehicle;
        private string __pharmacyOrder;

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the cargo vehicle is contained. 
        /// </summary>
        /// <value> true if the cargo vehicle is contained; otherwise false.</value>
        /// 
        /// <see cref="Order"/>
        /// 
        public bool HasVehicle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            [DebuggerStepThrough]
            get { return __pharmacyVehicle != null; }
        }

        /// <summary>
        /// Gets or set the order.
        /// </summary>
        public string Order
        {
            [DebuggerStepThrough]
            get { return __pharmacyOrder; }
            // ReSharper disable once AutoPropertyCanBeMadeGetOnly.Local
            [DebuggerStepThrough]
            private set { __pharmacyOrder = value; }
        }

        /// <summary>
        /// Gets the cargo vehicle.
        /// </summary>
        public IAwnSend Vehicle
        {
            [DebuggerStepThrough]
            get { return HasVehicle ? __pharmacyVehicle : null; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Creates an empty collection; the first accepted item fixes its order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnOrderItemsCollection() : this(null)
        {
        }

        /// <summary>
        /// Creates an empty collection for the given order (also used as a search key).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnOrderItemsCollection(string order)
        {
            __comparer = new AwnComparer(AwnCollectionSortKey.ByPosition);
            __pharmacyOrder = order;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Compares the current instance with a pharmacy order. 
        /// </summary>
        /// 
        /// <param name="other">
        /// A pharmacy order object to compare to this instance.
        /// </param>
        /// 
        /// <returns>
        /// The return value has these meanings:
        /// <para>Value Type   Condition</para>
        /// <para>Less than zero</para>
        /// <para>This instance precedes the other in the sort order.</para>
        /// <para>Zero</para>
        /// <para>This instance occurs in the same position in the sort order as the other parameter.</para>
        /// <para>Greater than zero</para>
        /// <para>This instance follows the other in the sort order.</para>
        /// </returns>
        /// 
        /// <see cref="Order"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(object other)
        {
            // Comparison uses only the Order string. Two collections with different items or
            // vehicles but the same order compare as equal.
            var __other = other as AwnOrderItemsCollection;
            if (ReferenceEquals(__other, null))
            {
                // A null argument or one of another type throws instead of sorting first. Equals
                // tests the type before calling this, so it never reaches the throw.
                throw new ArgumentException("Объект для сравнения не является заказом");
            }
            // Ordinal comparison gives the same result under any culture. GetHashCode uses the
            // same Order value, which keeps hashing consistent with Equals.
            return string.Compare(Order, __other.Order, StringComparison.Ordinal);
        }

        /// <summary>
        /// Adds the specified <see cref="IAwnSend"/> object to the collection or replaces the equal one. 
        /// </summary>
        /// 
        /// <param name="pharmacyItem">
        /// The <see cref="IAwnSend"/> object to add to the collection.
        /// </param>
        /// 
        /// <returns>
        /// The index of <paramref name="pharmacyItem"/> in the collection; 0 for a vehicle.
        /// </returns>
        /// 
        /// <see cref="AwnFactory"/>
        /// <see cref="Order"/>
        /// <see cref="AwnBaseCollection.OnPropertyChanged"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Add([NotNull] IAwnSend pharmacyItem)
        {
            var __pharmacyItem = 0;

            CheckItem(pharmacyItem);

            // Проверка на необходимость добавления автомобиля

            if (pharmacyItem.Data is AwnVehicle)
            {
                // A vehicle is kept outside the sorted list and replaces any previous one. That is
                // why the method returns 0 for a vehicle instead of a list index.
                __pharmacyVehicle = pharmacyItem;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
                return __pharmacyItem;
            }

            // Поиск позиции для вставки

            __pharmacyItem = Find(pharmacyItem);

            // При отсутствии совпадения позиция отрицательная. Корректировка.

            if (__pharmacyItem < 0)
            {
                // BinarySearch returns the bitwise complement of the insertion point when nothing
                // matches. For example, -3 becomes 2, and inserting there keeps the list sorted.
                __pharmacyItem = ~__pharmacyItem;
                base.Insert(__pharmacyItem, pharmacyItem);
            }
            else
            {
                // An item the comparer treats as equal is overwritten in place, so the list never
                // holds two equal items.
                base[__pharmacyItem] = pharmacyItem;
            }

            // Продолжение операции

            return __pharmacyItem;
        }

        /// <summary>
        /// Determines whether the specified object is an <see cref="AwnOrderItemsCollection"/> equal to the current object. 
        /// </summary>
        /// 
        /// <param name="obj">
        /// The <see cref="Object"/> to compare with the current object.
        /// </param>
        /// 
        /// <returns>
        /// true if the specified object is an AwnOrderItemsCollection and is equal to the current object; otherwise, false.
        /// </returns>
        /// 
        /// <see cref="Order"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            return obj is AwnOrderItemsCollection && CompareTo(obj) == 0;
        }

        /// <summary>
        /// Determines whether the specified object belongs to the collection 
        /// </summary>
        /// <param name="pharmacyItem">The object to locate in the collection.</param>
        /// <returns>Index in a collection</returns>
        /// 
        /// <see cref="Add"/>
        /// <see cref="CheckItem"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Find(IAwnSend pharmacyItem)
        {
            ///<exception cref="ArgumentNullException"/>
            ///<exception cref="ArgumentException"/>
            CheckItem(pharmacyItem);

            // The binary search is correct only while the list stays sorted by __comparer.
            // Insertions that bypass Add or Process can break this.
            return BinarySearch(pharmacyItem, __comparer);
        }

        /// <summary>
        /// Serves as a hash function for AwnCollection.Net.AwnOrderItemsCollection .
        /// </summary>
        /// 
        /// <returns>
        /// A hash code for the current AwnCollection.Net.AwnOrderItemsCollection.
        /// </returns>
        /// 
        /// <see cref="Order"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // A collection with no order yet hashes to 0. Because Order can change from null to a
            // value when the first item is checked, the hash of an empty collection changes at
            // that moment.
            return Order == null ? 0 : Order.GetHashCode();
        }

        /// <summary>
        /// Loads collection from a steam.
        /// </summary>
        /// 
        /// <param name="pharmacyStream">
        /// The reference object of steam.
        /// <para>
        /// The loading is occured from a current position.
        /// </para>
        /// <para>
        /// The current possition is modified during the operation.
        /// </para>
        /// </param>
        /// 
        /// <see cref="AwnFactory.CreateAwnSend(IAwnSend)"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "RedundantJumpStatement")]
        public override void LoadFromStream(Stream pharmacyStream)
        {
            // Existing items are cleared before loading, so the stream fully replaces the
            // contents. Reading continues until Position reaches Length, which requires a seekable
            // stream.
            Clear();

            while (pharmacyStream.Position < pharmacyStream.Length)
            {
                var __pharmacyOrderItem = AwnFactory.CreateAwnSend(null);
                __pharmacyOrderItem.LoadFromStream(pharmacyStream, true);

                // Add routes a vehicle record to the vehicle slot and everything else into sorted
                // position. Records from another order or of another type throw partway through
                // the load.
                Add(__pharmacyOrderItem);
            }
        }

        /// <summary>
        /// Determines whether two specified order items instances have the same value.
        /// </summary>
        /// 
        /// <param name="pharmacyItemX">
        /// The first order item to compare, or null.
        /// </param>
        /// 
        /// <param name="pharmacyItemY">
        /// The second order item to compare, or null.
        /// </param>
        /// 
        /// <returns>
        /// true if the value pharmacyItemX is the same as the value pharmacyItemY; 
        /// otherwise, false.
        /// </returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(AwnOrderItemsCollection pharmacyItemX, AwnOrderItemsCollection pharmacyItemY)
        {
            // Two nulls are equal, and null against an instance is unequal, so Equals is only ever
            // called on a non-null left operand.
            return !ReferenceEquals(pharmacyItemX, null) && !ReferenceEquals(pharmacyItemY, null) ? pharmacyItemX.Equals(pharmacyItemY) : ReferenceEquals(pharmacyItemX, pharmacyItemY);
        }

        /// <summary>
        /// Determines whether one specified instance of order item is greater than another specified order item.
        /// </summary>
        /// 
        /// <param name="pharmacyItemX">
        /// The first order item.
        /// </param>
        /// 
        /// <param name="pharmacyItemY">
        /// The second order item.
        /// </param>
        /// 
        /// <returns>
        /// true if the order item pharmacyItemX is greater than pharmacyItemY; otherwise, false.
        /// </returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator >(AwnOrderItemsCollection pharmacyItemX, AwnOrderItemsCollection pharmacyItemY)
        {
            // There is no null guard here: a null left operand throws NullReferenceException, and
            // a null right operand throws ArgumentException from CompareTo.
            return pharmacyItemX.CompareTo(pharmacyItemY) > 0;
        }

        /// <summary>
        /// Determines whether two specified order items instances have different values.
        /// </summary>
        /// 
        /// <param name="pharmacyItemX">
        /// The first order item to compare, or null.
        /// </param>
        /// 
        /// <param name="pharmacyItemY">
        /// The second order item to compare, or null.
        /// </param>
        /// 
        /// <returns>
        /// true if the value pharmacyItemX is not the same as the value pharmacyItemY; 
        /// otherwise, false.
        /// </returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(AwnOrderItemsCollection pharmacyItemX, AwnOrderItemsCollection pharmacyItemY)
        {
            return !ReferenceEquals(pharmacyItemX, null) && !ReferenceEquals(pharmacyItemY, null) ? !pharmacyItemX.Equals(pharmacyItemY) : !ReferenceEquals(pharmacyItemX, pharmacyItemY);
        }

        /// <summary>
        /// Determines whether one specified instance of order item is less than another specified order item.
        /// </summary>
        /// 
        /// <param name="pharmacyItemX">
        /// The first order item.
        /// </param>
        /// 
        /// <param name="pharmacyItemY">
        /// The second order item.
        /// </param>
        /// 
        /// <returns>
        /// true if the order item pharmacyItemX is less than pharmacyItemY; otherwise, false.
        /// </returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator <(AwnOrderItemsCollection pharmacyItemX, AwnOrderItemsCollection pharmacyItemY)
        {
            // The same null behaviour applies as for the greater-than operator.
            return pharmacyItemX.CompareTo(pharmacyItemY) < 0;
        }

        /// <summary>
        /// Processes the operation.
        /// </summary>
        /// 
        /// <param name="pharmacyItem">
        /// The item for operation.
        /// <para>It is expected to contain a vehicle, an order, or an order item.</para>
        /// </param>
        /// 
        /// <see cref="CheckItem"/>
        /// <see cref="Order"/>
        /// <see cref="AwnBaseCollection.OnPropertyChanged"/>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "RedundantJumpStatement")]
        public override void Process([NotNull] IAwnSend pharmacyItem)
        {
            CheckItem(pharmacyItem);

            // Non-vehicle items go to the base processing. Only vehicle events are handled below.
            if (!(pharmacyItem.Data is AwnVehicle))
            {
                base.Process(pharmacyItem);
                return;
            }

            var __pharmacyOperation = pharmacyItem.Operation;

            switch (__pharmacyOperation)
            {
                case AwnOperation.Discard:
                    // A vehicle Discard event removes the current vehicle, whatever vehicle that
                    // event carries.
                    RemoveVehicle();
                    return;

                case AwnOperation.Add:
                    // An Add event does not replace a vehicle that is already assigned, whereas
                    // Modify and Notify always replace it.
                    if (HasVehicle)
                    {
                        return;
                    }
                    break;

                case AwnOperation.Notify:
                case AwnOperation.Modify:
                    break;

                default:
                    // Any other operation on a vehicle is ignored without raising an error.
                    return;
            }

            __pharmacyVehicle = pharmacyItem;
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
            // The Items notification is raised before RefreshOrder, so listeners see the new
            // vehicle before the order state is refreshed.
            RefreshOrder();
        }

        /// <summary>
        /// Removes the cargo vehicle from the collection. 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveVehicle()
        {
            __pharmacyVehicle = null;
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
            RefreshOrder();
        }

        /// <summary>
        /// Saves collection object to a steam.
        /// </summary>
        /// <param name="pharmacyStream">Reference object of steam.</param>
        /// <remarks>
        /// <para>
        /// The saving is occured from a current position.
        /// </para>
        /// <para>
        /// The current possition is modified during the operation.
        /// </para>
        /// </remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SaveToStream(Stream pharmacyStream)
        {
            // The vehicle record is written before the base items. Loading does not depend on this
            // order, because Add places each record by its Data type.
            if (HasVehicle)
            {
                __pharmacyVehicle.SaveToStream(pharmacyStream, true);
            }
            base.SaveToStream(pharmacyStream);
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// Clears the data containers. 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ClearComplete()
        {
            // Clearing also drops the vehicle and raises its notifications before the base
            // containers are cleared.
            RemoveVehicle();
            base.ClearComplete();
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Releases the order of a collection left without items and vehicle, so it can take another.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshOrder()
        {
            if (Count == 0 && !HasVehicle && Order != null)
            {
                Order = null;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Order"));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "HeuristicUnreachableCode")]
        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        [SuppressMessage("ReSharper", "ConstantNullCoalescingCondition")]
        [SuppressMessage("ReSharper", "RedundantJumpStatement")]
        private void CheckItem([NotNull] IAwnSend pharmacyItem)
        {
            if (ReferenceEquals(pharmacyItem, null))
            {
                // Every public entry point (Add, Find, Process) runs through this check first, so
                // a null item fails here before any member of it is read.
                throw new ArgumentNullException("pharmacyItem", "Экземпляр события пустой");
            }

            if (!(pharmacyItem.Data is AwnVehicle || pharmacyItem.Data is AwnOrder))
            {
                throw new ArgumentException("Экземпляр события не является корректным типом.", "pharmacyItem");
            }

            // Only items referenced as Pharmacy or PharmacyOrder are accepted; any other reference
            // id is rejected even when its Data type matches.
            if (pharmacyItem.Reference.Id != AwnReferenceId.Pharmacy && pharmacyItem.Reference.Id != AwnReferenceId.PharmacyOrder)
            {
                throw new ArgumentException("Элемент должен принадлежать коллекции заказов", "pharmacyItem");
            }

            // The first accepted item fixes the order of an empty collection. Later items must
            // then carry exactly the same order string, compared with ordinal case-sensitive
            // equality.
            if (string.IsNullOrEmpty(Order))
            {
                Order = pharmacyItem.Reference.Order;
                // If the adopted order is empty, the check throws, but Order has already been set
                // to that empty string. The next call will therefore try to adopt an order again.
                if (Order.Length == 0)
                {
                    throw new ArgumentException("Экземпляр события не является корректным элементом для фильтра.", "pharmacyItem");
                }
                // Listeners learn about the adopted order here. The early return skips the
                // same-order comparison, which is trivially true for the item that supplied it.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Order"));
                return;
            }

            if (Order != pharmacyItem.Reference.Order)
            {
                throw new ArgumentException("Объект должен быть из того же заказа", "pharmacyItem");
            }
        }

        #endregion
    }
}
