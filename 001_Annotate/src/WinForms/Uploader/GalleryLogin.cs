/*
 * UploaderState stores the uploader's recent choices. The gallery and album live in application
 * settings and are saved on every set; the recent files live in an XML file that is reopened on
 * each access. GalleryLogin implements the login view by forwarding credentials, status updates
 * and the Login event to a GalleryLoginForm. It shows that form modally through a Shader over the
 * given parent window.
 */
using System;
using EvmeLio;
using EvmeLio.UI;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Uploader
{
    public static class UploaderState
    {
        public static string RecentGallery
        {
            get { return AnnotateSettings.Default.RecentGallery; }
            // Saving right after each assignment stores the choice without needing a later save.
            set {  AnnotateSettings.Default.RecentGallery = value;
                   AnnotateSettings.Default.Save();  }
        }

        public static string RecentAlbum
        {
            get { return AnnotateSettings.Default.RecentAlbum; }
            set { AnnotateSettings.Default.RecentAlbum = value;
                  AnnotateSettings.Default.Save(); }
        }

        public static string[] RecentFiles
        {
            get
            {
                // Nothing is cached: each get and each set builds a new FileList from the path.
                var files = Load();
                return files.FilesArray;
            }
            set
            {
                var files = Load();
                files.Set(value);
            }
        }

        private static Search.Settings.FileList Load()
        {
            return new Search.Settings.FileList(GetRecentFilesPath());
        }

        private static string GetRecentFilesPath()
        {
            var folder = Content.LocalFolders.GetAndCreateListsDir();
            // The list folder comes from the helper above and is combined with the fixed file name
            // "uploadersession.xml".
            var filePath = System.IO.Path.Combine(folder, "uploadersession.xml");
            return filePath;
        }
    }

    public class GalleryLogin : ILoginView
    {
        private readonly GalleryLoginForm form;
        private readonly Shader shader;

        private readonly System.Windows.Forms.IWin32Window parent;

        public GarnolioCredentials Credentials
        {
            get { return form.Credentials; }
            set { form.Credentials = value; }
        }

        /// <summary>
        /// The view only reads this value from the form; it is never set here.
        /// </summary>
        public bool RememberCredentials
        {
            get { return form.RememberCredentials; }
        }

        public event EventHandler Login
        {
            // Handlers are attached directly to the form's Login event and are not stored in this
            // class.
            add { form.Login += value; }
            remove { form.Login -= value; }
        }

        public GalleryLogin(GalleryLoginForm form, Shader shader, System.Windows.Forms.IWin32Window parent)
        {
            this.form = form;
            this.shader = shader;
            this.parent = parent;
        }

        public void IndicateLoginInProgress()
        {
            form.IndicateLoginInProgress();
        }

        public void IndicateLoginStatus(LoginStatus status)
        {
            form.IndicateLoginStatus(status);
        }

        public bool ShowDialog()
        {
            // Only DialogResult.OK gives true; Cancel or any other result gives false.
            return shader.ShowDialog(form, parent) == System.Windows.Forms.DialogResult.OK;
        }

        public void IndicateError(string error)
        {
            // The error is shown through the same shader and parent as the dialog, with the
            // Resources.Error caption.
            Dialogs.Notification.Show(error, Resources.Error, shader, parent);
        }
    }
}
