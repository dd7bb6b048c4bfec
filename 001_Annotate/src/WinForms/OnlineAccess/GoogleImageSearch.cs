/*
 * Extracts the imgurl query value from a Google image result link in HTML, returning "" when
 * absent.
 */
using System.Text.RegularExpressions;

namespace Annotate.WinForms.OnlineAccess
{
    public class GoogleImageSearch
    {
        public static string ExtractFromFragment(string html)
        {
            var regex = new Regex(@"http://images\.google\..+/imgres\?imgurl=(?<imageurl>[^""]+)&imgrefurl=", RegexOptions.Compiled | RegexOptions.Singleline);
            // The value is returned exactly as it appears in the link, without URL decoding.
            return regex.Match(html).Groups["imageurl"].Value;
        }
    }
}
