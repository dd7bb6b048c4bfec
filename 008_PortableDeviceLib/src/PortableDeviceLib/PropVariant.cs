/*
 * A 16-byte value that mirrors the native PROPVARIANT layout. The type tag is at offset 0, and
 * every payload field overlaps at offset 8, so only the field that matches variantType holds a
 * meaningful value.
 */
using System;
using System.Runtime.InteropServices;


namespace PortableDeviceLib {
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct PropVariant {
        [FieldOffset(0)]
        public short variantType;

        [FieldOffset(8)]
        public IntPtr pointerValue;

        // these fields represent the actual union
        [FieldOffset(8)]
        public byte byteValue;

        [FieldOffset(8)]
        public long longValue;

        [FieldOffset(8)]
        public double dateValue;

        [FieldOffset(8)]
        public short boolValue;
    }
}
