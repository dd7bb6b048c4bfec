using System.Windows.Forms;
using EvmeLio.UI;
using Annotate.WinForms.Export.Modules;
using Annotate.Core.Instrumentation;
using Annotate.WinForms.Controls.Util;
using EvmeLio;
using Annotate.WinForms.Export.Modules.Mantis;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Uploader
{
    /// <summary>
    /// Manages instances of login dialog views
    /// </summary>
	public class LoginView
	{
        /// <summary>
        /// Provides a view that indicates the login process.
        /// </summary>
        public static ILoginView GetLoginView()
        {
            return new GalleryLoginForm();
        }

	    /// <summary>
	    /// Provides a view that indicates the login process.
	    /// </summary>
	    public static ILoginView GetLoginView(Shader shader, IWin32Window parent)
	    {
	        // This is the same form as the parameterless overload, wrapped together with the
	        // shader and the parent window.
	        return new GalleryLogin(new GalleryLoginForm(), shader, parent);
	    }

        /// <summary>
        /// This reuses the gallery login form and changes only the header text so that it names
        /// Mantis.
        /// </summary>
        public static ILoginView GetMantisLoginView(MantisOptions options)
	    {
	        return new GalleryLoginForm(){HeaderText = string.Format(Resources.LoginTo, "Mantis")};
	    }
	}
}
