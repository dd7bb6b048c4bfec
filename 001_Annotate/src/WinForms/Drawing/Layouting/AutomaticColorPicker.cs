/*
 * Chooses a gray color that contrasts with the image region under an annotation, using the HSL
 * lightness of the pixels.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class AutomaticColorPicker : ColorPickerBase
    {
        public AutomaticColorPicker(Func<Bitmap> image) : base(image)
        {
        }

        public override Color GetContrastColor(IRelativeRectangle coordinate)
        {
            // Regions reaching outside the image get WhiteSmoke.
            if (IsOutOfBounds(coordinate))
            {
                return Color.WhiteSmoke;
            }

            double deviation;
            double contrast = GetAvgLightness(coordinate, out deviation);

            const double MAX_ERROR = 0.075;
            const double MAX_DEV = 0.3;
            // A region averaging within 0.075 of 0.5 with little spread would invert to a similar
            // mid gray, so WhiteSmoke is used instead.
            if (System.Math.Abs(contrast - 0.5) < MAX_ERROR && deviation < MAX_DEV)
            {
                return Color.WhiteSmoke;
            }


            double saturation = 0;
            double hue = 0;
            // Otherwise the average is inverted into a gray: an average of 0.8 gives lightness
            // 0.2, a dark gray. With saturation 0 the hue has no effect.
            double lightness = System.Math.Abs(1 - contrast);
            return Hsl.HSL2RGB(hue, saturation,  lightness);
        }

        /// <summary>
        /// Computes the lightness of the L-value of the Hsl color.
        /// </summary>
        protected override double GetLightness(byte R, byte G, byte B)
        {
            return Color.FromArgb(R, G, B).GetBrightness();
        }
    }
}
