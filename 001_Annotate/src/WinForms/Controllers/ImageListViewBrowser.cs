/*
 * Adapts an ImageListView to the IBrowserView interface and fills the list with file paths. Browse
 * stores a description and replaces every item between SuspendLayout and ResumeLayout. Each
 * ResumeLayout raises Changed, so listeners learn about the new contents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Controllers
{
	public class ImageListViewBrowser : IBrowserView
	{
		private readonly ImageListView listview;
		private string description;

		public string Description
		{
			get
			{
				return description;
			}
		}

		public ImageListViewBrowser(ImageListView listview)
		{
			this.listview = listview;
		}

		private void OnChanged()
		{
			// The delegate is copied to a local first, so a handler removed after the null check
			// cannot cause a call through null.
			var e = Changed;
			if (e != null)
				e(this, new EventArgs());
		}


		public IImagePreview AddPicture(Picture file)
		{
			listview.Items.Add(file.Location);
			return null;
		}

		public void ResumeLayout()
		{
			listview.ResumeLayout();

			OnChanged();
		}

		public void SuspendLayout()
		{
			listview.SuspendLayout();
		}

		public void ClearPreviews()
		{
			listview.Items.Clear();
		}

		public void RemovePicture(Picture picture)
		{
			
		}

		/// <summary>
		/// Runs the delegate on the list view's UI thread through Control.Invoke and returns its
		/// result.
		/// </summary>
		public object Invoke(Delegate method)
		{
			return listview.Invoke(method);
		}

		public object Invoke(Delegate method, params object[] args)
		{
			return listview.Invoke(method, args);
		}

		public void Browse(string description, List<string> filenames)
		{
			this.description = description;
			SuspendLayout();
			ClearPreviews();
			listview.Items.AddRange(filenames.ToArray());
			ResumeLayout();
		}

		public event EventHandler Changed;

		public event EventHandler<TEventArgs<IImagePreview>> ItemClicked;
	}
}
