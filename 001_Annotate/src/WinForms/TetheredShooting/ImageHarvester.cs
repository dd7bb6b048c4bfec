/*
 * Reports new entries in a folder tree. The constructor starts a FileSystemWatcher at once, and
 * each Created event raises NextPicture with the full path, but only while Enabled is true. Events
 * arrive on the watcher's own thread, so handlers must move to the UI thread themselves.
 */
using System;
using System.IO;
using Annotate.Core.Util;

namespace Annotate.WinForms.TetheredShooting
{
	public class ImageHarvester : IImageSource
	{
		private string sourceFolder;
		private readonly FileSystemWatcher watcher;
		public event EventHandler<TEventArgs<string>> NextPicture;

	    public bool Enabled { get; set; }

	    public ImageHarvester(string sourceFolder)
		{
			this.sourceFolder = sourceFolder;
			// The FileSystemWatcher constructor throws if the folder does not exist.
			watcher = new FileSystemWatcher(sourceFolder);
			watcher.Created += watcher_Created;
			watcher.IncludeSubdirectories = true;
			try
			{
				watcher.EnableRaisingEvents = true;
			}
			catch (InvalidOperationException)
			{
				// Mono's watcher fails on a subfolder it may not read (such as /proc under "/"),
				// where Windows skips it: the folder is then watched without its subfolders.
				watcher.IncludeSubdirectories = false;
				watcher.EnableRaisingEvents = true;
			}
		}

		public void InvokeNextPicture(TEventArgs<string> e)
		{
			// The local copy keeps an unsubscribe between the null check and the call from causing
			// a null call.
			EventHandler<TEventArgs<string>> handler = NextPicture;
			if (handler != null) handler(this, e);
		}

		private void watcher_Created(object sender, FileSystemEventArgs e)
		{
			// Enabled starts false, so entries created before it is set are dropped.
			if(Enabled)
				ProcessEvent(e);
		}

		private void ProcessEvent(FileSystemEventArgs e)
		{
			// Created also fires for new directories, so the path is not always a file.
			var filePath = e.FullPath;
			InvokeNextPicture(new TEventArgs<string>(filePath));
		}

		public void Dispose()
		{
			watcher.Dispose();
		}
	}

    public class EyeFiHarvester : ImageHarvester
    {
        public EyeFiHarvester(string sourceFolder) : base(sourceFolder)
        {
        }
    }
}
