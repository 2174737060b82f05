using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Internal;
using PelleRio.Net.Internal;

namespace CyneRa.PelleRio
{
  /// <summary>
  /// Der Service kümmert sich um den Verbindungsauf- und -abbau, sorgt für laufenden Datenaustausch und implementiert das AWN-Protokoll.
  /// </summary>
  public sealed partial class AwnService: Component, ISupportInitialize, IAwnService
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DelayedSend(IAwnSend e)
    {
      // While the service is inactive, messages are held in messageQueue instead of being sent.
      if (!Active)
        messageQueue.Enqueue(e);
      else
        Send(e);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int ObjectsInBuffer(bool queued)
    {
      // Without queued, the count is 1 or 0, depending on whether one message is waiting in
      // this.send.
      if (queued)
        return sendWorker.GetCount();
      else if (this.send != null)
        return 1;
      else return 0;
    }

    /// <summary>
    /// // [INTERFACE IMPLEMENTATION]
    /// <para>creates and queues an artificial AWN SIMPLE QUERY-message</para>
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DoSimpleQuery(AwnReferenceId id, string config, AwnDateTime time, int pos)
    {
      string Config;
      AwnSend newMsg;
      AwnHeader newHeader;

      newMsg = new AwnSend();
      newHeader = new AwnHeader(header);

      // Only Id1 through Id5, Config and Config2 may be queried. Any other id throws before the
      // message is built.
      if (!(id >= AwnReferenceId.Id1 && id <= AwnReferenceId.Id5) && id != AwnReferenceId.Config && id != AwnReferenceId.Config2)
        throw new AwnIllegalQueryException("Service is inactive (id: " + id.ToString());

      if ((String.IsNullOrEmpty(config)))
      {
        Config = "";
      }
      else if (config.StartsWith("CNFG"))
      {
        Config = "";
      }
      else if (config.StartsWith("http://"))
      {
        Config = "";
      }
      else
      {
        Config = config;
      }

      // Any failure while filling the header or the reference is reported as an
      // AwnIllegalQueryException without the inner exception.
      try
      {
        newHeader.Time = time;
        newHeader.Id = AwnHeaderId.SendId;

        newMsg.Header = newHeader;
        newMsg.Reference.SetIdAndReference(id, Config);
        newMsg.Operation = AwnOperation.Query;
        newMsg.Pos = pos;
      }
      catch
      {
        throw new AwnIllegalQueryException();
      }

      Send(newMsg, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SayReady(AwnRepeat repeat, AwnDateTime repeatSince, bool force)
    {
      // The ready notice is prepared once, unless force is set. Repeated calls without force leave
      // the earlier repeat values in place.
      if (!readySent || force)
      {
        ready.Header.Time = new AwnDateTime(DateTime.Now);
        ready.Repeat = repeat;
        ready.RepeatSince = (DateTime)repeatSince;
        SendObject(ready);

        readySent = true;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void BeginInit()
    {
      initializing = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EndInit()
    {
      initializing = false;

      // The service starts only when Active was set during initialization, and never in the
      // designer.
      if (!DesignMode && Active)
        StartService();
    }
    
    /// <summary>
    /// [INTERFACE IMPLEMENTATION]
    /// <para>Freigabe der Ressourcen (vorrangig des Kommunikations-Sockets)</para>
    /// </summary>
    /// <param name="disposing"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
      // A second Dispose call returns at once, so the handler is not unhooked and the worker is
      // not stopped twice.
      if (disposed)
        return;

      try
      {
        if (disposing)
        {
          // Deactivating first stops the link and the socket while the handlers and the worker
          // still exist.
          if (started)
            Active = false;

          if (link != null)
            link.ServerChanged -= new ServerFoundEventHandler(OnVersionReceived);

          // Pending work is cleared before the worker stops, so queued messages are discarded.
          sendWorker.Clear();
          sendWorker.Close();
        }

        disposed = true;
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Vom internen Thread wird diese Prozedur asynchron aufgerufen, wenn der Versuch einer neuen Verbindungsaufnahme fehlgeschlagen ist.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void OnConnectFailed()
    {
      OnServiceState(AwnServiceState.ConnectionLost);
    }

    /// <summary>
    /// Wird dieser Prozedur von Außen aufgerufen (aus der Applikation), ist ein neuer und zu sendender PelleRio.AwnSend in this.send hinterlegt, so daß der nächste SENDE-Vorgang dazu führt, diesen ausgehenden Block zu verschicken.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void QueueSend(AwnSend msg)
    {
      this.send = msg;
      OnServiceState(AwnServiceState.DataWaiting);
    }

    /// <summary>
    /// Driver-Reaktion auf AwnMessage-Instanz (aktiviert OnMessage-Event an Applikation) und Fehlerauswertung
    /// </summary>
    /// <param name="msg"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void OnMessage(AwnMessage msg)
    {
      // this.message is stored before deactivation and before the event, so handlers can read it.
      this.message = msg;

      if (msg.Severity == AwnMessageSeverity.Fatal)
      {
        debug.WriteLine("Fatal message received");

        // An illegal deactivation is only logged, so RaiseMessage still reports the fatal message.
        try
        {
          Active = false;
        }
        catch (AwnIllegalServiceException e)
        {
          debug.WriteLine(e.Message);
        }
      }

      OnError(this);
    }

    /// <summary>
    /// <para>Diese Prozedur erstellt eine Verbindung zu einem ZIEL (Receiver: IP/Port:23232)</para>
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Connect()
    {
      IPEndPoint ep;

      debug.WriteLine("IP address is invalid: " + Address);
      // The port is fixed at 23232. IPAddress.Parse throws on a malformed Address.
      ep = new IPEndPoint(IPAddress.Parse(Address), NetManLocator.Port);

      socket = new Socket(
                      AddressFamily.InterNetwork,
                      SocketType.Stream,
                      ProtocolType.Tcp);

      try
      {
        socket.BeginConnect(ep, new AsyncCallback(ConnectCallback), socket);
      }
      catch(SocketException)
      {
        // After a SocketException, one retry is made with a new socket. A second failure is only
        // logged.
        try
        {
          socket = new Socket(
                          AddressFamily.InterNetwork,
                          SocketType.Stream,
                          ProtocolType.Tcp);
          socket.BeginConnect(ep, new AsyncCallback(ConnectCallback), socket);
        }
        catch (SocketException e)
        {
          debug.WriteLine(e.ToString());
        }
      }
    }

    /// <summary>
    /// <para>Diese Prozedur reagiert auf die Versionsmeldung der Gegenstelle</para>
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnVersionReceived(object sender, ServerFoundEventArgs e)
    {
      if (!Active)
      {
        return;
      }

      if (state != AwnServiceState.Broadcast)
      {
        return;
      }

      // Only the first character of the version string is compared, so "2.9" is rejected and "3.0"
      // is accepted, but a two-digit major version such as "10.0" also counts as below '3'.
      if (e.Version[0] < '3')
      {
        debug.WriteLine("Not yet implemented feature ( Wrong Version " + e.Version);

        AwnMessage message = new AwnMessage();
        message.Severity = AwnMessageSeverity.Fatal;
        message.Number = 7;
        message.Text = "Not yet implemented feature ( Wrong Version " + e.Version;

        OnMessage(message);
        // The peer is disconnected only after OnMessage, so the fatal message is recorded and the
        // service deactivated first. Returning here keeps peerInfo from being set for a rejected
        // peer.
        link.Shutdown();

        return;
      }
      else
      {
        peerInfo = e.Address;
      }

      // This state is posted only after a version check passes while the service is active and in
      // Broadcast state.
      OnServiceState(AwnServiceState.NotConnected);
      debug.WriteLine("Connection established: " + DId, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SwitchState(AwnServiceState newState)
    {
      debug.WriteLine("  NI->" + StateString(newState));

      // Every requested state except NotConnected is logged and ignored. Only NotConnected drives
      // the stop, broadcast or connect logic below.
      if (newState != AwnServiceState.NotConnected)
      {
        debug.WriteLine(" // NICHT AUSFÜHREN - " + StateString(state) + " (" + (Active ? "active" : "inactive") + ") // " + StateString(newState));
        return;
      }

      // When the service is inactive, the link, socket and queues are torn down, and the state
      // always ends at NotConnected.
      if (!Active)
      {
        link.Stop();
        CloseSocket();
        ResetQueues();
        state = AwnServiceState.NotConnected;
        debug.WriteLine("  stopped -> " + StateString(state));
        return;
      }

      // With broadcasts, the state moves on only once the link already knows a peer. Otherwise a
      // broadcast is sent, the state stays unchanged, and Connected is not entered yet.
      if (UseBroadcasts)
      {
        if (link.IsConnected())
        {
          state = AwnServiceState.NotConnected;
          peerInfo = link.GetServerAddress();
        }
        else
          link.Start();
      }
      else
        state = AwnServiceState.NotConnected;

      debug.WriteLine("  -> " + StateString(state));

      // This is reached only when the state above was set to NotConnected, either without
      // broadcasts or once a peer is known.
      if (state == AwnServiceState.NotConnected)
        SetServiceState(AwnServiceState.Connected);
    }
  }
}
