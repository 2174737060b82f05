/*
 * Keeps an observable list of AwnSendContainer wrappers in step with an AwnSameRefCollection.
 * SetList subscribes to that collection's CollectionChanged event, and OnListCollectionChanged
 * turns each change into an insert, remove, move, replace or clear here. Each wrapper is built
 * from the source item and the OwnDLoc value at that moment. Index and OwnDLoc raise
 * PropertyChanged through the base collection.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CyneRa.AwnClient.ViewModel
{
    using PelleRio.Interfaces;

    using AwnCollection;

    using Interface;

    public class HistoryListViewModel : System.Collections.ObjectModel.ObservableCollection<AwnSendContainer>, IHistoryDisplayAdapter, IAdapterBase
    {
        /// <summary>
        /// Backing value for Index; the setter raises PropertyChanged only when the new value
        /// differs from the stored one.
        /// </summary>
        private int _index;

        public int Index
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._index;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != this._index)
                {
                    this._index = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(HuffmanCodecLib.StringStore.Get(336)));
                }
            }
        }

        private string _ownDLoc;

        public string OwnDLoc
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._ownDLoc;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Unlike Index, this raises PropertyChanged on every set, even when the value is
                // unchanged.
                this._ownDLoc = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(HuffmanCodecLib.StringStore.Get(340)));
            }
        }

        /// <summary>
        /// The collection being mirrored; it is null until SetList is given a non-null list.
        /// </summary>
        private AwnSameRefCollection _list;

        public AwnSameRefCollection List
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._list;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                this._list = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetList(AwnSameRefCollection list)
        {
            // Unsubscribing before the swap stops the previous list from pushing its changes into
            // this collection. Items already in the new list are not copied in; only later changes
            // are mirrored.
            if (this.List != null)
            {
                this.List.CollectionChanged -= this.OnListCollectionChanged;
            }
            this.List = list;

            if (list != null)
            {
                this.List.CollectionChanged += this.OnListCollectionChanged;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InsertSend(IAwnSend send, int index)
        {
            // The container receives OwnDLoc as it is at insertion time, so OwnDLoc must be set
            // before items arrive if they are to carry it.
            var container = new AwnSendContainer(send, this.OwnDLoc);
            this.Insert(index, container);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveSend(int newIndex, int oldIndex)
        {
            // The parameters are in the reverse order of ObservableCollection.Move(oldIndex,
            // newIndex), which this call restores.
            this.Move(oldIndex, newIndex);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnListCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Add is checked by its own if. Remove, Move, Replace and Reset form a separate
            // else-if chain, so only one of them runs.
            NotifyCollectionChangedAction action = args.Action;

            if (action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in args.NewItems)
                {
                    this.InsertSend((IAwnSend)item, args.NewStartingIndex);
                }
            }
            if (action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in args.OldItems)
                {
                    this.RemoveSend((IAwnSend)item);
                }
            }
            else if (action == NotifyCollectionChangedAction.Move)
            {
                // Positions are taken directly from the source event, which assumes this
                // collection's order matches the source.
                this.MoveSend(args.NewStartingIndex, args.OldStartingIndex);
            }
            else if (action == NotifyCollectionChangedAction.Replace)
            {
                // Only the first new item is used, placed at the old starting index.
                this.ReplaceSend((IAwnSend)args.NewItems[0], args.OldStartingIndex);
            }
            else if (action == NotifyCollectionChangedAction.Reset)
            {
                // Reset empties the mirror without reloading anything from the source list.
                this.Clear();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveSend(IAwnSend send)
        {
            // A match is found by CompareTo returning 0, not by index. Only the first match is
            // removed, and when nothing matches the collection stays unchanged.
            for (int i = 0; i < this.Count; i++)
            {
                if (this.Items[i].Item.CompareTo(send) == 0)
                {
                    this.RemoveAt(i);
                    return;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReplaceSend(IAwnSend send, int index)
        {
            var container = new AwnSendContainer(send, this.OwnDLoc);
            // SetItem swaps the container in place and raises a Replace notification on this
            // collection.
            this.SetItem(index, container);
        }
    }
}
