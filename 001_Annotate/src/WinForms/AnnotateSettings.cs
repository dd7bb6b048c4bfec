/*
 * Holds the user's preferences as one process-wide instance that is read lazily from settings.xml
 * in the options folder and written back on demand as Unicode XML through GenericXmlSerializer.
 * The Default getter loads on first access, and it takes the same lock as Save, so the first load
 * and a save never overlap. A failed load shows the error-reporting dialog and falls back to a
 * fresh instance carrying the field initialisers at the end; a failed save is only traced. Convert
 * copies values from the Settings object once and saves the result, and the Converted flag records
 * that it has run.
 */
using System;
using System.Text;
using Annotate.Core;
using Annotate.PTP.WIA;
using Annotate.Core.Domain;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Content;
using Annotate.Core.Util;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Web;

namespace Annotate.WinForms {
    /// <summary>
    /// This class is an attempt to string the old settings together
    /// until I get around to refactoring the whole mess
    /// </summary>
    [Serializable]
    public class AnnotateSettings {

        /// <summary>
        /// Guards both the lazy creation of instance and every write to disk; Default and Save
        /// share it.
        /// </summary>
        private static readonly object syncLock = new object();

        /// <summary>
        /// A fresh object carries only the field initialisers below, and Load returns exactly such
        /// an object when the serializer yields null or throws.
        /// </summary>
        public AnnotateSettings() {
        }

        #region public properties

        /// <summary>
        /// Loads once under the lock. Later calls return the same object even if the file changes
        /// on disk, and changes made through it reach the file only when Save is called.
        /// </summary>
        public static AnnotateSettings Default {
            get {
                lock (syncLock) {
                    if (instance == null) {
                        instance = Load(GetPath());
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Writes this instance over the settings file while holding the shared lock. Any exception
        /// is written to the trace and swallowed, so the caller gets no sign that the save failed.
        /// </summary>
        public void Save() {
            lock (syncLock) {
                GenericXmlSerializer<AnnotateSettings> serializer = GetSerializer();
                try {
                    serializer.Save(this
                        , GetPath()
                        , true
                        );
                } catch (Exception e) {
                    Trace.WriteLine(e.ToString());
                }
            }
        }

        #region private stuff

        /// <summary>
        /// Called only from Default while the lock is held. A null result and a thrown exception
        /// both end in a new default instance. Only the exception path wraps the cause with the
        /// CouldNotLoadSettings message and shows the error-reporting dialog, and because Default
        /// caches the result this happens once per process.
        /// </summary>
        private static AnnotateSettings Load(string path) {
            GenericXmlSerializer<AnnotateSettings> serializer = GetSerializer();
            try {
                AnnotateSettings settings = serializer.Load(path) ?? new AnnotateSettings();
                return settings;
            } catch (Exception exception) {
                ApplicationWorkflow.ShowErrorReportingDialog(new Exception(Resources.CouldNotLoadSettings, exception));
                return new AnnotateSettings();
            }
        }

        /// <summary>
        /// Built fresh on each call with Unicode encoding, so Load and Save read and write the file
        /// with the same encoding.
        /// </summary>
        private static GenericXmlSerializer<AnnotateSettings> GetSerializer() {
            return new GenericXmlSerializer<AnnotateSettings>() { Encoding = Encoding.Unicode };
        }

        /// <summary>
        /// Combines the folder from LocalFolders.GetAndCreateOptionsDir with the fixed file name,
        /// so every load and save uses the same path.
        /// </summary>
        private static string GetPath() {
            string optionsAppDir = LocalFolders.GetAndCreateOptionsDir();
            return Path.Combine(optionsAppDir, fileName);
        }
        const string fileName = "settings.xml";
        /// <summary>
        /// Cached shared instance. It stays null until Default is first read and is never reset
        /// afterwards.
        /// </summary>
        private static AnnotateSettings instance = null;

        #endregion



        /// <summary>
        /// Has no initialiser, so it starts null on a fresh instance until Convert copies it from
        /// Settings.
        /// </summary>
        public Credentials Credentials {
            get;
            set;
        }

        /// <summary>
        /// Has no backing field or initialiser, so it starts null, and Convert does not touch it.
        /// </summary>
        public string RecentHotFolder {
            get;
            set;
        }

        public bool HonorAnnotationLocks {
            get {
                return honorAnnotationLocks;
            }
            set {
                honorAnnotationLocks = value;
            }
        }

        public bool IncludeCredentialsInOutput {
            get {
                return includeCredentialsInOutput;
            }
            set {
                includeCredentialsInOutput = value;
            }
        }

        public bool ShowSplashScreen {
            get {
                return showSplashScreen;
            }
            set {
                showSplashScreen = value;
            }
        }

        public bool ShowCommunityEditionUpdate {
            get {
                return showCommunityEditionUpdate;
            }
            set {
                showCommunityEditionUpdate = value;
            }
        }

        public string RecentExportModuleID {
            get {
                return recentExportModuleID;
            }
            set {
                recentExportModuleID = value;
            }
        }

        public CloseBehavior CloseBehavior {
            get {
                return closeBehavior;
            }
            set {
                closeBehavior = value;
            }
        }

        public bool LaunchOnStartup {
            get {
                return launchOnStartup;
            }
            set {
                launchOnStartup = value;
            }
        }

        public Size Export_ExportSize {
            get {
                return exportExportSize;
            }
            set {
                exportExportSize = value;
            }
        }

        public bool Export_LimitSize {
            get {
                return exportLimitSize;
            }
            set {
                exportLimitSize = value;
            }
        }

        public int Export_FileSizeLimit {
            get {
                return exportFileSizeLimit;
            }
            set {
                exportFileSizeLimit = value;
            }
        }

        public bool Export_IncludeCredentials {
            get {
                return exportIncludeCredentials;
            }
            set {
                exportIncludeCredentials = value;
            }
        }

        public bool Export_IncludeExif {
            get {
                return exportIncludeExif;
            }
            set {
                exportIncludeExif = value;
            }
        }

        public string Export_RecentLayout {
            get {
                return exportRecentLayout;
            }
            set {
                exportRecentLayout = value;
            }
        }

        public string RecentFolder {
            get {
                return recentFolder;
            }
            set {
                recentFolder = value;
            }
        }

        public bool EnableIndexing {
            get {
                return enableIndexing;
            }
            set {
                enableIndexing = value;
            }
        }
        
        public int RecentBrowserView {
            get {
                return recentBrowserView;
            }
            set {
                recentBrowserView = value;
            }
        }

        public UIMode StartupMode {
            get {
                return startupMode;
            }
            set {
                startupMode = value;
            }
        }

        public bool RenderStamp {
            get {
                return renderStamp;
            }
            set {
                renderStamp = value;
            }
        }

        public string TC {
            get {
                return tc;
            }
            set {
                tc = value;
            }
        }

        public int StampRatio {
            get {
                return stampRatio;
            }
            set {
                stampRatio = value;
            }
        }

        public bool LrPluginEnabled {
            get {
                return lrPluginEnabled;
            }
            set {
                lrPluginEnabled = value;
            }
        }

        public int AskIfInstallLrPlugin {
            get {
                return askIfInstallLrPlugin;
            }
            set {
                askIfInstallLrPlugin = value;
            }
        }

        public int IgnoreReadOnly {
            get {
                return ignoreReadOnly;
            }
            set {
                ignoreReadOnly = value;
            }
        }

        public string OverrideCulture {
            get {
                return overrideCulture;
            }
            set {
                overrideCulture = value;
            }
        }

        public Size WindowSize {
            get {
                return windowSize;
            }
            set {
                windowSize = value;
            }
        }

        public string RecentGallery {
            get {
                return recentGallery;
            }
            set {
                recentGallery = value;
            }
        }

        public string RecentAlbum {
            get {
                return recentAlbum;
            }
            set {
                recentAlbum = value;
            }
        }

        public bool ShowHints {
            get {
                return showHints;
            }
            set {
                showHints = value;
            }
        }

        public bool EnableSingleClickAnnotations {
            get {
                return enableSingleClickAnnotations;
            }
            set {
                enableSingleClickAnnotations = value;
            }
        }

        public bool ShowUpgradePeriodIsOverNotification {
            get {
                return showUpgradePeriodIsOverNotification;
            }
            set {
                showUpgradePeriodIsOverNotification = value;
            }
        }

        public PtpLibrary PtpLibrary {
            get {
                return ptpLibrary;
            }
            set {
                ptpLibrary = value;
            }
        }

        /// <summary>
        /// Copies every value it shares with the Settings object, then sets Converted and saves.
        /// The early return makes repeat calls on the same instance do nothing, so values changed
        /// after the first call are not overwritten from Settings again. RecentHotFolder,
        /// BrowserPath and PtpLibrary are not copied and keep what this instance already holds.
        /// Save takes the lock, but the copying before it does not.
        /// </summary>
        internal void Convert(Settings s) {
            if (Converted) {
                return;
            }
            // copy all from Settings to AnnotateSettings
            this.AskIfInstallLrPlugin = s.AskIfInstallLrPlugin;
            this.CloseBehavior = s.CloseBehavior;
            this.Credentials = s.Credentials;
            this.EnableIndexing = s.EnableIndexing;
            this.EnableSingleClickAnnotations = s.EnableSingleClickAnnotations;
            this.Export_ExportSize = s.Export_ExportSize;
            this.Export_FileSizeLimit = s.Export_FileSizeLimit;
            this.Export_IncludeCredentials = s.Export_IncludeCredentials;
            this.Export_IncludeExif = s.Export_IncludeExif;
            this.Export_LimitSize = s.Export_LimitSize;
            this.Export_RecentLayout = s.Export_RecentLayout;
            this.HonorAnnotationLocks = s.HonorAnnotationLocks;
            this.IgnoreReadOnly = s.IgnoreReadOnly;
            this.IncludeCredentialsInOutput = s.IncludeCredentialsInOutput;
            this.LaunchOnStartup = s.LaunchOnStartup;
            this.LrPluginEnabled = s.LrPluginEnabled;
            this.OverrideCulture = s.OverrideCulture;
            this.RecentAlbum = s.RecentAlbum;
            this.RecentBrowserView = s.RecentBrowserView;
            this.RecentExportModuleID = s.RecentExportModuleID;
            this.RecentFolder = s.RecentFolder;
            this.RecentGallery = s.RecentGallery;
            this.RenderStamp = s.RenderStamp;
            this.ShowCommunityEditionUpdate = s.ShowCommunityEditionUpdate;
            this.ShowHints = s.ShowHints;
            this.ShowSplashScreen = s.ShowSplashScreen;
            this.ShowUpgradePeriodIsOverNotification = s.ShowUpgradePeriodIsOverNotification;
            this.StampRatio = s.StampRatio;
            this.StartupMode = s.StartupMode;
            this.TC = s.TC;
            this.WindowSize = s.WindowSize;
            this.Converted = true;
            Save();
        }

        /// <summary>
        /// Set only by Convert in this class. It is false on a fresh instance, including one
        /// returned after a failed load, so Convert runs again on such an instance.
        /// </summary>
        public bool Converted {
            get;
            set;
        }

        /// <summary>
        /// Auto-property with no initialiser: null on a fresh instance, and Convert does not fill
        /// it.
        /// </summary>
        public string BrowserPath {
            get;
            set;
        }

        #endregion

        #region private data

        /// <summary>
        /// Initial values for a fresh instance. The three int settings start at -1, and most
        /// display flags start true. Strings start empty rather than null, and Export_ExportSize
        /// and WindowSize start at 0 by 0.
        /// </summary>
        private int askIfInstallLrPlugin = -1;
        private CloseBehavior closeBehavior;
        private bool enableIndexing;
        private bool enableSingleClickAnnotations = true;
        private bool exportIncludeCredentials;
        private bool exportIncludeExif;
        private bool includeCredentialsInOutput;
        private Size exportExportSize = new Size(0, 0);
        private int exportFileSizeLimit = 150;
        private bool exportLimitSize = true;
        private string exportRecentLayout = "";
        private bool honorAnnotationLocks = true;
        private int ignoreReadOnly = -1;
        private bool launchOnStartup;
        private bool lrPluginEnabled;
        private string overrideCulture = "";
        private string recentAlbum = "";
        private int recentBrowserView = -1;
        private string recentExportModuleID = "";
        private string recentFolder = "";
        private string recentGallery = "";
        private bool renderStamp = true;
        private bool showCommunityEditionUpdate = true;
        private bool showHints = true;
        private bool showSplashScreen = true;
        private bool showUpgradePeriodIsOverNotification = true;
        private int stampRatio = 8;
        /// <summary>
        /// A fresh instance opens in UIMode.Annotate.
        /// </summary>
        private UIMode startupMode = UIMode.Annotate;
        private string tc = "";
        private Size windowSize = new Size(0, 0);
        /// <summary>
        /// No initialiser, so a fresh instance holds the type's default value; Convert leaves it
        /// unchanged.
        /// </summary>
        private PtpLibrary ptpLibrary;

        #endregion
    }

}
