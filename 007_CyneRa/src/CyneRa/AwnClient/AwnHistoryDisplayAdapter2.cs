/*
 * Shows a list of IAwnSend entries in a read-only DataGridView. BuildArray wraps each entry of
 * m_List in an AwnSendContainer. InitDataGridView adds four bound text columns and one image
 * column and hooks two grid events. Cell formatting fills only the image column, choosing a bitmap
 * by the row's result code from a set sized to the row height. Clicking a header maps the column's
 * Name to a sort key on m_List and calls Refresh.
 */
using CyneRa.AwnClient;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using CyneRa.AwnCollection;
using CyneRa.AwnClient.Interface;
using System.Runtime.CompilerServices;

namespace CyneRa.AwnClient
{
    /// <summary>
    /// The toolbox icon for this control is looked up through the class's own type.
    /// </summary>
    [ToolboxBitmap(typeof(AwnHistoryDisplayAdapter2))]
    public class AwnHistoryDisplayAdapter2 : AwnDisplayAdapterBase2, IHistoryDisplayAdapter, IAdapterBase
    {
        #region constants
        /// <summary>
        /// These names must equal the Name values given to the columns in InitDataGridView, because
        /// the event handlers find columns by Name.
        /// </summary>
        const string ColumnNameDateTime		= "DateTime";
        const string ColumnNameResultIcon	= "ResultIcon";
        const string ColumnNameResult		= "Result";
        const string ColumnNameService		= "Service";
        const string ColumnNameLicensePlate	= "LicensePlate";
        #endregion

        #region members
        /// <summary>
        /// Field initializers run at construction, so each header caption holds the localized text
        /// from the moment the object is created. The date and time words are joined with a slash.
        /// </summary>
        string m_ColumnHeaderDateTime = AwnStringCollection.GetString(AwnStringId.Html_T_Date) + "/" + AwnStringCollection.GetString( AwnStringId.Html_T_Time );
        #endregion

        #region properties
        /// <summary>
        /// Category and Description group and describe this property in the designer's property
        /// grid.
        /// </summary>
        [Category("Appearance")		                                           ,Description("localised string for date/time header")]
        public string ColumnHeaderDateTime
        {
            // The caption is copied into the column header only when InitDataGridView runs, so a
            // later set does not change a column that already exists.
            [MethodImpl(MethodImplOptions.NoInlining)] get {return m_ColumnHeaderDateTime;}
            [MethodImpl(MethodImplOptions.NoInlining)] set {m_ColumnHeaderDateTime = value;}
        }
        #endregion

        #region properties
        [Category("Appearance")		                                           ,Description("localised string for result header")]
        public string ColumnHeaderResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get {return m_ColumnHeaderResult;}
            [MethodImpl(MethodImplOptions.NoInlining)] set {m_ColumnHeaderResult = value;}
        }
        #endregion

        #region members
        string m_ColumnHeaderResult = AwnStringCollection.GetString(AwnStringId.Html_T_Result);
        #endregion

        #region members
        string m_ColumnHeaderService = AwnStringCollection.GetString(AwnStringId.Html_T_Service);
        #endregion

        #region properties
        [Description("localised string for service header")                    ,Category("Appearance")]
        public string ColumnHeaderService
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get {return m_ColumnHeaderService;}
            [MethodImpl(MethodImplOptions.NoInlining)] set {m_ColumnHeaderService = value;}
        }
        #endregion

        #region properties
        [Description("localised string for vehicle header")                    ,Category("Appearance")]
        public string ColumnHeaderVehicle
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get {return m_ColumnHeaderVehicle;}
            [MethodImpl(MethodImplOptions.NoInlining)] set {m_ColumnHeaderVehicle = value;}
        }
        #endregion

        #region members
        string m_ColumnHeaderVehicle = AwnStringCollection.GetString(AwnStringId.Html_T_Vehicle);
        #endregion

        #region private methods
        [MethodImpl(MethodImplOptions.NoInlining)] protected override void BuildArray()
        {
            // Entries are appended in m_List's enumeration order, and OnCellFormatting reads
            // m_ArrayList by grid row index.
            foreach(IAwnSend mpost in m_List)
            {
                // Each entry is paired with m_DLoc in its container.
                m_ArrayList.Add(new AwnCollection.AwnSendContainer(mpost,m_DLoc));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)] protected override void InitDataGridView()
        {
            DataGridViewTextBoxColumn idCol		= null;
            DataGridViewTextBoxColumn serviceCol	= null;
            DataGridViewTextBoxColumn resultCol	= null;
            DataGridViewTextBoxColumn vehicleCol	= null;
            DataGridViewImageColumn iconCol	= null;

            // The handlers hooked here are the header-click sort and the icon formatting below.
            m_DataGridView.ColumnHeaderMouseClick                    += new DataGridViewCellMouseEventHandler     (OnColumnHeaderMouseClick);
            m_DataGridView.CellFormatting                             += new DataGridViewCellFormattingEventHandler(OnCellFormatting);
            m_DataGridView.AllowUserToAddRows                          = false;

            m_DataGridView.AllowUserToDeleteRows	= false;
            m_DataGridView.AllowUserToOrderColumns	= false;
            m_DataGridView.AllowUserToResizeRows	= false;
            m_DataGridView.ReadOnly                 = true;
            // Only the columns added below are shown. No columns are generated from the bound
            // properties.
            m_DataGridView.AutoGenerateColumns      = false;
            m_DataGridView.RowHeadersVisible        = false;

            // Fill stretches the columns across the grid's width.
            m_DataGridView.AutoSizeColumnsMode    = DataGridViewAutoSizeColumnsMode.Fill;
            m_DataGridView.AutoSizeRowsMode            = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            m_DataGridView.MultiSelect                                 = false;

            m_DataGridView.SelectionMode			= DataGridViewSelectionMode.FullRowSelect;

            idCol		= new DataGridViewTextBoxColumn();
            serviceCol	= new DataGridViewTextBoxColumn();
            resultCol	= new DataGridViewTextBoxColumn();
            vehicleCol	= new DataGridViewTextBoxColumn();

            // Each column's DataPropertyName names the property read from the bound item. Its
            // header caption is copied from the property at this point.
            idCol.HeaderText		= ColumnHeaderDateTime; idCol.DataPropertyName		= "DateTime"; idCol.Name		= "DateTime"; idCol.Width		= 100; idCol.ReadOnly		= true;
            serviceCol.HeaderText	= ColumnHeaderService;  serviceCol.DataPropertyName	= "Service";  serviceCol.Name	= "Service";  serviceCol.Width	= 100; serviceCol.ReadOnly	= true;
            resultCol.HeaderText	= ColumnHeaderResult;   resultCol.DataPropertyName	= "Result";   resultCol.Name	= "Result";   resultCol.Width	= 75;  resultCol.ReadOnly	= true;
            vehicleCol.HeaderText	= ColumnHeaderVehicle;  vehicleCol.DataPropertyName	= "LicensePlate";vehicleCol.Name= "LicensePlate";vehicleCol.Width= 75;  vehicleCol.ReadOnly	= true;
            vehicleCol.SortMode  =  DataGridViewColumnSortMode.Automatic;
            iconCol = new DataGridViewImageColumn();
            // With NullValue set to null, a cell whose value is null is drawn empty rather than
            // with the grid's default placeholder image.
            iconCol.HeaderText = ""; iconCol.Name = ColumnNameResultIcon; iconCol.ReadOnly = true; iconCol.DefaultCellStyle.NullValue = null;

            // The display order is plate, service, date/time, result, result icon. This differs from the order
            // in which the columns were created above.
            m_DataGridView.Columns.Add(vehicleCol);
            m_DataGridView.Columns.Add(serviceCol);
            m_DataGridView.Columns.Add(idCol);
            m_DataGridView.Columns.Add(resultCol);
            m_DataGridView.Columns.Add(iconCol);

            // Refresh runs only after every column exists, and AutoResizeColumns then sizes them
            // to their content.
            Refresh();
            m_DataGridView.AutoResizeColumns();
        }
        [MethodImpl(MethodImplOptions.NoInlining)] void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            int i;
            Bitmap[] resBmap;
            AwnSendContainer pbase;
            int eval;

            i = e.RowIndex;
            // A RowIndex of -1 (the header row), or a row past the end of m_ArrayList, has no
            // container, so formatting is left as it is.
            if(i < 0 || i >= m_ArrayList.Count)
                return;

            // The bitmap array is picked by the current row height. The indexes below select from
            // that array.
            resBmap = GetBitmapsFromHeight(m_DataGridView.Rows[i].Height);
            pbase	= (AwnSendContainer)m_ArrayList[i];

            // Only the icon column gets a computed value. The text columns keep the values bound
            // from their DataPropertyName.
            if(m_DataGridView.Columns[e.ColumnIndex].Name != ColumnNameResultIcon)
                return;

            // For example, a Warning result selects resBmap[5], and an Error result selects
            // resBmap[8].
            switch(pbase.ResultCode)
            {
                case AwnResult.OK: eval = 4;
                    break;
                
                case AwnResult.Error: eval = 8;
                    break;

                case AwnResult.Action: eval = 6;
                    break;

                case AwnResult.Warning: eval = 5;
                    break;

                // Any other result code falls through to -1, which gives no image.
                default: eval = -1;
                    break;
            }

            // A null value is drawn as an empty cell because of the NullValue setting on the icon
            // column.
            e.Value = (eval >= 0 ? resBmap[eval] : null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)] void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int idx;
            AwnCollectionSortKey cskey;

            idx	= e.ColumnIndex;

            // The current key is the starting value, so a click on the icon column, or any column
            // not named below, keeps the present order.
            cskey = m_List.SortKey;
            if(m_DataGridView.Columns[idx].Name == ColumnNameLicensePlate)
                cskey = AwnCollectionSortKey.VehicleLicensePlate;
            else if(m_DataGridView.Columns[idx].Name == ColumnNameService)
                cskey = AwnCollectionSortKey.ServiceId;
            else if(m_DataGridView.Columns[idx].Name == ColumnNameDateTime)
                cskey = AwnCollectionSortKey.DateTimeDescending;
            else if(m_DataGridView.Columns[idx].Name == ColumnNameResult)
                cskey = AwnCollectionSortKey.Result;

            // The key is written back even when it is unchanged, and Refresh runs after it, so the
            // redraw sees the list's current ordering.
            m_List.SortKey	= cskey;
            Refresh();
        }
        #endregion
    }
}
