/*
 * Adapts a Control to IInvoke by forwarding each delegate to Control.Invoke, which waits for it to
 * finish.
 */
using System.Windows.Forms;

namespace Annotate.WinForms.Controls.Util {
	public class ControlInvoke : IInvoke {
		private readonly Control c;

		public ControlInvoke(Control c)
		{
			this.c = c;
		}

		#region Implementation of IInvoke

		public void Invoke(MethodInvoker invokedMethod) {
			c.Invoke(invokedMethod);
		}
		#endregion
	}
}
