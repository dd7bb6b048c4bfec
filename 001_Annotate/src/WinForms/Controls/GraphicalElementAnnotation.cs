/*
 * Graphical element bound to an Annotation whose rectangle is stored in relative coordinates. The
 * constructor adds one resizer control for each Vertex value and turns the controls on. A move or
 * resize converts pixel deltas to relative ones through the transform, edits the annotation in
 * place and then raises AnnotationUpdated. Delete disposes the controls and raises
 * AnnotationDeleted once. After that, hit tests fail and moves are ignored.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Controls
{
	public abstract class GraphicalElementAnnotation : GraphicalElement, IViewAnnotation, IOffset
	{
		private readonly IViewLayer layerView;
		private bool isDeleted = false;
		/// <summary>
		/// Minimum width and height in pixels. Resize converts them to relative units each time, so
		/// the limit follows the current transform.
		/// </summary>
		private Size minimumSize = new Size(16, 16);

		/// <summary>
		/// Builds an element with no annotation. HasValue is then false and Resize does nothing.
		/// </summary>
		protected GraphicalElementAnnotation(IAnnotationCoordinateTransform transform, InputMode inputMode, IViewLayer layerView)
			: this(null, transform, inputMode, layerView)
		{
			this.layerView = layerView;
		}

		protected Annotation value;
		internal Annotation Value
		{
			get { return value; }
		}

		public override bool HasValue
		{
			get { return (this.value != null); }
		}

		protected GraphicalElementAnnotation(Annotation value, IAnnotationCoordinateTransform transform, InputMode inputMode, IViewLayer layerView)
			: base(transform)
		{
			this.value = value;
			this.layerView = layerView;
			AddResizers(inputMode);
			
			ControlsEnabled = true;
		}

		/// <summary>
		/// A resizer is created for every member of the Vertex enum, and each gets the
		/// SetResizerProperties hook before it is registered.
		/// </summary>
		private void AddResizers(InputMode inputMode)
		{
			Vertex[] vertices = (Vertex[])Vertex.GetValues(typeof(Vertex));

			ResizerElement r;
			foreach (Vertex v in vertices)
			{
				r = new ResizerElement(this, v, Color.FromArgb(25, 25, 25), inputMode);
				SetResizerProperties(r);
				AddControl(r);
			}
		}

		/// <summary>
		/// Hook for subclasses. It runs from the base constructor, so an override executes before
		/// the subclass constructor body has assigned its own fields.
		/// </summary>
		protected virtual void SetResizerProperties(ResizerElement element)
		{ }

		/// <summary>
		/// A hit selects the element and a miss deselects it. Calling this therefore changes the
		/// selection as well as reporting the result.
		/// </summary>
		public override bool HitTest(Point mouseLocation)
		{
			if (isDeleted)
				return false;
			
			bool hit = base.HitTest(mouseLocation);
			IsSelected = hit;

			return hit; 
		}

		public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
		public event EventHandler<TEventArgs<Annotation>> AnnotationDeleted;

		public IViewLayer LayerView
		{
			get { return layerView; }
		}

		/// <summary>
		/// The deleted event fires before isDeleted is set, so handlers still see the element as
		/// live. A second call returns at once.
		/// </summary>
		public void Delete()
		{
			if (isDeleted)
				return;
			
			controls.ForEach(c =>
			{
				c.Dispose();
			});
			OnAnnotationDeleted();
			isDeleted = true;
		}

		public virtual void OffsetBySize(Size diff)
		{
			if (isDeleted)
				return;
			RelativeRectangle.Offset(diff, value, transform);
			OnAnnotationUpdated();
		}

		/// <summary>
		/// Pixel deltas are converted to relative ones before the rectangle is changed. The minimum
		/// size is then enforced before listeners are told about the update.
		/// </summary>
		public virtual void Resize(Vertex vertexBeingDragged, int diffX, int diffY)
		{
			if (value == null)
				return;
			
			double relDiffX = transform.ToRelativeWidth(diffX);
			double relDiffY = transform.ToRelativeHeight(diffY);
			RelativeRectangle.Resize(vertexBeingDragged, value, relDiffX, relDiffY);

			EnsureMinimumSize(value);
			OnAnnotationUpdated();
		}

		/// <summary>
		/// Only grows a dimension and never shrinks it. For example, a width below 16 pixels' worth
		/// of relative units is raised to exactly that value.
		/// </summary>
		private void EnsureMinimumSize(Annotation annotation)
		{
			double minWidth = transform.ToRelativeWidth(minimumSize.Width);
			double minHeight = transform.ToRelativeHeight(minimumSize.Height);
			if (annotation.RelativeWidth < minWidth)
				annotation.RelativeWidth = minWidth;
			if (annotation.RelativeHeight < minHeight)
				annotation.RelativeHeight = minHeight;
		}

		protected void OnAnnotationUpdated()
		{
			var handler = AnnotationUpdated;
			if (handler != null)
				handler(this, new TEventArgs<Annotation>(value));
		}

		private void OnAnnotationDeleted()
		{
			var handler = AnnotationDeleted;
			if (handler != null)
				handler(this, new TEventArgs<Annotation>(value));
		}
	}
}
