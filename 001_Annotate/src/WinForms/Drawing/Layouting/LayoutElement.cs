/*
 * Base class for drawable layout parts that also take hover tests, hold disposables and convert
 * back to annotations. The defaults report no child elements, no annotation and no update
 * behaviour, so subclasses override only what they use.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.Layouting
{
    /// <summary>
    /// Represents the drawable layout part.
    /// Has methods to check for interaction (mouse hover etc.).
    /// </summary>
    public abstract class LayoutElement : System.IDisposable
    {
        public abstract void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options);

        /// <summary>
        /// All elements managed by this composite
        /// </summary>
        public virtual IEnumerable<LayoutElement> Elements
        {
            // Returns a fresh empty list on each call; composites override this to yield their
            // parts.
            get { return new List<LayoutElement>(); }
        }

        public virtual bool ControlsEnabled { get; set; }
        private readonly List<System.IDisposable> disposables = new List<System.IDisposable>();

        protected LayoutElement()
        {
        }

        public virtual HT HighlightTest(Point mouseLocation)
        {
            return new HT(false);
        }

        public virtual void Clear()
        {
        }

        protected void RegisterDisposable(System.IDisposable d)
        {
            disposables.Add(d);
        }

        public virtual void Dispose()
        {
            // Disposes every registered object in registration order, then clears the list so a
            // second Dispose does not dispose them again.
            foreach (System.IDisposable d in disposables)
            {
                d.Dispose();
            }
            disposables.Clear();
        }

        public virtual Annotation CreateAnnotation(IAnnotationCoordinateTransform t, Size targetSize)
        {
            // Null means the element produces no annotation of its own.
            return null;
        }

        public virtual void Update(Annotation annotation)
        {
        }
    }
}
