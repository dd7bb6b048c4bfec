namespace Annotate.Core.Domain
{
	/// <summary>
	/// Numbering starts at 0 with ImageMetadata, so reordering changes stored integer values.
	/// The names after System are other names of the same values, or new values at the end.
	/// </summary>
	public enum AnnotationType:int
	{
		ImageMetadata,
		NoteWithCoordinates,
		Crop,
		System,
		Box,
		Pointer,

		Metadata = ImageMetadata, Header = ImageMetadata, TitleAnnotation = ImageMetadata,
		Tags = ImageMetadata, Tag = ImageMetadata, Any = ImageMetadata,
		Note = NoteWithCoordinates, Text = NoteWithCoordinates, Classic = NoteWithCoordinates,
		DisplayTextAnnotation = NoteWithCoordinates, Annotation = NoteWithCoordinates,
		Highlighted = NoteWithCoordinates,
		Area = Crop,
		Stamp = System
	}
}
