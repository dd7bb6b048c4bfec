/*
 * Holds the viewport size given at construction and returns it as ViewPortSize; nothing in the
 * class changes it afterwards.
 */
using System.Drawing;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class ViewTransform : IViewTransform
    {
        private Size size;

        public ViewTransform(Size size)
        {
            this.size = size;
        }

        public Size ViewPortSize
        {
            get { return size; }
        }
    }
}
