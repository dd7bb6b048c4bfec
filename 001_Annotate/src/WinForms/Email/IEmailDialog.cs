using System;
using System.Windows.Forms;

namespace Annotate.WinForms.Email
{
	/// <summary>
	/// The mail window: it raises Send with the sender, recipient, subject and text the user
	/// entered, and closes once the send is completed.
	/// </summary>
	public interface IEmailDialog
	{
		event EventHandler Send;
		EmailOptions Options { get; }
		string Text { get; set; }
		void SetEmailBody(string body);
		DialogResult ShowDialog();
		void IndicateCompleted();
	}
}
