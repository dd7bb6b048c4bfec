/*
 * Wraps a WIA DeviceInfo as an IDevice and connects to the device lazily on first use.
 * RegisterEvents stores the hot folder, collects every event ID the device exposes, registers them
 * through the gateway and subscribes to its NewItem. Each gateway NewItem carries a WIA item ID,
 * which is transferred as JPEG, saved under a random name in the hot folder, and raised again as
 * this device's NewItem with the local path. UnregisterEvents undoes the subscription; Dispose
 * releases the COM objects and then unregisters.
 */
namespace Annotate.PTP.WIA2 {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using Annotate.WIA2;
    using global::WIA;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]
    public partial class WiaDevice : IDevice, IDisposable {

        private global::WIA.DeviceInfo info;
        private readonly WiaGateway gateway;
        private global::WIA.Device device;
        private bool isEventAttached;
        private string hotFolder;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public WiaDevice(global::WIA.DeviceInfo info, WiaGateway gateway) {
            this.info = info;
            this.gateway = gateway;
        }
        
		/// <summary>
		/// Double-checked: the outer test skips the lock once connected, and the inner one stops
		/// two racing threads from both calling info.Connect. The lock belongs to the gateway and
		/// is shared by all its devices.
		/// </summary>
		private void Connect() {
            if (this.device == null) {
				lock (this.gateway.SyncLock) {
					if (this.device == null) {
						this.device = this.info.Connect();
					}
				}
			}
		}

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings")]
        private string SaveFile(string itemID) {
            try {
                Connect();
			    Item item = device.GetItem(itemID);
                using (new COMReference(item)) {
			        var imageFile = item.Transfer(FormatID.wiaFormatJPEG) as ImageFile;
                    using (new COMReference(imageFile)) {
                        // Normalizes the extension: null becomes .jpg, jpg becomes .jpg, and a
                        // value that already starts with a dot is kept.
                        var fileExtension = imageFile.FileExtension ?? ".jpg";
                        if (!fileExtension.StartsWith(".")) {
                            fileExtension = "." + fileExtension;
                        }
                        // GetRandomFileName gives an 8.3 name such as abcdefgh.ijk, so the file is
                        // saved as abcdefgh.ijk.jpg; the name does not depend on the item.
                        var localFile = Path.Combine(this.hotFolder, Path.GetRandomFileName() + fileExtension);
                        imageFile.SaveFile(localFile);
                        return localFile;
                    }
                }
            } catch (Exception) {
                return null;
            }
		}



        #region IDevice Members
        public bool IsCamera {
            get {
                return this.info.Type == WiaDeviceType.CameraDeviceType;
            }
        }

        public bool IsEventAttached {
            get {
                return this.isEventAttached;
            }
        }

        /// <summary>
        /// Reported as true without asking the device; IsAvailable below does the same.
        /// </summary>
        public bool SupportsCapture {
            get {
                return true;
            }
        }

        public bool IsAvailable {
            get {
                return true;
            }
        }

        public string ID {
            get {
                return this.info.DeviceID;
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event EventHandler<NewItemEventArgs> NewItem;
        
        public void TakePicture() {
            Connect();
            Item item = null;
            try {
                item = device.ExecuteCommand(CommandID.wiaCommandTakePicture);
            }
            catch (System.Runtime.InteropServices.COMException e) {
                // Only this one COM error code is tolerated, and the method then returns normally;
                // any other COMException is rethrown.
                if (e.ErrorCode != -0x7ffb5ffe) {
                    throw;
                }
            }
            finally {
                // Runs whether or not the command succeeded; Release ignores the null left behind
                // when the command threw.
                COMReference.Release(item);
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public void RegisterEvents(string temporaryFolder) {
            // A second call while attached does nothing, so the first hot folder stays in use.
            if (!this.isEventAttached) {
                this.hotFolder = temporaryFolder;
                var eventIDs = GetAllEvents();
                this.gateway.AttachEvents(eventIDs);
                this.gateway.NewItem += gateway_NewItem;
                this.isEventAttached = true;
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]
        private List<string> GetAllEvents() {
            var result = new List<string>();
            Connect();
            var events = device.Events;
            using (new COMReference(events)) {
                var count = events.Count;
                // WIA automation collections are 1-based, so the loop runs from 1 through Count
                // inclusive.
                for (int i = 1; i <= count; i++) {
                    DeviceEvent item = (DeviceEvent)events[i];
                    // Each event object is released right after its ID is read.
                    using (new COMReference(item)) {
                        result.Add(item.EventID);
                    }
                }
            }
            return result;
        }

        private void gateway_NewItem(object sender, NewItemEventArgs e) {
            var handler = this.NewItem;
            // With no subscriber, nothing is transferred or saved.
            if (handler != null) {
                var newFile = SaveFile(e.FilePath);
                if (newFile != null) {
                    var eventArgs = new NewItemEventArgs();
                    eventArgs.FilePath = newFile;
                    handler(this, eventArgs);
                }
            }
        }

        public void UnregisterEvents() {
            // DetachEvents unregisters every ID the gateway recorded, not just this device's; when
            // nothing is attached, removing the absent handler does nothing.
            this.gateway.DetachEvents();
            this.gateway.NewItem -= gateway_NewItem;
            this.isEventAttached = false;
        }    

        public bool CheckConnection() {
            try {
                // Any exception while reading FriendlyName counts as a lost connection.
                string name = this.FriendlyName;
                return true;
            }
#pragma warning disable 0168
            catch (Exception ex) {
                return false;
            }
#pragma warning restore 0168
        }
        #endregion

        #region IDisposable Members
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose() {
            // Both COM objects are released and their fields set to null before events are
            // unregistered.
            if (this.info != null) {
                COMReference.Release(this.info);
            }
            this.info = null;
            if (this.device != null) {
                COMReference.Release(this.device);
            }
            this.device = null;
            this.UnregisterEvents();
        }
        #endregion
    }
}
