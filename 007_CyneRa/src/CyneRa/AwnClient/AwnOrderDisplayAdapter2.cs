/*
 * Shows order items in a DataGridView, with one row per AwnSendContainer kept in m_ArrayList.
 * BuildArray wraps each send item in a container, and checkOrder marks the item valid when it
 * shares a license plate or an order reference with an entry in the vehicle list. InitDataGridView
 * hooks the grid events and builds the bound columns. On each paint, CellFormatting turns an
 * order's state and result into a bitmap index. A header click sets m_List.SortKey and calls
 * Refresh. AllList and the vehicle list must both be assigned before any build, because BuildArray
 * locks their SyncRoot objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using CyneRa.AwnClient.Interface;
using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
    /// <summary>
    /// An adapter to display an AwnOrderCollection on a DataGridView control
    /// </summary>
    [ToolboxBitmap(typeof(AwnOrderDisplayAdapter2))]
    public class AwnOrderDisplayAdapter2 : AwnDisplayAdapterBase2, IOrderDisplayAdapter
    {
        #region Const's
        /// <summary>
        /// The same string serves as DataPropertyName, which binds to a container property, and as
        /// the column Name that formatting and sorting look up. COL_VEHICLE is used only as a Name,
        /// so its cells have no bound value.
        /// </summary>
        private const string COL_PLATE = "LicensePlate";
        private const string COL_ORDER = "Order";
        private const string COL_ORDER_TXT = "OrderTxt";
        private const string COL_POS = "Pos";
        private const string COL_STATE = "State";
        private const string COL_VEHICLE = "Car";

        #endregion

        #region Fields

        /// <summary>
        /// Kept in step with whether the COL_VEHICLE column is present in the grid.
        /// </summary>
        private bool m_ShowVehicle;
        /// <summary>
        /// Read by checkOrder under its SyncRoot lock, so it must be non-null before BuildArray
        /// runs.
        /// </summary>
        private AwnSameRefCollection m_VehicleList;

        #endregion

        #region Columns

        /// <summary>
        /// Header strings are read only when InitDataGridView creates the columns, so changing them
        /// afterwards does not relabel existing headers.
        /// </summary>
        private string m_ColumnHeaderDescription = "Description";
        [Category("Appearance")]
        [Description("localised string for description header")]
        public string ColumnHeaderDescription
        {
            get { return m_ColumnHeaderDescription; }
            set { m_ColumnHeaderDescription = value;  }
        }

        private string m_ColumnHeaderOrder = "Order";
        [Category("Appearance")]
        [Description("localised string for order header")]
        public string ColumnHeaderOrder
        {
            get { return m_ColumnHeaderOrder; }
            set { m_ColumnHeaderOrder = value;  }
        }

        private string m_ColumnHeaderPlate = "Plate";
        [Category("Appearance")]
        [Description("localised string for license plate header")]
        public string ColumnHeaderPlate
        {
            get { return m_ColumnHeaderPlate; }
            set { m_ColumnHeaderPlate = value; }
        }

        private string m_ColumnHeaderPos = "Pos";
        [Category("Appearance")]
        [Description("localised string for pos header")]
        public string ColumnHeaderPos
        {
            get { return m_ColumnHeaderPos; }
            set { m_ColumnHeaderPos = value; }
        }

        private string m_ColumnHeaderState = "State";
        [Category("Appearance")]
        [Description("localised string for state header")]
        public string ColumnHeaderState
        {
            get { return m_ColumnHeaderState; }
            set { m_ColumnHeaderState = value; }
        }



        #endregion

        /// <summary>
        /// BuildArray locks this collection's SyncRoot whether or not ShowAllOrders is set, so it
        /// must be assigned first.
        /// </summary>
        private AwnSameRefCollection m_AllList;
        [Browsable(false)]
        public AwnSameRefCollection AllList
        {
            get { return m_AllList; }
            set { m_AllList = value;  }
        }

        /// <summary>
        /// When true, and AllList holds at least as many items as m_List, the grid lists AllList
        /// and shows the items also found in m_List in bold.
        /// </summary>
        private bool m_ShowAllOrders;
        [Description("Show extended vehicle data with a car icon")]
        [Browsable(false)]
        public bool ShowAllOrders
        {
            get { return m_ShowAllOrders; }
            set { m_ShowAllOrders = value; }
        }

        [Category("Appearance"), Description("Show extended vehicle data with a car icon")]
        public bool ShowVehicle
        {
            get { return m_ShowVehicle; }
            set
            {
                // Only an actual change touches the grid, so setting the same value twice adds or
                // removes no column.
                if (m_ShowVehicle != value)
                {
                    m_ShowVehicle = value;
                    SetVehicleColumn(value);
                }
            }
        }

        public void SetVehicleList(AwnSameRefCollection list)
        {
            // The reference is stored as given, and checkOrder reads it afresh on every build.
            m_VehicleList = list;
        }

        #region Protected methods

        /// <summary>
        /// Appends containers to m_ArrayList; nothing here clears it first. Each container gets
        /// m_DLoc as its own location, a matching flag and the result of checkOrder.
        /// </summary>
        protected override void BuildArray()
        {
            lock (AllList.SyncRoot)
            {

                // Builds the container array
                if (ShowAllOrders && AllList.Count >= m_List.Count)
                {
                    // For example, with 10 items in AllList and 4 in m_List, all 10 become rows
                    // and the 4 that m_List.Find locates get the matching flag. With 3 in AllList
                    // and 4 in m_List, the code falls through to the m_List loop below.
                    foreach (IAwnSend item in AllList)
                    {

                        // Checks if the order is valid
                        bool valid = checkOrder(item);

                        // Find returning 0 or more means the item is in the displayed list, so the
                        // row is flagged as matching and later drawn bold.
                        if (m_List.Find(item) >= 0)
                            m_ArrayList.Add(new AwnSendContainer(item, m_DLoc, true, valid));
                        else
                            m_ArrayList.Add(new AwnSendContainer(item, m_DLoc, false, valid));
                    }
                    // Returning here keeps the m_List loop from adding the same items a second
                    // time.
                    return;
                }


                // Fallback path, where every row is non-matching and is therefore never drawn
                // bold.
                foreach (IAwnSend item in m_List)
                {
                    bool valid = checkOrder(item);

                    m_ArrayList.Add(new AwnSendContainer(item, m_DLoc, false, valid));
                }

            }
        }

        /// <summary>
        /// Adds the event handlers each time it runs, then adds the columns, refreshes the rows and
        /// sizes the columns.
        /// </summary>
        protected override void InitDataGridView()
        {
            // Links the DataGridView event to an event handler 
            m_DataGridView.ColumnHeaderMouseClick += MDataGridView_ColumnHeaderMouseClick;
            m_DataGridView.CellFormatting += MDataGridView_CellFormatting;

            // Set datagridview properties
            m_DataGridView.AllowUserToAddRows = false;
            m_DataGridView.AllowUserToDeleteRows = false;
            m_DataGridView.AllowUserToOrderColumns = false;
            m_DataGridView.AllowUserToResizeRows = false;
            // Rows are display-only, and edits are not pushed back into the items.
            m_DataGridView.ReadOnly = true;
            // Columns are defined by hand, so container properties without a column stay hidden.
            m_DataGridView.AutoGenerateColumns = false;
            m_DataGridView.RowHeadersVisible = false;
            m_DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_DataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            m_DataGridView.MultiSelect = false;
            m_DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Creates columns
            DataGridViewTextBoxColumn col0 = new DataGridViewTextBoxColumn
            { HeaderText = ColumnHeaderDescription, DataPropertyName = COL_ORDER_TXT, Name = COL_ORDER_TXT, Width = 75, ReadOnly = true };

            // Only this column has automatic sort mode. Sorting for every column is driven by the
            // header click handler through m_List.SortKey.
            DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn
            { HeaderText = ColumnHeaderOrder, DataPropertyName = COL_ORDER, Name = COL_ORDER, Width = 75, ReadOnly = true, SortMode = DataGridViewColumnSortMode.Automatic };

            DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn
            { HeaderText = ColumnHeaderPlate, DataPropertyName = COL_PLATE, Name = COL_PLATE, Width = 75, ReadOnly = true };

            DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn
            { HeaderText = ColumnHeaderPos, DataPropertyName = COL_POS, Name = COL_POS, Width = 25, ReadOnly = true };

            DataGridViewImageColumn col4 = new DataGridViewImageColumn
            {
                HeaderText = ColumnHeaderState, DataPropertyName = COL_STATE, Name = COL_STATE,
                Width = 50, ReadOnly = true, DefaultCellStyle = { NullValue = null }
            };

            // Adds columns to the DataGridView
            m_DataGridView.Columns.Add(col1);
            // Columns are added in this order, so on screen they run Order, Pos, State, Plate,
            // Description, whatever their creation order.
            m_DataGridView.Columns.Add(col3);
            m_DataGridView.Columns.Add(col4);
            m_DataGridView.Columns.Add(col2);
            m_DataGridView.Columns.Add(col0);

            Refresh();
            m_DataGridView.AutoResizeColumns();
        }

        #endregion

        #region Private methods

        private void MDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Guards against header cells (index -1) and rows beyond the container list.
            if (e.RowIndex < 0 || e.RowIndex >= m_ArrayList.Count)
                return;

            // Icons are scaled to the row height. The indices used below go up to 11, so the
            // returned array needs at least 12 entries.
            Bitmap[] bmps = GetBitmapsFromHeight(m_DataGridView.Rows[e.RowIndex].Height);
            
            int column = e.ColumnIndex;
            int image = -1;

            AwnOrder ord = ((AwnSendContainer) m_ArrayList[e.RowIndex]).Item.Data as AwnOrder;

            // Rows whose data is not an AwnOrder keep the grid's default formatting.
            if (ord == null)
                return;

            // True when the order is being executed at this adapter's own location, the m_DLoc
            // stored in the container.
            bool vehicleAssigned = (ord.OrderRealDLoc == ((AwnSendContainer)m_ArrayList[e.RowIndex]).OwnDLoc);

            if (m_DataGridView.Columns[column].Name == COL_STATE)
            {
                // For example, an Asigned order with result OkayPlate shows bitmap 7. An
                // InExecution order whose real location equals the container's own shows 1, and
                // any other location shows 2.
                switch (ord.OrderState)
                {
                    case AwnOrderState.Asigned:
                        switch (ord.ResultCode)
                        {
                            case AwnResult.Okay:
                                image = 5;
                                break;
                            case AwnResult.Discontinued:
                                image = 6;
                                break;
                            case AwnResult.OkayPlate:
                                image = 7;
                                break;
                            case AwnResult.DiscontinuedPlate:
                                image = 8;
                                break;
                            default:
                                image = 4;
                                break;
                        }
                        break;
                    case AwnOrderState.Rejected:
                        image = 9;
                        break;
                    case AwnOrderState.ExternalReject:
                        image = 10;
                        break;
                    case AwnOrderState.InExecution: // own vehicle or another one
                        image = vehicleAssigned ? 1 : 2;
                        break;
                    case AwnOrderState.Finished:
                        image = 11;
                        break;
                    case AwnOrderState.Concluded:
                    case AwnOrderState.ConcludedExternal:
                        image = 0;
                        break;
                    default:
                        image = -1;
                        break;
                }

                // An index of -1, from a state without an icon, gives a null value and so an empty
                // cell.
                e.Value = image >= 0 ? bmps[image] : null;
                return;
            }

            if (m_DataGridView.Columns[column].Name == COL_VEHICLE)
            {
                // Bitmap 3 is shown only for containers that report HasVehicle.
                e.Value = ((AwnSendContainer) m_ArrayList[e.RowIndex]).HasVehicle ? bmps[3] : null;
                return;
            }

            // Text columns are bold only in the all-orders view and only for rows that match
            // m_List. A new Font is created on every formatting call.
            if (ShowAllOrders)
            {
                if (((AwnSendContainer)m_ArrayList[e.RowIndex]).MatchingOrder)
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
                else
                    e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Regular);
            }
            else
                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Regular);

            // The state and vehicle branches return before this point, so they never set
            // FormattingApplied.
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Translates the clicked column name into a collection sort key. The vehicle column, or
        /// any unknown one, keeps the current key, yet still triggers a Refresh.
        /// </summary>
        private void MDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int column = e.ColumnIndex;
            AwnCollectionSortKey sortKey;

            if (m_DataGridView.Columns[column].Name == COL_STATE)
                sortKey = AwnCollectionSortKey.State; // Column is State
            else
            if (m_DataGridView.Columns[column].Name == COL_PLATE)
                sortKey = AwnCollectionSortKey.LicensePlate; // Column is license plate
            else
            if (m_DataGridView.Columns[column].Name == COL_ORDER)
                sortKey = AwnCollectionSortKey.Order; // Column is order
            else
            if (m_DataGridView.Columns[column].Name == COL_ORDER_TXT)
                sortKey = AwnCollectionSortKey.OrderTxt; // Column is order txt
            else
            if (m_DataGridView.Columns[column].Name == COL_POS)
                sortKey = AwnCollectionSortKey.Pos; // Column is position
            else
                sortKey = m_List.SortKey; // Same sorting key

            m_List.SortKey = sortKey;
            Refresh();
        }


        /// <summary>
        /// Returns true when any vehicle entry has the same license plate, or else the same order
        /// reference, as the item. For example, an entry with a different plate but the same order
        /// still returns true from the second loop. An empty vehicle list gives false.
        /// </summary>
        private bool checkOrder(IAwnSend item)
        {
            string order = item.Reference.Order;

            object syncRoot = m_VehicleList.SyncRoot;

            lock (syncRoot)
            {

                foreach (var element in m_VehicleList)
                {
                    if (element.Reference.LicensePlate == item.Reference.LicensePlate)
                        return true;
                }

                foreach (var element in m_VehicleList)
                {
                    if (element.Reference.Order == order)
                        return true;
                }


                return false;
            }
        }


        /// <summary>
        /// Does nothing before a grid is attached. Once the grid exists, columns added later by
        /// InitDataGridView are not affected by this call.
        /// </summary>
        private void SetVehicleColumn(bool visible)
        {
            if (m_DataGridView == null)
                return;

            if (m_DataGridView.Columns.Contains(COL_VEHICLE) && !visible)
                m_DataGridView.Columns.Remove(COL_VEHICLE);

            if (!m_DataGridView.Columns.Contains(COL_VEHICLE) && visible)
            {
                DataGridViewImageColumn col0 = new DataGridViewImageColumn
                {
                    HeaderText = "", Name = COL_VEHICLE,
                    Width = 20, ReadOnly = true, DefaultCellStyle = { NullValue = null }
                };

                // Inserted at index 0 so the car icon is the leftmost column. Its cells get their
                // bitmap only from CellFormatting.
                m_DataGridView.Columns.Insert(0, col0);
            }

            m_DataGridView.AutoResizeColumns();
        }


        #endregion


    }
}
