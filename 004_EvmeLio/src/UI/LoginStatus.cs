namespace EvmeLio.UI
{
    /// <summary>
    /// Enumeration specifing states of login operation.
    /// </summary>
    public enum LoginStatus
    {
        /// <summary>
        /// Logged in successfully.
        /// </summary>
        OK = 0,
        /// <summary>
        /// The login has failed.
        /// </summary>
        Failed
    }
}
