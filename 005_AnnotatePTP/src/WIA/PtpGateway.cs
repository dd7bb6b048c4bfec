namespace Annotate.PTP.WIA {
    using System;
    using Annotate.WIA2;

    /// <summary>
    /// Auto picks the library by Windows version.
    /// </summary>
    public enum PtpLibrary {
        Auto,
        Wpd,
        Wia
    }
    
    public class PtpGateway {

        public static IGateway Create(PtpLibrary option) {
            switch (option) {
                case PtpLibrary.Auto:
                    return Auto();
                case PtpLibrary.Wpd:
                    return new WpdGateway();
                case PtpLibrary.Wia:
                    return new WiaGateway();
                default:
                    throw new ArgumentOutOfRangeException("option");
            }
        }
        
        private static IGateway Auto() {
            // Major version below 6 means before Windows Vista, where WIA is used instead of WPD.
            // Off Windows (Mono) the version is the kernel's, and WPD is used.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major < 6) {
                return new WiaGateway();
            } else {
                return new WpdGateway();
            }
        }
    }
}
