/*
 * Connects the WIA automation device manager to the IGateway contract. AttachEvents registers each
 * given event ID with the manager for every device ("*") and records it, and DetachEvents
 * unregisters every recorded ID and empties the record; both do nothing until a manager is set.
 * ProcessEvent turns one event GUID into a NewItem event whose FilePath holds a WIA item ID, which
 * WiaDevice then transfers and saves. CheckPrerequisites looks for WIA in the registry and offers
 * to run a bundled installer.
 */
namespace Annotate.WIA2 {
    using System;
    using System.IO;
    using Annotate.PTP;
    using System.Collections.Generic;
    using Annotate.PTP.WIA;
    using Microsoft.Win32;
    using System.Diagnostics;
    using WIA;
    
    // see : http://msdn.microsoft.com/library/en-us/wiaaut/wia-constants.asp#GUIDs%20for%20Device%20Events
    public partial class WiaGateway : IGateway, IDisposable {

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event EventHandler<NewItemEventArgs> NewItem;

        /// <summary>
        /// Null until set; Initialized tests exactly this.
        /// </summary>
        private DeviceManagerClass manager;
        private static Dictionary<string, Annotate.PTP.WIA2.WiaDevice> cache = new Dictionary<string, Annotate.PTP.WIA2.WiaDevice>();
        private readonly object cacheLock = new object();
        
        private string[] eventIDs = {
            "{A28BBADE-64B6-11D2-A231-00C04FA31809}",
            "{143E4E83-6497-11D2-A231-00C04FA31809}",
            "{4C8F4EF5-E14F-11D2-B326-00C04F68CE61}",
        };
        
        /// <summary>
        /// IDs in the order they were passed to AttachEvents, duplicates kept, so DetachEvents can
        /// unregister each one.
        /// </summary>
        private List<string> registeredEvents = new List<string>();
        /// <summary>
        /// Returned by SyncLock; WiaDevice.Connect locks on it, so all devices of this gateway
        /// connect one at a time.
        /// </summary>
        private readonly object syncLock = new object();

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessEvent(string eventID, string deviceID, string itemID) {
            // Only the third GUID in eventIDs raises NewItem; the other two and any unknown ID are
            // dropped.
            switch (eventID) {
                case "{4C8F4EF5-E14F-11D2-B326-00C04F68CE61}":
                    {
                        var eventArgs = new NewItemEventArgs();
                        // This is an item ID, not a file path; WiaDevice.gateway_NewItem passes it
                        // to SaveFile as the item to transfer.
                        eventArgs.FilePath = itemID;
                        InvokeNewItem(eventArgs);
                        break;
                    }
                case "{A28BBADE-64B6-11D2-A231-00C04FA31809}":
                case "{143E4E83-6497-11D2-A231-00C04FA31809}":
                default:
                    break;
            }
        }
        private void InvokeNewItem(NewItemEventArgs e) {
            EventHandler<NewItemEventArgs> handler = NewItem;
            if (handler != null) {
                handler(this, e);
            }
        }

        #region IGateway Members
        public void AttachEvents(IEnumerable<string> ids) {
            if (!Initialized) {
                return;
            }

            foreach (var id in ids) {
                // The manager is asked first, so an ID whose registration throws is never
                // recorded, while IDs before it stay recorded.
                this.manager.RegisterEvent(id, "*");
                this.registeredEvents.Add(id);
            }
        }

        private bool Initialized {
            get {
                return this.manager != null;
            }
        }

        public void DetachEvents() {
            if (!Initialized) {
                return;
            }

            foreach (var id in this.registeredEvents) {
                this.manager.UnregisterEvent(id, "*");
            }
            this.registeredEvents.Clear();
        }
        
        public object SyncLock {
            get {
                return this.syncLock;
            }
        }
        
        /// <summary>
        /// Returns true only when WIA is found. Declining returns false; accepting runs the
        /// installer to completion, notifies the user and still returns false, so the caller has to
        /// check again later.
        /// </summary>
        public bool CheckPrerequisites(IGatewayUI ui) {
            if (!IsWiaInstalled()) {
                bool install = ui.ShowQuestion(Resources.Wia2NotFoundQuestion);
                if (install) {
                    this.InstallWia20();
                    ui.Notify(Resources.WiaSetupStartedNotification, Resources.WiaSetupTitle);
                    return false;
                } else {
                    return false;
                }
            }
            return true;
        }

        const string WIA_INPROCSERVER = @"CLSID\{E1C5D730-7E97-4D8A-9E42-BBAE87C2059F}\InprocServer32";

        private bool IsWiaInstalled() {
            // The only test is whether this CLSID's InprocServer32 key exists under
            // HKEY_CLASSES_ROOT; no file is checked.
            var subKey = Registry.ClassesRoot.OpenSubKey(WIA_INPROCSERVER);
            var result = subKey != null;
            if (subKey != null) {
                subKey.Close();
            }
            return result;
        }

        private void InstallWia20() {
            var applicationBaseFolderPath = SystemHelper.GetApplicationBaseFolderPath();
            var redistFolderPath = Path.Combine(applicationBaseFolderPath, "Redist");
            var path = Path.Combine(redistFolderPath, "WIASETUP.EXE");
            var process = Process.Start(path);
            process.WaitForExit();
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string CopyWiaAutToSystem32Folder() {
            var applicationBaseFolderPath = SystemHelper.GetApplicationBaseFolderPath();
            var sourceFileName = Path.Combine(applicationBaseFolderPath, "wiaaut.dll");
            var targetFileName = SystemHelper.GetSystem32Path("wiaaut.dll");
            // Throws if the target already exists, since overwrite is not requested.
            File.Copy(sourceFileName, targetFileName);
            return targetFileName;
        }
        #endregion
    }
}
