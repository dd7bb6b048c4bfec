/*
 * Modal activation dialog that implements IActivationView. The Activate and Purchase buttons only
 * raise events to whoever subscribed, and the dialog reports the outcome back through the Indicate
 * methods. Those methods can be called from any thread. Each one re-runs itself on the UI thread
 * before it touches any controls. Success or failure hides the spinner, shows a notification over
 * the dialog's shader and closes the dialog. ShowDialog through the interface returns the modal
 * result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Annotate;
using Annotate.Core;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Deployment;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Util;

namespace Annotate.WinForms.Activation.UI
{
	public class ActivationDialog : AnnotateDialog, IActivationView
	{
		/// <summary>
		/// Created once in the constructor. It is passed to every result notification so the
		/// notification is drawn over this dialog.
		/// </summary>
		private Shader shader;
		/// <summary>
		/// Backing delegates for the custom Activate and Purchase events. Each stays null until a
		/// handler subscribes.
		/// </summary>
		private EventHandler activateHandler;

		private EventHandler purchaseHandler;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private LeftPaneButton buttonLoad;
		private LeftPaneButton buttonPurchase;
		private FeatureView featureView1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label labelProFeatures;
		private System.Windows.Forms.Label labelIfYouPurchased;
		private System.Windows.Forms.Label label2;
		private MRG.Controls.UI.LoadingCircle loadingCircle1;
		private LeftPaneButton buttonCancel;



		public ActivationDialog()
		{	
			InitializeComponent();
			// This must come after InitializeComponent. featureView1 is only created there, and
			// the designer leaves its Version null.
			featureView1.Version = ReleaseInfo.LoadProFeatures();
			shader = new Shader(this);
		}

		private void leftPaneButton1_Click(object sender, EventArgs e)
		{
			// The delegate is copied to a local first, so a concurrent remove between the null
			// check and the call cannot leave a null to invoke.
			EventHandler handler = activateHandler;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void buttonPurchase_Click(object sender, EventArgs e)
		{
			EventHandler handler = purchaseHandler;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public event EventHandler Activate
		{
			add
			{
				// The add and remove accessors of both events lock on the dialog instance, so
				// subscription changes never overlap.
				lock (this)
				{
					activateHandler += value;
				}
			}
			remove
			{
				lock (this)
				{
					activateHandler -= value;
				}
			}
		}

		public event EventHandler Purchase
		{
			add
			{
				lock (this)
				{
					purchaseHandler += value;
				}
			}
			remove
			{
				lock (this)
				{
					purchaseHandler -= value;
				}
			}
		}

		#region IActivationView Members

		public void IndicateActivationInProgress()
		{
			// Off the UI thread, the method calls itself again synchronously through Invoke and
			// then returns. A disposed form skips the call. Any exception that Invoke raises,
			// including one from the re-run body, is written to Trace and swallowed.
			if (InvokeRequired)
			{
				if (IsDisposed == false)
				{
					try
					{
						Invoke(new Action(IndicateActivationInProgress));
					}
					catch (Exception ex)
					{
						Trace.Write(ex.ToString());
					}
				}
				return;
			}

			buttonLoad.Text = Resources.Activating;
			loadingCircle1.Active = true;
			loadingCircle1.Visible = true;
		}

		public void IndicateActivationFailed(Exception error)
		{
			if (InvokeRequired)
			{
				if (IsDisposed == false)
				{
					try
					{
						// The error is passed as the Invoke argument, so the call on the UI thread
						// receives the same exception.
						Invoke(new System.Action<Exception>(IndicateActivationFailed), error);
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.ToString());
					}
				}
				return;
			}


			HideProgress();
			Notification.Show(Resources.ActivationFailed, Resources.Activation, shader, this);

			// A null error only skips the details box. The failure notification and the Close
			// still happen.
			if (error != null)
				MessageBox.Show(Resources.ErrorDetails + error.ToString(),
				                Resources.Activation);

			Close();
		}

	
	

		public void IndicateActivationSucceeded()
		{
			if (InvokeRequired)
			{
				if (IsDisposed == false)
				{
					try
					{
						Invoke(new Action(IndicateActivationSucceeded));
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.ToString());
					}
				}
				return;
			}

			HideProgress();

			Notification.Show(Resources.SuccessfulActivation, Resources.Activation, shader, this);
			Close();

		}

		#endregion

		private void HideProgress()
		{
			loadingCircle1.Active = false;
			loadingCircle1.Visible = false;
		}


		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Setting Cancel before Close makes a caller of ShowDialog see a cancelled result.
			DialogResult = DialogResult.Cancel;
			Close();

		}

		/// <summary>
		/// Explicit interface implementation. It forwards to Form.ShowDialog, so callers that hold
		/// only IActivationView can show the dialog modally.
		/// </summary>
		DialogResult IActivationView.ShowDialog()
		{
			return ShowDialog();
		}


		#region Designer stuff
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.buttonLoad = new Annotate.WinForms.Controls.LeftPaneButton();
			this.buttonPurchase = new Annotate.WinForms.Controls.LeftPaneButton();
			this.featureView1 = new Annotate.WinForms.Controls.FeatureView();
			this.labelProFeatures = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.labelIfYouPurchased = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
			this.buttonCancel = new Annotate.WinForms.Controls.LeftPaneButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonLoad
			// 
			resources.ApplyResources(this.buttonLoad, "buttonLoad");
			this.buttonLoad.BackColor = System.Drawing.Color.DarkGray;
			this.buttonLoad.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonLoad.ForeColor = System.Drawing.Color.LightGray;
			this.buttonLoad.Name = "buttonLoad";
			this.toolTip1.SetToolTip(this.buttonLoad, resources.GetString("buttonLoad.ToolTip"));
			this.buttonLoad.UseVisualStyleBackColor = true;
			this.buttonLoad.Click += new System.EventHandler(this.leftPaneButton1_Click);
			// 
			// buttonPurchase
			// 
			resources.ApplyResources(this.buttonPurchase, "buttonPurchase");
			this.buttonPurchase.BackColor = System.Drawing.Color.DarkGray;
			this.buttonPurchase.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonPurchase.ForeColor = System.Drawing.Color.LightGray;
			this.buttonPurchase.Name = "buttonPurchase";
			this.toolTip1.SetToolTip(this.buttonPurchase, resources.GetString("buttonPurchase.ToolTip"));
			this.buttonPurchase.UseVisualStyleBackColor = true;
			this.buttonPurchase.Click += new System.EventHandler(this.buttonPurchase_Click);
			// 
			// featureView1
			// 
			resources.ApplyResources(this.featureView1, "featureView1");
			this.featureView1.Name = "featureView1";
			this.featureView1.Version = null;
			// 
			// labelProFeatures
			// 
			resources.ApplyResources(this.labelProFeatures, "labelProFeatures");
			this.labelProFeatures.Name = "labelProFeatures";
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 7000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ReshowDelay = 100;
			// 
			// labelIfYouPurchased
			// 
			resources.ApplyResources(this.labelIfYouPurchased, "labelIfYouPurchased");
			this.labelIfYouPurchased.Name = "labelIfYouPurchased";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// loadingCircle1
			// 
			this.loadingCircle1.Active = false;
			this.loadingCircle1.Color = System.Drawing.Color.DarkGray;
			this.loadingCircle1.InnerCircleRadius = 5;
			resources.ApplyResources(this.loadingCircle1, "loadingCircle1");
			this.loadingCircle1.Name = "loadingCircle1";
			this.loadingCircle1.NumberSpoke = 12;
			this.loadingCircle1.OuterCircleRadius = 11;
			this.loadingCircle1.RotationSpeed = 100;
			this.loadingCircle1.SpokeThickness = 2;
			this.loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackColor = System.Drawing.Color.DarkGray;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonCancel.ForeColor = System.Drawing.Color.LightGray;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ActivationDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.loadingCircle1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelIfYouPurchased);
			this.Controls.Add(this.labelProFeatures);
			this.Controls.Add(this.featureView1);
			this.Controls.Add(this.buttonPurchase);
			this.Controls.Add(this.buttonLoad);
			this.Controls.Add(this.label1);
			this.Name = "ActivationDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
