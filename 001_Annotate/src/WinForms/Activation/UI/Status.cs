
/*
 * Internal two-value outcome: succeeded or failed.
 */
namespace Annotate.WinForms.Activation.UI {
	internal enum Status {
		Succeeded,
		Failed
	}
}
