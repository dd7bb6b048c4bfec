/*
 * A user control that lays out a quick search bar, a results view and a view selector, and acts as
 * the ISearchView that a SearchWorkflowController drives. The controller's hit and query-state
 * calls are passed on to the SearchHits owned by the results control. When the search bar raises
 * Query, the old hits are cleared first. Activating a hit sends its parent document path and its
 * id field to the batch controller, if one is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls.Search;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.Search.UI;

namespace Annotate.WinForms.Controls.Search
{
	public class SearchPad : UserControl, ISearchView
	{
		private SearchWorkflowController searchController;
		private BatchController batchController;


		public BatchController BatchController
		{
			get { return batchController; }
			set { batchController = value; }
		}

		public Annotate.WinForms.Controllers.Keywords.TagClouds.ITagCloud TagCloud
		{
			get { return null; }
		}

		public SearchPad()
		{
			InitializeComponent();
			this.searchBar1.Query += new EventHandler<TEventArgs<string>>(searchBar1_Query);

			// The SearchHits belongs to the results control, and this pad only forwards calls to
			// it.
			this.hits = this.searchResults1.SearchHits;
		}

		public event EventHandler Close;

		protected void OnClose()
		{
			var handler = Close;
			if (handler != null) handler(this, new EventArgs());
		}

		public ISearchQuery Query
		{
			get { return this.searchBar1; }
		}

		public event EventHandler<TEventArgs<IndexedEntity>> Activate
		{
			add { searchResults1.Activate += value; }
			remove { searchResults1.Activate -= value; }
		}

		private SearchHits hits;

		private void searchBar1_Query(object sender, TEventArgs<string> e)
		{
			hits.Clear();
		}

		public void AddHit(IndexedEntity hit)
		{
			hits.AddIncrementalHit(hit);
		}

		public void RemoveHit(IndexedEntity hit)
		{
			hits.RemoveHit(hit);
		}

		/// <summary>
		/// The search bar is told first, and then the hits are synchronised with the final entity
		/// list.
		/// </summary>
		public void IndicateQueryComplete(List<IndexedEntity> entities)
		{
			searchBar1.IndicateQueryComplete();
			hits.IndicateQueryComplete(entities);
		}

		public void IndicateQueryStarted(string queryText)
		{
			hits.IndicateQueryStarted(queryText);
		}

		private void SearchPad_Load(object sender, EventArgs e)
		{
		}

		private void ActivateHit(IndexedEntity hit)
		{
			if (batchController != null)
			{
				var id = hit.Get("id");
				batchController.AddFileAnnotate(hit.ParentDocumentPath, id);
			}
			// Holding Ctrl while activating keeps the pad open, so several hits can be sent in
			// turn; without Ctrl, Close is raised.
			if ((ModifierKeys & Keys.Control) == 0) OnClose();
		}


		private void SearchPad_Enter(object sender, EventArgs e)
		{
			this.searchBar1.Focus();
		}

		private void viewSelector1_SelectedViewChanged(object sender, EventArgs e)
		{
			this.searchResults1.View = this.viewSelector1.SelectedView;
		}

		public void Initialize(Shader shader, IWin32Window parent, IPictureFactory pf)
		{
			// The controller gets this pad as its view and ActivateHit as the handler for
			// activated hits; until this runs, no search controller exists and nothing drives the
			// pad.
			searchController = new SearchWorkflowController(this, ActivateHit, FieldParser.Create(), shader, parent, pf);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			// The controller is disposed after the base control, and only if Initialize has
			// created one.
			if (searchController != null)
				searchController.Dispose();
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;

		private QuickSearchBar searchBar1;
		private SearchResults searchResults1;
		private System.Windows.Forms.Panel panel1;
		private ViewSelector viewSelector1;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchPad));
			this.panel1 = new System.Windows.Forms.Panel();
			this.searchResults1 = new Annotate.WinForms.Controls.Search.SearchResults();
			this.searchBar1 = new Annotate.WinForms.Controls.Search.QuickSearchBar();
			this.viewSelector1 = new Annotate.WinForms.Controls.ViewSelector();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.searchBar1);
			this.panel1.Controls.Add(this.viewSelector1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// searchResults1
			// 
			resources.ApplyResources(this.searchResults1, "searchResults1");
			this.searchResults1.Name = "searchResults1";
			this.searchResults1.View = default(Manina.Windows.Forms.View);
			// 
			// searchBar1
			// 
			resources.ApplyResources(this.searchBar1, "searchBar1");
			this.searchBar1.KeywordsVisible = false;
			this.searchBar1.Name = "searchBar1";
			// 
			// viewSelector1
			// 
			resources.ApplyResources(this.viewSelector1, "viewSelector1");
			this.viewSelector1.Name = "viewSelector1";
			this.viewSelector1.SelectedViewChanged += new System.EventHandler(this.viewSelector1_SelectedViewChanged);
			// 
			// SearchPad
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.searchResults1);
			this.Controls.Add(this.panel1);
			this.Name = "SearchPad";
			this.Load += new System.EventHandler(this.SearchPad_Load);
			this.Enter += new System.EventHandler(this.SearchPad_Enter);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
