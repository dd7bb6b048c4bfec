using System;

namespace Annotate.Core.Domain
{
    /// <summary>
    /// A note, crop or metadata text on a picture, placed in coordinates relative to the picture
    /// size.
    /// </summary>
    public class Annotation : RelativeRectangle
    {
        public string ID { get; set; }

        public string Text { get; set; }

        public AnnotationType Type { get; set; }

        public Annotation()
        {
            ID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A new metadata annotation each time, so callers may change it.
        /// </summary>
        public static Annotation DefaultMetadata
        {
            get { return new Annotation { Type = AnnotationType.ImageMetadata, Text = "" }; }
        }

        /// <summary>
        /// A new crop annotation covering the whole picture.
        /// </summary>
        public static Annotation FullCrop
        {
            get
            {
                return new Annotation { Type = AnnotationType.Crop, RelativeWidth = 1, RelativeHeight = 1 };
            }
        }

        public static bool IsFullCrop(Annotation annotation)
        {
            return annotation.RelativeX <= 0 && annotation.RelativeY <= 0 &&
                   annotation.RelativeX + annotation.RelativeWidth >= 1 &&
                   annotation.RelativeY + annotation.RelativeHeight >= 1;
        }

        public Annotation Clone()
        {
            var clone = new Annotation { ID = ID, Text = Text, Type = Type };
            clone.Update(this);
            return clone;
        }

        public System.Drawing.Point GetLocation(IAnnotationTransform transform)
        {
            return transform.GetLocation(this);
        }

        public System.Drawing.Size GetSize(IAnnotationTransform transform)
        {
            return transform.GetSize(this);
        }
    }
}
