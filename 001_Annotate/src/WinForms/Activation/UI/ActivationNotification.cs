/*
 * Shows the trial-expired and updates-over notices. Each public method first moves to the UI
 * thread of the shader's owner when called from another thread. It then builds a notification form
 * from resource strings and shows it modally through the shader, with the pro feature list.
 * Clicking the form's go-pro button is passed on as GoExpert.
 */
using System;
using System.Windows.Forms;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Deployment;
using Annotate.Core.Util;


namespace Annotate.WinForms.Activation.UI {
	public class ActivationNotification : ITrialView {
		readonly Shader shader;
		private IWin32Window parent;

		public ActivationNotification(Shader shader, IWin32Window parent) {
			this.shader = shader;
			this.parent = parent;
		}

		public void IndicateTrialExpired() {
			// From another thread the method re-invokes itself on the owner's thread and returns,
			// so the form is only built on the UI thread.
			if (shader.Owner.InvokeRequired) {
				FormInvoke.SafeInvoke(shader.Owner, new Annotate.Core.Util.Action(IndicateTrialExpired), new object[0]);
				return;
			}

			ActivationNotificationForm f = GetTrialExpiredForm();
			ShowForm(f);
		}

		public void IndicateEligibilityExpired(DateTime dueDate, Version lastVersion) {
			if (shader.Owner.InvokeRequired) {
				FormInvoke.SafeInvoke(shader.Owner, new Annotate.Core.Util.Action<DateTime, Version>(IndicateEligibilityExpired), new object[] { dueDate, lastVersion });
				return;
			}

			ActivationNotificationForm f = GetUpdatesOverForm(dueDate, lastVersion);
			ShowForm(f);
		}

		private ActivationNotificationForm GetUpdatesOverForm(DateTime dueDate, Version lastEligibleVersion) {
			return new ActivationNotificationForm() {
				Title = Resources.UpgradesOverTitle,
				Message1 = Resources.UpgradesOverMessage1,
				Message2 = String.Format(Resources.UpgradesOverMessage2, dueDate.ToShortDateString(), lastEligibleVersion.ToString(3)),
				ButtonTitle = Resources.UpgradesOverButtonTitle,
			};
		}

		private ActivationNotificationForm GetTrialExpiredForm() {
			return new ActivationNotificationForm() {
				Title = Resources.TrialOverTitle,
				Message1 = Resources.TrialOverMessage1,
				Message2 = Resources.TrialOverMessage2,
				ButtonTitle = Resources.TrialOverButtonTitle,
			};
		}

		private void ShowForm(ActivationNotificationForm f) {
			// The form is disposed once the modal dialog closes; its GoPro handler is attached
			// fresh for each form.
			using (f)
			{
				f.ExpertFeatures = ReleaseInfo.LoadProFeatures();
				f.GoPro += f_GoPro;
				shader.ShowDialog(f, parent);
			}
		}

		private void f_GoPro(object sender, EventArgs e) {
			EventHandler handler = GoExpert;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		public event EventHandler GoExpert;
	}
}
