/*
 * Fills the info panel from a picture's info and its EXIF metadata. LoadPictureInfo writes the
 * author and export lines, and LoadExif hands the metadata to the EXIF view. Each line is hidden
 * when its text is null or empty, so a picture without authors or export data shows only the EXIF
 * part. InitializeComponent stacks the EXIF view and the two labels top to bottom in a flow panel.
 */
#region References

using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.View;
using Annotate.WinForms.Exif;
using Annotate.WinForms.Properties;

#endregion

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The contents of the info window: who annotated the picture, which file an exported picture
	/// came from, and the EXIF metadata below them.
	/// </summary>
	public class ImageInfo : UserControl
	{
		public ImageInfo()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Null hides the picture lines.
		/// </summary>
		public void LoadPictureInfo(PictureInfo info)
		{
			ShowLine(labelAuthors, info == null ? null : GetAuthorsText(info.AuthorCredentials));
			ShowLine(labelExport, info == null ? null : GetExportText(info.ExportInfo));
		}

		public void LoadExif(ExifMetadata exif)
		{
			exifView.ShowMetadata(exif);
		}

		private static void ShowLine(Label label, string text)
		{
			label.Visible = !string.IsNullOrEmpty(text);
			label.Text = text ?? "";
		}

		/// <summary>
		/// Keeps only authors that have a real name. For example, two authors where one has no name
		/// yield a single name, and none at all yields null so the line hides.
		/// </summary>
		private static string GetAuthorsText(IEnumerable<Credentials> authors)
		{
			var names = new List<string>();
			if (authors != null)
			{
				foreach (Credentials author in authors)
				{
					if (author != null && !string.IsNullOrEmpty(author.RealName))
						names.Add(author.RealName);
				}
			}
			return names.Count == 0 ? null : string.Format(Resources.AnnotatedByText, string.Join(", ", names.ToArray()));
		}

		private static string GetExportText(ExportInfo export)
		{
			if (export == null || string.IsNullOrEmpty(export.OriginalFileName))
				return null;
			// Only the file name part is shown, without its folder.
			string text = string.Concat("Exported from ", Path.GetFileName(export.OriginalFileName));
			// The date is added in the current culture's short date form, and only when ExportedOn
			// has a value.
			return export.ExportedOn.HasValue ? string.Format("{0} on {1:d}", text, export.ExportedOn.Value) : text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.labelAuthors = new System.Windows.Forms.Label();
			this.labelExport = new System.Windows.Forms.Label();
			this.exifView = new Annotate.WinForms.Controls.ExifView();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.exifView);
			this.flowLayoutPanel1.Controls.Add(this.labelAuthors);
			this.flowLayoutPanel1.Controls.Add(this.labelExport);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(66, 160);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// exifView
			// 
			this.exifView.AutoSize = true;
			this.exifView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.exifView.Location = new System.Drawing.Point(2, 2);
			this.exifView.Margin = new System.Windows.Forms.Padding(2);
			this.exifView.Name = "exifView";
			this.exifView.Size = new System.Drawing.Size(62, 122);
			this.exifView.TabIndex = 0;
			// 
			// labelAuthors
			// 
			this.labelAuthors.AutoSize = true;
			this.labelAuthors.Location = new System.Drawing.Point(2, 128);
			this.labelAuthors.Margin = new System.Windows.Forms.Padding(2);
			this.labelAuthors.Name = "labelAuthors";
			this.labelAuthors.Size = new System.Drawing.Size(50, 13);
			this.labelAuthors.TabIndex = 1;
			this.labelAuthors.Text = "[authors]";
			// 
			// labelExport
			// 
			this.labelExport.AutoSize = true;
			this.labelExport.Location = new System.Drawing.Point(2, 145);
			this.labelExport.Margin = new System.Windows.Forms.Padding(2);
			this.labelExport.Name = "labelExport";
			this.labelExport.Size = new System.Drawing.Size(45, 13);
			this.labelExport.TabIndex = 2;
			this.labelExport.Text = "[export]";
			// 
			// ImageInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "ImageInfo";
			this.Size = new System.Drawing.Size(66, 160);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private IContainer components;
		private FlowLayoutPanel flowLayoutPanel1;
		private ExifView exifView;
		private Label labelAuthors;
		private Label labelExport;
	}
}
