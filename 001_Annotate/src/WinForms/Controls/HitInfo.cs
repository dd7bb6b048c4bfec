using System;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A file hit in the browser or a search, and the annotation in it to select (or null).
	/// </summary>
	public class HitInfo : EventArgs
	{
		public HitInfo(string fileName, string annotationId)
		{
			FileName = fileName;
			AnnotationId = annotationId;
		}

		public string FileName { get; private set; }

		public string AnnotationId { get; private set; }
	}
}
