/*
 * Enumerations of input modes and crop hints, where many extra names are aliases that share the
 * value of a base member.
 */
namespace Annotate {
	/// <summary>
	/// The names after LayoutExport are other names of the six modes, so that each mode set has
	/// a processor in InputProcessor.
	/// </summary>
	public enum InputMode {
		AddNoteWithCoordinates,
		DefineCrop,
		Null,
		DefineMetadata,
		Locked,
		LayoutExport,

		/// <summary>
		/// Aliases compare equal to their base member, so a switch cannot list two of them, and
		/// ToString may print any name of that value.
		/// </summary>
		Annotate = AddNoteWithCoordinates, Annotation = AddNoteWithCoordinates,
		AnnotationCreation = AddNoteWithCoordinates, FirstPointForAnnotation = AddNoteWithCoordinates,
		CanAnnotate = AddNoteWithCoordinates, SelectedAnnotaion = AddNoteWithCoordinates,
		Disabled = AddNoteWithCoordinates,
		Crop = DefineCrop, CropCreation = DefineCrop, NormalEdit = DefineCrop, CanCrop = DefineCrop,
		CropAndRotate = DefineCrop,
		ClickWait = Null, CanSelect = Null,
		Tethered = DefineMetadata, YesNoWithUser = DefineMetadata, CanDelete = DefineMetadata,
		Lock = Locked, CannotAnnotate = Locked, OkWithUser = Locked, CanDropFiles = Locked,
		Interactive = LayoutExport, Sleep = LayoutExport, CanPan = LayoutExport, ROTATION = LayoutExport,
		Draw = LayoutExport, Rectangle = LayoutExport, Flexible = LayoutExport, Custom = LayoutExport,
		Advance = LayoutExport
	}

	/// <summary>
	/// InputProcessor resets CropHint to None whenever a mode other than DefineCrop is set.
	/// </summary>
	public enum CropHint {
		None,
		RealCrop,

		Pixelate = None,
		Crop = RealCrop, RealPhotoCrop = RealCrop, ShowRealCropButton = RealCrop
	}
}
