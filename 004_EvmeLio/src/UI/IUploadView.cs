using System;
using System.Collections.Generic;

namespace EvmeLio.UI
{
    /// <summary>
    /// Represents upload view... energizer B-)
    /// </summary>
    public interface IUploadView
    {
        /// <summary>
        /// SetTargets, IndicateProgress, IndicateUploadComplete, IndicatePhotoExceedsSize and
        /// DisplayError are called from thread-pool threads; implementations must marshal to the UI
        /// themselves.
        /// </summary>
        event EventHandler Upload;
        event EventHandler CancelUpload;
        event EventHandler<AlbumInfoEventArgs> CreateAlbum;

        /// <summary>
        /// Read when Upload fires; an empty list starts nothing.
        /// </summary>
        List<Photo> Files { get; }

        UploadOptions Options { get; }

        /// <summary>
        /// Sets the targets.
        /// </summary>
        /// <param name="targets">The targets.</param>
        void SetTargets(UploadTargets targets);
        /// <summary>
        /// Indicates the upload complete.
        /// </summary>
        /// <param name="complete">The complete.</param>
        void IndicateUploadComplete(UploadComplete complete);
        /// <summary>
        /// Indicates the upload in progress.
        /// </summary>
        void IndicateUploadInProgress();
        /// <summary>
        /// Displays the error.
        /// </summary>
        /// <param name="exception">The exception.</param>
        void DisplayError(Exception exception);
        /// <summary>
        /// Indicates the targets loading in progress.
        /// </summary>
        void IndicateTargetsLoadingInProgress();

        /// <summary>
        /// Indicates the progress.
        /// </summary>
        /// <param name="uploaded">The uploaded.</param>
        void IndicateProgress(UploadProgress uploaded);

        /// <summary>
        /// Called for each photo at or above the size limit; that photo is left out of the upload.
        /// </summary>
        void IndicatePhotoExceedsSize(Photo photo);

        void SetProgressInfo(int value, int maxValue);

        void ShowDialog();
    }
}
