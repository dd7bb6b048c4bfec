using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// Asks where a picture dropped from the web is annotated: in a local copy of the file, or
	/// online at its address. Source holds the choice once the dialog closes with OK.
	/// </summary>
	public class SourceSelectionDialog : AnnotateDialog
	{
		private readonly RadioButton radioLocal;
		private readonly RadioButton radioWeb;

		public SourceSelectionDialog(string file, Uri uri)
		{
			Text = Properties.Resources.ApplicationTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(420, 150);
			var label = new Label
			{
				Text = "Where do you want to annotate this picture?",
				Location = new Point(12, 12),
				Size = new Size(396, 20)
			};
			radioLocal = new RadioButton
			{
				Text = "In a copy on this computer (" + Path.GetFileName(file) + ")",
				Location = new Point(12, 40),
				Size = new Size(396, 22),
				Checked = true
			};
			radioWeb = new RadioButton
			{
				Text = "Online, at " + (uri == null ? "" : uri.Host),
				Location = new Point(12, 66),
				Size = new Size(396, 22),
				Enabled = uri != null
			};
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(252, 110), FlatStyle = FlatStyle.Flat };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 110), FlatStyle = FlatStyle.Flat };
			Controls.AddRange(new Control[] { label, radioLocal, radioWeb, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public Source Source
		{
			get { return radioWeb.Checked ? Source.Web : Source.Local; }
		}
	}
}
