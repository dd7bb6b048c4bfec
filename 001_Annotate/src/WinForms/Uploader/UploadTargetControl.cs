/*
 * Lets the user pick an upload target from two drop-down lists, one of categories and one of
 * albums. SetTargets fills both lists and hides the spinners that IndicateTargetsLoadingInProgress
 * shows, and either method may be called from another thread because each marshals itself onto the
 * UI thread. The wanted selection is kept as an ID and a name. After each fill,
 * EnsureTargetSelected tries to match it in both lists. When AllowCreateAlbum is set, the last
 * album entry raises CreateAlbum instead of SelectedTargetChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using EvmeLio;
using EvmeLio.UI;
using Annotate.WinForms.Properties;
using MRG.Controls.UI;

namespace Annotate.WinForms.Uploader
{
	public class UploadTargetControl : UserControl
	{
		/// <summary>
		/// Both events start with an empty handler, so raising them needs no null check.
		/// </summary>
		public event EventHandler SelectedTargetChanged = (s, ea) => { };
		public event EventHandler CreateAlbum = delegate { };
		public bool AllowCreateAlbum { get; set; }

		public UploadTarget SelectedTarget
		{
			get
			{
				// Album index 0 counts as no album. For example, index 2 returns that album, while
				// index 0 or -1 returns the category's SelectedItem, which is null if no category
				// is selected.
				if (comboBoxAlbums.SelectedIndex > 0)
					return (UploadTarget) comboBoxAlbums.SelectedItem;
				else
					return (UploadTarget) comboBoxCategories.SelectedItem;
			}
		}

		string selectedTargetID;
		string selectedTargetName;

		IContainer components;
		LoadingCircle loadingCircle2;
		LoadingCircle loadingCircle1;
		Label label1;
		Label labelCategory;
		ComboBox comboBoxAlbums;
		ComboBox comboBoxCategories;
		Label labelOr;
		ToolTip toolTipHint;

		public UploadTargetControl()
		{
			InitializeComponent();
		}

		void OnSelectedTargetChanged()
		{
			SelectedTargetChanged(this, new EventArgs());
		}

		void OnCreateAlbum()
		{
			CreateAlbum(this, EventArgs.Empty);
		}

		public void IndicateTargetsLoadingInProgress()
		{
			if (this.InvokeRequired)
			{
				Invoke(new Core.Util.Action(IndicateTargetsLoadingInProgress));
				return;
			}

			comboBoxAlbums.Enabled = false;
			comboBoxCategories.Enabled = false;
			loadingCircle1.Visible = true;
			loadingCircle2.Visible = true;
			loadingCircle1.Active = true;
			loadingCircle2.Active = true;
		}

		public void SetTargets(UploadTargets targets)
		{
			if(this.InvokeRequired)
			{
				// Invoke blocks until the UI thread has refilled the lists.
				Invoke(new Action<UploadTargets>(SetTargets), targets);
				return;
			}

			comboBoxCategories.Items.Clear();
			foreach (var item in targets.Categories)
				comboBoxCategories.Items.Add(item);

			comboBoxAlbums.Items.Clear();
			foreach (var item in targets.Albums)
				comboBoxAlbums.Items.Add(item);

			comboBoxAlbums.Enabled = true;
			comboBoxCategories.Enabled = true;
			loadingCircle1.Visible = false;
			loadingCircle2.Visible = false;
			loadingCircle1.Active = false;
			loadingCircle2.Active = false;
			// Adding this entry after the albums keeps it last, which
			// comboBoxAlbums_SelectedIndexChanged depends on.
			if (AllowCreateAlbum)
				comboBoxAlbums.Items.Add(new UploadTarget() { ID = null, Label = Resources.CreateAlbum });
			EnsureTargetSelected();
		}

		void SelectTargetByID(ComboBox cb)
		{
			for (int i = 0; i < cb.Items.Count; i++)
			{
				var target = (UploadTarget) cb.Items[i];
				// A null selectedTargetID matches any item whose ID is null, including the
				// create-album entry.
				if (target.ID == selectedTargetID)
				{
					// Changing SelectedIndex fires the list's SelectedIndexChanged handler and
					// therefore one of the events.
					cb.SelectedIndex = i;
					return;
				}
			}
		}

		void SelectTargetByName(ComboBox cb)
		{
			for (int i = 0; i < cb.Items.Count; i++)
			{
				var target = (UploadTarget) cb.Items[i];
				var name = selectedTargetName;
				// With no stored name, a fresh GUID string is used, so no label realistically
				// matches.
				if (name == null)
					name = Guid.NewGuid().ToString();
				// Matching is by suffix: the name "Holidays" selects the label "Summer Holidays".
				if (target.Label.EndsWith(name))
				{
					cb.SelectedIndex = i;
					return;
				}
			}
		}

		void comboBoxCategories_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnSelectedTargetChanged();
		}

		void comboBoxAlbums_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The last index is the create-album entry only when AllowCreateAlbum is set.
			if (AllowCreateAlbum && comboBoxAlbums.SelectedIndex == comboBoxAlbums.Items.Count - 1)
				OnCreateAlbum();
			else
				OnSelectedTargetChanged();
		}

		public void SetSelectedTarget(string targetID)
		{
			selectedTargetID = targetID;
			EnsureTargetSelected();
		}

		void EnsureTargetSelected()
		{
			// Name matching runs after ID matching, so within one list a name match overrides an
			// ID match.
			SelectTargetByID(comboBoxAlbums);
			SelectTargetByID(comboBoxCategories);
			SelectTargetByName(comboBoxAlbums);
			SelectTargetByName(comboBoxCategories);
		}

		public void SetSelectedTargetName(string name)
		{
			selectedTargetName = name;
			// Only the categories list is searched here, not the albums.
			SelectTargetByName(comboBoxCategories);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UploadTargetControl));
			this.label1 = new Label();
			this.labelCategory = new Label();
			this.comboBoxAlbums = new ComboBox();
			this.comboBoxCategories = new ComboBox();
			this.loadingCircle2 = new LoadingCircle();
			this.loadingCircle1 = new LoadingCircle();
			this.labelOr = new Label();
			this.toolTipHint = new ToolTip(this.components);
			this.SuspendLayout();
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			this.toolTipHint.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			this.labelCategory.AccessibleDescription = null;
			this.labelCategory.AccessibleName = null;
			resources.ApplyResources(this.labelCategory, "labelCategory");
			this.labelCategory.Font = null;
			this.labelCategory.Name = "labelCategory";
			this.toolTipHint.SetToolTip(this.labelCategory, resources.GetString("labelCategory.ToolTip"));
			this.comboBoxAlbums.AccessibleDescription = null;
			this.comboBoxAlbums.AccessibleName = null;
			resources.ApplyResources(this.comboBoxAlbums, "comboBoxAlbums");
			this.comboBoxAlbums.BackgroundImage = null;
			this.comboBoxAlbums.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxAlbums.Font = null;
			this.comboBoxAlbums.FormattingEnabled = true;
			this.comboBoxAlbums.Name = "comboBoxAlbums";
			this.toolTipHint.SetToolTip(this.comboBoxAlbums, resources.GetString("comboBoxAlbums.ToolTip"));
			this.comboBoxAlbums.SelectedIndexChanged += new EventHandler(this.comboBoxAlbums_SelectedIndexChanged);
			this.comboBoxCategories.AccessibleDescription = null;
			this.comboBoxCategories.AccessibleName = null;
			resources.ApplyResources(this.comboBoxCategories, "comboBoxCategories");
			this.comboBoxCategories.BackgroundImage = null;
			this.comboBoxCategories.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxCategories.Font = null;
			this.comboBoxCategories.FormattingEnabled = true;
			this.comboBoxCategories.Name = "comboBoxCategories";
			this.toolTipHint.SetToolTip(this.comboBoxCategories, resources.GetString("comboBoxCategories.ToolTip"));
			this.comboBoxCategories.SelectedIndexChanged += new EventHandler(this.comboBoxCategories_SelectedIndexChanged);
			this.loadingCircle2.AccessibleDescription = null;
			this.loadingCircle2.AccessibleName = null;
			this.loadingCircle2.Active = false;
			resources.ApplyResources(this.loadingCircle2, "loadingCircle2");
			this.loadingCircle2.BackgroundImage = null;
			this.loadingCircle2.Color = System.Drawing.Color.DarkGray;
			this.loadingCircle2.Font = null;
			this.loadingCircle2.InnerCircleRadius = 6;
			this.loadingCircle2.Name = "loadingCircle2";
			this.loadingCircle2.NumberSpoke = 9;
			this.loadingCircle2.OuterCircleRadius = 7;
			this.loadingCircle2.RotationSpeed = 100;
			this.loadingCircle2.SpokeThickness = 4;
			this.loadingCircle2.StylePreset = LoadingCircle.StylePresets.Firefox;
			this.toolTipHint.SetToolTip(this.loadingCircle2, resources.GetString("loadingCircle2.ToolTip"));
			this.loadingCircle1.AccessibleDescription = null;
			this.loadingCircle1.AccessibleName = null;
			this.loadingCircle1.Active = false;
			resources.ApplyResources(this.loadingCircle1, "loadingCircle1");
			this.loadingCircle1.BackgroundImage = null;
			this.loadingCircle1.Color = System.Drawing.Color.DarkGray;
			this.loadingCircle1.Font = null;
			this.loadingCircle1.InnerCircleRadius = 6;
			this.loadingCircle1.Name = "loadingCircle1";
			this.loadingCircle1.NumberSpoke = 9;
			this.loadingCircle1.OuterCircleRadius = 7;
			this.loadingCircle1.RotationSpeed = 100;
			this.loadingCircle1.SpokeThickness = 4;
			this.loadingCircle1.StylePreset = LoadingCircle.StylePresets.Firefox;
			this.toolTipHint.SetToolTip(this.loadingCircle1, resources.GetString("loadingCircle1.ToolTip"));
			this.labelOr.AccessibleDescription = null;
			this.labelOr.AccessibleName = null;
			resources.ApplyResources(this.labelOr, "labelOr");
			this.labelOr.Font = null;
			this.labelOr.Name = "labelOr";
			this.toolTipHint.SetToolTip(this.labelOr, resources.GetString("labelOr.ToolTip"));
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.loadingCircle2);
			this.Controls.Add(this.loadingCircle1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelCategory);
			this.Controls.Add(this.comboBoxAlbums);
			this.Controls.Add(this.comboBoxCategories);
			this.Controls.Add(this.labelOr);
			this.Name = "UploadTargetControl";
			this.toolTipHint.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
