/*
 * Implements IView only far enough to route an annotation list into one AnnotationListDisplay.
 * Most other view operations are empty or throw NotImplementedException. Setting List detaches the
 * previous display and creates a new one, and AddLayer hands out that same display for every
 * layer.
 */
using System;

using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.Core.View;

using Annotate.WinForms.Controls;

namespace Annotate.WinForms
{
	public class ExportView : IView
	{
		AnnotationListDisplay layerView;

		AnnotationList list;
		public AnnotationList List
		{
			get { return list; }
			set
			{
				list = value;
				// At this point layerView is still the previous display, so it is detached before
				// being replaced. On the first set it is null and nothing happens.
				ReleaseList();
				layerView = new AnnotationListDisplay(list);
			}
		}

		/// <summary>
		/// Called once the list is back in the main window, so its edits no longer reach this
		/// view's layer.
		/// </summary>
		public void ReleaseList()
		{
			if (layerView != null)
			{
				layerView.Detach();
			}
		}

		public void DisplayPicture(Annotate.Core.Domain.Picture picture, Annotate.Core.View.PictureInfo info)
		{
		}

		public string AskForPassword(Layer layer)
		{
			throw new NotImplementedException();
		}

		public IViewLayer AddLayer(Layer layer)
		{
			// Requires List to have been set. Each call overwrites LayerID, so the display keeps
			// only the most recently added layer's ID.
			layerView.LayerID = layer.ID;
			return layerView;
		}

		public IViewLayer CreateLayer(Layer layer)
		{
			throw new NotImplementedException();
		}

		public event EventHandler<TEventArgs<string>> NewLayer;
		public event EventHandler Closed;

		public void LockUIUpdate(bool lockedByCurrentUser)
		{
			throw new NotImplementedException();
		}
		public void UnlockUIUpdate(bool hasLock)
		{
		}
		public void DeleteLayer(string layerID)
		{
			throw new NotImplementedException();
		}
		public bool IndicateUnsupportedMetadataVersion()
		{
			throw new NotImplementedException();
		}

		public void Clear(bool showLoadView)
		{
			// Requires List to have been set.
			list.Clear();
		}

		public void Clear()
		{
			Clear(true);
		}
	}
}
