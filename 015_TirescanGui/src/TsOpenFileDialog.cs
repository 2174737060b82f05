/*
 * Wraps the standard open-file dialog so that it starts in the folder of the last confirmed file.
 * When no last path is stored, it uses a configured folder under the program path instead. Title,
 * filter, file names, multiselect and the initial directory pass straight through to the inner
 * dialog. After OK, the folder of the chosen file is written to the LastPath setting that the
 * other dialog wrappers also read.
 */
using System.Windows.Forms;
using Tirescan.Gui.Properties;
using LANNELIO;

namespace Tirescan.Gui
{
    public class TsOpenFileDialog : IDisposable
    {
        private bool isDisposed;
        private OpenFileDialog fileDialog = new();

        #region Public properties
        public string Title
        {
            get => fileDialog.Title;
            set => fileDialog.Title = value;
        }

        public string FileName
        {
            get => fileDialog.FileName;
            set => fileDialog.FileName = value;
        }

        public string[] FileNames => fileDialog.FileNames;

        public string Filter
        {
            get => fileDialog.Filter;
            set => fileDialog.Filter = value;
        }

        public int FilterIndex
        {
            get => fileDialog.FilterIndex;
            set => fileDialog.FilterIndex = value;
        }

        public string InitialDirectory
        {
            get => fileDialog.InitialDirectory;
            set => fileDialog.InitialDirectory = value;
        }

        public bool Multiselect
        {
            get => fileDialog.Multiselect;
            set => fileDialog.Multiselect = value;
        }
        #endregion

        #region Ctor
        public TsOpenFileDialog()
        {
            // The program-path folder is used only when no last path is stored and that folder
            // exists; in every other case LastPath is used, even when it is empty.
            if (string.IsNullOrEmpty(Settings.Default.LastPath)
                && Directory.Exists($"{ApplicationPaths.GetProgramPath()}\\{Settings.Default.InitialPath}"))
            {
                InitialDirectory = $"{ApplicationPaths.GetProgramPath()}\\{Settings.Default.InitialPath}";
            }
            else
            {
                InitialDirectory = Settings.Default.LastPath;
            }
        }
        #endregion

        #region Public methods
        public DialogResult ShowDialog()
        {
            // Shows the dialog without an owner window.
            return ShowDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window? owner)
        {
            var result = fileDialog.ShowDialog(owner);

            if (result == DialogResult.OK)
            {
                // The folder of FileName is stored rather than the file, so the next dialog opens
                // in that folder; with several files selected, FileName is the first file.
                Settings.Default.LastPath = Path.GetDirectoryName(fileDialog.FileName);
            }
            return result;
        }

        public void Dispose()
        {
            // The flag makes any further Dispose call do nothing.
            if (!isDisposed)
            {
                isDisposed = true;
                fileDialog.Dispose();
                fileDialog = null;
            }
        }
        #endregion
    }
}
