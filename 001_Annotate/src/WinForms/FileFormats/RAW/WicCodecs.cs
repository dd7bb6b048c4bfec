/*
 * Answers whether a registered image codec handles a file extension, by reading the registry. The
 * codec CLSIDs are the subkey names under a fixed category key's Instance key. Each codec's own
 * CLSID key carries a FileExtensions value, which is split into separate extensions. The result is
 * gathered once into a case-insensitive set and reused for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Annotate.Core.Util;
using Microsoft.Win32;

namespace Annotate.WinForms.FileFormats.RAW
{
    public class WicCodecs
    {
        /// <summary>
        /// Filled on first access and never refreshed, so codecs registered after that point are
        /// not seen.
        /// </summary>
        private static Set<string> availableExtensions;
        private static Set<string> AvailableExtensions
        {
            get
            {
                if (availableExtensions == null)
                {
                    // The comparer makes lookups ignore case, so ".NEF" and ".nef" match.
                    // Duplicate extensions from several codecs collapse into one entry.
                    availableExtensions = new Set<string>(GetAvailableExtensions(),
                                                          StringComparer.InvariantCultureIgnoreCase);
                }
                return availableExtensions;
            }
        }

        /// <summary>
        /// Lazy iterator: the registry is only read while the Set constructor enumerates it.
        /// </summary>
        private static IEnumerable<string> GetAvailableExtensions()
        {
            IEnumerable<string> decoders = GetDecoderClsIds();
            foreach (string clsId in decoders)
            {
                foreach (string ext in GetFileFormats(clsId))
                {
                    yield return ext;
                }
            }
        }

        /// <summary>
        /// Apart from case, the extension is compared exactly as the registry lists it, so whether
        /// a leading dot is needed depends on those strings.
        /// </summary>
        public static bool IsCodecAvailable(string fileExtension)
        {
            return AvailableExtensions.Contains(fileExtension);
        }

        private static IEnumerable<string> GetFileFormats(string codecClsId)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID\\" + codecClsId))
            {
                if (key == null)
                {
                    // A CLSID with no key of its own, or with no FileExtensions value, contributes
                    // no extensions rather than failing.
                    return new string[] { };
                }
                string extensions = (string)key.GetValue("FileExtensions");
                if (extensions == null)
                {
                    return new string[] { };
                }
                // Spaces and commas both separate entries, and empty pieces are dropped, so ".nef,
                // .nrw" gives ".nef" and ".nrw".
                string[] exts = extensions.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                return exts;
            }
        }

        private static IEnumerable<string> GetDecoderClsIds()
        {
            using (RegistryKey categories = Registry.ClassesRoot.OpenSubKey("CLSID\\{7ED96837-96F0-4812-B211-F13C24117ED3}\\Instance\\", false))
            {
                if (categories == null)
                {
                    // Without the category key no codec is found, and every extension check
                    // returns false.
                    return new string[] { };
                }
                // Each subkey name is used as a codec CLSID by GetFileFormats.
                return categories.GetSubKeyNames();
            }
        }
    }

}
