/*
 * Input processor for note mode that turns a screen rectangle into a NoteWithCoordinates
 * annotation in relative coordinates, and also accepts single clicks.
 */
namespace Annotate {
	using System.Drawing;

	using Annotate.Core.Domain;

	public class AddNote : InputProcessor {
		public AddNote() {
			// CreateAnnotation raises any side of 16 pixels or less to at least 16.
			MinimalRectangleSize = 16;
		}

		protected override bool SupportsSingleClickAnnotations {
			get {
				return true;
			}
		}

		public override Annotation DoCreateAnnotation(Rectangle rect) {
			return new Annotation {
				RelativeX = ToRelativeXCoordinate(rect.Location.X),
				RelativeY = ToRelativeYCoordinate(rect.Location.Y),
				RelativeWidth = ToRelativeWidth(rect.Size.Width),
				RelativeHeight = ToRelativeHeight(rect.Size.Height),
				Type = AnnotationType.NoteWithCoordinates
			};
		}
	}
}
