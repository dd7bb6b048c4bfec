/*
 * Wraps one WPD device by ID. The COM object is created with the instance, but Open runs only on
 * first use of Root, DeviceCapabilities, SendCommand or Advise. It uses the client info handed in
 * by the collection. FriendlyName and Manufacturer go through Root, so reading either opens the
 * device. CheckConnection probes the device by reading FriendlyName. Unadvise does not open the
 * device, so it relies on the Advise that produced the cookie.
 */
namespace PortableDeviceLib {
    using System.Runtime.InteropServices;
    using Annotate.PTP;
    using PortableDeviceApiLib;

    /// <summary>
    /// One WPD device, opened on first use. Its names are read from the device object, so they
    /// fail with a COMException once the device is gone.
    /// </summary>
    public class PortableDevice {
        /// <summary>
        /// Object ID whose properties hold the device-level strings.
        /// </summary>
        private const string DeviceObjectID = "DEVICE";

        private readonly PortableDeviceClass device = new PortableDeviceClass();
        private readonly IPortableDeviceValues clientInfo;
        /// <summary>
        /// Set only after device.Open returns; if Open throws it stays false and the next call
        /// tries again.
        /// </summary>
        private bool isOpen;

        internal PortableDevice(string deviceId, IPortableDeviceValues clientInfo) {
            DeviceId = deviceId;
            this.clientInfo = clientInfo;
        }

        public string DeviceId { get; private set; }

        public string FriendlyName {
            get { return ReadDeviceString(ref PortableDevicePKeys.WPD_DEVICE_FRIENDLY_NAME); }
        }

        public string Manufacturer {
            get { return ReadDeviceString(ref PortableDevicePKeys.WPD_DEVICE_MANUFACTURER); }
        }

        public IPortableDeviceContent Root {
            get {
                Open();
                IPortableDeviceContent content;
                // Each read asks the device for a new content interface.
                device.Content(out content);
                return content;
            }
        }

        public PortableDeviceCapabilities DeviceCapabilities {
            get {
                Open();
                IPortableDeviceCapabilities capabilities;
                device.Capabilities(out capabilities);
                return new PortableDeviceCapabilities(capabilities);
            }
        }

        public void SendCommand(uint flags, IPortableDeviceValues parameters, out IPortableDeviceValues results) {
            Open();
            device.SendCommand(flags, parameters, out results);
        }

        public void Advise(uint flags, IPortableDeviceEventCallback callback, IPortableDeviceValues parameters, out string cookie) {
            Open();
            device.Advise(flags, callback, parameters, out cookie);
        }

        public void Unadvise(string cookie) {
            device.Unadvise(cookie);
        }

        /// <summary>
        /// True while the device answers.
        /// </summary>
        public bool CheckConnection() {
            try {
                // The value is unused; only whether the read throws matters. Errors other than
                // COMException propagate.
                string name = FriendlyName;
                return true;
            } catch (COMException) {
                return false;
            }
        }

        private string ReadDeviceString(ref _tagpropertykey key) {
            IPortableDeviceProperties properties;
            // Going through Root opens the device if needed.
            Root.Properties(out properties);
            return WPD.GetStringValue(properties, DeviceObjectID, ref key);
        }

        private void Open() {
            if (!isOpen) {
                device.Open(DeviceId, clientInfo);
                isOpen = true;
            }
        }
    }
}
