/*
 * Carries the AlbumInfo of the view's CreateAlbum event to UploadController.
 */
using System;

namespace EvmeLio.UI
{
    public class AlbumInfoEventArgs : EventArgs
    {
        public AlbumInfo Value { get; set; }

        public AlbumInfoEventArgs(AlbumInfo value)
        {
            Value = value;
        }
    }
}
