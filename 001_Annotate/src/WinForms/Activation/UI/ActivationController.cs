/*
 * Connects the activation view to the asynchronous activator. Activate lets the user choose a key
 * file, and Purchase opens the purchase page. The outcome is reported back to the view, and
 * success also raises ActivationSucceeded.
 */
using System;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Activation.UI {
	public class ActivationController {
		private IActivationView view;
		private AsyncActivator activator = new AsyncActivator();

		public ActivationController(IActivationView view) {
			this.view = view;
			view.Activate += view_Activate;
			view.Purchase += view_Purchase;
		}

		public event EventHandler ActivationSucceeded;

		private void OnActivationSucceeded() {
			// Copying to a local keeps the handler list from changing between the null check and
			// the call.
			EventHandler handler = ActivationSucceeded;
			if (handler != null) handler(this, new EventArgs());
		}

		private void view_Purchase(object sender, EventArgs e) {
			ApplicationWorkflow.GotoPurchaseProPage();
		}

		private void view_Activate(object sender, EventArgs e) {
			LoadActivationFile();
		}

		private void LoadActivationFile() {
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = Resources.ActivationFileFilter;
				if (dialog.ShowDialog() == DialogResult.OK) {
					string path = dialog.FileName;
					ActivateFromFile(path);
				}
			}
		}

		public void ActivateFromFile(string fileName) {
			view.IndicateActivationInProgress();
			activator.ActivateAsync(fileName, IndicateStatus);
		}

		/// <summary>
		/// AsyncActivator calls this on a thread-pool thread, so these view methods and
		/// ActivationSucceeded handlers run off the UI thread.
		/// </summary>
		private void IndicateStatus(ActivationResult status) {
			if (status.Success) {
				view.IndicateActivationSucceeded();
				OnActivationSucceeded();
			} else {
				view.IndicateActivationFailed(status.Error);
			}
		}

		public void ShowDialog() {
			view.ShowDialog();
		}
	}
}
