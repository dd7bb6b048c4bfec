using System;
using Annotate.Core.Domain;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// A thumbnail of an open or browsed picture, with its Save and Close buttons.
	/// </summary>
	public interface IImagePreview
	{
		string LoadedImagePath { get; }
		bool SaveEnabled { set; }
		bool IsSelected { set; }
		bool IsLoaded { get; set; }
		void LoadImage(Picture picture);
		void LoadImage(JpegThumbnail thumbnail, bool isModified);
		void Remove();
		event EventHandler Save;
		event EventHandler Close;
		event EventHandler ForcedLoad;
	}
}
