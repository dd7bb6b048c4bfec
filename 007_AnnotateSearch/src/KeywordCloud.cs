/*
 * Holds a list of keyword counts by reference without copying it, and offers the keywords alone as
 * a lazy projection in the list's order.
 */
using System.Collections.Generic;

namespace Annotate.Search
{
    public class KeywordCloud
    {
        private readonly List<KeywordFreq> keywords;

        public IEnumerable<KeywordFreq> Frequencies
        {
            get
            {
                return keywords;
            }
        }
        public IEnumerable<string> Keywords
        {
            get
            {
                foreach (var keyword in keywords)
                {
                    yield return keyword.Keyword;
                }
            }
        }
        public KeywordCloud(List<KeywordFreq> keywords)
        {
            this.keywords = keywords;
        }

    }
}
