/*
 * Image button positioned relative to a parent rectangle that is fetched through a callback on
 * every call, so the button follows the annotation as it moves or resizes. Offset picks a corner
 * or an indexed slot, and the button is drawn only while selected.
 */
#region

using System;
using System.Drawing;
using Annotate.WinForms.Controls;
using Func=Annotate.Core.Util.Func<System.Drawing.Rectangle>;

#endregion

namespace Annotate.WinForms.Drawing.ControlElements
{
    public class ImageButtonBoundToAnnotation : ImageButtonBase
    {
        private readonly Func parentRectangle;

        public Offset Offset { get; set; }

        /// <summary>
        /// Uses the image's own pixel size as the button size.
        /// </summary>
        public ImageButtonBoundToAnnotation(Image image, Func parentRectangle, AlphaValueGetter alphaValue, Color baseColor, InputMode? inputMode) : 
            this(image, parentRectangle, alphaValue, baseColor, image.Size, inputMode)
        {
        }

        private int padding = 5;

        public ImageButtonBoundToAnnotation(Image image, Func parentRectangle, AlphaValueGetter alphaValue, Color baseColor, Size size, InputMode? inputMode) : base(image, alphaValue, baseColor, inputMode)
        {
            this.parentRectangle = parentRectangle;
            Size = size;
        }

        protected Rectangle GetParentRectangle()
        {
            return parentRectangle(); 
        }

        protected override bool ShouldDraw(ViewState state, bool isSelected)
        {
            return isSelected;
        }

        /// <summary>
        /// For a parent at (100,50) sized 200x80 and a 16x16 button, UpperRight gives x=300-16=284
        /// and y=50-16-5=29, and LowerRight places it at (300,130). Indexed with HIndex 2 and
        /// VIndex 1 gives x=100+2+2*18=138 and y=50-18=32. Any other Offset value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override Rectangle GetTargetRectangle()
        {
            Rectangle parentRect = parentRectangle();
            switch (Offset)
            {
                case Offset.UpperRight:
                    int x = parentRect.Right - Size.Width;
                    int y = parentRect.Location.Y - Size.Height - padding;

                    return new Rectangle(new Point(x, y), Size);
                case Offset.UpperLeft:
                    int xu = parentRect.Left - Size.Width;
                    int yu = parentRect.Top - Size.Height;

                    return new Rectangle(new Point(xu, yu), Size);
                // Indexed lays buttons out in steps of size plus 2: HIndex moves right from the
                // parent's left edge, and VIndex moves up from its top.
                case Offset.Indexed:
                    int xi = parentRect.Left + 2 + HIndex*(Size.Width + 2);
                    int yi = parentRect.Top - VIndex*(Size.Height + 2);

                    return new Rectangle(new Point(xi, yi), Size);
                case Offset.LowerLeft:
                    int xl = parentRect.Left - Size.Width;
                    int yl = parentRect.Bottom + Size.Height;

                    return new Rectangle(new Point(xl, yl), Size);
                case Offset.LowerRight:
                    return new Rectangle(new Point(parentRect.Right, parentRect.Bottom), Size);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public int HIndex { get; set; }
        public int VIndex { get; set; }
    }
}
