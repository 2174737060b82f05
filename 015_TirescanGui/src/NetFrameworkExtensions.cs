// Members of newer WinForms that net48 lacks (see BUILD.md): C# 14 extension blocks, so that
// the callers stay as they are.
namespace System.Windows.Forms
{
    public static class FolderBrowserDialogExtensions
    {
        extension(FolderBrowserDialog dialog)
        {
            /// <summary>net48 opens the dialog at SelectedPath.</summary>
            public string InitialDirectory
            {
                get => dialog.SelectedPath;
                set => dialog.SelectedPath = value;
            }

            /// <summary>net48 always shows the description above the folder tree, never as the title.</summary>
            public bool UseDescriptionForTitle
            {
                get => false;
                set { }
            }
        }
    }
}
