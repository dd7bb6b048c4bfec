/*
 * XML-backed list of module entries, stored as exportmodules.xml in the plugins folder. Load
 * returns an empty config when the folder is missing or the serializer yields null. Save creates
 * the folder when needed.
 */
#region

using System.Collections.Generic;
using System.Security.AccessControl;
using Annotate.Core.Util;
using Annotate.WinForms.Content;
using System.IO;

#endregion

namespace Annotate.WinForms.Export.Modules
{
    /* This class and its siblings deal with individual export modules which can be turned on or off. For the moment, this only affects the Mantis
     * functionality */

    public class ExportModulesConfig
    {
        public List<ModuleEntry> Modules { get; set; }

        private static GenericXmlSerializer<ExportModulesConfig> Serializer
        {
            get { return new GenericXmlSerializer<ExportModulesConfig>(); }
        }

        public void Add(ModuleEntry entry)
        {
            // Modules can be null, so the list is created on the first add.
            if (Modules == null) { Modules = new List<ModuleEntry>(); }

            Modules.Add(entry);
        }

        public ModuleEntry GetModuleEntryByID(string moduleID)
        {
            if (Modules == null) { return null; }
            // Returns the first entry whose ID matches exactly (case-sensitive), or null.
            return Modules.Find(entry => entry.ModuleID == moduleID);
        }

        public void Save()
        {
            string dir = LocalFolders.GetAndCreatePluginsDir();
            string path = Path.Combine(dir, "exportmodules.xml");
            Serializer.Save(this, path);
        }

        public static ExportModulesConfig Load()
        {
            // Load only reads, so a missing folder is answered with an empty config rather than
            // being created.
            string dir = LocalFolders.GetPluginsDir();
            if (!Directory.Exists(dir))
            {
                return new ExportModulesConfig {Modules = new List<ModuleEntry>()};
            }
            string path = Path.Combine(dir, "exportmodules.xml");
            var result = Serializer.Load(path);
            if (result == null)
            {
                result = new ExportModulesConfig { Modules = new List<ModuleEntry>() };
            }
            return result;
        }
    }
}
