/*
 * Image button whose clicks are caught by a mouse handler registered at construction and whose
 * image is stretched into a subclass-defined target rectangle. HandleClick raises Click when the
 * point falls inside that rectangle and stores the outcome in wasClickOnDown, which
 * CaptureEventStream then reads. The same rectangle serves as both draw region and hit-test
 * region.
 */
#region

using System;
using System.Drawing;
using Annotate.WinForms.Controls;

#endregion

namespace Annotate.WinForms.Drawing.ControlElements
{
    public abstract class ImageButtonBase : ControlElement
    {
        private Image image;
        private bool wasClickOnDown;
        public abstract Rectangle GetTargetRectangle();
        private bool visible = true;
        public Size Size { get; set; }

        public event EventHandler Click;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        protected ImageButtonBase(Image image, AlphaValueGetter alphaValue, Color baseColor, InputMode? inputMode) : base(alphaValue, baseColor)
        {
            Image = image;

            MouseInputHandler instanceHandler = new MouseInputHandler(HandleClick, null, CaptureEventStream);

            // With no input mode the handler joins InputProcessor's global handlers, otherwise the
            // processor for that mode; either way ControlElement records it for removal on
            // Dispose.
            if (!inputMode.HasValue)
            {
                InsertGlobalHandler(instanceHandler);
            }
            else
            {
                InsertMouseHandler(inputMode.Value, instanceHandler);
            }
        }

        /// <summary>
        /// Returns the inverse of whether the last HandleClick hit the button, or true while events
        /// are ignored.
        /// </summary>
        private bool CaptureEventStream(Rectangle draggedRectangle, Point mouseLocation)
        {
            if (!ReactToEvents) return true;
            return !wasClickOnDown;
        }

        /// <summary>
        /// Returns false after raising Click for a point inside the target rectangle, and true for
        /// any other point or while the button ignores events.
        /// </summary>
        public bool HandleClick(Point point)
        {
            if (!ReactToEvents) return true;
            if (GetTargetRectangle().Contains(point))
            {
                OnClick();
                wasClickOnDown = true;
                return false;
            }
            wasClickOnDown = false;
            return true;
        }

        protected virtual void OnClick()
        {
            EventHandler handler = Click;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected override bool ShouldDraw(ViewState state, bool isSelected)
        {
            return true;
        }

        /// <summary>
        /// Visible gates only painting, because the target rectangle still counts for hit tests and
        /// clicks; the full source image is scaled into the target rectangle.
        /// </summary>
        public override void DoDrawSelf(Graphics g)
        {
            if (visible)
            {
                Rectangle rect = new Rectangle(0, 0, Image.Width, Image.Height);
                Rectangle logicScreenRect = GetTargetRectangle();
                g.DrawImage(Image, logicScreenRect, rect, GraphicsUnit.Pixel);
            }
        }

        protected override Region GetDrawRegion()
        {
            Rectangle targetRectangle = GetTargetRectangle();
            return new Region(targetRectangle);
        }

        protected override Region GetHitTestRegion()
        {
            return GetDrawRegion();
        }
    }
}
