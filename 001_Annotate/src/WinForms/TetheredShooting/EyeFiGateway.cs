/*
 * Finds folder sources from an XML settings file. EnumFolders goes on only when a folder named by
 * the literal exists under local application data and Settings.xml exists in a folder of the same
 * name under roaming application data. ParseSettings then deserializes that file into the Config
 * type and makes one EyeFiSourceView for each Raw or Jpeg media entry whose folder exists. Any
 * exception on the way is traced and yields an empty list, because AddRange is the only step that
 * fills the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Annotate.Core.Util;

namespace Annotate.WinForms.TetheredShooting
{
    public class EyeFiGateway
    {
        public IEnumerable<EyeFiSourceView> EnumFolders()
        {
            var sourceViews = new List<EyeFiSourceView>();
            try
            {
                var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var path = Path.Combine(root, "Eye-Fi");
                var exists = Directory.Exists(path);
                // The local folder only gates the search; nothing inside it is read.
                if (exists)
                {
                    var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    var settingsFolder = Path.Combine(appData, "Eye-Fi");
                    if (Directory.Exists(settingsFolder))
                    {
                        var settingsPath = Path.Combine(settingsFolder, "Settings.xml");

                        if (File.Exists(settingsPath))
                            sourceViews.AddRange(ParseSettings(settingsPath));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Could not enum EyeFi folders: " + ex);
            }
            return sourceViews;
        }

        private IEnumerable<EyeFiSourceView> ParseSettings(string settingsPath)
        {
            var sourceViews = new List<EyeFiSourceView>();
            var ser = new GenericXmlSerializer<global::Config>{Encoding = Encoding.UTF8};
            var cfg = ser.Load(settingsPath);
            // A null result from the loader means no sources, not an error.
            if (cfg == null)
                return sourceViews;
            if (cfg.Cards != null)
            {
                foreach (var card in cfg.Cards)
                {
                    if (card.MediaTypes != null)
                    {
                        foreach (var media in card.MediaTypes)
                        {
                            // Video and any other type are skipped, so this path never builds a
                            // Video view.
                            if (media.Type == (byte)MediaType.Raw || media.Type == (byte)MediaType.Jpeg)
                            {
                                var folder = media.Folder;
                                // Directory.Exists returns false for a null or empty path, so an
                                // entry without a Folder element is skipped with a trace instead
                                // of throwing.
                                if (Directory.Exists(folder))
                                {
                                    sourceViews.Add(new EyeFiSourceView(folder, (MediaType)media.Type));
                                }
                                else
                                    Trace.WriteLine("EyeFi: Skipping directory " + folder);
                            }
                        }
                    }
                }
            }
            return sourceViews;
        }
    }
}
