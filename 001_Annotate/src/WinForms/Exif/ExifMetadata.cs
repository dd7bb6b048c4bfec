using System.Collections.Generic;
using Annotate.WinForms.Controls.Util;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Exif
{
    /// <summary>
    /// What the info window and the index tell about a picture: its EXIF values, and the IPTC and
    /// lens fields of its XMP. The XMP fields are copied here, since the file is closed after the
    /// constructor.
    /// </summary>
    public class ExifMetadata
    {
        private readonly List<string> keywordList;

        /// <param name="exif">The EXIF values, or null for a picture without EXIF.</param>
        public ExifMetadata(IExifInfo exif, Iptc iptc, ExifAdditional exifAdditional)
        {
            Exif = exif;
            keywordList = new List<string>(iptc.Keywords);
            Title = iptc.Title;
            Credit = iptc.Credit;
            Lens = ExifWrapper.ProcessLensDescription(exifAdditional.Lens);
        }

        public IExifInfo Exif { get; private set; }

        /// <summary>
        /// The camera model as it is displayed, or null when the EXIF names none.
        /// </summary>
        public string CameraModel
        {
            get { return Exif == null || string.IsNullOrEmpty(Exif.EquipModel) ? null : ExifWrapper.GetCameraModel(Exif); }
        }

        public string ShortExifText
        {
            get { return ExifWrapper.FormatShortExifText(Exif); }
        }

        public string CopyrightOrComment
        {
            get { return ExifWrapper.FindCopyrightOrCommentText(Exif); }
        }

        public IEnumerable<string> KeywordList
        {
            get { return keywordList; }
        }

        public string Keywords
        {
            get { return string.Join(", ", keywordList.ToArray()); }
        }

        public string Lens { get; private set; }
        public string Credit { get; private set; }
        public string Title { get; private set; }
    }

    public static class ExifInfoExtensions
    {
        /// <summary>
        /// False for null EXIF too.
        /// </summary>
        public static bool AreSomeValuesAvailable(this IExifInfo exif)
        {
            return ExifWrapper.AreSomeValuesAvailable(exif);
        }
    }
}
