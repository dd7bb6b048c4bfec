/*
 * Gives typed, read-only access to the strings and bitmaps of one resource table named
 * Annotate.WinForms.Properties.Resources, embedded in the assembly that defines this class. Every
 * getter goes through one shared ResourceManager, created on first use, and passes the one shared
 * culture, so setting Culture once changes what all later reads return on every thread. String
 * getters hand back GetString's text and bitmap getters cast GetObject's result. In the code
 * shown, the JPEG upload module, the installer window and the page workflow read some of these
 * entries.
 */
namespace Annotate.WinForms.Properties {
    /// <summary>
    /// Strongly typed access to the strings and pictures of Resources.resx; each property looks up
    /// its key at call time.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        /// <summary>
        /// Starts as null and is filled by the ResourceManager getter on its first call, then
        /// reused by every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null until Culture is set; a null culture makes ResourceManager use the calling
        /// thread's current UI culture and then fall back toward the neutral resources.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// An instance carries no state, because every member is static.
        /// </summary>
        internal Resources() {
        }
        
        /// <summary>
        /// EditorBrowsableState.Advanced keeps this member out of ordinary IntelliSense listings;
        /// it stays fully usable from code.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals tests for null without calling any equality overload; after the
                // first call this test is false and the cached manager is returned.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded .resources name and assembly exactly;
                    // when no resources are found under it for any culture, lookups throw
                    // MissingManifestResourceException instead of returning null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Annotate.WinForms.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                // Every string and bitmap getter below reaches its entry through this property, so
                // they all share one manager.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Reading or writing this changes only which culture later lookups pass; the manager
        /// itself is not rebuilt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // The field is static, so the new value applies to every thread and every getter
                // from then on, including lookups already written against other keys.
                resourceCulture = value;
            }
        }
        
        internal static string Activating {
            get {
                // GetString returns null when the key is found neither in the chosen culture nor
                // in any fallback, and throws InvalidOperationException when the stored entry is
                // not a string.
                return ResourceManager.GetString("Activating", resourceCulture);
            }
        }
        
        internal static string Activation {
            get {
                return ResourceManager.GetString("Activation", resourceCulture);
            }
        }
        
        internal static string ActivationFailed {
            get {
                return ResourceManager.GetString("ActivationFailed", resourceCulture);
            }
        }
        
        internal static string ActivationFileFilter {
            get {
                return ResourceManager.GetString("ActivationFileFilter", resourceCulture);
            }
        }
        
        internal static string ActivationServerUrl {
            get {
                return ResourceManager.GetString("ActivationServerUrl", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap AE_startup {
            get {
                // GetObject returns null for a missing key, and the cast lets that null through.
                object obj = ResourceManager.GetObject("AE_startup", resourceCulture);
                // The cast throws InvalidCastException if the entry under this key is not a
                // Bitmap.
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AllImages {
            get {
                return ResourceManager.GetString("AllImages", resourceCulture);
            }
        }
        
        internal static string AnnotatedByText {
            get {
                return ResourceManager.GetString("AnnotatedByText", resourceCulture);
            }
        }
        
        internal static string AnnotatedImages {
            get {
                return ResourceManager.GetString("AnnotatedImages", resourceCulture);
            }
        }
        
        internal static string AnnotateMode {
            get {
                return ResourceManager.GetString("AnnotateMode", resourceCulture);
            }
        }
        
        internal static string AnnotateWixSetupUrl {
            get {
                return ResourceManager.GetString("AnnotateWixSetupUrl", resourceCulture);
            }
        }
        
        /// <summary>
        /// InstallerForm uses this text as its window title.
        /// </summary>
        internal static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        
        internal static string ArrowLayoutDescription {
            get {
                return ResourceManager.GetString("ArrowLayoutDescription", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap B_slash_W {
            get {
                object obj = ResourceManager.GetObject("B_slash_W", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string BmpFilenameFilter {
            get {
                return ResourceManager.GetString("BmpFilenameFilter", resourceCulture);
            }
        }
        
        internal static string BrowseHint {
            get {
                return ResourceManager.GetString("BrowseHint", resourceCulture);
            }
        }
        
        internal static string BrowseMode {
            get {
                return ResourceManager.GetString("BrowseMode", resourceCulture);
            }
        }
        
        internal static string BrowserRoot_SubFolder_From_Camera {
            get {
                return ResourceManager.GetString("BrowserRoot_SubFolder_From_Camera", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap buttongradient {
            get {
                object obj = ResourceManager.GetObject("buttongradient", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string Cancelling {
            get {
                return ResourceManager.GetString("Cancelling", resourceCulture);
            }
        }
        
        internal static string ClipboardImageName {
            get {
                return ResourceManager.GetString("ClipboardImageName", resourceCulture);
            }
        }
        
        internal static string ClipboardIsEmpty {
            get {
                return ResourceManager.GetString("ClipboardIsEmpty", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Close {
            get {
                object obj = ResourceManager.GetObject("Close", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ColorPicker {
            get {
                object obj = ResourceManager.GetObject("ColorPicker", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CommentsSlashAnnotations {
            get {
                return ResourceManager.GetString("CommentsSlashAnnotations", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap constrain_white {
            get {
                object obj = ResourceManager.GetObject("constrain_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CouldNotLoadSettings {
            get {
                return ResourceManager.GetString("CouldNotLoadSettings", resourceCulture);
            }
        }
        
        internal static string CreateAlbum {
            get {
                return ResourceManager.GetString("CreateAlbum", resourceCulture);
            }
        }
        
        internal static string Customize {
            get {
                return ResourceManager.GetString("Customize", resourceCulture);
            }
        }
        
        internal static string DefaultSaveAsFileName {
            get {
                return ResourceManager.GetString("DefaultSaveAsFileName", resourceCulture);
            }
        }
        
        internal static string DotNet2SP2NotFound_DownloadQuestion {
            get {
                return ResourceManager.GetString("DotNet2SP2NotFound_DownloadQuestion", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap edit256 {
            get {
                object obj = ResourceManager.GetObject("edit256", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string EmailExportedJpegCaption {
            get {
                return ResourceManager.GetString("EmailExportedJpegCaption", resourceCulture);
            }
        }
        
        internal static string EmailExportedJpegDescription {
            get {
                return ResourceManager.GetString("EmailExportedJpegDescription", resourceCulture);
            }
        }
        
        internal static string EmailWithMetadataCaption {
            get {
                return ResourceManager.GetString("EmailWithMetadataCaption", resourceCulture);
            }
        }
        
        internal static string EmailWithMetadataDescription {
            get {
                return ResourceManager.GetString("EmailWithMetadataDescription", resourceCulture);
            }
        }
        
        internal static string EnterAlbumDescription {
            get {
                return ResourceManager.GetString("EnterAlbumDescription", resourceCulture);
            }
        }
        
        internal static string EnterAlbumName {
            get {
                return ResourceManager.GetString("EnterAlbumName", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Error_48x48 {
            get {
                object obj = ResourceManager.GetObject("Error_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ErrorDetails {
            get {
                return ResourceManager.GetString("ErrorDetails", resourceCulture);
            }
        }
        
        internal static string ExifUnavailable {
            get {
                return ResourceManager.GetString("ExifUnavailable", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap export_jpeg_100x100 {
            get {
                object obj = ResourceManager.GetObject("export_jpeg_100x100", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ExportFileNamePattern {
            get {
                return ResourceManager.GetString("ExportFileNamePattern", resourceCulture);
            }
        }
        
        internal static string ExportHint {
            get {
                return ResourceManager.GetString("ExportHint", resourceCulture);
            }
        }
        
        internal static string ExportJpegCaption {
            get {
                return ResourceManager.GetString("ExportJpegCaption", resourceCulture);
            }
        }
        
        internal static string ExportJpegDescription {
            get {
                return ResourceManager.GetString("ExportJpegDescription", resourceCulture);
            }
        }
        
        internal static string ExportMode {
            get {
                return ResourceManager.GetString("ExportMode", resourceCulture);
            }
        }
        
        internal static string FailedToLoadPicture {
            get {
                return ResourceManager.GetString("FailedToLoadPicture", resourceCulture);
            }
        }
        
        internal static string FailedToRenderPdf {
            get {
                return ResourceManager.GetString("FailedToRenderPdf", resourceCulture);
            }
        }
        
        internal static string FolderNotFound {
            get {
                return ResourceManager.GetString("FolderNotFound", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap FontSizeDecrease {
            get {
                object obj = ResourceManager.GetObject("FontSizeDecrease", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FontSizeIncrease {
            get {
                object obj = ResourceManager.GetObject("FontSizeIncrease", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Forward_48x48 {
            get {
                object obj = ResourceManager.GetObject("Forward_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FreeUpgradesAreOver {
            get {
                return ResourceManager.GetString("FreeUpgradesAreOver", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Garnolio_Logo_Annotate {
            get {
                object obj = ResourceManager.GetObject("Garnolio_Logo_Annotate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// UploadExportedJpeg passes this image to its base class together with the two
        /// UploadExportedJpeg texts below.
        /// </summary>
        internal static global::System.Drawing.Bitmap GarnolioFavicon {
            get {
                object obj = ResourceManager.GetObject("GarnolioFavicon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// GarnolioPageWorkflow.GoToUserProfile formats this with one argument, the login, so only
        /// {0} may appear; {1} or higher throws FormatException there.
        /// </summary>
        internal static string GarnolioProfilePageLink {
            get {
                return ResourceManager.GetString("GarnolioProfilePageLink", resourceCulture);
            }
        }
        
        internal static string GeneralPreferences {
            get {
                return ResourceManager.GetString("GeneralPreferences", resourceCulture);
            }
        }
        
        internal static string HelpHint {
            get {
                return ResourceManager.GetString("HelpHint", resourceCulture);
            }
        }
        
        internal static string HelpMode {
            get {
                return ResourceManager.GetString("HelpMode", resourceCulture);
            }
        }
        
        internal static string HintAnnotationMode {
            get {
                return ResourceManager.GetString("HintAnnotationMode", resourceCulture);
            }
        }
        
        internal static string HintCrop {
            get {
                return ResourceManager.GetString("HintCrop", resourceCulture);
            }
        }
        
        internal static string ImageCount {
            get {
                return ResourceManager.GetString("ImageCount", resourceCulture);
            }
        }
        
        internal static string ImagesFromWeb {
            get {
                return ResourceManager.GetString("ImagesFromWeb", resourceCulture);
            }
        }
        
        internal static string IndexedAnnotationsCount {
            get {
                return ResourceManager.GetString("IndexedAnnotationsCount", resourceCulture);
            }
        }
        
        internal static string IndexingComplete {
            get {
                return ResourceManager.GetString("IndexingComplete", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap infobutton24x24 {
            get {
                object obj = ResourceManager.GetObject("infobutton24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap infobutton24x24Paler {
            get {
                object obj = ResourceManager.GetObject("infobutton24x24Paler", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InsetLayoutDescription {
            get {
                return ResourceManager.GetString("InsetLayoutDescription", resourceCulture);
            }
        }
        
        internal static string InstallationCancelled {
            get {
                return ResourceManager.GetString("InstallationCancelled", resourceCulture);
            }
        }
        
        internal static string JpegFilenameFilter {
            get {
                return ResourceManager.GetString("JpegFilenameFilter", resourceCulture);
            }
        }
        
        internal static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        
        /// <summary>
        /// GarnolioPageWorkflow hands this text straight to OpenUrl without string.Format, so any
        /// braces in it stay as written.
        /// </summary>
        internal static string LinkMainPage {
            get {
                return ResourceManager.GetString("LinkMainPage", resourceCulture);
            }
        }
        
        /// <summary>
        /// GoToRegisterPage formats this with three arguments, so up to {2} may appear. For
        /// example, a template "a={0}&amp;b={1}&amp;c={2}" becomes "a=x&amp;b=y&amp;c=z" for Email
        /// x, RealName y and GarnolioLogin z; a null field fills its slot with nothing.
        /// </summary>
        internal static string LinkRegisterPage {
            get {
                return ResourceManager.GetString("LinkRegisterPage", resourceCulture);
            }
        }
        
        internal static string ListView {
            get {
                return ResourceManager.GetString("ListView", resourceCulture);
            }
        }
        
        internal static string LoggedIn {
            get {
                return ResourceManager.GetString("LoggedIn", resourceCulture);
            }
        }
        
        internal static string LoggingIn {
            get {
                return ResourceManager.GetString("LoggingIn", resourceCulture);
            }
        }
        
        internal static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        internal static string LoginTo {
            get {
                return ResourceManager.GetString("LoginTo", resourceCulture);
            }
        }
        
        internal static string LoginWasSuccessful {
            get {
                return ResourceManager.GetString("LoginWasSuccessful", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Mail_48x48 {
            get {
                object obj = ResourceManager.GetObject("Mail_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Mail_Jpeg_48x48 {
            get {
                object obj = ResourceManager.GetObject("Mail_Jpeg_48x48", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MailBodyAnnotated {
            get {
                return ResourceManager.GetString("MailBodyAnnotated", resourceCulture);
            }
        }
        
        internal static string MailBodyExported {
            get {
                return ResourceManager.GetString("MailBodyExported", resourceCulture);
            }
        }
        
        internal static string MailSignature {
            get {
                return ResourceManager.GetString("MailSignature", resourceCulture);
            }
        }
        
        internal static string MailTitleAnnotated {
            get {
                return ResourceManager.GetString("MailTitleAnnotated", resourceCulture);
            }
        }
        
        internal static string MailTitleExported {
            get {
                return ResourceManager.GetString("MailTitleExported", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap MantisIcon {
            get {
                object obj = ResourceManager.GetObject("MantisIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MantisNotConfigured {
            get {
                return ResourceManager.GetString("MantisNotConfigured", resourceCulture);
            }
        }
        
        internal static string MantisNotConfiguredTitle {
            get {
                return ResourceManager.GetString("MantisNotConfiguredTitle", resourceCulture);
            }
        }
        
        internal static string MessageDeleteLayerConfirmation {
            get {
                return ResourceManager.GetString("MessageDeleteLayerConfirmation", resourceCulture);
            }
        }
        
        internal static string MessageEnterPassword {
            get {
                return ResourceManager.GetString("MessageEnterPassword", resourceCulture);
            }
        }
        
        internal static string MessagePutAnnotationTextHere {
            get {
                return ResourceManager.GetString("MessagePutAnnotationTextHere", resourceCulture);
            }
        }
        
        internal static string MessagePutMetadataTextHere {
            get {
                return ResourceManager.GetString("MessagePutMetadataTextHere", resourceCulture);
            }
        }
        
        internal static string MetadataFormatString {
            get {
                return ResourceManager.GetString("MetadataFormatString", resourceCulture);
            }
        }
        
        internal static string MyComputer {
            get {
                return ResourceManager.GetString("MyComputer", resourceCulture);
            }
        }
        
        internal static string NoActiveNICFound {
            get {
                return ResourceManager.GetString("NoActiveNICFound", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap noedit256 {
            get {
                object obj = ResourceManager.GetObject("noedit256", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap NoFill {
            get {
                object obj = ResourceManager.GetObject("NoFill", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NoImageDataInClipboard {
            get {
                return ResourceManager.GetString("NoImageDataInClipboard", resourceCulture);
            }
        }
        
        internal static string NoImagesFound {
            get {
                return ResourceManager.GetString("NoImagesFound", resourceCulture);
            }
        }
        
        internal static string NoPictureLoaded {
            get {
                return ResourceManager.GetString("NoPictureLoaded", resourceCulture);
            }
        }
        
        internal static string NoSourceSelected {
            get {
                return ResourceManager.GetString("NoSourceSelected", resourceCulture);
            }
        }
        
        internal static string NothingFound {
            get {
                return ResourceManager.GetString("NothingFound", resourceCulture);
            }
        }
        
        internal static string OKText {
            get {
                return ResourceManager.GetString("OKText", resourceCulture);
            }
        }
        
        internal static string OnBorders {
            get {
                return ResourceManager.GetString("OnBorders", resourceCulture);
            }
        }
        
        internal static string PanHint {
            get {
                return ResourceManager.GetString("PanHint", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Picture_256x256 {
            get {
                object obj = ResourceManager.GetObject("Picture_256x256", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Plugins {
            get {
                return ResourceManager.GetString("Plugins", resourceCulture);
            }
        }
        
        internal static string PngFilenameFilter {
            get {
                return ResourceManager.GetString("PngFilenameFilter", resourceCulture);
            }
        }
        
        internal static string PreferencesHint {
            get {
                return ResourceManager.GetString("PreferencesHint", resourceCulture);
            }
        }
        
        internal static string PreferencesMode {
            get {
                return ResourceManager.GetString("PreferencesMode", resourceCulture);
            }
        }
        
        internal static string ProFeatures {
            get {
                return ResourceManager.GetString("ProFeatures", resourceCulture);
            }
        }
        
        internal static string PurgeIndexQuestion {
            get {
                return ResourceManager.GetString("PurgeIndexQuestion", resourceCulture);
            }
        }
        
        internal static string Question_MakeWritable {
            get {
                return ResourceManager.GetString("Question_MakeWritable", resourceCulture);
            }
        }
        
        internal static string Question_RemoveOldVersion {
            get {
                return ResourceManager.GetString("Question_RemoveOldVersion", resourceCulture);
            }
        }
        
        internal static string Question_RestartAfterUpdate {
            get {
                return ResourceManager.GetString("Question_RestartAfterUpdate", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap RealCrop {
            get {
                object obj = ResourceManager.GetObject("RealCrop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RecentlyExported {
            get {
                return ResourceManager.GetString("RecentlyExported", resourceCulture);
            }
        }
        
        internal static string RecentlyOpened {
            get {
                return ResourceManager.GetString("RecentlyOpened", resourceCulture);
            }
        }
        
        internal static string RelativeStampSize {
            get {
                return ResourceManager.GetString("RelativeStampSize", resourceCulture);
            }
        }
        
        internal static string ReleaseInfo {
            get {
                return ResourceManager.GetString("ReleaseInfo", resourceCulture);
            }
        }
        
        internal static string SaveFileDialogTitle {
            get {
                return ResourceManager.GetString("SaveFileDialogTitle", resourceCulture);
            }
        }
        
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Search_16x16 {
            get {
                object obj = ResourceManager.GetObject("Search_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SearchResultCount {
            get {
                return ResourceManager.GetString("SearchResultCount", resourceCulture);
            }
        }
        
        internal static string SuccessfulActivation {
            get {
                return ResourceManager.GetString("SuccessfulActivation", resourceCulture);
            }
        }
        
        internal static string TetheredTitleDisabled {
            get {
                return ResourceManager.GetString("TetheredTitleDisabled", resourceCulture);
            }
        }
        
        internal static string TetheredTitleEnabled {
            get {
                return ResourceManager.GetString("TetheredTitleEnabled", resourceCulture);
            }
        }
        
        internal static string TetheredTooltipDisabled {
            get {
                return ResourceManager.GetString("TetheredTooltipDisabled", resourceCulture);
            }
        }
        
        internal static string TetheredTooltipEnabled {
            get {
                return ResourceManager.GetString("TetheredTooltipEnabled", resourceCulture);
            }
        }
        
        internal static string ThumbnailsView {
            get {
                return ResourceManager.GetString("ThumbnailsView", resourceCulture);
            }
        }
        
        internal static string TrialOverButtonTitle {
            get {
                return ResourceManager.GetString("TrialOverButtonTitle", resourceCulture);
            }
        }
        
        internal static string TrialOverMessage1 {
            get {
                return ResourceManager.GetString("TrialOverMessage1", resourceCulture);
            }
        }
        
        internal static string TrialOverMessage2 {
            get {
                return ResourceManager.GetString("TrialOverMessage2", resourceCulture);
            }
        }
        
        internal static string TrialOverTitle {
            get {
                return ResourceManager.GetString("TrialOverTitle", resourceCulture);
            }
        }
        
        internal static string UnsupportedPdfVersion {
            get {
                return ResourceManager.GetString("UnsupportedPdfVersion", resourceCulture);
            }
        }
        
        internal static string UpdateIsAvailable {
            get {
                return ResourceManager.GetString("UpdateIsAvailable", resourceCulture);
            }
        }
        
        internal static string UpgradesOverButtonTitle {
            get {
                return ResourceManager.GetString("UpgradesOverButtonTitle", resourceCulture);
            }
        }
        
        internal static string UpgradesOverMessage1 {
            get {
                return ResourceManager.GetString("UpgradesOverMessage1", resourceCulture);
            }
        }
        
        internal static string UpgradesOverMessage2 {
            get {
                return ResourceManager.GetString("UpgradesOverMessage2", resourceCulture);
            }
        }
        
        internal static string UpgradesOverTitle {
            get {
                return ResourceManager.GetString("UpgradesOverTitle", resourceCulture);
            }
        }
        
        internal static string Uploaded {
            get {
                return ResourceManager.GetString("Uploaded", resourceCulture);
            }
        }
        
        internal static string UploadSize {
            get {
                return ResourceManager.GetString("UploadSize", resourceCulture);
            }
        }
        
        internal static string UploadStatusMessage {
            get {
                return ResourceManager.GetString("UploadStatusMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// UploadExportedJpeg passes this text to its base class after the description.
        /// </summary>
        internal static string UploadExportedJpegCaption {
            get {
                return ResourceManager.GetString("UploadExportedJpegCaption", resourceCulture);
            }
        }
        
        /// <summary>
        /// UploadExportedJpeg passes this text to its base class right after the "UploadJpeg" name
        /// and before the caption.
        /// </summary>
        internal static string UploadExportedJpegDescription {
            get {
                return ResourceManager.GetString("UploadExportedJpegDescription", resourceCulture);
            }
        }
        
        internal static string UploadToMantisCaption {
            get {
                return ResourceManager.GetString("UploadToMantisCaption", resourceCulture);
            }
        }
        
        internal static string UploadToMantisDescription {
            get {
                return ResourceManager.GetString("UploadToMantisDescription", resourceCulture);
            }
        }
        
        internal static string UploadToMantisExportedJpegCaption {
            get {
                return ResourceManager.GetString("UploadToMantisExportedJpegCaption", resourceCulture);
            }
        }
        
        internal static string UploadToMantisExportedJpegDescription {
            get {
                return ResourceManager.GetString("UploadToMantisExportedJpegDescription", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap WidthDecrease {
            get {
                object obj = ResourceManager.GetObject("WidthDecrease", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap WidthIncrease {
            get {
                object obj = ResourceManager.GetObject("WidthIncrease", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        /// <summary>
        /// The lookup is by key string, not by the property's position, so where a property sits in
        /// this class does not change what it returns.
        /// </summary>
        internal static string LinkUsersGuide {
            get {
                return ResourceManager.GetString("LinkUsersGuide", resourceCulture);
            }
        }
        
        internal static string LinkTutorials {
            get {
                return ResourceManager.GetString("LinkTutorials", resourceCulture);
            }
        }
        
        internal static string LinkDiscussion {
            get {
                return ResourceManager.GetString("LinkDiscussion", resourceCulture);
            }
        }
        
        internal static string LinkPurchasePro {
            get {
                return ResourceManager.GetString("LinkPurchasePro", resourceCulture);
            }
        }
        
        internal static string LinkUpgradeCounter {
            get {
                return ResourceManager.GetString("LinkUpgradeCounter", resourceCulture);
            }
        }
        
        internal static string ErrorReportRecipient {
            get {
                return ResourceManager.GetString("ErrorReportRecipient", resourceCulture);
            }
        }
        
        internal static string Question_ClearRecentData {
            get {
                return ResourceManager.GetString("Question_ClearRecentData", resourceCulture);
            }
        }
        
        internal static string LinkFirstRunCounter {
            get {
                return ResourceManager.GetString("LinkFirstRunCounter", resourceCulture);
            }
        }
    }
}
