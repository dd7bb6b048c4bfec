/*
 * Drives the upload dialog: it answers the view's Upload, CancelUpload and CreateAlbum events by
 * starting the matching work on thread-pool threads, then reports results through the view. The
 * Uploader, GalleryInfo and GarnolioAlbum it builds share one ILogin, so one login cookie serves
 * target loading, album creation and uploads. Before it runs through Uploader, an upload must pass
 * the BeforeUpload event and the in-progress flag and is filtered by the gallery's size limit.
 * Authentication failures in target loading and album creation raise LoginFailed; other errors go
 * to the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Authentication;
using System.Threading;

namespace EvmeLio.UI
{
    /// <summary>
    /// Controls upload.
    /// </summary>
    public class UploadController
    {
        /// <summary>
        /// Guards the upload in progress flag.
        /// </summary>
        private readonly object isUploadInProgressLock = new object();
        /// <summary>
        /// Occurs before upload
        /// </summary>
        public event CancelEventHandler BeforeUpload;
        /// <summary>
        /// Occurs when the login fails.
        /// </summary>
        public event EventHandler LoginFailed;

        private IUploadView view;
        private readonly CredentialsGetter credentials;
        private readonly Uploader uploader;
        private readonly GalleryInfo info;
        /// <summary>
        /// Byte total of the photos left after size filtering; it is the denominator of the
        /// progress fraction.
        /// </summary>
        private long totalSize;
        private List<Photo> toUpload;
        /// <summary>
        /// Photos already reported by a progress callback during the current upload; reset by each
        /// DoUpload.
        /// </summary>
        private List<Photo> done;
        /// <summary>
        /// Set before the upload is queued and cleared by the completion callback or by DoUpload's
        /// catch, so a second Upload click while one runs is ignored.
        /// </summary>
        private volatile bool isUploadInProgress;
        private readonly GarnolioAlbum albums;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is upload in progress.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is upload in progress; otherwise, <c>false</c>.
        /// </value>
        private bool IsUploadInProgress
        {
            get
            {
                bool result;
                lock (isUploadInProgressLock) {
                    result = isUploadInProgress;
                }
                return result;
            }
            set
            {
                lock (isUploadInProgressLock) {
                    isUploadInProgress = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadController"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        public UploadController(IUploadView view, CredentialsGetter credentials, string baseUrl)
        {
            this.view = view;
            this.credentials = credentials;
            uploader = new Uploader(this.credentials, baseUrl);
            // GalleryInfo and GarnolioAlbum take uploader.Login, so all three use the same cookie.
            info = new GalleryInfo(uploader.Login, credentials, baseUrl);
            albums = new GarnolioAlbum(uploader.Login, credentials, baseUrl);
            this.view.Upload += view_Upload;
            this.view.CancelUpload += view_CancelUpload;
            this.view.CreateAlbum += view_CreateAlbum;
        }

        private void OnLoginFailed()
        {
            EventHandler handler = LoginFailed;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        private void view_CreateAlbum(object sender, AlbumInfoEventArgs e)
        {
            CreateAlbumAsync(e);
        }

        private void CreateAlbumAsync(AlbumInfoEventArgs e)
        {
            view.IndicateTargetsLoadingInProgress();
            ThreadPool.QueueUserWorkItem(DoCreateAlbum, e.Value);
        }

        private void OnBeforeUpload(CancelEventArgs args)
        {
            CancelEventHandler handler = BeforeUpload;
            if (handler != null) {
                handler(this, args);
            }
        }

        private void view_Upload(object sender, EventArgs e)
        {
            var args = new CancelEventArgs();
            OnBeforeUpload(args);
            // Any BeforeUpload handler can veto by setting Cancel; a running upload also blocks a
            // new one.
            if (!args.Cancel && !IsUploadInProgress) {
                UploadPhotosAsync(view.Files, view.Options);
            }
        }

        private void view_CancelUpload(object sender, EventArgs e)
        {
            CancelUpload();
        }

        public void LoadTargetsAsync()
        {
            view.IndicateTargetsLoadingInProgress();
            ThreadPool.QueueUserWorkItem(DoLoadTargets);
        }

        private void UploadPhotosAsync(List<Photo> photos, UploadOptions options)
        {
            // An empty selection does nothing, leaving the flag and the view untouched.
            if (photos.Count == 0) return;
          
            IsUploadInProgress = true;
            view.IndicateUploadInProgress();
            ThreadPool.QueueUserWorkItem(DoUpload, new object[]{photos, options});
        }

        private void DoCreateAlbum(object value)
        {
            try
            {
                albums.CreateAlbum((AlbumInfo)value);
                // Drops the cached upload page so the reload lists the new album.
                info.Reset();
                LoadTargetsAsync();
            }
            catch (AuthenticationException)
            {
                OnLoginFailed();
            }
            catch (Exception exc)
            {
                view.DisplayError(exc);
            }
        }

        private void DoLoadTargets(object state)
        {
            try {
                UploadTargets targets = info.GetTargets();
                view.SetTargets(targets);
            } catch (AuthenticationException) {
                OnLoginFailed();
            } catch (Exception exc) {
                view.DisplayError(exc);
            }
        }

        private void DoUpload(object state)
        {
            try
            {
                var arguments = (object[])state;
                var photos = (List<Photo>) arguments[0];
                var options = (UploadOptions) arguments[1];
                // Admin status, user id and login name come from the gallery and the credentials,
                // replacing what the view supplied; comments and ratings are always allowed here.
                options.IsAdmin = info.IsAdmin();
                options.UserID = info.GetUserId();
                options.UserName = credentials().LoginName;
                options.AllowComments = true;
                options.AllowRating = true;
                // Photos at or over the size limit are dropped here and reported to the view one
                // by one.
                photos = FilterBasedOnSize(photos);
                toUpload = photos;
                totalSize = SumSize(toUpload);
                done = new List<Photo>();
                view.SetProgressInfo(0, 100);
                uploader.Upload(photos, options, ComputeAndIndicateProgress, uc =>
                {
                    view.IndicateUploadComplete(uc);
                    // Clearing the flag in the completion callback lets the next upload start;
                    // Uploader invokes it from a finally block, so it also runs when the loop
                    // throws.
                    IsUploadInProgress = false;
                });
            }
            catch (Exception exc)
            {
                // Errors that escape before or during the upload call also clear the flag, so the
                // dialog can try again.
                IsUploadInProgress = false;
                view.DisplayError(exc);
            }
        }

        public void CancelUpload()
        {
            if (IsUploadInProgress) {
                // Uploader checks its cancel flag only after each photo, so the photo being sent
                // still finishes.
                uploader.Cancel();
            }
        }

        private long SumSize(List<Photo> photos)
        {
            long result = 0;
            foreach (Photo photo in photos) {
                result += photo.Size;
            }
            return result;
        }

        private void ComputeAndIndicateProgress(UploadProgress progress)
        {
            // Uploader reports a photo before sending it, so the photo counts as done now; with
            // sizes 2, 3 and 5 MB the callbacks give 0.2, 0.5 and 1.0.
            done.Add(progress.Photo);
            progress.Percentage = ComputePercentage();
            view.IndicateProgress(progress);
        }

        private double ComputePercentage()
        {
            long sumDone = SumSize(done);
            // Gives a fraction from 0 to 1, not a percentage from 0 to 100.
            return ((double)sumDone) / totalSize;
        }

        private List<Photo> FilterBasedOnSize(List<Photo> photos)
        {
            int maxSize = info.GetMaxFileSize();
            var result = new List<Photo>();
            foreach (Photo photo in photos) {
                // The comparison is strictly less than the limit, so a photo whose size equals the
                // limit in bytes is rejected.
                if (photo.Size < maxSize) {
                    result.Add(photo);
                } else {
                    view.IndicatePhotoExceedsSize(photo);
                }
            }
            return result;
        }

        /// <summary>
        /// Shows the upload dialog.
        /// </summary>
        public void ShowDialog()
        {
            view.ShowDialog();
        }

        /// <summary>
        /// Disposes this object.
        /// </summary>
        public void Dispose()
        {
            // The view is swapped first so that callbacks from running work, including the
            // completion of the cancelled upload, reach NullView.
            view = new NullView();
            CancelUpload();
        }
    }
}
