using Annotate.WinForms.Dialogs;

namespace HelperForms
{
	/// <summary>
	/// A search found no index to look in: OK goes on to the indexing options.
	/// </summary>
	public class EnableIndexingDialog : MessageDialog
	{
		public EnableIndexingDialog() : base(true)
		{
			labelMessage.Text = "Searching needs an index of your annotated pictures, and indexing is off. " +
				"Choose the folders to index now?";
		}
	}
}
