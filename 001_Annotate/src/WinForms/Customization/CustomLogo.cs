/*
 * Caches one custom logo image in a static field, loading it lazily from the logo folder and
 * replacing it by emptying that folder and writing the new image.
 */
using System.Drawing;
using Annotate.WinForms.Content;
using System.IO;
using Annotate.Core.Export;

namespace Annotate.WinForms.Customization
{
    public class CustomLogo
    {
        static Image logo;

        public static Image Get()
        {
            if (logo == null)
            {
                string directory = LocalFolders.GetAndCreateLogoDir();
                string[] files = Directory.GetFiles(directory);
                // With zero or several files nothing is loaded, so Get returns null and checks the
                // folder again on the next call.
                if (files.Length == 1)
                {
                    logo = Image.FromFile(files[0]);
                }
            }

            return logo;
        }

        /// <summary>
        /// Sets a new custom logo.  Logo is stored as logo.jpg.
        /// </summary>
        public static void Set(Image image)
        {
            string directory = LocalFolders.GetAndCreateLogoDir();
            // Disposing first releases the lock Image.FromFile holds on the stored file, so the
            // folder delete can succeed.
            if (logo != null)
            {
                logo.Dispose();
                logo = null;
            }
            // Recreating the folder empty leaves the new file as its only entry, which Get
            // requires.
            Directory.Delete(directory, true);
            directory = LocalFolders.GetAndCreateLogoDir();

            string newLogoFile = Path.Combine(directory, "logo.jpg");
            JpegRenderer.SaveJpeg(image, newLogoFile, 100);
            logo = image;
        }

        /// <summary>
        /// Sets a new custom logo.
        /// </summary>
        public static void Set(string fileName)
        {
            if (CustomLogo.logo != null)
            {
                CustomLogo.logo.Dispose();
                CustomLogo.logo = null;
            }
            string f = Path.GetFileName(fileName);

            string directory = LocalFolders.GetAndCreateLogoDir();
            Directory.Delete(directory, true);
            directory = LocalFolders.GetAndCreateLogoDir();

            string newLogoFile = Path.Combine(directory, f);
            // The cache stays null, so the next Get loads this copy.
            File.Copy(fileName, newLogoFile);
        }

    }
}
