namespace PortableDeviceLib {
    using System;

    /// <summary>
    /// GUIDs of the WPD headers: functional categories and events.
    /// </summary>
    public static class PortableDeviceGuids {
        public static readonly Guid WPD_FUNCTIONAL_CATEGORY_STILL_IMAGE_CAPTURE = new Guid("613CA327-AB93-4900-B4FA-895BB5874B79");
        public static readonly Guid WPD_EVENT_OBJECT_ADDED = new Guid("A726DA95-E207-4B02-8D44-BEF2E86CBFFC");
    }
}
