/*
 * ILogin logs in and hands out its cookie; TargetType picks the form field for a target's ID.
 */
using EvmeLio.UI;

namespace EvmeLio
{
    public interface ILogin
    {
        LoginStatus EnsureLoggedIn(GarnolioCredentials credentials);

        string GetLoginCookie();
    }

    public enum TargetType
    {
        Category,
        Album
    }
}
