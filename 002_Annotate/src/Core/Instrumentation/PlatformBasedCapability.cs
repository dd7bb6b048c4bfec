using System;
using System.Collections.Generic;

namespace Annotate.Core.Instrumentation
{
    /// <summary>
    /// Available on the listed platforms only.
    /// </summary>
    public class PlatformBasedCapability : CapabilityCheckResult
    {
        public PlatformBasedCapability(List<PlatformID> platforms)
            : base(platforms.Contains(Environment.OSVersion.Platform))
        {
        }
    }
}
