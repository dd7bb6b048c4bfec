/*
 * Declares the view contracts that calling code drives. IView shows a picture and adds or creates
 * layer views. Each IViewLayer shows annotations through annotation and metadata views. User
 * actions come back as events that carry the affected annotation, layer ID or text. Vertex numbers
 * the corners of a rectangle clockwise from the top left, with the Bottom names as aliases.
 */
using System;
using Annotate.Core.Domain;
using System.Drawing;
using Annotate.Core.Util;

namespace Annotate.Core
{
	public delegate Point PointGetter();
	public delegate Size SizeGetter();

	public enum Vertex : int
	{
		/// <summary>
		/// The corners run clockwise from 0, so ((int)v + 1) % 4 gives the next corner; for
		/// example, TopRight 1 becomes LowerRight 2, and LowerLeft 3 wraps to TopLeft 0.
		/// </summary>
		TopLeft=0, TopRight=1, LowerRight=2, LowerLeft=3,
		BottomRight=LowerRight, BottomLeft=LowerLeft
	}

	public interface IView
	{
        void DisplayPicture( Picture picture, View.PictureInfo info);
		void Clear();

		string AskForPassword(Layer layer);

		IViewLayer AddLayer(Layer layer);
		IViewLayer CreateLayer(Layer layer);

        event EventHandler<TEventArgs<string>> NewLayer;

        event EventHandler Closed;

		void LockUIUpdate(bool lockedByCurrentUser);

		void UnlockUIUpdate(bool hasLock);

		void   DeleteLayer(string layerID);

		bool IndicateUnsupportedMetadataVersion();

		void Clear( bool showLoadView );
	}

	public interface IViewAnnotation
	{
		event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
		event EventHandler<TEventArgs<Annotation>> AnnotationDeleted;
		IViewLayer LayerView { get; }
	}

	public interface IViewLayer 
	{
		string LayerName { get;set;}
		string LayerID { get; set;}
		IViewAnnotation DisplayNoteWithCoordinates(Annotation ann, bool keyworded);
		IViewMetadata DisplayMetadata(Annotation annotation);
		IViewAnnotation DisplayCrop(Annotation annotation);

		void DeleteAnnotation(Annotation value);
		void BeginAnnotationUpdate(Annotation annotation, bool shouldSelectInList);

		event EventHandler<TEventArgs<CreateAnnotation>> NewAnnotation;
		event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
		event EventHandler<TEventArgs<Annotation>> AnnotationBeginUpdate;

		event EventHandler<AnnotationIteration> AnnotationIterationRequest;

		event EventHandler LayerNameChanged;
		event EventHandler LayerDeleted;
		event EventHandler<View.UnlockRequestEventArgs>  UnlockRequest;
		event EventHandler<TEventArgs<string>>  LockRequest;
		event EventHandler RemoveLockRequest;

		/// <summary>
		/// The System qualifier keeps this the framework delegate, because the imported
		/// Annotate.Core.Util namespace also declares delegates named Action.
		/// </summary>
		void ForeachAnnotation(System.Action<Annotation> action);
		void SetPictureInfo(View.PictureInfo info);
		void SetLayerInfo(View.LayerInfo layerInfo);
		void Clear();

		void UpdatePictureInfo(View.PictureInfo info);

	   event EventHandler<TEventArgs<IViewAnnotation>> NewAnnotationView;

		void SuspendLayout();
		void ResumeLayout();

	}

	public interface IViewMetadata
	{
		void DisplayMetadata(Annotation annotation);

		event EventHandler<TEventArgs<String>> TextUpdated;

		/// <summary>
		/// Unlike IViewAnnotation, this LayerView can be set, so the owning layer view is assigned
		/// from outside.
		/// </summary>
		IViewLayer LayerView { get; set; }

		bool Editable { get; set; }

		void Clear();
	}
}
