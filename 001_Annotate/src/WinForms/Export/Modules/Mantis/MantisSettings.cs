using System.Windows.Forms;
using Annotate.WinForms.Controls.Preferences;

namespace Annotate.WinForms.Export.Modules.Mantis
{
    /// <summary>
    /// Settings control for the Mantis export module.
    /// </summary>
    public partial class MantisSettings : UserControl, ISettingsControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MantisSettings" /> class.
        /// </summary>
        public MantisSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads settings to fill controls with settings values.
        /// </summary>
        public void LoadSettings()
        {
            textBoxBaseUrl.Text = MantisOptions.Load().BaseUrl;
        }

        /// <summary>
        /// Saves the current settings.
        /// </summary>
        public void Save()
        {
            // Load the stored options first so that only BaseUrl changes here and every other
            // stored option is written back with its existing value.
            MantisOptions options = MantisOptions.Load();
            options.BaseUrl = textBoxBaseUrl.Text;
            options.Save();
        }
    }
}
