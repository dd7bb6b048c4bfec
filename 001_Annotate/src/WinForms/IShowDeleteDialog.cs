/*
 * Shows a delete prompt for a named layer and returns a bool.
 */
namespace Annotate.WinForms {
	public interface IShowDeleteDialog {
		bool ShowDeleteDialog(string layerName);
	}
}
