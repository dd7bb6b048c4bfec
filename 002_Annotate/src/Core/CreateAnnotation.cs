/*
 * Pairs an annotation with a Keyworded flag; the constructor sets both, and both stay writable
 * afterwards.
 */
using Annotate.Core.Domain;

namespace Annotate.Core
{
    public class CreateAnnotation
    {

        public Annotation Annotation { get; set; }

        public bool Keyworded { get; set; }

        public CreateAnnotation(Annotation annotation, bool keyworded)
        {
            Annotation = annotation;
            Keyworded = keyworded;
        }

    }
}
