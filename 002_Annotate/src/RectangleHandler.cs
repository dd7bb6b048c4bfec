/*
 * Callback shapes used by the mouse and key handlers; the WithReturn forms and KeyInputHandler
 * report a bool.
 */
using System.Drawing;

namespace Annotate
{
    public delegate void RectangleHandler(Rectangle rect, Point location);
    public delegate bool RectangleHandlerWithReturn(Rectangle rect, Point location);
    public delegate bool PointHandlerWithReturn(Point point);
    public delegate bool KeyInputHandler(char keychar);
}
