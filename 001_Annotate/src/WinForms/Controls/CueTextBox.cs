/*
 * Shows placeholder text in text boxes by sending EM_SETCUEBANNER through user32. TextBoxCue adds
 * this to an existing control, reaching the control's handle through callbacks and resending the
 * cue when the handle is created. CueTextBox is a TextBox subclass that does the same from
 * OnHandleCreated. Both store the cue whenever it is set but send it only once a handle exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Annotate.Core.Instrumentation;

namespace Annotate.WinForms.Controls
{
	public class TextBoxCue
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

		const int EM_SETCUEBANNER = 0x1501;

		private readonly Core.Util.Func<IntPtr> handle;
		private readonly Core.Util.Func<bool> isHandleCreated;
		private string cue;
		public string Cue
		{
			get { return cue; }
			set
			{
				cue = value;
				UpdateCue();
			}
		}

		protected bool IsHandleCreated { get { return isHandleCreated.Invoke(); } }
		protected IntPtr Handle { get { return handle.Invoke(); } }

		public TextBoxCue(string cue, Control control) 
			: this(cue, () => control.Handle, () => control.IsHandleCreated)
		{
			// This handler is registered after the chained constructor has stored the cue, so a
			// handle created later still receives it.
			control.HandleCreated += control_HandleCreated;
		}

		/// <summary>
		/// Setting Cue here tries to send it at once, which only works if the handle already
		/// exists.
		/// </summary>
		public TextBoxCue(string cue, Core.Util.Func<IntPtr> handle, Core.Util.Func<bool> isHandleCreated)
		{
			this.handle = handle;
			this.isHandleCreated = isHandleCreated;
			this.Cue = cue;
		}

		void control_HandleCreated(object sender, EventArgs e)
		{
			UpdateCue();
		}

		private void UpdateCue()
		{
			// Before the handle exists the cue is only stored. A null or empty cue sends nothing.
			// Off Windows there is no user32 to send it to, and the box shows no cue.
			if (!IsHandleCreated || string.IsNullOrEmpty(cue) || !ApplicationCapabilities.Win32API.Available)
				return;

			// The string is copied to unmanaged memory and freed right after the call, since
			// SendMessage is synchronous and the control has finished with it by then.
			IntPtr ptr = Marshal.StringToHGlobalUni(cue);
			// A wParam of 1 keeps the cue visible while the box has focus, until text is typed.
			SendMessage(Handle, EM_SETCUEBANNER, (IntPtr)1, ptr);
			Marshal.FreeHGlobal(ptr);
		}
	}

	public class CueTextBox : TextBox
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

		const int EM_SETCUEBANNER = 0x1501;



		private string cue;
		public string Cue
		{
			get { return cue; }
			set
			{
				cue = value;
				UpdateCue();
			}
		}

		private void UpdateCue()
		{
			if (!this.IsHandleCreated || string.IsNullOrEmpty(cue) || !ApplicationCapabilities.Win32API.Available)
				return;

			IntPtr ptr = Marshal.StringToHGlobalUni(cue);
			SendMessage(Handle, EM_SETCUEBANNER, (IntPtr)1, ptr);
			Marshal.FreeHGlobal(ptr);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			UpdateCue();
		}
	}
}
