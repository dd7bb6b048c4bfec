/*
 * Holds the capability flags the program consults, each set once when the class is first used:
 * some are always available, others come from their own check types, and a metadata version is
 * checked on each call.
 */
using System;
using Annotate.Core.Domain;

namespace Annotate.Core.Instrumentation
{
    /// <summary>
    /// What the program can do on this machine.
    /// </summary>
    public static class ApplicationCapabilities
    {
        /// <summary>
        /// One shared available result, reused by every capability here that needs no check.
        /// </summary>
        private static readonly CapabilityCheckResult enabled = new CapabilityCheckResult(true);

        public static readonly CapabilityCheckResult BrowserIntegration = new WindowsOnlyCapability();
        public static readonly CapabilityCheckResult OnlineAnnotation = enabled;
        public static readonly CapabilityCheckResult TransparentForms = new TransparentForms();
        public static readonly CapabilityCheckResult LayersEnabled = enabled;
        public static readonly CapabilityCheckResult ManipulateExifHeader = new ManipulateExifHeader();
        public static readonly CapabilityCheckResult LocksEnabled = enabled;
        public static readonly CapabilityCheckResult Win32API = new Win32API();

        /// <summary>
        /// Metadata without a version, or of this program's version or older, can be read.
        /// </summary>
        public static CapabilityCheckResult CanReadMetadataVersion(string version)
        {
            Version parsed;
            // Null or empty counts as readable, while text that fails to parse, such as "abc", or
            // a version above the current one is not.
            bool readable = string.IsNullOrEmpty(version) ||
                            (Version.TryParse(version, out parsed) && parsed <= new Version(Metadata.CurrentVersion));
            return new CapabilityCheckResult(readable);
        }
    }
}
