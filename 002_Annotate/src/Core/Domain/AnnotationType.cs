namespace Annotate.Core.Domain
{
	/// <summary>
	/// Numbering starts at 0 with ImageMetadata, so reordering changes stored integer values.
	/// </summary>
	public enum AnnotationType:int
	{
		ImageMetadata,
		NoteWithCoordinates,
		Crop,
		System
	}
}
