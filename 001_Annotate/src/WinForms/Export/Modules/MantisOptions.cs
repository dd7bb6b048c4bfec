/*
 * Persists Mantis connection settings, credentials and the last used project and category to
 * options.xml in the Mantis folder. Every save method rewrites the whole file, and Load falls back
 * to empty options when the serializer yields null.
 */
using System.IO;
using Annotate.Core.Util;
using Annotate.Extensions.Mantis;
using Annotate.WinForms.Content;
using Annotate.WinForms.Uploader;
using EvmeLio;

namespace Annotate.WinForms.Export.Modules
{
    public class MantisOptions
    {
        public GarnolioCredentials Credentials { get; set; }

        public string BaseUrl { get; set; }

        public Project RecentProject { get; set; }

        public Category RecentCategory { get; set; }

        public void Save()
        {
            var s = new GenericXmlSerializer<MantisOptions>();
            s.Save(this, GetPath());
        }

        public static MantisOptions Load()
        {
            var s = new GenericXmlSerializer<MantisOptions>();
            string path = GetPath();
            MantisOptions o = s.Load(path);
            return o ?? new MantisOptions();
        }

        private static string GetPath()
        {
            return Path.Combine(LocalFolders.GetAndCreateMantisDir(), "options.xml");
        }

        /// <summary>
        /// Returns null when no credentials were saved; otherwise returns what
        /// CredentialsStorage.DecryptPassword produces from the stored credentials.
        /// </summary>
        public GarnolioCredentials LoadCredentials()
        {
            if (Credentials == null)
                return null;
            return CredentialsStorage.DecryptPassword(Credentials);
        }

        /// <summary>
        /// The passed object is kept by reference and its Password is replaced with the encrypted
        /// form, so the caller's instance changes too.
        /// </summary>
        public void SaveCredentials(GarnolioCredentials obj)
        {
            Credentials = obj;
            Credentials.Password = CredentialsStorage.EncryptPassword(Credentials.Password);
            Save();
        }

        public void SaveRecents(Project recentProject, Category recentCategory)
        {
            RecentProject = recentProject;
            RecentCategory = recentCategory;
            Save();
        }
    }
}
