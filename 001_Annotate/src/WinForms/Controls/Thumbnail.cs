/*
 * A fixed-size preview control made of a zoomed picture box, a file-name caption and a strip with
 * Close and Save buttons. Clicks on the picture or the caption are forwarded as the control's own
 * click, which first raises ForcedLoad if nothing is loaded. Both LoadImage overloads go through
 * ShowImage, which stores the path, makes a scaled copy and swaps it in on the UI thread. Save
 * stays disabled until a thumbnail load reports the picture as modified.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A thumbnail of an open picture in the batch strip, with its Save and Close buttons.
	/// A click on it selects it; PictureBrowser hands that on as ItemClicked.
	/// </summary>
	public class Thumbnail : UserControl, IImagePreview
	{
		private const int ThumbSize = 96;

		private readonly PictureBox pictureBox;
		private readonly Label labelName;
		private readonly Button buttonSave;
		private readonly Button buttonClose;
		private string loadedImagePath;
		private bool isSelected;

		public Thumbnail()
		{
			pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
			labelName = new Label { Dock = DockStyle.Bottom, Height = 16, TextAlign = ContentAlignment.MiddleCenter, AutoEllipsis = true };
			// The RightToLeft flow puts the first added button, Close, at the right edge and Save
			// to its left.
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 24, FlowDirection = FlowDirection.RightToLeft, Margin = Padding.Empty };
			buttonClose = CreateButton("x");
			buttonSave = CreateButton("Save");
			buttonSave.Enabled = false;
			buttons.Controls.Add(buttonClose);
			buttons.Controls.Add(buttonSave);
			Controls.Add(pictureBox);
			Controls.Add(labelName);
			Controls.Add(buttons);
			// With ThumbSize 96 this gives 108 by 142 pixels; the extra height leaves room for the
			// 24-pixel button strip and the 16-pixel caption.
			Size = new Size(ThumbSize + 12, ThumbSize + 46);
			Margin = new Padding(3);
			BackColor = Color.Black;
			ForeColor = Color.White;

			buttonSave.Click += (sender, e) => OnEvent(Save);
			buttonClose.Click += (sender, e) => OnEvent(Close);
			// The child controls cover the surface, so their clicks are re-raised through OnClick
			// to reach ForcedLoad and PictureBrowser's handler.
			pictureBox.Click += (sender, e) => OnClick(e);
			labelName.Click += (sender, e) => OnClick(e);
		}

		private static Button CreateButton(string text)
		{
			return new Button
			{
				Text = text,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				FlatStyle = FlatStyle.Flat,
				Height = 20,
				Margin = new Padding(1),
				ForeColor = Color.White
			};
		}

		protected override void OnClick(EventArgs e)
		{
			if (!IsLoaded)
				OnEvent(ForcedLoad);
			base.OnClick(e);
		}

		private void OnEvent(EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public string LoadedImagePath
		{
			get { return loadedImagePath; }
		}

		public bool SaveEnabled
		{
			set { buttonSave.Enabled = value; }
		}

		public bool IsSelected
		{
			set
			{
				isSelected = value;
				BackColor = value ? Color.FromArgb(70, 90, 130) : Color.Black;
			}
		}

		internal bool Selected
		{
			get { return isSelected; }
		}

		public bool IsLoaded { get; set; }

		public void LoadImage(Picture picture)
		{
			ShowImage(picture.Location, picture.RenderedContents);
		}

		public void LoadImage(JpegThumbnail thumbnail, bool isModified)
		{
			ShowImage(thumbnail.Location, thumbnail.Contents);
			SaveEnabled = isModified;
		}

		/// <summary>
		/// Keeps a scaled copy, so the picture's own image may be disposed when it closes.
		/// </summary>
		private void ShowImage(string location, Image image)
		{
			loadedImagePath = location;
			Image thumb = null;
			if (image != null)
			{
				// The scale fits the image into 96 by 96 and never enlarges it. A 1920 by 1080
				// image gets min(0.05, 0.089) = 0.05, giving 96 by 54; a 50 by 40 image keeps
				// scale 1. Max(1, …) keeps a very thin image at least one pixel wide.
				double scale = Math.Min((double)ThumbSize / image.Width, (double)ThumbSize / image.Height);
				scale = Math.Min(scale, 1.0);
				var size = new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
				thumb = new Bitmap(image, size);
			}
			MethodInvoker show = () =>
			{
				Image old = pictureBox.Image;
				pictureBox.Image = thumb;
				// The replaced image is this control's own scaled copy, so it is disposed here.
				if (old != null)
					old.Dispose();
				labelName.Text = Path.GetFileName(location);
			};
			if (InvokeRequired)
				Invoke(show);
			else
				show();
			IsLoaded = true;
		}

		public void Remove()
		{
			if (Parent != null)
				Parent.Controls.Remove(this);
			Dispose();
		}

		public event EventHandler Save;

		public event EventHandler Close;

		public event EventHandler ForcedLoad;
	}
}
