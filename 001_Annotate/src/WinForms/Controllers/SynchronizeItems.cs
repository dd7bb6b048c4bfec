/*
 * Brings an ImageListView in line with a search result list, matching by path. Items that no
 * result points to are removed, and results whose parent document is not shown yet are passed to
 * addHit.
 */
using System;
using System.Collections.Generic;
using Annotate.Core.Util;
using Annotate.Search;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Controllers
{
	public class SynchronizeItems
	{
		public static void SyncItems(List<IndexedEntity> results, ImageListView listView, Action<IndexedEntity> addHit)
		{
			var items = listView.Items;
			var listViewPaths = new Set<string>();
			var resultsPath = new Set<string>();

			foreach (ImageListViewItem item in items)
			{
				listViewPaths.AddIfNotFound(item.FileName);
			}

			var toBeAdded = new List<IndexedEntity>();
			var toBeDeleted = new List<ImageListViewItem>();

			foreach (var result in results)
			{
				// Comparison is against the view as it was before this call, so several results
				// with the same unseen path each reach addHit.
				if (listViewPaths.Contains(result.ParentDocumentPath) == false)
				{
					toBeAdded.Add(result);
				}

				resultsPath.AddIfNotFound(result.ParentDocumentPath);
			}

			foreach (ImageListViewItem item in items)
			{
				if (resultsPath.Contains(item.FileName) == false)
				{
					toBeDeleted.Add(item);
				}
			}
			listView.SuspendLayout();
			// Removals are collected first because removing inside the loop over Items would
			// change the collection being enumerated.
			foreach (var item in toBeDeleted)
			{
				listView.Items.Remove(item);
			}

			foreach (var indexedEntity in toBeAdded)
			{
				addHit(indexedEntity);
			}
			listView.ResumeLayout();
		}
	}
}
