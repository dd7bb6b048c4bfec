/*
 * Obtains gallery credentials, first from a stored source and otherwise from a modal login dialog,
 * and performs the dialog's login on a thread-pool thread. The view's Login event starts DoLogin,
 * which checks the credentials through ILogin and reports the status to the view. It saves the
 * credentials only on success, and only when the user asked to remember them. Errors in that
 * background work reach the view as their message instead of escaping the thread.
 */
using System;
using System.Threading;

namespace EvmeLio.UI
{
    /// <summary>
    /// CredentialsGetter and GarnolioCredentialsGetter have the same shape, so
    /// GetGalleryCredentials can be passed as either one.
    /// </summary>
    public delegate GarnolioCredentials CredentialsGetter();
    public delegate GarnolioCredentials GarnolioCredentialsGetter();

    /// <summary>
    /// Controls login view.
    /// </summary>
    public class LoginController
    {
        private readonly ILogin login;
        private ILoginView view;
        private readonly GarnolioCredentialsGetter loadCredentials;
        private readonly Action<GarnolioCredentials> saveCredentials;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginController"/> class.
        /// </summary>
        /// <param name="login">The login.</param>
        /// <param name="view">The view.</param>
        public LoginController(ILogin login, ILoginView view, GarnolioCredentialsGetter loadCredentials,
                               Action<GarnolioCredentials> saveCredentials)
        {
            this.login = login;
            this.saveCredentials = saveCredentials;
            this.view = view;
            this.loadCredentials = loadCredentials;
            this.view.Login += view_Login;            
        }

        public GarnolioCredentials GetGalleryCredentials()
        {
            // Stored credentials are used as they are; the dialog opens only when none exist or
            // when the name or password is empty.
            GarnolioCredentials credentials = loadCredentials();
            if (credentials == null || !credentials.IsComplete) {
                credentials = Show(credentials);
            }
            return credentials;
        }

        public GarnolioCredentials Show(GarnolioCredentials c)
        {
            view.Credentials = c;
            if (view.ShowDialog()) {
                return view.Credentials;
            }
            // A cancelled dialog gives null, so callers must handle missing credentials.
            return null;
        }

        private void view_Login(object sender, EventArgs e)
        {
            LoginAsync();
        }

        private void LoginAsync()
        {
            view.IndicateLoginInProgress();
            ThreadPool.QueueUserWorkItem(DoLogin);
        }

        private void DoLogin(object state)
        {
            try
            {
                // Runs on a pool thread, so the view's members are called off the thread that
                // raised Login.
                GarnolioCredentials credentials = view.Credentials;
                LoginStatus status = login.EnsureLoggedIn(credentials);
                view.IndicateLoginStatus(status);
                if (status == LoginStatus.OK && view.RememberCredentials) {
                    saveCredentials(credentials);
                }
            }
            catch (Exception exc)
            {
                view.IndicateError(Error(exc));
            }
        }

        private string Error(Exception exception)
        {
            return exception.Message;
        }

        public GarnolioCredentials Show(GarnolioCredentials credentials, Exception exception)
        {
            if (exception != null) {
                string message = Error(exception);
                view.IndicateError(message);
            }
            return Show(credentials);
        }
    }
}
