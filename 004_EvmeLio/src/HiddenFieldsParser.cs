/*
 * Pulls single values out of gallery HTML using fixed-pattern regexes and a plain text search.
 */
using System;
using System.Text.RegularExpressions;

namespace EvmeLio
{
    /// <summary>
    /// Class used to parse hidden fields.
    /// </summary>
    public class HiddenFieldsParser
    {
        private static readonly Regex regex = new Regex("<input type=\"hidden\" name=\"userid\" value=\"(?<value>[^\"]+)\" />", RegexOptions.Compiled | RegexOptions.Singleline);
        private static readonly Regex regexRefresh = new Regex("<meta http-equiv=\"refresh\" content=\"1; URL=(?<value>[^\"]+)\" />", RegexOptions.Compiled | RegexOptions.Singleline);

        public static string ParseUserIdHiddenField(string html)
        {
            // A page without the hidden userid input yields an empty string, because a failed
            // match's group value is empty.
            string result = regex.Match(html).Groups["value"].Value;
            return result;
        }

        public static Uri ParseRefreshUrl(string html)
        {
            string result = regexRefresh.Match(html).Groups["value"].Value;
            // When no refresh tag matches, the empty string makes the Uri constructor throw
            // UriFormatException.
            return new Uri(result);
        }

        public static bool ParseIsAdmin(string source)
        {
            return source.IndexOf("ADMIN OPTIONS") >= 0;
        }
    }
}
