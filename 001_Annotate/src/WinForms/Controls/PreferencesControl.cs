/*
 * Hosts the preferences screen: a top row of menu buttons switches which settings panel is visible
 * in the centre. General, customization, indexing and registered export-module panels load and
 * save their settings together through `LoadSettings` and `Save`. The Customize and Search panels
 * open only after a trial check passes. A go-pro button runs activation and passes on success as
 * `ActivationSucceeded`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controls.Preferences;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Activation.UI;
using Annotate.Core.Export;
using Annotate.Core;
using Annotate.WinForms.OnlineAccess;
using Annotate.WinForms.Customization;

namespace Annotate.WinForms.Controls
{
	public class PreferencesControl : UserControl, IExportModulesHost
	{
		/// <summary>
		/// These panels are switched by `SwitchMode`. The list is filled in the constructor.
		/// </summary>
		private List<Panel> panels;
		private List<IExportModuleUI> modules = new List<IExportModuleUI>();
		private IndexingOptionsController indexingOptionsController;

		private IContainer components;
		private Preferences.Customization customization1;
		private Panel panelCenter;
		private Panel panelCustomize;
		private Panel panelIndexing;
		private IndexingOptionsControl indexingOptionsControl1;
		private Panel panelGeneral;
		private MenuButton buttonSearch;
		private Panel panelTop;
		private MenuButton menuButtonGeneral;
		private MenuButton menuButtonCustomize;
		private LeftPaneButton buttonGoPro;
		private Panel panelBottom;
		private MenuButton buttonAddins;
		private Panel panelPlugins;
		private Preferences.GeneralPreferences generalPreferences2;

		public event EventHandler ActivationSucceeded;

		public PreferencesControl()
		{
			InitializeComponent();
			// This must run after `InitializeComponent`, because the panel fields and
			// `indexingOptionsControl1` are null until then.
			this.panels = new List<Panel>() {
				this.panelCustomize,
				this.panelGeneral,
				this.panelIndexing
			};
			this.indexingOptionsController = new IndexingOptionsController(this.indexingOptionsControl1);
		}

		public bool ShowHints
		{
			get
			{
				return this.generalPreferences2.ShowHints;
			}
			set
			{
				this.generalPreferences2.ShowHints = value;
			}
		}

		void OnActivationSucceeded()
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// handler list.
			var handler = this.ActivationSucceeded;
			if (handler != null) handler(this, new EventArgs());
		}

		private void PreferencesControl_Load(object sender, EventArgs e)
		{
			this.menuButtonGeneral.Label = Properties.Resources.GeneralPreferences;
			this.menuButtonCustomize.Label = Properties.Resources.Customize;
			this.buttonSearch.Label = Properties.Resources.Search;
			this.buttonAddins.Label = Properties.Resources.Plugins;
			// Designer labels are replaced by resource strings, and the screen always opens on
			// General. The go-pro button is hidden once the trial controller reports activation.
			this.SwitchMode(this.panelGeneral);
			this.buttonGoPro.Visible = !TrialController.Instance.IsActivated;
		}

		private void menuButtonGeneral_Click(object sender, EventArgs e)
		{
			this.SwitchMode(this.panelGeneral);
		}

		private void menuButtonCustomize_Click(object sender, EventArgs e)
		{
			// Nothing happens when expert features are not available.
			if (TrialController.Instance.CheckExpertFeaturesAvailable())
			{
				this.SwitchMode(this.panelCustomize);
			}
		}

		private void buttonSearch_Click(object sender, EventArgs e)
		{
			if (TrialController.Instance.CheckExpertFeaturesAvailable())
			{
				this.SwitchMode(this.panelIndexing);
				// Indexing settings are reloaded each time this panel is opened.
				this.indexingOptionsController.LoadSettings();
			}
		}

		public WinForms.Preferences GetPreferences()
		{
			return new WinForms.Preferences(
				this.generalPreferences2.Credentials,
				this.generalPreferences2.EnableProxy,
				this.generalPreferences2.ShowSplash,
				this.generalPreferences2.CloseBehavior,
				this.generalPreferences2.LaunchAtStartup
			);
		}

		private void SwitchMode(Panel activePanel)
		{
			foreach (var panel in this.panels)
			{
				// Each listed panel is shown only if it is the requested one. Only the requested
				// panel is also brought to the front.
				panel.Visible = (panel == activePanel);
				if (panel == activePanel)
				{
					panel.BringToFront();
				}
			}
		}

		private void buttonGoPro_Click(object sender, EventArgs e)
		{
			using (var activationDialog = new ActivationDialog())
			{
				var controller = new ActivationController(activationDialog);
				// The dialog is disposed when `ShowDialog` returns. The success event is re-raised
				// with this control as the sender.
				controller.ActivationSucceeded += c_ActivationSucceeded;
				controller.ShowDialog();
			}
		}
		void c_ActivationSucceeded(object sender, EventArgs e)
		{
			OnActivationSucceeded();
		}

		public void ActivateGeneralPreferences()
		{
			this.menuButtonGeneral.IsPressed = true;
		}

		public void LoadSettings()
		{
			this.indexingOptionsController.LoadSettings();
			this.generalPreferences2.LoadSettings();
			this.customization1.LoadSettings();
		}

		public void Save(bool isClosing, IPictureFactory pf)
		{
			// The three sub-panels save first. `GetPreferences` then reads the general panel's
			// values into a `Preferences` object and applies them.
			this.generalPreferences2.Save();
			this.customization1.Save(isClosing);
			this.indexingOptionsController.Save(isClosing, pf);
			var preferences = this.GetPreferences();
			preferences.Apply();

			// Only plugin controls that implement `ISettingsControl` are saved. Other controls in
			// the panel are skipped.
			foreach (var control in this.panelPlugins.Controls)
			{
				var settings = control as ISettingsControl;
				if (settings != null)
				{
					settings.Save();
				}
			}
		}

		public void RegisterModuleUI(IExportModuleUI ui)
		{
			// A null module is ignored without error.
			if (ui == null) return;
			this.modules.Add(ui);
			var type = ui.EditingControlType;
			// `EditingControlType` needs a public parameterless constructor and must derive from
			// `Control`, or this line throws.
			var c = (Control)Activator.CreateInstance(type);
			c.Dock = DockStyle.Top;
			this.panelPlugins.Controls.Add(c);

			var settings = c as ISettingsControl;
			if (settings != null)
			{
				// Plugin controls load their settings as soon as they are registered, not in
				// `LoadSettings`.
				settings.LoadSettings();
			}

			// The Add-ins button is made visible once at least one module has registered.
			this.buttonAddins.Visible = true;
		}

		private void menuButtonPlugins_Click(object sender, EventArgs e)
		{
			this.SwitchMode(this.panelPlugins);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PreferencesControl));
			this.panelCenter = new Panel();
			this.panelGeneral = new Panel();
			this.generalPreferences2 = new Preferences.GeneralPreferences();
			this.panelPlugins = new Panel();
			this.panelCustomize = new Panel();
			this.customization1 = new Preferences.Customization();
			this.panelIndexing = new Panel();
			this.indexingOptionsControl1 = new IndexingOptionsControl();
			this.panelTop = new Panel();
			this.buttonAddins = new MenuButton();
			this.menuButtonGeneral = new MenuButton();
			this.menuButtonCustomize = new MenuButton();
			this.buttonSearch = new MenuButton();
			this.panelBottom = new Panel();
			this.buttonGoPro = new LeftPaneButton();
			this.panelCenter.SuspendLayout();
			this.panelGeneral.SuspendLayout();
			this.panelCustomize.SuspendLayout();
			this.panelIndexing.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCenter
			// 
			resources.ApplyResources(this.panelCenter, "panelCenter");
			this.panelCenter.Controls.Add(this.panelGeneral);
			this.panelCenter.Controls.Add(this.panelPlugins);
			this.panelCenter.Controls.Add(this.panelCustomize);
			this.panelCenter.Controls.Add(this.panelIndexing);
			this.panelCenter.Name = "panelCenter";
			// 
			// panelGeneral
			// 
			resources.ApplyResources(this.panelGeneral, "panelGeneral");
			this.panelGeneral.Controls.Add(this.generalPreferences2);
			this.panelGeneral.Name = "panelGeneral";
			// 
			// generalPreferences2
			// 
			this.generalPreferences2.AllowDrop = true;
			this.generalPreferences2.BrowserPath = null;
			this.generalPreferences2.CloseBehavior = CloseBehavior.Unknown;
			resources.ApplyResources(this.generalPreferences2, "generalPreferences2");
			this.generalPreferences2.Name = "generalPreferences2";
			this.generalPreferences2.ShowHints = false;
			// 
			// panelPlugins
			// 
			resources.ApplyResources(this.panelPlugins, "panelPlugins");
			this.panelPlugins.Name = "panelPlugins";
			// 
			// panelCustomize
			// 
			resources.ApplyResources(this.panelCustomize, "panelCustomize");
			this.panelCustomize.Controls.Add(this.customization1);
			this.panelCustomize.Name = "panelCustomize";
			// 
			// customization1
			// 
			this.customization1.AllowDrop = true;
			resources.ApplyResources(this.customization1, "customization1");
			this.customization1.Name = "customization1";
			// 
			// panelIndexing
			// 
			this.panelIndexing.Controls.Add(this.indexingOptionsControl1);
			resources.ApplyResources(this.panelIndexing, "panelIndexing");
			this.panelIndexing.Name = "panelIndexing";
			// 
			// indexingOptionsControl1
			// 
			resources.ApplyResources(this.indexingOptionsControl1, "indexingOptionsControl1");
			this.indexingOptionsControl1.EnableIndexing = false;
			this.indexingOptionsControl1.MinimumSize = new Size(500, 200);
			this.indexingOptionsControl1.Name = "indexingOptionsControl1";
			this.indexingOptionsControl1.SelectedFolders = new string[0];
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.buttonAddins);
			this.panelTop.Controls.Add(this.menuButtonGeneral);
			this.panelTop.Controls.Add(this.menuButtonCustomize);
			this.panelTop.Controls.Add(this.buttonSearch);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// buttonAddins
			// 
			resources.ApplyResources(this.buttonAddins, "buttonAddins");
			this.buttonAddins.Group = "Preferences";
			this.buttonAddins.IsEnabled = true;
			this.buttonAddins.IsPressed = false;
			this.buttonAddins.Label = "Add-ins";
			this.buttonAddins.Name = "buttonAddins";
			this.buttonAddins.Click += new EventHandler(this.menuButtonPlugins_Click);
			// 
			// menuButtonGeneral
			// 
			resources.ApplyResources(this.menuButtonGeneral, "menuButtonGeneral");
			this.menuButtonGeneral.Group = "Preferences";
			this.menuButtonGeneral.IsEnabled = true;
			this.menuButtonGeneral.IsPressed = false;
			this.menuButtonGeneral.Label = "General preferences";
			this.menuButtonGeneral.Name = "menuButtonGeneral";
			this.menuButtonGeneral.Click += new EventHandler(this.menuButtonGeneral_Click);
			// 
			// menuButtonCustomize
			// 
			resources.ApplyResources(this.menuButtonCustomize, "menuButtonCustomize");
			this.menuButtonCustomize.Group = "Preferences";
			this.menuButtonCustomize.IsEnabled = true;
			this.menuButtonCustomize.IsPressed = false;
			this.menuButtonCustomize.Label = "Customization";
			this.menuButtonCustomize.Name = "menuButtonCustomize";
			this.menuButtonCustomize.Click += new EventHandler(this.menuButtonCustomize_Click);
			// 
			// buttonSearch
			// 
			resources.ApplyResources(this.buttonSearch, "buttonSearch");
			this.buttonSearch.Group = "Preferences";
			this.buttonSearch.IsEnabled = true;
			this.buttonSearch.IsPressed = false;
			this.buttonSearch.Label = "Search";
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonGoPro);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// buttonGoPro
			// 
			resources.ApplyResources(this.buttonGoPro, "buttonGoPro");
			this.buttonGoPro.BackColor = Color.DarkGray;
			this.buttonGoPro.DialogResult = DialogResult.Cancel;
			this.buttonGoPro.FlatAppearance.BorderColor = Color.DimGray;
			this.buttonGoPro.ForeColor = Color.LightGray;
			this.buttonGoPro.Name = "buttonGoPro";
			this.buttonGoPro.UseVisualStyleBackColor = true;
			this.buttonGoPro.Click += new EventHandler(this.buttonGoPro_Click);
			// 
			// PreferencesControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Black;
			this.Controls.Add(this.panelCenter);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelBottom);
			this.ForeColor = Color.White;
			this.Name = "PreferencesControl";
			this.Load += new EventHandler(this.PreferencesControl_Load);
			this.panelCenter.ResumeLayout(false);
			this.panelCenter.PerformLayout();
			this.panelGeneral.ResumeLayout(false);
			this.panelCustomize.ResumeLayout(false);
			this.panelIndexing.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
