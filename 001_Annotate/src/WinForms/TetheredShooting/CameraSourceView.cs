/*
 * Wraps a camera device as a selectable image source for tethered shooting. It shows the device's
 * friendly name and falls back to the stored ID when reading that name throws. It opens a
 * CameraSource on demand and passes capture and connection checks straight to the device. Two
 * views count as equal when their device IDs match.
 */
using System;
using System.Collections.Generic;
using Annotate.PTP;
using Annotate.WinForms.TetheredShooting.PTP;

namespace Annotate.WinForms.TetheredShooting
{
    public class CameraSourceView : ISourceView
    {
        private readonly IDevice device;
        private readonly string temporaryFolder;
        private static Dictionary<string, ICameraSource> cache = new Dictionary<string, ICameraSource>();
        /// <summary>
        /// Copied from the device at construction so the view still has a fallback label and
        /// identity if the device stops answering later.
        /// </summary>
        private string ID;

        public string Description
        {
            get
            {
                try
                {
                    return device.FriendlyName;
                }
                catch (Exception)
                {
                    // Any exception from the device falls back to the ID, so list controls calling
                    // ToString always get text.
                    return ID;
                }
            }
        }

        public CameraSourceView(IDevice device, string temporaryFolder)
        {
            ID = device.ID;
            this.device = device;
            this.temporaryFolder = temporaryFolder;
        }

        public IImageSource CreateSource()
        {
            var source = new CameraSource(this.device, this.temporaryFolder);
            // The source is attached before it is handed out, so callers receive it ready to use.
            source.EnsureAttached();
            return source;
        }

        public override string ToString()
        {
            return Description;
        }

        public bool Equals(CameraSourceView other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static object.Equals handles a null ID on either side; two null IDs compare
            // equal.
            return Equals(other.ID, ID);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a subclass instance never equals a CameraSourceView.
            if (obj.GetType() != typeof (CameraSourceView)) return false;
            return Equals((CameraSourceView) obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same ID that Equals compares, which keeps hashed collections consistent.
            return ID != null ? ID.GetHashCode() : 0;
        }

        public void Capture()
        {
            device.TakePicture();
        }
        
        public bool CheckConnection()
        {
            return device.CheckConnection();
        }
    }
}
