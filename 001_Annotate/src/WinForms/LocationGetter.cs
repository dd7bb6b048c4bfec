/*
 * Delegate that computes a point for a given parent control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms {
	public delegate Point LocationGetter(Control parent);
}
