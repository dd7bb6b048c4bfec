namespace Annotate {
	public enum InputMode {
		AddNoteWithCoordinates,
		DefineCrop,
		Null,
		DefineMetadata,
		Locked,
		LayoutExport
	}

	public enum CropHint {
		None,
		RealCrop
	}
}
