/*
 * Hosts the upload control in a dialog and runs the login and upload controllers around it. When
 * the form is shown it fetches gallery credentials and closes if there are none. Otherwise it
 * builds an UploadController that reads credentials through a lambda and starts loading targets. A
 * login failure shows the login view again on the UI thread and reloads targets. Closing saves the
 * chosen gallery and files to UploaderState and disposes the controller.
 */
using System;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Properties;
using System.Windows.Forms;
using System.ComponentModel;
using EvmeLio;
using EvmeLio.UI;

namespace Annotate.WinForms.Uploader
{
	public class UploadForm: AnnotateDialog
	{
		UploadController controller;
		LoginController loginController;
		Shader shader;
		GarnolioCredentials credentials;
		IContainer components;
		UploadControl uploadControl1;

		public UploadForm()
		{
			InitializeComponent();
			shader = new Shader(this);
			loginController = new LoginController(
				Login.GetLogin(),
				LoginView.GetLoginView(shader, this),
				CredentialsStorage.LoadFromSettings,
				CredentialsStorage.SaveCredentials);
			// Passes the stored recent gallery to the upload control before any targets have been
			// loaded.
			uploadControl1.SetSelectedTarget(UploaderState.RecentGallery);
		}

		void controller_LoginFailed(object sender, EventArgs e)
		{
			AskForCredentials();
		}

		void AskForCredentials()
		{
			// Off the UI thread the method re-invokes itself there and returns; if Invoke throws,
			// the exception is swallowed and execution falls through to show the login on the
			// calling thread.
			if (InvokeRequired && !IsDisposed)
				try
				{
					Invoke(new Core.Util.Action(AskForCredentials));
					return;
				}
				catch (Exception) { /* ignore */ }

			// The old credentials go in and the result replaces the field, so the reload below
			// runs with whatever the login view returned.
			credentials = loginController.Show(credentials);
			controller.LoadTargetsAsync();
		}

		public void LoadFiles(string[] value)
		{
			uploadControl1.LoadFiles(value);
		}

		private void UploadForm_Shown(object sender, EventArgs e)
		{
			credentials = loginController.GetGalleryCredentials();
			if (credentials == null)
			{
				Close();
				return;
			}
			// The lambda reads the field on every call, so credentials replaced later in
			// AskForCredentials reach the controller.
			controller = new UploadController(uploadControl1, () => credentials, Settings.Default.GalleriesBaseUrl);
			controller.LoginFailed += controller_LoginFailed;
			controller.BeforeUpload += new CancelEventHandler(controller_BeforeUpload);
			controller.LoadTargetsAsync();
		}

		void controller_BeforeUpload(object sender, CancelEventArgs e)
		{
			// Setting Cancel on the event args stops the upload when expert features are
			// unavailable.
			if(!TrialController.Instance.CheckExpertFeaturesAvailable())
				e.Cancel = true;
		}

		private void UploadForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The controller is null when Shown closed the form for lack of credentials, so there
			// is nothing to save or dispose.
			if(controller != null)
			{
				uploadControl1.SaveState((gallery, files) => 
				{
					UploaderState.RecentGallery = gallery;
					UploaderState.RecentFiles = files;
				});
				controller.Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UploadForm));
			this.uploadControl1 = new UploadControl();
			this.SuspendLayout();
			this.uploadControl1.AllowDrop = true;
			resources.ApplyResources(this.uploadControl1, "uploadControl1");
			this.uploadControl1.MinimumSize = new System.Drawing.Size(363, 231);
			this.uploadControl1.Name = "uploadControl1";
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.uploadControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "UploadForm";
			this.Shown += new EventHandler(this.UploadForm_Shown);
			this.FormClosing += new FormClosingEventHandler(this.UploadForm_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
