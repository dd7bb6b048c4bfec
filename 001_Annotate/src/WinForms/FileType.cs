/*
 * Enumerates four file types: JPEG, PNG, supported raws and BMP.
 */
using System.Drawing.Imaging;

namespace Annotate.WinForms
{
    public enum FileType
    {
        Jpg,
        Png,
        SupportedRaws,
        Bmp,
    }
}
