/*
 * Draws the annotation overlay with GDI+: boxes, crop masks, connector lines, caption rectangles
 * and text, plus the stamp image and the rounded gradient panels. Each method takes a caller's
 * Graphics and draws with shared pens, brushes and fonts held in the nested Brushes, Pens and
 * Fonts classes, so nothing is allocated per call except local brushes and pens. Many public
 * methods are overload chains: FontType is turned into a Font by GetFont, and Color into a
 * short-lived brush or pen. Word wrapping goes through SplitIntoLinesAndComputeLineSizes, so
 * measuring and rendering multi-line text split the string the same way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using Annotate.Core;
using Annotate.Core.Export;

namespace Annotate.WinForms.Controls
{
    public static class DrawingUtil
    {
        /// <summary>
        /// Disposes the shared static drawing objects; they are not recreated, so call it only once
        /// no further drawing uses them.
        /// </summary>
        public static void Dispose()
        {
            Brushes.Dispose();
            Fonts.Dispose();

            Pens.Dispose();
            Brushes.Dispose();
        }
        #region Rendering methods

        public static void DrawAnnotationBoxRectangle(Graphics g, Rectangle rectangle, Color fillColor)
        {
            DrawAnnotationBoxRectangle(g, rectangle, fillColor, true);
        }

        /// <summary>
        /// Fills the rectangle with the brush and then draws a border as chosen: none, a two-tone
        /// default border, or borderPen alone.
        /// </summary>
        public static void DrawAnnotationBoxRectangle(Graphics g, Rectangle rectangle, Brush brush, 
                                                      Pen borderPen, 
                                                      bool drawBorder, bool drawDefaultBorder)
        {
            // Fill and both borders use the rectangle returned by
            // InputProcessor.DoNegativeCorrection, so they always line up with each other.
            Rectangle fixedRectangle = InputProcessor.DoNegativeCorrection(rectangle);
            g.FillRectangle(brush, fixedRectangle);
            if (drawBorder)
            {
                // With the default border, borderPen is ignored: a dark outline is drawn first,
                // then a light outline just inside it.
                if (drawDefaultBorder)
                {
                    g.DrawRectangle(Pens.RenderBoxBorderPen, fixedRectangle);
                    // The inner outline is inset by one pixel on every side; for example,
                    // (5,5,10,10) gives (6,6,8,8).
                    var innerRectangle = new Rectangle(
                        fixedRectangle.X + 1,
                        fixedRectangle.Y + 1,
                        fixedRectangle.Width-2, 
                        fixedRectangle.Height-2);
                    g.DrawRectangle(Pens.RenderBoxBorderPen2, innerRectangle);
                }
                else
                    g.DrawRectangle(borderPen, fixedRectangle);
            }
        }

        /// <summary>
        /// Makes a temporary solid brush from fillColor and disposes it after drawing; the border,
        /// if drawn, is always the default two-tone one.
        /// </summary>
        public static void DrawAnnotationBoxRectangle(Graphics g, Rectangle rectangle, Color fillColor, 
                                                      bool drawBorder)
        {
            using (var brush = new SolidBrush(fillColor))
                DrawAnnotationBoxRectangle(g, rectangle, brush, 
                                           Pens.RenderBoxBorderPen, 
                                           drawBorder, true);
        }

        public static void DrawCropMask(Graphics g, Rectangle clientRectangle, Rectangle crop)
        {
            DrawCropMask(g, clientRectangle, crop, true);
        }

        /// <summary>
        /// Darkens everything in clientRectangle except the crop area, so the area kept by the crop
        /// stays unshaded.
        /// </summary>
        public static void DrawCropMask(Graphics g, Rectangle clientRectangle, Rectangle crop, bool enabled)
        {
            using (var region = new Region(clientRectangle))
            {
                    // Excluding the crop from the client region leaves only the area outside it; a
                    // crop that covers the whole client rectangle leaves nothing to fill.
                    region.Exclude(crop);
                    // The enabled mask is gray 25 at alpha 200; the disabled mask is lighter (gray
                    // 50) and more transparent (alpha 100).
                    Brush brush = enabled ? Brushes.MaskBrush : Brushes.MaskBrushDisabled;
                    g.FillRegion(brush, region);
            }
        }

        public static void RenderConnectorLine(Graphics g, Line line)
        {
            RenderConnectorLine(g, line, Pens.RenderLinePen);
        }

        public static void RenderConnectorLine(Graphics g, Line line, Pen pen)
        {
            // A null pen falls back to the shared line pen; the line runs from the box end to the
            // caption end of the Line.
            g.DrawLine(pen ?? Pens.RenderLinePen, line.BoxEnd, line.CaptionEnd);
        }

        /// <summary>
        /// Float rectangles are turned to integers with Rectangle.Ceiling, which rounds each value
        /// up, so (1.2, 1.2, 3.1, 3.1) becomes (2, 2, 4, 4).
        /// </summary>
        public static void RenderCaptionRectangle(Graphics g, RectangleF rectangle, Color color)
        {
            RenderCaptionRectangle(g, Rectangle.Ceiling(rectangle), color);
        }

        /// <summary>
        /// The pen made from color is disposed as soon as the rectangle is drawn.
        /// </summary>
        public static void RenderCaptionRectangle(Graphics g, Rectangle rectangle, Color color)
        {
            using (var captionBorderPen = new Pen(color))
                RenderCaptionRectangle(g, rectangle, captionBorderPen);
        }

        public static void RenderCaptionRectangle(Graphics g, RectangleF rectangle, Pen pen)
        {
            RenderCaptionRectangle(g, Rectangle.Ceiling(rectangle), pen);
        }

        public static void RenderCaptionRectangle(Graphics g, Rectangle rectangle, Pen pen)
        {
                g.DrawRectangle(pen, rectangle);
        }

        public static void RenderCaptionRectangle(Graphics g, Rectangle rectangle)
        {
            g.DrawRectangle(Pens.RenderRectanglePen, rectangle);
        }

        /// <summary>
        /// Unlike the float overload that takes a Pen, this one draws with the float values as they
        /// are, without rounding to whole pixels.
        /// </summary>
        public static void RenderCaptionRectangle(Graphics g, RectangleF rectangle)
        {
            g.DrawRectangle(Pens.RenderRectanglePen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static void RenderText(Graphics g,
                                      string text, Point location, int padding)
        {
            RenderText(g, text, location, FontType.Normal, padding);
        }

        public static void RenderText(Graphics g, string text, 
                                      Point location, FontType fontType, int padding)
        {
            Font font = GetFont(fontType);
            RenderText(g, text, location, font, padding);
        }

        /// <summary>
        /// Draws in the shared WhiteSmoke text brush, moving the text right and down by half the
        /// padding.
        /// </summary>
        public static void RenderText(Graphics g,
                                      string text, Point location, Font font, int padding)
        {
            // padding/2 is integer division, so a padding of 5 moves the text by 2 pixels, not
            // 2.5.
            g.DrawString(text, font, Brushes.RenderTextBrush,
                         location.X + padding/2,
                         location.Y + padding/2);
        }

        #endregion

        public static Size MeasureRenderedString(Graphics g, string text)
        {
            return MeasureRenderedString(g, text, FontType.Normal);
        }

        /// <summary>
        /// Without a Graphics from a control, a 1x1 bitmap supplies one for measuring; it and the
        /// bitmap are disposed before returning.
        /// </summary>
        public static Size MeasureRenderedString(string text, FontType fontType)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                return MeasureRenderedString(g, text, fontType);
        }

        public static Size MeasureRenderedString(Graphics g, string text, FontType fontType)
        {
            Font font = GetFont(fontType);
            return MeasureRenderedString(g, text, font);
        }

        public static Size MeasureRenderedString(Graphics g, string text, Font font)
        {
            SizeF size = MeasureRenderedStringF(g, text, font);
            // The float size is truncated, not rounded: 57.9 by 23.6 becomes 57 by 23.
            return new Size((int) size.Width, (int) size.Height);
        }

        public static SizeF MeasureRenderedStringF(Graphics g, string text)
        {
            return MeasureRenderedStringF(g, text, FontType.Normal);
        }

        public static SizeF MeasureRenderedStringF(Graphics g, string text, FontType fontType)
        {
            Font font = GetFont(fontType);
            return MeasureRenderedStringF(g, text, font);
        }

        public static SizeF MeasureRenderedStringF(Graphics g, string text, Font font)
        {
            return g.MeasureString(text, font);
        }

        /// <summary>
        /// Maps a FontType to one of the shared fonts; the caller must not dispose what it gets
        /// back.
        /// </summary>
        public static Font GetFont(FontType type)
        {
            switch (type)
            {
                case FontType.Normal:
                    return Fonts.RenderFont;
                case FontType.Bigger:
                    return Fonts.RenderFontBigger;
                case FontType.NormalBold:
                    return Fonts.RenderFontBold;
                default:
                    // Any FontType other than the three listed ends up here.
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        private static List<SizeF> ComputeLineSizes(string text, int lineWidth, FontType fontType, 
                                                    Graphics graphics)
        {
            Font font = GetFont(fontType);
            return ComputeLineSizes(text, lineWidth, font, graphics);
        }

        /// <summary>
        /// Runs the wrapping routine only for its line sizes and drops the list of lines.
        /// </summary>
        private static List<SizeF> ComputeLineSizes(string text, int lineWidth, Font font, Graphics graphics)
        {
            var lineSizes = new List<SizeF>();
            SplitIntoLinesAndComputeLineSizes(text, lineWidth, font, lineSizes, graphics);
            return lineSizes;
        }

        private static List<string> SplitIntoLinesAndComputeLineSizes(
            string text,  int lineWidth,FontType fontType, 
            List<SizeF> lineSizes, 
            Graphics graphics)
        {
            Font font = GetFont(fontType);
            return SplitIntoLinesAndComputeLineSizes(text, lineWidth, 
                                                     font, lineSizes, graphics);
        }

        /// <summary>
        /// Greedy word wrap: words are added to the current line until the measured width would
        /// pass lineWidth, then a new line is started. Fills lineSizes with one size per line in
        /// the same order as the returned lines, which RenderMultiLineString relies on when it
        /// pairs them by index.
        /// </summary>
        private static List<string> SplitIntoLinesAndComputeLineSizes(
            string text, int lineWidth, Font font, 
            List<SizeF> lineSizes,
            Graphics graphics)
        {
            var lines = new List<StringBuilder>();
            // Only the space character separates words; two spaces in a row give an empty token,
            // which is still appended with its own trailing space.
            string[] tokens = text.Split(' ');

            lines.Add(new StringBuilder());
            StringBuilder line = lines[0];
            // Holds the size of the last text measured, which is added to lineSizes when a line is
            // closed.
            SizeF lastSizeChecked = new SizeF();
            
            foreach (string token in tokens)
            {
                // The current line already ends with a space, so this measures the line with the
                // new word but without its trailing space.
                string testLine = line + token;
                SizeF sizeF = MeasureLine(testLine, graphics, font);
                // A single word wider than lineWidth is never broken; it is still placed on a line
                // of its own, so a line may be wider than lineWidth.
                if (sizeF.Width > lineWidth)
                {
                    lineSizes.Add(lastSizeChecked);
                    var sb = new StringBuilder();
                    lines.Add(sb);
                    line = sb;
                }
                // Every word, including the last one, is followed by a space, so each returned
                // line ends in a space.
                line.Append(token);
                line.Append(" ");
                lastSizeChecked = sizeF;
            }
            // Closes the last line; the loop only adds a size when it starts a new line, so
            // without this the final line would have no size.
            lineSizes.Add(lastSizeChecked);
            return lines.ConvertAll(sb => sb.ToString());
        }

        /// <summary>
        /// Measures the height of "M" in the given font on a temporary 1x1 bitmap, as the height of
        /// one line of text.
        /// </summary>
        public static int GetRenderStringHeight(FontType fontType)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                return MeasureRenderedString(g, "M", fontType).Height;
        }

        public static Size MeasureMultiLineString(string text, int lineWidth, FontType fontType)
        {
            using (Bitmap bitmap = new Bitmap(1,1))
            using(Graphics g = Graphics.FromImage(bitmap))
                return MeasureMultiLineString(g, text, lineWidth, fontType);
        }

        public static Size MeasureMultiLineString(Graphics g, string text, int lineWidth, FontType fontType)
        {
            Font font = GetFont(fontType);
            return MeasureMultiLineString(g, text, lineWidth, font);
        }

        /// <summary>
        /// Pixels added after each wrapped line when the caller gives no spacing.
        /// </summary>
        private const int defaultLineSpacing = 3;

        public static Size MeasureMultiLineString(Graphics g, string text, int lineWidth, Font font)
        {
            return MeasureMultiLineString(g, text, lineWidth, font, defaultLineSpacing);
        }

        public static Size MeasureMultiLineString(Graphics g, string text, int lineWidth, 
                                                  FontType fontType, int lineSpacing)
        {
            Font font = GetFont(fontType);
            return MeasureMultiLineString(g, text, lineWidth, font, lineSpacing);
        }

        /// <summary>
        /// The height sums each wrapped line's height plus lineSpacing; the width is the widest
        /// line, capped at lineWidth.
        /// </summary>
        public static Size MeasureMultiLineString(Graphics g, string text, int lineWidth, 
                                                  Font font, int lineSpacing)
        {
            List<SizeF> lineSizes = ComputeLineSizes(text, lineWidth, font, g);
            double measuredHeight = SumHeights(lineSizes, lineSpacing);
            // The cap applies because a line holding a single long word can measure wider than
            // lineWidth.
            double measuredWidth = Math.Min(MaxWidth(lineSizes), lineWidth);
            return new Size((int)measuredWidth, (int)measuredHeight);
        }

        private static double MaxWidth(List<SizeF> sizes)
        {
            double max = 0;
            foreach (SizeF size in sizes)
            {
                if (size.Width > max)
                    max = size.Width;
            }
            return max;
        }

        private static double SumHeights(List<SizeF> lineSizes, int lineSpacing)
        {
            double measuredHeight = 0;
            foreach (SizeF lineSize in lineSizes)
            {
                measuredHeight += lineSize.Height;
                measuredHeight += lineSpacing;
            }
            return measuredHeight;
        }

        public static void RenderMultiLineString(Graphics graphics,
                                                 string text, Point position, int lineWidth, FontType fontType)
        {
            Font font = GetFont(fontType);
            RenderMultiLineString(graphics, text, position, lineWidth, font);
        }

        public static void RenderMultiLineString(Graphics graphics,
                                                 string text, Point position, int lineWidth, Font font)
        {
            RenderMultiLineString(graphics, text, position, lineWidth, font, defaultLineSpacing);
        }

        public static void RenderMultiLineString(Graphics graphics,
                                                 string text, Point position, int lineWidth, 
                                                 FontType fontType, int lineSpacing)
        {
            Font font = GetFont(fontType);
            RenderMultiLineString(graphics, text, position, lineWidth, font, lineSpacing);
        }

        /// <summary>
        /// Wraps the text as the measuring methods do and draws it one line at a time from position
        /// downward, in the shared text brush.
        /// </summary>
        public static void RenderMultiLineString(Graphics graphics, 
                                                 string text, Point position, 
                                                 int lineWidth, Font font, int lineSpacing)
        {
            var lineSizes = new List<SizeF>();
            List<string> lines = SplitIntoLinesAndComputeLineSizes(
                text,   lineWidth,
                font, 
                lineSizes, 
                graphics);
            float x = position.X;
            float y = position.Y;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i];
                var size = lineSizes[i];
                graphics.DrawString(line, font, Brushes.RenderTextBrush, x, y);
                // Moves down by the line's measured height plus lineSpacing, the same step
                // SumHeights uses, so the drawn text fills the height MeasureMultiLineString
                // gives.
                y += size.Height + lineSpacing;
            }
        }

        /// <summary>
        /// Leaves wrapping to GDI+ within the rectangle instead of the word splitter above, so its
        /// line breaks may differ from MeasureMultiLineString.
        /// </summary>
        public static void RenderMultiLineString(Graphics graphics, 
                                                 string text, 
                                                 Font font,
                                                 RectangleF rectangle)
        {
            // A copy of GenericTypographic is used, which drops the extra padding GDI+ normally
            // adds around text.
            graphics.DrawString(text, font, Brushes.RenderTextBrush, 
                                rectangle,
                                new StringFormat(StringFormat.GenericTypographic));
        }

        private static SizeF MeasureLine(string line, Graphics graphics, Font font)
        {
            var size = graphics.MeasureString(line, font);
            return size;
        }

        /// <summary>
        /// Shared brushes for text and the crop mask; callers must not dispose them.
        /// </summary>
        public static class Brushes
        {
            public static Brush RenderTextBrush
            {
                // This is the framework's shared system brush, so it is returned as is and left
                // out of Dispose.
                get { return System.Drawing.Brushes.WhiteSmoke; }
            }

            public static Brush MaskBrush
            {
                get { return maskBrush; }
            }

            public static Brush MaskBrushDisabled
            {
                get { return maskBrushDisabled; }
            }

            /// <summary>
            /// Both mask brushes are made once, when the class is first used, from the colors
            /// below.
            /// </summary>
            private static Brush maskBrush = new SolidBrush(MaskColor);
            private static Brush maskBrushDisabled = new SolidBrush(MaskColorDisabled);
            /// <summary>
            /// The gray level (0-255) of the enabled mask color; the disabled mask uses twice this
            /// value.
            /// </summary>
            private static int maskGrayShade = 25;

            private static Color MaskColor
            {
                get { return Color.FromArgb(200, 
                    maskGrayShade, maskGrayShade, maskGrayShade);}
            }

            private static Color MaskColorDisabled
            {
                get { return Color.FromArgb(100, maskGrayShade * 2, maskGrayShade * 2, maskGrayShade * 2);}
            }

            /// <summary>
            /// Only the enabled mask brush is disposed here.
            /// </summary>
            public static void Dispose()
            {
                maskBrush.Dispose();
            }
        }

        /// <summary>
        /// Scales the stamp to fit within size and draws it in the bottom-right corner of the crop
        /// rectangle, 7 pixels in from both edges.
        /// </summary>
        public static void DrawStamp(Size size, 
                                     Graphics graphics, Rectangle cropRectangle, Bitmap stamp)
        {
            using (var fittedStamp = FitStampToSize(size, stamp))
            {
                // Gap in pixels between the stamp and the right and bottom edges of the crop.
                int border = 7;
                graphics.DrawImage(fittedStamp,
                                   cropRectangle.X + cropRectangle.Width - fittedStamp.Width-border,
                                   cropRectangle.Y + cropRectangle.Height - fittedStamp.Height - border);
            }
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns and must dispose; DrawStamp does this with a
        /// using block.
        /// </summary>
        public static Bitmap FitStampToSize(Size size, Bitmap stamp)
        {
            Size stampSize = FitInSize(stamp.Size, size);
            var fittedStamp = new Bitmap(stampSize.Width, stampSize.Height);
            using (Graphics tg = Graphics.FromImage(fittedStamp))
                tg.DrawImage(stamp, 0, 0, stampSize.Width, stampSize.Height);
            return fittedStamp;
        }

        /// <summary>
        /// Scales source down, keeping its aspect ratio, until it fits in target; a source that
        /// already fits is kept at its size and never enlarged. For example, 400x200 into 100x100:
        /// the width ratio is 0.25 and the height ratio 0.5, so the smaller, 0.25, gives 100x50.
        /// </summary>
        public static Size FitInSize(Size source, Size target)
        {
            double scaleCorrection = 1.0;
            int targetWidth = target.Width;
            int targetHeight = target.Height;
            
            if (source.Width > targetWidth)
                scaleCorrection = ((double)targetWidth)/source.Width;

            // Math.Min makes the tighter of the two ratios win when both sides are too big.
            if (source.Height > targetHeight)
                scaleCorrection = Math.Min(scaleCorrection, ((double) targetHeight)/source.Height);

            int newWidth = (int) (source.Width*scaleCorrection);
            int newHeight = (int) (source.Height*scaleCorrection);

            // Truncation can give zero for a very thin source, such as 1000x1 into 100x100 giving
            // 100x0; each side is raised to at least 1 pixel, since a Bitmap cannot have a zero
            // side.
            if (newWidth == 0) newWidth = 1;
            if (newHeight == 0) newHeight = 1;
            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// Shared pens for lines, caption rectangles and the two-tone box border; private, so only
        /// this class draws with them.
        /// </summary>
        private static class Pens
        {
            public static Pen RenderLinePen
            {
                get { return renderLinePen; }
            }

            public static Pen RenderRectanglePen
            {
                get { return renderRectanglePen; }
            }

            private static Pen renderRectanglePen = new Pen(Color.Silver, 1.1f);
            private static Pen renderLinePen = new Pen(Color.WhiteSmoke, 1.2f);

            public static Pen RenderBoxBorderPen
            {
                get { return renderBoxBorderPen; }
            }

            /// <summary>
            /// Alpha 0xF0 makes the black outer border and the white inner border slightly
            /// transparent.
            /// </summary>
            private static Pen renderBoxBorderPen = new Pen(Color.FromArgb(0xF0,Color.Black), 1.33f);

            public static Pen RenderBoxBorderPen2
            {
                get { return renderBoxBorderPen2; }
            }

            private static Pen renderBoxBorderPen2 = new Pen(Color.FromArgb(0xF0, Color.White), 1.33f);

            public static void Dispose()
            {
                renderRectanglePen.Dispose();
                renderLinePen.Dispose();
                renderBoxBorderPen.Dispose();
            }
        }

        /// <summary>
        /// Shared fonts returned by GetFont and UIFont; they live for the whole process until
        /// Dispose is called.
        /// </summary>
        public static class Fonts
        {
            private static Font uiFont = new Font("Arial", 10);
            public static Font RenderFont
            {
                get { return renderFont; }
            }

            /// <summary>
            /// RenderFont is sized in pixels (20), while the other fonts use the default unit,
            /// points.
            /// </summary>
            private static readonly Font renderFont = new Font("Tahoma", 20, GraphicsUnit.Pixel);
            private static readonly Font renderFontBold= new Font("Tahoma", 10, FontStyle.Bold);
            public static Font RenderFontBold
            {
                get { return renderFontBold; }
            }

            private static Font renderFontBigger = new Font("Tahoma", 13, FontStyle.Bold);
            public static Font RenderFontBigger { get { return renderFontBigger; } }
            public static Font UIFont
                {
                    get { return uiFont; }
                }

            /// <summary>
            /// After this the fonts are disposed and GetFont still hands them out, so no text
            /// should be measured or drawn afterwards.
            /// </summary>
            public static void Dispose()
            {
                uiFont.Dispose();
                renderFont.Dispose();
                renderFontBigger.Dispose();
                renderFontBold.Dispose();
            }
        }

        /// <summary>
        /// Returns a new dark gray color (25,25,25) on each call.
        /// </summary>
        public static Color ControlGray()
        {
            return Color.FromArgb(25, 25, 25);
        }

        /// <summary>
        /// Draws a grid of markers showing where relative coordinates fall on screen under the
        /// transform. Each marker is a 2x2 red square with its "(x;y)" label 5 pixels down and to
        /// the right.
        /// </summary>
        public static void DrawDebugLines(IAnnotationCoordinateTransform transform, Graphics g)
        {
            const double increment = 0.5;
            using (var font = new Font("Tahoma", 7))
            {
                // Steps of 0.5 from -2 to 2 are exact in binary floating point, so both loops run
                // 9 times and draw 81 markers.
                for (double x = -2; x <= 2.0; x += increment)
                {
                    for (double y = -2; y <= 2.0; y += increment)
                    {
                        Point p = transform.GetLocation(new RelativeRectangle(x, y, 0, 0));
                        g.DrawRectangle(System.Drawing.Pens.Red, new Rectangle(p, new Size(2, 2)));
                        p.Offset(5, 5);
                        // The invariant culture keeps a dot as the decimal separator whatever the
                        // machine's locale, so 0.5 always shows as 0.5.
                        string xy = string.Format(
                            CultureInfo.InvariantCulture.NumberFormat,
                            "({0:F1};{1:F1})", x, y);
                        g.DrawString(xy, font, System.Drawing.Brushes.GreenYellow, p);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the top and bottom colors of a vertical gradient: green when in a batch, blue when
        /// under the mouse, and near-white otherwise. Being in the batch takes precedence over the
        /// mouse state.
        /// </summary>
        public static void GetGradientColors(out Color start, out Color end, bool isInBatch, bool isMouseOver)
        {
            if (isInBatch)
            {
                start = Color.FromArgb(0xE1, 0xF9, 0xDB); 
                end = Color.FromArgb(0xCB, 0xF9, 0xC0);
            }
            else
                if (isMouseOver)
                {
                    start = Color.FromArgb(0xDC, 0xEA, 0xFC);
                    end = Color.FromArgb(0xC1, 0xDC, 0xFC); 
                }
                else 
                {
                    start = Color.FromArgb(0xFA, 0xFB, 0xFD); 
                    end = Color.FromArgb(0xE9, 0xF3, 0xFD); 
                }
        }

        /// <summary>
        /// Fills a panel of the given size with a vertical gradient inside a rounded shape and
        /// draws a 4-pixel red curve along its outline. The mouse-over and normal colors match
        /// GetGradientColors, without the batch case.
        /// </summary>
        public static void PaintRoundedEdges(Size preview, Graphics graphics, bool isMouseOver)
        {
            Color gradientStart;
            Color gradientEnd;

            if (isMouseOver)
            {
                gradientStart = Color.FromArgb(0xDC, 0xEA, 0xFC);
                gradientEnd = Color.FromArgb(0xC1, 0xDC, 0xFC);
            }
            else
            {
                gradientStart = Color.FromArgb(0xFA, 0xFB, 0xFD);
                gradientEnd = Color.FromArgb(0xE9, 0xF3, 0xFD); 
            }
            // stride is the corner radius; diameter is the size of each corner circle.
            int stride = 20;
            int diameter = 2*stride;
            using (var backgroundBrush = new LinearGradientBrush(
                new Point(preview.Width/2, 0), new Point(preview.Width/2, preview.Height), gradientStart, gradientEnd))
            using (var backgroundPath = new GraphicsPath())
            using(var borderPath = new GraphicsPath(FillMode.Winding))
            {
                // The curve runs through points on each edge, stride in from the corners, and the
                // closing flag joins the last point back to the first.
                backgroundPath.AddCurve(new[]{
                    new Point(stride,0),
                    new Point(preview.Width-stride),
                    new Point(preview.Width,stride),
                    new Point(preview.Width,preview.Height-stride),
                    new Point(preview.Width - stride,preview.Height),
                    new Point(stride,preview.Height),
                    new Point(0, preview.Height -stride),
                    new Point(0, stride)
                }, 1);

                // A circle in each corner plus rectangles along the middle and edges make the
                // rounded fill shape; Winding fill mode makes overlapping parts fill as one area
                // rather than cancel out.
                borderPath.AddEllipse(0, 0, diameter, diameter);
                borderPath.AddEllipse(preview.Width - diameter-3, 0, diameter, diameter);
                borderPath.AddEllipse(preview.Width - diameter - 3, 
                    preview.Height - diameter - 3, diameter, diameter);
                borderPath.AddEllipse(0, preview.Height - diameter - 3, diameter, diameter);
                borderPath.AddRectangle(new Rectangle(stride, stride, 
                    preview.Width-diameter, preview.Height-diameter));
                borderPath.AddRectangle(new Rectangle(stride,1, preview.Width-diameter, stride));
                borderPath.AddRectangle(new Rectangle(stride, preview.Height-stride-2, preview.Width-diameter, stride));
                borderPath.AddRectangle(new Rectangle(0, stride, stride, preview.Height-diameter));
                borderPath.AddRectangle(new Rectangle(preview.Width-stride-2, stride,stride,preview.Height-diameter));

                // The fill uses a region built from the shape and the red pen draws the curve over
                // it; both are disposed at the end of their blocks.
                using (var borderPen = new Pen(Color.Red, 4))
                {
                    // These settings stay on the caller's Graphics after the method returns.
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    using (var region = new Region(borderPath))
                    {
                        graphics.FillRegion(backgroundBrush, region);
                        graphics.DrawPath(borderPen, backgroundPath);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new vertical gradient brush from the top center to the bottom center of size;
        /// the caller must dispose it.
        /// </summary>
        public static LinearGradientBrush GetGradientBrush(Size size, bool isInBatch, bool isMouseOver)
        {
            Color gradientStart, gradientEnd;
            GetGradientColors(out gradientStart, out gradientEnd, isInBatch, isMouseOver);
            var gradientBrush = new LinearGradientBrush(new Point(size.Width / 2, 0),
                                                        new Point(size.Width / 2, size.Height),
                                                        gradientStart, gradientEnd);
            return gradientBrush;
        }

        /// <summary>
        /// Returns a new light blue pen on each call; the caller must dispose it.
        /// </summary>
        public static Pen GetBorderPen()
        {
            return new Pen(Color.FromArgb(0xB8, 0xD6, 0xFB));
        }
    }
}
