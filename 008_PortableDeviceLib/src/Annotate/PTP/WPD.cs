/*
 * Reads one string property of a device object: it fetches the object's property values with a
 * null key list, which in WPD means all of them, then returns the entry for the given key.
 */
using PortableDeviceApiLib;
using PortableDeviceLib;
using System.Runtime.InteropServices.ComTypes;

namespace Annotate.PTP {
    public class WPD {
        public static string GetStringValue(PortableDeviceApiLib.IPortableDeviceProperties pProperties, string pszObjectID, ref PortableDeviceApiLib._tagpropertykey key) {
            string value = null;
            PortableDeviceApiLib.IPortableDeviceValues pPropertyValues;
            pProperties.GetValues(pszObjectID, null, out pPropertyValues);
            string ppszValue = null;
            pPropertyValues.GetStringValue(ref key, out ppszValue);
            value = ppszValue;
            return value;
        }
    }
}
