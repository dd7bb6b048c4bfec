/*
 * Base class for items drawn over a picture. A subclass draws itself and supplies a hit rectangle,
 * and this class keeps a list of child control elements that are drawn on top and tested for mouse
 * highlighting. It tracks a hover state (Default, Highlight or Disabled) and a selection flag, and
 * hands both to the controls when they draw. A child's Invalidated event is re-raised as this
 * element's own Invalidated. The static Create factory builds the annotation-backed subtype with
 * input disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Controls
{
	public abstract class GraphicalElement : IDisposable, IDraw
	{
		protected readonly IAnnotationCoordinateTransform transform;

		protected ViewState state;
		private bool isSelected;

		/// <summary>
		/// Child elements drawn over this one. They must be added through AddControl so that their
		/// Invalidated events reach this element's listeners.
		/// </summary>
		protected List<ControlElement> controls = new List<ControlElement>();
		/// <summary>
		/// Applies only to controls that already exist when the property is set. AddControl does
		/// not copy this flag onto a new control.
		/// </summary>
		private bool reactToEvents = true;

		public bool ControlsEnabled { get; set; }

	    public virtual bool HasValue
	    {
			get { return true; }
	    }
		public abstract void DoDrawSelf(Graphics g);
		public abstract Rectangle GetHitRectangle();

		protected GraphicalElement(IAnnotationCoordinateTransform transform)
		{
			this.transform = transform;
		}

		public event EventHandler Invalidated;

		private void OnInvalidated()
		{
			EventHandler invalidated = Invalidated;
			if (invalidated != null)
				invalidated(this, new EventArgs());
		}

		protected void AddControl(ControlElement element)
		{
			controls.Add(element);
			element.Invalidated += element_Invalidated;
		}

		private void element_Invalidated(object sender, EventArgs e)
		{
			OnInvalidated();
		}
		
		/// <summary>
		/// Tests the controls first, then updates this element's own hover state. Continue comes
		/// only from the controls. Redraw is true if either step changed something, so a mouse
		/// entering the rectangle while the state is Default asks for a repaint even when no
		/// control reacted.
		/// </summary>
		public virtual HT HighlightTest(Point mouseLocation)
		{
			HT result = ControlsHighlightTest(mouseLocation);
			bool redraw = result.Redraw;
			bool keepLooking = result.Continue;

			bool refresh = RefreshState(mouseLocation);

			return new HT(keepLooking, refresh ? true : redraw);
		}

		/// <summary>
		/// Returns true only when the state actually changed. A Disabled element under the mouse
		/// becomes Highlight, and one outside it becomes Default, so hovering overrides Disabled.
		/// </summary>
		protected bool RefreshState(Point mouseLocation)
		{
			if (GetHitRectangle().Contains(mouseLocation))
			{
				if (this.State != ViewState.Highlight)
				{
					this.State = ViewState.Highlight;
					return true;
				}
			}
			else if (this.State != ViewState.Default)
			{
				this.State = ViewState.Default;
				return true;
			}
			return false;
		}

		/// <summary>
		/// With controls disabled this returns Continue = true and Redraw = false without touching
		/// any control.
		/// </summary>
		protected HT ControlsHighlightTest(Point mouseLocation)
		{
			bool redraw = false;
			bool keepLooking = true;
			if (ControlsEnabled)
			{
				// There is no early exit: every control is tested so each can update its own
				// highlight, even after one has asked to stop the search.
				foreach (ControlElement element in controls)
				{
					HT result = element.HighlightTest(mouseLocation);
					if (result.Redraw)
						redraw = true;
					if (!result.Continue)
						keepLooking = false;
				}
			}

			return new HT(keepLooking, redraw);
		}

		public virtual bool HitTest(Point mouseLocation)
		{
			if (GetHitRectangle().Contains(mouseLocation))
				return true;
			return false;
		}

		protected virtual ViewState State
		{
			get { return state; }
			set { state = value; }
		}

		public virtual bool IsSelected
		{
			get { return isSelected; }
			internal set { isSelected = value; }
		}

		public bool ReactToEvents
		{
			get { return reactToEvents; }
			set
			{
				reactToEvents = value;
				foreach (ControlElement element in controls)
				{
					element.ReactToEvents = value;
				}
			}
		}

		/// <summary>
		/// The element is painted before its controls, so the controls appear on top of it.
		/// </summary>
		public void Draw(Graphics g)
		{
			DoDrawSelf(g);
			if (ControlsEnabled)
			{
				DrawControls(g);
			}
		}

		private void DrawControls(Graphics g)
		{
			foreach (ControlElement element in controls)
			{
				element.DrawSelf(g, state, IsSelected);
			}
		}

		public void SetDisabled()
		{
			this.State = ViewState.Disabled;
		}
		public void SetEnabled()
		{
			this.State = ViewState.Default;
		}

		public void SelectIfHasAnnotation(Annotation annotation)
		{
			IsSelected = (HasAnnotation(annotation));
		}


		/// <summary>
		/// Returns an AnnotationWithCoordinates, which is the concrete type behind the declared
		/// GraphicalElementAnnotation, with input set to Disabled.
		/// </summary>
		public static GraphicalElementAnnotation Create(Annotation annotation, IAnnotationCoordinateTransform transform, IViewLayer layerView)
		{
			return new AnnotationWithCoordinates(annotation, transform, InputMode.Disabled, layerView);
		}

		public virtual bool HasAnnotation(Annotation annotation)
		{
			return false;
		}

		/// <summary>
		/// Disposes each child control. The list is not cleared and the Invalidated handlers stay
		/// attached.
		/// </summary>
		public virtual void Dispose()
		{
			controls.ForEach(c =>
				{
					c.Dispose();
				});
		}
	}
}
