/*
 * Shows a picture browser: a thumbnail strip in gallery view next to a zoomable picture box that
 * draws the picture's note annotations, a caption for the note under the mouse, and an overlaid
 * info button. SetNavigator fills the strip from the navigator's files and binds its current
 * picture. Next and Previous step the navigator, while picking in the strip binds a picture
 * directly; each of these paths ends in BindPicture, which resets the annotation elements and the
 * annotation index. Mapping turns a file path into a Picture and must be set before these calls,
 * because they invoke it without a null check. ShowDialog moves the control into a borderless
 * maximized form for a while and then puts it back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controllers.ViewMode;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Drawing.ControlElements;
using Annotate.WinForms.Drawing.ListViewRendering;
using Manina.Windows.Forms;
using View = Manina.Windows.Forms.View;

namespace Annotate.WinForms.Controls.ViewMode
{
	

	public partial class ViewModeControl : UserControl, IViewModeView
	{
		/// <summary>
		/// Caption painted over the picture inside layoutRectangle; null means no caption is drawn.
		/// </summary>
		private string drawnText;
		private ImageInfoController imageInfoController;
		private ImageInfoForm infoForm;
		private CustomNoirRenderer renderer;
		private Navigator navigator;

		/* -- Control fields */
		private EventHandler<TEventArgs<string>> itemActivated;
		/// <summary>
		/// Counter that is left unbounded and may go negative; HighlightAnnotationByIndex wraps it
		/// into range, and BindPicture resets it to 0.
		/// </summary>
		private int annotationIndex;
		/// <summary>
		/// Holds the elements built from the bound picture's notes; painting, hover highlighting,
		/// hit testing and selection all go through it.
		/// </summary>
		private readonly GraphicalController gc = new GraphicalController() { ControlsEnabled = false };
		/// <summary>
		/// Holds the info button and is drawn last in Paint, so it sits above the annotations and
		/// the caption.
		/// </summary>
		private readonly Overlay overlay = new Overlay();
		private ImageButton button;
		/// <summary>
		/// Set on hover from the hit note's rectangle, moved by (4, 5) and given a height of 1000.
		/// </summary>
		private RectangleF layoutRectangle;

		
		/// <summary>
		/// The setter repaints only when the text really changes, so repeated mouse moves over the
		/// same note cause no extra paints.
		/// </summary>
		public string DrawnText
		{
			get { return drawnText; }
			set
			{
				bool invalidate = drawnText != value;
				drawnText = value;
				if (invalidate)
					smartPictureBox1.Invalidate();
			}
		}

		public Annotate.Core.Util.Func<string, Picture> Mapping { get; set; }

		/// <summary>
		/// A disposed form is replaced by a new one, so callers never get a dead instance.
		/// </summary>
		private ImageInfoForm InfoForm
		{
			get
			{
				if (infoForm == null || infoForm.IsDisposed)
				{
					infoForm = new ImageInfoForm();
				}
				return infoForm;
			}
		}
		public Picture LoadedPicture
		{
			get { return smartPictureBox1.Picture; }
		}

		public event EventHandler<TEventArgs<string>> ItemActivated
		{
			add { itemActivated += value; }
			remove { itemActivated -= value; }
		}

		/// <summary>
		/// The renderer and view are set after InitializeComponent because imageListView1 only
		/// exists from then on. The info controller gets lambdas, so Mapping and InfoForm are read
		/// when they are called rather than now, while Mapping is still unset.
		/// </summary>
		public ViewModeControl()
		{
			InitializeComponent();
			renderer = new CustomNoirRenderer(22);
			imageListView1.SetRenderer(renderer);
			imageListView1.View = View.Gallery;


			imageInfoController = new ImageInfoController(this, () => Mapping(smartPictureBox1.Picture.Location), () => InfoForm, smartPictureBox1);

			button = imageInfoController.GetInfoButton();
			overlay.Add(button);
		}

		/// <summary>
		/// Shows the navigator's next picture, after the last one the first.
		/// </summary>
		public void Next()
		{
			// Before SetNavigator has been called there is nothing to step through.
			if (navigator == null) return;
			SyncNavigator();
			ShowFile(navigator.Next());
		}

		/// <summary>
		/// The picture shown may have been picked in the strip since the last step, so the
		/// navigator continues from it.
		/// </summary>
		private void SyncNavigator()
		{
			if (LoadedPicture != null)
				navigator.CurrentFile = LoadedPicture.Location;
		}

		/// <summary>
		/// A null file is ignored. Otherwise the strip item matching navigator.CurrentFile is
		/// focused, and the mapped picture is stored on the navigator so that SetNavigator can
		/// reuse it without mapping it again.
		/// </summary>
		private void ShowFile(string file)
		{
			if (file == null) return;
			imageListView1.Items.FocusedItem = GetCurrentItem(navigator);
			Picture picture = Mapping(file);
			navigator.CurrentPicture = picture;
			BindPicture(picture);
		}

		ImageListViewItem NextItem()
		{
			ImageListViewItem focusedImage = imageListView1.Items.FocusedItem;
			if (focusedImage == null && imageListView1.Items.Count > 0)
			{
				return imageListView1.Items[0];
			}
			for (int i = 0; i < imageListView1.Items.Count; i++)
			{
				ImageListViewItem imageListViewItem = imageListView1.Items[i];
				if (imageListViewItem == focusedImage)
				{
					return imageListView1.Items[(i + 1) % imageListView1.Items.Count];
				}
			}
			return null;
		}

		/// <summary>
		/// Shows the navigator's previous picture, before the first one the last.
		/// </summary>
		public void Previous()
		{
			if (navigator == null) return;
			SyncNavigator();
			ShowFile(navigator.Previous());
		}

		/// <summary>
		/// The index may go below zero here; the wrap in HighlightAnnotationByIndex brings it back
		/// into range.
		/// </summary>
		public void PreviousAnnotation()
		{
			annotationIndex--;
			HighlightAnnotationByIndex();
		}

		public void NextAnnotation()
		{
			annotationIndex++;
			HighlightAnnotationByIndex();
		}

		public void BeforeHide()
		{
			imageInfoController.BeforeHide();
		}

		public void BeforeShow()
		{
			imageInfoController.BeforeShow();
			RecomputeBounds();
		}

		private void HighlightAnnotationByIndex()
		{
			Picture picture = smartPictureBox1.Picture;
			if (picture == null) return;
			// Only notes with coordinates in the first layer take part in stepping.
			List<Annotation> annotations = picture.Metadata.Layers[0].NotesWithCoordinates;
			if (annotations.Count > 0)
			{	
				// C# % keeps the sign of the dividend, so the count is added before the second %.
				// With 3 notes, -1 gives (-1 + 3) % 3 = 2, the last note, and 4 gives (1 + 3) % 3
				// = 1.
				int index = ((annotationIndex % annotations.Count) + annotations.Count) % annotations.Count;
				Annotation selected = annotations[index];
				gc.Select(selected);
				DrawnText = selected.Text;
				smartPictureBox1.Invalidate();
			}
		}

		/// <summary>
		/// Shows this view alone on the whole screen until Escape is pressed, then puts it back
		/// where it was. Page Down, Space and Return step forward, Page Up back.
		/// </summary>
		public void ShowDialog()
		{
			// The parent and dock style are saved so they can be restored. The control is removed
			// from the form before the using block disposes the form, because disposing a form
			// also disposes its child controls. BeforeShow runs after the control is placed in the
			// new form, so the bounds are recomputed for the full screen.
			Control host = Parent;
			Form owner = host == null ? null : host.FindForm();
			using (var form = new Form())
			{
				form.Text = Text;
				form.FormBorderStyle = FormBorderStyle.None;
				form.WindowState = FormWindowState.Maximized;
				form.BackColor = Color.Black;
				form.KeyPreview = true;
				form.ShowInTaskbar = false;
				form.KeyDown += dialog_KeyDown;
				DockStyle dock = Dock;
				if (host != null)
					host.Controls.Remove(this);
				Dock = DockStyle.Fill;
				form.Controls.Add(this);
				BeforeShow();
				form.ShowDialog(owner);
				BeforeHide();
				form.Controls.Remove(this);
				Dock = dock;
				if (host != null)
					host.Controls.Add(this);
			}
		}

		/// <summary>
		/// The form receives these keys first because KeyPreview is set. Keys.Next is Page Down and
		/// Keys.Prior is Page Up. Any other key returns early and is left unhandled for the child
		/// controls.
		/// </summary>
		private void dialog_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Escape:
				((Form)sender).Close();
				break;
			case Keys.Return:
			case Keys.Space:
			case Keys.Next:
				Next();
				break;
			case Keys.Prior:
				Previous();
				break;
			default:
				return;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Layout is suspended while the strip is cleared and refilled. The "no images" label is
		/// shown only when the list is empty. The picture the navigator already holds is reused;
		/// otherwise the current file is mapped.
		/// </summary>
		public void SetNavigator(Navigator navigator)
		{
			imageListView1.SuspendLayout();
			imageListView1.Items.Clear();
			this.navigator = navigator;
			string[] allFiles = navigator.AllFiles;
			labelNoImages.Visible = allFiles.Length == 0;
			imageListView1.Items.AddRange(allFiles);
			ImageListViewItem currentItem = GetCurrentItem(navigator);
			imageListView1.Items.FocusedItem = currentItem;
			Picture picture;
			if (navigator.CurrentPicture != null)
				picture = navigator.CurrentPicture;
			else
			{
				picture = Mapping(navigator.CurrentFile);
			}
			BindPicture(picture);
			imageListView1.ResumeLayout();
		}

		/// <summary>
		/// A null picture is allowed: the box is cleared, the info button is hidden, and the method
		/// returns before reading metadata. Elements are created after ZoomFit, using the transform
		/// it leaves, and only for annotations of type Note.
		/// </summary>
		private void BindPicture(Picture picture)
		{
			smartPictureBox1.Picture = picture;
			smartPictureBox1.ZoomFit();
			gc.Clear();
			gc.AnnotationHighlightTestEnabled = true;
			annotationIndex = 0;
			imageInfoController.InfoButtonVisible = picture != null;
			if (picture == null)
			{
				return;
			}
			Metadata metadata = picture.Metadata;
			var info = metadata.Info;
			imageInfoController.SetPictureInfo(info, true);
			var layer = metadata.Layers[0];
			foreach (Annotation annotation in layer.Annotations)
			{
				if (annotation.Type == AnnotationType.Note)
				{
					gc.AddAnnotation(GraphicalElement.Create(annotation, smartPictureBox1.Transform, null));
				}
			}
		}

		/// <summary>
		/// Exact string comparison against every item. If file names repeat, the last match wins;
		/// if nothing matches, null is returned.
		/// </summary>
		private ImageListViewItem GetCurrentItem(Navigator navigator)
		{
			ImageListViewItem currentItem = null;
			foreach (ImageListViewItem item in imageListView1.Items)
			{
				if (item.FileName == navigator.CurrentFile)
					currentItem = item;
			}
			return currentItem;
		}

		/// <summary>
		/// Paint order is annotations, then the caption, then the overlay on top.
		/// </summary>
		private void smartPictureBox1_Paint(object sender, PaintEventArgs e)
		{
			gc.Draw(e.Graphics);
			if (drawnText != null)
			{
				e.Graphics.DrawString(drawnText, Font, DrawingUtil.Brushes.RenderTextBrush, layoutRectangle, StringFormat.GenericTypographic);
			}
			overlay.Draw(e.Graphics);
		}

		/// <summary>
		/// A repaint is requested only when the highlight test asks for one. The fixed height of
		/// 1000 lets the caption wrap within the note's width and run on downward.
		/// </summary>
		private void smartPictureBox1_MouseMove(object sender, MouseEventArgs e)
		{
			if (gc.HighLightTest(e.Location).Redraw)
				smartPictureBox1.Invalidate();
			AnnotationView hitTest = gc.HitTest(e.Location);
			if (hitTest != null && hitTest.Value.Type == AnnotationType.Note)
			{
				DrawnText = hitTest.Value.Text;

				layoutRectangle = hitTest.Value.GetRectangle(smartPictureBox1.Transform);
				layoutRectangle.Offset(new PointF(4, 5));
				layoutRectangle.Height = 1000;
			}
			else
			{
				DrawnText = null;
			}
		}

		private void smartPictureBox1_MouseDown(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Every mouse-up location is passed to the info button.
		/// </summary>
		private void smartPictureBox1_MouseUp(object sender, MouseEventArgs e)
		{
			button.HandleClick(e.Location);
		}

		/// <summary>
		/// An empty selection is ignored and only the first selected item is used. The navigator is
		/// not updated here; Next and Previous catch up through SyncNavigator.
		/// </summary>
		private void imageListView1_SelectionChanged(object sender, EventArgs e)
		{
			if (imageListView1.SelectedItems.Count == 0) return;
			ImageListViewItem selectedItem = imageListView1.SelectedItems[0];
			Picture picture = Mapping(selectedItem.FileName);
			BindPicture(picture);
		}

		public void RecomputeBounds()
		{
			imageInfoController.RecomputeBounds();
		}

		/// <summary>
		/// A double-click raises ItemActivated with the item's file name.
		/// </summary>
		private void imageListView1_ItemDoubleClick(object sender, ItemClickEventArgs e)
		{
			OnItemActivated(e.Item.FileName);
		}

		/// <summary>
		/// The delegate is copied to a local first, so a handler removed between the null check and
		/// the call cannot cause a null invocation.
		/// </summary>
		private void OnItemActivated(string fileName)
		{
			EventHandler<TEventArgs<string>> handler = itemActivated;
			if (handler != null) handler(this, new TEventArgs<string>(fileName));
		}
	}
}
