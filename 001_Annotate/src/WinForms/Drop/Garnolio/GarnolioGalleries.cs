/*
 * Supplies a UrlExtractor that pulls an image address out of page HTML by matching the first
 * window.clipboardData.setData("Text", "...") call.
 */
using System.Text.RegularExpressions;
using Annotate.WinForms.OnlineAccess;

namespace Annotate.WinForms.Drop.Garnolio
{
    public static class GarnolioGalleries
    {
        public static UrlExtractor ExtractFromHtmlSource
        {
            get { return new UrlExtractor(ExtractImageUrlFromHtmlSource); }
        }

        private static Regex sourceRegex = new Regex(@"window.clipboardData.setData\(""Text"", ""(?<imageurl>[^""]+)""", RegexOptions.Compiled | RegexOptions.Singleline);

        private static string ExtractImageUrlFromHtmlSource(string html)
        {
            Match match = sourceRegex.Match(html);
            // Without a match the named group's value is an empty string, so callers receive ""
            // rather than null.
            return match.Groups["imageurl"].Value;
        }
    }
}
