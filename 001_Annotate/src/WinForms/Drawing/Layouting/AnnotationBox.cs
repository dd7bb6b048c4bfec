/*
 * Represents the rectangle part of an annotation. It draws the annotation's area with a
 * translucent fill and a border, hosts a small color control with fill and border buttons, and
 * offers connection points for the line to the annotation's text. Fill and border properties drop
 * the cached brush or pen and ask the owner to repaint, and the next Draw rebuilds them lazily.
 * The picker buttons raise PickFillColor or PickBorderColor rather than choosing a color
 * themselves. The controller's generic text and line color calls map onto fill and border.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.Layouting;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class AnnotationBox : LayoutElement, IConnectable, IColorController, IInvalidate
    {
        /// <summary>
        /// Source of the box's geometry: the rectangle and connection points are read from it when
        /// drawing, not stored here.
        /// </summary>
        private readonly Annotation value;
        /// <summary>
        /// Owner repaint hook; every visual property change ends in a call to it.
        /// </summary>
        private readonly IInvalidate invalidate;
        private readonly IAnnotationCoordinateTransform transform;
        /// <summary>
        /// Created on first use by the Connector property; read it through that property, not this
        /// field.
        /// </summary>
        private IConnectable connector;

        Color fillColor = Color.Gray;

        Color borderColor = Color.Black;

        float borderWidth = 1.0f;
        private ColorControl colorPicker;
        private Brush fillBrush;
        private Pen borderPen;
        /// <summary>
        /// True until BorderColor or BorderWidth is assigned, and true again after the
        /// default-border button is pressed; it is passed to the drawing helper alongside the pen.
        /// </summary>
        private bool drawDefaultBorder = true;
        /// <summary>
        /// Off by default, so a new box reports a Transparent FillColor until a fill color is set.
        /// </summary>
        private bool fill;

        /// <summary>
        /// Built once through the virtual CreateConnector, so subclasses decide how connection
        /// points are spread over the shape.
        /// </summary>
        private IConnectable Connector
        {
            get
            {
                if (connector == null)
                {
                    connector = CreateConnector(value);
                }
                return connector;
            }
        }

        public bool DrawBorder { get; set; }
        public bool Fill
        {
            get
            {
                return fill;
            }
            set
            {
                // Dropping the brush makes the next draw rebuild it with or without the fill
                // color; this setter does not request a repaint itself.
                fill = value;
                ResetFillBrush();
            }
        }
        public Color FillColor
        {
            get
            {
                // While fill is off the getter reports Transparent, which also makes the lazily
                // built brush fully transparent.
                if (!Fill)
                {
                    return Color.Transparent;
                }
                return fillColor;
            }
            set
            {
                // Assigning any color while fill is off counts as a change and turns fill on, even
                // the current color. For example, the no-fill button assigns Transparent, which
                // sets fill to true but gives an alpha of 0.
                var neq = fillColor != value || !fill;
                if (neq)
                {
                    fillColor = value;
                    fill = true;
                    ResetFillBrush();
                    Invalidate();
                }
            }
        }
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                // Any assignment leaves default-border mode, even when the color is unchanged and
                // no repaint follows.
                drawDefaultBorder = false;
                var neq = borderColor != value;
                if (neq)
                {
                    borderColor = value;
                    ResetBorderPen();
                    Invalidate();
                }
            }
        }
        public float BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                // As with BorderColor, any assignment ends default-border mode.
                drawDefaultBorder = false;
                var neq = borderWidth != value;
                if (neq)
                {
                    borderWidth = value;
                    ResetBorderPen();
                    Invalidate();
                }
            }
        }


        private Pen BorderPen
        {
            get
            {
                if (borderPen == null)
                {
                    // Rebuilt after ResetBorderPen with the current color and width.
                    borderPen = new Pen(borderColor, borderWidth);
                }
                return borderPen;
            }
        }

        private Brush FillBrush
        {
            get
            {
                if (fillBrush == null)
                {
                    // Alpha is capped at 66 of 255, so an opaque color becomes about 26% opaque
                    // while fainter colors keep their own alpha. For example, opaque red gives
                    // alpha 66 and Transparent stays at 0.
                    var translucentFill = Color.FromArgb(Math.Min(FillColor.A, (byte) 66), FillColor);
                    fillBrush = new SolidBrush(translucentFill);
                }
                return fillBrush;
            }
        }

        public override bool ControlsEnabled
        {
            get { return base.ControlsEnabled; }
            set
            {
                base.ControlsEnabled = value;
                // Keeps the color control's enabled state in step with this element.
                colorPicker.Enabled = value;
            }
        }

        public event EventHandler PickFillColor;
        public event EventHandler PickBorderColor;

        public AnnotationBox(Annotation value, IInvalidate invalidate, IAnnotationCoordinateTransform transform)
        {
            this.value = value;
            this.invalidate = invalidate;
            this.transform = transform;

            DrawBorder = true;

            CreateColorPicker();
        }

        private void CreateColorPicker()
        {
            // The control's rectangle provider reads the annotation's current rectangle on every
            // call, so the 18×18 buttons follow the box when it moves or the transform changes.
            colorPicker = new ColorControl(new Size(18, 18), () => GetRectangle(transform));
            // Fill buttons share VIndex 1 and border buttons VIndex 2; ButtonSpecification passes
            // these on to each created button.
            const int TopOffset = 1;

            var transparentFill = new ButtonSpecification(Properties.Resources.NoFill, TopOffset, SetTransparentFill);
            var pickFill = new ButtonSpecification(Properties.Resources.ColorPicker, TopOffset, OnShowFillColorPicker);
            const int BottomOffset = 2;

            var defaultBorder = new ButtonSpecification(Properties.Resources.B_slash_W, BottomOffset, SetDefaultBorder);
            var pickBorder = new ButtonSpecification(Properties.Resources.ColorPicker, BottomOffset, OnShowBorderColorPicker);

            colorPicker.AddCustomButton(defaultBorder);
            colorPicker.AddCustomButton(transparentFill);
            colorPicker.AddCustomButton(pickFill);
            colorPicker.AddCustomButton(pickBorder);
            colorPicker.Initialize(this, false, "Fill", "Border");

            // Registered so that LayoutElement.Dispose disposes the control together with this
            // box.
            RegisterDisposable(colorPicker);
        }

        private void SetDefaultBorder()
        {
            // Returns to default-border mode without touching the stored color or width, which
            // take effect again once a color or width is assigned.
            drawDefaultBorder = true;
            Invalidate();
        }

        private void SetTransparentFill()
        {
            FillColor = Color.Transparent;
        }

        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
            Rectangle rectangle = GetRectangle(transform);
            // A zero width, reachable through DecreaseWidth, hides the border even when DrawBorder
            // is true.
            bool drawBorder = DrawBorder && BorderPen.Width > 0;

            DrawingUtil.DrawAnnotationBoxRectangle(g,
                                               rectangle,
                                               FillBrush,
                                               BorderPen,
                                               drawBorder,
                                               drawDefaultBorder);
            // The color control appears only when the render options ask for controls and this
            // element has them enabled; with DrawControls off only the rectangle is drawn.
            if (options.DrawControls && ControlsEnabled)
            {
                colorPicker.Draw(g);
            }
        }

        private void ResetFillBrush()
        {
            if (fillBrush != null)
            {
                // The field is non-null here, so the getter returns the cached brush. Clearing the
                // field afterwards lets the next draw rebuild it.
                FillBrush.Dispose();
                fillBrush = null;
            }
        }

        private void ResetBorderPen()
        {
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
        }

        public override HT HighlightTest(Point mouseLocation)
        {
            HT res = base.HighlightTest(mouseLocation);
            bool cont = res.Continue;
            bool redraw = res.Redraw;

            // The base result is combined with the color control's result: a repaint is needed if
            // either asks for one, and processing continues only if both allow it. The control is
            // consulted only while enabled.
            if (ControlsEnabled)
            {
                redraw |= colorPicker.HighlightTest(mouseLocation).Redraw;
                cont &= colorPicker.HighlightTest(mouseLocation).Continue;
            }
            return new HT(cont, redraw);
        }

        protected virtual IConnectable CreateConnector(Annotation value)
        {
            // Spreads connection points over the annotation rectangle with 20 divisions on each
            // axis, reading the rectangle through the annotation so it stays current.
            return new ConnectableRectangle(value.GetRectangle) {XDivisions = 20, YDivisions = 20};
        }

        private Rectangle GetRectangle(IAnnotationTransform transform)
        {
            var rect = value.GetRectangle(transform);
            return rect;
        }


        public List<Point> GetConnectionPoints(IAnnotationCoordinateTransform transform)
        {
            return Connector.GetConnectionPoints(transform);
        }

        public override Annotation CreateAnnotation(IAnnotationCoordinateTransform t, Size targetSize)
        {
            // Hands the conversion of the stored annotation for the target size to
            // RelativeRectangle.PerformTransform.
            var a = RelativeRectangle.PerformTransform(t, targetSize, value);
            return a;
        }

        public void Invalidate()
        {
            invalidate.Invalidate();
        }

        /// <summary>
        /// The controller's text-color request opens the fill picker here, and the line-color calls
        /// below act on the border.
        /// </summary>
        public void ShowTextColorPicker()
        {
            OnShowFillColorPicker();
        }

        public void ShowLineColorPicker()
        {
            OnShowBorderColorPicker();
        }

        public void SetTextColor(Color c)
        {
            FillColor = c;
        }

        public void SetLineColor(Color c)
        {
            BorderColor = c;
        }

        public void IncreaseFontSize()
        {
        }

        public void DecreaseFontSize()
        {
        }

        public void DecreaseWidth()
        {
            // Steps the border width down by 0.5 and clamps it at 0, so 0.5 goes to 0 and 0 stays
            // 0. The explicit Invalidate still repaints when clamping left the value unchanged and
            // the setter skipped its own.
            BorderWidth = Math.Max(0, BorderWidth - 0.5f);
            invalidate.Invalidate();
        }

        public void IncreaseWidth()
        {
            // No upper bound is applied to the width.
            BorderWidth += 0.5f;
            invalidate.Invalidate();
        }

        public override void Dispose()
        {
            // Base disposal releases the registered color control; the pen and brush are released
            // here and their fields cleared.
            base.Dispose();
            ResetBorderPen();
            ResetFillBrush();
        }

        private void OnShowFillColorPicker()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var a = PickFillColor;
            if (a != null) a(this, EventArgs.Empty);
        }

        private void OnShowBorderColorPicker()
        {
            var a = PickBorderColor;
            if (a != null) a(this, EventArgs.Empty);
        }
    }
}
