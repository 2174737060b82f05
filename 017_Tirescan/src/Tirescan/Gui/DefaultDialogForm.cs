using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// The name under which the programs' dialogs derive from <see cref="DefaultDialog"/>.
    /// </summary>
    public class DefaultDialogForm : DefaultDialog
    {
        /// <summary>
        /// Set by dialogs that keep their own layout when the program runs in touch mode.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IgnoreTouchMode { get; set; }
    }

    /// <summary>
    /// The name under which the programs' dialogs derive from <see cref="DefaultButtonDialog"/>.
    /// </summary>
    public class DefaultDialogButtonForm : DefaultButtonDialog
    {
    }
}
