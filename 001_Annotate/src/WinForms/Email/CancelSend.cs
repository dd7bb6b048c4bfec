using System.ComponentModel;
using System.Net.Mail;

namespace Annotate.WinForms
{
	/// <summary>
	/// Handed back for a mail send that is under way; Cancel stops it, and the send then completes
	/// as cancelled. Result holds the client's report of the send once it has completed.
	/// </summary>
	public class CancelSend
	{
		private readonly SmtpClient client;

		public CancelSend(SmtpClient client)
		{
			this.client = client;
			client.SendCompleted += (sender, e) => Result = e;
		}

		public AsyncCompletedEventArgs Result { get; private set; }

		public void Cancel()
		{
			// Mono's client throws when no send is under way, as after a failed one.
			if (Result == null)
				client.SendAsyncCancel();
		}
	}
}
