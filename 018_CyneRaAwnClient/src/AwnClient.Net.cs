/*
 * Restores saved order lists, raises the client's events, reports messages and drives the receive
 * loop of the channel. LoadSavedLists reads three list files, either from ListSaveDir or from the
 * domain's isolated user store, and ends with OnDataChanged, which notifies subscribers and then
 * resyncs the order grid. The On… and Raise… methods each copy an event field to a local and
 * invoke it only when it is set. PostQueryShown marshals one of them onto SynchronizationContext
 * when there is one. HandleStart runs the optional start queries before raising connectEvent, and
 * HandleReceive processes one send, re-arms timerKill and answers the channel with SayReady; TRACE
 * is defined so the Trace.WriteLine calls in these handlers are compiled in.
 */
#define TRACE
namespace CyneRa.AwnClient
{
  public sealed partial class AwnOrderClient : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void LoadSavedLists()
    {
      // When the IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL check with 104 returns true, nothing is
      // loaded and OnDataChanged is not raised.
      if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(104))
        return;
      string currentFilepath;
      // A non-empty ListSaveDir selects plain files. A null or empty value falls back to isolated
      // storage, so the two sources are never mixed in one call.
      if (!string.IsNullOrEmpty(ListSaveDir))
      {
        currentFilepath = System.IO.Path.Combine(ListSaveDir, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(296));
        // This branch ignores only FileNotFoundException. A missing single file skips just that
        // list, but a missing ListSaveDir surfaces as DirectoryNotFoundException, leaves the
        // method and skips OnDataChanged.
        try
        {
          // FileShare.None opens the file exclusively, so a sharing conflict with another open
          // handle raises an IOException that is not caught here and ends the whole load.
          using (System.IO.FileStream stream = new System.IO.FileStream(currentFilepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None, 8192))
            ReadPrimaryList(stream);
        }
        catch (System.IO.FileNotFoundException)
        {
        }
        // The files are read in a fixed order (primary, collection, secondary), each in its own
        // try, so one absent file does not stop the others.
        currentFilepath = System.IO.Path.Combine(ListSaveDir, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(300));
        try
        {
          using (System.IO.FileStream stream = new System.IO.FileStream(currentFilepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None, 8192))
            ReadCollectionList(stream);
        }
        catch (System.IO.FileNotFoundException)
        {
        }
        currentFilepath = System.IO.Path.Combine(ListSaveDir, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(304));
        try
        {
          using (System.IO.FileStream stream = new System.IO.FileStream(currentFilepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None, 8192))
            ReadSecondaryList(stream);
        }
        catch (System.IO.FileNotFoundException)
        {
        }
      }
      else
      {
        // The user store is opened once and shared by the three reads below.
        System.IO.IsolatedStorage.IsolatedStorageFile storageFinal = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForDomain();
        // Cfg.DLoc and the name are joined by plain concatenation rather than Path.Combine, so any
        // separator must already be part of one of the two strings.
        currentFilepath = Cfg.DLoc + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(284);
        try
        {
          // Here a missing file, a missing directory and an IsolatedStorageException all count as
          // nothing saved. That list is left as it was, and the method still reaches
          // OnDataChanged.
          using (System.IO.Stream stream = new System.IO.IsolatedStorage.IsolatedStorageFileStream(currentFilepath, System.IO.FileMode.Open, storageFinal))
            ReadPrimaryList(stream);
        }
        catch (System.IO.FileNotFoundException)
        {
        }
        catch (System.IO.DirectoryNotFoundException)
        {
        }
        catch (System.IO.IsolatedStorage.IsolatedStorageException)
        {
        }
        currentFilepath = Cfg.DLoc + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(288);
        try
        {
          using (System.IO.Stream stream = new System.IO.IsolatedStorage.IsolatedStorageFileStream(currentFilepath, System.IO.FileMode.Open, storageFinal))
            ReadCollectionList(stream);
        }
        catch (System.IO.FileNotFoundException)
        {
        }
        catch (System.IO.DirectoryNotFoundException)
        {
        }
        catch (System.IO.IsolatedStorage.IsolatedStorageException)
        {
        }
        currentFilepath = Cfg.DLoc + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(292);
        try
        {
          using (System.IO.Stream stream = new System.IO.IsolatedStorage.IsolatedStorageFileStream(currentFilepath, System.IO.FileMode.Open, storageFinal))
            ReadSecondaryList(stream);
        }
        catch (System.IO.FileNotFoundException)
        {
        }
        catch (System.IO.DirectoryNotFoundException)
        {
        }
        catch (System.IO.IsolatedStorage.IsolatedStorageException)
        {
        }
      }
      // Raised once, after all three reads, so subscribers and the grid refresh see the lists
      // together.
      OnDataChanged();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ReadCollectionList(System.IO.Stream stream)
    {
      // Loading under savedCollection.SyncRoot keeps other code that locks the same root from
      // seeing the collection half-loaded.
      lock (savedCollection.SyncRoot)
      {
        savedCollection.LoadFromStream(stream);
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnCreateOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      // Copying the field to a local first means that a handler removed on another thread between
      // the null check and the call cannot cause a NullReferenceException. Note that
      // OnAwnCreateOrder raises insertingEvent.
      AwnClientUpdateEventHandler awncreateorderEventHandler = insertingEvent;
      if (awncreateorderEventHandler == null)
        return;
      awncreateorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnCreateDetail(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      // Raises updatingEvent with the same argument shape as insertingEvent.
      AwnClientUpdateEventHandler awncreatedetailEventHandler = updatingEvent;
      if (awncreatedetailEventHandler == null)
        return;
      awncreatedetailEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnDeleteOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, bool deleted)
    {
      // Delete notifications carry only the send and the deleted flag, with no order or text.
      AwnClientDeleteEventHandler awndeleteorderEventHandler = deletingEvent;
      if (awndeleteorderEventHandler == null)
        return;
      awndeleteorderEventHandler(this, new AwnClientDeleteEventArgs(send, deleted));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnReleaseOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      AwnClientUpdateEventHandler awnreleaseorderEventHandler = restartingEvent;
      if (awnreleaseorderEventHandler == null)
        return;
      awnreleaseorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnWaitOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      // OnAwnWaitOrder raises InterruptingEvent.
      AwnClientUpdateEventHandler awnwaitorderEventHandler = InterruptingEvent;
      if (awnwaitorderEventHandler == null)
        return;
      awnwaitorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnStartOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      AwnClientUpdateEventHandler awnstartorderEventHandler = startingEvent;
      if (awnstartorderEventHandler == null)
        return;
      awnstartorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnDoneOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      AwnClientUpdateEventHandler awndoneorderEventHandler = finishingEvent;
      if (awndoneorderEventHandler == null)
        return;
      awndoneorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnRejectOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      // OnAwnRejectOrder raises TerminatingEvent.
      AwnClientUpdateEventHandler awnrejectorderEventHandler = TerminatingEvent;
      if (awnrejectorderEventHandler == null)
        return;
      awnrejectorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnDoorRequestOrder(CyneRa.PelleRio.Interfaces.IAwnSend send, CyneRa.PelleRio.AwnOrder order, string text)
    {
      // OnAwnDoorRequestOrder raises UnfinishingEvent. The event fields do not follow the method
      // names, so check the field when wiring a subscriber.
      AwnClientUpdateEventHandler awndoorrequestorderEventHandler = UnfinishingEvent;
      if (awndoorrequestorderEventHandler == null)
        return;
      awndoorrequestorderEventHandler(this, new AwnClientUpdateEventArgs(send, order, text));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnDDBaseTable()
    {
      // Raises connectEvent; HandleStart calls this after its optional start queries.
      System.EventHandler ddbasetableEventHandler = connectEvent;
      if (ddbasetableEventHandler == null)
        return;
      ddbasetableEventHandler(this, System.EventArgs.Empty);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnDataChanged()
    {
      // Subscribers run before the grid is touched, so they still see the previous grid Index.
      System.EventHandler eventDataChanged = dataChangedEvent;
      if (eventDataChanged != null)
        eventDataChanged(this, System.EventArgs.Empty);
      // With no grid attached, only the event fires.
      if (orderGrid == null)
        return;
      // The grid's Index is reset to SelectedOrderIndex on every data change. Refresh follows only
      // when the grid also implements IGridAdapter.
      orderGrid.Index = SelectedOrderIndex;
      CyneRa.AwnClient.Interface.IGridAdapter adapter = orderGrid as CyneRa.AwnClient.Interface.IGridAdapter;
      if (adapter != null)
        adapter.Refresh();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnIcebergUp()
    {
      // OnIcebergUp raises disconnectEvent.
      System.EventHandler icebergupEventHandler = disconnectEvent;
      if (icebergupEventHandler == null)
        return;
      icebergupEventHandler(this, System.EventArgs.Empty);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ShowMessage(CyneRa.PelleRio.Interfaces.IAwnMessage message)
    {
      // This gate has the opposite polarity to the one in LoadSavedLists: the method proceeds only
      // when the check with 108 returns true.
      if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(108))
        return;
      AwnClientMessageEventHandler messageEventHandler = messageEvent;
      // A subscribed message handler replaces the built-in box entirely, and no box is shown in
      // that case.
      if (messageEventHandler != null)
      {
        messageEventHandler(this, new AwnClientMessageEventArgs(message));
        return;
      }
      string toastSeverity;
      uint dwFlags;
      // Error and Fatal share flag value 16 and differ only in their label. Warning uses 48, and
      // any other severity falls to 64.
      switch (message.Severity)
      {
        case CyneRa.PelleRio.AwnMessageSeverity.Error:
          toastSeverity = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(216);
          dwFlags = 16U;
          break;
        case CyneRa.PelleRio.AwnMessageSeverity.Fatal:
          toastSeverity = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(220);
          dwFlags = 16U;
          break;
        case CyneRa.PelleRio.AwnMessageSeverity.Warning:
          toastSeverity = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(224);
          dwFlags = 48U;
          break;
        default:
          toastSeverity = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(228);
          dwFlags = 64U;
          break;
      }
      // Outside Win32NT, with no handler subscribed, the message is dropped without any output.
      if (System.Environment.OSVersion.Platform != System.PlatformID.Win32NT)
        return;
      // 4096 is OR-ed onto the severity flag, so an Error on Windows NT passes 16 | 4096 = 4112 to
      // ShowMessageBox.
      dwFlags |= 4096U;
      // The body is the label, a separator string, the message number, another separator and the
      // text. The number is formatted with the invariant culture so it does not vary with the
      // user's locale, and the label also serves as the caption.
      string text = toastSeverity
        + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(232)
        + message.Number.ToString(System.Globalization.CultureInfo.InvariantCulture)
        + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(236)
        + message.Text;
      ShowMessageBox(0, text, toastSeverity, dwFlags);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void PostQueryShown(int count)
    {
      // Without a SynchronizationContext, the event is raised synchronously on the calling thread.
      if (SynchronizationContext == null)
      {
        RaiseQueryShown(count);
        return;
      }
      // Post is asynchronous: count is boxed into the state object, and PostQueryShown returns
      // before the handlers run.
      System.Threading.SendOrPostCallback callback = new System.Threading.SendOrPostCallback(RaiseQueryShown);
      SynchronizationContext.Post(callback, count);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void RaiseQueryShown(object state)
    {
      AwnClientQueryEventHandler queryShownEventHandler = queryEvent;
      if (queryShownEventHandler == null)
        return;
      // The unboxing cast needs state to be a boxed int, as PostQueryShown passes it.
      queryShownEventHandler(this, new AwnClientQueryEventArgs((int) state));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnAwnBayAllocations(int count)
    {
      // Unlike PostQueryShown, this raises querySentEvent directly on the caller's thread.
      AwnClientQueryEventHandler awnbayallocationsEventHandler = querySentEvent;
      if (awnbayallocationsEventHandler == null)
        return;
      awnbayallocationsEventHandler(this, new AwnClientQueryEventArgs(count));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void HandleStart(object sender, System.EventArgs e)
    {
      try
      {
        if (this.QueryOnStart)
        {
          // QueryOrder and QueryVehicle receive the same string argument; QueryOrder also gets -5.
          this.QueryOrder(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(260), -5);
          this.QueryVehicle(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(260));
        }
        // This call sits inside the try after the queries, so an exception from either query is
        // traced and connectEvent is not raised.
        this.OnDDBaseTable();
      }
      catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(308) + ex);
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void HandleReceive(object sender, System.EventArgs e)
    {
      // If the check with 112 fails, the method returns before Receive and SayReady, so the
      // channel gets no ready reply for this signal.
      if (!HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(112))
        return;
      try
      {
        // If Receive or ProcessSend throws, the exception is traced and the SayReady step below
        // still runs.
        CyneRa.PelleRio.Interfaces.IAwnSend send = this.channel.Receive(false);
        // The kill timer is first cleared with -1, -1 and then, only while isActive, armed again
        // with Timeout as its first argument. Each successful receive therefore restarts the
        // countdown, while a throwing Receive leaves the timer untouched.
        this.timerKill.Change(-1, -1);
        if (isActive)
          this.timerKill.Change(Timeout, -1);
        ProcessSend(send);
      }
      catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(312) + ex);
      }
      // Only the combination of isClosing and isActive ends the loop, with SayReady using
      // AwnRepeat.None followed by StopReceiving. If isClosing is set while isActive is false, the
      // else branch still answers with AwnRepeat.Repeat.
      if (isClosing && isActive)
      {
        this.channel.SayReady(CyneRa.PelleRio.AwnRepeat.None, new CyneRa.PelleRio.AwnDateTime(), false);
        StopReceiving();
      }
      else
      {
        this.channel.SayReady(CyneRa.PelleRio.AwnRepeat.Repeat, new CyneRa.PelleRio.AwnDateTime(), false);
      }
    }
  }
}
