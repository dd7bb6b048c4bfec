using System.Collections.Generic;
using System.Drawing;

namespace Annotate.Core.Export
{
    /// <summary>
    /// This extends ICloneable, so implementations must support copying; Clone returns object, so
    /// callers cast back to IRender.
    /// </summary>
    public interface IRender : System.ICloneable
    {
        /// <summary>
        /// The annotation's caption.
        /// </summary>
        IRenderCaption Caption { get; }

        /// <summary>
        /// The annotation's note, that is, the value displayed in the detail frame outline.
        /// </summary>
        IRenderElement Note { get; }

        /// <summary>
        /// The connector (a line) that connects the caption with the outline.
        /// </summary>
        Line Connector { get; }

        /// <summary>
        /// The edge of the bounding box that is preferred to render the connector.
        /// </summary>
        Edge PreferredEdge { get; set; }

        /// <summary>
        /// Returns the annotation's identifier.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Returns the type of annotation.
        /// </summary>
        Core.Domain.AnnotationType Type { get; }

        /// <summary>
        /// Renders the annotation (including its caption) using its logic and the specified <see cref="IRenderLayout"/>.
        /// </summary>
        /// <param name="graphics">The graphics object to render upon.</param>
        void Render(Graphics graphics, IRenderLayout layout, List<IRender> elements);
    }

    /// <summary>
    /// Generic version of the <see cref="IRender"/> interface.
    /// </summary>
    public interface IRender<TCaption, TElement> : IRender
        where TCaption: IRenderCaption
        where TElement: IRenderElement
    {
        /// <summary>
        /// This hides IRender.Caption with a typed member; through an IRender reference the base
        /// property is used instead.
        /// </summary>
        new TCaption Caption { get; }
        /// <summary>
        /// This is the typed counterpart of IRender.Note, hidden in the same way.
        /// </summary>
        new TElement Note { get; }
    }
}
