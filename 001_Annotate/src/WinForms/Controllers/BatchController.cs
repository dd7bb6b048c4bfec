/*
 * Keeps the set of open pictures shown as previews in the browser view and routes opening,
 * closing, saving and selection between the annotation controller, the export controller and the
 * workflow. New files are created through AsyncLoader. The finish callbacks go through view.Invoke
 * into FinishAdd, which registers the picture and its preview. Clicking a preview activates its
 * picture. Closing is gated by the workflow's unsaved-changes check, and saving may move a picture
 * to a new location, after which every map is re-keyed. loadedPicture tracks the picture currently
 * open in the editor or exporter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Annotate.Core;
using Annotate.WinForms.Controllers.ViewMode;
using Annotate.WinForms.Controls;
using Annotate.Core.Domain;
using Annotate.WinForms.Content.Thumbnails.Async;
using System.Collections;

namespace Annotate.WinForms.Controllers
{
    using Annotate.Core.Util;
    /// <summary>
    /// loadedPictures and views are keyed by location, and pathsByPreview is the reverse of views. Every
    /// add, close and rename must update all three together.
    /// </summary>
    public class BatchController
    {
        private AsyncLoader asyncLoader;
        private IBrowserView view;
        private readonly IController controller;
        private readonly IPictureFactory factory;
        private readonly WorkflowController workflow;
        private readonly ExportController exportController;
        private Dictionary<string, Picture> loadedPictures;
        private Dictionary<string, IImagePreview> views;
        private Dictionary<IImagePreview, string> pathsByPreview;

        /// <summary>
        /// Null when nothing is open; Activate compares against it to decide whether a picture must
        /// be opened or is already current.
        /// </summary>
        private string LoadedPicturePath
        {
            get
            {
                if (loadedPicture != null)
                    return loadedPicture.Location;
                return null;
            }
        }


        #region Delegates

        private Action<Picture, bool> loader;
        private Action<Picture> closer;
        private Action afterOpen;
        /// <summary>
        /// Selects an annotation by id in a picture once it has been loaded.
        /// </summary>
        private Action<Picture, string> selector;

        #endregion

        private Picture loadedPicture;

        /// <summary>
        /// Clicking a preview opens its picture in the export view while exporting, else in the
        /// annotation view; closing follows the same choice.
        /// </summary>
        public BatchController(IBrowserView view, IController controller, IPictureFactory factory, WorkflowController workflow,
                               ExportController exportController, ILoaderView loaderView)
        {
            this.view = view;
            this.controller = controller;
            this.factory = factory;
            this.workflow = workflow;
            this.exportController = exportController;
            asyncLoader = new AsyncLoader(loaderView);
            loadedPictures = new Dictionary<string, Picture>();
            views = new Dictionary<string, IImagePreview>();
            pathsByPreview = new Dictionary<IImagePreview, string>();
            loader = (picture, closeCurrent) =>
                         {
                             if (exportController.Active)
                                 exporter_PictureLoaded(picture, closeCurrent);
                             else
                                 LoadPictureForAnnotation(picture, closeCurrent);
                         };
            closer = picture =>
                         {
                             if (exportController.Active)
                                 exporter_PictureClosed(picture);
                             else
                                 controller.ClosePicture(picture);
                         };
            selector = controller.SelectAnnotationById;
            controller.PictureClosed += controller_PictureClosed;
            controller.HasUnsavedChangesChanged += controller_HasUnsavedChangesChanged;
            view.ItemClicked += view_SelectionChanged;
        }

        #region Public members

        public event EventHandler<TEventArgs<Picture>> PictureClosed;

        /// <summary>
        /// Assumes a preview is registered under the closed picture's location, since the views
        /// indexer throws otherwise.
        /// </summary>
        private void controller_PictureClosed(object sender, TEventArgs<Picture> e)
        {
            string location = e.Value.Location;
            loadedPictures.Remove(location);
            IImagePreview ip = views[location];
            ip.Remove();
            views.Remove(location);
            pathsByPreview.Remove(ip);
        }

        private void controller_HasUnsavedChangesChanged(object sender, UnsavedChangesEventArgs e)
        {
            IImagePreview preview;
            // Pictures without a registered preview are ignored.
            if (views.TryGetValue(e.Picture.Location, out preview))
            {
                preview.SaveEnabled = e.HasUnsavedChanges;
            }
        }

        public void AddFile(string fileName)
        {
            AddFile(fileName, null);
        }

        public void AddFile(string fileName, string annotationId)
        {
            // The factory call is wrapped in a lambda so the picture is created on the loader's
            // thread, not here.
            AddFile(() => factory.CreatePictureRepresentation(fileName), fileName, annotationId);
        }

        public void AddFile(Func<Picture> pg, string location)
        {
            AddFile(pg, location, null);
        }

        public void AddFile(Func<Picture> pg, string location, string annotationId)
        {
            // Only completed loads are in loadedPictures, so a second call for a location still in
            // the queue enqueues another load; FinishAdd checks again, so the second result is not
            // registered.
            if (!loadedPictures.ContainsKey(location))
            {
                asyncLoader.LoadAsync(pg, location, p =>
                                                        {
                                                            FinishAddSynchronized(p);
                                                            // The annotation is selected only after FinishAdd
                                                            // has registered the picture.
                                                            if (annotationId != null)
                                                            {
                                                                selector(p, annotationId);
                                                            }
                                                        });
            }
        }

        public void AddFileAnnotate(string location)
        {
            AddFileAnnotate(location, null);
        }


        public void AddFileAnnotate(string location, string annotationId)
        {
            AddFileAnnotate(() => factory.CreatePictureRepresentation(location), location, annotationId);
        }

        public void AddFileAnnotate(Func<Picture> pg, string location)
        {
            AddFileAnnotate(pg, location, null);
        }

        public void AddFileAnnotate(Func<Picture> pg, string location, string annotationId)
        {
            if (!loadedPictures.ContainsKey(location))
            {
                // Unlike AddFile, this path keeps the load handle to show progress, and after
                // loading it opens the picture for annotation.
                var context = asyncLoader.LoadAsync(pg, location, picture =>
                                                                      {
                                                                          FinishAddSynchronized(picture);
                                                                          if (picture != null)
                                                                          {
                                                                              AnnotateFileSynchronized(picture.Location);
                                                                              if (annotationId != null)
                                                                              {
                                                                                  selector(picture, annotationId);
                                                                              }
                                                                          }
                                                                      });
                context.ShowLoadProgress();
            }
            else
            {
                // Already loaded: annotation opens directly on this thread, with no load.
                AnnotateFileSynchronized(location);
                if (annotationId != null)
                {
                    Picture picture = loadedPictures[location];
                    selector(picture, annotationId);
                }
            }
        }

        /// <summary>
        /// Both wrappers route through view.Invoke because the loader callbacks that call them may
        /// run on the loader's thread.
        /// </summary>
        private void AnnotateFileSynchronized(string location)
        {
            view.Invoke(new Action<string>(AnnotateFile), location);
        }

        private void FinishAddSynchronized(Picture picture)
        {
            view.Invoke(new Action<Picture>(FinishAdd), picture);
        }

        private void FinishAdd(Picture picture)
        {
            // Failed loads arrive as null and are dropped.
            if (picture == null)
                return;
            string path = picture.Location;
            // Second check against duplicates; see AddFile.
            if (!loadedPictures.ContainsKey(path))
            {
                loadedPictures.Add(path, picture);
                IImagePreview preview = view.AddPicture(picture);
                preview.Save += preview_Save;
                preview.Close += preview_Close;
                views[path] = preview;
                pathsByPreview[preview] = path;
            }
        }

        public void AnnotateSelectedFile()
        {
            if (LoadedPicturePath != null)
            {
                AnnotateFile(LoadedPicturePath);
            }
        }


        public void AnnotateFile(string fileName)
        {
            // Always uses the annotation opener regardless of export state. GoToAnnotateMode runs
            // only when the file is already the open picture; otherwise LoadPictureForAnnotation
            // opens it.
            Activate(fileName, LoadPictureForAnnotation, () => workflow.GoToAnnotateMode());
        }

        private void LoadPictureForAnnotation(Picture picture, bool closeCurrent)
        {
            controller.LoadPicture(picture, closeCurrent);
            this.loadedPicture = picture;
        }


        /// <summary>
        /// Uses the loader delegate, which picks the export or annotation opener from
        /// exportController.Active at call time.
        /// </summary>
        private void ActivatedFileBasedOnStrategy(string fileName)
        {
            Activate(fileName, loader, afterOpen);
        }


        private void Activate(string fileName, Action<Picture, bool> opener, Action afterOpen)
        {
            Picture data;

            // A file that is not yet loaded is created synchronously here and stored, with no
            // preview added.
            if (!loadedPictures.TryGetValue(fileName, out data))
            {
                data = factory.CreatePictureRepresentation(fileName);
                loadedPictures[fileName] = data;
            }

            // Example: with a.jpg open, activating b.jpg calls opener(b, false) and b becomes
            // loadedPicture; activating a.jpg again only runs afterOpen when one is given. In both
            // cases the matching preview is then selected, so a preview must exist under fileName.
            if (LoadedPicturePath != data.Location)
            {
                opener(data, false);
                this.loadedPicture = data;
            }
            else if (afterOpen != null)
                afterOpen();
            views[fileName].IsSelected = true;
        }


        #endregion




        public bool ContainsFile(string imagePath)
        {
            return loadedPictures.ContainsKey(imagePath);
        }

        /// <summary>
        /// Returns true as soon as one picture refuses to close, leaving the rest open; returns
        /// false when all closed or none were open.
        /// </summary>
        public bool CloseAllFiles()
        {
            // Iterates a copy because CloseSinglePicture removes entries from loadedPictures.
            List<Picture> pictures = new List<Picture>(loadedPictures.Values);

            foreach (Picture picture in pictures)
            {
                if (!CloseSinglePicture(picture))
                    return true;
            }

            return false;
        }


        private bool CloseSinglePicture(Picture picture)
        {
            string path = picture.Location;

            // False means the picture stays open and no map is changed.
            bool successfulSave = workflow.ClosePictureIfUnsavedChanges(picture);

            if (successfulSave)
            {
                closer(picture);

                // The preview is read before the views entry goes, so its pathsByPreview entry can still
                // be removed.
                IImagePreview ip = views[path];
                loadedPictures.Remove(path);
                views.Remove(path);
                pathsByPreview.Remove(ip);

                view.RemovePicture(picture);

                OnPictureClosed(picture);

                // Compared after closer and the map removals, so a closed current picture no
                // longer counts as open.
                if (LoadedPicturePath == path) loadedPicture = null;

                return true;
            }
            return false;
        }



        private void OnPictureClosed(Picture picture)
        {
            EventHandler<TEventArgs<Picture>> pictureClosed = PictureClosed;
            if (pictureClosed != null) pictureClosed(this, new TEventArgs<Picture>(picture));
        }

        /// <summary>
        /// workflow.Save returns null when nothing changes location, and the original name comes
        /// back. Otherwise it returns an interim picture: the same preview shows it, and the
        /// entries under fileName move to the interim location. Example: saving X that yields Y
        /// re-keys X to Y and returns Y.
        /// </summary>
        public string Save(string fileName)
        {
            IImagePreview ip = views[fileName];
            Picture picture = loadedPictures[fileName];
            Picture interim = workflow.Save(picture);
            if (interim != null)
            {
                ip.LoadImage(interim);
                loadedPictures.Remove(fileName);
                views.Remove(fileName);

                loadedPictures[interim.Location] = interim;
                views[interim.Location] = ip;
                // Same preview object, so overwriting its pathsByPreview value replaces the old path.
                pathsByPreview[ip] = interim.Location;
                if (LoadedPicturePath == fileName) loadedPicture = interim;
                return interim.Location;
            }
            return fileName;
        }

        private void preview_Save(object sender, EventArgs e)
        {
            IImagePreview ip = (IImagePreview) sender;
            // The reverse map recovers the current location even after a save has moved the
            // picture.
            string path = pathsByPreview[ip];
            Save(path);
        }

        private void preview_Close(object sender, EventArgs e)
        {
            IImagePreview ip = (IImagePreview) sender;
            string path = pathsByPreview[ip];
            Picture picture = loadedPictures[path];
            CloseSinglePicture(picture);
        }


        private void view_SelectionChanged(object sender, TEventArgs<IImagePreview> e)
        {
            IImagePreview value = e.Value;
            ActivatedFileBasedOnStrategy(value.LoadedImagePath);
        }

        /// <summary>
        /// Returns a snapshot copy, so later adds or closes do not change the returned array.
        /// </summary>
        public string[] GetOpenedFiles()
        {
            List<string> result = new List<string>();
            foreach (string fileName in loadedPictures.Keys)
            {
                result.Add(fileName);
            }

            return result.ToArray();
        }

        public void TransferControlToViewMode(ViewModeController viewController)
        {
            // One open picture: view mode browses its folder with that picture, and the folder
            // becomes the saved recent folder. Several: view mode browses exactly the open set.
            // None, or one with no current picture: the recent folder is browsed.
            if (loadedPictures.Count == 1)
            {
                if (LoadedPicturePath != null)
                {
                    string folder = Path.GetDirectoryName(LoadedPicturePath);
                    viewController.BrowseFolder(folder, loadedPicture);
                    AnnotateSettings.Default.RecentFolder = folder;
                    AnnotateSettings.Default.Save();
                }else
                {
                    BrowseRecentFolder(viewController);
                }
            }
            if (loadedPictures.Count > 1)
            {
                viewController.BrowsePictures(loadedPictures.Values);
            }
            if (loadedPictures.Count == 0)
            {
                BrowseRecentFolder(viewController);
            }
        }

        private void BrowseRecentFolder(ViewModeController viewController)
        {
            string result = AnnotateSettings.Default.RecentFolder;
            // Falls back to the user's My Pictures folder when no recent folder has been saved.
            if (!string.IsNullOrEmpty(result))
            {
                viewController.BrowseFolder(result);
            }
            else
            {
                viewController.BrowseFolder(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            }
        }

        public void AddFiles(string[] filenames)
        {
            // Only the last name opens for annotation with progress; the rest are just added.
            // Example: [a, b, c] adds a and b and annotates c. An empty array does nothing.
            for (int i = 0; i < filenames.Length; ++i )
            {
                string file = filenames[i];
                if (i + 1 == filenames.Length)
                {
                    AddFileAnnotate(file);
                }else
                {
                    AddFile(file);
                }
            }
        }

        public void SaveAll()
        {
            Dictionary<string, Picture>.KeyCollection keys = loadedPictures.Keys;

            // Keys are copied because Save can re-key loadedPictures while the loop runs.
            IEnumerable<string> list = new List<string>(keys);
            
            foreach(string key in list)
            {
                Save(key);
            }
        }

        private void exporter_PictureLoaded(Picture picture, bool closeCurrent)
        {
            // The export path ignores closeCurrent.
            exportController.LoadPicture(picture);
            loadedPicture = picture;
        }

        private void exporter_PictureClosed(Picture picture)
        {
            controller.ClosePicture(picture);
            // Export mode is switched off when the export controller's ClosePicture returns true.
            if (exportController.ClosePicture(picture))
            {
                exportController.Active = false;
            }
        }

        private static void asyncLoader_ImageFinished(Picture arg1, string arg2)
        {
        }

        
    }
}
