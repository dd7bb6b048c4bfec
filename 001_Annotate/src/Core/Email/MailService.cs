using System.Net.Mail;
using Annotate.WinForms;
using Annotate.WinForms.Properties;

namespace Annotate.Core.Email
{
	/// <summary>
	/// Sends mail through the SMTP server named by the settings SmtpServer and SmtpPort.
	/// </summary>
	public class MailService : IMailService
	{
		/// <summary>
		/// The message is built before anything is sent, so an empty or malformed sender or
		/// recipient throws here, on the caller's thread. The continuation runs when the server has
		/// taken the mail, or the send failed or was cancelled.
		/// </summary>
		public CancelSend SendMailAsync(string senderAddress, string recipientAddress, string subject, string body, string[] attachmentPaths, Util.Action continuation)
		{
			var message = new MailMessage(senderAddress, recipientAddress, subject, body);
			foreach (string path in attachmentPaths)
			{
				message.Attachments.Add(new Attachment(path));
			}

			var client = new SmtpClient(Settings.Default.SmtpServer, Settings.Default.SmtpPort);
			// Made first, so the send's result is recorded before the continuation runs.
			var token = new CancelSend(client);
			client.SendCompleted += (sender, e) =>
			{
				message.Dispose();
				continuation();
			};
			client.SendAsync(message, null);
			return token;
		}
	}
}
