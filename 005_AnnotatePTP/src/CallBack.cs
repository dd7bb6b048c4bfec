/*
 * Receives WPD device events as an IPortableDeviceEventCallback. OnEvent acts only on object-added
 * events: it reads the new object's ID, downloads the object from the owning WpdDevice into the
 * hot folder, and raises NewItem with the local file path. Every exception along that path is
 * swallowed, so a failed read or download raises nothing and does not reach the caller.
 */
namespace Annotate.PTP {
    using System;
    using System.Diagnostics;
    using PortableDeviceApiLib;
    
    
    public class CallBack : IPortableDeviceEventCallback {
        
        private WpdDevice device;
        
        private readonly string hotFolder;

        public event EventHandler<NewItemEventArgs> NewItem;
        
        public CallBack(WpdDevice device, string hotFolder) {
            this.device = device;
            this.hotFolder = hotFolder;
        }
        
        public void OnEvent(IPortableDeviceValues pEventParameters) {
            try {
                string deviceId = null;
                pEventParameters.GetStringValue(ref PortableDeviceLib.PortableDevicePKeys.WPD_EVENT_PARAMETER_PNP_DEVICE_ID, out deviceId);
                Guid eventId;
                pEventParameters.GetGuidValue(ref PortableDeviceLib.PortableDevicePKeys.WPD_EVENT_PARAMETER_EVENT_ID, out eventId);
                bool isObjectAdded = (eventId == PortableDeviceLib.PortableDeviceGuids.WPD_EVENT_OBJECT_ADDED);
                if (isObjectAdded) {
                    string objectId = GetObjectID(pEventParameters);

                    // The object is looked up from the device's root content, using the ID taken
                    // from the event parameters.
                    var content = device.Instance.Root;
                    var portableDeviceObject = new PortableDeviceLib.PortableDeviceObject(objectId, content);

                    // Download returns the local path, which becomes FilePath; handlers then run
                    // synchronously inside OnEvent.
                    var newLocalFile = portableDeviceObject.Download(this.hotFolder);

                    var eventArgs = new NewItemEventArgs();
                    eventArgs.FilePath = newLocalFile;
                    InvokeNewItem(eventArgs);
                }
            } catch (Exception) {
            }
        }

        private string GetObjectID(IPortableDeviceValues pEventParameters) {
            string objectId = null;
            pEventParameters.GetStringValue(ref PortableDeviceLib.PortableDevicePKeys.WPD_OBJECT_ID, out objectId);
            return objectId;
        }

        private void InvokeNewItem(NewItemEventArgs e) {
            EventHandler<NewItemEventArgs> handler = NewItem;
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Conditional("DEBUG") removes every call to this method from non-DEBUG builds; it reads
        /// each parameter as a string and discards the value.
        /// </summary>
        [Conditional("DEBUG")]
		private void GetDebugInfo(IPortableDeviceValues pEventParameters) {
			uint count = 0;
			pEventParameters.GetCount(ref count);
			for (uint i = 0; i < count; i++) {
				_tagpropertykey propKey = new _tagpropertykey();
				tag_inner_PROPVARIANT propVar = new tag_inner_PROPVARIANT();
				pEventParameters.GetAt(i, ref propKey, ref propVar);
				string value;
				pEventParameters.GetStringValue(ref propKey, out value);
			}
		}
    }
}
