namespace Annotate.PTP.WIA2 {
    public partial class WiaDevice {

        /// <summary>
        /// Read from the device each time, so it throws once the device is gone.
        /// </summary>
        public string FriendlyName {
            get {
                return (string)this.info.Properties["Name"].get_Value();
            }
        }
    }
}
