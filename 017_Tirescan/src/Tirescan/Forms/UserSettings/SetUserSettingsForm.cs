/*
 * Settings dialog built from designer controls that keeps the UserSettings value passed to its
 * constructor.
 */
using System.Windows.Forms;
using Tirescan.Forms.Properties;

namespace Tirescan.Forms.UserSettings;

public partial class SetUserSettingsForm : System.Windows.Forms.Form
{
    UserSettings m_settings;

    public SetUserSettingsForm(UserSettings settings)
    {
        InitializeComponent();
        m_settings = settings;
    }

}
