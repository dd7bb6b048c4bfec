/*
 * Delegate that extracts a file name string from drag-and-drop event arguments.
 */
using System.Windows.Forms;

namespace Annotate.WinForms
{
    public delegate string FileNameGetter(DragEventArgs args);
}
