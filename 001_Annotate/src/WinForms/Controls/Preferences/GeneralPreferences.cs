/*
 * General preferences page that moves settings between AnnotateSettings.Default and its controls.
 * LoadSettings fills the check boxes, language list, credentials control and browser path, and
 * Save writes part of them back, updates InputProcessor and persists. Most public properties read
 * straight from the controls, so they show unsaved edits. The minimize check box is three-state
 * and maps to CloseBehavior in both directions.
 */
using System;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms.Util;

namespace Annotate.WinForms.Controls.Preferences
{
	public partial class GeneralPreferences : UserControl, ISettingsControl
	{
		/// <summary>
		/// Rebuilt from the credentials control on each read, so it holds what the user has typed.
		/// </summary>
		public Credentials Credentials
		{
			get { return credentialsControl1.GetCredentials(); }
		}

		public bool LaunchAtStartup
		{
			get { return checkBoxLaunchAtStartup.Checked; }
			private set { checkBoxLaunchAtStartup.Checked = value; }
		}

		/// <summary>
		/// The three check states map one to one: Indeterminate is Unknown, Checked is Minimize,
		/// Unchecked is Close. Any other value, in either direction, throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public CloseBehavior CloseBehavior
		{
			get
			{
				switch (checkBoxMinimize.CheckState)
				{
					case CheckState.Indeterminate:
						return CloseBehavior.Unknown;
					case CheckState.Checked:
						return CloseBehavior.Minimize;
					case CheckState.Unchecked:
						return CloseBehavior.Close;
					default:
						throw new ArgumentOutOfRangeException("checkState");
				}
			}

			set
			{
				switch (value)
				{
					case CloseBehavior.Unknown:
						checkBoxMinimize.CheckState = CheckState.Indeterminate;
						break;
					case CloseBehavior.Close:
						checkBoxMinimize.CheckState = CheckState.Unchecked;
						break;
					case CloseBehavior.Minimize:
						checkBoxMinimize.CheckState = CheckState.Checked;
						break;
					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}
		}

		/// <summary>
		/// A fixed value, not tied to any control.
		/// </summary>
		public bool EnableProxy
		{
			get { return false; }
		}

		public bool ShowSplash
		{
			get { return checkBoxShowSplash.Checked; }
		}

		public GeneralPreferences()
		{
			InitializeComponent();

			checkBoxShowSplash.Visible = true; 

			// Replaces the Indeterminate state set in InitializeComponent with the stored
			// behavior, so the box shows it before LoadSettings runs.
			CloseBehavior = AnnotateSettings.Default.CloseBehavior;
		}

		/// <summary>
		/// A fixed value, not tied to any control.
		/// </summary>
		public bool HonorLocks
		{
			get { return true; }
		}

		public bool ShowHints
		{
			get { return checkBoxShowHints.Checked; }
			set { checkBoxShowHints.Checked = value; }
		}

		private void GeneralPreferences_Load(object sender, EventArgs e)
		{
		}

		public void LoadSettings()
		{
			AnnotateSettings settings = AnnotateSettings.Default;

			Credentials credentials = settings.Credentials;
			credentialsControl1.SetCredentials(credentials);

			checkBoxShowSplash.Checked = settings.ShowSplashScreen;
			CloseBehavior = settings.CloseBehavior;
			checkBoxShowHints.Checked = settings.ShowHints;
			checkBoxEnableSingleClickAnnotations.Checked = settings.EnableSingleClickAnnotations;
			// The selection is found by position: Lang.GetIndex maps the stored culture to an
			// index into Lang.All, so the items must be added before SelectedIndex is set.
			comboBoxLanguages.Items.AddRange(Lang.All);
			comboBoxLanguages.SelectedIndex = Lang.GetIndex(settings.OverrideCulture);
			checkBoxLaunchAtStartup.Checked = settings.LaunchOnStartup;
			cueTextBoxBrowserPath.Text = AnnotateSettings.Default.BrowserPath;
			// Save writes this property, not the text box text; it changes only here and in the
			// file picker.
			BrowserPath = AnnotateSettings.Default.BrowserPath;
		}

		public void Save()
		{
			AnnotateSettings.Default.Credentials = credentialsControl1.GetCredentials();

			// With no language selected, the stored OverrideCulture stays as it was.
			if (comboBoxLanguages.SelectedItem != null)
			{
				var lang = ((Lang) comboBoxLanguages.SelectedItem);
				AnnotateSettings.Default.OverrideCulture = lang.Value;
			}

			AnnotateSettings.Default.ShowHints = checkBoxShowHints.Checked;
			AnnotateSettings.Default.EnableSingleClickAnnotations = checkBoxEnableSingleClickAnnotations.Checked;
			AnnotateSettings.Default.BrowserPath = BrowserPath;

			// Applies the single-click choice to InputProcessor at once, then persists all
			// settings.
			InputProcessor.EnableSingleClickAnnotations = checkBoxEnableSingleClickAnnotations.Checked;
			AnnotateSettings.Default.Save();
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			ApplicationWorkflow.ClearAllRecentDataWithConfirmation();
		}

		private void buttonPickBrowser_Click(object sender, EventArgs e)
		{
			using (var dialog = new OpenFileDialog())
			{
				// The filter takes the form display|pattern and limits the picker to .exe files.
				// Cancelling leaves both the text box and BrowserPath unchanged.
				dialog.Filter = "*.exe|*.exe";

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					var path = dialog.FileName;
					cueTextBoxBrowserPath.Text = path;
					BrowserPath = path;
				}
			}
		}

		public string BrowserPath { get; set; }
	}
}
