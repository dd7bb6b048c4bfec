using System;
using System.Collections.Generic;
using System.ComponentModel;
using Annotate.Core;
using Annotate.Core.Util;
using Annotate.WinForms.Controllers.Keywords.TagClouds;

namespace Annotate.Search.UI
{
	/// <summary>
	/// Runs the queries of a search view on the index at indexDir and hands the hits back to the
	/// view. BeforeQuery may cancel a query before it starts.
	/// </summary>
	public class SearchController : IDisposable
	{
		private readonly ISearchView view;
		private readonly Action<IndexedEntity> activate;
		private readonly AsyncSearch search;
		private ITagCloud tagCloud;

		public event CancelEventHandler BeforeQuery;

		public System.Func<KeywordCloud> CloudGetter { get; set; }

		public AsyncSearch Search
		{
			get { return search; }
		}

		public SearchController(string indexDir, ISearchView view, Action<IndexedEntity> activate, IFieldParser fieldParser)
		{
			this.view = view;
			this.activate = activate;
			search = new AsyncSearch(new SearchGateway(indexDir, fieldParser.AllFields));
			view.Query.Query += view_Query;
			view.Query.KeywordsQuery += view_KeywordsQuery;
			view.Activate += view_Activate;
		}

		private void view_Query(object sender, TEventArgs<string> e)
		{
			RunQuery(e.Value, search.QueryAnnotation);
		}

		private void tagCloud_Query(object sender, TEventArgs<string> e)
		{
			RunQuery(e.Value, search.QueryKeyword);
		}

		private void view_Activate(object sender, TEventArgs<IndexedEntity> e)
		{
			activate(e.Value);
		}

		/// <summary>
		/// A cancelled query still completes, with no hits, so the view stops waiting.
		/// </summary>
		private void RunQuery(string text, System.Action<string, System.Action<IndexedEntity>, System.Action<List<IndexedEntity>>> query)
		{
			var args = new CancelEventArgs();
			var handler = BeforeQuery;
			if (handler != null) handler(this, args);
			if (args.Cancel)
			{
				view.IndicateQueryComplete(new List<IndexedEntity>());
				return;
			}
			view.IndicateQueryStarted(text);
			query(text, view.AddHit, view.IndicateQueryComplete);
		}

		/// <summary>
		/// The view's cloud is taken once, so a click raises one query however often it is shown.
		/// </summary>
		private void view_KeywordsQuery(object sender, EventArgs e)
		{
			if (tagCloud == null)
			{
				tagCloud = view.TagCloud;
				if (tagCloud == null) return;
				tagCloud.Query += tagCloud_Query;
			}
			tagCloud.ClearKeywords();
			var cloud = CloudGetter != null ? CloudGetter() : null;
			if (cloud != null)
			{
				foreach (var keyword in cloud.Frequencies)
					tagCloud.AddKeyword(keyword);
			}
			tagCloud.Show();
		}

		public void ReloadIndex()
		{
			search.Gateway.Reload();
		}

		public void CloseIndex()
		{
			search.Gateway.Close();
		}

		public void Dispose()
		{
			view.Query.Query -= view_Query;
			view.Query.KeywordsQuery -= view_KeywordsQuery;
			view.Activate -= view_Activate;
			if (tagCloud != null) tagCloud.Query -= tagCloud_Query;
			search.Gateway.Close();
		}
	}
}
