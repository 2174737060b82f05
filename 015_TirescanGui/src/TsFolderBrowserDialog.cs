/*
 * Wraps the standard folder browser so that it opens in the last folder the user confirmed. When
 * no last path is stored, it falls back to a configured folder under the program path. Its
 * properties pass straight through to the inner dialog, and a confirmed selection is written back
 * to the LastPath setting.
 */
using System.Windows.Forms;
using Tirescan.Gui.Properties;
using LANNELIO;

namespace Tirescan.Gui
{
    public class TsFolderBrowserDialog : IDisposable
    {
        private bool isDisposed;
        private FolderBrowserDialog fileDialog = new();

        #region Public properties
        public string SelectedPath
        {
            get => fileDialog.SelectedPath;
            set => fileDialog.SelectedPath = value;
        }

        public string InitialDirectory
        {
            get => fileDialog.InitialDirectory;
            set => fileDialog.InitialDirectory = value;
        }

        public string Description
        {
            get => fileDialog.Description;
            set => fileDialog.Description = value;
        }

        public bool UseDescriptionForTitle
        {
            get => fileDialog.UseDescriptionForTitle;
            set => fileDialog.UseDescriptionForTitle = value;
        }
        #endregion        

        #region Ctor
        public TsFolderBrowserDialog()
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
                // Only OK updates LastPath, and it stores the selected folder itself; no Save call
                // is made here.
                Settings.Default.LastPath = fileDialog.SelectedPath;
            }
            return result;
        }

        public void Dispose()
        {
            // The flag makes any further Dispose call do nothing.
            if (!isDisposed)
            {
                isDisposed = true;
                fileDialog?.Dispose();
                fileDialog = null;
            }
        }
        #endregion
    }
}
