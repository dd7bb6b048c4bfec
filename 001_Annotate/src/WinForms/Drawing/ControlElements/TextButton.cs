/*
 * Button whose image is rendered from a text string as a gray box with a white border, with the
 * text drawn in the shared render font and brush; it uses the rectangle input mode.
 */
#region

using System.Drawing;
using Func=Annotate.Core.Util.Func<System.Drawing.Rectangle>;

#endregion

namespace Annotate.WinForms.Drawing.ControlElements
{
    public class TextButton : InteractiveImageButton
    {
        public TextButton(string text, Func parentRectangle, Size size) : base(CreateImage(text), parentRectangle, size, InputMode.Rectangle)
        {
        }

        private static Image CreateImage(string text)
        {
            SizeF stringSize = GetSize(text);
            int padding = 3;
            Brush brush = Controls.DrawingUtil.Brushes.RenderTextBrush;

            // The measured size is truncated to whole pixels and padded by 3 on every side, so
            // text measuring 40.7x14.2 gives a 46x20 bitmap.
            Bitmap result = new Bitmap((int) stringSize.Width + 2*padding, (int) stringSize.Height + 2*padding);

            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.Gray);
                // Width-1 and height-1 keep the one-pixel border inside the bitmap.
                g.DrawRectangle(Pens.White, 0, 0, result.Width - 1, result.Height - 1);
                g.DrawString(text, font, brush, padding, padding);
            }

            return result;
        }

        private static SizeF GetSize(string text)
        {
            SizeF result;
            // A throwaway 10x10 bitmap only provides a Graphics object to measure with.
            using (Bitmap bitmap = new Bitmap(10, 10))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    result = g.MeasureString(text, font);
                }
            }
            return result;
        }

        private static Font font = Controls.DrawingUtil.Fonts.RenderFont;
    }
}
