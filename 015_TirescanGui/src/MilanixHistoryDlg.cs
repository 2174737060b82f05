using LANNELIO;
using Tirescan.Gui.Properties;

using CyneRa.AwnClient;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

using Tirescan.Milanix;
using Tirescan.Data;
using Tirescan.Forms;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Tirescan.Gui
{
    /// <summary>
    /// History dialog - shows all received results from milanix server
    /// </summary>
    public partial class MilanixHistoryDlg : DefaultDialogForm
    {
        private volatile bool queryRunning;

        /// <summary>
        /// Constructs a new history dialog
        /// </summary>
        public MilanixHistoryDlg()
        {
            InitializeComponent();

            // init GUI...
            splitContainer.Panel2Collapsed = true;
            progressFiles.Dock = DockStyle.Fill;

            // Item order matters: Load selects index 1 as the default, and StartQuery compares the
            // selected item against these strings, with anything unmatched meaning "all".
            cboTime.Items.Add( AsaStrings.AsaDateTimeToDay );
            cboTime.Items.Add( AsaStrings.AsaDateTimeLastWeek );
            cboTime.Items.Add( AsaStrings.AsaDateTimeLastMonth );
            cboTime.Items.Add( AsaStrings.AsaDateTimeAll );

            this.awnHistoryDisplayAdapter21.ColumnHeaderDateTime = AsaStrings.ColumnDate;
            this.awnHistoryDisplayAdapter21.ColumnHeaderResult = AsaStrings.ColumnResult;
            this.awnHistoryDisplayAdapter21.ColumnHeaderService = AsaStrings.ColumnService;
            this.awnHistoryDisplayAdapter21.ColumnHeaderVehicle = AsaStrings.ColumnVehicle;

            // Binding the adapter to the grid makes grid row i correspond to ResultList[i], which
            // SelectedEntry and UpdateFilesAsync rely on.
            this.awnHistoryDisplayAdapter21.Display = this.gridHistory;
        }



        /// <summary>
        /// Gets or sets the given string to filter the selected order according license plate
        /// </summary>
        private string FilterLicensePlate
        {
            get { return this.txtFilterLicensePlate.Text; }
            set { this.txtFilterLicensePlate.Text = value; }
        }



        /// <summary>
        /// Gets the selected entry
        /// </summary>
        protected IAwnSend SelectedEntry
        {
            get
            {
                // find row at current cell...
                IAwnSend selectedEntry = null;

                if( this.gridHistory.CurrentCell != null )
                {
                    var rowIdx = this.gridHistory.CurrentCell.RowIndex;

                    // The grid may briefly hold more rows than ResultList while a query refills
                    // the list; out-of-range rows yield null instead of throwing.
                    if( ( rowIdx >= 0 )
                        &&
                        ( rowIdx < this.awnHistoryClient1.ResultList.Count ) )
                    {
                        selectedEntry = this.awnHistoryClient1.ResultList[rowIdx];
                    }
                }

                return selectedEntry;
            }
        }



        /// <summary>
        /// Update GUI elements
        /// </summary>
        protected override void UpdateGui()
        {
            base.UpdateGui();

            var isQuery = queryRunning;
            btnStop.Visible = isQuery;
            this.btnFilter.Visible = !isQuery;

            this.cboTime.Enabled = !isQuery;
            this.txtFilterLicensePlate.Enabled = !isQuery;
        }



        /// <summary>
        /// Prepares the history client and selects the default time range
        /// </summary>
        private void MilanixHistoryDlg_Load( object sender, EventArgs e )
        {
            try
            {
                MilanixApi.PrepareHistoryClient( this.awnHistoryClient1 );
                // Activating the client connects it; the query itself is started by setting
                // cboTime below, since that fires cboTime_SelectedIndexChanged.
                this.awnHistoryClient1.Active = true; // auto query after first connect

                // set to last week...
                this.cboTime.SelectedIndex = 1;
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp, "milanix" );
            }
        }



        /// <summary>
        /// Client should be closed if the form closes...
        /// </summary>
        private void HistoryForm_FormClosed( object sender, FormClosedEventArgs e )
        {
            // Deactivating the client on close stops it from raising events into a closed form.
            this.awnHistoryClient1.Active = false;
        }



        /// <summary>
        /// Update displayed vehicle files
        /// </summary>
        private async void UpdateFilesAsync()
        {
            try
            {
                this.listOrderFiles.Items.Clear();

                // find row at current cell...
                if( this.gridHistory.CurrentCell != null )
                {
                    var rowIdx = this.gridHistory.CurrentCell.RowIndex;

                    // Only a negative index or an empty list is checked here, so a row index
                    // beyond ResultList.Count is not caught by this test.
                    if( ( rowIdx < 0 )
                        ||
                        ( this.awnHistoryClient1.ResultList.Count == 0 ) )
                    {
                        return;
                    }

                    var vehiclePackage = this.awnHistoryClient1.ResultList[rowIdx];

                    if( vehiclePackage == null )
                    {
                        return;
                    }

                    // The grid is disabled while files load so the selection cannot change under
                    // the pending await; finally re-enables it even on error or early return.
                    this.progressFiles.Visible = true;
                    this.gridHistory.Enabled = false;

                    // Awaiting resumes on the UI thread, so the list view can be filled directly
                    // afterwards.
                    var files = await GuiController.Instance.GetAsaVehicleFilesAsync( vehiclePackage );

                    foreach( var fileInfo in files )
                    {
                        var lvi = new ListViewItem( fileInfo.Description ) { Tag = fileInfo, ImageIndex = 0 };
                        this.listOrderFiles.Items.Add( lvi );
                    }

                    if( this.listOrderFiles.Items.Count > 0 )
                    {
                        // Selecting the first file raises SelectedIndexChanged, which enables the
                        // file toolbar.
                        this.listOrderFiles.Items[0].Selected = true;
                    }
                }
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp, "milanix" );
            }
            finally
            {
                this.progressFiles.Visible = false;
                this.gridHistory.Enabled = true;
            }
        }



        /// <summary>
        /// Start new query of history client
        /// </summary>
        async private void StartQuery()
        {
            // only one thread can perform a query...
            if( InvokeRequired )
            {
                // Marshals to the UI thread because the method touches controls and queryRunning;
                // the caller returns immediately without waiting for the query to start.
                Invoke( new MethodInvoker( StartQuery ) );
                return;
            }


            // check if already running
            if( this.queryRunning )
            {
                StopQuery();

                // wait for stop...
                var waitTask = Task.Run( async () => { var sw = Stopwatch.StartNew(); while( this.queryRunning && sw.ElapsedMilliseconds < 6000 ) { await Task.Delay( 10 ); } } );
                // After 6 seconds the method carries on even if the previous query never reported
                // its end, so a new query can be issued while the old one is still marked running.
                await Task.WhenAny( waitTask, Task.Delay( 6000 ) );
            }


            // Set before the client raises QueryRunningEvent so the Stop button and the disabled
            // filters appear at once, not only after the server reacts.
            this.queryRunning = true;
            UpdateGui();


            // start new query
            var filterLicensePlate = "*";

            if( !string.IsNullOrEmpty( this.FilterLicensePlate ) )
            {
                filterLicensePlate = this.FilterLicensePlate;
            }

            this.listOrderFiles.Items.Clear();

            AwnDateTime dt;

            // Today means from midnight of the current day; last week and last month count back
            // from midnight too, e.g. on the 15th, last month starts at midnight on the 15th of
            // the previous month.
            if( AsaStrings.AsaDateTimeToDay.Equals( this.cboTime.SelectedItem ) )
            {
                dt = new AwnDateTime( DateTime.Today );
            }
            else
            {
                if( AsaStrings.AsaDateTimeLastWeek.Equals( this.cboTime.SelectedItem ) )
                {
                    dt = new AwnDateTime( DateTime.Today.AddDays( -7 ) );
                }
                else
                {
                    if( AsaStrings.AsaDateTimeLastMonth.Equals( this.cboTime.SelectedItem ) )
                    {
                        dt = new AwnDateTime( DateTime.Today.AddMonths( -1 ) );
                    }
                    else
                    {
                        // Any selection other than the three named periods, including none,
                        // queries from the minimum date, i.e. the whole history.
                        dt = new AwnDateTime( AwnDateTimeType.MinValue );
                    }
                }
            }

            // With DeleteOnQuery the result list is cleared by each query, so grid rows and
            // ResultList indices always belong to the same query.
            this.awnHistoryClient1.DeleteOnQuery = true;

            // An empty string is passed as the first filter; the plate filter falls back to "*"
            // when the text box is empty, so an empty box lists every vehicle.
            this.awnHistoryClient1.QueryResult( string.Empty, filterLicensePlate, dt );
        }



        /// <summary>
        /// Stop current query of history client
        /// </summary>
        private void StopQuery()
        {
            this.awnHistoryClient1.AbortQuery();
        }



        #region AwnHistoryClient events

        /// <summary>
        /// Connected to the server - enable GUI controls
        /// </summary>
        private void awnHistoryClient1_ConnectEvent( object sender, EventArgs e )
        {
            // The whole content panel follows the connection state, so the grid and file list are
            // unusable while disconnected.
            this.panelContent.Enabled = true;
        }



        /// <summary>
        /// Disconnected from server - disable GUI controls
        /// </summary>
        private void awnHistoryClient1_DisconnectEvent( object sender, EventArgs e )
        {
            this.panelContent.Enabled = false;
        }



        /// <summary>
        /// The query of the history client is running - disable GUI controls
        /// </summary>
        private void awnHistoryClient1_QueryRunningEvent( object sender, AwnClientQueryEventArgs e )
        {
            // The client also reports running queries it started itself, e.g. the automatic query
            // after connecting, so the GUI is locked for those as well.
            this.queryRunning = true;
            UpdateGui();
        }



        /// <summary>
        /// The query of the history client has ended - enable GUI controls
        /// </summary>
        private void awnHistoryClient1_QueryEndedEvent( object sender, AwnClientQueryEventArgs e )
        {
            // Clearing this flag is what ends the wait loop in StartQuery.
            this.queryRunning = false;
            UpdateGui();
        }

        #endregion


        #region GUI events

        /// <summary>
        /// Query history -> stop query
        /// </summary>
        private void btnStop_Click( object sender, EventArgs e )
        {
            try
            {
                StopQuery();
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp, "milanix" );
            }
        }



        /// <summary>
        /// Start a new query with the current filter of the license plate
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void btnFilter_Click( object sender, EventArgs e )
        {
            StartQuery();
        }



        /// <summary>
        /// Grid view cell clicked - nothing to do here
        /// </summary>
        private void gridHistory_CellContentClick( object sender, DataGridViewCellEventArgs e )
        {
        }



        /// <summary>
        /// View selection changed - nothing to do here
        /// </summary>
        private void gridHistory_SelectionChanged( object sender, EventArgs e )
        {
        }



        /// <summary>
        /// Handling file list double click. Revert by calling <see cref="btnShow.PerformClick"/>.
        /// </summary>
        private void ListOrderFiles_DoubleClick( object sender, EventArgs e )
        {
            this.btnShow.PerformClick();
        }



        /// <summary>
        /// Handling file list show button. Opens the selected file in an external program.
        /// </summary>
        private void btnShow_Click( object sender, EventArgs e )
        {
            try
            {
                if( this.listOrderFiles.SelectedItems.Count > 0 )
                {
                    var fileInfo = this.listOrderFiles.SelectedItems[0].Tag as AsaVehSendFile;

                    if( fileInfo != null &&
                        !string.IsNullOrEmpty( fileInfo.Filepath ) )
                    {
                        // copy file to temp dir with alternative file name and file type extension
                        var tempFile = ApplicationPaths.GetTempPath( true ) +
                                                            Path.GetFileNameWithoutExtension( fileInfo.Filepath );
                        string exeFile;
                        string exeParams = "";

                        tempFile += AsaVehSendFile.GetFileExtension( fileInfo.FileType );

                        switch( fileInfo.FileType )
                        {
                            case EAsaFileType.PrintoutPdf:
                                // With UseShellExecute the PDF opens in whatever program the
                                // system associates with the extension.
                                exeFile = tempFile;     // pdf is associated with acrobat reader, so execute it directly
                                break;
                            default:
                                // all other files are shown in notepad
                                exeFile = "notepad.exe";
                                exeParams = tempFile;
                                break;
                        }

                        if( !string.IsNullOrEmpty( exeFile ) )
                        {
                            // copy!
                            File.Copy( fileInfo.Filepath, tempFile, true );

                            // open with intern/extern program
                            Process.Start( new ProcessStartInfo( exeFile, exeParams ) { UseShellExecute = true } );
                        }
                    }
                }
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp );
            }
        }



        /// <summary>
        /// Show save dialog and save displayed file on disk
        /// </summary>
        private void btnSave_Click( object sender, EventArgs e )
        {
            try
            {
                if( this.listOrderFiles.SelectedItems.Count > 0 )
                {
                    var fileInfo = this.listOrderFiles.SelectedItems[0].Tag as AsaVehSendFile;

                    if( fileInfo != null &&
                        !string.IsNullOrEmpty( fileInfo.Filepath ) )
                    {
                        // save file with dialog...
                        using( var dlg = new SaveFileDialog() )
                        {
                            var ext = AsaVehSendFile.GetFileExtension( fileInfo.FileType );

                            // The filter uses the extension as both label and pattern, giving the
                            // dialog a single file type.
                            dlg.Filter = ext + "|" + ext;

                            if( fileInfo.Reference != null )
                            {
                                // The order reference is offered as the default file name; without
                                // it the dialog starts empty.
                                dlg.FileName = fileInfo.Reference;
                            }

                            if( dlg.ShowDialog( this ) == DialogResult.OK )
                            {
                                // copy!
                                File.Copy( fileInfo.Filepath, dlg.FileName, true );
                            }
                        }
                    }
                }
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp );
            }
        }



        /// <summary>
        /// Selection of order files changed - update enabled state of tools
        /// </summary>
        private void listOrderFiles_SelectedIndexChanged( object sender, EventArgs e )
        {
            // The Show and Save buttons act only on a selected file, so the whole file toolbar
            // follows the selection.
            this.toolStripFiles.Enabled = this.listOrderFiles.SelectedItems.Count > 0;
        }



        /// <summary>
        /// Time selection changed - start a new query with filter
        /// </summary>
        private void cboTime_SelectedIndexChanged( object sender, EventArgs e )
        {
            // SelectedIndexChanged fires again when the same index is set in code; lastIndex
            // suppresses a second query for an unchanged period. It starts at -1 so the first
            // selection in Load always queries.
            if( cboTime.SelectedIndex != this.lastIndex )
            {
                this.lastIndex = cboTime.SelectedIndex;
                StartQuery();
            }
        }


        /// <summary>
        /// Open active order: a PDF file in the program associated by the operating system,
        /// any other file in notepad. File is copied to temp directory of Tirescan.
        /// </summary>
        private void mbtnOpen_Click( object sender, EventArgs e )
        {
            try
            {
                var entry = this.SelectedEntry;

                var fileInfo = ExtractFileInfo( entry );

                if( fileInfo != null )
                {
                    // copy file to temp dir with alternative file name and file type extension
                    var tempFile = ApplicationPaths.GetTempPath( true ) +
                                                        Path.GetFileNameWithoutExtension( fileInfo.Filepath ) +
                                                        fileInfo.GetFileExtension();
                    string exeFile;
                    string exeParams = "";

                    switch( fileInfo.FileType )
                    {
                        case EAsaFileType.PrintoutPdf:
                            exeFile = tempFile;     // pdf is associated with acrobat reader, so execute it directly
                            break;
                        default:
                            // all other files are shown in notepad
                            exeFile = "notepad.exe";
                            exeParams = tempFile;
                            break;
                    }

                    if( !string.IsNullOrEmpty( exeFile ) )
                    {
                        // copy!
                        File.Copy( fileInfo.Filepath, tempFile, true );

                        // open with intern/extern program
                        Process.Start( new ProcessStartInfo( exeFile, exeParams ) { UseShellExecute = true } );
                    }
                }
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp );
            }
        }

        /// <summary>
        /// Creates infomation about the active order for saving or opening the values as a file from the order
        /// </summary>
        /// <returns>Returns the file informaiton <see cref="AsaVehSendFile"/> of the given entry</returns>
        private AsaVehSendFile ExtractFileInfo( IAwnSend entry )
        {
            AsaVehSendFile fileInfo = null;

            if( entry != null &&
                entry.Header != null )
            {
                var data = entry.Data;
                var reference = entry.Reference;

                // Entries whose header id starts with "AWNTP" are treated as PDF printouts, all
                // others as result XML. A null DId, Data or Reference would throw here and end up
                // in the caller's error handler.
                if( entry.Header.DId.StartsWith( "AWNTP" ) )
                {
                    fileInfo = new AsaVehSendFile( data.Data, entry.Reference.Reference,
                                                   EAsaFileType.PrintoutPdf,
                                                   reference.Reference, (int)reference.Id );
                }
                else
                {
                    fileInfo = new AsaVehSendFile( data.Data, entry.Reference.Reference,
                                                   EAsaFileType.ResultXml,
                                                   reference.Reference, (int)reference.Id );
                }
            }

            return fileInfo;
        }

        private void mbtnSaveTo_Click( object sender, EventArgs e )
        {
            try
            {
                var entry = this.SelectedEntry;

                if( entry != null )
                {
                    var fileInfo = ExtractFileInfo( entry );

                    if( fileInfo != null &&
                            !string.IsNullOrEmpty( fileInfo.Filepath ) )
                    {
                        // save file with dialog...
                        using( var dlg = new SaveFileDialog() )
                        {
                            var ext = fileInfo.GetFileExtension();

                            dlg.Filter = ext + "|" + ext;

                            if( fileInfo.Reference != null )
                            {
                                dlg.FileName = fileInfo.Reference;
                            }

                            if( dlg.ShowDialog( this ) == DialogResult.OK )
                            {
                                // copy!
                                File.Copy( fileInfo.Filepath, dlg.FileName, true );
                            }
                        }
                    }
                }
            }
            catch( Exception exp )
            {
                GuiController.HandleErrors( exp );
            }
        }



        private void gridHistory_CellDoubleClick( object sender, DataGridViewCellEventArgs e )
        {
            // Header double-clicks have row index -1 and must not open anything.
            if( e.RowIndex > -1 )
            {
                this.mbtnOpen.PerformClick();
            }
        }

        #endregion

        private int lastIndex = -1;
    }
}
