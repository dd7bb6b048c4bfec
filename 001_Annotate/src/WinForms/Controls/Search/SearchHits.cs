/*
 * Keeps an ImageListView in step with search results, with one item per parent document path and
 * the matching entity stored in the item's Tag. Each public method first re-runs itself on the
 * list view's UI thread through Invoke, and does nothing if the control is already disposed.
 * IndicateQueryStarted opens a query by clearing queryComplete, and incremental hits are added
 * only while it stays cleared. IndicateQueryComplete hands the final list to
 * SynchronizeItems.SyncItems and then closes the query, and Changed is raised after additions,
 * removals, clearing and completion.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.WinForms.Controllers;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Controls.Search
{
	public class SearchHits
	{
		private readonly ImageListView listView;

		public event EventHandler Changed;

		/// <summary>
		/// Starts true, so AddHit drops any hit that arrives before IndicateQueryStarted has opened
		/// a query.
		/// </summary>
		private volatile bool queryComplete = true;
		private readonly object syncLock = new object();

		public SearchHits(ImageListView listView)
		{
			this.listView = listView;
		}

		private void OnChanged()
		{
			var handler = Changed;
			if (handler != null) handler(this, new EventArgs());
		}

		/// <summary>
		/// A picture is listed once, however many of its entries match.
		/// </summary>
		public void AddIncrementalHit(IndexedEntity document)
		{
			// Invoke blocks the calling thread until the UI thread has run this same method; if
			// the list view is already disposed, the hit is simply not shown.
			if (listView.InvokeRequired)
			{
				if (!listView.IsDisposed)
					listView.Invoke(new Action<IndexedEntity>(AddIncrementalHit), document);
				return;
			}

			if (FindItem(document.ParentDocumentPath) == null)
			{
				AddHit(document);
				OnChanged();
			}
		}

		/// <summary>
		/// Scans every item, so each incremental hit costs time in proportion to the list length;
		/// returns null when no item has that file name.
		/// </summary>
		private ImageListViewItem FindItem(string path)
		{
			foreach (ImageListViewItem item in listView.Items)
			{
				if (item.FileName == path)
					return item;
			}
			return null;
		}

		private void AddHit(IndexedEntity document)
		{			
			if (listView.InvokeRequired)
			{
				if (!listView.IsDisposed)
					listView.Invoke(new Action<IndexedEntity>(AddHit), document);
				return;
			}

			lock (syncLock)
				if (queryComplete == false)
					listView.Items.Add(new ImageListViewItem(document.ParentDocumentPath) {Tag = document});
		}

		public void RemoveHit(IndexedEntity document)
		{
			if (listView.InvokeRequired)
			{
				if (!listView.IsDisposed)
					listView.Invoke(new Action<IndexedEntity>(RemoveHit), document);
				return;
			}

			var item = FindItem(document.ParentDocumentPath);
			if (item != null)
			{
				listView.Items.Remove(item);
				OnChanged();
			}
		}

		public void IndicateQueryComplete(List<IndexedEntity> results)
		{
			if (listView.InvokeRequired)
			{
				if (!listView.IsDisposed)
					listView.Invoke(new Action<List<IndexedEntity>>(IndicateQueryComplete), results);
				return;
			}

			lock(syncLock)
			{
				// SyncItems gets AddHit as its callback and runs before queryComplete turns true,
				// so items it adds pass AddHit's check; the lock is re-entered on the same thread
				// without blocking.
				SynchronizeItems.SyncItems(results, listView, AddHit);
				queryComplete = true;
			}


			OnChanged();
		}

		public void Clear()
		{
			if (listView.InvokeRequired)
			{
				if (!listView.IsDisposed)
					listView.Invoke(new Annotate.Core.Util.Action(Clear));
				return;
			}

			listView.Items.Clear();

			OnChanged();
		}

		public void IndicateQueryStarted(string queryText)
		{
			if (listView.InvokeRequired)
			{
				if (!listView.IsDisposed)
					listView.Invoke(new Action<string>(IndicateQueryStarted), queryText);
				return;
			}
			lock (syncLock)
				queryComplete = false;
		}
	}
}
