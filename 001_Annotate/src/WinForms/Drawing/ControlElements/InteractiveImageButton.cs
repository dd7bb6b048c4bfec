/*
 * Red, constant-alpha button that appears only while its annotation is selected and the mouse is
 * over the parent rectangle, over this button or over any linked sibling. HighlightTest updates
 * the hover flag that ShouldDraw and sibling buttons read, so linked buttons appear and vanish as
 * a group.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using Annotate.WinForms.Controls;
using Func=Annotate.Core.Util.Func<System.Drawing.Rectangle>;

#endregion

namespace Annotate.WinForms.Drawing.ControlElements
{

    public class InteractiveImageButton : ImageButtonBoundToAnnotation
    {
        private bool shouldDraw;
        private bool lastShouldDraw;

        private List<InteractiveImageButton> siblings = new List<InteractiveImageButton>();

        public InteractiveImageButton(Image image, Func parentRectangle, Size size, InputMode inputMode) : 
            base(image, parentRectangle, (p) => 150, Color.Red, size, inputMode)
        {
        }

        public void AddSibling(InteractiveImageButton sibling)
        {
            siblings.Add(sibling);
        }

        protected override bool ShouldDraw(ViewState state, bool isSelected)
        {
            return base.ShouldDraw(state, isSelected) && (shouldDraw || SiblingShouldDraw());
        }

        /// <summary>
        /// Checks only direct siblings, using each one's hover flag from its own latest
        /// HighlightTest.
        /// </summary>
        private bool SiblingShouldDraw()
        {
            foreach (InteractiveImageButton sibling in siblings)
            {
                if (sibling.shouldDraw)
                    return true;
            }
            return false;
        }

        public override HT HighlightTest(Point location)
        {
            HT htbase = base.HighlightTest(location);

            Rectangle parentRect = GetParentRectangle();
            bool pContains = parentRect.Contains(location);
            bool tContains = GetTargetRectangle().Contains(location);
            shouldDraw = pContains || tContains;
            // Redraw is needed when the hover state flipped or the base opacity changed.
            bool mustRedraw = (shouldDraw != lastShouldDraw);
            lastShouldDraw = shouldDraw;
            // The first HT argument is false only when the mouse is on the button but outside the
            // parent rectangle.
            bool touchEvent = !tContains || pContains;
            return new HT(touchEvent, htbase.Redraw || mustRedraw);
        }

        public void AddSiblingReflective(InteractiveImageButton sibling)
        {
            if (this == sibling) return; // don't add self -  prevents infinite feedback loop
            AddSibling(sibling);
            sibling.AddSibling(this);
        }
    }
}
