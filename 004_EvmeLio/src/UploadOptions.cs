namespace EvmeLio
{
    /// <summary>
    /// Filled partly by the view and partly by UploadController.DoUpload, which overwrites IsAdmin,
    /// UserID, UserName, AllowComments and AllowRating before every upload. Target must be set,
    /// because Uploader reads its Type and ID for every file. The string values are sent as form
    /// fields as they are, and the booleans are sent as "yes" or "no".
    /// </summary>
    public class UploadOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether this user is administrator.
        /// </summary>
        /// <value><c>true</c> if this user is admin; otherwise, <c>false</c>.</value>
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Gets or sets the target upload directory.
        /// </summary>
        /// <value>The target.</value>
        public UploadTarget Target { get; set; }

        /// <summary>
        /// Gets or sets the default title.
        /// </summary>
        /// <value>The default title.</value>
        public string DefaultTitle { get; set; }

        /// <summary>
        /// Gets or sets the default description.
        /// </summary>
        /// <value>The default description.</value>
        public string DefaultDescription { get; set; }

        /// <summary>
        /// Gets or sets the keywords.
        /// </summary>
        /// <value>The keywords.</value>
        public string Keywords { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [skip upload that already exist].
        /// </summary>
        /// <value><c>true</c> if [skip upload that already exist]; otherwise, <c>false</c>.</value>
        public bool SkipUpload { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [notify replies].
        /// </summary>
        /// <value><c>true</c> if [notify replies]; otherwise, <c>false</c>.</value>
        public bool NotifyReplies { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [allow rating].
        /// </summary>
        /// <value><c>true</c> if [allow rating]; otherwise, <c>false</c>.</value>
        public bool AllowRating { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow comments].
        /// </summary>
        /// <value><c>true</c> if [allow comments]; otherwise, <c>false</c>.</value>
        public bool AllowComments { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public string UserID { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
    }
}
