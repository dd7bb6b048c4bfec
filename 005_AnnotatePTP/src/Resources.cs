/*
 * Strongly typed access to the Annotate.PTP.Resources string table, produced by the resource
 * generator. Each string property looks up its key through a ResourceManager created on first use,
 * using the culture held in Culture.
 */
namespace Annotate.PTP {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first access and cached in a static field for every later lookup.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Annotate.PTP.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Shown by WiaGateway.CheckPrerequisites as a yes/no question; GetString returns null when
        /// the table has no such key.
        /// </summary>
        internal static string Wia2NotFoundQuestion {
            get {
                return ResourceManager.GetString("Wia2NotFoundQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shown by WiaGateway.CheckPrerequisites after the installer has exited, with
        /// WiaSetupTitle as the title.
        /// </summary>
        internal static string WiaSetupStartedNotification {
            get {
                return ResourceManager.GetString("WiaSetupStartedNotification", resourceCulture);
            }
        }
        
        internal static string WiaSetupTitle {
            get {
                return ResourceManager.GetString("WiaSetupTitle", resourceCulture);
            }
        }
    }
}
