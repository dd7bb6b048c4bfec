/*
 * Callback signatures for input handlers. The WithReturn variants return a bool, and rectangle
 * handlers also receive the current mouse location.
 */
namespace Annotate {
	using System;
	using System.Drawing;

	public delegate void TextHandler(String text);
	public delegate void KeyInputHandler(char keyChar);
	public delegate void PointHandler(Point point);
	public delegate bool PointHandlerWithReturn(Point point);
	public delegate void RectangleHandler(Rectangle draggedRectangle, Point mouseLocation);
	public delegate bool RectangleHandlerWithReturn(Rectangle draggedRectangle, Point mouseLocation);
}
