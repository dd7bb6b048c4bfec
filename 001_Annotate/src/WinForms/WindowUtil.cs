/*
 * Brings a form to the foreground with a native Win32 call, and does nothing when the application
 * reports that API unavailable.
 */
using Annotate.Core.Instrumentation;
using Annotate.WinForms.Controls.Util;

namespace Annotate.WinForms
{
    public class WindowUtil
    {
        public static void SetForeGroundWindow(System.Windows.Forms.Form window)
        {
            if (ApplicationCapabilities.Win32API.Available)
            {
                NativeMethods.SetForegroundWindow(window.Handle);
            }
        }
    }
}
