/*
 * A vertical, scrolling strip of preview controls, each made by a replaceable creator.
 * CreatePreview wires each preview's click and raises Changed. Clicking a preview marks it alone
 * as selected before ItemClicked is raised. Browse replaces the whole strip with unloaded
 * placeholders for the given files, while AddPicture and RemovePicture add or drop single
 * previews, matched by path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controllers;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The strip of open pictures: one preview control per picture, made by the control creator,
	/// stacked from the top. Clicking a preview selects it and raises ItemClicked.
	/// </summary>
	public class PictureBrowser : UserControl, IBrowserView
	{
		private readonly FlowLayoutPanel panel;
		/// <summary>
		/// The creator must return an object that is also a Control, because CreatePreview casts
		/// it. SetControlCreator affects only previews made after the call.
		/// </summary>
		private System.Func<IImagePreview> controlCreator = ControlFactory.CreateThumbnail;
		private string description;

		public PictureBrowser()
		{
			panel = new FlowLayoutPanel
			{
				Dock = DockStyle.Fill,
				FlowDirection = FlowDirection.TopDown,
				WrapContents = false,
				AutoScroll = true
			};
			panel.AllowDrop = true;
			panel.DragDrop += (sender, e) => OnDragDrop(e);
			panel.DragEnter += (sender, e) => OnDragEnter(e);
			Controls.Add(panel);
		}

		public string Description
		{
			get { return description; }
		}

		public void SetControlCreator(System.Func<IImagePreview> creator)
		{
			controlCreator = creator;
		}

		public IImagePreview AddPicture(Picture picture)
		{
			IImagePreview preview = CreatePreview();
			preview.LoadImage(picture);
			return preview;
		}

		private IImagePreview CreatePreview()
		{
			IImagePreview preview = controlCreator();
			var control = (Control)preview;
			control.Click += preview_Click;
			panel.Controls.Add(control);
			OnChanged();
			return preview;
		}

		private void preview_Click(object sender, EventArgs e)
		{
			var preview = (IImagePreview)sender;
			foreach (Control c in panel.Controls)
			{
				var other = c as IImagePreview;
				if (other != null)
					other.IsSelected = other == preview;
			}
			var handler = ItemClicked;
			if (handler != null)
				handler(this, new TEventArgs<IImagePreview>(preview));
		}

		public void RemovePicture(Picture picture)
		{
			foreach (Control c in panel.Controls)
			{
				var preview = c as IImagePreview;
				// Stops at the first preview whose LoadedImagePath equals the picture's Location.
				// If none matches, nothing is removed, but Changed is still raised.
				if (preview != null && preview.LoadedImagePath == picture.Location)
				{
					panel.Controls.Remove(c);
					c.Dispose();
					break;
				}
			}
			OnChanged();
		}

		public void ClearPreviews()
		{
			// Removing from the front until the panel is empty avoids changing the collection
			// while a foreach walks it.
			while (panel.Controls.Count > 0)
			{
				Control c = panel.Controls[0];
				panel.Controls.Remove(c);
				c.Dispose();
			}
			OnChanged();
		}

		/// <summary>
		/// Shows the files as placeholders; a preview's picture loads when it is clicked
		/// (ForcedLoad) or by whoever listens to the previews.
		/// </summary>
		public void Browse(string description, List<string> filenames)
		{
			this.description = description;
			SuspendLayout();
			ClearPreviews();
			foreach (string filename in filenames)
			{
				IImagePreview preview = CreatePreview();
				preview.LoadImage(new PlaceholderThumbnail(filename), false);
				// On a Thumbnail, LoadImage marks the preview loaded; resetting the flag here
				// makes a later click raise ForcedLoad.
				preview.IsLoaded = false;
			}
			ResumeLayout();
		}

		private void OnChanged()
		{
			var handler = Changed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public event EventHandler Changed;

		public event EventHandler<TEventArgs<IImagePreview>> ItemClicked;
	}
}
