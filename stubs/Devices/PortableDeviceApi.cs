// Stand-in for the Windows Portable Devices API (the COM type library of Windows'
// PortableDeviceApi.dll, namespace PortableDeviceApiLib): only the members that 005_AnnotatePTP and
// 008_PortableDeviceLib call. It serves the one stand-in camera of StandInCamera.cs: the device
// manager lists it, SendCommand with the still-image-capture command takes a picture, and every
// callback given to Advise hears WPD_EVENT_OBJECT_ADDED for it; the picture is read through the
// content's resources and properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using PortableDeviceTypesLib;
using Stubs.Devices;

namespace PortableDeviceApiLib
{
    public struct _tagpropertykey
    {
        public Guid fmtid;
        public uint pid;
    }

    /// <summary>A PROPVARIANT: the type at offset 0, the value (here a pointer) at offset 8.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct tag_inner_PROPVARIANT
    {
        [FieldOffset(0)]
        public ushort vt;

        [FieldOffset(8)]
        public IntPtr pointerValue;
    }

    public interface IPortableDeviceValues
    {
        void GetCount(ref uint pcelt);
        void GetAt(uint index, ref _tagpropertykey pKey, ref tag_inner_PROPVARIANT pValue);
        void GetStringValue(ref _tagpropertykey key, out string pValue);
        void SetStringValue(ref _tagpropertykey key, string Value);
        void GetGuidValue(ref _tagpropertykey key, out Guid pValue);
        void SetGuidValue(ref _tagpropertykey key, ref Guid Value);
        void GetUnsignedIntegerValue(ref _tagpropertykey key, out uint pValue);
        void SetUnsignedIntegerValue(ref _tagpropertykey key, uint Value);
    }

    public interface IPortableDeviceKeyCollection
    {
        void GetCount(ref uint pcElems);
        void GetAt(uint dwIndex, ref _tagpropertykey pKey);
    }

    public interface IPortableDevicePropVariantCollection
    {
        void GetCount(ref uint pcElems);
        void GetAt(uint dwIndex, ref tag_inner_PROPVARIANT pValue);
    }

    public interface IPortableDeviceEventCallback
    {
        void OnEvent(IPortableDeviceValues pEventParameters);
    }

    public interface IStream
    {
        void RemoteRead(byte[] pv, uint cb, out uint pcbRead);
    }

    public interface IPortableDeviceResources
    {
        void GetStream(string pszObjectID, ref _tagpropertykey Key, uint dwMode, ref uint pdwOptimalBufferSize, out IStream ppStream);
    }

    public interface IPortableDeviceProperties
    {
        void GetValues(string pszObjectID, IPortableDeviceKeyCollection pKeys, out IPortableDeviceValues ppValues);
    }

    public interface IPortableDeviceContent
    {
        void Transfer(out IPortableDeviceResources ppResources);
        void Properties(out IPortableDeviceProperties ppProperties);
    }

    public interface IPortableDeviceCapabilities
    {
        void GetSupportedCommands(out IPortableDeviceKeyCollection ppCommands);
        void GetFunctionalCategories(out IPortableDevicePropVariantCollection ppCategories);
    }

    public class PortableDeviceManagerClass
    {
        public void RefreshDeviceList()
        {
        }

        /// <summary>With a null array only the count is returned; else up to count IDs are filled in.</summary>
        public void GetDevices(string[] pPnPDeviceIDs, ref uint pcPnPDeviceIDs)
        {
            var ids = StandInCamera.Connected ? new[] { StandInCamera.DeviceID } : new string[0];
            if (pPnPDeviceIDs != null)
            {
                var n = Math.Min(pcPnPDeviceIDs, (uint)ids.Length);
                Array.Copy(ids, pPnPDeviceIDs, n);
                pcPnPDeviceIDs = n;
            }
            else
                pcPnPDeviceIDs = (uint)ids.Length;
        }
    }

    public class PortableDeviceClass
    {
        private readonly Dictionary<string, Action<string>> advised = new Dictionary<string, Action<string>>();
        private bool open;

        /// <summary>
        /// pClientInfo is not read here, and opening an already open device again simply succeeds,
        /// unlike Windows, which answers a second Open with an already-opened error.
        /// </summary>
        public void Open(string pszPnPDeviceID, IPortableDeviceValues pClientInfo)
        {
            StandInCamera.CheckConnected();
            if (pszPnPDeviceID != StandInCamera.DeviceID)
                throw new COMException("No such device: " + pszPnPDeviceID, unchecked((int)0x80070490));
            open = true;
        }

        public void Close()
        {
            open = false;
        }

        public void Content(out IPortableDeviceContent ppContent)
        {
            CheckOpen();
            ppContent = new Content();
        }

        public void Capabilities(out IPortableDeviceCapabilities ppCapabilities)
        {
            CheckOpen();
            ppCapabilities = new Capabilities();
        }

        /// <summary>
        /// dwFlags is ignored, and only the still-image-capture command is understood here: any
        /// other command fails with E_NOTIMPL, and the results handed back stay empty, while a
        /// Windows device handles many commands.
        /// </summary>
        public void SendCommand(uint dwFlags, IPortableDeviceValues pParameters, out IPortableDeviceValues ppResults)
        {
            CheckOpen();
            Guid category;
            uint id;
            pParameters.GetGuidValue(ref WpdKeys.CommandCategory, out category);
            pParameters.GetUnsignedIntegerValue(ref WpdKeys.CommandID, out id);
            if (category != WpdKeys.StillImageCaptureInitiate.fmtid || id != WpdKeys.StillImageCaptureInitiate.pid)
                throw new COMException("Unsupported command", unchecked((int)0x80004001));
            StandInCamera.Capture();
            ppResults = new PortableDeviceValuesClass();
        }

        /// <summary>
        /// dwFlags and pParameters are ignored. The callback only ever hears object-added events,
        /// raised synchronously inside each capture and carrying the device ID, event ID and object
        /// ID, whereas Windows also delivers other events, such as device removal.
        /// </summary>
        public void Advise(uint dwFlags, IPortableDeviceEventCallback pCallback, IPortableDeviceValues pParameters, out string ppszCookie)
        {
            CheckOpen();
            ppszCookie = Guid.NewGuid().ToString("B");
            Action<string> handler = objectID =>
            {
                IPortableDeviceValues values = new PortableDeviceValuesClass();
                values.SetStringValue(ref WpdKeys.EventPnpDeviceID, StandInCamera.DeviceID);
                var added = WpdKeys.EventObjectAdded;
                values.SetGuidValue(ref WpdKeys.EventID, ref added);
                values.SetStringValue(ref WpdKeys.ObjectID, objectID);
                pCallback.OnEvent(values);
            };
            lock (advised)
                advised.Add(ppszCookie, handler);
            StandInCamera.ItemCreated += handler;
        }

        public void Unadvise(string pszCookie)
        {
            Action<string> handler;
            lock (advised)
            {
                if (!advised.TryGetValue(pszCookie, out handler))
                    throw new COMException("Unknown cookie " + pszCookie, unchecked((int)0x80070057));
                advised.Remove(pszCookie);
            }
            StandInCamera.ItemCreated -= handler;
        }

        private void CheckOpen()
        {
            if (!open)
                throw new COMException("The device is not open.", unchecked((int)0x8007001F));
            StandInCamera.CheckConnected();
        }
    }

    internal class Content : IPortableDeviceContent, IPortableDeviceResources, IPortableDeviceProperties
    {
        public void Transfer(out IPortableDeviceResources ppResources)
        {
            ppResources = this;
        }

        public void Properties(out IPortableDeviceProperties ppProperties)
        {
            ppProperties = this;
        }

        /// <summary>
        /// The resource key and the access mode are ignored, and pdwOptimalBufferSize is left as
        /// passed in, where Windows sets it. Every call returns the whole captured file, read into
        /// memory at once.
        /// </summary>
        public void GetStream(string pszObjectID, ref _tagpropertykey Key, uint dwMode, ref uint pdwOptimalBufferSize, out IStream ppStream)
        {
            ppStream = new Stream(File.ReadAllBytes(StandInCamera.GetFile(pszObjectID)));
        }

        /// <summary>
        /// pKeys is ignored here, unlike Windows, which returns the requested keys. The object ID
        /// "DEVICE" always gets the manufacturer and friendly name, and any other ID gets its
        /// object ID and original file name.
        /// </summary>
        public void GetValues(string pszObjectID, IPortableDeviceKeyCollection pKeys, out IPortableDeviceValues ppValues)
        {
            ppValues = new PortableDeviceValuesClass();
            if (pszObjectID == "DEVICE")
            {
                StandInCamera.CheckConnected();
                ppValues.SetStringValue(ref WpdKeys.DeviceManufacturer, StandInCamera.Manufacturer);
                ppValues.SetStringValue(ref WpdKeys.DeviceFriendlyName, StandInCamera.Name);
            }
            else
            {
                ppValues.SetStringValue(ref WpdKeys.ObjectID, pszObjectID);
                ppValues.SetStringValue(ref WpdKeys.ObjectOriginalFileName, StandInCamera.GetFileName(pszObjectID));
            }
        }
    }

    internal class Stream : IStream
    {
        private readonly MemoryStream data;

        public Stream(byte[] data)
        {
            this.data = new MemoryStream(data);
        }

        public void RemoteRead(byte[] pv, uint cb, out uint pcbRead)
        {
            pcbRead = (uint)data.Read(pv, 0, (int)Math.Min(cb, (uint)pv.Length));
        }
    }

    internal class Capabilities : IPortableDeviceCapabilities, IPortableDeviceKeyCollection, IPortableDevicePropVariantCollection
    {
        private const ushort VT_CLSID = 72;
        private static readonly IntPtr stillImageCapture = AllocGuid(WpdKeys.FunctionalCategoryStillImageCapture);

        private bool categories;

        private static IntPtr AllocGuid(Guid guid)
        {
            var p = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Guid)));
            Marshal.StructureToPtr(guid, p, false);
            return p;
        }

        public void GetSupportedCommands(out IPortableDeviceKeyCollection ppCommands)
        {
            ppCommands = new Capabilities();
        }

        public void GetFunctionalCategories(out IPortableDevicePropVariantCollection ppCategories)
        {
            ppCategories = new Capabilities { categories = true };
        }

        /// <summary>
        /// Both collections hold one entry in this stub: still-image capture as the only supported
        /// command and as the only functional category, where a Windows device reports its own list
        /// of each.
        /// </summary>
        public void GetCount(ref uint pcElems)
        {
            pcElems = 1;
        }

        public void GetAt(uint dwIndex, ref _tagpropertykey pKey)
        {
            CheckIndex(dwIndex);
            pKey = WpdKeys.StillImageCaptureInitiate;
        }

        public void GetAt(uint dwIndex, ref tag_inner_PROPVARIANT pValue)
        {
            CheckIndex(dwIndex);
            pValue.vt = VT_CLSID;
            pValue.pointerValue = stillImageCapture;
        }

        private static void CheckIndex(uint index)
        {
            if (index != 0)
                throw new COMException("Index out of range", unchecked((int)0x80070057));
        }
    }

    /// <summary>The property keys and GUIDs of the WPD headers that the stand-in device reads or hands out.</summary>
    internal static class WpdKeys
    {
        private static readonly Guid ObjectProperties = new Guid("EF6B490D-5CD8-437A-AFFC-DA8B60EE4A3C");
        private static readonly Guid DeviceProperties = new Guid("26D4979A-E643-4626-9E2B-736DC0C92FDC");
        private static readonly Guid EventProperties = new Guid("15AB1953-F817-4FEF-A921-5676E838F6E0");
        private static readonly Guid CategoryCommon = new Guid("F0422A9C-5DC8-4440-B5BD-5DF28835658A");

        public static _tagpropertykey ObjectID = Key(ObjectProperties, 2);
        public static _tagpropertykey ObjectOriginalFileName = Key(ObjectProperties, 12);
        public static _tagpropertykey DeviceManufacturer = Key(DeviceProperties, 7);
        public static _tagpropertykey DeviceFriendlyName = Key(DeviceProperties, 12);
        public static _tagpropertykey EventPnpDeviceID = Key(EventProperties, 2);
        public static _tagpropertykey EventID = Key(EventProperties, 3);
        public static _tagpropertykey CommandCategory = Key(CategoryCommon, 1001);
        public static _tagpropertykey CommandID = Key(CategoryCommon, 1002);
        public static _tagpropertykey StillImageCaptureInitiate = Key(new Guid("4FCD6982-22A2-4B05-A48B-62D38BF27B32"), 2);

        public static readonly Guid EventObjectAdded = new Guid("A726DA95-E207-4B02-8D44-BEF2E86CBFFC");
        public static readonly Guid FunctionalCategoryStillImageCapture = new Guid("613CA327-AB93-4900-B4FA-895BB5874B79");

        private static _tagpropertykey Key(Guid fmtid, uint pid)
        {
            return new _tagpropertykey { fmtid = fmtid, pid = pid };
        }
    }
}
