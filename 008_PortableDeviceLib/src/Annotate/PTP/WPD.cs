using PortableDeviceApiLib;
using PortableDeviceLib;
using System.Runtime.InteropServices.ComTypes;

namespace Annotate.PTP {
    public class WPD {
        public static string GetStringValue(PortableDeviceApiLib.IPortableDeviceProperties pProperties, string pszObjectID, ref PortableDeviceApiLib._tagpropertykey key) {
            string value = null;
            PortableDeviceApiLib.IPortableDeviceValues pProperyValues;
            // A null key collection requests every property of the object, not only the one read
            // below.
            pProperties.GetValues(pszObjectID, null, out pProperyValues);
            string ppszValue = null;
            pProperyValues.GetStringValue(ref key, out ppszValue);
            value = ppszValue;
            return value;
        }
    }
}
