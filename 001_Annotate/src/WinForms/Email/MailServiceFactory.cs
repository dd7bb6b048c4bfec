using Annotate.Core.Email;
using Annotate.Core.Util;

namespace Annotate.WinForms.Email
{
    /// <summary>
    ///Purpose: Provides Static function to create instance of MailService.
    ///Comment: In this version, it issues a instance of MailService.
    /// </summary>
    public class MailServiceFactory
    {
        /// <summary>
        /// This property returns a new instance of MailService.
        /// </summary>
        public static IMailService Mail
        {
            // Each read creates a new MailService, so callers never share an instance.
            get
            {
                return new MailService();
            }
        }
    }
}
