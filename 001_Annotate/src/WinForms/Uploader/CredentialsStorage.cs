/*
 * Persists uploader credentials in AnnotateSettings. The password is encrypted with Encryption,
 * using the static seed as the password, and decrypted again on load. The seed must stay the same
 * between save and load, or decryption throws ApplicationException.
 */
using EvmeLio;
using Annotate.WinForms.Security;

namespace Annotate.WinForms.Uploader
{
    public class CredentialsStorage
    {
        private static string seed = "SEED_PLACEHOLDER";

        public static GarnolioCredentials LoadFromSettings()
        {
            var credentials = AnnotateSettings.Default.Credentials;
            // Null when nothing has been saved yet.
            return credentials == null ? null : DecryptPassword(credentials);
        }

        public static void SaveCredentials(GarnolioCredentials credentials)
        {
            // Reuses the stored credentials object when there is one, so only the login and the
            // password change.
            var creds = AnnotateSettings.Default.Credentials ?? new Annotate.Core.Domain.Credentials();
            creds.GarnolioLogin = credentials.LoginName;
            creds.GarnolioPassword = EncryptPassword(credentials.Password);
            AnnotateSettings.Default.Credentials = creds;
            // Without Save, the change would last only for the session.
            AnnotateSettings.Default.Save();
        }

        /// <summary>
        /// Expects c.Password to hold encrypted text, as produced by EncryptPassword.
        /// </summary>
        public static GarnolioCredentials DecryptPassword(GarnolioCredentials c)
        {
            return new GarnolioCredentials(c.LoginName, DecryptPassword(c.Password));
        }

        public static GarnolioCredentials DecryptPassword(Annotate.Core.Domain.Credentials c)
        {
            return new GarnolioCredentials(c.GarnolioLogin, DecryptPassword(c.GarnolioPassword));
        }

        public static string EncryptPassword(string password)
        {
            // Null passes through unencrypted; DecryptPassword mirrors this, so a null password
            // round-trips.
            if (password == null)
                return null;
            return Encryption.Encrypt(password, seed);
        }

        private static string DecryptPassword(string password)
        {
            if (password == null)
                return null;
            return Encryption.Decrypt(password, seed);
        }
    }
}
