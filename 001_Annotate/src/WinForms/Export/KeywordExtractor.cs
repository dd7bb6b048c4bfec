/*
 * Picks keywords out of annotation text using a few ordered rules, and returns an empty list when
 * none of them applies.
 */
#region

using System.Collections.Generic;
using Annotate.Core.Domain;

#endregion

namespace Annotate.WinForms.Export
{
    public class KeywordExtractor : IKeywordExtractor
    {
        private readonly char[] delimiters = { ' ', ',', '.', '-', '/', '*', '+', '!',
                                               '@', '#', '$', '%', '^', '&', '*', 
                                               '(', ')', '"', ';', '\\', '[', ']', 
                                               '=', '|', '<', '>', '?', '!', '_', 
                                               '{', '}', '§', ';', '`', '°', '~'};

        private readonly char[] simpleDelimiters = new[] { ',', ';' };

        /// <summary>
        /// Rules are tried in order and the first match wins. A short capitalized phrase of up to
        /// four words becomes one keyword ("New York City"). A comma- or semicolon-separated list
        /// of single words becomes one keyword each ("apple, pear;plum" gives apple, pear and
        /// plum). A lone word with no delimiter at either end is kept as is ("sunset"). Anything
        /// else, such as "sunset!" or a sentence, yields nothing.
        /// </summary>
        public List<string> ExtractKeywords(string text)
        {
            var ret = new List<string>();

            if (string.IsNullOrEmpty(text)) { return ret; }

            string trimmed = text.Trim();
            string[] words = trimmed.Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);

            // Whitespace-only text gives zero words, TrueForAll on an empty array is true, and an
            // empty string is returned as the keyword.
            if (words.Length <= 4 
                && System.Array.TrueForAll(words, IsCapitalizedOrShort))
            {
                ret.Add(text.Trim());
                return ret;
            }

            string trimEnd = text.TrimEnd();
            if (!EndsWithPunctuation(trimEnd))
            {
                string[] simpleParts = text.Split(simpleDelimiters);
                if (simpleParts.Length > 1 &&
                    System.Array.TrueForAll(simpleParts, IsSingleWord) )                    
                {
                    foreach (string part in simpleParts)
                    {
                        ret.Add(part.Trim());
                    }
                    return ret;
                }
            }


            // Leading spaces survive TrimEnd but are stripped here as delimiters, so text with a
            // delimiter at either end fails the equality check.
            string candidate = trimEnd.Trim(delimiters);
            if (candidate == trimEnd && -1 == candidate.IndexOf(' '))
            {
                ret.Add(candidate);
                return ret;
            }

            return ret;
        }

        private bool EndsWithPunctuation(string trimEnd)
        {
            return trimEnd.EndsWith(".")
                || trimEnd.EndsWith("?")
                || trimEnd.EndsWith("!");
        }

        // is a single word, no spaces anywhere
        private bool IsSingleWord(string candidate)
        {
            string trim = candidate.Trim();
            return trim.Length > 0 && -1 == trim.IndexOf(' ');
        }

        // broaches on rule set, but that's the price to pay... "test!" and "a !" makes little difference to the human ear
        private bool IsCapitalizedOrShort(string candidate)
        {
            if (candidate.Length == 0) { return false; }
            if (EndsWithPunctuation(candidate)) { return false; }

            // Words of one to three characters pass regardless of case, unless they end in '.',
            // '?' or '!'.
            if (candidate.Length > 0 && candidate.Length <= 3) { return true; }
            return candidate.Length > 0 && char.IsUpper(candidate, 0);
        }
    }
}
