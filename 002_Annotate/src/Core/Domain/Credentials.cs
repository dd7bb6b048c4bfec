namespace Annotate.Core.Domain
{
    /// <summary>
    /// Who wrote a layer or exported a picture.
    /// </summary>
    public class Credentials
    {
        public string GarnolioLogin { get; set; }
        public string RealName { get; set; }
        public string Email { get; set; }
        public string GarnolioPassword { get; set; }

        public Credentials()
        {
        }

        public Credentials(string garnolioLogin, string realName, string email)
        {
            GarnolioLogin = garnolioLogin;
            RealName = realName;
            Email = email;
        }

        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(GarnolioLogin) && string.IsNullOrEmpty(RealName) &&
                       string.IsNullOrEmpty(Email);
            }
        }
    }
}
