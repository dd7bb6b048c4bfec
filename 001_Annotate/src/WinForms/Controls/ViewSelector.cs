/*
 * A toolbar with three buttons, each of which records an image-list view mode and raises
 * SelectedViewChanged.
 */
using System;
using System.Windows.Forms;
using Manina.Windows.Forms;
using View = Manina.Windows.Forms.View;

namespace Annotate.WinForms.Controls {
	public partial class ViewSelector : UserControl {
		/// <summary>
		/// Keeps the enum's default value until a button is first clicked.
		/// </summary>
		private View selectedView;
		public View SelectedView {
			get {
				return selectedView;
			}
		}

		public event EventHandler SelectedViewChanged;

		public ViewSelector()
		{
			InitializeComponent();

			// The renderer is assigned after InitializeComponent, because toolStrip1 does not
			// exist before then.
			toolStrip1.Renderer = Elrerio.UserInterface.CustomRenderers.Office2007Renderer.CreateBlack();
		}

		/// <summary>
		/// The event is raised on every click, even when the view did not change.
		/// </summary>
		private void OnSelectedViewChanged() {
			EventHandler handler = SelectedViewChanged;
			if (handler != null)
				handler(this, new EventArgs());
		}

		private void toolStripButtonThumbnails_Click(object sender, EventArgs e)
		{
			// The Thumbnails button maps to the Thumbnails view.
			selectedView = View.Thumbnails;
			OnSelectedViewChanged();
		}

		private void toolStripButtonPane_Click(object sender, EventArgs e)
		{
			selectedView = View.Pane;
			OnSelectedViewChanged();
		}

		private void toolStripButtonDetails_Click(object sender, EventArgs e)
		{
			selectedView = View.Details;
			OnSelectedViewChanged();
		}
	}
}
