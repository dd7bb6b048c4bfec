/*
 * Runs the shared Mantis upload flow for an export: after the trial and base-URL checks, it gets
 * the file from the subclass, builds an entry from the picture's first layer, logs in through a
 * login dialog, then hands off to MantisUploadController and shows the upload dialog. The
 * credentials field is shared between the login dialog and the controller's credentials delegate.
 */
using System;
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.Extensions;
using Annotate.Extensions.Mantis;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Uploader;
using EvmeLio;
using EvmeLio.UI;

namespace Annotate.WinForms.Export.Modules
{
	public abstract class UploadToMantisBase : ExportDrawnJpegBase
	{
		private GarnolioCredentials credentials;

		protected UploadToMantisBase(
			Bitmap exportImage, string id,
			string description, string verb,
			Annotate.Core.Util.Func<RenderOptions, Picture> render)
			: base(exportImage, id, description, verb, render)
		{
		}

		public override void Export(Picture picture, RenderOptions options)
		{
            if (!TrialController.Instance.CheckExpertFeaturesAvailable()) return;

			var mantisOptions = MantisOptions.Load();

			if (string.IsNullOrEmpty(mantisOptions.BaseUrl))
			{
				Notification.Show(Resources.MantisNotConfigured, Resources.MantisNotConfiguredTitle);
				return;
			}

			var fileToUpload = GetFileToUpload(picture, options);
			var entry = ParseEntry(picture, fileToUpload);
			var view = UploadView.GetMantisUploadView(entry, mantisOptions);
			var loginView = LoginView.GetMantisLoginView(mantisOptions);
			var loginController = new LoginController(
				Login.GetMantisLogin(() => mantisOptions.BaseUrl),
				loginView,
				mantisOptions.LoadCredentials,
				mantisOptions.SaveCredentials);

			credentials = loginController.GetGalleryCredentials();
			// A null result means the login dialog produced no credentials; nothing is saved and
			// the upload dialog never opens.
			if (credentials == null)
				return;

			mantisOptions.Save();
			var c = new MantisUploadController(
				view,
				GetCredentials,
				mantisOptions.BaseUrl,
				() => CreateEntry(view), mantisOptions.SaveRecents);

			c.LoginFailed += (sender, args) => AskForCredentials(
				c,
				loginController, credentials,
				view.Window,
				args.Value);

			c.LoadProjectsAsync();
			c.ShowDialog();
		}

		GarnolioCredentials GetCredentials()
		{
			return credentials;
		}

		private void AskForCredentials(
			MantisUploadController c,
			LoginController loginController,
			GarnolioCredentials credentials,
			System.Windows.Forms.Form window,
			Exception exception)
		{
			// LoginFailed is raised on a worker thread, so the login dialog and the reload are
			// marshalled onto the window's UI thread.
			window.Invoke(new Annotate.Core.Util.Action(() =>
				{
					// Passes the previous credentials and the error to the dialog; the new result
					// feeds later logins, then projects reload.
					this.credentials = loginController.Show(credentials, exception);
					c.LoadProjectsAsync();
				}));
		}

		private static MantisEntry ParseEntry(Picture representation, string imageDataPath)
		{
			var layer = representation.Metadata.Layers[0];

			var summary = layer.GetAnnotationByType(AnnotationType.Header).Text;
			string description = "";

			foreach (var note in layer.NotesWithCoordinates)
			{
				// Each note becomes a dash item followed by a blank line, e.g. notes A and B give
				// "- A", blank, "- B", blank.
				description += "- " + note.Text + Environment.NewLine + Environment.NewLine;
			}

			return new MantisEntry(
				summary,
				description,
				"",
				new Attachment(imageDataPath));
		}

		private static MantisEntry CreateEntry(IMantisUploadView view)
		{
			return view.Entry;
		}

		protected abstract string GetFileToUpload(Picture picture, RenderOptions options);
	}
}
