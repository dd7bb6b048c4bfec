/*
 * Pulls an <img> src value out of an HTML fragment, removing the ";annotated!" marker in both raw
 * and percent-encoded form; it returns "" when nothing matches.
 */
using System.Text.RegularExpressions;

namespace Annotate.WinForms.OnlineAccess
{
    public class FragmentExtractor
    {
        /// <summary>
        /// The greedy ".*" with Singleline picks the last src="..." after the first "&lt;img " when
        /// a fragment holds several.
        /// </summary>
        private static Regex fragmentRegex = new Regex(@"<img .*src=""(?<imageurl>[^""]+)""", RegexOptions.Compiled | RegexOptions.Singleline);

        public static string ExtractImageSource(string html)
        {
            Match match = fragmentRegex.Match(html);
            string imageUrl = match.Groups["imageurl"].Value;
            imageUrl = imageUrl.Replace(";annotated%21", "");
            imageUrl = imageUrl.Replace(";annotated!", "");

            return imageUrl;
        }
    }
}
