/*
 * Contract for a drawable element that reports its bounding rectangle for given render options and
 * draws itself.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Annotate.Core.Export {
    public interface IRenderElement
    {
        Rectangle GetRectangle(RenderOptions options);
        void Render(Graphics g, IRenderLayout layout);
    }
}
