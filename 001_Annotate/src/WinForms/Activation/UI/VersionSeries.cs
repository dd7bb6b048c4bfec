/*
 * Keeps an ordered record of installed program versions, each stored as its string form with the
 * local time it was added, and turns that record into XML and back through GenericXmlSerializer.
 * AddVersion appends, Contains matches by string, and GetLastVersion reads the entry appended most
 * recently. A small factory alongside hands out the shared AnnotateActivator instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Annotate.Core.Util;
using Annotate.WinForms;
using System.Deployment.Application;

namespace Annotate.WinForms.Activation.UI
{
    public class AnnotateActivatorFactory
    {
        public static IAnnotateActivator GetActivator()
        {
            return AnnotateActivator.Instance;
        }
    }

    public class VersionInfo
    {
        public string Version { get; set; }
        public DateTime InstallDate { get; set; }
    }

    public class VersionSeries
    {
        public List<VersionInfo> Versions { get; set; }

        /// <summary>
        /// Creates the list on first use, so a series loaded with no entries still accepts
        /// versions.
        /// </summary>
        public void AddVersion(Version version)
        {
            if (Versions == null)
            {
                Versions = new List<VersionInfo>();
            }

            Versions.Add(new VersionInfo() { Version = version.ToString(), InstallDate = DateTime.Now });
        }

        public bool Contains(Version version)
        {
            if (Versions == null)
            {
                return false;
            }

            return Versions.Exists(delegate(VersionInfo vi) { return vi.Version == version.ToString(); });
        }

        private void Save(TextWriter writer)
        {
            GenericXmlSerializer<VersionSeries> serializer = new GenericXmlSerializer<VersionSeries>();
            serializer.Save(this, writer);
        }

        public string AsXml()
        {
            using (StringWriter writer = new StringWriter())
            {
                Save(writer);

                return writer.ToString();
            }
        }

        public static VersionSeries Load(TextReader reader)
        {
            GenericXmlSerializer<VersionSeries> serializer = new GenericXmlSerializer<VersionSeries>();
            return serializer.Load(reader);
        }

        /// <summary>
        /// Returns the entry appended last, not the highest number, and falls back to 1.30.0 when
        /// there are none. A stored string that Version cannot parse makes the constructor throw.
        /// </summary>
        public Version GetLastVersion()
        {
            if (Versions == null || Versions.Count == 0)
            {
                return new Version(1,30, 0);
            }

            // last version is the last one I installed
            string last = Versions[Versions.Count - 1].Version;
            return new Version(last);
        }
    }
}
