/*
 * Wraps a SearchController and ties it to the shared FileIndexer. When indexing finishes or the
 * index is updated, the search index is reloaded, and an upcoming purge closes it first. Before
 * each query the search is cancelled when expert features are unavailable, or the user is asked to
 * set up indexing when there is no index. Dispose detaches from the indexer and disposes the inner
 * controller, which an implicit conversion exposes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.Search.UI;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Content;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Search;
using Annotate.WinForms.Search.Settings;
using HelperForms;

namespace Annotate.WinForms.Controllers
{
	public class SearchWorkflowController : IDisposable
	{
		private readonly Shader shader;
		private readonly IWin32Window parent;
		private SearchController controller;
		private readonly IPictureFactory pictureFactory;

		public SearchWorkflowController(ISearchView view, Action<IndexedEntity> activateFile, IFieldParser fieldParser, Shader shader, IWin32Window parent, IPictureFactory pictureFactory)
		{
			this.shader = shader;
			this.pictureFactory = pictureFactory;
			this.parent = parent;
			controller = new SearchController(LocalFolders.GetAndCreateIndexDir(), view, activateFile, fieldParser);
			// Reads FileIndexer.Instance.Cloud on every call, so the controller gets the indexer's
			// value at that moment rather than one captured here.
			controller.CloudGetter = () =>
			                         {
			                         	return FileIndexer.Instance.Cloud;
			                         };
			controller.BeforeQuery += controller_BeforeQuery;
			FileIndexer.Instance.Finished += Instance_Finished;
			FileIndexer.Instance.BeforeIndexPurged += Instance_BeforeIndexPurged;
			FileIndexer.Instance.AfterIndexPurged += Instance_AfterIndexPurged;
			FileIndexer.Instance.IndexUpdated += Instance_IndexUpdated;
		}

		void Instance_IndexUpdated(object sender, EventArgs e)
		{
			controller.ReloadIndex();
		}

		void Instance_AfterIndexPurged(object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// The index is closed before the indexer purges it, so the search side holds no open index
		/// during the purge.
		/// </summary>
		void Instance_BeforeIndexPurged(object sender, EventArgs e)
		{
			controller.CloseIndex();
		}

		void Instance_Finished(object sender, EventArgs e)
		{
			controller.ReloadIndex();
		}

		void controller_BeforeQuery(object sender, CancelEventArgs e)
		{
			if(TrialController.Instance.CheckExpertFeaturesAvailable() == false)
			{
				e.Cancel = true;
				return;
			}

			CheckIfIndexExists(e);
		}

		/// <summary>
		/// Sets Cancel when indexing is needed but the user declines it. While the indexer is
		/// already running, the query goes ahead with no dialogs. Otherwise, OK on the first dialog
		/// opens the options dialog with indexing preset on, and the query is cancelled if that
		/// dialog is cancelled or indexing is turned off there. Any other result from the first
		/// dialog also cancels.
		/// </summary>
		public void CheckIfIndexExists(CancelEventArgs args)
		{
			if(IndexedFolders.AreEmpty || !FileIndexer.Instance.IndexExists)
			{
				if(FileIndexer.Instance.IsRunning)
					return;

				using(var enableIndexing = new EnableIndexingDialog())
				{
					var res = shader.ShowDialog(enableIndexing, parent);
					if(res == DialogResult.OK)
					{
						using(var indexingOptions = new IndexingOptionsDialog())
						{
							indexingOptions.PictureFactory = pictureFactory;
							indexingOptions.EnableIndexing = true;
							res = shader.ShowDialog(indexingOptions, parent);

							if(res == DialogResult.Cancel || indexingOptions.EnableIndexing == false)
								args.Cancel = true;
						}
					}
					else
					{
						args.Cancel = true;
					}
				}
			}
		}

		public static implicit operator SearchController(SearchWorkflowController c)
		{
			return c.controller;
		}

		public void Dispose()
		{
			// These handlers are on a singleton, and without removing them it would keep this
			// object reachable and keep calling the disposed controller.
			FileIndexer.Instance.Finished -= Instance_Finished;
			FileIndexer.Instance.BeforeIndexPurged -= Instance_BeforeIndexPurged;
			FileIndexer.Instance.AfterIndexPurged -= Instance_AfterIndexPurged;
			FileIndexer.Instance.IndexUpdated -= Instance_IndexUpdated;
			controller.Dispose();
		}
	}
}
