/*
 * Holds a login name and password; IsComplete is true only when both are non-empty, and
 * LoginController shows the login dialog when it is false.
 */
namespace EvmeLio
{
    public class GarnolioCredentials
    {
        public bool IsComplete
        {
            get
            {
                bool isComplete = !string.IsNullOrEmpty(LoginName) && !string.IsNullOrEmpty(Password);
                return isComplete;
            }
        }

        public string LoginName { get; set; }

        public string Password { get; set; }

        public GarnolioCredentials()
        {
        }

        public GarnolioCredentials(string loginName, string password)
        {
            LoginName = loginName;
            Password = password;
        }
    }
}
