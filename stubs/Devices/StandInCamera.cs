// Stand-in for a camera on a USB cable, the device that Windows' WIA and WPD components talk to.
// No camera is attached here: the stand-in camera is connected while the folder named by the
// environment variable ANNOTATE_CAMERA_PICTURES exists, and each capture takes the next file of
// that folder (by name, starting over after the last) as the new picture on the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Stubs.Devices
{
    internal static class StandInCamera
    {
        public const string FolderVariable = "ANNOTATE_CAMERA_PICTURES";
        public const string DeviceID = @"\\?\usb#vid_0000&pid_0000#standin#camera";
        public const string Manufacturer = "Stand-in";
        public const string Name = "Camera";

        // HRESULT_FROM_WIN32(ERROR_DEVICE_NOT_CONNECTED)
        private const int DeviceNotConnected = unchecked((int)0x8007048F);

        private static readonly object syncLock = new object();
        private static readonly Dictionary<string, string> objects = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>();
        private static int next;

        /// <summary>Raised with the new object's ID after each capture.</summary>
        public static event Action<string> ItemCreated;

        private static string Folder
        {
            get { return Environment.GetEnvironmentVariable(FolderVariable); }
        }

        public static bool Connected
        {
            get { return !String.IsNullOrEmpty(Folder) && Directory.Exists(Folder); }
        }

        public static void CheckConnected()
        {
            if (!Connected)
                throw new COMException("The camera is not connected.", DeviceNotConnected);
        }

        public static string Capture()
        {
            CheckConnected();
            string id;
            lock (syncLock)
            {
                var files = Directory.GetFiles(Folder);
                if (files.Length == 0)
                    throw new COMException("The camera has no picture to take.", unchecked((int)0x80004005));
                Array.Sort(files, StringComparer.Ordinal);
                id = "o" + (objects.Count + 1);
                var file = files[next++ % files.Length];
                objects.Add(id, file);
                // Named like a camera names its pictures; the capture time keeps names unique.
                names.Add(id, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + "_" + id + Path.GetExtension(file));
            }
            var handler = ItemCreated;
            if (handler != null)
                handler(id);
            return id;
        }

        /// <summary>The file behind a captured object.</summary>
        public static string GetFile(string id)
        {
            CheckConnected();
            lock (syncLock)
            {
                string file;
                if (id == null || !objects.TryGetValue(id, out file))
                    throw new COMException("No such object: " + id, unchecked((int)0x80070490));
                return file;
            }
        }

        /// <summary>The name the camera gave a captured picture.</summary>
        public static string GetFileName(string id)
        {
            GetFile(id);
            lock (syncLock)
                return names[id];
        }
    }
}
