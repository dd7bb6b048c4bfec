/*
 * Pulls the value attribute of a named hidden input out of HTML, giving "" when nothing matches.
 */
using System.Text.RegularExpressions;

namespace Annotate.Http.HTML {
    public static class FieldParser
    {
        public static string ParseField(string html, string fieldName)
        {
            var regex = GetRegex(fieldName);
            return regex.Match(html).Groups["value"].Value;
        }

        static Regex GetRegex(string inputName)
        {
            // Matches only type, name, value in that order, double-quoted, with a non-empty value.
            return new Regex(@"<input type=""hidden"" name=""" + inputName + @""" value=""(?<value>[^""]+)"".*/>", RegexOptions.Singleline);
        }
    }
}
