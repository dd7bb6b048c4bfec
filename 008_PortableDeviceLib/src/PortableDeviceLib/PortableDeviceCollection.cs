/*
 * Lists attached WPD devices for one client. CreateInstance is the only way to build it, and every
 * PortableDevice it returns shares the client-info values set there.
 */
namespace PortableDeviceLib {
    using System.Collections.Generic;
    using PortableDeviceApiLib;

    /// <summary>
    /// The devices attached now, opened on behalf of one named client.
    /// </summary>
    public class PortableDeviceCollection {
        private readonly PortableDeviceManagerClass manager = new PortableDeviceManagerClass();
        private readonly IPortableDeviceValues clientInfo;

        private PortableDeviceCollection(IPortableDeviceValues clientInfo) {
            this.clientInfo = clientInfo;
        }

        public static PortableDeviceCollection CreateInstance(string appName, float majorVersion, float minorVersion) {
            var clientInfo = (IPortableDeviceValues)new PortableDeviceTypesLib.PortableDeviceValuesClass();
            clientInfo.SetStringValue(ref PortableDevicePKeys.WPD_CLIENT_NAME, appName);
            // The float versions are truncated by the cast: 1.9 becomes 1.
            clientInfo.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_CLIENT_MAJOR_VERSION, (uint)majorVersion);
            clientInfo.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_CLIENT_MINOR_VERSION, (uint)minorVersion);
            return new PortableDeviceCollection(clientInfo);
        }

        /// <summary>
        /// Asks the device manager afresh on every read; a device is opened on first use.
        /// </summary>
        public IEnumerable<PortableDevice> Devices {
            get {
                manager.RefreshDeviceList();
                uint count = 0;
                // A call with a null array only reports the count; the array is then sized and
                // filled by a second call, skipped when there are no devices.
                manager.GetDevices(null, ref count);
                var ids = new string[count];
                if (count > 0) {
                    manager.GetDevices(ids, ref count);
                }
                var devices = new List<PortableDevice>();
                // Uses count as returned by the last GetDevices call.
                for (int i = 0; i < count; i++) {
                    // New objects on every read, so open state is not carried from one read to the
                    // next.
                    devices.Add(new PortableDevice(ids[i], clientInfo));
                }
                return devices;
            }
        }
    }
}
