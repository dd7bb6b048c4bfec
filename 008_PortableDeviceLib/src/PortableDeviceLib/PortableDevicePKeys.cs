/*
 * Builds WPD property keys from format GUID and property ID pairs. Static initializers run in
 * declaration order, so the private GUIDs must stay above the keys that use them or Key reads them
 * before they are set. PortableDeviceCapabilities.GetName reflects over this class's public static
 * fields and casts each to _tagpropertykey. Every public static field must therefore be of that
 * type, and its name is what GetName reports as a command. The keys are mutable, so a ref call
 * that changes one changes it for every later user.
 */
namespace PortableDeviceLib {
    using System;
    using PortableDeviceApiLib;

    /// <summary>
    /// Property keys of the WPD headers. Fields, not read-only, because the API takes them by ref.
    /// </summary>
    public static class PortableDevicePKeys {
        /// <summary>
        /// Private, so the Public | Static reflection in GetName skips these GUIDs.
        /// </summary>
        private static readonly Guid WPD_OBJECT_PROPERTIES_V1 = new Guid("EF6B490D-5CD8-437A-AFFC-DA8B60EE4A3C");
        private static readonly Guid WPD_DEVICE_PROPERTIES_V1 = new Guid("26D4979A-E643-4626-9E2B-736DC0C92FDC");
        private static readonly Guid WPD_EVENT_PROPERTIES_V1 = new Guid("15AB1953-F817-4FEF-A921-5676E838F6E0");
        private static readonly Guid WPD_CLIENT_INFORMATION_PROPERTIES_V1 = new Guid("204D9F0C-2292-4080-9F42-40664E70F859");
        private static readonly Guid WPD_CATEGORY_COMMON = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A");
        private static readonly Guid WPD_CATEGORY_STILL_IMAGE_CAPTURE = new Guid("4FCD6982-22A2-4B05-A48B-62D38BF27B32");
        private static readonly Guid WPD_RESOURCE_DEFAULT_FMTID = new Guid("E81E79BE-34F0-41BF-B53F-F1A06AE87842");

        public static _tagpropertykey WPD_OBJECT_ID = Key(WPD_OBJECT_PROPERTIES_V1, 2);
        public static _tagpropertykey WPD_OBJECT_ORIGINAL_FILE_NAME = Key(WPD_OBJECT_PROPERTIES_V1, 12);
        public static _tagpropertykey WPD_DEVICE_MANUFACTURER = Key(WPD_DEVICE_PROPERTIES_V1, 7);
        public static _tagpropertykey WPD_DEVICE_FRIENDLY_NAME = Key(WPD_DEVICE_PROPERTIES_V1, 12);
        public static _tagpropertykey WPD_EVENT_PARAMETER_PNP_DEVICE_ID = Key(WPD_EVENT_PROPERTIES_V1, 2);
        public static _tagpropertykey WPD_EVENT_PARAMETER_EVENT_ID = Key(WPD_EVENT_PROPERTIES_V1, 3);
        public static _tagpropertykey WPD_CLIENT_NAME = Key(WPD_CLIENT_INFORMATION_PROPERTIES_V1, 2);
        public static _tagpropertykey WPD_CLIENT_MAJOR_VERSION = Key(WPD_CLIENT_INFORMATION_PROPERTIES_V1, 3);
        public static _tagpropertykey WPD_CLIENT_MINOR_VERSION = Key(WPD_CLIENT_INFORMATION_PROPERTIES_V1, 4);
        public static _tagpropertykey WPD_PROPERTY_COMMON_COMMAND_CATEGORY = Key(WPD_CATEGORY_COMMON, 1001);
        public static _tagpropertykey WPD_PROPERTY_COMMON_COMMAND_ID = Key(WPD_CATEGORY_COMMON, 1002);
        public static _tagpropertykey WPD_COMMAND_STILL_IMAGE_CAPTURE_INITIATE = Key(WPD_CATEGORY_STILL_IMAGE_CAPTURE, 2);
        public static _tagpropertykey WPD_RESOURCE_DEFAULT = Key(WPD_RESOURCE_DEFAULT_FMTID, 0);

        /// <summary>
        /// Returns a fresh key with the given format GUID and property ID.
        /// </summary>
        private static _tagpropertykey Key(Guid fmtid, uint pid) {
            var key = new _tagpropertykey();
            key.fmtid = fmtid;
            key.pid = pid;
            return key;
        }
    }
}
