/*
 * Turns the upload page into category and album choices by cutting each named select element out
 * of the HTML and reading its options through XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace EvmeLio
{
    public class UploadTargetsParser
    {
        private static Regex regex = new Regex("<option( selected=\"selected\" )? value=\"(?<value>[^\"]+)\" >\\s*(?<option>[^<]+)</option>", RegexOptions.Compiled | RegexOptions.Singleline);

        public static UploadTargets ParseHtml(string source)
        {
            var categories = ParseSelect(source, "category", TargetType.Category);
            var albums = ParseSelect(source, "albumsel", TargetType.Album);

            var targets = new UploadTargets(categories, albums);
            return targets;
        }

        private static List<UploadTarget> ParseSelect(string source, string selectName, TargetType type)
        {
            // A permission-denied notice stops parsing with an ApplicationException instead of
            // returning empty lists.
            if (source.IndexOf("Sorry, you don't have permission to upload photos.") > 0) {
                throw new ApplicationException("You do not have permission to upload photos");
            }
            var selectStartString = "<select name=\"" + selectName + "\">";
            int start = source.IndexOf(selectStartString);
            if (start < 0) {
                Trace.WriteLine("Could not locate select for " + selectName);
                // A missing select gives an empty list, so a page that lacks albums still yields
                // its categories.
                return new List<UploadTarget>();
            }
            string selectEndString = "</select>";
            // The closing tag is searched from the select's start, so the first </select> after it
            // ends the slice.
            int end = source.IndexOf(selectEndString, start);
            if (end < 0) {
                throw new ApplicationException("Could not locate select for categories");
            }
            end = end + selectEndString.Length;

            var selectHtml = source.Substring(start, end - start);
            selectHtml = HttpUtility.HtmlDecode(selectHtml);
            // After HtmlDecode, bare ampersands are escaped again so LoadXml accepts them: a label
            // "Cats &amp; Dogs" decodes to "Cats & Dogs", is re-escaped to "Cats &amp; Dogs", and
            // InnerText returns "Cats & Dogs".
            selectHtml = selectHtml.Replace("&", "&amp;");

            var doc = new XmlDocument();
            doc.LoadXml(selectHtml);
            var options = doc.SelectNodes("/select/option");

            var list = new List<UploadTarget>();
            foreach (XmlNode node in options) {
                var value = node.Attributes["value"].Value;
                var label = node.InnerText;
                // The option's value attribute becomes the ID sent in the upload form, and its
                // text becomes the label.
                list.Add(new UploadTarget{ ID = value, Type = type, Label = label});
            }
            return list;
        }
    }
}
