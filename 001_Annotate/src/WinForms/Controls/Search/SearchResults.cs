/*
 * Hosts an image list view that fills the control. It exposes the hit list as SearchHits and the
 * display mode as View, and turns an item double-click into Activate.
 */
using System;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.Search;
using Manina.Windows.Forms;
using View = Manina.Windows.Forms.View;

namespace Annotate.WinForms.Controls.Search
{
	/// <summary>
	/// The hits of the search pad as pictures in a list; a double-click activates a hit.
	/// </summary>
	public class SearchResults : UserControl
	{
		private readonly ImageListView imageListView;

		public event EventHandler<TEventArgs<IndexedEntity>> Activate;

		public SearchResults()
		{
			imageListView = new ImageListView { Dock = DockStyle.Fill };
			imageListView.ItemDoubleClick += imageListView_ItemDoubleClick;
			Controls.Add(imageListView);
			SearchHits = new SearchHits(imageListView);
		}

		public SearchHits SearchHits { get; private set; }

		public View View
		{
			get { return imageListView.View; }
			set { imageListView.View = value; }
		}

		private void imageListView_ItemDoubleClick(object sender, ItemClickEventArgs e)
		{
			var hit = e.Item.Tag as IndexedEntity;
			var handler = Activate;
			// Items whose Tag is not an IndexedEntity are ignored, as are double-clicks when no
			// handler is attached.
			if (hit != null && handler != null)
				handler(this, new TEventArgs<IndexedEntity>(hit));
		}
	}
}
