/*
 * Subclass of MoveHandler whose two crop-move overrides only forward to the base.
 */
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate
{
    /// <summary>
    /// Handler for moving something around.
    /// </summary>
    public class MoveHandlerWithSnap : MoveHandler
    {
        /// <summary>
        /// Only a RectangleDraggerWithSnap is accepted as the dragger, and it goes to the base
        /// unchanged.
        /// </summary>
        public MoveHandlerWithSnap(IOffset movedElement, IInvalidate parent, RectangleDraggerWithSnap dragger)
            : base(movedElement, parent, dragger)
        {
        }

        /// <summary>
        /// Calls only the base, so moving behaves as in MoveHandler.
        /// </summary>
        protected override void OnMoveCrop()
        {
            base.OnMoveCrop();
        }

        /// <summary>
        /// Calls only the base, so ending a move behaves as in MoveHandler.
        /// </summary>
        protected override void OnEndMoveCrop()
        {
            base.OnEndMoveCrop();
        }
    }
}
