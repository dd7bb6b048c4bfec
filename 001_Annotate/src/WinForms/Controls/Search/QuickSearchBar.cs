/*
 * Search bar that raises Query with the entered text. Return or the search button raise it at
 * once, and text changes raise it through the delayer. Immediate queries are also added to the
 * autocomplete list and the recent searches. A spinner shows while a query runs, and the host ends
 * it with IndicateQueryComplete.
 */
using System;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.Search.UI;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Search.Settings;
using Action = Annotate.Core.Util.Action;

namespace Annotate.WinForms.Controls.Search
{
	public partial class QuickSearchBar : UserControl, ISearchQuery
	{
		public event EventHandler<TEventArgs<String>> Query;
		private ActionDelayer delayer;

		public event EventHandler KeywordsQuery;

		/// <summary>
		/// The spinner starts only when a handler exists, just before the event fires.
		/// </summary>
		private void InvokeQuery(string query)
		{
			EventHandler<TEventArgs<string>> evt = Query;
			if (evt != null)
			{
				loadingCircle1.Active = true;
				loadingCircle1.Visible = true;
				evt(this, new TEventArgs<string>(query));
			}
		}

		private readonly Button buttonKeywords;

		public QuickSearchBar()
		{
			InitializeComponent();
			// The keywords button asks for the tag cloud of the indexed keywords.
			buttonKeywords = new Button { Text = "Keywords", Location = new System.Drawing.Point(300, 2), Size = new System.Drawing.Size(70, 24), ForeColor = buttonSearch.ForeColor };
			buttonKeywords.Click += (s, e) => { var h = KeywordsQuery; if (h != null) h(this, EventArgs.Empty); };
			Controls.Add(buttonKeywords);
			// Widens the bar by the button width plus a 4-pixel gap: 70 + 4 = 74.
			Width += buttonKeywords.Width + 4;
			// Text changes reach Query through this delayer, built with this control and 250.
			delayer = new ActionDelayer(this, 250);
		}

		private void buttonSearch_Click(object sender, EventArgs e)
		{
			StoreAndInvokeQuery(textBoxQueryText.Text);
		}

		private void textBoxQueryText_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				StoreAndInvokeQuery(textBoxQueryText.Text);
			}
		}

		private void textBoxQueryText_TextChanged(object sender, EventArgs e)
		{
			// Typed text is not added to the recent searches or the autocomplete list; only Return
			// and the button do that.
			delayer.DelayAction(new Action(() => { InvokeQuery(textBoxQueryText.Text); }));
		}

		private void StoreAndInvokeQuery(string queryText)
		{
			textBoxQueryText.AutoCompleteCustomSource.Add(queryText);
			RecentSearches.Load().Add(queryText);
			InvokeQuery(queryText);
		}

		public void IndicateQueryComplete()
		{
			// Query handlers may finish on another thread, so Invoke reruns this method on the
			// control's UI thread before it touches the spinner.
			if (InvokeRequired)
			{
				Invoke(new Action(IndicateQueryComplete));
				return;
			}

			loadingCircle1.Visible = false;
			loadingCircle1.Active = false;
		}

		public bool KeywordsVisible
		{
			get { return buttonKeywords.Visible; }
			set { buttonKeywords.Visible = value; }
		}

		/// <summary>
		/// No index to search yet: the query waits no longer.
		/// </summary>
		public void IndicateIndexNotReady()
		{
			IndicateQueryComplete();
		}

		private void SearchBar_Enter(object sender, EventArgs e)
		{
			textBoxQueryText.Focus();
		}

		private void SearchBar_Load(object sender, EventArgs e)
		{
			var stringArray = RecentSearches.Load().FilesArray;
			var collection = new AutoCompleteStringCollection();
			collection.AddRange(stringArray);
			// Replaces the designer's HistoryList source with the saved recent searches, which
			// StoreAndInvokeQuery extends later.
			textBoxQueryText.AutoCompleteSource = AutoCompleteSource.CustomSource;
			textBoxQueryText.AutoCompleteCustomSource = collection;
		}

	}
}
