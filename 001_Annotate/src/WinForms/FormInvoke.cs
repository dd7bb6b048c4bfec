using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Annotate.WinForms
{
	/// <summary>
	/// Runs a delegate on the thread of a control, unless the control is gone: a window closed
	/// while a background job still reports to it is skipped, not an error.
	/// </summary>
	public static class FormInvoke
	{
		public static object SafeInvoke(Control control, Delegate method, params object[] args)
		{
			if (control == null || control.IsDisposed || control.Disposing)
				return null;
			try
			{
				if (control.InvokeRequired)
					return control.Invoke(method, args);
				return method.DynamicInvoke(args);
			}
			catch (ObjectDisposedException e)
			{
				Trace.WriteLine(e.ToString());
				return null;
			}
		}

		public static void SafeBeginInvoke(Control control, Delegate method, params object[] args)
		{
			if (control == null || control.IsDisposed || control.Disposing || !control.IsHandleCreated)
				return;
			try
			{
				control.BeginInvoke(method, args);
			}
			catch (ObjectDisposedException e)
			{
				Trace.WriteLine(e.ToString());
			}
			catch (InvalidOperationException e)
			{
				Trace.WriteLine(e.ToString());
			}
		}
	}
}
