using System.Collections.Generic;
using Annotate.Core.Domain;

namespace Annotate.Core
{
    /// <summary>
    /// The user of this session: the credentials logged in with and the layer passwords given.
    /// </summary>
    public class UserIdentity
    {
        private static readonly UserIdentity current = new UserIdentity();
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();

        public static UserIdentity Current
        {
            get { return current; }
        }

        public Credentials Credentials { get; private set; }

        private UserIdentity()
        {
            Credentials = new Credentials();
        }

        public static void Login(Credentials credentials)
        {
            current.Credentials = credentials;
        }

        public void StorePassword(string layerId, string password)
        {
            passwords[layerId] = password;
        }

        /// <summary>
        /// Null when no password was stored for the layer.
        /// </summary>
        public string GetPassword(string layerId)
        {
            string password;
            passwords.TryGetValue(layerId, out password);
            return password;
        }
    }
}
