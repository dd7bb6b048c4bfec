/*
 * Adapts a PortableDeviceLib device to IDevice, reading name and capabilities from the device on
 * every property access. RegisterEvents creates a CallBack bound to this device and the hot
 * folder, forwards its NewItem to this object's NewItem, and advises the device, keeping the
 * returned cookie; a non-empty cookie is what marks events as attached. UnregisterEvents unadvises
 * with that cookie and empties it, and both Dispose and a failed CheckConnection call it.
 */
namespace Annotate.PTP {
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    
    
    public class WpdDevice : IDevice, IDisposable {
        
        private readonly PortableDeviceLib.PortableDevice instance;
        
        /// <summary>
        /// Null before registering and empty after unregistering; IsEventAttached treats both as
        /// detached.
        /// </summary>
        private string eventRegistrationCookie = null;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event EventHandler<NewItemEventArgs> NewItem;

		public PortableDeviceLib.PortableDevice Instance {
			get {
				return instance;
			}
		}
		
		public string FriendlyName {
			get {
                string manufacturer = instance.Manufacturer;
                // Prefixes the manufacturer when present, so "Maker" and "Camera 1" give "Maker
                // Camera 1"; a null manufacturer yields the friendly name alone.
                if (manufacturer != null) {
    				return manufacturer + " " + instance.FriendlyName;
                } else {
                    return instance.FriendlyName;
                }
			}
		}

        public bool IsCamera {
			get {
                PortableDeviceLib.PortableDeviceCapabilities capabilities = Instance.DeviceCapabilities;
                // True as soon as any functional category is still-image capture; with no
                // categories the result is false.
                foreach (PortableDeviceLib.FunctionalCategory category in capabilities.FunctionalCategories) {
                    if (category.Guid == PortableDeviceLib.PortableDeviceGuids.WPD_FUNCTIONAL_CATEGORY_STILL_IMAGE_CAPTURE) {
        				return true;
                    }
                }
                return false;
            }
		}
		
		public bool IsEventAttached {
			get {
				return !String.IsNullOrEmpty(eventRegistrationCookie);
			}
		}
		
		public string ID {
			get {
				return instance.DeviceId;
			}
		}
		
		public bool SupportsCapture {
			get {
                foreach (string s in instance.DeviceCapabilities.Commands) {
                    // Matched by exact command name string.
                    if (s == "WPD_COMMAND_STILL_IMAGE_CAPTURE_INITIATE") {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsAvailable {
            get {
                try {
                    string name = this.FriendlyName;
                    return true;
                } catch (COMException) {
                    return false;
                }
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification="Just doing my best to imitate the API.")]
        public WpdDevice(PortableDeviceLib.PortableDevice instance) {
			this.instance = instance;
		}
        
        private void InvokeNewItem(NewItemEventArgs e) {
            EventHandler<NewItemEventArgs> handler = NewItem;
            if (handler != null) {
                handler(this, e);
            }
        }

        #region IDevice Members

        public void TakePicture() {
            var values = (PortableDeviceApiLib.IPortableDeviceValues)new PortableDeviceTypesLib.PortableDeviceValuesClass();
            // The command key is split: its fmtid is sent as the command category and its pid as
            // the command ID.
            var guidCommand = PortableDeviceLib.PortableDevicePKeys.WPD_COMMAND_STILL_IMAGE_CAPTURE_INITIATE.fmtid;
            values.SetGuidValue(ref PortableDeviceLib.PortableDevicePKeys.WPD_PROPERTY_COMMON_COMMAND_CATEGORY, ref guidCommand);
            uint pid = PortableDeviceLib.PortableDevicePKeys.WPD_COMMAND_STILL_IMAGE_CAPTURE_INITIATE.pid;
            values.SetUnsignedIntegerValue(ref PortableDeviceLib.PortableDevicePKeys.WPD_PROPERTY_COMMON_COMMAND_ID, pid);
            // Any result values the device returns are discarded.
            this.instance.SendCommand(0, values, out _);
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public void RegisterEvents(string temporaryFolder) {
			if (instance == null) {
				return;
			}
            // Unlike the WIA device, registering a second time throws instead of doing nothing.
            if (IsEventAttached) {
                throw new ApplicationException("This application has already registered to receive device events.\n");
            }

            var callback = new CallBack(this, temporaryFolder);
            // The handler is subscribed before Advise, so an event that arrives during
            // registration already reaches this object's NewItem.
            callback.NewItem += callback_NewItem;

            string registrationCookie;
            this.instance.Advise(0, callback, null, out registrationCookie);
            this.eventRegistrationCookie = registrationCookie;
        }
        
        public void UnregisterEvents() {
			if (instance == null) {
				return;
			}
            if (!String.IsNullOrEmpty(eventRegistrationCookie)) {
                this.instance.Unadvise(eventRegistrationCookie);
                Trace.WriteLine(String.Format("This application used the registration cookie '{0}' to unregister from receiving device event notifications", eventRegistrationCookie));
                // The cookie is cleared only after Unadvise returns; if Unadvise throws, the
                // cookie is kept and the device still reads as attached.
                this.eventRegistrationCookie = "";
            }
        }
        
        private void callback_NewItem(object sender, NewItemEventArgs e) {
			InvokeNewItem(e);
		}
		#endregion

        #region IDisposable Members
        public void Dispose() {
            this.UnregisterEvents();
        }
        #endregion

        public bool CheckConnection() {
            // A lost connection also drops the event registration, so a later RegisterEvents
            // starts fresh instead of throwing.
            bool result = this.instance.CheckConnection();
            if (!result) {
                this.UnregisterEvents();
            }
            return result;
        }
    }
}
