/*
 * Base view for an annotation shown on screen. It hit-tests against the annotation's rectangle in
 * view coordinates, attaches a delete button and tunes the resize handles. Highlight testing is
 * switched on or off for every view at once through one static flag.
 */
using System;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using System.Windows.Forms;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Controls {
    public abstract class AnnotationView : GraphicalElementAnnotation, IDraw {
        /// <summary>
        /// Because this is static, one setting governs all views. GraphicalController exposes it as
        /// AnnotationHighlightTestEnabled.
        /// </summary>
        public static bool HighlightTestEnabled { get; set; }

     	protected AnnotationView
			(Annotation value,
			 IAnnotationCoordinateTransform transform,
			 InputMode inputMode,
			 IViewLayer layerView)
			: base(value, transform, inputMode, layerView) {
            state = ViewState.Default;
            AddDeleteButton();
        }

        private void AddDeleteButton() {
            ImageButtonBoundToAnnotation deleteButton =
                new DeleteButton(GetHitRectangle, this);
			deleteButton.Click += (sender, args) => Delete();
            AddControl(deleteButton);
        }

		protected override void SetResizerProperties(ResizerElement element) {
			base.SetResizerProperties(element);
			element.ReactionDistance = 50;
			element.MinAlpha = 0;
			element.MaxAlpha = 180;
		}

        public override Rectangle GetHitRectangle() {
			return value.GetRectangle(transform);
        }

        public override bool HasAnnotation(Annotation annotation) {
            // Matches by ID, so a different Annotation instance with the same ID counts as this
            // view's annotation.
            return annotation.ID.Equals(value.ID);
        }

		public override HT HighlightTest(Point mouseLocation) {
            if (HighlightTestEnabled) {
                return base.HighlightTest(mouseLocation);
            } else {
                return new HT(false);
            }
		}
    }
}
