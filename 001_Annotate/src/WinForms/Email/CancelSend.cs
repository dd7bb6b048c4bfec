using System.Net.Mail;

namespace Annotate.WinForms
{
	/// <summary>
	/// Handed back for a mail send that is under way; Cancel stops it, and the send then completes
	/// as cancelled.
	/// </summary>
	public class CancelSend
	{
		private readonly SmtpClient client;

		public CancelSend(SmtpClient client)
		{
			this.client = client;
		}

		public void Cancel()
		{
			client.SendAsyncCancel();
		}
	}
}
