/*
 * Declares a parameterless callback type that yields GarnolioCredentials on each invocation.
 */
namespace EvmeLio.UI {
    public delegate GarnolioCredentials GarnolioCredentialsGetter();
}
