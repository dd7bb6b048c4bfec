// Stand-in for the Windows Portable Devices types library (the COM type library of Windows'
// PortableDeviceTypes.dll, namespace PortableDeviceTypesLib): the value collection that
// 005_AnnotatePTP creates to send a command, also used by the stand-in device of
// PortableDeviceApi.cs for its events and properties.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PortableDeviceApiLib;

namespace PortableDeviceTypesLib
{
    public class PortableDeviceValuesClass : IPortableDeviceValues
    {
        // HRESULT_FROM_WIN32(ERROR_NOT_FOUND)
        private const int NotFound = unchecked((int)0x80070490);

        private readonly List<KeyValuePair<_tagpropertykey, object>> values = new List<KeyValuePair<_tagpropertykey, object>>();

        public void GetCount(ref uint pcelt)
        {
            pcelt = (uint)values.Count;
        }

        /// <summary>Gives the key only; the value stays empty.</summary>
        public void GetAt(uint index, ref _tagpropertykey pKey, ref tag_inner_PROPVARIANT pValue)
        {
            pKey = values[(int)index].Key;
        }

        public void GetStringValue(ref _tagpropertykey key, out string pValue)
        {
            pValue = Get<string>(key);
        }

        public void SetStringValue(ref _tagpropertykey key, string Value)
        {
            Set(key, Value);
        }

        public void GetGuidValue(ref _tagpropertykey key, out Guid pValue)
        {
            pValue = Get<Guid>(key);
        }

        public void SetGuidValue(ref _tagpropertykey key, ref Guid Value)
        {
            Set(key, Value);
        }

        public void GetUnsignedIntegerValue(ref _tagpropertykey key, out uint pValue)
        {
            pValue = Get<uint>(key);
        }

        public void SetUnsignedIntegerValue(ref _tagpropertykey key, uint Value)
        {
            Set(key, Value);
        }

        private T Get<T>(_tagpropertykey key)
        {
            foreach (var pair in values)
            {
                if (pair.Key.fmtid == key.fmtid && pair.Key.pid == key.pid)
                {
                    if (pair.Value is T)
                        return (T)pair.Value;
                    throw new COMException("The value has another type.", unchecked((int)0x80020005));
                }
            }
            throw new COMException("No value for this key.", NotFound);
        }

        private void Set(_tagpropertykey key, object value)
        {
            values.RemoveAll(pair => pair.Key.fmtid == key.fmtid && pair.Key.pid == key.pid);
            values.Add(new KeyValuePair<_tagpropertykey, object>(key, value));
        }
    }
}
