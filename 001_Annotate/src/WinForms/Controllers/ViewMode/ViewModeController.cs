/*
 * Drives a view-mode window. It builds a Navigator over a folder's supported files or over a given
 * set of pictures, and hands it to the view. The view turns paths into Pictures through
 * GetLoadedPicture, which keeps them in a cache keyed by path. Keys are forwarded to the view as
 * navigation commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;

using System.Linq;

namespace Annotate.WinForms.Controllers.ViewMode
{
	public class ViewModeController : IDisposable
	{
		private IViewModeView view;
		private PictureFactory pictureFactory;
		private Dictionary<string,Picture> cache = new Dictionary<string, Picture>();
		private Navigator navigator;

		public ViewModeController(IViewModeView view, PictureFactory pictureFactory)
		{
			this.view = view;
			this.pictureFactory = pictureFactory;
			this.view.Mapping = GetLoadedPicture;
		}

		/// <summary>
		/// Returns the cached Picture for a path. On a miss it creates one, and it also recreates
		/// the Picture when the cached one is disposed. A null path yields null.
		/// </summary>
		private Picture GetLoadedPicture(string picturePath)
		{
			if (picturePath == null)
				return null;
			Picture picture;
			if(!cache.TryGetValue(picturePath, out picture))
			{
				picture = pictureFactory.CreatePictureRepresentation(picturePath);
				AddToCache(picturePath, picture);
			}

			if(picture.IsDisposed)
			{
				picture = pictureFactory.CreatePictureRepresentation(picturePath);
				AddToCache(picturePath, picture);
			}

			return picture;
		}

		private void AddToCache(string picturePath, Picture p)
		{
			cache[picturePath] = p;
		}

		public void ShowDialog()
		{
			view.ShowDialog();
		}

		public void BrowseFolder(string folderPath)
		{
			BrowseFolder(folderPath, null);
		}

		public void BrowseFolder(string folderName, Picture loadedPicture)
		{
			var supportedFiles = pictureFactory.GetSupportedFiles(folderName).ToArray();
			navigator = new Navigator(supportedFiles);
			if(loadedPicture != null)
				navigator.CurrentPicture = loadedPicture;
			view.SetNavigator(navigator);
		}

		public void BrowsePictures(IEnumerable<Picture> pictures)
		{
			var pics = new List<string>();
			foreach (var p in pictures)
			{
				pics.Add(p.Location);
				// Seeding the cache makes the view reuse these Picture instances instead of
				// building new ones from their paths.
				AddToCache(p.Location, p);
			}

			navigator = new Navigator(pics.ToArray());
			view.SetNavigator(navigator);
		}

		public void ProcessKey(KeyEventArgs args)
		{
			switch (args.KeyCode)
			{
			case Keys.Return:
			case Keys.Space:
			// Keys.Next and Keys.Prior are Page Down and Page Up. Keys not listed in this switch
			// are ignored.
			case Keys.Next:
				view.Next();
				break;
			case Keys.Prior:
				view.Previous();
				break;
			case Keys.Tab:
				if (args.Shift)
				{
					view.PreviousAnnotation();
				} 
				else
				{
					view.NextAnnotation();	
				}
				break;
			}
		}

		public void BeforeHide()
		{
			view.BeforeHide();
		}
		public void BeforeShow()
		{
			view.BeforeShow();
		}

		public void Dispose()
		{
			view.Dispose();
		}

		public void TransferControlToBatchMode(BatchController controller)
		{
			if (view.LoadedPicture != null)
			{
				// The lambda reads view.LoadedPicture when it is invoked, while the location is
				// taken now.
				controller.AddFileAnnotate(()=>
				                   view.LoadedPicture, view.LoadedPicture.Location);
			}
		}
	}
}
