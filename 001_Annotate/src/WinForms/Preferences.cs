/*
 * Holds a fixed set of user preferences that Apply pushes out to startup registration, persisted
 * settings, the logged-in user and, when browser integration is available, proxy integration.
 */
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.WinForms.Configuration;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Deployment;
using Annotate.Search;
using Annotate.Core.Instrumentation;

namespace Annotate.WinForms
{
    public class Preferences
    {
        private Credentials loggedUser;
        private bool enableProxy;

        private bool showSplashScreen;
        private CloseBehavior behavior;
        private bool launchOnStartup;

        public Credentials LoggedUser
        {
            get { return loggedUser; }
        }
        public bool EnableProxy
        {
            get { return enableProxy; }
        }

        public bool ShowSplashScreen
        {
            get { return showSplashScreen; }
        }

        public CloseBehavior Behavior
        {
            get { return behavior; }
        }

        public bool LaunchOnStartup
        {
            get { return launchOnStartup; }
        }
   
        public Preferences(Credentials loggedUser, bool enableProxy, bool showSplashScreen, CloseBehavior behavior, bool launchOnStartup)
        {
            this.loggedUser = loggedUser;
            this.enableProxy = enableProxy;
            this.showSplashScreen = showSplashScreen;
            this.behavior = behavior;
            this.launchOnStartup = launchOnStartup;
        }

        public void Apply()
        {
            WindowsStartup.LaunchAnnotateOnStartup = LaunchOnStartup;

            AnnotateSettings.Default.ShowSplashScreen = ShowSplashScreen;
            AnnotateSettings.Default.CloseBehavior = Behavior;
            AnnotateSettings.Default.LaunchOnStartup = LaunchOnStartup;
 
            // Settings are saved before login and proxy changes, so they persist even if a later
            // step throws.
            AnnotateSettings.Default.Save();

            UserIdentity.Login(LoggedUser);

            // Sets startup registration a second time, from the setting just saved, which holds
            // the same LaunchOnStartup value.
            WindowsStartup.LaunchAnnotateOnStartup = AnnotateSettings.Default.LaunchOnStartup;

            // When browser integration is unavailable, EnableProxy is ignored and the proxy state
            // is left as it is.
            if (ApplicationCapabilities.BrowserIntegration.Available)
            {
                
                if (EnableProxy)
                {
                    ProxyConfigurator.EnableProxyIntegration();
                }
                else
                {
                    ProxyConfigurator.DisableProxyIntegration();
                }
            }
        }
    }
}
