/*
 * Shows a login dialog for a gallery account that gathers a name and password and raises Login
 * when the login button is clicked. Outside code reports progress back through the ILoginView
 * methods, which may be called from any thread: off the UI thread they re-invoke themselves
 * through Invoke. IndicateError and IndicateLoginStatus also skip a disposed form and trace any
 * exception from Invoke. After an OK status, a thread-pool item waits briefly and then closes the
 * dialog with OK, so ILoginView.ShowDialog returns true; Cancel closes it with false.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using EvmeLio;
using EvmeLio.UI;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Properties;
using ILoginView = EvmeLio.UI.ILoginView;

namespace Annotate.WinForms.Uploader
{
    public class GalleryLoginForm : AnnotateDialog, ILoginView
    {
        /// <summary>
        /// Built fresh from the two text boxes on every read; setting null clears both boxes.
        /// </summary>
        public GarnolioCredentials Credentials
        {
            get
            {
                return new GarnolioCredentials(textBoxLogin.Text, textBoxPass.Text);
            }
            set
            {
                if(value != null)
                {
                    textBoxLogin.Text = value.LoginName;
                    textBoxPass.Text = value.Password;
                }
                else
                {
                    textBoxPass.Text = null;
                    textBoxLogin.Text = null;
                }
            }
        }

        public event EventHandler Login;

        public bool RememberCredentials
        {
            get
            {
                return checkBoxRemember.Checked;
            }
        }

        public string HeaderText
        {
            get
            {
                return label1.Text;
            }
            set
            {
                label1.Text = value;
            }
        }

        public GalleryLoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copying the handler first means a handler removed on another thread between the null
        /// check and the call cannot cause a null reference.
        /// </summary>
        private void OnLogin()
        {
            var onLogin = Login;
            if (onLogin != null)
                onLogin(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the busy state and disables the login button, so a second login cannot be started
        /// while one runs.
        /// </summary>
        public void IndicateLoginInProgress()
        {
            if(InvokeRequired)
            {
                Invoke(new Annotate.Core.Util.Action(IndicateLoginInProgress));
                return;
            }
            
            buttonLogin.Text = Resources.LoggingIn;

            loadingCircle1.Visible = true;
            loadingCircle1.Active = true;

            buttonLogin.Enabled = false;

        }

        public void IndicateError(string error)
        {
            if (InvokeRequired)
            {
                // A disposed form has no handle to invoke on, so the call is skipped. Invoke can
                // still throw if the form closes in between, hence the catch.
                if (!IsDisposed)
                {
                    try
                    {
                        Invoke(new Action<string>(IndicateError), error);
                    } catch(Exception ex) 
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }
                return;
            }

            labelFail.Visible = true;
            labelFail.Text = error;

            buttonLogin.Text = Resources.LogIn;
            buttonLogin.Enabled = true;

            DisableLoadingCircle();
        }

        private void DisableLoadingCircle()
        {
            loadingCircle1.Visible = false;
            loadingCircle1.Active = false;
        }

        public void IndicateLoginStatus(LoginStatus status)
        {
            if (InvokeRequired)
            {
                if(!IsDisposed)
                {
                    try
                    {
                        Invoke(new Action<LoginStatus>(IndicateLoginStatus), status);
                    } catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }
                return;
            }

            // On success the login button stays disabled and the dialog closes itself. On any
            // other status the button is re-enabled and labelFail is shown with whatever text it
            // already holds.
            if(status == LoginStatus.OK)
            {
                labelFail.Visible = true;
                labelFail.Text = Resources.LoginWasSuccessful;
                
                buttonLogin.Text = Resources.LoggedIn;

                ThreadPool.QueueUserWorkItem(CloseAfterDelay);
            }
            else
            {
                labelFail.Visible = true;

                buttonLogin.Text = Resources.LogIn;
                buttonLogin.Enabled = true;
            }

            DisableLoadingCircle();
        }

        private void CloseAfterDelay(object state)
        {
            // This runs on a pool thread, so sleeping here does not freeze the dialog while the
            // success text is shown.
            Thread.Sleep(400);//waiting a little bit to let the user know the authorization was successfull

            if(!IsDisposed)
            {
                try
                {
                    // Setting DialogResult and closing must happen on the UI thread; doing so ends
                    // the modal loop started by ShowDialog.
                    Invoke(new MethodInvoker( () =>
                                                    {
                                                        DialogResult = DialogResult.OK;
                                                        Close();
                                                    }
                        ));
                } catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// The explicit implementation turns the modal result into a bool: true only when the
        /// dialog closed with OK, as after a successful login.
        /// </summary>
        bool ILoginView.ShowDialog()
        {
            var resultIsOk = (ShowDialog() == DialogResult.OK);
            return resultIsOk;
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            OnLogin();
        }

        /// <summary>
        /// Cancel ends the dialog with DialogResult.Cancel, so ILoginView.ShowDialog returns false.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The loading circle starts inactive. Only IndicateLoginInProgress turns it on, and
        /// IndicateError and IndicateLoginStatus turn it off again.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(GalleryLoginForm));
            buttonLogin = new LeftPaneButton();
            label1 = new Label();
            label2 = new Label();
            labelPass = new Label();
            textBoxPass = new TextBox();
            textBoxLogin = new TextBox();
            loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
            buttonCancel = new LeftPaneButton();
            labelFail = new Label();
            checkBoxRemember = new CheckBox();
            label3 = new Label();
            SuspendLayout();
            // 
            // buttonLogin
            // 
            resources.ApplyResources(buttonLogin, "buttonLogin");
            buttonLogin.BackColor = Color.DarkGray;
            buttonLogin.FlatAppearance.BorderColor = Color.DimGray;
            buttonLogin.ForeColor = Color.LightGray;
            buttonLogin.Name = "buttonLogin";
            buttonLogin.UseVisualStyleBackColor = true;
            buttonLogin.Click += buttonLogin_Click;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // labelPass
            // 
            resources.ApplyResources(labelPass, "labelPass");
            labelPass.Name = "labelPass";
            // 
            // textBoxPass
            // 
            resources.ApplyResources(textBoxPass, "textBoxPass");
            textBoxPass.Name = "textBoxPass";
            // 
            // textBoxLogin
            // 
            resources.ApplyResources(textBoxLogin, "textBoxLogin");
            textBoxLogin.Name = "textBoxLogin";
            // 
            // loadingCircle1
            // 
            loadingCircle1.Active = false;
            resources.ApplyResources(loadingCircle1, "loadingCircle1");
            loadingCircle1.Color = Color.DarkGray;
            loadingCircle1.InnerCircleRadius = 5;
            loadingCircle1.Name = "loadingCircle1";
            loadingCircle1.NumberSpoke = 12;
            loadingCircle1.OuterCircleRadius = 11;
            loadingCircle1.RotationSpeed = 100;
            loadingCircle1.SpokeThickness = 2;
            loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.BackColor = Color.DarkGray;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.FlatAppearance.BorderColor = Color.DimGray;
            buttonCancel.ForeColor = Color.LightGray;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // labelFail
            // 
            resources.ApplyResources(labelFail, "labelFail");
            labelFail.Name = "labelFail";
            // 
            // checkBoxRemember
            // 
            resources.ApplyResources(checkBoxRemember, "checkBoxRemember");
            checkBoxRemember.Name = "checkBoxRemember";
            checkBoxRemember.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoEllipsis = true;
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // GalleryLoginForm
            // 
            AcceptButton = buttonLogin;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(label3);
            Controls.Add(checkBoxRemember);
            Controls.Add(labelFail);
            Controls.Add(buttonCancel);
            Controls.Add(loadingCircle1);
            Controls.Add(textBoxLogin);
            Controls.Add(textBoxPass);
            Controls.Add(labelPass);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(buttonLogin);
            FormBorderStyle = FormBorderStyle.None;
            Name = "GalleryLoginForm";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private IContainer components;
        private LeftPaneButton buttonLogin;
        /// <summary>
        /// label1 holds the heading text that HeaderText reads and writes.
        /// </summary>
        private Label label1;
        private Label label2;
        private Label labelPass;
        private TextBox textBoxPass;
        private TextBox textBoxLogin;
        private MRG.Controls.UI.LoadingCircle loadingCircle1;
        private LeftPaneButton buttonCancel;
        private Label labelFail;
        private CheckBox checkBoxRemember;
        private Label label3;
    }
}
