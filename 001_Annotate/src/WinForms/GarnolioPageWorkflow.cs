/*
 * Opens web pages in the browser through ApplicationWorkflow.OpenUrl, filling resource address
 * templates with fields of the given credentials; the class keeps no state.
 */
using System.Windows.Forms;
using System.Security.Policy;
using Annotate.Core.Domain;
using Annotate.Core;
using Annotate.WinForms.Properties;
using Annotate.Core.Export;
using Annotate.WinForms.Content;

namespace Annotate.WinForms  
{
    public static class GarnolioPageWorkflow
    {
        public static void OpenGarnolioMainPage()
        {
            ApplicationWorkflow.OpenUrl(Resources.LinkMainPage);
        }

        public static void GoToRegisterPage(Credentials c)
        {
            // The template's {0}, {1} and {2} get Email, RealName and GarnolioLogin in that order;
            // a template that uses index 3 or higher makes string.Format throw FormatException.
            string url = string.Format(Resources.LinkRegisterPage, c.Email, c.RealName, c.GarnolioLogin);
            ApplicationWorkflow.OpenUrl(url);
        }

        public static void GoToUserProfile(Credentials credentials)
        {
            string url = string.Format(Resources.GarnolioProfilePageLink, credentials.GarnolioLogin);
            ApplicationWorkflow.OpenUrl(url);
        }
    }
}
