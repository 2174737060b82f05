/*
 * Wraps the standard save-file dialog so that it starts in the folder of the last confirmed file.
 * When no last path is stored, it uses a configured folder under the program path instead. Title,
 * file name, filter and the initial directory pass straight through to the inner dialog. After OK,
 * the folder of the chosen file becomes the LastPath setting, which the open-file and folder
 * dialogs also start from.
 */
using System.Windows.Forms;
using Tirescan.Gui.Properties;
using LANNELIO;

namespace Tirescan.Gui
{
    public class TsSaveFileDialog : IDisposable
    {
        private bool isDisposed;
        private SaveFileDialog fileDialog = new();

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
        #endregion

        #region Ctor
        public TsSaveFileDialog()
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
            return ShowDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window? owner)
        {
            var result = fileDialog.ShowDialog(owner);

            if (result == DialogResult.OK)
            {
                // Only OK updates LastPath, and it stores the folder of the chosen file, not the
                // file itself.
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
            }
        }
        #endregion
    }
}
