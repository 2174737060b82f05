using AWinLib.Controls.WinForms;

namespace Cyriria.Forms;

/// <summary>
/// Toggle exposed under this namespace with no added behavior.
/// </summary>
public class TsToggle : Toggle
{
    public TsToggle()
    {

    }

}
