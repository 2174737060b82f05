namespace CyneRa.AwnClient {
/**
 * \ingroup AwnOrderLib
 * \brief client for order service
 *
 * AwnOrderClient communicates with the network manager and receives
 * order source information, the order list and the list of vehicles.
 *
 * Received lists can be handed to a display adapter which is used
 * to display order source data, list of jobs and vehicles.
 **/
public sealed partial class AwnOrderClient
    : global::System.ComponentModel.Component, global::System.ComponentModel.ISupportInitialize {

    /**
     * \brief update event handler which is triggered after list was received
     */
    public event AwnClientUpdateEventHandler UpdatingEvent {
        add {
            // Delegates are immutable, so each add builds a new combined instance from a snapshot
            // of the field instead of changing the existing list.
            AwnClientUpdateEventHandler current = updatingEvent;
            AwnClientUpdateEventHandler previous;
            do {
                previous = current;
                AwnClientUpdateEventHandler combined
                    = (AwnClientUpdateEventHandler)global::System.Delegate.Combine(previous, value);
                // CompareExchange stores the combined delegate only if the field still holds the
                // snapshot taken before combining; if another thread subscribed or unsubscribed
                // meanwhile, the loop retries with the newer value, so concurrent subscriptions
                // are never lost and no lock is needed.
                current = global::System.Threading.Interlocked.CompareExchange(
                    ref updatingEvent, combined, previous);
            } while ((object)current != (object)previous);
        }
        remove {
            AwnClientUpdateEventHandler current = updatingEvent;
            AwnClientUpdateEventHandler previous;
            do {
                previous = current;
                AwnClientUpdateEventHandler reduced
                    = (AwnClientUpdateEventHandler)global::System.Delegate.Remove(previous, value);
                // Same lock-free retry as in add: the reduced delegate is written only if the
                // field is unchanged since it was read. Delegate.Remove returns null when the last
                // handler goes, which leaves the event empty.
                current = global::System.Threading.Interlocked.CompareExchange(
                    ref updatingEvent, reduced, previous);
            } while ((object)current != (object)previous);
        }
    }

    /**
     * \brief brief Information about this component
     */
    [global::System.ComponentModel.ReadOnly(true)]
    public string About {
        get {
            string info = " from Sample Software GmbH, www.sample-software.example";
            // The license text is added only when this object exists, which is after the first
            // activation.
            if (BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH != null) {
                if (!BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH.IsStandard()) {
                    info = " using license file " + BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH.GetCustomerName();
                } else if (BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH.GetDaysLeft() > 0) {
                    info = " for customer " + BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH.GetDaysLeft().ToString(global::System.Globalization.CultureInfo.InvariantCulture)
                        + ", ";
                }
            }

            // The name and version come from the assembly that contains this component.
            var assy = global::System.Reflection.Assembly.GetExecutingAssembly();

            return assy.GetName().Name + " Version "
                 + assy.GetName().Version?.ToString() + info;
        }
    }
    /**
     * \brief activate or deactivate the component after startup
     *
     * to start and stop the order request.
     * at design time or during initialization only the value is stored.
     */
    [global::System.ComponentModel.Category("Behavior")]
    [global::System.ComponentModel.DefaultValue(false)]
    [global::System.ComponentModel.Description("Activate (start) or deactivate (stop) control")]
    public bool Active {
        get {
            return active;
        }
        set {
            // At design time or during ISupportInitialize initialization only the flag is stored
            // below, so setting Active in designer code or before EndInit starts nothing.
            if (!DesignMode && !initializing) {
                if (active) {
                    if (!value) {
                        // Deactivating runs these two calls before the flag is cleared; the second
                        // is the same call that MonitorConnection uses to stop monitoring.
                        StopClient();
                        StopTimer();
                    }
                } else if (value) {
                    // This object is assigned on every activation before anything else runs, and
                    // the About text reads from it.
                    BNAPMHBIJKAHMBEBJOEFMAGHPGKCBLICHFDH
                        = Licensing.LicenseValidator.Validate(typeof(AwnOrderClient), this);
                    InitClient();
                    // Monitoring is started only if MonitorConnection is set; MonitorConnection
                    // can also start it later while Active is true.
                    if (monitorConnection) {
                        StartTimeCheckUpdates();
                    }
                }
            }
            // The flag is stored in every case, including design time and initialization, and also
            // when the value does not change.
            active = value;
        }
    }

    /**
     * \brief Get and set path to the configuration file
     *
     * This file contains customer data and connection settings
     * and it must be set before component is activated.
     */
    [global::System.ComponentModel.Description("path and filename of configuration file")]
    [global::System.ComponentModel.Category("Behavior")]
    public string ConfigFile {
        get {
            return jlMan.SettingsFile;
        }

        set {
            jlMan.SettingsFile = value;
        }
    }

    /**
     * \brief get or set path to network manager
     *
     * if this property is not set, the component is using broadcast
     * to search for a network manager.
     */
    [global::System.ComponentModel.Description("IP address of network manager, leave empty to use broadcasts")]
    [global::System.ComponentModel.Category("Behavior")]
    public string Address {
        get {
            // While this object exists its Address is reported; otherwise the stored setting is
            // returned. The setter only updates the stored setting.
            if (awnService != null) {
                return awnService.Address;
            } else {
                return address;
            }
        }
        set {
            address = value;
        }
    }

    /**
     * \brief Get and set display adapter.
     *
     * The display adapter receives the order list and the vehicle list
     * of this component for visualization.
     */
    [global::System.ComponentModel.Category("Appearance")]
    [global::System.ComponentModel.Description("AwnOrderDisplayAdapter used for visualization")]
    public global::CyneRa.AwnClient.Interface.IOrderDisplayAdapter DisplayAdapter {
        get {
            return displayAdapter;
        }
        set {
            if (value != null) {
                displayAdapter = value;

                // A new adapter is loaded at once with the current order list, vehicle list and
                // settings, so it shows data that arrived before it was attached.
                displayAdapter.SetList(orderSends);

                displayAdapter.SetVehicleList(archiveSends);

                displayAdapter.AllList = baseSends;

                // OwnDLoc comes from the configuration file data, so set ConfigFile before
                // assigning the adapter.
                displayAdapter.OwnDLoc = jlMan.DLoc;
                displayAdapter.ShowAllOrders = this.ShowAllOrders;

            } else if (displayAdapter != null) {
                displayAdapter.SetList(null);
                displayAdapter.SetVehicleList(null);
                displayAdapter.AllList = null;
                displayAdapter.Index = -1;
                displayAdapter = null;
            } else {
                displayAdapter = null;
            }
        }
    }

    /**
     * \brief get location of customer
     * This field is read only. The location is read out of configuration file.
     */
    [global::System.ComponentModel.ReadOnly(true)]
    [global::System.ComponentModel.Browsable(false)]
    public string DLoc {
        get {
            return jlMan.DLoc;
        }
    }

    /**
     * \brief get or set customer specific license id
     *
     * values longer than 20 characters are truncated.
     */
    [global::System.ComponentModel.Category("milanix")]
    [global::System.ComponentModel.Description("milanix license string for customer order service")]
    public string License {
        get {
            return jlMan.DefaultLicense;
        }
        set {
            // Longer values are cut to the first 20 characters; for example a 25 character string
            // keeps only characters 0 to 19. A null value throws here.
            if (value.Length > 20) {
                jlMan.DefaultLicense = value.Substring(0, 20);
            } else {
                jlMan.DefaultLicense = value;
            }
        }
    }

    /**
     * \brief if set, list is cleared on sending of a new request
     */
    [global::System.ComponentModel.Category("Behavior")]
    [global::System.ComponentModel.Description("clear lists before query is started")]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool DeleteOnQuery {
        get {
            return deleteOnQuery;
        }
        set {
            deleteOnQuery = value;
        }
    }
    /**
     * \brief filter string used to filter the order list for an operator or group
     */
    [global::System.ComponentModel.DefaultValue("")]
    [global::System.ComponentModel.Description("Filter string used to filter order list for operator or group")]
    [global::System.ComponentModel.Category("Behavior")]
    public string Filter {
        get {
            return filter;
        }
        set {
            filter = value;
        }
    }

    /**
     * \brief Path used to save lists locally
     *
     */
    [global::System.ComponentModel.Category("Behavior")]
    [global::System.ComponentModel.Description("Path used to save internal lists, if empty, IsolatedStorage is used")]
    [global::System.ComponentModel.DefaultValue("")]
    public string ListSaveDir {
        get {
            return listSaveDir;
        }
        set {
            listSaveDir = value;
        }
    }

    /**
     * \brief list of received orders
     */
    [global::System.ComponentModel.Browsable(false)]
    [global::System.ComponentModel.ReadOnly(true)]
    public CyneRa.AwnCollection.AwnSameRefCollection OrderList {
        get {
            // The lock is taken on the collection's SyncRoot, but it is released as soon as the
            // reference is returned, so callers must lock SyncRoot themselves while iterating.
            object syncRoot = this.currentSends.SyncRoot;

            bool lok = false;

            try {
                // The Enter overload with a ref flag tells the finally block whether the lock was
                // really taken, so Exit is never called without a matching Enter.
                global::System.Threading.Monitor.Enter(syncRoot, ref lok);

                return currentSends;

            } finally {
                if (lok) {
                    global::System.Threading.Monitor.Exit(syncRoot);
                }
            }
        }
    }

    /**
     * \brief check the connection to the network manager
     *
     * if set, an echo packet is sent periodically to check the
     * connection to the network manager.
     */
    [global::System.ComponentModel.DefaultValue(true)]
    [global::System.ComponentModel.Category("Behavior")]
    [global::System.ComponentModel.Description("Send an echo packet every 5 minutes to check connection to network manager ")]
    public bool MonitorConnection {
        get {
            return monitorConnection;
        }
        set {
            // Nothing happens when the value does not change, so monitoring is never started
            // twice.
            if (value != monitorConnection) {
                monitorConnection = value;
                if (!monitorConnection) {
                    StopTimer();
                } else if (Active) {
                    StartTimeCheckUpdates();
                }
            }
        }
    }
    /**
     * \brief Creates an initial query after activation.
     *
     * if set to true, the component sends an initial request for order
     * source and all lists to network manager directly after Active property
     * is set to true.
     */
   [global::System.ComponentModel.Description("create an initial query after activation")]
   [global::System.ComponentModel.Category("Behavior")]
   [global::System.ComponentModel.DefaultValue(false)]
    public bool QueryOnStart {
        get {
            return queryOnStart;
        }
        set {
            queryOnStart = value;
        }
    }
}
}
