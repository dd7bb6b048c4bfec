namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// One-shot commands of the tool boxes. The names equal the Tag strings of the tools, which
	/// ToolBoxBase parses.
	/// </summary>
	public enum Command
	{
		Save,
		SaveAll,
		Open,
		Upload,
		AnnotateScreenshot,
		CopyAnnotations,
		PasteAnnotations,
		AnnotationView,
		AnnotationEdit,
		ZoomIn,
		ZoomOut,
		ZoomFit,
		EnableTetheredShooting,
		BrowsePane,
		BrowseThumbs,
		BrowseDetails
	}
}
