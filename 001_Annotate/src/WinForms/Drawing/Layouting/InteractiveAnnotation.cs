/*
 * Pairs an annotation box with its text element and draws a connector line between them,
 * recomputing the line from both parts' connection points on each draw. Color and width changes
 * reported by the text drive the line's pen, which is cached and dropped whenever either changes.
 * Pick requests from the box and text are re-raised with this object as sender. Highlight tests,
 * control enabling, disposal and annotation updates go to both parts, while margin and
 * default-location queries go to the text alone.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Export.Rendering.Layout.Interactive;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;

namespace Annotate.WinForms.Drawing.Layouting
{
    /// <summary>
    /// Collects a text and a box, to deliver a comment for a screenshot
    /// </summary>
    public class InteractiveAnnotation : LayoutElement, IHaveMarginRequirements, ITextBase, IDefaultLocation
    {
        AnnotationBox box;
        AnnotationText text;
        Pen linePen;
        /// <summary>
        /// Starts at 0 until the text reports a width change.
        /// </summary>
        float lineWidth;

        public float LineWidth
        {
            get { return lineWidth; }
            set
            {
                var neq = lineWidth != value;
                if (neq)
                {
                    lineWidth = value;
                    // Disposing and clearing the pen makes the LinePen getter rebuild it with the
                    // new width on the next draw.
                    if (linePen != null)
                    {
                        linePen.Dispose();
                        linePen = null;
                    }
                }
            }
        }

        Color lineColor = Color.WhiteSmoke;

        public Color LineColor
        {
            get { return lineColor; }
            set
            {
                var neq = lineColor != value;
                if (neq)
                {
                    lineColor = value;
                    if (linePen != null)
                    {
                        linePen.Dispose();
                        linePen = null;
                    }
                    // The text's border follows the line color, so the text frame and the
                    // connector match.
                    text.BorderColor = value;
                }
            }
        }

        public double FontScale
        {
            get { return text.FontScale; }
            set { text.FontScale = value; }
        }

        public AnnotationBox Box
        {
            get { return box; }
        }

        public AnnotationText Text
        {
            get { return text; }
        }

        public override bool ControlsEnabled
        {
            get { return base.ControlsEnabled; }
            set
            {
                base.ControlsEnabled = value;
                // Enabling or disabling controls applies to both parts as well as to this element.
                box.ControlsEnabled = value;
                text.ControlsEnabled = value;
            }
        }

        public override IEnumerable<LayoutElement> Elements
        {
            get
            {
                // Yields the box first, then the text; callers walking Elements see them in that
                // order.
                yield return box;
                yield return text;
            }
        }

        public InteractiveAnnotation(AnnotationBox box, AnnotationText text)
        {
            this.box = box;
            this.text = text;
            // The text's line color and width events are what set LineColor and LineWidth, and the
            // pick events of both parts are forwarded through this object.
            this.text.PickLineColor += text_PickLineColor;
            this.text.PickTextColor += text_PickTextColor;
            this.text.LineColorChanged += text_LineColorChanged;
            this.text.LineWidthChanged += text_LineWidthChanged;
            this.box.PickBorderColor += box_PickBorderColor;
            this.box.PickFillColor += box_PickFillColor;
        }

        private void box_PickFillColor(object sender, System.EventArgs e)
        {
            var a = PickFillColor;
            // Re-raised with this annotation as sender, passing on the box's event arguments
            // unchanged.
            if (a != null) a(this, e);
        }

        private void box_PickBorderColor(object sender, System.EventArgs e)
        {
            var a = PickBorderColor;
            if (a != null) a(this, e);
        }

        void text_PickLineColor(object sender, System.EventArgs e)
        {
            OnPickLineColor();
        }

        void text_PickTextColor(object sender, System.EventArgs e)
        {
            OnPickTextColor();
        }

        void text_LineWidthChanged(object sender, TEventArgs<float> e)
        {
            LineWidth = e.Value;
        }

        void text_LineColorChanged(object sender, TEventArgs<Color> e)
        {
            LineColor = e.Value;
        }

        private Pen LinePen
        {
            get
            {
                if (linePen == null)
                {
                    // Built lazily through the virtual CreateLinePen so subclasses such as
                    // ArrowAnnotation can change the pen style; the LineWidth and LineColor
                    // setters reset it.
                    linePen = CreateLinePen(LineColor, LineWidth);
                }
                return linePen;
            }
        }

        protected virtual Pen CreateLinePen(Color color, float w)
        {
            return new Pen(color, w);
        }

        public event System.EventHandler PickLineColor;
        public event System.EventHandler PickTextColor;
        public event System.EventHandler PickFillColor;
        public event System.EventHandler PickBorderColor;


        public override HT HighlightTest(Point mouseLocation)
        {
            HT res = base.HighlightTest(mouseLocation);
            bool redraw = res.Redraw;
            bool cont = res.Continue;

            // Both parts are tested whatever the earlier results were. A repaint is needed if any
            // test asks for one, and processing continues only if all of them allow it.
            HT bres = box.HighlightTest(mouseLocation);
            redraw |= bres.Redraw;
            cont &= bres.Continue;

            HT tres = text.HighlightTest(mouseLocation);
            redraw |= tres.Redraw;
            cont &= tres.Continue;

            return new HT(cont, redraw);
        }

        private void OnPickTextColor()
        {
            var a = PickTextColor;
            if (a != null) a(this, System.EventArgs.Empty);
        }

        private void OnPickLineColor()
        {
            var a = PickLineColor;
            if (a != null) a(this, System.EventArgs.Empty);
        }

        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
            // The line is drawn first, so the box and text are painted over its ends.
            DrawTheLine(g, transform);
            box.Draw(g, transform, options);
            text.Draw(g, transform, options);
            
        }

        private void DrawTheLine(Graphics g, IAnnotationCoordinateTransform transform)
        {
            List<Point> boxPoints = box.GetConnectionPoints(transform);
            List<Point> textPoints = text.GetConnectionPoints(transform);

            // If either part offers no connection points, no line is drawn.
            if (boxPoints.Count > 0 && textPoints.Count > 0)
            {
                // The line comes from both point lists and is recomputed on every draw, so it
                // follows both parts as they move.
                Line line = Line.GetShortestLine(boxPoints, textPoints);
                DrawLine(g, line);
            }
        }

        private void DrawLine(Graphics g, Line line)
        {
            DrawingUtil.RenderConnectorLine(g, line, LinePen);
        }


        public void AlignDefaultLocation(IAnnotationCoordinateTransform transform)
        {
            // Only the text is realigned; the box is not touched.
            text.AlignDefaultLocation(transform);
        }

        public override void Dispose()
        {
            base.Dispose();
            text.Dispose();
            box.Dispose();
        }

        public override Annotation CreateAnnotation(IAnnotationCoordinateTransform t, Size targetSize)
        {
            // The box's annotation supplies the result's geometry, and the text element's
            // annotation supplies only its text, which is copied onto it.
            var box = this.box.CreateAnnotation(t, targetSize);
            var text = this.text.CreateAnnotation(t, targetSize);
            box.Text = text.Text;
            return box;
        }


        public override void Update(Annotation annotation)
        {
            // Both parts receive the same annotation.
            text.Update(annotation);
            box.Update(annotation);
        }

        public bool ContainsAnnotation(Annotation annotation)
        {
            // Matches by ID against the text's annotation; if the text has no annotation, nothing
            // matches.
            return text.Annotation != null && text.Annotation.ID == annotation.ID;
        }

        public bool GetIsInMargin(IAnnotationCoordinateTransform transform)
        {
            // Margin queries are answered by the text alone; the box is not consulted.
            return text.GetIsInMargin(transform);
        }

        public double GetRequiredTopMargin(IAnnotationCoordinateTransform transform)
        {
            return text.GetRequiredTopMargin(transform);
        }

        public double GetRequiredBottomMargin(IAnnotationCoordinateTransform transform)
        {
            return text.GetRequiredBottomMargin(transform);
        }

        public double GetRequiredRightMargin(IAnnotationCoordinateTransform transform)
        {
            return text.GetRequiredRightMargin(transform);
        }

        public double GetRequiredLeftMargin(IAnnotationCoordinateTransform transform)
        {
            return text.GetRequiredLeftMargin(transform);
        }
    }
}
