namespace PortableDeviceLib {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using PortableDeviceApiLib;

    /// <summary>
    /// What a device offers, read once from its capabilities: functional categories, and the
    /// supported commands by the names of their keys in PortableDevicePKeys.
    /// </summary>
    public class PortableDeviceCapabilities {
        private readonly List<FunctionalCategory> functionalCategories = new List<FunctionalCategory>();
        private readonly List<string> commands = new List<string>();

        internal PortableDeviceCapabilities(IPortableDeviceCapabilities capabilities) {
            IPortableDevicePropVariantCollection categories;
            capabilities.GetFunctionalCategories(out categories);
            uint count = 0;
            categories.GetCount(ref count);
            for (uint i = 0; i < count; i++) {
                var value = new tag_inner_PROPVARIANT();
                categories.GetAt(i, ref value);
                functionalCategories.Add(new FunctionalCategory(ToGuid(value)));
            }

            IPortableDeviceKeyCollection keys;
            capabilities.GetSupportedCommands(out keys);
            count = 0;
            keys.GetCount(ref count);
            for (uint i = 0; i < count; i++) {
                var key = new _tagpropertykey();
                keys.GetAt(i, ref key);
                commands.Add(GetName(key));
            }
        }

        public IEnumerable<FunctionalCategory> FunctionalCategories {
            get { return functionalCategories; }
        }

        public IEnumerable<string> Commands {
            get { return commands; }
        }

        /// <summary>
        /// A category is a PROPVARIANT of type VT_CLSID, whose value points to the GUID.
        /// </summary>
        private static Guid ToGuid(tag_inner_PROPVARIANT value) {
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PropVariant)));
            try {
                Marshal.StructureToPtr(value, buffer, false);
                var variant = (PropVariant)Marshal.PtrToStructure(buffer, typeof(PropVariant));
                return (Guid)Marshal.PtrToStructure(variant.pointerValue, typeof(Guid));
            } finally {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Keys this library does not name come back as "{fmtid} pid".
        /// </summary>
        private static string GetName(_tagpropertykey key) {
            foreach (FieldInfo field in typeof(PortableDevicePKeys).GetFields(BindingFlags.Public | BindingFlags.Static)) {
                var known = (_tagpropertykey)field.GetValue(null);
                if (known.fmtid == key.fmtid && known.pid == key.pid) {
                    return field.Name;
                }
            }
            return key.fmtid.ToString("B") + " " + key.pid;
        }
    }
}
