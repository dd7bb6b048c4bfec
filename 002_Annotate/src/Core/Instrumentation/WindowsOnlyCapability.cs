/*
 * Defines capabilities whose platform list is every Windows PlatformID value, passed to the
 * PlatformBasedCapability base at construction. The three empty subclasses share that list and
 * differ only by type.
 */
using System;
using System.Collections.Generic;

namespace Annotate.Core.Instrumentation
{
    public class WindowsOnlyCapability : PlatformBasedCapability
    {
        public WindowsOnlyCapability() : base(WindowsPlatforms)
        {
        }

        /// <summary>
        /// Builds a new list on each read, so no instance shares or alters another instance's list.
        /// </summary>
        private static List<PlatformID> WindowsPlatforms
        {
            get
            {
                return new List<PlatformID>(
                    new PlatformID[]
                        {
                            PlatformID.Win32NT,
                            PlatformID.Win32S,
                            PlatformID.Win32Windows,
                            PlatformID.WinCE
                        });
            }
        }

    }

    public class ManipulateExifHeader : WindowsOnlyCapability
    {
    }

    public class TransparentForms : WindowsOnlyCapability
    {
    }

    public class Win32API : WindowsOnlyCapability
    {
    }
}
