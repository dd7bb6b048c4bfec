/*
 * Reads EXIF metadata either from a file through FastPictureLoader or from an already loaded
 * Image. Also defines Fraction, a numerator/denominator pair for rational values. Fraction can
 * shrink unsigned inputs into int range, approximate itself as 1/n or n/1, format itself and
 * combine with + and *.
 */
using System.Drawing;
using Annotate.Core.Util;
using Annotate.WinForms.Util.JpegLoader;

namespace Annotate.WinForms.Exif
{
    public class ExifReader
    {
        public IExifInfo ReadExifFast(string filepath)
        {
            return FastPictureLoader.GetImageFast(filepath, img => new ExifInfoData(img));
        }

        public IExifInfo ReadExif(Image image)
        {
            return new ExifInfo(image);
        }
    }

    public class Fraction
    {
        private int num;
        /// <summary>
        /// Defaults to 1 so the single-argument constructor yields a whole number.
        /// </summary>
        private int den = 1;

        public Fraction(int num, int den)
        {
            this.num = num; this.den = den;
        }

        public Fraction(uint num, uint den)
        {
            // Halving both parts keeps the ratio roughly intact while bringing values into int
            // range: 3000000000/4000000000 becomes 1500000000/2000000000 after one pass.
            while (num > int.MaxValue)
            {
                num /= 2;
                den /= 2;
            }

            // Runs after the numerator loop, so a large denominator is reduced even when the
            // numerator already fits.
            while (den > int.MaxValue)
            {
                num /= 2;
                den /= 2;
            }

            this.num = System.Convert.ToInt32(num);
            this.den = System.Convert.ToInt32(den);
        }
        
        public Fraction(int num)
        {
            this.num = num;
        }

        public void Normalize()
        {
            // A zero numerator or denominator leaves the fraction unchanged.
            if (den == 0 || num == 0) return;

            // reduce large denumerators
            if (num < den)
            {
                if (num != 1)
                {
                    den /= num;
                    num = 1;
                }
            }
            else
            {
                if (den != 1)
                {
                    num /= den;
                    den = 1;
                }
            }
        }

        public override string ToString()
        {
            return ToString(System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
        }

        public string ToString(System.IFormatProvider format)
        {
            // A denominator of 1 prints as a plain integer, e.g. "3" instead of "3/1".
            return den == 1 ? 
                string.Format(format, "{0}", num):
                string.Format(format, "{0}/{1}", num, den);
        }

        public int Numerator
        {
            get
            {
                return num;
            }
            set
            {
                num = value;
            }
        }

        public int Denominator
        {
            get
            {
                return den;
            }
            set
            {
                den = value;
            }
        }

        public static Fraction operator+(Fraction a, Fraction b)
        {
            // Results are not reduced: 1/2 + 1/2 gives 4/4.
            return new Fraction(a.num * b.den + b.num * a.den, a.den * b.den);
        }

        public static Fraction operator*(Fraction a, Fraction b)
        {
            return new Fraction(a.num * b.num, a.den * b.den);
        }

        public static implicit operator double(Fraction f)
        {
            // Uses double division, so a zero denominator yields infinity or NaN instead of
            // throwing.
            return (double)f.num/(double)f.den;
        }
    }
}
