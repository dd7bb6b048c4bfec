using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Uploader.Views
{
	/// <summary>
	/// Lists the pictures that an upload left out because they exceed the gallery's size limit.
	/// </summary>
	public class SkippedItemsForm : AnnotateDialog
	{
		public string[] Items
		{
			set
			{
				listBoxItems.Items.Clear();
				listBoxItems.Items.AddRange(value);
			}
		}

		public SkippedItemsForm()
		{
			InitializeComponent();
		}

		#region Designer

		private void InitializeComponent()
		{
			labelHeader = new Label();
			listBoxItems = new ListBox();
			buttonOK = new LeftPaneButton();
			SuspendLayout();
			labelHeader.Location = new Point(12, 12);
			labelHeader.Size = new Size(396, 20);
			labelHeader.Text = "These pictures are too large for the gallery and were not uploaded:";
			listBoxItems.Location = new Point(12, 38);
			listBoxItems.Size = new Size(396, 160);
			listBoxItems.HorizontalScrollbar = true;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(306, 208);
			buttonOK.Text = "OK";
			AcceptButton = buttonOK;
			CancelButton = buttonOK;
			ClientSize = new Size(420, 256);
			Controls.AddRange(new Control[] { labelHeader, listBoxItems, buttonOK });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "SkippedItemsForm";
			Text = Properties.Resources.ApplicationTitle;
			ResumeLayout(false);
		}

		#endregion

		private Label labelHeader;
		private ListBox listBoxItems;
		private LeftPaneButton buttonOK;
	}
}
