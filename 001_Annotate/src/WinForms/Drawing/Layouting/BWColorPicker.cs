/*
 * Supplies the default contrast picker, which picks near-black or WhiteSmoke depending on how dark
 * the covered image region is.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class ColorPicker
    {
        public static ColorPickerBase GetColorPicker(Func<Bitmap> image)
        {
            // Every caller of the factory gets a BWColorPicker.
            return new BWColorPicker(image);
        }
    }

    public class BWColorPicker : ColorPickerBase
    {
        public BWColorPicker(Func<Bitmap> image) : base(image)
        {
        }

        public override Color GetContrastColor(IRelativeRectangle coordinate)
        {
            if (IsOutOfBounds(coordinate))
            {
                return Color.WhiteSmoke;
            }

            double deviation;
            double contrast = GetAvgLightness(coordinate, out deviation);
            const double T = 0.5;
            // Because GetLightness here returns darkness, values below 0.5 mean a mostly light
            // region and get near-black (5,5,5); values of 0.5 and above get WhiteSmoke.
            if (contrast < T)
            {
                return Color.FromArgb(5, 5, 5);
            }
            else
            {
                return Color.WhiteSmoke;
            }
        }

        /// <summary>
        /// Gets the blackness/darkness of a given RGB color.
        /// </summary>
        protected override double GetLightness(byte R, byte G, byte B)
        {
            // BT.601 luma weights give a brightness from 0 to 1, which is subtracted from 1: white
            // scores 0, black scores 1, and pure green about 0.41.
            double blackness = 1 - ((0.299 * R + 0.587 * G + 0.114 * B)/255); 
            return blackness;
        }
    }
}
