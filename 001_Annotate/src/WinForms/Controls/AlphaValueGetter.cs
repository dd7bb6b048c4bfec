/*
 * Delegate type that maps a point to an integer alpha value.
 */
using System.Drawing;

namespace Annotate.WinForms.Controls
{
    public delegate int AlphaValueGetter(Point location);
}
