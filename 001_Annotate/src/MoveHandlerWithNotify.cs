/*
 * Subclass of MoveHandler that adds no behaviour of its own.
 */
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate
{
    /// <summary>
    /// Handler for moving something around.
    /// </summary>
    public class MoveHandlerWithNotify : MoveHandler
    {
        /// <summary>
        /// Hands all three arguments to the base constructor unchanged.
        /// </summary>
        public MoveHandlerWithNotify(IOffset movedElement, IInvalidate parent, Annotate.WinForms.Controls.ControlElement dragger)
            : base(movedElement, parent, dragger)
        {
        }
    }
}
