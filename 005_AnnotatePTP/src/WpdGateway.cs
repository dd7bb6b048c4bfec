namespace Annotate.PTP {
	using Annotate.PTP;
	using Annotate.WIA2;
	using System;
	using System.Collections.Generic;

	public class WpdGateway : IGateway {
		private readonly object syncLock = new object();

		#region IGateway Members
		/// <summary>
		/// Deferred: the device collection is created only when enumeration begins, once per
		/// enumeration.
		/// </summary>
		public IEnumerable<IDevice> EnumDevices() {
            const string clientName = "Annotate_" + "Expert";
            var deviceCollection = PortableDeviceLib.PortableDeviceCollection.CreateInstance(clientName, 1f, 0f);
			var devices = deviceCollection.Devices;
			foreach (var pD in devices) {
				yield return new WpdDevice(pD);
			}
		}
        
        public object SyncLock {
			get {
				return this.syncLock;
			}
		}

		/// <summary>
		/// On Windows WPD is unusable without PortableDeviceApi.dll in system32; the user is told,
		/// and false is returned. Off Windows (Mono) there is no system32 to look in.
		/// </summary>
		public bool CheckPrerequisites(IGatewayUI ui) {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && !SystemHelper.ExistsSystem32Dll("PortableDeviceApi.dll")) {
                ui.Notify("Windows Portable Devices API was not found on your system. Tethered shooting via WPD is not available.", "Unsupported library");
                return false;
            }
            return true;
		}
        #endregion

        public void Initialize() {
        }
    }
}
