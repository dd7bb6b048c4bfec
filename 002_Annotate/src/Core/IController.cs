/*
 * Contract for the main controller that owns the loaded picture and its metadata. It loads
 * pictures from a Picture, a bitmap, the clipboard or a getter delegate, and reports changes to
 * the unsaved state through an event. It also handles undo and annotation selection, password
 * locks on layers and metadata, and saving, exporting and rendering per layer. PictureClosed
 * carries the closed picture in a TEventArgs.
 */
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using System.Drawing;
using System;

namespace Annotate.Core {
	public interface IController {
		bool HasUnsavedChanges { get; }
		event EventHandler<UnsavedChangesEventArgs> HasUnsavedChangesChanged;

		String LoadedFilePath { get; }
		String LoadedFileName { get; }
		string LoadedFileNameWithoutExtension { get; }

		IClipboard Clipboard { get; set; }
		bool CanLoadFromClipboard {
			get;
		}

		IView View {
			get;
		}

		event EventHandler<TEventArgs<Picture>> PictureClosed;

		void LoadPicture(Picture picture);
		/// <summary>
		/// createRepresentation turns the clipboard bitmap into a Picture, with the same shape as
		/// IPictureFactory.CreatePictureRepresentationFromClipboard.
		/// </summary>
		void LoadPictureFromClipboard(Util.Func<Bitmap, Picture> createRepresentation);
		void LoadPicture(Bitmap bmp, string fileName, Util.Func<Bitmap, string, Picture> createRepresentation);
		void LoadPicture(Controller.PictureGetter pictureGetter);
		
		void Undo();
		void SelectAnnotationById(Picture parentPicture, string annotationId);

		void LockLayer(string layerID, string password);
		bool UnlockLayer(string layerID, string password);
		void RemoveLock(string layerId);
		void LockMetadata();
		void UnlockMetadata();
		bool MetadataHasLock();
		void WriteMetadataToHeader();


		void SaveAs(string path);
		bool IsPictureLoaded();

		void ImportMetadataFromFile(string path);
		void ExportMetadataToFile(string path);

		void Export(Exporter exporter, string path, string layerId);

		Bitmap Render(IRenderer renderer, string layerId);
		Bitmap Render(IRenderer renderer);

		RenderOptions GetRenderOptions(Font font, int lineHeight);

		bool IsMetadataLockedByCurrentUser();
		void RefreshUILock();
		/// <summary>
		/// Unlike the other LoadPicture overloads, this one returns the Picture it loaded.
		/// </summary>
		Picture LoadPicture(Controller.PictureGetter pictureGetter, bool closeCurrent);
		void LoadPicture(Picture picture, bool closeCurrent);
		void ClosePicture(Picture picture);

		void WriteMetadataToHeader(Picture picture);
	}
}
