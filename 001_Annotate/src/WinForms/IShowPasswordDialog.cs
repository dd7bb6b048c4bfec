/*
 * Shows a password dialog and returns a string from it.
 */
namespace Annotate.WinForms {
	public interface IShowPasswordDialog {
		string ShowPasswordDialog();
	}
}
