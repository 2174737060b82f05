namespace CyneRa.AwnClient.ViewModel
{
    /// <summary>
    /// Mirrors either List or AllList as AwnSendContainer rows. Only the source selected by
    /// ShowAllOrders is subscribed to, so events from the other list never reach this collection.
    /// </summary>
    public class OrderListViewModel : System.Collections.ObjectModel.ObservableCollection<CyneRa.AwnCollection.AwnSendContainer>,
        CyneRa.AwnClient.Interface.IOrderDisplayAdapter, CyneRa.AwnClient.Interface.IAdapterBase
    {
        private int index;
        private string ownDLoc;
        private bool showAllOrders;
        private CyneRa.AwnCollection.AwnSameRefCollection vehicleList;
        private CyneRa.AwnCollection.AwnSameRefCollection list;
        private bool showVehicle;
        private CyneRa.AwnCollection.AwnSameRefCollection allList;

        public int Index
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return index;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value == index)
                    return;
                // Index may be -1 or past the end, for example after Clear or a removal. Rows are
                // only touched when the index is in range, so an out-of-range value is stored
                // without throwing.
                if (index > -1 && index < Count)
                    Items[index].Selected = false;
                index = value;
                if (value > -1 && value < Count)
                    Items[value].Selected = true;
                // The index and OwnDLoc setters always raise a change notice. Index does so only
                // after a real change, while OwnDLoc does so even when the value is the same.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(336)));
            }
        }
        public string OwnDLoc
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ownDLoc;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                ownDLoc = value;
                // Changing OwnDLoc does not update rows that already exist. Only containers
                // created after this point get the new value.
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(340)));
            }
        }
        public bool ShowVehicle
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return showVehicle;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                showVehicle = value;
            }
        }
        public CyneRa.AwnCollection.AwnSameRefCollection List
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return list;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                list = value;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetVehicleList(CyneRa.AwnCollection.AwnSameRefCollection collection)
        {
            vehicleList = collection;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetList(CyneRa.AwnCollection.AwnSameRefCollection collection)
        {
            // The old handler is always removed. The new list is only subscribed while it is the
            // source selected by ShowAllOrders.
            if (List != null)
                List.CollectionChanged -= OnListCollectionChanged;
            List = collection;
            if (collection != null && !ShowAllOrders)
                List.CollectionChanged += OnListCollectionChanged;
        }
        public CyneRa.AwnCollection.AwnSameRefCollection AllList
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return allList;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                allList = value;
            }
        }
        public bool ShowAllOrders
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return showAllOrders;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (showAllOrders == value) return;
                showAllOrders = value;
                // Both handlers are detached first, so whichever list was subscribed before gets
                // unhooked. Removing a handler that was never added is harmless, but List and
                // AllList must both be non-null here or this throws.
                List.CollectionChanged -= OnListCollectionChanged;
                AllList.CollectionChanged -= OnListCollectionChanged;
                // The rebuild runs while no source is subscribed, so a change raised during the
                // rebuild does not also add a row through the handler.
                RebuildItems();
                if (!ShowAllOrders)
                {
                    List.CollectionChanged += OnListCollectionChanged;
                }
                else
                {
                    AllList.CollectionChanged += OnListCollectionChanged;
                }
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(344)));
            }
        }
        #region p

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddItem(CyneRa.PelleRio.Interfaces.IAwnSend send, int position, bool inOwnList, bool hasVehicle)
        {
            CyneRa.AwnCollection.AwnSendContainer container;
            // A negative position appends. A source index of -1 on an add event therefore places
            // the row at the end rather than at a position.
            if (position > -1)
                Insert(position, container = new CyneRa.AwnCollection.AwnSendContainer(send, OwnDLoc, inOwnList, hasVehicle));
            else
                Add(container = new CyneRa.AwnCollection.AwnSendContainer(send, OwnDLoc, inOwnList, hasVehicle));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool HasVehicle(CyneRa.PelleRio.Interfaces.IAwnSend send)
        {
            var plate = send.Reference.LicensePlate;
            var order = send.Reference.Order;
            var found = false;

            // vehicleList is read under its SyncRoot so it does not change during the two scans.
            // SetVehicleList must have been called before any row is built, or this lock throws on
            // null.
            lock ((vehicleList).SyncRoot)
            {
                // A match on license plate alone sets found. The second loop still runs, so an
                // order number match also counts. Either match is enough.
                foreach (CyneRa.PelleRio.Interfaces.IAwnSend i in vehicleList)
                    if (i.Reference.LicensePlate == plate)
                    {
                        found = true;
                        break;
                    }
                foreach (CyneRa.PelleRio.Interfaces.IAwnSend i in vehicleList)
                    if (i.Reference.Order == order)
                    {
                        found = true;
                        break;
                    }
            }
            return found;

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsInOwnList(CyneRa.PelleRio.Interfaces.IAwnSend send)
        {
            return List.Find(send) >= 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveItem(int newIndex, int oldIndex)
        {
            // Arguments are swapped to match Move(oldIndex, newIndex). This keeps the same
            // position mapping as the source.
            Move(oldIndex, newIndex);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(136))
                return;
            switch (args.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (CyneRa.PelleRio.Interfaces.IAwnSend i in args.NewItems)
                        AddItem(i, args.NewStartingIndex, !ShowAllOrders || IsInOwnList(i), HasVehicle(i));
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (CyneRa.PelleRio.Interfaces.IAwnSend i in args.OldItems)
                        RemoveItem(i);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    // Only NewItems[0] is taken, so a replace event carrying several items updates
                    // just the first row. The row index comes from OldStartingIndex, which relies
                    // on rows staying in the same order as the source list.
                    ReplaceItem(args.NewItems[0] as CyneRa.PelleRio.Interfaces.IAwnSend, args.OldStartingIndex, !ShowAllOrders || IsInOwnList(args.NewItems[0] as CyneRa.PelleRio.Interfaces.IAwnSend), HasVehicle(args.NewItems[0] as CyneRa.PelleRio.Interfaces.IAwnSend));
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    MoveItem(args.NewStartingIndex, args.OldStartingIndex);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A reset only empties the rows and does not rebuild them from the source, so
                    // items still in the source are not shown again.
                    Clear();
                    break;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RebuildItems()
        {
            Clear();
            foreach (CyneRa.PelleRio.Interfaces.IAwnSend i in ShowAllOrders ? AllList : List)
                AddItem(i, -1, !ShowAllOrders || IsInOwnList(i), HasVehicle(i));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveItem(CyneRa.PelleRio.Interfaces.IAwnSend send)
        {
            int i;
            // The row is found by CompareTo against the wrapped item, not by the source index, so
            // only the first matching row is removed. If nothing matches, the loop ends at Count
            // and nothing is removed.
            for (i = 0; i < Count && 0 != Items[i].Item.CompareTo(send); ++i) ;
            if (i < Count)
                RemoveAt(i);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReplaceItem(CyneRa.PelleRio.Interfaces.IAwnSend send, int position, bool inOwnList, bool hasVehicle)
        {
            // The new container takes over the Selected flag of the row it replaces, so replacing
            // the selected order keeps the highlight and Index stays valid.
            SetItem(position, new CyneRa.AwnCollection.AwnSendContainer(send, OwnDLoc, inOwnList, hasVehicle) { Selected = Items[position].Selected });
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OrderListViewModel()
        {
            IIPMHHJKJOOBHIPNBBAKIKLBJOEHIBIJJDGA.CKMIOCHGNDDMAMLJAGIMLLBECNBKFOGGMLBM.SLV0fFIsptsZtjvFft17();
        }
    }
}
#if ILLICENSEMODULE_COPY // ILLicenseModule is built once, in 003 (CyneRa.PelleRio)
internal class ILLicenseModule
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public ILLicenseModule()
    {
        IIPMHHJKJOOBHIPNBBAKIKLBJOEHIBIJJDGA.CKMIOCHGNDDMAMLJAGIMLLBECNBKFOGGMLBM.SLV0fFIsptsZtjvFft17();
    }
}
#endif
