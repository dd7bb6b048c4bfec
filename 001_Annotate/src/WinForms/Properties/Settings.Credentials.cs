namespace Annotate.WinForms.Properties {
    /// <summary>
    /// The rest of Settings: the setting whose type, Credentials, is in the core domain.
    /// </summary>
    internal sealed partial class Settings {
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Annotate.Core.Domain.Credentials Credentials {
            get {
                return ((global::Annotate.Core.Domain.Credentials)(this["Credentials"]));
            }
            set {
                this["Credentials"] = value;
            }
        }
    }
}
