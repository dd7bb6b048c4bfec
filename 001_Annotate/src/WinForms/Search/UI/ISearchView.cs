using System;
using System.Collections.Generic;
using Annotate.Core.Util;
using Annotate.WinForms.Controllers.Keywords.TagClouds;

namespace Annotate.Search.UI
{
	/// <summary>
	/// Shows the hits of a search. Hits may arrive on any thread. TagCloud may be null where the
	/// view has no cloud.
	/// </summary>
	public interface ISearchView
	{
		ISearchQuery Query { get; }
		ITagCloud TagCloud { get; }
		event EventHandler<TEventArgs<IndexedEntity>> Activate;
		void AddHit(IndexedEntity hit);
		void RemoveHit(IndexedEntity hit);
		void IndicateQueryStarted(string queryText);
		void IndicateQueryComplete(List<IndexedEntity> results);
	}
}
