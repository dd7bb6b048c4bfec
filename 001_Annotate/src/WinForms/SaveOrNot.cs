/*
 * Three-way answer to a save prompt: save, don't save or cancel.
 */
using System.Windows.Forms;

namespace Annotate.WinForms {
	public enum SaveOrNot {
		Save, DontSave, Cancel
	}
}
