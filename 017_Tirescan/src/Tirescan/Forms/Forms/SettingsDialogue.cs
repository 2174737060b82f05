/*
 * Settings dialog whose constructor only builds its designer-defined numeric pixel-size field.
 */
using System.Windows.Forms;
using Tirescan.Forms.Properties;

namespace Tirescan.Forms.Forms;
public partial class SettingsDialogue : System.Windows.Forms.Form
{

    public SettingsDialogue()
    {
        InitializeComponent();
    }
}
