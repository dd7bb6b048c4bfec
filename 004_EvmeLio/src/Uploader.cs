/*
 * Uploads a list of photos one after another, each as its own multipart request through
 * GarnolioGalleryRequest, using the CookieLogin it creates and exposes through Login. Upload logs
 * in and reports progress before each photo. It passes per-photo errors to ErrorHandler and
 * carries on, and from a finally block it hands the last continuation URL and the byte count to
 * the continuation callback. Cancel sets a flag that is read after each photo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Security.Authentication;
using EvmeLio.UI;
using Annotate.Http.HTML;

namespace EvmeLio
{
    /// <summary>
    /// Performs upload of photos.
    /// </summary>
    public class Uploader
    {
        private readonly ILogin login;
        private CredentialsGetter credentials;
        private readonly Encoding encoding = Encoding.Default;
        private readonly string baseUrl;
        /// <summary>
        /// Volatile because Cancel is called from a different thread than the one running the
        /// upload loop.
        /// </summary>
        private volatile bool cancelUpload;

        public ILogin Login
        {
            get { return login; }
        }

        public Action<Exception> ErrorHandler { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uploader"/> class.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <param name="baseUrl">The base URL.</param>
        public Uploader(CredentialsGetter credentials, string baseUrl)
        {
            login = new CookieLogin(baseUrl);
            this.credentials = credentials;
            this.baseUrl = baseUrl;
            // The default handler writes failed uploads to the trace output; callers may replace
            // it.
            ErrorHandler = exc => Trace.WriteLine(exc);
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            cancelUpload = true;
        }

        /// <summary>
        /// Uploads the specified files.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="options">The options.</param>
        public void Upload(List<Photo> files, UploadOptions options)
        {
            Upload(files, options, null, null);
        }

        /// <summary>
        /// Uploads the specified files.
        /// </summary>
        /// <param name="files">The files.</param>
        /// <param name="options">The options.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="continuation">The continuation.</param>
        public void Upload(List<Photo> files, UploadOptions options, Action<UploadProgress> progress, Action<UploadComplete> continuation)
        {
            // The flag is reset here, so a Cancel made before Upload starts has no effect.
            cancelUpload = false;
            login.EnsureLoggedIn(credentials());
            Uri continuationUrl = null;
            int index = 0;
            int fileCount = files.Count;
            long totalUploadedBytes = 0;
            
            try
            {
                foreach (Photo file in files) {
                    if (progress != null) {
                        // The index is zero-based and counts every photo, failed or not; with
                        // three files the calls carry 0, 1 and 2 of 3.
                        progress(new UploadProgress(file, index, fileCount));
                    }
                    try {
                        continuationUrl = UploadOneFile(file, options);
                        // Bytes are added only after the photo's request returns without an
                        // exception.
                        totalUploadedBytes += file.Size;
                    } catch (Exception exc) {
                        // A failing photo, including an AuthenticationException from
                        // UploadOneFile, is handed to ErrorHandler, and the loop moves on to the
                        // next one.
                        ErrorHandler(exc);
                    }
                    index++;
                    if (cancelUpload) {
                        break;
                    }
                }
            }
            finally
            {
                if (continuation != null) {
                    // continuationUrl is that of the last photo that succeeded, or null when none
                    // did.
                    continuation(new UploadComplete(continuationUrl, totalUploadedBytes));
                }
            }
        }

        private Uri UploadOneFile(Photo file, UploadOptions options)
        {
            
            var request = new GarnolioGalleryRequest(login, baseUrl);
            // Fixed default IDs are sent for whichever of category or album the target does not
            // set.
            string categoryID = "500";
            string albumID = "0";
            if (options.Target.Type == TargetType.Category)
            {
                categoryID = options.Target.ID;
            }
            if (options.Target.Type == TargetType.Album)
            {
                albumID = options.Target.ID;
            }
            var postData = GarnolioGalleryRequest.GetPostBody(options, categoryID, albumID, file);
       
            byte[] buffer = postData.GetBuffer(encoding);
            request.WriteRequest(buffer);
            string html = request.GetResponse();
            // A reply that contains the login prompt is treated as a failed login and reported as
            // AuthenticationException.
            bool wasError = html.IndexOf("Please enter your username and password") > 0;
            if (wasError) {
                throw new AuthenticationException("Login failed");
            }
            // The meta refresh URL in the upload reply becomes the continuation address; a reply
            // without one throws UriFormatException.
            Uri result = HiddenFieldsParser.ParseRefreshUrl(html);
            return result;
        }
    }
}
