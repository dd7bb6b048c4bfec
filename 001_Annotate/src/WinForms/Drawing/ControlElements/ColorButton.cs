/*
 * Builds an image button in Draw input mode whose image is a 1x1 bitmap cleared to the given
 * color. The parent rectangle function and size pass unchanged to InteractiveImageButton.
 */
using System;
using System.Drawing;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.ControlElements
{
    using Annotate.Core.Util;
    public class ColorButton : InteractiveImageButton
    {
        public ColorButton(Color color, Func<Rectangle> parentRectangle, Size size)
            :base(CreateImage(color),
            parentRectangle, size, InputMode.Draw)
        {
        }

        private static Image CreateImage(Color color)
        {
            Bitmap img = new Bitmap(1, 1);
            // Only the Graphics is disposed; the bitmap is returned for the button to keep.
            using (Graphics drawable = Graphics.FromImage(img))
            {
                drawable.Clear(color);
            }
            return img;
        }
    }

}
