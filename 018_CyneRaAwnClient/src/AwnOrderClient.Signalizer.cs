using System;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using System.Threading;
using System.ComponentModel;

namespace CyneRa.AwnClient
{
    using CyneRa.AwnCollection;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Runtime.CompilerServices;

    public sealed partial class AwnOrderClient : Component, ISupportInitialize
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        void AwnOrderClient_AwnCommandSignalizer(IAwnReference oReference, int nUserId, InternalReferenceClient oSubClient, string DLocDOSType, string DLocIkType)
        {
            IAwnSend oOrder = null, send = null;

            // Removing the handler before adding it keeps this client subscribed at most once,
            // even when the method runs again for the same sub-client. Removing a handler that is
            // not attached does nothing.
            oSubClient.Service.MessageWaitingEvent -= new EventHandler(this.OnUpdateDataReceived);
            if (this.messageEvent != null)
                oSubClient.Service.MessageWaitingEvent += new EventHandler(this.OnUpdateDataReceived);

            // Both login flags are set here, before Active is switched on at the end, so the
            // service is activated with them already in place.
            oSubClient.Service.LoginOnActive = true;
            oSubClient.Service.DisableOnLogout = true;

            oOrder = this.ConvertReferenceToOobject(oReference, nUserId, DLocDOSType, DLocIkType);

            // A send is made only when the reference has order text, and its Id is set to
            // StateReference first.
            if (oReference.Order.Length > 0)
            {
                oReference.Id = AwnReferenceId.StateReference;
                oSubClient.Service.DelayedSend(oOrder);
            }

            // A non-empty licence plate adds a second send built from the same order and marked
            // ReferenceModify. When both fields are filled, two sends go to DelayedSend in this
            // order.
            if (oReference.LicensePlate.Length > 0)
            {
                send = AwnFactory.CreateAwnSend(oOrder);
                send.Reference.Id = AwnReferenceId.ReferenceModify;
                oSubClient.Service.DelayedSend(send);
            }

            // Activation comes last, after any sends have been handed to DelayedSend.
            oSubClient.Service.Active = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]void BackgroundWorker1_DoWork1()
        {
            IsolatedStorageFile isolstorFile;
            System.IO.Stream strm;
            // A null or empty ListSaveDir selects the user store for the domain in isolated
            // storage; otherwise the three files are written straight into that directory.
            if (String.IsNullOrEmpty(this.ListSaveDir))
            {
                isolstorFile = IsolatedStorageFile.GetUserStoreForDomain();
                // The jlMan.DLoc directory is created on first use so the streams below can open
                // files inside it.
                if (isolstorFile.GetDirectoryNames(this.jlMan.DLoc).Length == 0)
                {
                    isolstorFile.CreateDirectory(this.jlMan.DLoc);
                }

                // FileMode.Create replaces any earlier file, so each save rewrites the whole list
                // rather than appending to it.
                strm = new IsolatedStorageFileStream(this.jlMan.DLoc + @"\All_Orders.bin", FileMode.Create, isolstorFile);
                try
                {
                    this.SaveAllOrders(strm);
                }
                finally
                {
                    if (strm != null)
                        strm.Dispose();
                }

                strm = new IsolatedStorageFileStream(this.jlMan.DLoc + @"\UNREADABLE_292", FileMode.Create, isolstorFile);
                try
                {
                    this.SaveOrderReferences(strm);
                }
                finally
                {
                    if (strm != null)
                        strm.Dispose();
                }

                strm = new IsolatedStorageFileStream(this.jlMan.DLoc + @"\Order_", FileMode.Create, isolstorFile);
                try
                {
                    this.SaveSharedList(strm);
                }
                finally
                {
                    if (strm != null)
                        strm.Dispose();
                }
            }
            else
            {
                using (FileStream fs = new FileStream(this.ListSaveDir + @"\All_Orders.bin", FileMode.Create, FileAccess.Write, FileShare.None, 8192))
                {
                    this.SaveAllOrders(fs);
                }

                using (FileStream fs = new FileStream(this.ListSaveDir + @"\UNREADABLE_292", FileMode.Create, FileAccess.Write, FileShare.None, 8192))
                {
                    this.SaveOrderReferences(fs);
                }

                using (FileStream fs = new FileStream(this.ListSaveDir + @"\Order_", FileMode.Create, FileAccess.Write, FileShare.None, 8192))
                {
                    this.SaveSharedList(fs);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]void SaveSharedList(System.IO.Stream strm)
        {
            // The lock keeps archiveSends from being changed through the same SyncRoot while it is
            // written out.
            lock (this.archiveSends.SyncRoot)
            {
                this.archiveSends.SaveToStream(strm);
            }
        }

        /// <summary>
        /// Example with UseMultipleOrders false: a Canceled order at index 3 keeps index 3. If the
        /// selected order is NoActive, selectedIndex stays set and the result is false. If the
        /// selected order is in any other state, selectedIndex becomes -1 and the result is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]bool HandlelSignalizer(int index)
        {
            AwnOrder oOrder = null;
            IAwnSend send = null;

            lock (this.currentSends.SyncRoot)
            {
                send = this.currentSends[index];
            }

            // With showAllOrders set, a send for which IsOrderNotSended is false is rejected at
            // once.
            if (this.showAllOrders)
            {
                if (!this.IsOrderNotSended(send))
                    return false;
            }

            oOrder = send.Data as AwnOrder;
            if (oOrder != null && oOrder.OrderState != AwnOrderState.Canceled &&
                oOrder.OrderState != AwnOrderState.TimedOut &&
                oOrder.OrderState != AwnOrderState.Slot)
            {
                // Orders that are not Canceled, TimedOut or Slot drop their index, except NoActive
                // orders when multiple orders are allowed. A send whose Data is not an AwnOrder
                // keeps its index.
                if (!UseMultipleOrders || oOrder.OrderState != AwnOrderState.NoActive)
                    index = -1;
            }

            int selectedIndex = SelectedOrderIndex;
            if (index > -1 && selectedIndex > -1)
            {
                IAwnSend selectedSend;
                lock (this.currentSends.SyncRoot)
                {
                    selectedSend = this.currentSends[selectedIndex];
                }
                AwnOrder selectedOrder = selectedSend.Data as AwnOrder;
                // Only a selected AwnOrder that is not NoActive clears selectedIndex. A NoActive
                // one, or a send without an AwnOrder, keeps it, and this blocks the result when
                // multiple orders are off.
                if (selectedOrder != null && selectedOrder.OrderState != AwnOrderState.NoActive)
                    selectedIndex = -1;
            }

            if (selectedIndex != -1 && !UseMultipleOrders)
                return false;

            return index > -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]void MuteSignalizer()
        {
            this.queryAborted = false;
            this.queryRunning = true;
            // The period of -1 makes responseTimer fire once, after Timeout, instead of repeating.
            this.responseTimer.Change(Timeout, -1);
            this.responseCount = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]~AwnOrderClient()
        {
            // The finalizer passes false, so the managed-disposal branch of Dispose(bool) is
            // skipped.
            this.Dispose(false);
        }
        
    }
}
