/*
 * Turns the Mantis upload module on when a picture carries a title annotation whose text exactly
 * matches the enabling text, and records the flag through ExportModulesConfig.
 */
#region

using System;
using Annotate.Core.Domain;

#endregion

namespace Annotate.WinForms.Export.Modules.Mantis
{
    public static class MantisModule
    {
        public const string ModuleID = "UploadExportedJpegToMantis";

        // this text in a title annotation must be present to turn on the Mantis functionality.
        public const string EnablingCode = "enable:CCFF7BC9-0718-4F89-A19B-537D2A02B002";

        /// <summary>
        /// Reads the config from disk on every access, and a missing entry counts as disabled.
        /// </summary>
        public static bool IsEnabled
        {
            get
            {
                ExportModulesConfig config = ExportModulesConfig.Load();
                ModuleEntry entry = config.GetModuleEntryByID(ModuleID);
                if (entry == null)
                {
                    return false;
                }
                return entry.Enabled;
            }
        }

        /// <summary>
        /// Loads the config, adds the entry if it is absent, marks it enabled and saves, so
        /// repeated calls leave a single enabled entry.
        /// </summary>
        public static void Enable()
        {
            ExportModulesConfig config = ExportModulesConfig.Load();
            ModuleEntry entry = config.GetModuleEntryByID(ModuleID);
            if (entry == null)
            {
                entry = new ModuleEntry {ModuleID = ModuleID};
                config.Add(entry);
            }
            entry.Enabled = true;
            config.Save();
        }

        public static void InspectPicture(Picture p)
        {
            if (p == null)
            {
                return;
            }
            // Only the first layer is scanned, and the text must match exactly, including case;
            // the first match enables the module and ends the scan.
            foreach (Annotation a in p.Metadata.Layers[0].Annotations)
            {
                if (a.Type == AnnotationType.TitleAnnotation
                    && a.Text == EnablingCode)
                {
                    Enable();
                    return;
                }
            }
        }
    }
}
