/*
 * Login dialog contract: LoginController sets Credentials, shows the dialog, reacts to its Login
 * event and reports progress, status and errors back.
 */
using System;

namespace EvmeLio.UI
{
    /// <summary>
    /// Represents login view.
    /// </summary>
    public interface ILoginView
    {
        GarnolioCredentials Credentials { get; set; }

        bool RememberCredentials { get; }

        event EventHandler Login;

        void IndicateLoginInProgress();
        void IndicateLoginStatus(LoginStatus status);
        bool ShowDialog();
        void IndicateError(string error);
    }
}
