/*
 * Models release data read from XML: the newest version string and a list of per-version entries.
 * ExistsNewerVersion compares LatestVersion against the version of the assembly that contains this
 * class. The static loaders deserialize an embedded resource string into a ReleaseInfo and return
 * only its highest-numbered ApplicationVersion.
 */
using System;
using System.Collections.Generic;
using Annotate.Core.Util;
using System.IO;

namespace Annotate.WinForms.Deployment
{
    [Serializable]
    public class ReleaseInfo
    {
        #region Properties
        public string LatestVersion { get; set; }
        public List<ApplicationVersion> Versions { get; set; }

        public bool ExistsNewerVersion
        {
            get
            {
                string currentVersionString = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // The Version constructor throws if LatestVersion is null or malformed, so reading
                // this property can throw.
                System.Version latestVersion = new System.Version(this.LatestVersion);
                System.Version currentVersion = new System.Version(currentVersionString);
                return LatestIsNewerThanCurrent(latestVersion, currentVersion);
            }
        }
        #endregion

        /// <summary>
        /// Gets the latest version for this release
        /// </summary>
        public ApplicationVersion GetLatestVersion()
        {
            // Sorts Versions in place, newest first, by negating the comparison; System.Version
            // compares component by component as numbers, so 1.10 sorts before 1.2.
            Versions.Sort(
                    delegate(ApplicationVersion v1, ApplicationVersion v2)
                    {
                        return -1 * v1.GetVersion().CompareTo(v2.GetVersion());
                    }
                );
            // An empty Versions list makes this index throw.
            return Versions[0];
        }

        /// <summary>
        /// Checks whether the latestVersion is actually newer than the current version of
        /// the app
        /// </summary>
        /// <param name="latestVersion"></param>
        /// <param name="currentVersion"></param>
        public static bool LatestIsNewerThanCurrent(System.Version latestVersion, System.Version currentVersion)
        {
            // Math.Sign maps CompareTo's result to -1, 0 or 1; equal versions give 0, so only a
            // strictly newer latest version returns true.
            return Math.Sign(latestVersion.CompareTo(currentVersion)) > 0;
        }

        
        
        public static ApplicationVersion LoadProFeatures()
        {
            return LoadFromString(global::Annotate.WinForms.Properties.Resources.ProFeatures);
        }

        public static ApplicationVersion LoadForCurrentVersion()
        {
            return LoadFromString(global::Annotate.WinForms.Properties.Resources.ReleaseInfo);
        }

        private static ApplicationVersion LoadFromString(string info)
        {
            GenericXmlSerializer<ReleaseInfo> serializer = new GenericXmlSerializer<ReleaseInfo>();
            using (StringReader reader = new StringReader(info))
            {
                ReleaseInfo releaseInfo = serializer.Load(reader);
                // A null deserialization result is returned as null and never reaches
                // GetLatestVersion.
                if (null == releaseInfo)
                {
                    return null;
                }
                return releaseInfo.GetLatestVersion();
            }
        }
    }
}
