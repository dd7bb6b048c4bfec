/*
 * A fixed-size dialog that shows a spinner and a status label while an activation runs, then
 * reports success or failure through Notification.Show and closes itself. Each Indicate method may
 * be called from another thread; then it re-enters itself on the form's thread through
 * FormInvoke.SafeInvoke before touching any control.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Properties;
using MRG.Controls.UI;

namespace Annotate.WinForms.Activation.UI
{
	/// <summary>
	/// The small window shown while a dropped or given key file is activated: a spinner while it
	/// runs, then the outcome, and it closes. Its caller starts the activation from Shown.
	/// </summary>
	public class ActivationDropView : AnnotateDialog, IActivationView
	{
		private readonly Shader shader;
		private readonly Label labelStatus;
		private readonly LoadingCircle loadingCircle;

		public event EventHandler Activate;
		public event EventHandler Purchase;

		public ActivationDropView()
		{
			Text = Resources.Activation;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(320, 90);
			loadingCircle = new LoadingCircle
			{
				Location = new Point(12, 25), Size = new Size(40, 40), Color = Color.DarkGray,
				InnerCircleRadius = 5, OuterCircleRadius = 11, NumberSpoke = 12, SpokeThickness = 2,
				RotationSpeed = 100
			};
			labelStatus = new Label { Location = new Point(64, 35), Size = new Size(244, 24), Text = Resources.Activating };
			Controls.Add(loadingCircle);
			Controls.Add(labelStatus);
			// Handed to every outcome notification together with this form.
			shader = new Shader(this);
		}

		public void IndicateActivationInProgress()
		{
			if (InvokeRequired)
			{
				// Returns right after handing off, so controls change only in the re-entered call
				// on the form's thread.
				FormInvoke.SafeInvoke(this, new MethodInvoker(IndicateActivationInProgress));
				return;
			}
			labelStatus.Text = Resources.Activating;
			loadingCircle.Active = true;
		}

		public void IndicateActivationFailed(Exception error)
		{
			if (InvokeRequired)
			{
				FormInvoke.SafeInvoke(this, new Action<Exception>(IndicateActivationFailed), error);
				return;
			}
			loadingCircle.Active = false;
			var message = Resources.ActivationFailed;
			if (error != null)
			{
				Trace.WriteLine(error.ToString());
				// The full exception goes to the trace, while the user sees only its Message after
				// the resource text; a null error shows the failure text alone.
				message += Environment.NewLine + Environment.NewLine + Resources.ErrorDetails + error.Message;
			}
			Notification.Show(message, Resources.Activation, shader, this);
			Close();
		}

		public void IndicateActivationSucceeded()
		{
			if (InvokeRequired)
			{
				FormInvoke.SafeInvoke(this, new MethodInvoker(IndicateActivationSucceeded));
				return;
			}
			loadingCircle.Active = false;
			Notification.Show(Resources.SuccessfulActivation, Resources.Activation, shader, this);
			Close();
		}

		/// <summary>
		/// Explicit implementation that forwards to Form.ShowDialog, so callers of the interface
		/// get the modal result.
		/// </summary>
		DialogResult IActivationView.ShowDialog()
		{
			return ShowDialog();
		}
	}
}
