/*
 * Connects export modules to a dialog view and turns the view's current render into a picture. The
 * constructor registers a JPEG save module, plus email and upload modules, and registers two more
 * when MantisModule.IsEnabled is true; each rendering module gets a delegate that calls back into
 * this controller. The save path first asks the user for a file name, while the other paths render
 * straight away. LoadPicture hands the view render options, the picture and the first layer's ID.
 * ClosePicture raises PictureClosed only when the view reports success.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Annotate.Core.Export;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Export.Rendering;
using Annotate.WinForms.Export.Modules;
using Annotate.WinForms.Export.Modules.Mantis;
using Annotate.WinForms.Export.XMP;
using Annotate.WinForms.Export.XMP.Schema;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Controllers
{
    public class ExportController
    {
        private IExportDialog view;

        private bool active;
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // The comparison is made before assigning, so setting the current value again
                // raises no ActivatedChanged event.
                bool changed = active != value;
                active = value;
                if (changed)
                {
                    OnActivatedChanged();
                }
            }
        }
        public event EventHandler ActivatedChanged;

        public event EventHandler PictureClosed;

        public ExportController(IExportDialog view, IExportModulesHost host)
        {
            this.view = view;

            ExportModules.RegisterModule(new ExportJpeg(Render), host);

            // These lambdas ignore the options and call RenderImage directly, so unlike ExportJpeg
            // these modules never show a save dialog.
            ExportModules.RegisterModule(new EmailExportedJpeg(options => RenderImage()), host);

            ExportModules.RegisterModule(new UploadExportedJpeg(options => RenderImage()), host);

            if (MantisModule.IsEnabled)
            {
                ExportModules.RegisterModule(new UploadExportedJpegToMantis(options => RenderImage()), host);
                // This module is given no render delegate.
                ExportModules.RegisterModule(new UploadJpegToMantis(), host);
            }
        }
        /// <summary>
        /// Returns null when the user cancels the dialog, and options.OutputPath is set only on OK.
        /// RenderImage does not read OutputPath; the path stays on the options object that the
        /// module passed in.
        /// </summary>
        private Picture Render(RenderOptions options)
        {
            using (SaveFileDialog sd = new SaveFileDialog())
            {
                sd.Filter = Resources.JpegFilenameFilter;
                sd.FileName = GetFileNameUsingPattern(options);
                if (sd.ShowDialog() == DialogResult.OK)
                {
                    options.OutputPath = sd.FileName;
                    return RenderImage();
                }
            }
            return null;
        }

        /// <summary>
        /// {W} and {H} are replaced first so string.Format does not read them as format items, and
        /// the remaining {0} takes the source name without extension. For example, with a pattern
        /// of "{0}_{W}x{H}", a file "shot.png" and an 800x600 export size, the result is
        /// "shot_800x600".
        /// </summary>
        private static string GetFileNameUsingPattern(RenderOptions options)
        {
            string rawName = Path.GetFileNameWithoutExtension(options.FileName);
            string nameString = Resources.ExportFileNamePattern;
            nameString = nameString.Replace("{W}",
                options.ExportSize.Width.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            nameString = nameString.Replace("{H}",
                options.ExportSize.Height.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            nameString = string.Format(nameString, rawName);
            return nameString;
        }
        /// <summary>
        /// Saves the view's bitmap at JPEG quality 100 to a new temporary file. It then wraps the
        /// bitmap, the file path and the view's metadata in an ExportedPicture, which keeps the
        /// bitmap.
        /// </summary>
        private Picture RenderImage()
        {
            Bitmap image = view.Render();

            Metadata dataPackage = view.GetMetadata();

            TemporaryFile file = TemporaryFile.Create();
            JpegRenderer.SaveJpeg(image, file.FullPath, 100);

            Picture result = new ExportedPicture(image, file.FullPath, dataPackage);
            // Binding comes after construction because the metadata's parent is the picture that
            // was just built.
            dataPackage.BindParent(result);
            return result;
        }

        private void OnActivatedChanged()
        {
            if (ActivatedChanged != null)
            {
                ActivatedChanged(this, EventArgs.Empty);
            }
        }

        public void LoadPicture(Picture picture)
        {
            RenderOptions options = RenderOptions.Create(DrawingUtil.Fonts.RenderFontBigger,
                DrawingUtil.GetRenderStringHeight(FontType.Bigger), picture);
            // Needs at least one layer: an empty Layers list throws here.
            var layer = picture.Metadata.Layers[0].ID;
            Init(options, picture, layer);
        }

        private void Init(RenderOptions options, Picture picture, string layerID)
        {
            view.Init(options, picture, layerID);
        }

        public bool ClosePicture(Picture picture)
        {
            // The view decides whether closing succeeds.
            bool result = view.ClosePicture(picture);
            if (result)
            {
                OnPictureClosed();
            }
            return result;
        }

        private void OnPictureClosed()
        {
            if (PictureClosed != null)
            {
                PictureClosed(this, EventArgs.Empty);
            }
        }
    }
}
