/*
 * Draws an annotation as a translucent box whose colour reflects its selection and view state, and
 * adds a dragger for the annotation's rectangle. Selection takes priority over state: a selected
 * box is green. Otherwise Default, Highlight and Disabled each map to a grey of different opacity.
 */
using System;
using System.Drawing;
using Annotate.Core;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Controls {
    public class AnnotationWithCoordinates : AnnotationView {
        /// <summary>
        /// Alpha values from 40 to 100 out of 255 keep every colour translucent.
        /// </summary>
        private readonly Color unselectedColor = Color.FromArgb(40, Color.Gray);
        private readonly Color disabledColor   = Color.FromArgb(70, Color.Gray);
        private readonly Color selectedColor   = Color.FromArgb(100, Color.Green);
        private readonly Color highlightedColor = Color.FromArgb(60, Color.Gray);

        private Color currentColor;

        public AnnotationWithCoordinates
            (Annotation value,
             IAnnotationCoordinateTransform transform,
			 InputMode inputMode,
			 IViewLayer layerView)
            : base(value, transform, inputMode, layerView) {
                currentColor = unselectedColor;
                // The dragger reads the rectangle through a lambda, so it sees the annotation's
                // current rectangle on each call. With a null value no dragger is added.
                if (value != null) {
                    ControlElement controlElement =
                        new RectangleDragger(() => value.GetRectangle(transform), this, transform, inputMode);
                    AddControl(controlElement);
            }
        }

        protected override ViewState State {
            get { return base.State; }
            // An unknown state throws before base.State is assigned, so both the stored state and
            // the colour stay unchanged.
            set {
                if (this.IsSelected) {
                    currentColor = selectedColor;
                } else {
                     switch(value) {
                         case ViewState.Default:
                            currentColor = unselectedColor;
                            break;
                        case ViewState.Highlight:
                            currentColor = highlightedColor;
                            break;
                         case ViewState.Disabled:
                            currentColor = disabledColor;
                            break;
                         default:
                            throw new ArgumentOutOfRangeException("value");
                     }
                }
                base.State = value;
            }
        }
        public override void DoDrawSelf(Graphics g) {
			/* At this point, the value is in View coordinates */
			/* Find our rectangle in coordinates where we belong */
			Rectangle rectangle = GetHitRectangle();
            // A Disabled view still draws its box, but without the text.
            bool drawText = this.State != ViewState.Disabled;
            DrawingUtil.DrawAnnotationBoxRectangle(g, rectangle, currentColor, drawText);
        }

        public override bool IsSelected {
            get { return base.IsSelected; }
            // Deselecting resets the colour to the unselected grey even if the state is Highlight
            // or Disabled. It stays that way until the next State assignment.
            internal set {
                base.IsSelected = value;
                if(value) {
                    currentColor = selectedColor;
                } else {
                    currentColor = unselectedColor;
                }
            }
        }
    }
}
