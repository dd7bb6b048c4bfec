/*
 * Borderless dialog that passes picture info and EXIF data on to an embedded ImageInfo control. A
 * FormFader is attached to the form after its controls are built.
 */
#region References

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.View;
using Annotate.WinForms.Exif;
using Annotate.WinForms.Controls;

#endregion

namespace Annotate.WinForms.Dialogs
{
	public class ImageInfoForm : AnnotateDialog
	{
		public ImageInfoForm()
		{
			InitializeComponent();

			fader = new FormFader(this);
		}

		public void Clear()
		{
			// Passing null to both loaders resets the embedded view.
			imageInfo1.LoadPictureInfo(null);
			imageInfo1.LoadExif(null);
		}

		public void LoadPictureInfo(PictureInfo info)
		{
			imageInfo1.LoadPictureInfo(info);
		}

		public void LoadExif(ExifMetadata exif)
		{
			// Layout is suspended so the control's label changes are laid out only once.
			this.SuspendLayout();
			imageInfo1.LoadExif(exif);
			this.ResumeLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageInfoForm));
			this.imageInfo1 = new ImageInfo();
			this.SuspendLayout();
			// 
			// imageInfo1
			// 
			resources.ApplyResources(this.imageInfo1, "imageInfo1");
			this.imageInfo1.Name = "imageInfo1";
			// 
			// ImageInfoForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.imageInfo1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "ImageInfoForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private FormFader fader;
		private IContainer components;
		private Controls.ImageInfo imageInfo1;
	}
}
