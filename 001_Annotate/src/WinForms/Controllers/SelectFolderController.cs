/*
 * Tracks the folder picked in a folder browser. Opening a node stores its full path as FolderName,
 * and each assignment to FolderName raises SelectedFolderChanged.
 */
using System;
using Annotate.Core.Util;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Controllers
{
	public class SelectFolderController
	{
		private string folderName;
		private readonly IFolderBrowser folderBrowser;
		public string FolderName
		{
			get
			{
				return folderName;
			}	
			// The event is raised on every set, even when the new value equals the old one.
			set
			{
				folderName = value;
				OnSelectedFolderChanged();
			}
		}

		public SelectFolderController(IFolderBrowser folderBrowser)
		{
			this.folderBrowser = folderBrowser;
			this.folderBrowser.NodeOpened += folderBrowser_NodeOpened;
		}

		private void OnSelectedFolderChanged()
		{
			var e = SelectedFolderChanged;
			if (e != null)
				e(this, new EventArgs());
		}

		private void folderBrowser_NodeOpened(object sender, TEventArgs<IPictureList> e)
		{
			FolderName = e.Value.FullPath;
		}

		public event EventHandler SelectedFolderChanged;
	}
}
