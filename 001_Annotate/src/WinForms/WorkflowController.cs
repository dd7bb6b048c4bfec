/*
 * Coordinates the user-facing steps around a loaded picture. Before a close or a load it asks
 * whether to keep unsaved changes. It saves in place, or through save-as when the file is
 * read-only, and it can email a temporary copy. It also shows file dialogs, asks how the
 * application should close and loads a startup picture. The prompt paths go through
 * AskIfSaveOrDiscard and then Save, and each caller combines Save's result with the controller's
 * unsaved flag to decide whether to continue. AnnotateSettings persists the read-only and
 * close-behavior choices. XmpConversion separately moves annotation metadata from a JPEG into an
 * XMP-backed image.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Instrumentation;
using Annotate.Core.Util;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Email;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Content;
using Annotate.WinForms.Search;
using FileUtil = Annotate.Core.Util.FileUtil;
using Annotate.WinForms.TetheredShooting.PTP;

namespace Annotate.WinForms
{
    public class WorkflowController
    {
        private Controller controller;
        private PictureFactory pictureFactory;
        private IWorkflowView view;
        private readonly Shader shader;

        public WorkflowController(Controller controller, PictureFactory pictureFactory, IWorkflowView view,
            Shader shader)
        {
            this.controller = controller;
            this.pictureFactory = pictureFactory;
            this.view = view;
            this.shader = shader;
        }

        public void DeleteOfflineContent()
        {
            ApplicationWorkflow.ClearAllRecentDataWithConfirmation();
        }

        /// <summary>
        /// Returns true when the picture may be closed: it has no unsaved changes, the user
        /// discards them, or the save succeeded.
        /// </summary>
        public bool ClosePictureIfUnsavedChanges(Picture picture)
        {
            if (controller.GetHasUnsavedChanges(picture))
            {
                SaveOrNot result = AskIfSaveOrDiscard(picture.Location);
                switch (result)
                {
                    case SaveOrNot.Save:
                        // Save returns a picture only after a save-as, and null after an in-place
                        // save or a cancelled save-as. The unsaved-changes check tells those two
                        // null cases apart, so a cancelled save-as blocks the close.
                        return Save(picture) != null || !controller.GetHasUnsavedChanges(picture);
                    case SaveOrNot.DontSave:
                        return true;
                    case SaveOrNot.Cancel:
                        return false;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return true;
        }

        public void ProceedWithLoadIfNoChangesOrDiscard(Core.Util.Action loadInvoker)
        {
            // In tethered mode the prompt is skipped entirely and the load runs even if changes
            // are pending.
            bool hardwareMode = (InputProcessor.InputMode == InputMode.Tethered);
            bool discardChanges = true;

            if (!hardwareMode)
            {
                if (controller.HasUnsavedChanges)
                {
                    discardChanges = ShowUnsavedChangesDialogAndSaveChanges(controller.LoadedFilePath);
                }
            }

            if (discardChanges)
            {
                loadInvoker();
            }
        }

        private bool ShowUnsavedChangesDialogAndSaveChanges(string file)
        {
            view.Resume();
                
            var result = AskIfSaveOrDiscard(file);
            switch (result)
            {
                case SaveOrNot.Save:
                    // Save offers save-as for a read-only picture; a cancelled save-as leaves the
                    // changes unsaved and stops the load.
                    return Save(controller.LoadedPicture) != null || !controller.HasUnsavedChanges;
                case SaveOrNot.DontSave:
                    return true;
                case SaveOrNot.Cancel:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private SaveOrNot AskIfSaveOrDiscard(string file)
        {
            SaveOrNot result;
            // Result is read inside the using block, before the dialog is disposed.
            using (var unsavedChanged = new UnsavedChangesDialog(file))
            {
                shader.ShowDialog(unsavedChanged, view);
                result = unsavedChanged.Result;
            }
            return result;
        }

        public Picture Save(Picture picture)
        {
            bool isReadOnly = FileUtil.IsReadOnly(picture.Location);
            // IgnoreReadOnly set to 0 leaves the read-only flag alone, and 1 clears it without
            // asking. Any other value asks the user, and the callback given to Question stores the
            // answer through Remember as 1 or 0.
            if (isReadOnly && AnnotateSettings.Default.IgnoreReadOnly != 0)
            {
                bool remember = (AnnotateSettings.Default.IgnoreReadOnly == 1);
                if ( remember || Question.Show(Resources.Question_MakeWritable, shader, view, true, (b => Remember(b))))
                {
                    FileUtil.SetReadOnly(picture.Location, false);
                    // Read the flag again because clearing it may not take effect; a file that
                    // stays read-only still goes down the save-as path.
                    isReadOnly = FileUtil.IsReadOnly(picture.Location);
                }
            }

            // The controller can also treat the picture as read-only, for example the startup
            // copy, which is marked read-only on disk.
            if (isReadOnly || controller.GetIsReadOnly(picture))
            {
                string fileName = WorkflowController.ShowFileNameSelectionDialog();
                if (fileName != null)
                {
                    Controller.PictureGetter getter = () => pictureFactory.CreatePictureRepresentation(fileName);
                    // The getter builds the representation for the new file name, and the index is
                    // then updated with the moved picture rather than the old one.
                    Picture picNew = controller.MoveOpenedFile(picture, fileName, getter);
                    FileIndexer.Instance.Update(picNew);
                    return picNew;
                }
            }
            else
            {
                // An in-place save returns null, so callers rely on the controller's unsaved flag
                // to confirm it worked.
                controller.WriteMetadataToHeader(picture);
                FileIndexer.Instance.Update(picture);
            }

            return null;

        }

        private void Remember(bool ignoreReadOnly)
        {
            AnnotateSettings.Default.IgnoreReadOnly = ignoreReadOnly ? 1 : 0;
            AnnotateSettings.Default.Save();
        }

        public void SendViaEmail(Picture picture)
        {
            // The delegate is handed to EmailController rather than run here. The temporary file
            // takes its name from the picture's location, but its content is whatever
            // controller.SaveAs writes.
            Core.Util.Func<string> fileGetter = delegate
                                          {
                                              var file = TemporaryFile.Create(Path.GetFileName(picture.Location));
                                              controller.SaveAs(file.FullPath);
                                              return file.FullPath;
                                          };

            using (var emailDialog = new EmailDialog())
            {
                var mc = new EmailController(fileGetter, emailDialog, MailServiceFactory.Mail);
                mc.ShowDialog(Resources.MailTitleAnnotated, Resources.MailBodyAnnotated);
            }
        }

        public static string ShowOpenFileSelectionDialog(params FileType[] fileTypes)
        {
            using (var saveFileDialog = new OpenFileDialog())
            {
                saveFileDialog.Title = Resources.SaveFileDialogTitle;
                string filter = Resources.JpegFilenameFilter;
                // JPEG is always the first filter, and PNG and BMP are appended with "|" only when
                // requested. For example, passing only Png gives the filter "JPEG|PNG".
                if (Array.IndexOf(fileTypes, FileType.Png) > -1)
                {
                    filter += "|" + Resources.PngFilenameFilter;
                }
                if (Array.IndexOf(fileTypes, FileType.Bmp) > -1)
                {
                    filter += "|" + Resources.BmpFilenameFilter;
                }

                saveFileDialog.Filter = filter;

                // Any result other than OK falls through and returns null.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    return saveFileDialog.FileName;
                }
            }
            return null;
        }

        public static string ShowFileNameSelectionDialog()
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = Resources.SaveFileDialogTitle;
                saveFileDialog.FileName = Resources.DefaultSaveAsFileName;
                // Only the JPEG filter is offered, so save-as targets a JPEG name.
                saveFileDialog.Filter = Resources.JpegFilenameFilter;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = saveFileDialog.FileName;
                    return fileName;
                }
            }
            return null;
        }

        public CloseBehavior AskForCloseBehavior(Shader shader, Form parent)
        {
            using(var dlg = new CloseBehaviorDialog())
            {
                // A cancelled dialog returns Unknown and stores nothing; a remembered choice is
                // saved before it is returned.
                if (shader.ShowDialog(dlg, parent) == DialogResult.OK)
                {
                    CloseBehavior closeBehavior = dlg.Value;

                    if (dlg.Remember)
                    {
                        AnnotateSettings.Default.CloseBehavior = closeBehavior;
                        AnnotateSettings.Default.Save();
                    }

                    return closeBehavior;
                }
            }

            return CloseBehavior.Unknown;
        }

        public void LoadStartupFileIfPresent()
        {
            var startupFolder = LocalFolders.GetAndCreateStartupDir();

            // Only the first JPEG that GetFiles returns is loaded, and the whole folder is deleted
            // afterwards, including any other files in it.
            string[] files = Directory.GetFiles(startupFolder, "*.jpg");

            if (files.Length > 0)
            {
                string file = files[0];
                var tf = TemporaryFile.Create(file);
                // The copy overwrites any existing temporary file of that name. Marking it
                // read-only makes a later Save go through save-as rather than write into the
                // temporary copy.
                File.Copy(file, tf.FullPath, true);
                FileUtil.SetReadOnly(tf.FullPath, true);
                controller.LoadPicture(() => pictureFactory.CreatePictureRepresentation(tf.FullPath));
                Cleanup(startupFolder);
            }
        }

        private void Cleanup(string startupFolder)
        {
            try
            {
                // A failed delete is only traced, so loading the startup picture still counts as
                // done.
                Directory.Delete(startupFolder, true);
            }
            catch (Exception)
            {
                Trace.WriteLine("Error while deleting file from startup folder");
            }
        }

        public void GoToAnnotateMode()
        {
            view.SwitchToAnnotateMode();
        }

        public void GoToExportMode()
        {
            view.SwitchToExportMode();
        }
    }

    public class XmpConversion
    {
        /// <summary>
        /// Returns a saved XMP image when the JPEG contains annotations, and null otherwise.
        /// Metadata is attached to the XMP image before it is cleared from the JPEG object, and the
        /// returned image is left open for the caller.
        /// </summary>
        public static JpegImageXmp DoExifXmpConversion(string file)
        {
            using (var jpeg = new JpegImage(file))
            {
                var metadata = jpeg.Metadata;
                bool containsAnnotations = metadata.ContainsAnnotations;
                if (containsAnnotations)
                {
                    var jpegXmp = new JpegImageXmp(file);
                    jpegXmp.AttachMetadata(metadata);
                    jpeg.ClearMetadata();
                    jpegXmp.Save();
                    return jpegXmp;
                }
            }
            return null;
        }
    }
}
