/*
 * Lists the post-processing files supplied by a PostProcessingFileManager in a grid, filtered by
 * the text box, and lets the user open or delete an entry or open the containing directory.
 * UpdateList rebuilds the list when the dialog loads, when the filter text changes, and when the
 * manager raises FilesChanged; that last path starts on a worker thread and is marshalled back to
 * the UI thread. After each rebinding, OnDataBindingComplete marks the manager's current file with
 * a check and hides its buttons. Opening a file closes the dialog with OK, while finishing the
 * current project and switching files go on in a background task.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    internal partial class PostProcessingListDlg : DefaultDialogForm
    {
        /// <summary>
        /// Until OnLoad has run its first UpdateList, SelectedFile reads and writes _selectedFile
        /// instead of the grid selection.
        /// </summary>
        private bool isInitialized = false;
        private FileInfo _selectedFile = null;
        /// <summary>
        /// Replaced by the manager given to the public constructor.
        /// </summary>
        private PostProcessingFileManager postProcessingManager = new PostProcessingFileManager();
        /// <summary>
        /// Held for the whole rebuild in UpdateList.
        /// </summary>
        private readonly object lock_UpdateList = new object();       

        /// <summary>
        /// Shared setup for the public constructor: localizes the button captions and binds the
        /// grid through bindingSource, using only the designer's columns.
        /// </summary>
        private PostProcessingListDlg()
        {
            InitializeComponent();

            colOpen.Text = Strings.Open;
            colDelete.Text = Strings.Delete;
            gridList.AutoGenerateColumns = false;
            // Typed before the grid binds it: Mono's grid finds its columns' properties (Name, LastWriteTime) only then.
            bindingSource.DataSource = typeof(FileInfo);
            gridList.DataSource = bindingSource;
            gridList.DataBindingComplete += OnDataBindingComplete;
        }

        /// <summary>
        /// Subscribes to FilesChanged; Dispose removes the handler again.
        /// </summary>
        public PostProcessingListDlg(PostProcessingFileManager postProcessingManager) : this()
        {
            this.postProcessingManager = postProcessingManager ?? throw new ArgumentNullException(nameof(postProcessingManager));
            this.postProcessingManager.FilesChanged += OnPostProcessingManager_FilesChanged;
        }

        /// <summary>
        /// Fills the grid before SelectedFile switches to the grid selection, then selects the
        /// manager's current file if there is one.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateList();

            isInitialized = true;
            if (postProcessingManager.CurrentFile != null)
            {
                SelectedFile = postProcessingManager.CurrentFile;
            }
        }

        /// <summary>
        /// Focusing the filter with its text selected lets the user type a search straight away.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            txtFilter.Focus();
            txtFilter.SelectAll();
        }

        /// <summary>
        /// After initialization this is the first selected row's bound file, or null when nothing
        /// is selected; setting null leaves the selection unchanged.
        /// </summary>
        public FileInfo SelectedFile
        {
            get
            {
                if (isInitialized)
                {
                    if (gridList.SelectedRows.Count > 0)
                    {
                        return gridList.SelectedRows[0].DataBoundItem as FileInfo;
                    }
                    return null;
                }
                else
                {
                    return _selectedFile;
                }
            }
            set
            {
                if (isInitialized)
                {
                    SelectEntry(value);
                }
                else
                {
                    _selectedFile = value;
                }
            }
        }

        /// <summary>
        /// On FileInfo, == compares references, so a row is marked only if it is bound to the very
        /// object CurrentFile returns. Its Open and Delete buttons are hidden through
        /// SetGridButtonDisabled, which also blocks clicks on them.
        /// </summary>
        private void OnDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            var currentFile = postProcessingManager.CurrentFile;

            foreach (DataGridViewRow row in gridList.Rows)
            {
                if (row.DataBoundItem is FileInfo file && currentFile == file)
                {
                    row.Cells[Active.Index].Value = "✓";
                    SetGridButtonDisabled(row.Index, colOpen.Index, true);
                    SetGridButtonDisabled(row.Index, colDelete.Index, true);
                }
            }
        }

        /// <summary>
        /// Runs UpdateList on the thread pool, and from there UpdateList re-invokes itself on the
        /// UI thread; the caller returns at the await instead of waiting for the rebuild.
        /// </summary>
        private async void UpdateListAsync()
        {            
            await Task.Run(UpdateList);
        }

        private void UpdateList()
        {
            try
            {
                // Re-entering through Invoke makes the rest run on the UI thread, and the calling
                // thread waits until it completes.
                if (InvokeRequired)
                {
                    Invoke(new Action(UpdateList));
                    return;
                }

                lock (lock_UpdateList)
                {
                    // Remembered before rebinding so the same entry can be selected again
                    // afterwards.
                    FileInfo selectedFile = SelectedFile;

                    FileInfo[] files = postProcessingManager.GetAllFiles();
                    string filter = txtFilter.Text;

                    if (!string.IsNullOrEmpty(filter))
                    {
                        // Keeps names that contain the filter, ignoring case under the current
                        // culture; for example, the filter "abc" keeps Car_ABC.xml. An empty
                        // filter keeps every file.
                        files = files.Where(file => file.Name != null && file.Name.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) > -1).ToArray();
                    }

                    // Binding and selection touch controls, so they are marshalled to the UI
                    // thread.
                    Invoke(new Action(() =>
                    {
                        bindingSource.DataSource = files;

                        // set visibility of the label
                        lblNoElement.Visible = files == null || files.Length == 0;

                        // refresh binding
                        bindingSource.ResetBindings(false);

                        // The comparison is by reference. SelectEntry then finds the row by file
                        // name, and a null selection leaves the grid as it is.
                        if (selectedFile != SelectedFile)
                        {
                            // only select file if is not already selected
                            SelectedFile = selectedFile;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Only the file name goes to the manager. The grid is not changed here; it is rebuilt if
        /// the manager raises FilesChanged.
        /// </summary>
        private void DeleteFile(DataGridViewRow row)
        {
            if (row != null)
            {
                if (row.DataBoundItem is FileInfo file)
                {
                    postProcessingManager.DeleteFileFromPostProcessDir(file.Name);              
                }
            }
        }

        private void OpenFileAndCloseForm(DataGridViewRow row)
        {
            if (row != null)
            {
                object data = row.DataBoundItem;
                if (data is FileInfo file)
                {
                    // Opening the file that is already current does nothing and leaves the dialog
                    // open.
                    if (file == GuiController.Instance.GetCurrentPostProcessingFile())
                    {
                        return;
                    }

                    bool finishProject = true;

                    // With unsaved work, Yes finishes the project first, No switches without
                    // finishing, and Cancel leaves the dialog open with nothing changed.
                    if (!GuiController.Instance.IsProjectFinishedOrUntouched)
                    {
                        var result = GuiController.ShowMessageBox(Strings.CompleteCurrentProjectQ, Strings.SaveUnsavedProjectTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            finishProject = true;
                        }
                        else if (result == DialogResult.No)
                        {
                            finishProject = false;
                        }
                        else
                        {
                            // cancel
                            return;
                        }
                    }

                    // The task is not awaited, so the dialog closes at once while finishing and
                    // switching run in the background. Errors there are reported through
                    // FormMessageHandler and are not thrown to the caller.
                    Task.Run(async () =>
                    {
                        try
                        {
                            // A failed commit stops here, so the current post-processing file is
                            // not switched.
                            if (finishProject)
                            {
                                // commit project without closing show result
                                var commitSucceed = await GuiController.Instance.FinishProject();

                                if (!commitSucceed)
                                {
                                    // return on failed commit project
                                    return;
                                }
                            }

                            // set current postprocessing file in guicontroller
                            await GuiController.Instance.SetCurrentPostProcessingFile(file);
                        }
                        catch (Exception ex)
                        {
                            FormMessageHandler.HandleError(ex);
                        }
                    });

                    // Setting DialogResult on a modal dialog closes it.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Select Grid Entry with the provider data file
        /// </summary>
        /// <param name="file">if parameter is null, the selection stays unchanged</param>
        private void SelectEntry(FileInfo file)
        {
            // Rows are matched by the text of the name cell. The first match is selected and
            // scrolled to the top of the view.
            if (file != null)
            {
                foreach (DataGridViewRow row in gridList.Rows)
                {
                    string fileName = row.Cells[colProjectFile.Name].Value as string;
                    if (fileName == file.Name)
                    {
                        row.Selected = true;
                        gridList.FirstDisplayedScrollingRowIndex = row.Index;                      
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Row index -1 is the header row. Delete asks for confirmation and shows the name without
        /// its extension.
        /// </summary>
        private void gridList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex == colDelete.Index)
                    {
                        // delete file only of it is not disabled
                        if (!IsGridButtonDisabled(e.RowIndex, colDelete.Index))
                        {
                            var name = Path.GetFileNameWithoutExtension((gridList.Rows[e.RowIndex]?.DataBoundItem as FileInfo)?.Name);

                            if (FormMessageHandler.ShowMessageBox(string.Format(Strings.ReallyDelete_X_Question, name), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                            {
                                DeleteFile(gridList.Rows[e.RowIndex]);
                            }
                        }
                    }
                    else if (e.ColumnIndex == colOpen.Index)
                    {
                        // The row's Delete cell is checked here; OnDataBindingComplete hides Open
                        // and Delete together for the current file.
                        if (!IsGridButtonDisabled(e.RowIndex, colDelete.Index))
                        {
                            OpenFileAndCloseForm(gridList.Rows[e.RowIndex]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Hides the button by giving its content a left padding of the cell width plus 1000
        /// pixels, which pushes it past the cell edge; a 75-pixel cell, for example, gets a padding
        /// of 1075. The style is copied, so other cells keep their own.
        /// </summary>
        void SetGridButtonDisabled(int rowIndex, int columnIndex, bool disable)
        {
            if (gridList.Rows[rowIndex].Cells[columnIndex] is DataGridViewButtonCell buttonCell)
            {
                buttonCell.Style = new DataGridViewCellStyle(buttonCell.Style)
                {
                    Padding = new Padding(buttonCell.Size.Width + 1000, 0, 0, 0)
                };
            }
        }

        /// <summary>
        /// Reads back the marker that SetGridButtonDisabled sets: any left padding above 100 counts
        /// as disabled, so 1075 does and the default 0 does not. Cells that are not buttons are
        /// never disabled.
        /// </summary>
        bool IsGridButtonDisabled(int rowIndex, int columnIndex)
        {
            if (gridList.Rows[rowIndex].Cells[columnIndex] is DataGridViewButtonCell buttonCell)
            {
                return buttonCell.Style.Padding.Left > 100;
            }
            return false;
        }

        /// <summary>
        /// Button columns are excluded so that a double click on Open or Delete does not also open
        /// the file through this handler.
        /// </summary>
        private void gridList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && e.ColumnIndex != colOpen.Index && e.ColumnIndex != colDelete.Index)
                {
                    OpenFileAndCloseForm(gridList.Rows[e.RowIndex]);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Rebuilds the list on the UI thread after every change to the filter text.
        /// </summary>
        private void txtFilter_TextChanged(object sender, EventArgs e)
        {
            UpdateList();
        }

        /// <summary>
        /// Failures to open the manager's post-processing folder go to FormMessageHandler.
        /// </summary>
        private void tbtnOpenDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.OpenDirectory(postProcessingManager.PostProcessingPath, true);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void OnPostProcessingManager_FilesChanged(object sender, EventArgs e)
        {
            UpdateListAsync();
        }

        /// <summary>
        /// The handler is removed first so that later FilesChanged events no longer reach this
        /// disposed dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (postProcessingManager != null)
            {
                postProcessingManager.FilesChanged -= OnPostProcessingManager_FilesChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
