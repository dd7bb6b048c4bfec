namespace Annotate.WinForms.Export.Modules.Mantis
{
    using WinForms.Properties;
    using Core.Domain;
    using Core.Export;
    using Core.Util;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    /// <summary>
    /// Uploads the picture itself; the base class gets the file path from GetFileToUpload.
    /// </summary>
    public class UploadJpegToMantis : UploadToMantisBase
    {
        public UploadJpegToMantis()
            : base(Resources.MantisIcon, "UploadJpegToMantis", Resources.UploadToMantisDescription, Resources.UploadToMantisCaption, null)
        {
        }

        /// <summary>
        /// Saves the picture to a temporary file named as picture.Location and returns its path
        /// for upload.
        /// </summary>
        protected override string GetFileToUpload(Picture picture, RenderOptions options)
        {
            var tempFile = TemporaryFile.Create(Path.GetFileName(picture.Location));
            picture.SaveAs(tempFile.FullPath);
            return tempFile.FullPath;
        }
    }
}
