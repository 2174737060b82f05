/*
 * Wraps an order client and a PDF transfer service behind one object that a GUI uses to list,
 * select, start, interrupt, abort, finish and unfinish orders, and that writes the XML result file
 * for a tire measurement. The constructor configures the client and subscribes to its events.
 * Connect activates the client and creates the PDF service on first use; Disconnect and Dispose
 * switch them off again. Client callbacks update OrderActive, IsConnected and StartTimestamp and
 * re-raise them as this class's own events, while disableListChangedEvent and queryRunning hold
 * back OrderListChanged during the class's own list operations and during running queries.
 * GetAdditionalFiles runs a blocking query on the PDF service and gathers the packets its
 * data-waiting handler delivers through a shared list and an AutoResetEvent.
 */
using CyneRa.AwnClient;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using CyneRa.AwnCollection;
using LANNELIO;
using LANNELIO.Print;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui.Properties;
using AsaStrings = Tirescan.Gui.Properties.AsaStrings;
using Strings = Tirescan.Gui.Properties.Strings;


namespace Tirescan.Milanix
{
    /// <summary>
    /// Owns an order client whose threads must be shut down, so it is IDisposable. Dispose
    /// disconnects and then disposes the client, and the finalizer calls Dispose only while the
    /// runtime is not shutting down.
    /// </summary>
    public class MilanixApi : IDisposable
    {
        #region Vars, Properties and Constructors
        // milanix license string
        private const string asa = "ASA_LICENSE_PLACEHOLDER";
        // AwnTP license string
        private const string awntp = "AWNTP_LICENSE_PLACEHOLDER";

        /// <summary>
        /// Static, so every instance and PrepareHistoryClient share the same order list directory;
        /// both create it before handing it to a client.
        /// </summary>
        private static string listSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\milanix";
        /// <summary>
        /// Used only by PrepareHistoryClient, which creates it and sets it as the history client's
        /// TempDir.
        /// </summary>
        private static string tempDir = Path.GetTempPath() + @"\milanix";

        /// <summary>
        /// Fixed en-US culture for all numbers written into the result XML, so decimals always use
        /// a period (for example "1.6") whatever the UI culture is.
        /// </summary>
        private readonly System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// The order client that holds the order list, the selection and the order lifecycle; most
        /// public members forward to it.
        /// </summary>
        private AwnOrderClient client = new AwnOrderClient();
        /// <summary>
        /// Filled by PdfFileTransferService_DataWaitingEvent and read and cleared by
        /// GetAdditionalFiles while it holds pdfQueryLock.
        /// </summary>
        private List<AwnSend> pdfServicePackets = new List<AwnSend>();
        /// <summary>
        /// Set once per data-waiting callback of the PDF service; GetAdditionalFiles waits on it
        /// after each query, and the reset there keeps an earlier signal from ending a new wait
        /// early.
        /// </summary>
        private AutoResetEvent pdfServiceResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Serializes GetAdditionalFiles so that only one query at a time uses pdfServicePackets
        /// and pdfServiceResetEvent.
        /// </summary>
        private object pdfQueryLock = new object();
        /// <summary>
        /// True between the client's QueryRunningEvent and QueryEndedEvent; while it is set, data
        /// changes are not re-raised as OrderListChanged.
        /// </summary>
        private bool queryRunning = false;
        /// <summary>
        /// Set around StartOrder, InterruptOrder, AbortOrder and RefreshOrders so that list changes
        /// caused by these calls do not raise OrderListChanged.
        /// </summary>
        private bool disableListChangedEvent = false;
        /// <summary>
        /// Static and set by every constructor; PrepareHistoryClient reads it, so it keeps its
        /// empty initial value until an instance has been constructed.
        /// </summary>
        private static string ConfigFile = "";
        private bool isDisposed = false;
        /// <summary>
        /// Stays null until the first Connect creates it; after that it is reused and only toggled
        /// active or inactive.
        /// </summary>
        private AwnService pdfTransferService;
        /// <summary>
        /// Backing field of DLoc; holds at most 10 characters because both the setter and
        /// GetDefaultDloc truncate.
        /// </summary>
        private string _dloc;
        private string _worker = "";

        /// <summary>
        /// Changed only through the IsConnected setter, which raises ConnectedChanged on each real
        /// transition.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Serializes SendFiles so that the packets of two sends are not interleaved on a service.
        /// </summary>
        private object lockSendFiles = new object();

        /// <summary>
        /// List of AWNSend orders, stored in the AwnTP ListSaveDir (default %USERPROFILE%\AppData\Roaming\milanix)
        /// </summary>
        public AwnSameRefCollection OrderList
        {
            // Forwards the client's collection; the client fills it from queries and sorts it by
            // date and time.
            get { return client.OrderList; }
        }

        /// <summary>
        /// Index of the current selected (active) order in the OrderList
        /// </summary>
        public int SelectedOrderIndex
        {
            // Returns -1, meaning no selection, when there is no client.
            get { return client == null ? -1 : client.SelectedOrderIndex; }
            set { client.SelectedOrderIndex = value; }
        }

        /// <summary>
        /// Current selected (active) order
        /// </summary>
        /// <remarks>
        ///  Could also be NULL, if OrderList.Count = 0 || SelectedOrderIndex = -1
        /// </remarks>
        public IAwnSend SelectedOrder
        {
            get
            {
                // -1 yields null; any other index is used on OrderList as it stands.
                int index = SelectedOrderIndex;
                return index > -1 ? OrderList[index] : null;
            }
            set
            {
                // Looks the order up by IndexOf, so an order that is not in OrderList gives -1 and
                // clears the selection.
                int index = GetOrderIndex(value);
                SelectedOrderIndex = index;
            }
        }


        /// <summary>
        /// Order is active
        /// </summary>
        public bool OrderActive { get; private set; }

        /// <summary>
        /// Distributor location.
        /// </summary>
        public string DLoc
        {
            get
            {
                // The first read loads the value from the config file; assigning it through the
                // setter then truncates it and writes it back through UpdateDLoc.
                if (string.IsNullOrEmpty(_dloc))
                {
                    this.DLoc = ReadDloc();
                }
                return _dloc;
            }

            set
            {
                // An empty value falls back to the default location; a longer one is cut to 10
                // characters, e.g. "ABCDEFGHIJKL" becomes "ABCDEFGHIJ".
                if (string.IsNullOrEmpty(value))
                {
                    value = GetDefaultDloc();
                }
                if (value != null && value.Length > 10)
                    value = value.Substring(0, 10);
                _dloc = value;
                // Every assignment writes to the config file, including the one made by the lazy
                // read in the getter.
                UpdateDLoc();
            }
        }

        /// <summary>
        /// Name of the user logged in at the client
        /// </summary>
        public string Worker
        {
            get { return _worker; }
            // Null is stored as "" so Client_StartingEvent never writes null into the order's
            // OrderRealWorker.
            set { _worker = value ?? ""; }
        }

        /// <summary>
        /// Moment of starting the order
        /// </summary>
        public DateTime StartTimestamp { get; private set; }

        /// <summary>
        /// Connection to the AwnTP service
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
            private set
            {
                // Compares with the stored value first, so ConnectedChanged fires once per change
                // and not on repeated assignments of the same value.
                if (value != _isConnected)
                {
                    _isConnected = value;
                    ConnectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// If true, shows all orders in the list, otherwise show only orders, assigned to the registered distributor
        /// </summary>
        public bool ShowAllOrders
        {
            // Reads false and ignores writes while there is no client.
            get { return client != null ? client.ShowAllOrders : false; }
            set { if (client != null) client.ShowAllOrders = value; }
        }

        /// <summary>
        /// Gets/Sets the SynchronizationContext
        /// </summary>
        public System.Threading.SynchronizationContext SynchronizationContext
        {
            get
            {
                return _synchronizationContext;
            }
            set
            {
                // Also passed to the client and, once created, to the PDF service; Connect hands
                // the stored value to a newly created service, so setting it before or after
                // Connect reaches both.
                _synchronizationContext = value;
                if (client != null)
                {
                    client.SynchronizationContext = value;
                }
                if (pdfTransferService != null)
                {
                    pdfTransferService.SynchronizationContext = value;
                }
            }
        }

        // Events
        public event EventHandler OrderStarted;
        public event AwnClientUpdateEventHandler OrderAborted;
        public event AwnClientUpdateEventHandler OrderInterrupted;
        public event AwnClientUpdateEventHandler OrderFinished;
        public event AsaOrderEventHandler OrderChanged;
        public event EventHandler OrderListChanged;
        public event AwnClientUpdateEventHandler OrderResumed;
        public event EventHandler ConnectedChanged;
        public event AwnClientUpdateEventHandler ClientCrashed;

        /// <summary>
        /// Static, so one subscriber receives messages from the order client, the PDF service,
        /// every history client set up by PrepareHistoryClient, and the order-deleted notice.
        /// </summary>
        public static event AwnClientMessageEventHandler AsaMessageReceived;

        /// <summary>
        /// Backing field of the SynchronizationContext property.
        /// </summary>
        private SynchronizationContext _synchronizationContext;

        /// <summary>
        /// Create Milanix API object
        /// </summary>
        public MilanixApi()
        {
            // The config file lives in a "milanix" folder next to the executing assembly; the
            // static field also serves PrepareHistoryClient.
            ConfigFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "milanix", "MilanixServices.xml");

            client = new AwnOrderClient();
            // The client gets the order license; the PDF service created in Connect gets the
            // second constant instead.
            client.License = asa;
            client.ConfigFile = ConfigFile;

            // CreateDirectory does nothing if the folder already exists, so repeated construction
            // is harmless.
            Directory.CreateDirectory(listSaveDir);
            client.ListSaveDir = listSaveDir;
            client.SortKey = AwnCollectionSortKey.DateTime; // Sort by DateTime. Newest orders need to be at the top of the list!

            // Set event handlers
            client.MessageEvent += Client_MessageEvent;

            // Connect and disconnect events drive IsConnected; the order events below update
            // OrderActive and re-raise this class's events.
            client.ConnectEvent += this.Client_ConnectEvent;
            client.CrashedEvent += this.Client_CrashedEvent;
            client.DisconnectEvent += this.Client_DisconnectEvent;
            client.ResumedEvent += this.Client_ResumedEvent;
            client.StartingEvent += this.Client_StartingEvent;
            client.FinishingEvent += this.Client_FinishingEvent;
            client.UnfinishingEvent += this.Client_FinishingEvent; // Mit FinishingEvent arbeiten, da unfinish eine neue Ergebniskonstruktion erfordert. Vorher Finish würde diese zerstören
            client.TerminatingEvent += this.Client_TerminatingEvent;
            client.InterruptingEvent += this.Client_InterruptingEvent;
            client.DeletingEvent += this.Client_DeletingEvent;
            client.DataChangedEvent += this.Client_DataChangedEvent;
            client.QueryRunningEvent += this.Client_QueryRunningEvent;
            client.QueryEndedEvent += this.Client_QueryEndedEvent;
        }

        ~MilanixApi()
        {
            // While the runtime shuts down no threads can be started, which disposing the order
            // client needs (Mono stops the process with a fatal error).
            if (!Environment.HasShutdownStarted)
                Dispose();
        }

        public void Dispose()
        {
            // A second call returns at once, so an explicit Dispose followed by the finalizer does
            // not dispose the client twice.
            if (isDisposed)
                return;
            isDisposed = true;

            // Stop services if running
            try
            {
                // An exception from Disconnect is only logged, so the client is still disposed.
                Disconnect();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            client.Dispose();
            // After an explicit Dispose the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Connection
        /// <summary>
        /// Connect to the AwnTP services
        /// </summary>
        public void Connect()
        {
            // Activating the client does not set IsConnected here; that happens when the client
            // raises ConnectEvent.
            client.Active = true;

            // An order that is already selected raises OrderStarted and OrderChanged again without
            // touching OrderActive or StartTimestamp.
            if (this.SelectedOrderIndex > -1)
                FireOrderStartedEvent();

            // The service is created but not activated here; GetAdditionalFiles and SendFiles
            // switch it on when they need it.
            if (pdfTransferService == null)
            {
                pdfTransferService = new AwnService();
                pdfTransferService.DId = "AWNTPTI000";
                // Reads DLoc through the property, which may load it from the config file on this
                // first use.
                pdfTransferService.DLoc = "PDF_" + this.DLoc;
                pdfTransferService.License = awntp;
                pdfTransferService.DIQuality = AwnDIQuality.Medium;
                pdfTransferService.DOQuality = AwnDOQuality.Low;
                pdfTransferService.Info = "TireScan PDF service";
                pdfTransferService.SynchronizationContext = this.SynchronizationContext;
                // Routes the service's messages through the same handler as the client's, so they
                // reach the static AsaMessageReceived.
                pdfTransferService.MessageWaitingEvent += (sender, ea) =>
                {
                    Client_MessageEvent(sender, new AwnClientMessageEventArgs(pdfTransferService.Message));
                };
                pdfTransferService.DataWaitingEvent += PdfFileTransferService_DataWaitingEvent;
            }
        }

        /// <summary>
        /// Disconnect from the AwnTP services.
        /// </summary>
        public void Disconnect()
        {
            // Disable the clients
            if (client.Active)
            {
                // IsConnected is cleared right away instead of waiting for DisconnectEvent; its
                // setter keeps ConnectedChanged from firing a second time.
                client.Active = false;
                IsConnected = false;
            }

            // Disable the services
            if (pdfTransferService != null)
            {
                // The service is only switched off and kept for the next Connect.
                pdfTransferService.Active = false;
            }
        }
        #endregion Connection

        #region Use history data

        /// <summary>
        /// Gives an externally created history client the same license, config file and list folder
        /// as the order client, plus the temp folder, and routes its messages to
        /// AsaMessageReceived. A null client is ignored, and ConfigFile is only filled once a
        /// MilanixApi has been constructed.
        /// </summary>
        public static void PrepareHistoryClient(AwnHistoryClient client)
        {
            if (client == null)
                return;

            client.License = asa;
            client.ConfigFile = ConfigFile;

            Directory.CreateDirectory(listSaveDir);
            client.ListSaveDir = listSaveDir;

            Directory.CreateDirectory(tempDir);
            client.TempDir = tempDir;

            // The handler is static, so a history client can be prepared without an instance.
            client.MessageEvent += Client_MessageEvent;
        }
        #endregion

        #region Order Handling Business logic

        /// <summary>
        /// Selects an order in the OrderList and starts it.
        /// The selected order identifies the measurement result properties
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool StartOrder(int index)
        {
            try
            {
                // The flag is set before the OrderActive check, so the finally block clears it on
                // every path, including the early return of false.
                disableListChangedEvent = true;
                if (OrderActive)
                    return false;

                // The client may not accept the index; reading it back detects this, and a
                // negative request such as -1 also throws a WarningException.
                SelectedOrderIndex = index;

                if (SelectedOrderIndex != index || SelectedOrderIndex < 0)
                {
                    throw new WarningException(AsaStrings.FailedToStartOrder);
                }
                try
                {
                    // If the client cannot start the order, the selection is cleared to -1 and the
                    // exception passes to the caller; OrderActive is set later by
                    // Client_StartingEvent and not here.
                    client.StartOrder();
                }
                catch
                {
                    SelectedOrderIndex = -1;
                    throw;
                }
                FireOrderChangedEvent();
                return true;
            }
            finally
            {
                disableListChangedEvent = false;
            }

        }

        /// <summary>
        /// Stops the current order and sets the order state to "Interrupt".
        /// The order is ended due to  interruption
        /// </summary>
        public void InterruptOrder()
        {
            // Suppresses OrderListChanged for the list changes caused by the interrupt;
            // OrderActive is cleared by Client_InterruptingEvent.
            disableListChangedEvent = true;
            client.InterruptOrder(AwnResult.Intended); // Operator does not finish order by choice. Sets the online result to "Interrupt".
            FireOrderChangedEvent();
            disableListChangedEvent = false;
        }

        /// <summary>
        /// Stops the current order and sets the online result to "Abort".
        /// The order is ended due to failed requirements
        /// </summary>
        /// <param name="reason"></param>
        public void AbortOrder(EAsaAbortReason reason)
        {
            // Reasons other than ByUser and ByProgram abort with an empty result text.
            string result = "";

            switch (reason)
            {
                case EAsaAbortReason.ByUser:
                    result = AsaStrings.AbortedByUser;
                    break;
                case EAsaAbortReason.ByProgram:
                    result = AsaStrings.AbortedByProgram;
                    break;
            }

            disableListChangedEvent = true;
            // Uses NoIntended, in contrast to InterruptOrder's Intended; OrderActive is cleared
            // when the client raises TerminatingEvent.
            client.AbortOrder(AwnResult.NoIntended, result, "");
            FireOrderChangedEvent();
            disableListChangedEvent = false;
        }

        /// <summary>
        /// Finish the order and wait for order result
        /// </summary>
        public void FinishOrder(AwnResult result, string descr, string xmlResult, string pdfFilePath = null)
        {
            // Does nothing without a selected order. An empty pdfFilePath is passed as null, so
            // the client only sees either a path or null.
            if (this.SelectedOrder != null)
            {
                if (string.IsNullOrEmpty(pdfFilePath))
                    client.FinishOrder(result, descr, xmlResult, null);
                else
                    client.FinishOrder(result, descr, xmlResult, pdfFilePath);
                FireOrderChangedEvent();
            }
        }

        /// <summary>
        /// Unfinish the order, with the intension to measure again
        /// </summary>
        /// <param name="descr"></param>
        public void UnfinishOrder(string descr)
        {
            if (this.SelectedOrder != null)
            {
                // Always passes Intended; the client reports this through UnfinishingEvent, which
                // is handled by the same method as FinishingEvent.
                client.UnfinishOrder(AwnResult.Intended, descr, "", null);
                FireOrderChangedEvent();
            }
        }

        /// <summary>
        /// Upload file to networkmanager immediately.
        /// Send data to networkmanager immediately, without having to wait for finish order.<br/>
        /// Calls <see cref="AwnClient.UpdateOrder"/> internally.
        /// </summary>
        public void UpdateOrder()
        {
            client.UpdateOrder();
        }

        public int GetOrderIndex(IAwnSend order)
        {
            // Returns -1 for an order that is not in the list.
            return client.OrderList.IndexOf(order);
        }

        /// <summary>
        /// For each file, sends two packets on the given service: a result packet with the PDF file
        /// reference id and the given position, and a data packet with the protocol reference id
        /// and position 0. Both are built from the selected order's reference and only when that
        /// order's Data is an AwnOrder.
        /// </summary>
        private void SendFiles(AsaVehSendFile[] files, AwnService service, int pos)
        {
            if (files == null || files.Length == 0)
                return;

            IAwnSend order = SelectedOrder;

            if (order != null)
            {
                lock (lockSendFiles)
                {
                    if (order.Data is AwnOrder)
                    {
                        // No result or error needed for the template
                        IAwnSend aw3 = AwnFactory.CreateAwnSend(null);
                        // The template takes the service's header, so the packets are addressed
                        // like the service itself.
                        aw3.Header = service.Header;

                        // Check if service needs to be activated
                        bool active = false;
                        // A service that was inactive is switched on for the send and switched off
                        // again at the end; one that was already active stays active.
                        if (!service.Active)
                        {
                            service.Active = true;
                            active = true;
                        }
                        // Copy reference from the order
                        aw3.Reference = order.Reference;
                        // Overwrite data code attribute with the id of the current attachment
                        aw3.Reference.Id = AwnReferenceId.OrderPdfFile;
                        aw3.Operation = AwnOperation.Result;
                        aw3.Pos = pos;

                        // Cloned after aw3 is filled in, so aw2 starts from the same header and
                        // reference and then overwrites its id, operation and position.
                        AwnSend aw2 = (AwnSend)aw3.Clone();
                        aw2.Reference.Id = AwnReferenceId.OrderProtocol;
                        aw2.Operation = AwnOperation.Data;
                        aw2.Pos = 0;

                        // The same two templates are reused for every file; SendAwnSend overwrites
                        // their Result and Data each time before sending.
                        foreach (var file in files)
                        {
                            // Send image result
                            SendAwnSend(aw3, service, file);

                            // Send image file
                            SendAwnSend(aw2, service, file);
                        }

                        if (active)
                        {
                            service.Active = false;
                        }
                    }
                }
            }
        }

        private void SendAwnSend(IAwnSend awnSend, AwnService service, AsaVehSendFile file)
        {
            // Incomplete input is skipped without an error.
            if (awnSend == null || service == null || file == null || string.IsNullOrEmpty(file.Filepath))
            {
                return;
            }

            // Make copy of the file in temp dir to encessure that it always exists during the sending process.
            // Otherwise Networkmanager client might delete it, reconnect and have not the image
            string filepath = LANNELIO.ApplicationPaths.GetTempPath(true) + "asa_" + Path.GetFileName(file.Filepath);

            File.Copy(file.Filepath, filepath, true);

            IAwnFile awnFile = AwnFactory.CreateAwnFile(filepath);

            awnFile.DeleteFileOnDispose = true; // True is default
            awnSend.Result = file.Description;
            awnSend.Data = awnFile;

            // Each packet carries the file's description as its result and the temp copy as its
            // data.
            service.Send(awnSend);
        }

        private void SendPdfFiles(AsaVehSendFile[] files, int pos)
        {
            // Sends through the PDF service, which is null until Connect has run.
            SendFiles(files, pdfTransferService, pos);
        }


        /// <summary>
        /// Query vehicle and order info from asa service
        /// </summary>
        /// <param name="fullRefresh">True to delete order list before query</param>
        public void RefreshOrders(bool fullRefresh)
        {
            // Refresh order list information.
            try
            {
                // Any running query is aborted first so that the two new queries start cleanly;
                // DeleteOnQuery makes a full refresh clear the list before the results arrive.
                disableListChangedEvent = true;
                client.AbortQuery();
                client.DeleteOnQuery = fullRefresh;
                client.QueryVehicle("*");
                client.QueryOrder("*", -5); // Get all orders that are older than 5 minutes
            }
            finally
            {
                disableListChangedEvent = false;
            }
        }

        public AwnVehicle GetVehicleInfo()
        {
            // The client's vehicle is returned only while an order is selected; otherwise the
            // result is null.
            return SelectedOrderIndex > -1 ? client.Vehicle : null;
        }

        public AsaVehSendFile[] GetAdditionalFiles(IAwnReference reference, AwnDateTime date, int pos)
        {
            // A null reference returns an empty array without touching the service.
            List<AsaVehSendFile> files = new List<AsaVehSendFile>();
            if (reference != null)
            {
                lock (pdfQueryLock)
                {
                    // Use the AwnService to query PDF files with the specified reference
                    bool wasPdfTransferActive = !pdfTransferService.Active;
                    pdfTransferService.Active = true;
                    // Checks Active again because activation may not take effect; in that case no
                    // query runs and the result is empty.
                    if (pdfTransferService.Active)
                    {
                        // Clears old packets and resets the event before the query, so a signal
                        // left from an earlier query cannot end this wait early.
                        pdfServicePackets.Clear();
                        pdfServiceResetEvent.Reset();
                        pdfTransferService.DoSimpleQuery(reference.Id, reference.Reference, date, pos);
                        // Each data-waiting callback sets the event; after each signal the loop
                        // pauses 100 ms and waits again as long as the service buffer still holds
                        // objects. If no signal arrives within 15000 ms, a TimeoutException leaves
                        // the method.
                        do
                        {
                            if (!pdfServiceResetEvent.WaitOne(15000)) // block the current thread until the current que
                                                                      // AwnWaitHandle recieves a signal.
                            {
                                throw new TimeoutException();
                            }
                            Thread.Sleep(100);
                        } while (pdfTransferService.ObjectsInBuffer(false) > 0);

                        if (pdfServicePackets != null)
                        {
                            // Create new send file object with local file data.
                            foreach (var packet in pdfServicePackets.ToArray())
                            {
                                // Packets without file data or without a header are skipped; each
                                // file is named from AsaFilePdfProtocol plus ".pdf" and tagged
                                // with the reference string and its numeric id.
                                AwnFile awnFile = packet.Data as AwnFile;
                                if (awnFile != null && packet.Header != null)
                                {
                                    files.Add(new AsaVehSendFile(awnFile.Data, AsaStrings.AsaFilePdfProtocol + ".pdf", EAsaFileType.PrintoutPdf, reference.Reference, (int)reference.Id));
                                }
                            }
                        }
                        pdfServicePackets.Clear();
                    }
                    if (wasPdfTransferActive)
                    {
                        pdfTransferService.Active = false;
                    }
                }
            }

            return files.ToArray();
        }

        private void PdfFileTransferService_DataWaitingEvent(object sender, EventArgs e)
        {
            // Takes one packet per callback; empty packets are dropped, but the event is still set
            // so the waiting loop in GetAdditionalFiles wakes up.
            AwnSend aw = pdfTransferService.Receive(true);
            if (aw != null && aw.DataLength > 0)
            {
                pdfServicePackets.Add(aw);
            }
            pdfServiceResetEvent.Set();
        }

        /// <summary>
        /// Create xml result object based on the result scheme version 3.1
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="resultText"></param>
        /// <param name="filepath"></param>
        /// <param name="enableRimimage"></param>
        /// <param name="enableVehicleImage"></param>
        /// <returns></returns>
        public bool CreateResultXml(TireMapProject vehicle, string resultText, string filepath, bool enableRimImage, bool enableVehicleImage,
            Version tirescanVersion, string deviceModel, string deviceSerialNo, uint shownDecimalPlaces, string languageStr)
        {
            // Returns false before creating any file when there is no vehicle or no tires.
            // Otherwise the file is created or overwritten and the method returns true; exceptions
            // from writing reach the caller.
            if (vehicle == null)
                return false;

            var tireMaps = vehicle.Tires;
            if (tireMaps == null || tireMaps.Length == 0)
                return false;

            using (var str = new FileStream(filepath, FileMode.Create))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.ConformanceLevel = ConformanceLevel.Document;
                settings.Indent = true;
                // The declared ISO-8859-1 encoding also appears in the XML declaration.
                settings.Encoding = System.Text.Encoding.GetEncoding("ISO-8859-1");

                using (XmlWriter writer = XmlWriter.Create(str, settings))
                {
                    // Writes standalone="no" and a DOCTYPE that names awnres.dtd as the system
                    // identifier for the RESULTS root.
                    writer.WriteStartDocument(false);
                    writer.WriteDocType("RESULTS", null, "awnres.dtd", null);

                    writer.WriteStartElement("RESULTS");

                    #region Header
                    writer.WriteStartElement("RESULTSHEADER");
                    writer.WriteStartElement("COUNTRY");
                    // The same language value is used for both REGULATION and LANGUAGE; an
                    // uppercase English name such as the one GetXmlResultLanguage returns fits
                    // here.
                    writer.WriteElementString("REGULATION", languageStr ?? "");
                    writer.WriteElementString("LANGUAGE", languageStr ?? "");
                    writer.WriteEndElement();
                    writer.WriteStartElement("VEHICLE");
                    writer.WriteStartElement("IDENT");
                    writer.WriteElementString("REGISTRATION", vehicle.LicensePlate);
                    writer.WriteElementString("VIN", vehicle.VIN);
                    writer.WriteEndElement();
                    writer.WriteStartElement("DATA");
                    // ODOMETER is left out when Mileage is -1 or lower.
                    if (vehicle.Mileage > -1)
                    {
                        writer.WriteElementString("ODOMETER", vehicle.Mileage.ToString());
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    #endregion Header

                    #region Result
                    // RESULT stays open until the end; the HEADER, every tire SECTION and the
                    // overall SUMMARY are nested inside it.
                    writer.WriteStartElement("RESULT");
                    writer.WriteAttributeString("OBJECT", "TIRE_CHECK");

                    // Title of the overall result 
                    writer.WriteElementString("TITLE", AsaStrings.AsaResultTitle);

                    writer.WriteStartElement("HEADER");

                    writer.WriteStartElement("EQUIPMENT");
                    writer.WriteAttributeString("TYPE", "TIRE_ANALYZER");
                    writer.WriteElementString("TITLE", AsaStrings.AsaEquipmentTitle);
                    writer.WriteElementString("MANUFACTURER", Strings.CompanyNameWithSuffix);
                    writer.WriteElementString("MODEL", deviceModel ?? "");
                    writer.WriteElementString("SERIAL_NO", deviceSerialNo ?? "");
                    writer.WriteElementString("VERSION", tirescanVersion.ToString());
                    writer.WriteEndElement();

                    // StartTimestamp is set by Client_StartingEvent; if no order has started, it
                    // keeps its default and prints "01.01.0001 00:00:00". END_TEST is the time of
                    // writing.
                    writer.WriteElementString("START_TEST", StartTimestamp.ToString("dd.MM.yyyy HH:mm:ss"));
                    writer.WriteElementString("END_TEST", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));

                    writer.WriteEndElement(); // </HEADER>
                    #endregion Result

                    #region Tire section
                    foreach (var tireMap in tireMaps)
                    {
                        // A tire without a rating gets no SECTION at all.
                        TireRating tireRating = tireMap.Rating;
                        if (tireRating == null)
                            continue;

                        TirePosition pos = tireMap.GetLocation();
                        string strPos = Data.Translator.TranslateTirePos(vehicle, tireMap);

                        writer.WriteStartElement("SECTION"); // Section describes vehicle part -> each tire results 
                        writer.WriteAttributeString("OBJECT", "TIRE_INSPECTION");
                        writer.WriteAttributeString("AXLE", pos.Axle.ToString());
                        writer.WriteElementString("TITLE", AsaStrings.AsaSectionTitle + " " + strPos);

                        #region Image
                        // Only the first picture of the tire is used. It goes through
                        // ShrinkImage(500, 500), is re-encoded as JPEG in memory and read back,
                        // and WriteMeasureImageEntryToXml encodes it once more at quality 80.
                        if (enableRimImage)
                        {
                            var photo = tireMap.Pictures.FirstOrDefault();
                            if (photo != null && photo.Image != null)
                            {
                                using (var rim = Controller.ShrinkImage(500, 500, photo.Image))
                                {

                                    Tuple<string, string>[] atts = null;
                                    // The LOC attribute on the rim image is added only for tires
                                    // on axle 2.
                                    if (pos.Axle == 2)
                                    {
                                        atts = new[] { new Tuple<string, string>("LOC", GetXmlTireSide(pos.AxlePos)) };
                                    }
                                    using (MemoryStream memStream = new MemoryStream())
                                    {
                                        rim.Save(memStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        WriteMeasureImageEntryToXml(writer, Tirescan.Core.Properties.Strings.RimImage, Image.FromStream(memStream), atts);

                                    }
                                }
                            }
                        }
                        #endregion Image
                        writer.WriteStartElement("STEP"); // Step describes one subtest

                        // Title of measured tire
                        writer.WriteElementString("TITLE", AsaStrings.Details);

                        #region Tread depths
                        // Without sector data no depth entries are written, but both wear entries
                        // below are still written with value 0.
                        var sec = Controller.GetSectorsMeasurePoint(tireMap);
                        if (sec != null && sec.Sectors != null)
                        {
                            ERatingLevel rating;
                            string critLimit = null;
                            string shoulderCritLimit = null;
                            string marginalLimit = null;
                            string shoulderMarginalLimit = null;

                            // Limits exist only when the vehicle has rating parameters; otherwise
                            // they stay null and WriteMeasureTreadDepthEntryToXml leaves out
                            // LOWLIM1 and LOWLIM2. Shoulder sectors use the shoulder limits and
                            // tread sectors use the tread limits.
                            if (!vehicle.RatingParams.IsEmpty)
                            {
                                critLimit = TireRating.RoundValue(vehicle.RatingParams.CriticalDepth, shownDecimalPlaces).ToString(culture);
                                shoulderCritLimit = TireRating.RoundValue(vehicle.RatingParams.CriticalShoulderDepth, shownDecimalPlaces).ToString(culture);
                                marginalLimit = TireRating.RoundValue(vehicle.RatingParams.MarginalDepth, shownDecimalPlaces).ToString(culture);
                                shoulderMarginalLimit = TireRating.RoundValue(vehicle.RatingParams.MarginalShoulderDepth, shownDecimalPlaces).ToString(culture);
                            }

                            // A sector is written only when both its measurement and its rating
                            // exist; the order is outer shoulder, outer, center, inner, inner
                            // shoulder.
                            if (sec.Sectors.OuterShoulderSector != null
                                && tireRating.SectorRatings.TryGetValue(ETireSectors.OuterSholderSector, out rating))
                            {
                                var s = sec.Sectors.OuterShoulderSector;
                                WriteMeasureTreadDepthEntryToXml(writer, "TIRE_TREAD_DEPTH_OUTSIDE_SHOULDER", pos.AxlePos, AsaStrings.AsaShoulderTreadDepthOutside,
                                    GetXmlResultIndex(rating), s.CalcMode, s.Result.GetRoundedValue(shownDecimalPlaces).ToString(culture), shoulderCritLimit, shoulderMarginalLimit);
                            }
                            if (sec.Sectors.OuterTreadSector != null
                                && tireRating.SectorRatings.TryGetValue(ETireSectors.OuterTreadSector, out rating))
                            {
                                var s = sec.Sectors.OuterTreadSector;
                                WriteMeasureTreadDepthEntryToXml(writer, "TIRE_TREAD_DEPTH_OUTSIDE", pos.AxlePos, AsaStrings.AsaTreadDepthOutside,
                                    GetXmlResultIndex(rating), s.CalcMode, s.Result.GetRoundedValue(shownDecimalPlaces).ToString(culture), critLimit, marginalLimit);
                            }
                            if (sec.Sectors.CenterTreadSector != null
                                && tireRating.SectorRatings.TryGetValue(ETireSectors.CenterTreadSector, out rating))
                            {
                                var s = sec.Sectors.CenterTreadSector;
                                WriteMeasureTreadDepthEntryToXml(writer, "TIRE_TREAD_DEPTH_CENTER", pos.AxlePos, AsaStrings.AsaTreadDepthCenter,
                                    GetXmlResultIndex(rating), s.CalcMode, s.Result.GetRoundedValue(shownDecimalPlaces).ToString(culture), critLimit, marginalLimit);
                            }
                            if (sec.Sectors.InnerTreadSector != null
                                && tireRating.SectorRatings.TryGetValue(ETireSectors.InnerTreadSector, out rating))
                            {
                                var s = sec.Sectors.InnerTreadSector;
                                WriteMeasureTreadDepthEntryToXml(writer, "TIRE_TREAD_DEPTH_INSIDE", pos.AxlePos, AsaStrings.AsaTreadDepthInside,
                                    GetXmlResultIndex(rating), s.CalcMode, s.Result.GetRoundedValue(shownDecimalPlaces).ToString(culture), critLimit, marginalLimit);
                            }
                            if (sec.Sectors.InnerShoulderSector != null
                                && tireRating.SectorRatings.TryGetValue(ETireSectors.InnerSholderSector, out rating))
                            {
                                var s = sec.Sectors.InnerShoulderSector;
                                WriteMeasureTreadDepthEntryToXml(writer, "TIRE_TREAD_DEPTH_INSIDE_SHOULDER", pos.AxlePos, AsaStrings.AsaShoulderTreadDepthInside,
                                    GetXmlResultIndex(rating), s.CalcMode, s.Result.GetRoundedValue(shownDecimalPlaces).ToString(culture), shoulderCritLimit, shoulderMarginalLimit);
                            }
                        }
                        #endregion Tread depths

                        #region Wear values

                        // Linear and parabolic wear patterns
                        float linearWearValue = 0;
                        ERatingLevel linearRating = 0;
                        float parabolicWearValue = 0;
                        ERatingLevel parabolicRating = 0;

                        // Linear tire wear
                        if (tireRating.WearRating.RatingLevel > ERatingLevel.Ok && sec != null && sec.Sectors != null)
                        {
                            switch (tireRating.WearRating.WearPattern)
                            {
                                // Outside (1)
                                case EWearPattern.FeatheredO:
                                    linearRating = tireRating.WearRating.RatingLevel;
                                    // Linear wear is the inner minus the outer shoulder depth,
                                    // forced negative for FeatheredO: inner 4.0 and outer 6.5 give
                                    // -2.5, while inner 6.0 and outer 5.0 give +1.0, which is
                                    // replaced by -1.
                                    linearWearValue = sec.Sectors.InnerShoulderSector.Result.Value - sec.Sectors.OuterShoulderSector.Result.Value;
                                    if (linearWearValue >= 0)
                                        linearWearValue = -1;
                                    break;

                                // Inside (2)
                                case EWearPattern.FeatheredI:
                                    linearRating = tireRating.WearRating.RatingLevel;
                                    // Same difference, forced positive for FeatheredI: inner 6.0
                                    // and outer 5.0 keep +1.0, while any result of 0 or below
                                    // becomes 1.
                                    linearWearValue = sec.Sectors.InnerShoulderSector.Result.Value - sec.Sectors.OuterShoulderSector.Result.Value;
                                    if (linearWearValue <= 0)
                                        linearWearValue = 1;
                                    break;

                                //  Over (3)
                                case EWearPattern.RibbedO:
                                    parabolicRating = tireRating.WearRating.RatingLevel;
                                    // Parabolic wear is the center depth minus the deeper of the
                                    // inner and outer tread, forced negative for RibbedO: center
                                    // 5, inner 6 and outer 7 give -2, while a result of 0 or more
                                    // becomes -1.
                                    parabolicWearValue = sec.Sectors.CenterTreadSector.Result.Value - Math.Max(sec.Sectors.InnerTreadSector.Result.Value, sec.Sectors.OuterTreadSector.Result.Value);
                                    if (parabolicWearValue >= 0)
                                        parabolicWearValue = -1;
                                    break;

                                // Under (4)
                                case EWearPattern.RibbedU:
                                    parabolicRating = tireRating.WearRating.RatingLevel;
                                    // Same difference, forced positive for RibbedU: center 8,
                                    // inner 6 and outer 7 give +1, while a result of 0 or below
                                    // becomes 1.
                                    parabolicWearValue = sec.Sectors.CenterTreadSector.Result.Value - Math.Max(sec.Sectors.InnerTreadSector.Result.Value, sec.Sectors.OuterTreadSector.Result.Value);
                                    if (parabolicWearValue <= 0)
                                        parabolicWearValue = 1;
                                    break;
                            }
                        }

                        // Both wear entries are written for every rated tire, without limits and
                        // in mm; the source is HAND when the wear rating was set manually,
                        // otherwise MEASURED.
                        WriteMeasureTreadDepthEntryToXml(writer, "LINEAR_WEAR_PATTERN", pos.AxlePos, AsaStrings.AsaLinearWearPattern,
                                    GetXmlResultIndex(linearRating), tireRating.WearRating.Manually ? ECalcType.Manually : ECalcType.Measured,
                                    TireRating.RoundValue(linearWearValue, shownDecimalPlaces).ToString(culture));
                        WriteMeasureTreadDepthEntryToXml(writer, "PARABOLIC_WEAR_PATTERN", pos.AxlePos, AsaStrings.AsaParabolicWearPattern,
                                    GetXmlResultIndex(parabolicRating), tireRating.WearRating.Manually ? ECalcType.Manually : ECalcType.Measured,
                                    TireRating.RoundValue(parabolicWearValue, shownDecimalPlaces).ToString(culture));
                        #endregion Wear values

                        writer.WriteEndElement();//Step

                        // Output qualities for each measurement point based on the standard results
                        // All avalable limits and translations: Resources\resources.de-DE.txt/Resources\resources.en-US.txt
                        // Based on Milanix document: awn-result-messages-3.pdf, 02.10.2020 
                        string resultText2;
                        // Maps the rating to text the same way GetXmlResultIndex maps it to an
                        // index: SoftCritical counts as Ok, and any level not listed gets the
                        // no-result text.
                        switch (tireRating.GeneralRatingLevel)
                        {
                            case ERatingLevel.SoftCritical:
                            case ERatingLevel.Ok:
                                resultText2 = AsaStrings.AsaTireRatingOk;
                                break;

                            case ERatingLevel.Marginal:
                                resultText2 = AsaStrings.AsaTireRatingMarginal;
                                break;

                            case ERatingLevel.Critical:
                                resultText2 = AsaStrings.AsaTireRatingCritical;
                                break;

                            default:
                                resultText2 = AsaStrings.AsaNoResult;
                                break;
                        }

                        // The per-tire summary gives the general rating on the tire's side; its
                        // RESULT index matches the text chosen above.
                        writer.WriteStartElement("SUMMARY");
                        writer.WriteStartElement("MEAS");
                        writer.WriteAttributeString("OBJECT", "TIRE_TREAD_DEPTH");
                        writer.WriteAttributeString("LOC", GetXmlTireSide(pos.AxlePos));
                        writer.WriteElementString("TITLE", Strings.Result); //Rating is also possible
                        writer.WriteStartElement("VALUE");
                        writer.WriteAttributeString("RESULT", GetXmlResultIndex(tireRating.GeneralRatingLevel));
                        writer.WriteString(resultText2);
                        writer.WriteEndElement(); // VALUE
                        writer.WriteEndElement(); // MEAS
                        writer.WriteEndElement(); // SUMMARY
                        writer.WriteEndElement(); // SECTION
                    }

                    #endregion Tire section

                    #region Summary
                    // The overall MEAS is written only when the vehicle has a rating; its text is
                    // the caller's resultText, and only the RESULT index comes from the rating.
                    writer.WriteStartElement("SUMMARY");
                    writer.WriteElementString("TITLE", AsaStrings.AsaTotalResult);
                    if (vehicle.Rating != null)
                    {
                        var result = vehicle.Rating.RatingLevel;
                        writer.WriteStartElement("MEAS");
                        writer.WriteAttributeString("OBJECT", "TIRE_CHECK");
                        writer.WriteElementString("TITLE", AsaStrings.AsaTireInspection);
                        writer.WriteStartElement("VALUE");
                        writer.WriteAttributeString("RESULT", GetXmlResultIndex(result));
                        writer.WriteString(resultText);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    // Write car image to xml
                    if (enableVehicleImage && vehicle.Pictures.Count > 0)
                    {
                        foreach (var picture in vehicle.Pictures)
                        {
                            if (picture == null || picture.Image == null)
                                continue;
                            using (var car = Controller.ShrinkImage(500, 500, picture.Image))
                            {
                                using (MemoryStream memStream = new MemoryStream())
                                {
                                    car.Save(memStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    WriteMeasureImageEntryToXml(writer, Tirescan.Core.Properties.Strings.VehicleImage, Image.FromStream(memStream));
                                }
                            }
                        }
                    }
                    #endregion Summary

                    writer.WriteEndElement(); //RESULT
                    writer.WriteEndElement(); //RESULTS
                }
            }

            return true;
        }

        /// <summary>
        /// Any side other than Left or Right gives "", which is still written as an empty LOC
        /// attribute.
        /// </summary>
        private string GetXmlTireSide(LANNELIO.ESide side)
        {
            string str = "";
            if (side == LANNELIO.ESide.Left)
            {
                str = "LEFT";
            }
            else if (side == LANNELIO.ESide.Right)
            {
                str = "RIGHT";
            }
            return str;
        }

        /// <summary>
        /// SoftCritical and Ok give "1", Marginal "2", Critical "3", and any other level "0".
        /// </summary>
        private string GetXmlResultIndex(ERatingLevel rating)
        {
            switch (rating)
            {
                case ERatingLevel.SoftCritical:
                case ERatingLevel.Ok:
                    return "1";
                case ERatingLevel.Marginal:
                    return "2";
                case ERatingLevel.Critical:
                    return "3";
            }
            return "0";
        }

        /// <summary>
        /// Uppercase English language names accepted in the result XML's LANGUAGE field.
        /// </summary>
        private static string[] supportedLanguages = { "AMERICAN", "BRAZILIAN", "CHINESE", "CROATIAN", "CZECH", "DANISH", "DUTCH", "ENGLISH", "FINNISH",
            "FRENCH", "GERMAN", "GREEK", "HEBREW", "HUNGARIAN", "ITALIAN", "NORWEGIAN", "POLISH", "PORTUGUESE", "RUMANIAN", "RUSSIAN", "SLOVENE", "SPANISH", "SWEDISH", "TURKISH" };
        /// <summary>
        /// Compares the culture's uppercase English name with the list as a whole: a neutral
        /// culture such as "de" gives "GERMAN", while "de-DE" gives "GERMAN (GERMANY)", which is
        /// not in the list and falls back to "ENGLISH". A null culture gives "".
        /// </summary>
        public static string GetXmlResultLanguage(System.Globalization.CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                return "";
            string langEN = cultureInfo.EnglishName.ToUpper();
            if (supportedLanguages.Contains(langEN))
                return langEN;
            return "ENGLISH";
        }

        /// <summary>
        /// Returns null for any calc type other than Measured or Manually.
        /// </summary>
        private string GetXmlSourceValue(ECalcType calctype)
        {
            switch (calctype)
            {
                case ECalcType.Measured: return "MEASURED";
                case ECalcType.Manually: return "HAND";
            }
            return null;
        }

        /// <summary>
        /// Skips null or zero-sized images. Otherwise writes one IMAGE MEAS whose VALUE holds the
        /// picture as Base64 JPEG text at quality 80, with any extra attributes placed after
        /// OBJECT.
        /// </summary>
        private void WriteMeasureImageEntryToXml(XmlWriter writer, string title, Image image, IEnumerable<Tuple<string, string>> objAttributes = null)
        {
            if (image == null || image.Width == 0 || image.Height == 0)
                return;

            var info = ImageExtensions.CreateQualityCodec(image, System.Drawing.Imaging.ImageFormat.Jpeg, 80);
            string encoding = "JPEG";

            writer.WriteStartElement("MEAS");

            writer.WriteAttributeString("OBJECT", "IMAGE");
            if (objAttributes != null)
            {
                foreach (var attr in objAttributes)
                {
                    writer.WriteAttributeString(attr.Item1, attr.Item2);
                }
            }

            writer.WriteElementString("TITLE", title);

            writer.WriteStartElement("VALUE");
            writer.WriteAttributeString("UNIT", "Bin.Base64");
            writer.WriteAttributeString("IMAGE", encoding);
            writer.WriteString(PrintBase.ImageToBase64(image, info.Item1, info.Item2));
            writer.WriteEndElement(); // VALUE
            writer.WriteEndElement(); // MEAS
        }

        /// <summary>
        /// Writes one MEAS with the side as LOC and the rating index as RESULT. The critical limit
        /// goes to LOWLIM1 and the marginal limit to LOWLIM2, each only when non-empty, and the
        /// unit is always mm, also for the wear values.
        /// </summary>
        private void WriteMeasureTreadDepthEntryToXml(XmlWriter writer, string objectName, ESide side, string title, string result, ECalcType calcType,
            string depth, string limCritical = null, string limMarginal = null)
        {
            writer.WriteStartElement("MEAS");
            writer.WriteAttributeString("OBJECT", objectName);
            writer.WriteAttributeString("LOC", GetXmlTireSide(side));
            writer.WriteElementString("TITLE", title);
            writer.WriteStartElement("VALUE");
            writer.WriteAttributeString("RESULT", result);
            if (!string.IsNullOrEmpty(limCritical))
                writer.WriteAttributeString("LOWLIM1", limCritical);
            if (!string.IsNullOrEmpty(limMarginal))
                writer.WriteAttributeString("LOWLIM2", limMarginal);
            writer.WriteAttributeString("SOURCE", GetXmlSourceValue(calcType));
            writer.WriteAttributeString("UNIT", "mm");
            writer.WriteString(depth);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// This method associates a Datagrid element with the Datagrid of the AwnTP order client.
        /// </summary>
        /// <param name="displayAdapter"></param>
        public void RegisterGridToDisplay(AwnOrderDisplayAdapter2 displayAdapter)
        {
            // Hands the adapter to the client, which then shows its order list through it.
            client.DisplayAdapter = displayAdapter;
        }

        /// <summary>
        /// Reads the value back through the DLoc property; once _dloc holds a non-empty value, the
        /// getter returns it directly.
        /// </summary>
        private void UpdateDLoc()
        {
            var dloc = new DLocSetting(client.ConfigFile);
            dloc.DLoc = this.DLoc;
        }

        private string ReadDloc()
        {
            // Opens the setting on the client's config file, which the constructor set.
            var dloc = new DLocSetting(client.ConfigFile);
            return dloc.DLoc;
        }

        public void FireOrderChangedEvent()
        {
            // Passes the current selection, which can be null when no order is selected.
            OrderChanged?.Invoke(this, new AsaOrderEventArgs(this.SelectedOrder));
        }


        public void FireOrderStartedEvent()
        {
            // Raises Started first and then Changed, so listeners to both see them in that order.
            OrderStarted?.Invoke(this, EventArgs.Empty);
            FireOrderChangedEvent();
        }

        public void FireOrderAbortedEvent(AwnClientUpdateEventArgs e)
        {
            // Raises Aborted before Changed; both the terminating and the deleting handlers come
            // through here.
            OrderAborted?.Invoke(this, e);
            FireOrderChangedEvent();
        }

        public void FireOrderInterruptedEvent(AwnClientUpdateEventArgs e)
        {
            OrderInterrupted?.Invoke(this, e);
            FireOrderChangedEvent();
        }

        #endregion Order Handling Business logic

        #region Event Methodes
        /// <summary>
        /// Static, so the client, the PDF service and history clients can all forward through it;
        /// the original sender is passed on unchanged.
        /// </summary>
        private static void Client_MessageEvent(object sender, AwnClientMessageEventArgs e)
        {
           AsaMessageReceived?.Invoke(sender, e);
        }

        private void Client_ConnectEvent(object sender, EventArgs e)
        {
            Console.WriteLine("Milanix: Connection established, network manager running on " + client.Address);
            // Goes through the property setter, which raises ConnectedChanged only if the state
            // actually changes.
            IsConnected = true;
        }

        private void Client_CrashedEvent(object sender, AwnClientUpdateEventArgs e)
        {
            ClientCrashed?.Invoke(sender, e);
        }

        private void Client_DisconnectEvent(object sender, EventArgs e)
        {
            Console.WriteLine("Milanix: Network manager disconnected");
            IsConnected = false;
        }

        private void Client_ResumedEvent(object sender, AwnClientUpdateEventArgs e)
        {
            OrderResumed?.Invoke(sender, e);
        }

        /// <summary>
        /// Records the logged-in worker in the order and the start time later written as
        /// START_TEST, marks the order active and raises OrderStarted.
        /// </summary>
        private void Client_StartingEvent(object sender, AwnClientUpdateEventArgs e)
        {
            e.Order.OrderRealWorker = Worker;
            StartTimestamp = DateTime.Now;
            OrderActive = true;
            FireOrderStartedEvent();
        }

        private void Client_DeletingEvent(object sender, AwnClientDeleteEventArgs e)
        {
            // Only deleting the selected order matters: it is treated as an abort and also
            // reported as a blocking message. If e.Send is null, the event arguments carry no
            // order.
            if (e.Selected)
            {
                OrderActive = false;

                FireOrderAbortedEvent(new AwnClientUpdateEventArgs(e.Send, e.Send?.Data as AwnOrder, ""));
                AsaMessageReceived?.Invoke(sender, new AwnClientMessageEventArgs(new TsAsaMessage(AsaStrings.OrderDeleted, AwnMessageSeverity.Blocking)));
            }
        }

        private void Client_DataChangedEvent(object sender, EventArgs e)
        {
            // Both flags must be clear, so list changes during queries or during this class's own
            // order operations raise no OrderListChanged.
            if (queryRunning == false && disableListChangedEvent == false)
                OrderListChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Client_QueryRunningEvent(object sender, AwnClientQueryEventArgs e)
        {
            queryRunning = true;
        }

        private void Client_QueryEndedEvent(object sender, AwnClientQueryEventArgs e)
        {
            queryRunning = false;
        }

        private void Client_TerminatingEvent(object sender, AwnClientUpdateEventArgs e)
        {
            // A terminated order is reported to listeners as aborted.
            OrderActive = false;
            FireOrderAbortedEvent(e);
        }

        private void Client_InterruptingEvent(object sender, AwnClientUpdateEventArgs e)
        {
            OrderActive = false;
            FireOrderInterruptedEvent(e);
        }

        private void Client_FinishingEvent(object sender, AwnClientUpdateEventArgs e) // Handles both FinishingEvent and UnfinishingEvent
        {
            try
            {
                // Reconciles the selected vehicle with the finished order's data before raising
                // OrderFinished.
                IAwnOrder order = e.Order;
                AwnVehicle vehicle = GetVehicleInfo();

                if (order != null
                    && vehicle != null)
                {
                    int mile;
                    // The mileage takes part in the comparison only when the vehicle's mileage
                    // parses as an integer; otherwise only the plate and VIN decide.
                    bool compareMileage = int.TryParse(vehicle.Mileage, out mile);

                    if (order.VehicleLicensePlate != vehicle.LicensePlate ||
                        order.VehicleIdentificationNumber != vehicle.IdentificationNumber ||
                        (compareMileage && order.VehicleMileage != mile.ToString()))
                    {
                        // On any mismatch the order's mileage is copied to the vehicle, e.g.
                        // vehicle "12000" and order "12500" leave the vehicle at "12500".
                        vehicle.Mileage = order.VehicleMileage;
                    }

                }

                OrderFinished?.Invoke(sender, e);
            }
            finally
            {
                // OrderActive is cleared even if a listener throws, so a new order can be started.
                OrderActive = false;
            }
        }

        #endregion Event Methodes

        /// <summary>
        /// Reads the default location from DLocSetting and cuts it to 10 characters like the DLoc
        /// setter; a null default is returned unchanged.
        /// </summary>
        public static string GetDefaultDloc()
        {
            string dloc = DLocSetting.GetDefaultDLoc();
            if (dloc != null && dloc.Length > 10)
                dloc = dloc.Substring(0, 10);
            return dloc;
        }
    }
}
