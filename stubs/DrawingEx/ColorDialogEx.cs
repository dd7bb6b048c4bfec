// Stand-in for DrawingEx.ColorDialogEx (a colour dialog that no package registry serves). Written
// from this program's caller, with only the members it uses (Color, ShowDialog, Dispose): the
// standard colour dialog, opened with its custom-colour part shown.
using System.Windows.Forms;

namespace DrawingEx
{
    public class ColorDialogEx : ColorDialog
    {
        public ColorDialogEx()
        {
            FullOpen = true;
            AnyColor = true;
        }
    }
}
