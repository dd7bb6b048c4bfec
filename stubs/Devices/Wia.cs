// Stand-in for WIA 2.0 Automation (the COM type library of Windows' wiaaut.dll, namespace WIA):
// only the members that 005_AnnotatePTP calls. It serves the one stand-in camera of
// StandInCamera.cs; a capture raises the item-created event on every manager that registered it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Stubs.Devices;

namespace WIA
{
    public delegate void _IDeviceManagerEvents_OnEventEventHandler(string EventID, string DeviceID, string ItemID);

    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1,
        CameraDeviceType = 2,
        VideoDeviceType = 3
    }

    public static class FormatID
    {
        public const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
    }

    public static class CommandID
    {
        public const string wiaCommandTakePicture = "{AF933CAC-ACAD-11D2-A093-00C04F72DC3C}";
    }

    internal static class EventID
    {
        public const string wiaEventDeviceConnected = "{A28BBADE-64B6-11D2-A231-00C04FA31809}";
        public const string wiaEventDeviceDisconnected = "{143E4E83-6497-11D2-A231-00C04FA31809}";
        public const string wiaEventItemCreated = "{4C8F4EF5-E14F-11D2-B326-00C04F68CE61}";
    }

    public class DeviceManagerClass
    {
        private readonly List<string> registered = new List<string>();

        public event _IDeviceManagerEvents_OnEventEventHandler OnEvent;

        /// <summary>The devices attached now.</summary>
        public DeviceInfos DeviceInfos
        {
            get
            {
                var infos = new List<DeviceInfo>();
                if (StandInCamera.Connected)
                    infos.Add(new DeviceInfo());
                return new DeviceInfos(infos);
            }
        }

        /// <summary>
        /// DeviceID is ignored and the event ID is only recorded. Only the item-created event is
        /// ever raised, and only from a capture, whereas WIA also raises connect and disconnect
        /// events for the device it is given.
        /// </summary>
        public void RegisterEvent(string EventID, string DeviceID)
        {
            lock (registered)
            {
                if (registered.Count == 0)
                    StandInCamera.ItemCreated += CameraItemCreated;
                registered.Add(EventID);
            }
        }

        public void UnregisterEvent(string EventID, string DeviceID)
        {
            lock (registered)
            {
                if (registered.Remove(EventID) && registered.Count == 0)
                    StandInCamera.ItemCreated -= CameraItemCreated;
            }
        }

        private void CameraItemCreated(string itemID)
        {
            lock (registered)
            {
                if (!registered.Contains(WIA.EventID.wiaEventItemCreated))
                    return;
            }
            var handler = OnEvent;
            if (handler != null)
                handler(WIA.EventID.wiaEventItemCreated, StandInCamera.DeviceID, itemID);
        }
    }

    public class DeviceInfos : IEnumerable
    {
        private readonly List<DeviceInfo> infos;

        internal DeviceInfos(List<DeviceInfo> infos)
        {
            this.infos = infos;
        }

        public int Count
        {
            get { return infos.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return infos.GetEnumerator();
        }
    }

    public class DeviceInfo
    {
        public string DeviceID
        {
            get { return StandInCamera.DeviceID; }
        }

        public WiaDeviceType Type
        {
            get { return WiaDeviceType.CameraDeviceType; }
        }

        public Properties Properties
        {
            get { return new Properties(); }
        }

        public Device Connect()
        {
            StandInCamera.CheckConnected();
            return new Device();
        }
    }

    public class Properties
    {
        /// <summary>Reading a property talks to the device, so it fails once the camera is gone.</summary>
        public Property this[object Index]
        {
            get
            {
                StandInCamera.CheckConnected();
                // Only "Name" is known here, built from the manufacturer and the name. Any other
                // property a WIA camera would list fails.
                switch (Convert.ToString(Index))
                {
                    case "Name":
                        return new Property(StandInCamera.Manufacturer + " " + StandInCamera.Name);
                    default:
                        throw new System.Runtime.InteropServices.COMException("No such property: " + Index, unchecked((int)0x80210006));
                }
            }
        }
    }

    public class Property
    {
        private readonly object value;

        internal Property(object value)
        {
            this.value = value;
        }

        public object get_Value()
        {
            return value;
        }
    }

    public class Device
    {
        public DeviceEvents Events
        {
            get
            {
                // A fixed list of three events, the same for every device, where WIA lists the
                // events that the device's driver reports.
                return new DeviceEvents(new[] { WIA.EventID.wiaEventDeviceConnected, WIA.EventID.wiaEventDeviceDisconnected, WIA.EventID.wiaEventItemCreated });
            }
        }

        public Item GetItem(string ItemID)
        {
            StandInCamera.GetFile(ItemID);
            return new Item(ItemID);
        }

        public Item ExecuteCommand(string CommandID)
        {
            if (CommandID != WIA.CommandID.wiaCommandTakePicture)
                throw new System.Runtime.InteropServices.COMException("Unsupported command " + CommandID, unchecked((int)0x80004001));
            return new Item(StandInCamera.Capture());
        }
    }

    public class DeviceEvents
    {
        private readonly string[] ids;

        internal DeviceEvents(string[] ids)
        {
            this.ids = ids;
        }

        public int Count
        {
            get { return ids.Length; }
        }

        /// <summary>1-based, like every WIA collection.</summary>
        public object this[object Index]
        {
            get { return new DeviceEvent(ids[Convert.ToInt32(Index) - 1]); }
        }
    }

    public class DeviceEvent
    {
        internal DeviceEvent(string id)
        {
            EventID = id;
        }

        public string EventID { get; private set; }
    }

    public class Item
    {
        private readonly string id;

        internal Item(string id)
        {
            this.id = id;
        }

        /// <summary>The stand-in camera hands the picture over in the format it holds it in.</summary>
        public object Transfer(string FormatID)
        {
            return new ImageFile(StandInCamera.GetFile(id));
        }
    }

    public class ImageFile
    {
        private readonly string file;

        internal ImageFile(string file)
        {
            this.file = file;
        }

        /// <summary>Without the dot, e.g. "jpg".</summary>
        public string FileExtension
        {
            get { return Path.GetExtension(file).TrimStart('.'); }
        }

        /// <summary>Fails if the file exists already.</summary>
        public void SaveFile(string Filename)
        {
            File.Copy(file, Filename, false);
        }
    }
}
