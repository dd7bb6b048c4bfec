namespace Annotate.WIA2 {
    using System.Collections.Generic;
    using Annotate.PTP;
    using WIA;

    public partial class WiaGateway {

        /// <summary>
        /// The devices attached now; one WiaDevice per device ID is kept in the cache, so its
        /// connection and event registration last from one enumeration to the next. Empty until
        /// Initialize.
        /// </summary>
        public IEnumerable<IDevice> EnumDevices() {
            var result = new List<IDevice>();
            if (!Initialized) {
                return result;
            }
            lock (this.cacheLock) {
                foreach (DeviceInfo info in this.manager.DeviceInfos) {
                    Annotate.PTP.WIA2.WiaDevice device;
                    if (!cache.TryGetValue(info.DeviceID, out device)) {
                        device = new Annotate.PTP.WIA2.WiaDevice(info, this);
                        cache.Add(info.DeviceID, device);
                    } else {
                        COMReference.Release(info);
                    }
                    result.Add(device);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the device manager and routes its events to ProcessEvent.
        /// </summary>
        public void Initialize() {
            if (Initialized) {
                return;
            }
            this.manager = new DeviceManagerClass();
            this.manager.OnEvent += ProcessEvent;
        }

        public void Dispose() {
            if (!Initialized) {
                return;
            }
            lock (this.cacheLock) {
                foreach (var device in cache.Values) {
                    device.Dispose();
                }
                cache.Clear();
            }
            DetachEvents();
            this.manager.OnEvent -= ProcessEvent;
            COMReference.Release(this.manager);
            this.manager = null;
        }
    }
}
