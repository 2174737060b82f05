/*
 * Part of the order client that updates, releases and clears queued order sends. UpdateOrder
 * checks the service and the selected index, copies the send from currentSends under its lock,
 * then raises the detail handler and sends the update outside the lock. ProcessPendingOrders walks
 * orderSends under its lock and, for each preloaded order at this client's DLoc, takes either the
 * release path or the crash-and-abort path. Each list is locked through its own SyncRoot, and
 * OnDataChanged is raised once the lock is released. Dispose, DisconnectService and StopTimer tear
 * down the service link, the collections and the timers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;
using XmlDocument = System.Xml.XmlDocument;
using XmlElement = System.Xml.XmlElement;
using XmlNode = System.Xml.XmlNode;

namespace CyneRa.AwnClient
{
  public sealed partial class AwnOrderClient : Component, ISupportInitialize
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateOrder()
    {
      // When this guard call returns true, the method does nothing.
      if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(80))
      {
        return;
      }

      if (IsServiceInactive())
      {
        throw new AwnNotActiveException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(272));
      }

      // SelectedOrderIndex is read once, so the check and the lookup below both use the same
      // value.
      var index = SelectedOrderIndex;

      if (IsIndexInvalid(index))
      {
        throw new AwnInvalidIndexException(index.ToString(CultureInfo.InvariantCulture));
      }

      var obj = currentSends.SyncRoot;
      var flag = false;

      IAwnSend awnSend;
      AwnOrder awnOrder;
      try
      {
        // The flag is set only if the lock was actually taken, so the finally block releases it
        // only when it is held.
        Monitor.Enter(obj, ref flag);
        awnSend = ((Collection<IAwnSend>)currentSends)[index];
        awnOrder = awnSend.Data as AwnOrder;
      }
      finally
      {
        if (flag)
        {
          Monitor.Exit(obj);
        }
      }

      // The handler and the send run after the lock is released, so they never hold currentSends'
      // lock.
      OnAwnCreateDetail(awnSend, awnOrder, string.Empty);

      awnSend.Operation = AwnOperation.UpdateOrder;

      awnService.Send(awnSend);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      // Repeat calls do nothing once disposal has finished.
      if (disposed)
      {
        return;
      }

      try
      {
        if (disposing)
        {
          // The client is deactivated before its lists are cleared and its timer and jlMan are
          // disposed.
          if (Active)
          {
            Active = false;
          }

          orderSends.Clear();
          baseSends.Clear();
          archiveSends.Clear();
          responseTimer.Dispose();
          jlMan.Dispose();
        }

        disposed = true;
      }
      finally
      {
        // The base component is disposed even if the cleanup above throws.
        base.Dispose(disposing);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProcessPendingOrders()
    {
      if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(84))
      {
        return;
      }

      // The export flag is read once before the loop. If an order in this pass takes the release
      // branch, which sets the field to true, the later orders in the same pass still take the
      // release branch.
      var isExport = OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE;

      var obj = orderSends.SyncRoot;

      var flag = false;

      try
      {
        Monitor.Enter(obj, ref flag);

        using (var enumerator = orderSends.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            var awnSend = enumerator.Current;

            var o = awnSend.Data as AwnOrder;

            // Only sends whose data is an AwnOrder in FinalStatePreload and whose OrderRealDLoc
            // equals jlMan.DLoc are handled.
            if (o == null)
            {
              continue;
            }

            if (o.OrderState != AwnOrderState.FinalStatePreload)
            {
              continue;
            }

            if (o.OrderRealDLoc != jlMan.DLoc)
            {
              continue;
            }

            // The selection is moved to each matching order before its handlers run.
            selectedOrderNumber = awnSend.Reference.Order;
            selectedLicensePlate = awnSend.Reference.LicensePlate;
            selectedPos = awnSend.Pos;

            OnDataChanged();

            if (!isExport)
            {
              // This flag is true only while the release handler runs.
              FMHAGBMGNMGCJDKGGCEIPIFLCCMFCPBGGCFB = true;
              OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE = true;

              OnAwnReleaseOrder(awnSend, o, string.Empty);

              FMHAGBMGNMGCJDKGGCEIPIFLCCMFCPBGGCFB = false;
            }
            else
            {
              FMHAGBMGNMGCJDKGGCEIPIFLCCMFCPBGGCFB = true;

              OnAwnCrashedOrder(awnSend, o, string.Empty);

              // After the crash handler runs, the order is aborted and reported as a remote
              // success.
              AbortOrder(AwnResult.RemoteSuccess, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(280), string.Empty);

              FMHAGBMGNMGCJDKGGCEIPIFLCCMFCPBGGCFB = false;
            }
          }
        }
      }
      catch (InvalidOperationException)
      {
        return;
      }
      finally
      {
        if (flag)
        {
          Monitor.Exit(obj);
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsServiceInactive()
    {
      // A missing service counts as inactive.
      if (awnService != null)
      {
        return !awnService.Active;
      }

      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsIndexInvalid(int index)
    {
      var obj = currentSends.SyncRoot;

      var flag = false;

      bool result;
      try
      {
        Monitor.Enter(obj, ref flag);

        // With Count 3, indexes -1 and 3 are invalid and 0 to 2 are valid.
        if (index < 0)
        {
          result = true;
        }
        else
        {
          result = index >= currentSends.Count;
        }
      }
      finally
      {
        if (flag)
        {
          Monitor.Exit(obj);
        }
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearPendingOrders()
    {
      // Clearing is refused while this flag is set.
      if (OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE)
      {
        throw new AwnDeleteException();
      }

      var obj = orderSends.SyncRoot;
      var flag = false;

      try
      {
        // baseSends is cleared under orderSends' lock, not its own.
        Monitor.Enter(obj, ref flag);
        orderSends.Clear();

        baseSends.Clear();
      }
      finally
      {
        if (flag)
        {
          Monitor.Exit(obj);
        }
      }

      OnDataChanged();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearDisplayedOrders()
    {
      var obj = archiveSends.SyncRoot;
      var flag = false;

      try
      {
        Monitor.Enter(obj, ref flag);

        archiveSends.Clear();
      }
      finally
      {
        if (flag)
        {
          Monitor.Exit(obj);
        }
      }

      OnDataChanged();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DisconnectService()
    {
      OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE = false;

      // The adapter's own DLoc is reset only when an adapter is present.
      if (displayAdapter != null)
      {
        displayAdapter.OwnDLoc = null;
      }

      // The four handlers are detached before the service is deactivated, so events raised during
      // shutdown do not reach them.
      awnService.ConnectEvent -= HandleStart;
      awnService.DataWaitingEvent -= HandleReceive;
      awnService.DisconnectEvent -= AwnSendServer_Disconnect;
      awnService.MessageWaitingEvent -= OnUpdateDataReceived;

      awnService.Active = false;

      BackgroundWorker1_DoWork1();

      System.Threading.Thread.Sleep(250);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StopTimer()
    {
      if (checkUpdatesTimer == null)
      {
        return;
      }

      // Passing -1 for both values stops the timer before it is disposed, and setting it to null
      // makes a second call return early.
      checkUpdatesTimer.Change(-1, -1);
      checkUpdatesTimer.Dispose();
      checkUpdatesTimer = null;
    }
  }
}
