using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

namespace EvmeLio
{
    /// <summary>
    /// Contains info after upload complete.
    /// </summary>
    public class UploadComplete
    {
        /// <summary>
        /// Windows-only entry point; OpenUrl calls it only on Win32NT.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "ShellExecute")]
        private static extern int ShellExecute(
              int hwnd,
              string lpOperation,
              string lpFile,
              string lpParameters,
              string lpDirectory,
              int nShowCmd);

        /// <summary>
        /// Gets or sets the continuation URL.
        /// </summary>
        /// <value>The continuation URL.</value>
        public Uri ContinuationUrl { get; set; }
        /// <summary>
        /// Gets or sets the uploaded bytes.
        /// </summary>
        /// <value>The uploaded bytes.</value>
        public long UploadedBytes { get; set; }

        public UploadComplete(Uri continuationUrl, long uploadedBytes)
        {
            ContinuationUrl = continuationUrl;
            UploadedBytes = uploadedBytes;
        }

        /// <summary>
        /// Handles the default continuation.
        /// </summary>
        /// <param name="complete">The finished upload.</param>
        public static void HandleDefaultContinuation(UploadComplete complete, string browserPath)
        {
            // A null result is ignored.
            if (complete == null) return;
            
            try
            {
                // The URL is null when no file uploaded successfully; then no browser is opened.
                if (complete.ContinuationUrl != null)
                {
                    OpenUrl(complete.ContinuationUrl.ToString(), browserPath);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private static int OpenUrl(string url)
        {
            return OpenUrl(url, null);
        }

        /// <summary>
        /// Returns the ShellExecute result, where values above 32 mean success; -1 is returned when
        /// Process.Start was used and no such code exists.
        /// </summary>
        static int OpenUrl(string url, string browserPath)
        {
            // The temp folder serves as the working directory for ShellExecute.
            string dir = Path.GetTempPath();

            if (string.IsNullOrEmpty(browserPath))
            {
                // Off Windows there is no Shell32: the desktop's URL opener starts the browser.
                // Where none is installed this fails by its return value, as ShellExecute does.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    try
                    {
                        Process.Start(url);
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        return 2; // SE_ERR_FNF
                    }
                    return -1;
                }
                // Open default browser
                return ShellExecute(0, "OPEN", url, "", dir, 1);
            }
            
            // Open user specified browser
            ProcessStartInfo psi = new ProcessStartInfo(browserPath, url);
            // With a browser path given, that program starts with the URL as its argument;
            // exceptions from Process.Start propagate to the caller.
            psi.Verb = "OPEN";
            Process.Start(psi);
            return -1;
        }
    }
}
