/*
 * Start view whose three buttons each raise one event (Browse, UploadImages or AnnotateScreenshot)
 * through a matching On method. The host decides what each event does.
 */
using System;
using System.Windows.Forms;
using Annotate.WinForms.Plugins;

namespace Annotate.WinForms.Controls
{
	public partial class StartupView : UserControl, IStartupView
    {
        public event EventHandler AnnotateScreenshot;
        public event EventHandler UploadImages;
        public event EventHandler Browse;

		public StartupView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Each raiser copies the delegate to a local first, so a handler removed between the null
        /// check and the call cannot cause a null reference. With no subscribers a click does
        /// nothing.
        /// </summary>
        protected void OnBrowse()
        {
            EventHandler evt = Browse;
            if (evt != null) evt(this, new EventArgs());
        }

        protected void OnUploadImages()
        {
            EventHandler evt = UploadImages;
            if (evt != null) evt(this, new EventArgs());
        }

        protected void OnAnnotateScreenshot()
        {
            EventHandler evt = AnnotateScreenshot;
            if (evt != null) evt(this, new EventArgs());
        }

        private void buttonScreenshot_Click(object sender, EventArgs e)
        {
            OnAnnotateScreenshot();
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            OnUploadImages();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            OnBrowse();
        }
    }
}
