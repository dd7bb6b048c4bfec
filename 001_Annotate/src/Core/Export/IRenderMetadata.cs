/*
 * A renderable metadata element whose contract adds the size it needs.
 */
using System.Drawing;
using Annotate.Core.Domain;

namespace Annotate.Core.Export
{
    public interface IRenderMetadata : IRender<IRenderCaption, IRenderElement>
    {
        Size RequiredMetadataSize { get; }
    }
}
