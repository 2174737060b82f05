using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// The name under which the programs' dialogs derive from <see cref="DefaultDialog"/>.
    /// </summary>
    public class DefaultDialogForm : DefaultDialog
    {
    }

    /// <summary>
    /// The name under which the programs' dialogs derive from <see cref="DefaultButtonDialog"/>.
    /// </summary>
    public class DefaultDialogButtonForm : DefaultButtonDialog
    {
    }
}
