/*
 * Runs a history query against a list of configured result services, one service at a time, and
 * gathers what they return into one shared, sorted result list. QueryResult stores the search
 * parameters and starts the first matching download service. From there the service's connect,
 * data and message events drive the query: a one-shot timer is re-armed on each received item, and
 * the client moves on to the next matching service when a service signals End or Delete, when an
 * abort is requested, or when the timer expires. All access to the result list is guarded by its
 * SyncRoot lock. Activating the client loads saved grid column widths and deactivating it saves
 * them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Timer = System.Threading.Timer;
using CyneRa.AwnClient.Interface;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
	public sealed class AwnHistoryClient : Component, ISupportInitialize
	{
		[DllImport("user32.dll", EntryPoint = "MessageBoxW", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int MessageBoxW(int hWnd, string text, string caption, uint type);

		/// <summary>
		/// Set by AbortQuery and only honoured while isQuerying is true; the data, timer and
		/// service-selection paths check it to stop after the current service.
		/// </summary>
		private bool abortQuery;

		private volatile bool active;

		private IHistoryDisplayAdapter displayAdapter;

		private JlMan.JlMan _Validator;

		private bool isDisposed;

		private bool withDisplay;

		private Licensing.LicenseInfo license;

		/// <summary>
		/// Counts End and Update items across the services of one query. ServiceTimer sets it to -1
		/// on a timeout, which makes SelectService refuse any further service and reports -1 as the
		/// final count.
		/// </summary>
		private int acceptedResults;

		private string searchName;

		/// <summary>
		/// Position in _Validator.Downloads of the service now queried: -1 before the first
		/// selection, and 9999 once no further service will be tried.
		/// </summary>
		private int serviceIndex;

		private string listGuid;

		/// <summary>
		/// True only between StartService and the next NextService; events that arrive outside that
		/// window still update the list but do not advance the query.
		/// </summary>
		private bool isQuerying;

		private AwnDateTime fromTime;

		private AwnSameRefCollection resultList;

		private AwnService service;

		/// <summary>
		/// One-shot per-service timeout; it is created disabled and re-armed with Timeout
		/// milliseconds whenever a service starts or data arrives.
		/// </summary>
		private Timer _Timer;

		private AwnReferenceId usedReference;

		/// <summary>
		/// Event raised after a connection has been established.
		/// </summary>
		public event EventHandler ConnectEvent;

		/// <summary>
		/// Event raised if client-owned list has changed
		/// </summary>
		public event EventHandler DataChangedEvent;

		/// <summary>
		/// Event raised if a connection has been disconnected.
		/// </summary>
		public event EventHandler DisconnectEvent;

		/// <summary>
		/// Event raised when a message is received within current session.
		/// </summary>
		public event AwnClientMessageEventHandler MessageEvent;

		/// <summary>
		/// Event raised when a query has ended.
		/// </summary>
		public event AwnClientQueryEventHandler QueryEndedEvent;

		/// <summary>
		/// Event raised for each result received while a query is running.
		/// </summary>
		public event AwnClientQueryEventHandler QueryRunningEvent;

		/// <summary>
		/// Component's name, version and license information
		/// </summary>
		[ReadOnly(true)]
		public string About
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The license text is left null, so it adds nothing to the concatenation, when
				// flag 16 is set. Otherwise one of four texts is chosen: no license, a standard
				// license with the customer name, a license with days left and their count (e.g.
				// 12 days gives the count "12"), or one with no days left.
				string licenseInfo = null;
				if (!Components.IsFlagSet(16))
				{
					if (license == null)
					{
						licenseInfo = Components.GetFormattedString(208);
					}
					else if (license.IsStandard())
					{
						licenseInfo = Components.GetFormattedString(204) + license.GetCustomerName();
					}
					else if (license.GetDaysLeft() > 0)
					{
						licenseInfo = Components.GetFormattedString(192) + license.GetDaysLeft().ToString(CultureInfo.InvariantCulture) + Components.GetFormattedString(196);
					}
					else
					{
						licenseInfo = Components.GetFormattedString(200);
					}
				}
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				return executingAssembly.GetName().Name + Components.GetFormattedString(212) + executingAssembly.GetName().Version + licenseInfo;
			}
		}

		/// <summary>
		/// Activates (starts) or deactivates (stops) the client.
		/// </summary>
		[Description("Activate (start) or deactivate (stop) control")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool Active
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return active;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Inside BeginInit/EndInit or in the designer the value is only stored; EndInit
				// performs the activation later. At run time a false-to-true change validates the
				// license and activates, and true-to-false saves the list settings.
				if (DesignMode || withDisplay)
				{
					active = value;
					return;
				}

				if (active)
				{
					if (!value)
					{
						DeactivateClient();
					}
				}
				else if (value)
				{
					license = Licensing.LicenseValidator.Validate(typeof(AwnHistoryClient), this);
					ActivateClient();
				}
				active = value;
			}
		}

		/// <summary>
		/// Adress to listen for broadcasts or network manager address
		/// </summary>
		[Category("Behavior")]
		[Description("IP address of network manager, leave empty to use broadcasts")]
		public string Address { get; set; }

		/// <summary>
		/// Path and file name of the configuration file
		/// </summary>
		[Category("Behavior")]
		[Description("path and filename of configuration file")]
		public string ConfigFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Validator.SettingsFile;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_Validator.SettingsFile = value;
			}
		}

		/// <summary>
		/// Clear the list before a query is started
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("clear list before query is started")]
		public bool DeleteOnQuery { get; set; }

		/// <summary>
		/// Control used to display the queried list
		/// </summary>
		[Description("AwnHistoryDisplayAdapter used for visualization")]
		[Category("Appearance")]
		public IHistoryDisplayAdapter DisplayAdapter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return displayAdapter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// A new adapter receives the product identifier and is bound to the live result
				// list under the list lock, so it never sees a half-updated list.
				if (value != null)
				{
					displayAdapter = value;
					displayAdapter.OwnDLoc = _Validator.DLoc;
					lock (resultList.SyncRoot)
					{
						displayAdapter.SetList(resultList);
					}
				}
				else
				{
					// Setting null unbinds the previous adapter from the list before dropping it.
					IHistoryDisplayAdapter obj = displayAdapter;
					if (obj != null)
					{
						obj.SetList(null);
					}
					displayAdapter = null;
				}
			}
		}

		/// <summary>
		/// Internal used constant for milanix product identification
		/// </summary>
		[Browsable(false)]
		public string DLoc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Validator.DLoc;
			}
		}

		/// <summary>
		/// milanix license string; only the first 20 characters are used
		/// </summary>
		[DefaultValue("")]
		[Category("milanix")]
		[Description("milanix license string for private result services")]
		public string License
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Validator.DefaultLicense;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Values longer than 20 characters are cut, e.g. a 25-character string keeps its
				// first 20.
				if (value.Length <= 20)
				{
					_Validator.DefaultLicense = value;
				}
				else
				{
					_Validator.DefaultLicense = value.Substring(0, 20);
				}
			}
		}

		/// <summary>
		/// Path used to read and write persistent list related data
		/// </summary>
		[DefaultValue("")]
		[Category("Behavior")]
		[Description("Path used to save internal lists, if empty, IsolatedStorage is used")]
		public string ListSaveDir { get; set; }

		/// <summary>
		/// Object type AwnSameRefCollection
		/// </summary>
		[Browsable(false)]
		public AwnSameRefCollection ResultList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The lock covers only reading the reference; callers get the same collection the
				// client keeps modifying and must lock its SyncRoot themselves while iterating.
				lock (resultList.SyncRoot)
				{
					return resultList;
				}
			}
		}

		/// <summary>
		/// Sort list by
		/// </summary>
		[Category("Behavior")]
		[Description("The key used to sort the result list")]
		[DefaultValue(AwnCollectionSortKey.DateTime)]
		public AwnCollectionSortKey SortKey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				lock (resultList.SyncRoot)
				{
					return resultList.SortKey;
				}
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				lock (resultList.SyncRoot)
				{
					resultList.SortKey = value;
				}
			}
		}

		/// <summary>
		/// Context used to synchronize events
		/// </summary>
		[Description("Context used to synchronize events")]
		[Browsable(false)]
		[ReadOnly(true)]
		public SynchronizationContext SynchronizationContext { get; set; }

		/// <summary>
		/// Transfer directory for communication to network manager
		/// </summary>
		[Category("Behavior")]
		[Description("The directory used to save the result data")]
		public string TempDir
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Validator.TempDir;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_Validator.TempDir = value;
			}
		}

		/// <summary>
		/// Amount of time a query will wait to collect the result data.
		/// </summary>
		[Category("milanix")]
		[DefaultValue(5000)]
		[Description("query timeout in ms")]
		public int Timeout { get; set; }

		/// <summary>
		/// Use AwnMemory objects instead of AwnFile object if true
		/// </summary>
		[DefaultValue(false)]
		[Description("Use AwnMemory objects instead of AwnFile object if true")]
		[Category("Behavior")]
		public bool UseAwnMemoryObjects
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Validator.UseMemory;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_Validator.UseMemory = value;
			}
		}

		/// <summary>
		/// AwnReferenceId to ask for
		/// </summary>
		[Description("the reference used for the result query")]
		[DefaultValue(AwnReferenceId.SELF_TIMESPAN)]
		[Category("Behavior")]
		public AwnReferenceId UsedReference
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return usedReference;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Only the three self references are accepted; any other value falls back to
				// SELF_TIMESPAN, the same value the constructor sets.
				if (value == AwnReferenceId.SELF_ALL || value == AwnReferenceId.SELF_TIMESPAN_REVERSE || value == AwnReferenceId.SELF_TIMESPAN)
				{
					usedReference = value;
				}
				else
				{
					usedReference = AwnReferenceId.SELF_TIMESPAN;
				}
			}
		}

		/// <summary>
		/// Builds the validator, the result list and the disabled timer, and captures the
		/// synchronization context of the constructing thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnHistoryClient()
		{
			Timeout = 5000;
			usedReference = AwnReferenceId.SELF_TIMESPAN;
			CreateService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AwnHistoryClient(IContainer container) : this()
		{
			container.Add(this);
		}

		/// <summary>
		/// Marks that designer initialization is in progress so that Active only records its value
		/// until EndInit.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BeginInit()
		{
			withDisplay = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EndInit()
		{
			withDisplay = false;
			// Performs the activation deferred while initialization was running, if Active was set
			// to true meanwhile.
			if (!DesignMode && active)
			{
				ActivateClient();
			}
		}

		/// <summary>
		/// requests to abort the running query
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AbortQuery()
		{
			if (isQuerying)
			{
				abortQuery = true;
			}
		}

		/// <summary>
		/// delete all entries in the internal result list
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ClearList()
		{
			ClearResultList();
		}

		/// <summary>
		/// delete a dedicated result from internal list together with its transfer file.
		/// </summary>
		/// <param name="index">position of the result in the list</param>
		/// <param name="deleteResult">also ask the owning service to delete the result</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteResult(int index, bool deleteResult)
		{
			// Nothing is removed when flag 20 is not set.
			if (!Components.IsFlagSet(20))
			{
				return;
			}

			IAwnSend awnSend;
			// Reading and removing happen in one lock so the index still refers to the same entry
			// when it is removed; an out-of-range index fails before anything is removed.
			lock (resultList.SyncRoot)
			{
				awnSend = resultList[index];
				resultList.DeleteFileOnRemove = true;
				resultList.RemoveAt(index);
			}

			// The entry is already gone locally; if no download matches its header DId, the remote
			// delete is skipped.
			if (deleteResult)
			{
				JlMan.Download awnClientService = _Validator.GetDownloadByDId(awnSend.Header.DId);
				if (awnClientService == null)
				{
					return;
				}
				_Validator.NewUpload(awnClientService, AwnRepeat.SingleShot);
				// The removed entry is reused as a Delete request with empty data, sent through a
				// service that is switched on with login, and switched off again after sending.
				awnSend.Operation = AwnOperation.Delete;
				awnSend.Data = AwnFactory.CreateAwnData(string.Empty);
				awnClientService.Service.LoginOnActive = true;
				awnClientService.Service.Active = true;
				awnClientService.Service.Send(awnSend);
				awnClientService.Service.Active = false;
			}
		}

		/// <summary>
		/// do a query for a result list
		/// </summary>
		/// <param name="searchName">name of results to ask for (service specific)</param>
		/// <param name="listGuid">GUID of result list (service specific)</param>
		/// <param name="fromTime">change result list if exisiting before specified time</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void QueryResult(string searchName, string listGuid, AwnDateTime fromTime)
		{
			// The parameters stored here are read later: searchName by SelectService, listGuid and
			// fromTime by service_ConnectEvent once a service has connected.
			if (DeleteOnQuery)
			{
				lock (resultList.SyncRoot)
				{
					resultList.Clear();
				}
			}
			abortQuery = false;
			acceptedResults = 0;
			this.searchName = searchName;
			this.listGuid = listGuid;
			this.fromTime = fromTime;
			QueryFirstService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// Setting Active to false on a managed dispose saves the list settings; the finalizer
			// path only marks the object disposed.
			if (!isDisposed)
			{
				try
				{
					if (disposing)
					{
						if (Active)
						{
							Active = false;
						}
						lock (resultList.SyncRoot)
						{
							resultList.Clear();
						}
						_Timer.Dispose();
					}
					isDisposed = true;
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void service_MessageReceivedEvent(IAwnMessage message)
		{
			if (!Components.IsFlagSet(24))
			{
				return;
			}
			// A subscriber to MessageEvent takes over the message completely; the message box is
			// shown only when nobody subscribed, and only on Windows NT platforms.
			if (MessageEvent != null)
			{
				MessageEvent(this, new AwnClientMessageEventArgs(message));
				return;
			}

			string caption;
			uint type;
			// Error and Fatal share one style flag, while Warning and every other severity get
			// their own; every style is then combined with 0x1000.
			switch (message.Severity)
			{
			case AwnMessageSeverity.Error:
				caption = Components.GetFormattedString(216);
				type = 16u;
				break;
			case AwnMessageSeverity.Fatal:
				caption = Components.GetFormattedString(220);
				type = 16u;
				break;
			case AwnMessageSeverity.Warning:
				caption = Components.GetFormattedString(224);
				type = 48u;
				break;
			default:
				caption = Components.GetFormattedString(228);
				type = 64u;
				break;
			}
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
			{
				return;
			}
			type |= 0x1000u;
			string text = caption + Components.GetFormattedString(232) + message.Number.ToString(CultureInfo.InvariantCulture) + Components.GetFormattedString(236) + message.Text;
			MessageBoxW(0, text, caption, type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearResultList()
		{
			lock (resultList.SyncRoot)
			{
				resultList.Clear();
			}
			// Listeners and the grid are refreshed outside the lock.
			RefreshDisplay();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DeactivateClient()
		{
			SaveListSettings();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActivateClient()
		{
			_Validator.Initialize(false, SynchronizationContext);
			LoadListSettings();
			if (displayAdapter != null)
			{
				displayAdapter.OwnDLoc = _Validator.DLoc;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void NextService()
		{
			// Stops the timeout first so it cannot fire while the next service is being chosen.
			_Timer.Change(-1, -1);
			isQuerying = false;
			// Clearing Address lets the next service use its own configured address instead of the
			// one copied from the previous connection in service_ConnectEvent.
			Address = string.Empty;
			if (SelectService())
			{
				_Timer.Change(Timeout, -1);
			}
			else
			{
				// No service remains, so the query ends with the running count, or -1 after a
				// timeout.
				FireQueryEndEvent(acceptedResults);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateService()
		{
			// Captured on the constructing thread; FireQueryEndEvent posts to it, so
			// QueryEndedEvent reaches a UI thread even though the timer callback runs elsewhere.
			SynchronizationContext = SynchronizationContext.Current;
			Address = string.Empty;
			JlMan.JlMan awnClientLicenseValidator = new JlMan.JlMan();
			awnClientLicenseValidator.DefaultLicense = string.Empty;
			_Validator = awnClientLicenseValidator;
			resultList = new AwnSameRefCollection
			{
				UseDateAsKey = true
			};
			// Created with both periods -1 so it does not run until StartService arms it.
			_Timer = new Timer(ServiceTimer, null, -1, -1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadList(Stream stream)
		{
			if (Components.IsFlagSet(28))
			{
				try
				{
					using (StreamReader streamReader = new StreamReader(stream))
					{
						string text = streamReader.ReadLine();
						// Expected format: a count line followed by one width per line, e.g. "2",
						// "120", "80" gives widths {120, 80}.
						if (string.IsNullOrEmpty(text))
						{
							return;
						}
						int num = int.Parse(text, CultureInfo.InvariantCulture);
						// Counts outside 1..9 discard the whole file; if fewer width lines follow
						// than the count says, the missing entries stay 0.
						if (num <= 0 || num >= 10)
						{
							return;
						}
						int[] array = new int[num];
						for (int i = 0; i < num; i++)
						{
							string text2 = streamReader.ReadLine();
							if (text2 != null)
							{
								array[i] = int.Parse(text2, CultureInfo.InvariantCulture);
							}
						}
						if (displayAdapter is IGridAdapter gridAdapter)
						{
							gridAdapter.ColumnWidths = array;
						}
					}
				}
				catch (IOException)
				{
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadListSettings()
		{
			// With flag 32 set nothing is loaded; without ListSaveDir the settings are read from
			// the per-user isolated store under a name built from the product identifier.
			if (Components.IsFlagSet(32))
			{
				return;
			}
			if (!string.IsNullOrEmpty(ListSaveDir))
			{
				string path = ListSaveDir + Components.GetFormattedString(240);
				try
				{
					using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None, 8192))
					{
						LoadList(stream);
					}
				}
				catch (FileNotFoundException)
				{
				}
				catch (DirectoryNotFoundException)
				{
				}
			}
			else
			{
				IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForDomain();
				string path = _Validator.DLoc + Components.GetFormattedString(240);
				try
				{
					using (Stream stream = new IsolatedStorageFileStream(path, FileMode.Open, isolatedStorageFile))
					{
						LoadList(stream);
					}
				}
				catch (FileNotFoundException)
				{
				}
				catch (DirectoryNotFoundException)
				{
				}
				catch (IsolatedStorageException)
				{
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FireConnectEvent()
		{
			ConnectEvent?.Invoke(this, EventArgs.Empty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RefreshDisplay()
		{
			DataChangedEvent?.Invoke(this, EventArgs.Empty);
			if (displayAdapter is IGridAdapter gridAdapter)
			{
				gridAdapter.Refresh();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FireDisconnected()
		{
			DisconnectEvent?.Invoke(this, EventArgs.Empty);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FireQueryEndEvent(int count)
		{
			if (SynchronizationContext == null)
			{
				RaiseQueryEnded(count);
				return;
			}
			SynchronizationContext.Post(RaiseQueryEnded, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RaiseQueryEnded(object state)
		{
			QueryEndedEvent?.Invoke(this, new AwnClientQueryEventArgs((int)state));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FireQueryHitEvent(int index)
		{
			QueryRunningEvent?.Invoke(this, new AwnClientQueryEventArgs(index));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FireMessageReceived(IAwnSend aas)
		{
			if (Components.IsFlagSet(36))
			{
				return;
			}
			// While querying, End counts one result and moves on, Delete moves on without
			// counting, and Update counts one, reports the running count and moves on only if an
			// abort was requested.
			if (isQuerying)
			{
				switch (aas.Operation)
				{
				case AwnOperation.End:
					acceptedResults++;
					NextService();
					break;
				case AwnOperation.Delete:
					NextService();
					break;
				case AwnOperation.Update:
					acceptedResults++;
					FireQueryHitEvent(acceptedResults);
					if (abortQuery)
					{
						NextService();
					}
					break;
				}
			}
			// Every received item is merged into the list, including items that arrive when no
			// query is running.
			lock (resultList.SyncRoot)
			{
				resultList.Process(aas);
				resultList.UseDateAsKey = true;
			}
			if (displayAdapter is IGridAdapter gridAdapter)
			{
				gridAdapter.Refresh();
			}
			RefreshDisplay();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void service_ConnectEvent(object sender, EventArgs e)
		{
			try
			{
				// Remembering the connected address lets StartService reuse it for the next
				// service; NextService clears it again.
				Address = service.Address;
				// The query is issued only after the connection exists, using the reference and
				// parameters stored by QueryResult and UsedReference.
				service.DoSimpleQuery(usedReference, listGuid, fromTime, -5);
				FireConnectEvent();
			}
			catch (Exception value)
			{
				Trace.WriteLine(Components.GetFormattedString(244) + value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void service_DataWaitingEvent(object sender, EventArgs e)
		{
			if (!Components.IsFlagSet(40))
			{
				return;
			}
			// A local copy is used because NextService may start another service and replace the
			// field before SayReady runs.
			AwnService awnService = service;
			try
			{
				IAwnSend awnSend = awnService.Receive(false);
				// Each received item restarts the timeout, e.g. with Timeout 5000 an item at 4 s
				// pushes the deadline to 9 s.
				_Timer.Change(-1, -1);
				if (isQuerying)
				{
					_Timer.Change(Timeout, -1);
				}
				AwnReferenceId id = awnSend.Reference.Id;
				// Only items answering one of the three self references reach the list and the
				// query logic.
				if (id == AwnReferenceId.SELF_TIMESPAN || id == AwnReferenceId.SELF_TIMESPAN_REVERSE || id == AwnReferenceId.SELF_ALL)
				{
					FireMessageReceived(awnSend);
				}
			}
			catch (Exception value)
			{
				Trace.WriteLine(Components.GetFormattedString(248) + value);
			}
			// On an abort the service is told to send only once and the client moves on; otherwise
			// it keeps the service sending continuously.
			if (abortQuery && isQuerying)
			{
				awnService.SayReady(AwnRepeat.SingleShot, new AwnDateTime(), false);
				NextService();
			}
			else
			{
				awnService.SayReady(AwnRepeat.ContinuousRepeat, new AwnDateTime(), false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void service_DisconnectEvent(object sender, EventArgs e)
		{
			try
			{
				FireDisconnected();
			}
			catch (Exception value)
			{
				Trace.WriteLine(Components.GetFormattedString(252) + value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void service_MessageWaitingEvent(object sender, EventArgs e)
		{
			try
			{
				// Only a sender that is an AwnService and carries a message leads to a report.
				AwnService awnService = sender as AwnService;
				IAwnMessage awnMessage = null;
				if (awnService != null)
				{
					awnMessage = awnService.Message;
				}
				if (awnService != null && awnMessage != null)
				{
					service_MessageReceivedEvent(awnMessage);
				}
			}
			catch (Exception value)
			{
				Trace.WriteLine(Components.GetFormattedString(256) + value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveListSettings(Stream stream)
		{
			if (!Components.IsFlagSet(44))
			{
				return;
			}
			// Without a grid adapter or widths nothing is written, leaving an empty file that
			// LoadList then ignores because its first line is empty.
			using (StreamWriter streamWriter = new StreamWriter(stream))
			{
				if (displayAdapter is IGridAdapter gridAdapter)
				{
					int[] array = gridAdapter.ColumnWidths;
					if (array != null)
					{
						// Writes the count line first, then one width per line, the format
						// LoadList reads back.
						streamWriter.WriteLine(array.Length.ToString(CultureInfo.InvariantCulture));
						for (int i = 0; i < array.Length; i++)
						{
							int value = array[i];
							streamWriter.WriteLine(value.ToString(CultureInfo.InvariantCulture));
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveListSettings()
		{
			if (Components.IsFlagSet(48))
			{
				return;
			}
			// FileMode.Create replaces any earlier settings file. In isolated storage the
			// directory named after the product identifier is created first if it does not exist.
			if (!string.IsNullOrEmpty(ListSaveDir))
			{
				using (Stream stream = new FileStream(ListSaveDir + Components.GetFormattedString(240), FileMode.Create, FileAccess.Write, FileShare.None, 8192))
				{
					SaveListSettings(stream);
				}
			}
			else
			{
				IsolatedStorageFile userStoreForDomain = IsolatedStorageFile.GetUserStoreForDomain();
				if (userStoreForDomain.GetDirectoryNames(_Validator.DLoc).Length == 0)
				{
					userStoreForDomain.CreateDirectory(_Validator.DLoc);
				}
				using (Stream stream = new IsolatedStorageFileStream(_Validator.DLoc + Components.GetFormattedString(240), FileMode.Create, userStoreForDomain))
				{
					SaveListSettings(stream);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void QueryFirstService()
		{
			// Starting at -1 makes SelectService's increment begin the scan at position 0.
			serviceIndex = -1;
			SelectService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool SelectService()
		{
			int index = 0;
			bool matchDId = false;
			// With flag 52 set and a name given, the scan starts at position 1 and any usable
			// download qualifies, since matchDId stays false.
			if (Components.IsFlagSet(52))
			{
				if (searchName == null)
				{
					return StartService(null, index);
				}
				index++;
			}
			else
			{
				// Filtering by DId is used only for a non-empty name other than the formatted
				// string 260.
				matchDId = !string.IsNullOrEmpty(searchName) && searchName != Components.GetFormattedString(260);
				if (serviceIndex >= 0 && serviceIndex < _Validator.Downloads.Count)
				{
					// The previous service is unhooked and switched off so its late events can no
					// longer drive this client.
					JlMan.Download previousService = _Validator.Downloads[serviceIndex] as JlMan.Download;
					if (previousService != null)
					{
						previousService.Service.ConnectEvent -= service_ConnectEvent;
						previousService.Service.DataWaitingEvent -= service_DataWaitingEvent;
						previousService.Service.DisconnectEvent -= service_DisconnectEvent;
						previousService.Service.MessageWaitingEvent -= service_MessageWaitingEvent;
						previousService.Service.Active = false;
					}
				}
				// A timeout (-1) or an abort ends the whole query instead of trying the remaining
				// services.
				if (acceptedResults == -1 || abortQuery)
				{
					serviceIndex = 9999;
					return false;
				}
				serviceIndex++;
				index = serviceIndex;
			}
			// Takes the first download at or after the index with a kind other than None and, when
			// filtering, a matching DId; e.g. after position 2 finishes, positions 3, 4, ... are
			// checked.
			for (; index < _Validator.Downloads.Count; index++)
			{
				JlMan.Download awnClientService = _Validator.Downloads[index] as JlMan.Download;
				if (awnClientService == null || awnClientService.Kind == JlMan.DownloadKind.None)
				{
					continue;
				}
				string dId = awnClientService.Service.DId;
				if (matchDId && dId != searchName)
				{
					continue;
				}
				return StartService(awnClientService, index);
			}
			serviceIndex = 9999;
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool StartService(JlMan.Download awnClientService, int index)
		{
			_Validator.NewDownload(awnClientService, AwnRepeat.SingleShot);
			awnClientService.Service.ConnectEvent += service_ConnectEvent;
			awnClientService.Service.DisconnectEvent += service_DisconnectEvent;
			awnClientService.Service.DataWaitingEvent += service_DataWaitingEvent;
			awnClientService.Service.MessageWaitingEvent += service_MessageWaitingEvent;
			awnClientService.Service.LoginOnActive = true;
			if (!string.IsNullOrEmpty(Address))
			{
				awnClientService.Service.Address = Address;
			}
			// The field is set before activation because the connect and data handlers read it.
			service = awnClientService.Service;
			awnClientService.Service.Active = true;
			// Arms the one-shot timeout; if no data arrives within Timeout ms, ServiceTimer moves
			// on.
			_Timer.Change(Timeout, -1);
			serviceIndex = index;
			isQuerying = true;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ServiceTimer(object stateInfo)
		{
			// A late tick after the query moved on or ended is ignored.
			if (!isQuerying)
			{
				return;
			}
			if (!abortQuery)
			{
				// A timeout without an abort sets the counter to -1, so NextService ends the query
				// and reports -1; after an abort the count so far is kept.
				acceptedResults = -1;
			}
			NextService();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		~AwnHistoryClient()
		{
			Dispose(disposing: false);
		}
	}
}
