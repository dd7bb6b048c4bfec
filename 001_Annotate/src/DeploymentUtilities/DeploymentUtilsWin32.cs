/*
 * Wraps three user32 calls so a caller can find a top-level window by caption, find a child of it
 * by caption, and press a button by sending it a click message.
 */
using System;
using System.Runtime.InteropServices;

namespace DeploymentUtilities
{
    /// <summary>
    /// Finds windows by their caption and clicks buttons, through user32.
    /// </summary>
    public class DeploymentUtilsWin32
    {
        private const int BM_CLICK = 0x00F5;

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public IntPtr SearchForTopLevelWindow(string caption)
        {
            // A null class name matches windows of any class; IntPtr.Zero comes back when no
            // window has this caption.
            return FindWindow(null, caption);
        }

        public IntPtr SearchForChildWindow(IntPtr parent, string caption)
        {
            // Searching after IntPtr.Zero starts at the first child, so the first matching child
            // is returned.
            return FindWindowEx(parent, IntPtr.Zero, null, caption);
        }

        public static void DoButtonClick(IntPtr button)
        {
            SendMessage(button, BM_CLICK, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
