/*
 * Wraps one object on a portable device, named by its object ID, together with the content
 * interface that was used to reach it. Download opens the object's default resource as a read
 * stream and builds a local file name from the object's original-file-name property. It then
 * copies the stream into that file inside the hot folder. Name and display text come from
 * properties set elsewhere, and ToString falls back to the ID.
 */
namespace PortableDeviceLib {
    using System;
    using System.Diagnostics;

    using PortableDeviceApiLib;
    using System.IO;
    using Annotate.PTP;

    public class PortableDeviceObject {

        #region Constructors and Destructors

        private readonly PortableDeviceApiLib.IPortableDeviceContent pContent;

        const uint STGM_READ = 0;

        public PortableDeviceApiLib.IPortableDeviceContent Instance {
            get { return pContent; }
        }

        /// <summary>
        /// The content interface is stored before the ID check, and a null or empty ID throws
        /// ArgumentNullException, so every constructed object has a non-empty ID.
        /// </summary>
        public PortableDeviceObject(string id, PortableDeviceApiLib.IPortableDeviceContent pContent) {
            this.pContent = pContent;
            if (String.IsNullOrEmpty(id)) {
                throw new ArgumentNullException("id");
            }
            ID = id;
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Object ID.
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// File name. This may not be the file name on the device.
        /// </summary>
        public string Name { get; internal set; }
        public string ContentType { get; internal set; }
        public string Format { get; internal set; }

        public override string ToString() {
            if (String.IsNullOrEmpty(Name)) {
                return ID;
            }
            return Name;
        }

        #endregion

        #region Transfer and Stream methods

        /// <summary>
        /// Opens the default resource of this object for reading. The device may replace the
        /// suggested buffer size passed in through the ref parameter, and the caller then uses that
        /// value when copying.
        /// </summary>
        private PortableDeviceApiLib.IStream OpenSourceStream(ref uint optimalBufferSize) {
            // Provides access to the resources of an object.
            PortableDeviceApiLib.IPortableDeviceResources pResources;

            // Gets the IPortableDeviceContent interface from PortableDevice instance.
            PortableDeviceApiLib.IPortableDeviceContent pContent = this.Instance;
            pContent.Transfer(out pResources);
            PortableDeviceApiLib.IStream wpdStream;
            using (var com = new COMReference(pResources)) {
                pResources.GetStream(ID, ref PortableDeviceLib.PortableDevicePKeys.WPD_RESOURCE_DEFAULT, STGM_READ, ref optimalBufferSize, out wpdStream);
                return wpdStream;
            }           
        }

        /// <summary>
        /// Starts with a suggested 4096-byte buffer, which OpenSourceStream may change. If the
        /// original name is missing or unusable, the file is named after the ID, so ID "o2" gives
        /// "o2.data".
        /// </summary>
        public String Download(string hotFolder) {
            uint optimalBufferSize = 4096;
            var stream = OpenSourceStream(ref optimalBufferSize);
            using (var com = new COMReference(stream)) {
                string originalFileName = ToLocalFileName(GetOriginalFileName());
                if (originalFileName == null) {
                    Trace.WriteLine("! Failed to read WPD_OBJECT_ORIGINAL_FILE_NAME on object '%ws', hr = 0x%lx\n");
                    originalFileName = String.Format("{0}.data", ID);
                }
                string destinationFilePath = Path.Combine(hotFolder, originalFileName);
                // File.Create overwrites any file already at this path.
                using (System.IO.Stream destination = File.Create(destinationFilePath)) {
                    StreamCopy(destination, stream, optimalBufferSize);
                }
                return destinationFilePath;
            }           
        }


        /// <summary>
        /// Keeps only the last path part of a device-supplied name. For example,
        /// "DCIM/IMG_0001.JPG" becomes "IMG_0001.JPG". It returns null when the name is null or
        /// empty, has invalid path characters, or reduces to an empty name, "." or "..".
        /// </summary>
        private static string ToLocalFileName(string name) {
            if (String.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidPathChars()) >= 0) {
                return null;
            }
            string fileName = Path.GetFileName(name);
            if (String.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..") {
                return null;
            }
            return fileName;
        }

        /// <summary>
        /// Reads chunks of at most bufferSize bytes and writes exactly the count read. The loop
        /// ends at the first read that returns zero bytes.
        /// </summary>
        public static void StreamCopy(System.IO.Stream destination, PortableDeviceApiLib.IStream source, uint bufferSize) {
            var data = new byte[bufferSize];
            uint read;
            do {
                source.RemoteRead(data, bufferSize, out read);
                destination.Write(data, 0, Convert.ToInt32(read));
                if (read > 0) {
                    String msg = string.Format("Read {0} bytes from the source stream.", read);
                    Trace.WriteLine(msg);
                }
            } while (read > 0) ;
        }
        #endregion

        #region Properties for a PortableDeviceObject

        public string GetOriginalFileName() {
            var pContent = this.Instance;
            PortableDeviceApiLib.IPortableDeviceProperties pProperties;
            // The key is copied into a local because GetStringValue takes it by ref.
            PortableDeviceApiLib._tagpropertykey key = PortableDevicePKeys.WPD_OBJECT_ORIGINAL_FILE_NAME;
            
            pContent.Properties(out pProperties);
            return WPD.GetStringValue(pProperties, this.ID, ref key);
        }

        #endregion

    }
}
