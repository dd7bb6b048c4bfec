/*
 * Interactive caption for one Annotation. A RectangleDragger over the live rendered rectangle
 * moves it, reporting to moving and moved callbacks and to the parent for repainting, while a
 * ColorControl offers text and line color buttons that raise the picking events. It starts at a
 * position computed from DefaultLocation and keeps re-aligning there until the user first drags
 * it. Border width, line color and font size changes redraw the parent or raise change events.
 */
using System;
using System.Drawing;
using System.Linq;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.ControlElements;
using Annotate.WinForms.Drawing.Layouting;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements
{
    public class AnnotationText : TextBase, IOffset, IDefaultLocation, IColorController, IInvalidate
    {
        private IInvalidate parent;
        /// <summary>
        /// Time of the last moving callback; MinValue lets the first one through.
        /// </summary>
        private DateTime lastRedraw = DateTime.MinValue;
        private IAnnotationCoordinateTransform transform;
        /// <summary>
        /// Cleared by OffsetBySize; while it is true, AlignDefaultLocation repositions the caption.
        /// </summary>
        private bool isOnDefaultLocation = true;
        private readonly Action<AnnotationText> movingHandler;
        private readonly Action<AnnotationText> movedHandler;
        private readonly Edge location;
        private double yCoordinate;
        private double relativePadding;
        private int x;
        private Dragger dragger;
        /// <summary>
        /// Button size for the ColorControl, also the control height added to the top margin.
        /// </summary>
        private Size size = new Size(18, 18);
        private RenderOptions options;
        private readonly Annotation annotation;
        private ColorControl colorControl;

        public Annotation Annotation
        {
            get { return annotation; }
        }

        public override bool ControlsEnabled
        {
            get { return base.ControlsEnabled; }
            // Keeps the color control's Enabled in step with the element's controls.
            set
            {
                base.ControlsEnabled = value;
                colorControl.Enabled = value;
            }
        }

        public event EventHandler PickLineColor;
        public event EventHandler<TEventArgs<Color>> LineColorChanged;
        public event EventHandler<TEventArgs<float>> LineWidthChanged;
        public event EventHandler PickTextColor;

        /// <summary>
        /// The base uses the default location's MaxLineWidth as the relative line width. All fields
        /// are set before CreateControls because the dragger and color control receive transform
        /// and this at construction.
        /// </summary>
        public AnnotationText(string text, IInvalidate parent, IAnnotationCoordinateTransform transform, Font font,
            Action<AnnotationText> movingHandler, Action<AnnotationText> movedHandler, RenderOptions options, DefaultLocation defaultLocation, Annotation annotation) : base(text, defaultLocation.MaxLineWidth, font)
        {
            this.transform = transform;
            this.options = options;
            this.annotation = annotation;
            x = defaultLocation.X;
            relativePadding = defaultLocation.RelativePadding;
            yCoordinate = defaultLocation.YCoordinate;
            this.location = defaultLocation.Location;
            this.movedHandler = movedHandler;
            this.movingHandler = movingHandler;
            this.parent = parent;
            CreateControls();
        }

        public override void Update(Annotation annotation)
        {
            base.Update(annotation);
            // Text is replaced only when the incoming annotation has the same ID.
            if(annotation.ID == this.annotation.ID)
            {
                SetText(annotation.Text);
            }
        }

        private void CreateControls()
        {
            CreateDragger();
            colorControl = CreateColorControl();
        }

        private void CreateDragger()
        {
            // The lambda re-measures on each call, so the dragger follows text and font changes;
            // the dragger is registered to be disposed with this element.
            dragger = new RectangleDragger(() => GetRenderedRectangle(transform), this, transform, InputMode.ROTATION);
            dragger.Invalidated += dragger_Invalidated;
            dragger.Moving += dragger_Moving;
            dragger.Moved += dragger_Moved;
            RegisterDisposable(dragger);
        }

        private ColorControl CreateColorControl()
        {
            ColorControl c = new ColorControl(size, () => GetRenderedRectangle(transform));
            
            // Button 1 opens text color picking and button 2 line color picking; both use the same
            // image.
            c.AddCustomButton(new ButtonSpecification(Resources.ColorPicker, 1, OnPickTextColor));
            c.AddCustomButton(new ButtonSpecification(Resources.ColorPicker, 2, OnPickLineColor));
           
            
            c.Initialize(this, true, "Text", "Line");
            RegisterDisposable(c);
            return c;
        }

        private void OnLineColorChanged(Color c)
        {
            var handler = LineColorChanged;
            if (handler != null)
            {
                handler(this, new TEventArgs<Color>(c));
            }
        }

        private void OnLineWidthChanged(float lineWidth)
        {
            var handler = LineWidthChanged;
            if (handler != null)
            {
                handler(this, new TEventArgs<float>(lineWidth));
            }
        }

        private void OnPickTextColor()
        {
            var handler = PickTextColor;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void OnPickLineColor()
        {
            var handler = PickLineColor;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public override HT HighlightTest(Point mouseLocation)
        {
            // Redraw if either part asks; continue only if both allow. The color control is tested
            // only while controls are enabled.
            HT captionHt = base.HighlightTest(mouseLocation);
            bool redraw = captionHt.Redraw;
            bool cont = captionHt.Continue;

            if (ControlsEnabled)
            {
                HT colorHt = colorControl.HighlightTest(mouseLocation);
                redraw |= colorHt.Redraw;
                cont &= colorHt.Continue;
            }
            return new HT(cont, redraw);
        }

        private void dragger_Moving(object sender, EventArgs e)
        {
            if (movingHandler != null)
            {
                // Throttles moving callbacks to at most one per more than 10 ms; moves in between
                // are dropped.
                if (DateTime.Now.Subtract(lastRedraw).TotalMilliseconds > 10)
                {
                    movingHandler(this);
                    lastRedraw = DateTime.Now;
                }
            }
        }

        private void dragger_Moved(object sender, EventArgs e)
        {
            if (movedHandler != null)
            {
                movedHandler(this);
            }
        }

        private void dragger_Invalidated(object sender, EventArgs e)
        {
            parent.Invalidate();
        }

        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
            base.Draw(g, transform, options);
            // Controls are painted only when the render options ask for them and controls are
            // enabled.
            if (options.DrawControls)
            {
                if (ControlsEnabled)
                {
                    colorControl.Draw(g);
                }
            }
        }

        public override double GetRequiredTopMargin(IAnnotationCoordinateTransform transform)
        {
            double margin = base.GetRequiredTopMargin(transform);
            // Reads the options stored at construction, not the ones passed per call. Extra room
            // of twice the control height, converted to relative height, is added only when the
            // caption sits in the margin and already needs some.
            if (options.DrawControls)
            {
                if (GetIsInMargin(transform))
                {
                    if (margin > 0)
                    {
                        margin += 2*transform.ToRelativeHeight(size.Height);
                    }
                }
            }
            return margin;
        }

        public void OffsetBySize(Size diff)
        {
            // Shifts by a pixel difference converted through the transform, then sets location
            // bounds of -0.5 to 1.5; leaving the default position stops later auto-alignment.
            RelativeRectangle.Offset(diff, Coordinate, transform);
            Coordinate.SetLocationBounds(-0.5, 1.5);
            isOnDefaultLocation = false;
        }

        public override Annotation CreateAnnotation(IAnnotationCoordinateTransform t, Size targetSize)
        {
            // The new Annotation carries only the current text.
            Annotation annotation = new Annotation {Text = Text};
            return annotation;
        }

        public virtual void AlignDefaultLocation(IAnnotationCoordinateTransform transform)
        {
            if (isOnDefaultLocation)
            {
                IRelativeRectangle renderedRectangleRelative = GetRenderedRectangleRelative(transform);
                // X comes from the stored pixel x. Top puts the caption above by its own height
                // plus padding, so height 0.05 with padding 0.01 gives Y -0.06. Right and Bottom
                // use the stored Y plus padding, and any other edge leaves Y unchanged.
                Coordinate.RelativeX = transform.ToRelativeXCoordinate(x);
                switch (location)
                {
                    case Edge.Top:
                        Coordinate.RelativeY = -1*renderedRectangleRelative.RelativeHeight - relativePadding;
                        break;
                    case Edge.Right:
                    case Edge.Bottom:
                        Coordinate.RelativeY = yCoordinate + relativePadding;
                        break;
                }
            }
        }

        public void ShowTextColorPicker()
        {
            OnPickTextColor();
        }

        public void ShowLineColorPicker()
        {
            OnPickLineColor();
        }

        public void SetTextColor(Color c)
        {
            // Changes the color without invalidating or raising an event, unlike SetLineColor.
            TextColor = c;
        }

        public void SetLineColor(Color c)
        {
            BorderColor = c;
            OnLineColorChanged(c);
        }

        public void DecreaseWidth()
        {
            // Steps of 0.5 with a floor of 0.5, so 1.0 goes to 0.5 and 0.5 stays; the setter drops
            // the cached pen before the parent repaints.
            BorderWidth = Math.Max(0.5f, BorderWidth - 0.5f);
            parent.Invalidate();
            OnLineWidthChanged(BorderWidth);
        }

        public void IncreaseWidth()
        {
            BorderWidth += 0.5f;
            parent.Invalidate();
            OnLineWidthChanged(BorderWidth);
        }

        public void DecreaseFontSize()
        {
            // Font size moves through FontScale in 0.1 steps, with a floor of 0.3.
            DecrementFontSize();
            parent.Invalidate();
        }

        public void IncreaseFontSize()
        {
            IncrementFontSize();
            parent.Invalidate();
        }
        public void Invalidate()
        {
            parent.Invalidate();
        }
    }
}
