/*
 * Lets callers run the order workflow against an AWN service: insert sends, query orders or
 * vehicles, start an order, store results and mark orders interrupted or unfinished. Orders are
 * held in two lists, currentSends and archiveSends, and each is locked on its own SyncRoot only
 * while it is read. Most calls first check that the service is active and throw
 * AwnNotActiveException if it is not. Changes to state are made on the local send object first,
 * then pushed with awnService.Send; state transitions go through ProcessOp.
 */
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
    public sealed partial class AwnOrderClient : Component, ISupportInitialize
    {
        /// <summary>
        /// Returns true if any archived send has the same license plate or the same order as the
        /// current send at index. License plates are checked across the whole archive before any
        /// order is checked. Only the read of currentSends is locked; the Reference is read after
        /// that lock is released.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasVehicle(int index)
        {
            if (IsIndexInvalid(index))
            {
                throw new AwnInvalidIndexException(index.ToString(CultureInfo.InvariantCulture));
            }
            IAwnSend send;
            lock (currentSends.SyncRoot)
            {
                send = currentSends[index];
            }
            string order = send.Reference.Order;
            string licensePlate = send.Reference.LicensePlate;
            lock (archiveSends.SyncRoot)
            {
                foreach (IAwnSend other in archiveSends)
                {
                    if (other.Reference.LicensePlate == licensePlate)
                    {
                        return true;
                    }
                }
                foreach (IAwnSend other in archiveSends)
                {
                    if (other.Reference.Order == order)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the send as an Insert and sends it to the service. It then passes the same object
        /// to AwnSendReceived, so local handling runs without waiting for the service to echo it
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertSend(IAwnSend send)
        {
            if (IsServiceInactive())
            {
                throw new AwnNotActiveException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(272));
            }
            send.Operation = AwnOperation.Insert;
            awnService.Send(send);
            AwnSendReceived(send);
        }

        /// <summary>
        /// The result argument is not forwarded: ProcessOp always gets AwnResult.None with empty
        /// text and info.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InterruptOrder(AwnResult result)
        {
            ProcessOp(AwnOrderState.Interrupted, AwnResult.None, string.Empty, string.Empty, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryOrder(string order, int count)
        {
            if (IsServiceInactive())
            {
                throw new AwnNotActiveException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(272));
            }
            // Any AwnDeleteException from clearing pending orders is swallowed, so the query still
            // goes ahead. QueryVehicle clears displayed orders instead and does not catch errors.
            if (DeleteOnQuery)
            {
                try
                {
                    ClearPendingOrders();
                }
                catch (AwnDeleteException)
                {
                }
            }
            // The service can go inactive while pending orders are cleared, so it is checked again
            // here and the call returns quietly.
            if (!awnService.Active)
            {
                return;
            }
            awnService.DoSimpleQuery(AwnReferenceId.Order, order, new AwnDateTime(AwnDateTimeType.Now), count);
            MuteSignalizer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryVehicle(string licensePlate)
        {
            if (IsServiceInactive())
            {
                throw new AwnNotActiveException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(272));
            }
            if (!awnService.Active)
            {
                return;
            }
            if (DeleteOnQuery)
            {
                ClearDisplayedOrders();
            }
            awnService.DoSimpleQuery(AwnReferenceId.Vehicle, licensePlate, new AwnDateTime(AwnDateTimeType.Now), 0);
            MuteSignalizer();
        }

        /// <summary>
        /// A pos of -5 matches any position, and the matched item's Pos is written back to pos. For
        /// example, with start 0, pos -5 and a matching order at index 3 whose Pos is 2, the method
        /// returns 3 and pos becomes 2. Any other pos needs an exact match. Returns -1 when nothing
        /// matches from start onward.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SearchOrder(int start, string order, ref int pos, bool queryIfMissing)
        {
            bool anyPos = pos == -5;
            int found = -1;
            lock (currentSends.SyncRoot)
            {
                for (int i = start; i < currentSends.Count; i++)
                {
                    IAwnReference reference = currentSends[i].Reference;
                    int itemPos = currentSends[i].Pos;
                    if ((reference.Order == order & anyPos) || (reference.Order == order && itemPos == pos))
                    {
                        found = i;
                        if (anyPos)
                        {
                            pos = itemPos;
                        }
                        break;
                    }
                }
            }
            // On a miss, pos goes to QueryOrder as its count argument, so the wildcard search
            // passes -5.
            if (found == -1 & queryIfMissing)
            {
                QueryOrder(order, pos);
            }
            return found;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartOrder()
        {
            // When this numbered check fails, the call returns without changes and without an
            // exception.
            if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(72))
            {
                return;
            }
            if (IsServiceInactive())
            {
                throw new AwnNotActiveException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(272));
            }
            int index = SelectedOrderIndex;
            if (IsIndexInvalid(index))
            {
                throw new AwnInvalidIndexException(index.ToString(CultureInfo.InvariantCulture));
            }
            IAwnSend send;
            AwnOrder order;
            lock (currentSends.SyncRoot)
            {
                send = currentSends[index];
                order = send.Data as AwnOrder;
            }
            if (order == null)
            {
                return;
            }
            // Only New, Interrupted or Unfinished orders can be started, which lets interrupted or
            // unfinished orders restart. Any other state throws AwnWrongStateException with the
            // state name.
            if (order.OrderState != AwnOrderState.New && order.OrderState != AwnOrderState.Interrupted && order.OrderState != AwnOrderState.Unfinished)
            {
                throw new AwnWrongStateException(order.OrderState.ToString());
            }
            // The start time and location are reset and the end time is emptied before the start
            // handler runs. Because the handler runs before the Update is sent, any changes it
            // makes go out with that update.
            order.OrderRealStart = new AwnDateTime();
            order.OrderRealEnd = new AwnDateTime(AwnDateTimeType.Empty);
            order.OrderRealDLoc = jlMan.DLoc;
            order.OrderState = AwnOrderState.Started;
            OnAwnStartOrder(send, order, string.Empty);
            send.Operation = AwnOperation.Update;
            awnService.Send(send);
            // The flag is set before the worker method runs, and that method is called directly,
            // on the caller's thread.
            OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE = true;
            BackgroundWorker1_DoWork1();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StoreResult(IAwnReference reference, int pos, string serviceId, string result, string text, string extra = null)
        {
            if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(76))
            {
                return;
            }
            // An empty serviceId is filled from the first download whose kind is 2 or 1. A null
            // serviceId is not handled here and fails on Length.
            if (serviceId.Length == 0)
            {
                foreach (JlMan.Download service in jlMan.Downloads)
                {
                    if (service.Kind == (JlMan.DownloadKind)2
                        || service.Kind == (JlMan.DownloadKind)1)
                    {
                        serviceId = service.Service.DId;
                        break;
                    }
                }
            }
            if (serviceId.Length == 0)
            {
                throw new AwnIllegalServiceException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(276));
            }
            AddGlobalPackage(reference, pos, serviceId, result, text, extra);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnfinishOrder(AwnResult result, string text, string info, string extra = null)
        {
            ProcessOp(AwnOrderState.Unfinished, result, text, info, extra);
        }
    }
}
