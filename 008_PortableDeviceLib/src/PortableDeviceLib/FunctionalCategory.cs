namespace PortableDeviceLib {
    using System;

    /// <summary>
    /// One functional category a device reports, such as still-image capture.
    /// </summary>
    public class FunctionalCategory {
        public FunctionalCategory(Guid guid) {
            Guid = guid;
        }

        public Guid Guid { get; private set; }
    }
}
