/*
 * Holds the sender, recipient, subject and body strings used to start an email. All four are set
 * once in the constructor and have private setters. No values are checked, so any of them may be
 * null.
 */
namespace Annotate.WinForms.Email
{
    /// <summary>
    ///<para>Purpose: Default information for invoking email client</para>
    ///</summary>
    public class EmailOptions
    {
        public string SenderAddress
        {
            get;
            private set;
        }
        public string RecipientAddress
        {
            get;
            private set;
        }
        public string Subject
        {
            get;
            private set;
        }
        public string Body
        {
            get;
            private set;
        }

        public EmailOptions(string senderAddress, string recipientAddress, string subject, string body)
        {
            this.SenderAddress = senderAddress;
            this.RecipientAddress = recipientAddress;
            this.Subject = subject;
            this.Body = body;
        }
    }
}
