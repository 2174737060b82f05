using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Timer = System.Threading.Timer;
using CyneRa.AwnClient.Interface;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
    /// <summary>
    /// The pieces of AwnOrderClient name one field or method several ways: obfuscated names in
    /// some pieces, readable ones in others. This piece declares each such field once and joins
    /// the other names to it, together with the few members that no piece holds.
    /// </summary>
    public sealed partial class AwnOrderClient
    {
        #region Fields not declared in any piece

        /// <summary>Service configuration (JlMan): also called Connection and Cfg.</summary>
        private JlMan.JlMan jlMan;

        /// <summary>List shown now: the own orders, or all orders with ShowAllOrders.</summary>
        private AwnSameRefCollection currentSends;

        /// <summary>Own (pending) orders.</summary>
        private AwnSameRefCollection orderSends;

        /// <summary>All orders and sends received.</summary>
        private AwnSameRefCollection baseSends;

        /// <summary>Vehicles.</summary>
        private AwnSameRefCollection archiveSends;

        private Licensing.LicenseInfo BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH;

        private bool active;

        private bool monitorConnection = true;

        private string address;

        private bool deleteOnQuery;

        private string filter = string.Empty;

        private string listSaveDir = string.Empty;

        private bool queryOnStart;

        /// <summary>Selected order: position, order number and license plate.</summary>
        private int selectedPos = -1;

        private string selectedOrderNumber = string.Empty;

        private string selectedLicensePlate = string.Empty;

        private bool showAllOrders;

        private int timeout = 5000;

        private bool useMultipleOrders;

        /// <summary>Query running, query abort requested, responses counted.</summary>
        private bool queryRunning;

        private bool queryAborted;

        private int responseCount;

        /// <summary>Query response timer: also timerKill and timeProcessSends.</summary>
        private Timer responseTimer;

        /// <summary>Connection echo timer (MonitorConnection): also timeCheckUpdates.</summary>
        private Timer checkUpdatesTimer;

        /// <summary>An order is running: also LayoutViewOnly.</summary>
        private bool OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE;

        private bool FMHAGBMGNMGCJDKGGCEIPIFLCCMFCPBGGCFB;

        private int LastOrderIndex = -1;

        private string LastOrder = string.Empty;

        private string LastOrderDLoc = string.Empty;

        private bool dataWaiting;

        private const int TimerInterval = IdleTimeout;

        #endregion

        #region Other names of the fields

        private JlMan.JlMan Connection { get { return jlMan; } set { jlMan = value; } }

        private JlMan.JlMan Cfg { get { return jlMan; } }

        private AwnSameRefCollection CurrentSendCollection { get { return currentSends; } set { currentSends = value; } }

        private AwnSameRefCollection OrderSendCollection { get { return orderSends; } set { orderSends = value; } }

        private AwnSameRefCollection BaseSendCollection { get { return baseSends; } set { baseSends = value; } }

        private AwnSameRefCollection ArchiveSendCollection { get { return archiveSends; } set { archiveSends = value; } }

        private AwnSameRefCollection savedCollection { get { return archiveSends; } }

        private AwnService AwnSendServer { get { return awnService; } set { awnService = value; } }

        private AwnService channel { get { return awnService; } }

        private IOrderDisplayAdapter AdapterGrid { get { return displayAdapter; } }

        private IOrderDisplayAdapter orderGrid { get { return displayAdapter; } }

        private bool objectsInitialized { get { return initialized; } set { initialized = value; } }

        private bool isActive { get { return active; } }

        private bool isClosing { get { return stopRequested; } }

        private string DataNamespace { get { return address; } }

        private AwnClientMessageEventHandler AwnSendServerForAdapter { get { return messageEvent; } }

        private Timer timerKill { get { return responseTimer; } }

        private Timer timeProcessSends { get { return responseTimer; } set { responseTimer = value; } }

        private Timer timeCheckUpdates { get { return checkUpdatesTimer; } set { checkUpdatesTimer = value; } }

        private bool LayoutViewOnly { get { return OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE; } set { OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE = value; } }

        #endregion

        #region Events that the program subscribes to and no piece declares

        public event AwnClientMessageEventHandler MessageEvent { add { messageEvent += value; } remove { messageEvent -= value; } }

        public event AwnClientUpdateEventHandler StartingEvent { add { startingEvent += value; } remove { startingEvent -= value; } }

        public event AwnClientUpdateEventHandler ResumedEvent { add { restartingEvent += value; } remove { restartingEvent -= value; } }

        public event AwnClientQueryEventHandler QueryRunningEvent { add { querySentEvent += value; } remove { querySentEvent -= value; } }

        public event AwnClientQueryEventHandler QueryEndedEvent { add { queryEvent += value; } remove { queryEvent -= value; } }

        public event AwnClientUpdateEventHandler InterruptingEvent;

        public event AwnClientUpdateEventHandler TerminatingEvent;

        public event AwnClientUpdateEventHandler UnfinishingEvent;

        #endregion

        #region Other names of the methods

        private void StopReceiving() { StopClient(); }

        private void LoadSettings() { LoadSavedLists(); }

        private void InitForm() { OnDataChanged(); }

        private void UpdateView() { OnDataChanged(); }

        private void RefreshDisplay() { OnDataChanged(); }

        private void RefreshExtensionDisplay() { OnDataChanged(); }

        private void CellWasModified() { OnDataChanged(); }

        private void ReportResponse(int count) { OnAwnBayAllocations(count); }

        private void ProcessOrderFinished(IAwnSend send, AwnOrder order, string text) { OnAwnDoneOrder(send, order, text); }

        private void ProcessOrderInterrupted(IAwnSend send, AwnOrder order, string text) { OnAwnWaitOrder(send, order, text); }

        private void ProcessOrderTerminated(IAwnSend send, AwnOrder order, string text) { OnAwnRejectOrder(send, order, text); }

        private void ProcessOrderFailed(IAwnSend send, AwnOrder order, string text) { OnAwnDoorRequestOrder(send, order, text); }

        private void UpdateExtensionOrder(IAwnSend send, bool selected) { OnAwnDeleteOrder(send, selected); }

        private void ProcessMessage(IAwnMessage message) { ShowMessage(message); }

        private void ProcessSend(IAwnSend send) { DispatchAwnSend(send); }

        private void ShowMessageBox(int owner, string text, string caption, uint type) { MessageBox(owner, text, caption, type); }

        private void AssignOrderReference(IAwnReference reference, int pos, string serviceId, string result, string text, string extra) { AddGlobalPackage(reference, pos, serviceId, result, text, extra); }

        private void UpdateOrderServerData() { ProcessPendingOrders(); }

        private void SaveAllOrders(Stream stream) { SaveLocalOrdersTo(stream); }

        private void ReadPrimaryList(Stream stream) { LoadOrderSendCollectionFromMemory(stream); }

        private void SaveOrderReferences(Stream stream) { SaveDisplayTo(stream); }

        private void ReadSecondaryList(Stream stream) { LoadGridAdapterFromLayout(stream); }

        #endregion

        #region Members that no piece holds

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnOrderClient()
        {
            InitObjects();
        }

        /// <summary>
        /// An order that was running when another one is already running is reported as crashed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAwnCrashedOrder(IAwnSend send, AwnOrder order, string text)
        {
            AwnClientUpdateEventHandler handler = crashedEvent;
            if (handler != null)
            {
                handler(this, new AwnClientUpdateEventArgs(send, order, text));
            }
        }

        /// <summary>
        /// The check before an entry of the shown list is selected: only an order can be.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSelectableOrder(int index)
        {
            return currentSends[index].Data is AwnOrder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AwnSendServer_Disconnect(object sender, EventArgs e)
        {
            OnIcebergUp();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAwnOrder(IAwnSend send)
        {
            return send.Data is AwnOrder;
        }

        /// <summary>
        /// With all orders shown, only the orders of the own list may be signalled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsOrderNotSended(IAwnSend send)
        {
            lock (orderSends.SyncRoot)
            {
                return orderSends.Find(send) >= 0;
            }
        }

        /// <summary>
        /// Sends a result (file data) for an order reference to the service of the given download.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AtAddPackage(IAwnReference reference, int pos, JlMan.Download download, string result, string data)
        {
            AwnService upload = Cfg.NewUpload(download, AwnRepeat.Once);
            upload.LoginOnActive = true;
            upload.Active = true;
            upload.Send(SendToAwn(reference, pos, result, data));
            upload.Active = false;
        }

        /// <summary>
        /// The order send for a reference: the referenced order, at the user's position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IAwnSend ConvertReferenceToOobject(IAwnReference reference, int userId, string dLocDosType, string dLocIkType)
        {
            IAwnSend send = AwnFactory.CreateAwnSend(null);
            send.Reference = reference;
            send.Pos = userId;
            send.Operation = AwnOperation.Update;
            return send;
        }

        #endregion
    }
}
