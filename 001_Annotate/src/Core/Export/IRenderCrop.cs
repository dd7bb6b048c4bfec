/*
 * Contract for drawing from a source image onto graphics under a given render layout.
 */
using System.Drawing;

namespace Annotate.Core.Export {
    public interface IRenderCrop {
        void Render(Graphics graphics, Image source, IRenderLayout layout);
    }
}
