using System;
using Annotate.Core.Util;

namespace Annotate.Search.UI
{
	/// <summary>
	/// The search bar: Query is raised with the text to search, KeywordsQuery when the keyword
	/// cloud is asked for.
	/// </summary>
	public interface ISearchQuery
	{
		event EventHandler<TEventArgs<String>> Query;
		event EventHandler KeywordsQuery;
		void IndicateQueryComplete();
	}
}
