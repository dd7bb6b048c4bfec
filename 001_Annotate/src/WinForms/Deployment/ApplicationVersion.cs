/*
 * Holds one release's version string and feature list; GetVersion parses the string into a
 * System.Version so versions can be compared.
 */
using System;
using System.Collections.Generic;

namespace Annotate.WinForms.Deployment
{
    [Serializable]
    public class ApplicationVersion
    {
        public string Version { get; set; }
        public List<Feature> Features { get; set; }

        public System.Version GetVersion()
        {
            return new System.Version(Version);
        }
    }
}
