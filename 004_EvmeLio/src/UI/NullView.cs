/*
 * Does-nothing IUploadView: its events are never raised and every method returns at once, while
 * Files and Options stay null. UploadController.Dispose swaps it in so that work still running on
 * pool threads reports to nothing.
 */
using System;
using System.Collections.Generic;

namespace EvmeLio.UI
{
    internal class NullView : IUploadView
    {
        public event EventHandler Upload;
        public event EventHandler CancelUpload;
        public event EventHandler<AlbumInfoEventArgs> CreateAlbum;

        public List<Photo> Files { get; private set; }

        public UploadOptions Options { get; private set; }

        public void SetTargets(UploadTargets targets)
        {
        }

        public void IndicateUploadComplete(UploadComplete complete)
        {
        }

        public void IndicateUploadInProgress()
        {
        }

        public void DisplayError(Exception exception)
        {
        }

        public void IndicateTargetsLoadingInProgress()
        {
        }

        public void IndicateProgress(UploadProgress uploaded)
        {
        }

        public void IndicatePhotoExceedsSize(Photo photo)
        {
        }

        public void SetProgressInfo(int value, int maxValue)
        {
        }

        public void ShowDialog()
        {
        }
    }
}
