/*
 * Shows the splash screen when the ShowSplashScreen setting allows it, and saves the user's choice
 * about showing it again. A new screen comes from the factory each time it is shown. Its four link
 * events are routed to workflow methods that open help or web pages, and these handlers are
 * removed again before the screen is disposed. The screen is displayed through the given Shader
 * over the optional parent window.
 */
using System;
using Annotate.Core.Util;
using Annotate.WinForms.Dialogs;

namespace Annotate.WinForms.Controllers
{
	public class SplashScreenController
	{
		private readonly Core.Util.Func<ISplashScreen> getSplashScreen;
		private readonly System.Windows.Forms.IWin32Window parent;

		public SplashScreenController(Core.Util.Func<ISplashScreen> splashScreen) : this(splashScreen, null) {}
		
		public SplashScreenController(Core.Util.Func<ISplashScreen> getSplashScreen, System.Windows.Forms.IWin32Window parent)
		{
			this.getSplashScreen = getSplashScreen;
			this.parent = parent;
		}

		/// <summary>
		/// Returns true when the screen was shown, false when the setting kept it hidden.
		/// </summary>
		public bool ShowSplashScreenIfAllowed(Shader shader)
		{
			if (AnnotateSettings.Default.ShowSplashScreen)
			{
				using (ISplashScreen screen = getSplashScreen.Invoke())
				{
					AttachHandlers(screen);

					screen.LatestVersion = Deployment.ReleaseInfo.LoadForCurrentVersion();

					shader.ShowDialog(screen.Form, parent);

					DetachHandlers(screen);

					// Read after the screen closes, so the choice the user left on it is what gets
					// saved.
					AnnotateSettings.Default.ShowSplashScreen = screen.ShowSplashAtStartup;
					AnnotateSettings.Default.Save();
				}
				return true;
			}
			return false;
		}

		private void AttachHandlers(ISplashScreen screen)
		{
			screen.Help += screen_Help;
			screen.Discuss += screen_Discuss;
			screen.GoToGarnolio += screen_GoToGarnolio;
			screen.Tutorials += screen_Tutorials;
		}

		private void DetachHandlers(ISplashScreen screen)
		{
			screen.Help -= screen_Help;
			screen.Discuss -= screen_Discuss;
			screen.GoToGarnolio -= screen_GoToGarnolio;
			screen.Tutorials -= screen_Tutorials;
		}

		private void screen_Tutorials(object sender, EventArgs e)
		{
			ApplicationWorkflow.GoToTutorialsSite();
		}

		private void screen_GoToGarnolio(object sender, EventArgs e)
		{
			GarnolioPageWorkflow.OpenGarnolioMainPage();
		}

		private void screen_Discuss(object sender, EventArgs e)
		{
			ApplicationWorkflow.GoToDiscussionSite();
		}

		private void screen_Help(object sender, EventArgs e)
		{
			ApplicationWorkflow.OpenUsersGuide();
		}
	}
}
