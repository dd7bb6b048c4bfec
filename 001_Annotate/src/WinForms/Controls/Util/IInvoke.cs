/*
 * Abstracts running a delegate through Invoke, as a control does.
 */
using System.Windows.Forms;

namespace Annotate.WinForms.Controls.Util
{
	public interface IInvoke
	{
		void Invoke(MethodInvoker invokedMethod);
	}
}
