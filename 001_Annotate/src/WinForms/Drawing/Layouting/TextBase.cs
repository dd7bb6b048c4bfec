/*
 * Text layout element placed by a RelativeRectangle, with its font scaled to fit that rectangle.
 * The text is first measured in the base font inside a 1000-pixel-wide frame that has the output's
 * aspect ratio. The ratio of the coordinate rectangle's diagonal to that measurement, times
 * FontScale, sets the em size. Measuring again with the scaled font, wrapped at the line width,
 * and widening by 17.7% gives the rendered rectangle, which drawing, connection points and margin
 * requirements all build on. Measurement outside drawing uses one static Graphics over a 1x1
 * bitmap shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Export.Rendering;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class TextBase : LayoutElement, IDisposable, IHaveMarginRequirements, IConnectable, ITextBase
    {
        /// <summary>
        /// Defaults to true, but the two-argument constructor turns it off.
        /// </summary>
        private bool drawBorder = true;
        private const float defaultBorderWidth = 1.5f;
        private string text;
        private string textToMeasure;
        private double relativeLineWidth;
        private Font baseFont;
        private RelativeRectangle coordinate;
        private IConnectable connector;
        private MarginRequirements marginRequirements;
        /// <summary>
        /// Shared by all instances as the surface behind the lazily created Graphics used for
        /// measuring when no drawing Graphics is at hand.
        /// </summary>
        private static readonly Bitmap bmp = new Bitmap(1, 1);
        private static Graphics gg;
        /// <summary>
        /// Multiplier on the fitted em size, stepped by 0.1 with a floor of 0.3.
        /// </summary>
        private double scale = 1d;
        /// <summary>
        /// True widens the measured box on both sides, false only to the right; see
        /// GetRenderedRectangle.
        /// </summary>
        private bool inflateBugFix = true;
        private bool enableConnectionLines = true;
        private Color borderColor = Color.WhiteSmoke;
        /// <summary>
        /// Built on first use and dropped whenever BorderColor or BorderWidth actually changes, so
        /// it is rebuilt with current values.
        /// </summary>
        private Pen borderPen;
        private float borderWidth = defaultBorderWidth;
        public bool EnableConnectionLines
        {
            get { return enableConnectionLines; }
            set { enableConnectionLines = value; }
        }

        public double FontScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public bool InflateBugFix
        {
            get { return inflateBugFix; }
            set { inflateBugFix = value; }
        }

        public bool IsMultiline { get; set; }

        public bool DrawBorder
        {
            get { return drawBorder; }
            set { drawBorder = value; }
        }

        public RelativeRectangle Coordinate
        {
            get { return coordinate; }
            // Only the first assignment stores the instance; later ones copy values into it via
            // Update, so anything holding the object sees the change.
            set
            {
                if (coordinate == null)
                {
                    coordinate = value;
                }
                else
                {
                    coordinate.Update(value);
                }
            }
        }

        public double RelativeLineWidth
        {
            get { return relativeLineWidth; }
            // Also writes Coordinate's width, so Coordinate must already exist, as the constructor
            // ensures.
            set
            {
                relativeLineWidth = value;
                Coordinate.RelativeWidth = value;
            }
        }

        /// <summary>
        /// A line width of 1 means the full relative width; borders are off for this form.
        /// </summary>
        public TextBase(string text, Font baseFont)
            : this(text, 1d, baseFont)
        {
            DrawBorder = false;
        }


        public TextBase(string text, double relativeLineWidth, Font baseFont)
        {
            // Coordinate is set before RelativeLineWidth, which writes into it, and SetText runs
            // before anything can measure.
            Coordinate = new RelativeRectangle();
            SetText(text);
            this.baseFont = baseFont;
            IsMultiline = true;
            RelativeLineWidth = relativeLineWidth;
            // Built on the GetRenderedRectangle delegate, so connection points follow the current
            // text, font and position.
            connector = new ConnectableRectangle(GetRenderedRectangle){XDivisions = 2, YDivisions = 2};
            // Margin checks likewise evaluate the live rendered rectangle, in relative units.
            marginRequirements = new MarginRequirements(GetRenderedRectangleRelative);
            TextColor = Color.WhiteSmoke;
        }

        public void SetText(string text)
        {
            this.text = text;
            // Blank or whitespace-only text is measured as "M", so the box keeps a nonzero size
            // and the diagonal ratio in GetScaledFont stays finite.
            textToMeasure = this.text.Trim() == "" ? "M" : this.text;
        }

        public IRelativeRectangle GetRenderedRectangleRelative(IAnnotationCoordinateTransform transform)
        {
            Rectangle rect = GetRenderedRectangle(transform);
            return RelativeRectangle.FromRectangle(rect, transform);
        }

        protected void IncrementFontSize()
        {
            scale += 0.1;
        }

        protected void DecrementFontSize()
        {
            const double minimumSize = 0.3;
            // For example 0.35 becomes 0.3 and stays there; this method never takes scale below
            // 0.3.
            double decrementSize = scale - 0.1;
            scale = Math.Max(minimumSize, decrementSize);
        }

        private int GetLineWidth(IAnnotationTransform transform)
        {
            // Pixel width of the relative line width under this transform; MeasureString wraps
            // text at this width.
            return transform.GetSize(new RelativeRectangle {RelativeWidth = RelativeLineWidth}).Width;
        }

        private Size MeasureTextInBaseFont(Graphics g, IAnnotationTransform transform)
        {
            int lineWidth = GetLineWidth(transform);
            return Size.Round(g.MeasureString(textToMeasure, baseFont, lineWidth, StringFormat.GenericTypographic));
        }


        public RelativeRectangle GetRelativeTextSizeInBaseFont(Graphics g, IAnnotationTransform transform)
        {
            // Measures in a fixed 1000-wide frame with the output's aspect ratio, so the result
            // does not depend on output resolution; a 1600x900 output gives a 1000x562 frame.
            RelativeRectangle unit = new RelativeRectangle(0, 0, 1, 1);
            Size outputSize = transform.GetSize(unit);
            double ratio = (double) outputSize.Width/outputSize.Height;

            AnnotationTransform at = new AnnotationTransform(new Size(1000, (int) (1000 / ratio)));

            Size rawSize = MeasureTextInBaseFont(g, at);
            double width = at.ToRelativeWidth(rawSize.Width);
            double height = at.ToRelativeHeight(rawSize.Height);
            return new RelativeRectangle(0, 0, width, height);
        }

        

        public Size GetTextSizeInBaseFont(Graphics g, IAnnotationTransform transform)
        {
            RelativeRectangle unit = new RelativeRectangle(0, 0, 1, 1);
            Size outputSize = transform.GetSize(unit);
            double ratio = (double)outputSize.Width / outputSize.Height;

            AnnotationTransform at = new AnnotationTransform(new Size(1000, (int)(1000 / ratio)));

            // Raw pixels in the same 1000-wide frame; GetScaledFont compares the coordinate
            // rectangle against this size.
            Size rawSize = MeasureTextInBaseFont(g, at);
            return rawSize;
        }



        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
            Rectangle coordinateRectangle = GetCoordinateRectangle(transform);
            using (Font scaledFont = GetScaledFont(g, coordinateRectangle, transform))
            {
                // The multiline branch draws with TextColor and an optional border; the other
                // branch uses a fixed render brush, ignores TextColor and draws no border.
                if (IsMultiline)
                {
                    RectangleF rr = GetRenderedRectangle(transform, g, coordinateRectangle, scaledFont);
                    using (Brush textBrush = GetTextBrush())
                    {
                        g.DrawString(Text, scaledFont, textBrush, rr);
                    }
                    if (DrawBorder)
                    {
                        DrawingUtil.RenderCaptionRectangle(g, rr, BorderPen);
                    }
                }
                else
                {
                    RectangleF rr = GetRenderedRectangle(transform, g, coordinateRectangle, scaledFont);
                    g.DrawString(Text, scaledFont, DrawingUtil.Brushes.RenderTextBrush, rr); 
                }
            }
        }

        private Brush GetTextBrush()
        {
            return new SolidBrush(TextColor);
        }

        private Pen BorderPen
        {
            get
            {
                if (borderPen == null)
                {
                    borderPen = new Pen(borderColor, borderWidth);
                }
                return borderPen;
            }
        }

        /// <summary>
        /// Created once from the static bitmap on first access and shared by every instance.
        /// </summary>
        private static Graphics Graphics
        {
            get
            {
                if (gg == null)
                {
                    gg = Graphics.FromImage(bmp);
                }
                return gg;
            }
        }


        protected string Text
        {
            get { return text; }
        }

        public float BorderWidth
        {
            get { return borderWidth; }
            // Drops the cached pen only on an actual change; the next BorderPen access rebuilds
            // it.
            set
            {
                if (borderWidth != value)
                {
                    borderWidth = value;
                    if (borderPen != null)
                    {
                        borderPen.Dispose();
                        borderPen = null;
                    }
                }
            }
        }

        public Color TextColor { get; set; }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    if (borderPen != null)
                    {
                        borderPen.Dispose();
                        borderPen = null;
                    }
                }
            }
        }


        public Rectangle GetRenderedRectangle(IAnnotationTransform transform)
        {
            Rectangle coordinateRectangle = GetCoordinateRectangle(transform);
            // Measures on the shared static Graphics rather than a drawing surface, then rounds
            // outward with Ceiling to whole pixels.
            using (Font scaledFont = GetScaledFont(Graphics, coordinateRectangle, transform))
            {
                return Rectangle.Ceiling(GetRenderedRectangle(transform, Graphics, coordinateRectangle, scaledFont));
            }
        }

        public RectangleF GetRenderedRectangle(IAnnotationTransform transform, Graphics g, Rectangle coordinateRectangle, Font font)
        {
            // Positioned at the coordinate rectangle's top-left, and sized by measuring the text
            // in the given font, wrapped at the line width.
            int lineWidth = GetLineWidth(transform);
            Point location = coordinateRectangle.Location;
            SizeF size = g.MeasureString(textToMeasure, font, lineWidth, StringFormat.GenericTypographic);
            RectangleF rr = new RectangleF(location, size);

            // Inflate adds 17.7% of the width on each side, so width 100 at X 50 becomes X 32.3
            // with width 135.4; the other branch keeps X and makes the width 117.7.
            if (InflateBugFix)
            {
                rr.Inflate((float)(rr.Width * 0.177), 0);
            }
            else
            {
                rr.Width = rr.Width * 1.177f;
            }
           
            return rr;
        }

        private Font GetScaledFont(Graphics g, Rectangle rectangle, IAnnotationTransform transform)
        {
            // Em size = base size × coordinate diagonal / base-font text diagonal × scale; base
            // 12, diagonals 500 and 250, and scale 1 give 24.
            Size textSizeInBaseFont = GetTextSizeInBaseFont(g, transform);

            double ratio = Geometry.GetRatio(rectangle.Size, textSizeInBaseFont);

            double emSize = baseFont.Size * ratio * scale;
            // The guards run in order, so a zero ratio first becomes 0.2 and then ends at the base
            // size; NaN gives 10 and Infinity gives the base size.
            if (emSize < 0.1)
            {
                emSize = 0.2;
            }
            if (double.IsNaN(emSize))
            {
                emSize = 10;
            }
            if (double.IsInfinity(emSize))
            {
                emSize = baseFont.Size;
            }
            if (ratio == 0)
            {
                emSize = baseFont.Size;
            }
            // Callers own the returned Font and dispose it with using.
            Font scaledFont = new Font(baseFont.FontFamily, (float)emSize, baseFont.Unit);
            return scaledFont;
        }


        public List<Point> GetConnectionPoints(IAnnotationCoordinateTransform transform)
        {
            // Disabled connection lines yield an empty list rather than null.
            if (enableConnectionLines)
            {
                return connector.GetConnectionPoints(transform);
            }
            return new List<Point>();
        }

        private Rectangle GetCoordinateRectangle(IAnnotationTransform transform)
        {
            Rectangle coordinateRectangle = coordinate.GetRectangle(transform);
            return coordinateRectangle;
        }

        public bool GetIsInMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetIsInMargin(transform);
        }

        /// <summary>
        /// Virtual so a subclass can add room on top; the other margins cannot be overridden.
        /// </summary>
        public virtual double GetRequiredTopMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredTopMargin(transform);
        }


        public double GetRequiredBottomMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredBottomMargin(transform);
        }

        public double GetRequiredRightMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredRightMargin(transform);
        }

        public double GetRequiredLeftMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredLeftMargin(transform);
        }

        public override void Dispose()
        {
            // Base cleanup runs first, then the cached border pen is disposed and nulled so a
            // later BorderPen access would rebuild it.
            base.Dispose();
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
        }
    }
}
