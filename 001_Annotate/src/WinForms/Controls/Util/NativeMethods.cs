using System;
using System.Runtime.InteropServices;

namespace Annotate.WinForms.Controls.Util
{
	/// <summary>
	/// The user32 calls of the windows and text boxes.
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
