/*
 * Forwards note display, deletion, the start of an update, clearing and layout suspension to an
 * IAnnotationList. The list's AnnotationUpdated is re-raised as this layer's own event until
 * Detach unhooks it. Iteration over annotations is answered by whoever handles
 * AnnotationIterationRequest, not by the list.
 */
using System;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.Core.View;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// View layer that forwards to an IAnnotationList. Note display passes through, while
	/// metadata and crop displays return null.
	/// </summary>
	public class AnnotationListDisplay : IViewLayer
	{
		private IAnnotationList annotationList;

		public AnnotationListDisplay(IAnnotationList annotationList)
		{
			this.annotationList = annotationList;
			this.annotationList.AnnotationUpdated += annotationList_AnnotationUpdated;
		}

		/// <summary>
		/// Unhooks from the list's event; while it stays attached, the list keeps referring to this
		/// layer and keeps forwarding to it.
		/// </summary>
		public void Detach()
		{
			annotationList.AnnotationUpdated -= annotationList_AnnotationUpdated;
		}

		void annotationList_AnnotationUpdated(object sender, TEventArgs<Annotation> e)
		{
			InvokeAnnotationUpdated(e);
		}

		public string LayerName { get; set; }

		public string LayerID { get; set; }

		/// <summary>
		/// Adds the note to the list. NewAnnotationView is raised only when the list returned a
		/// view and someone has subscribed, and the view is returned either way, possibly null.
		/// </summary>
		public IViewAnnotation DisplayNoteWithCoordinates(Annotation ann, bool keyworded)
		{
			IViewAnnotation view = annotationList.AddAnnotation(ann, keyworded);
			var handler = NewAnnotationView;
			if (view != null && handler != null) handler(this, new TEventArgs<IViewAnnotation>(view));
			return view;
		}


		public IViewMetadata DisplayMetadata(Annotation annotation)
		{
			return null;
		}

		public IViewAnnotation DisplayCrop(Annotation annotation)
		{
			return null;
		}

		public void DeleteAnnotation(Annotation value)
		{
			annotationList.Remove(value);
		}

		public void BeginAnnotationUpdate(Annotation annotation, bool shouldSelectInList)
		{
			annotationList.BeginUpdate(annotation);
		}

		/// <summary>
		/// Creates an AnnotationIteration and raises AnnotationIterationRequest so subscribers can
		/// fill it. The action then runs on each annotation it holds, so the visited set comes from
		/// those subscribers.
		/// </summary>
		public void ForeachAnnotation(System.Action<Annotation> action)
		{
			var annotations = new AnnotationIteration();
			var handler = AnnotationIterationRequest;
			if (handler != null) handler(this, annotations);
			foreach (var a in annotations.Annotations)
			{
				action.Invoke(a);
			}
		}

		/// <summary>
		/// The list shows no picture or layer information.
		/// </summary>
		public void SetPictureInfo(PictureInfo info)
		{
		}

		public void UpdatePictureInfo(PictureInfo info)
		{
		}

		public void SetLayerInfo(LayerInfo layerInfo)
		{
		}

		public void Clear()
		{
			annotationList.Clear();
		}

		public event EventHandler<TEventArgs<CreateAnnotation>> NewAnnotation;

		public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;

		/// <summary>
		/// Re-raises the list's event with the same arguments, but with this layer as sender.
		/// </summary>
		private void InvokeAnnotationUpdated(TEventArgs<Annotation> e)
		{
			var handler = AnnotationUpdated;
			if (handler != null) handler(this, e);
		}

		public event EventHandler<TEventArgs<Annotation>> AnnotationBeginUpdate;

		public event EventHandler<AnnotationIteration> AnnotationIterationRequest;

		public event EventHandler LayerNameChanged;

		public event EventHandler LayerDeleted;

		public event EventHandler<UnlockRequestEventArgs> UnlockRequest;

		public event EventHandler<TEventArgs<string>> LockRequest;

		public event EventHandler RemoveLockRequest;

		/// <summary>
		/// Raised only for the notes this layer displays, not for the others the shared list shows
		/// once it is back in the main window.
		/// </summary>
		public event EventHandler<TEventArgs<IViewAnnotation>> NewAnnotationView;

		public void SuspendLayout()
		{
			annotationList.SuspendLayout();
		}

		public void ResumeLayout()
		{
			annotationList.ResumeLayout();
		}
	}
}
