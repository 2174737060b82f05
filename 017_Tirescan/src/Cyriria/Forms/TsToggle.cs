/*
 * Derives from the library Toggle control and adds no behavior of its own.
 */
using AWinLib.Controls.WinForms;

namespace Tirescan.Forms;

public class TsToggle : Toggle
{
    public TsToggle()
    {

    }

}
