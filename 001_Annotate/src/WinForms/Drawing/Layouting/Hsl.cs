/*
 * Converts colours between RGB bytes and HSL components held as doubles in the 0 to 1 range, with
 * hue scaled so a full turn is 1.0. Each direction works from the largest (v) and smallest (m)
 * channel and splits the hue circle into six sextants.
 */
using System;
using System.Drawing;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class Hsl
    {
        /// <summary>
        /// Example h=0.5, s=1, l=0.5: v=1, m=0, h becomes 3, sextant 3, fract 0, so vsf=0 and
        /// mid2=1, giving r=0, g=1, b=1, which is Color (0,255,255).
        /// </summary>
        public static Color HSL2RGB(double h, double sl, double l)
        {
            double v;
            double r, g, b;

            r = l;   // default to gray
            g = l;
            b = l;
            // v is the value of the brightest channel; for l up to 0.5 it grows with l times
            // saturation, above that it moves toward 1. With s=0 it equals l, so the result stays
            // gray.
            v = (l <= 0.5) ? (l * (1.0 + sl)) : (l + sl - l * sl);
            if (v > 0)
            {
                double m;
                double sv;
                int sextant;
                double fract, vsf, mid1, mid2;

                // m is the darkest channel; mid1 rises from m toward v and mid2 falls from v
                // toward m as fract goes from 0 to 1 inside a sextant.
                m = l + l - v;
                sv = (v - m) / v;
                h *= 6.0;
                sextant = (int)h;
                fract = h - sextant;
                vsf = v * sv * fract;
                mid1 = m + vsf;
                mid2 = v - vsf;

                // Only h in [0,1) gives a sextant of 0 to 5; any other value matches no case and
                // the gray default set above is kept.
                switch (sextant)
                {
                    case 0:
                        r = v;
                        g = mid1;
                        b = m;
                        break;
                    case 1:
                        r = mid2;
                        g = v;
                        b = m;
                        break;
                    case 2:
                        r = m;
                        g = v;
                        b = mid1;
                        break;
                    case 3:
                        r = m;
                        g = mid2;
                        b = v;
                        break;
                    case 4:
                        r = mid1;
                        g = m;
                        b = v;
                        break;
                    case 5:
                        r = v;
                        g = m;
                        b = mid2;
                        break;
                }
            }

            // Convert.ToByte rounds to the nearest integer and throws OverflowException for
            // results outside 0 to 255, so channels must stay within 0 to 1.
            byte rr = Convert.ToByte(r * 255.0f);
            byte gg = Convert.ToByte(g * 255.0f);
            byte bb = Convert.ToByte(b * 255.0f);

            return Color.FromArgb(rr, gg, bb);
        }

            /// <summary>
            /// Example (0,255,0): v=1, m=0, l=0.5, s=1, r2=1; green is the maximum and blue the
            /// minimum, so h=1+r2=2, then 2/6 gives h=1/3.
            /// </summary>
            public static void RGB2HSL(byte rr, byte gg, byte bb, out double h, out double s, out double l)
            {
                double r = (rr / 255.0);
                double g = (gg / 255.0);
                double b = (bb / 255.0);
                h = 0;
                s = 0;
                l = 0;
                double v;
                double m;
                double vm;
                double r2, g2, b2;

                v = Math.Max(r, g);
                v = Math.Max(v, b);
                m = Math.Min(r, g);
                m = Math.Min(m, b);

                l = (m + v) / 2.0f;
                // Black returns with h and s left at 0; a gray (v equal to m) returns just below
                // with h=0 and s=0, before any division by vm could occur.
                if (l <= 0.0)
                {
                    return;
                }
                vm = v - m;
                s = vm;
                if (s > 0.0)
                {
                    s /= (l <= 0.5) ? (v + m) : (2.0 - v - m);
                }
                else
                {
                    return;
                }
                r2 = (v - r) / vm;
                g2 = (v - g) / vm;
                b2 = (v - b) / vm;
                if (r == v)
                {
                    h = (g == m ? 5.0 + b2 : 1.0 - g2);
                }
                else if (g == v)
                {
                    h = (b == m ? 1.0 + r2 : 3.0 - b2);
                }
                else
                {
                    h = (r == m ? 3.0 + g2 : 5.0 - r2);
                }
                h /= 6.0;
            }
    }
}
