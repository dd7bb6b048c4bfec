/*
 * Connects an email dialog to a mail service. ShowDialog sets the dialog's title and body and
 * shows it, and the dialog's Send event then reads its options and sends the mail asynchronously.
 * The attachment path is fetched from the getAttachment callback only at send time. The body gets
 * a separator line and the signature appended, and when sending completes the dialog is told
 * through IndicateCompleted.
 */
using System;
using Annotate.Core.Util;
using Annotate.WinForms.Email;

namespace Annotate.WinForms.Controllers
{
	public class EmailController
	{
		private IEmailDialog emailDialog;
		IMailService mailService;
		Core.Util.Func<string> getAttachment;

		public EmailController(Core.Util.Func<string> getAttachment,IEmailDialog emailDialog, IMailService mailService)
		{
			if (emailDialog == null) throw new ArgumentNullException("emailDialog");
			if (mailService == null) throw new ArgumentNullException("mailService");

			this.getAttachment = getAttachment;
			this.emailDialog = emailDialog;
			this.mailService = mailService;

			this.emailDialog.Send += emailDialog_Send;
		}

		public void ShowDialog(string title, string emailBody)
		{
			emailDialog.Text = title;
			emailDialog.SetEmailBody(emailBody);
			emailDialog.ShowDialog();
		}

		void emailDialog_Send(object sender, EventArgs e)
		{
			EmailOptions options = emailDialog.Options;
			SendMail(options);
		}

		void SendMail(EmailOptions options)
		{
			string attachmentPath = getAttachment.Invoke();

			string body = options.Body;
			body += "\r\n----------------------\r\n";
			body += Properties.Resources.MailSignature;

			mailService.SendMailAsync(options.SenderAddress, options.RecipientAddress, options.Subject, body, new[] { attachmentPath }, Continuation);
		}

		private void Continuation()
		{
			emailDialog.IndicateCompleted();
		}
	}
}
