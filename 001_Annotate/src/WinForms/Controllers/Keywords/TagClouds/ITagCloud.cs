using System;
using Annotate.Core.Util;
using Annotate.Search;

namespace Annotate.WinForms.Controllers.Keywords.TagClouds
{
    /// <summary>
    /// A window showing keywords sized by their count. Query is raised with the keyword clicked.
    /// </summary>
    public interface ITagCloud
    {
        event EventHandler<TEventArgs<String>> Query;
        void ClearKeywords();
        void AddKeyword(KeywordFreq kw);
        void Show();
    }
}
