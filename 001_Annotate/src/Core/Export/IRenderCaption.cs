using System.Drawing;
using Domain = Annotate.Core.Domain;

namespace Annotate.Core.Export
{
    /// <summary>
    /// A text element whose box, through IRenderElement, also anchors the connector end.
    /// </summary>
    public interface IRenderCaption : IRenderElement
    {
        /// <summary>
        /// The horizontal location of the caption, for sorting in the staggered arrangement of captions.
        /// </summary>
        int XLocation { get; set; }

        /// <summary>
        /// The edge of the bounding box of the caption to which the connector is connected.
        /// Caption rendering ascertains, that the connector is connected in the middle of this edge.
        /// </summary>
        Edge Edge { get; set; }
        
        /// <summary>
        /// Caption's text.
        /// </summary>
        string Text { get;}
    }


    public interface IRenderPositionedCaption : IRenderCaption, IRenderElement
    {
        /// <summary>
        /// Adds a full position on top of the base XLocation used for sorting.
        /// </summary>
        Point Location { get; set; }
    }
}
