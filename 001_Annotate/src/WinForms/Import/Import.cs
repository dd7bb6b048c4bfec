/*
 * Base for file imports. Start sets the run flag and raises Started, whose handlers decide where
 * Run executes. Run handles the files in order, and a file that throws is added to FailedFiles
 * instead of ending the run. After each file it updates ProgressPercentage and raises Progress,
 * and Finished follows the last file. Stop clears the flag, which is checked before each file, so
 * the current file completes and Finished is not raised. Events fire on the thread that calls Run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Annotate.WinForms.Import
{
	public abstract class Import
	{		
		private string targetDirectory;
		private List<string> sourceFiles;
		/// <summary>
		/// Volatile so that Stop, called from another thread, is seen by the Run loop.
		/// </summary>
		private volatile bool run;
		private List<string> failedFiles = new List<string>();
		private EventHandler progress;
		private EventHandler started;
		private EventHandler finished;


		public double ProgressPercentage { get; private set; }
		public List<string> FailedFiles { get { return failedFiles; } }
		/// <summary>
		/// The synchronized accessors lock on the instance, so handlers can be added and removed
		/// from any thread.
		/// </summary>
		public event EventHandler Progress
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { progress += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { progress -= value; }
		}
		public event EventHandler Started
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { started += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { started -= value; }
		}
		public event EventHandler Finished
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { finished += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { finished -= value; }
		}
		protected Import(string targetDirectory, List<string> sourceFiles)
		{
			this.targetDirectory = targetDirectory;
			this.sourceFiles = sourceFiles;
		}

		public void Run()
		{
			// The same list object is cleared and refilled, so a reference taken from FailedFiles
			// sees each new run.
			failedFiles.Clear();
			double count = sourceFiles.Count;
			for (int i = 0; i < sourceFiles.Count; i++)
			{
				// Returns without raising Finished; with no files the loop never runs and Finished
				// is raised even if the import was stopped.
				if (!run) return;
				string sourceFile = sourceFiles[i];
				try
				{
					ImportSingleItem(sourceFile, targetDirectory);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(String.Format(
						"Exception while importing item: '{0}'. Ex: {1}",
						sourceFile, ex.ToString()));
					failedFiles.Add(sourceFile);
				}

				// The count is a double, so this gives a fraction and not integer division: with 4
				// files it is 0.25, then 0.5, 0.75 and 1. Failed files count as done.
				ProgressPercentage = (i +1)/count;
				OnProgress();
			}

            OnFinished();
        }
		public void Start()
		{
			run = true;
			OnStarted();
		}
		public void Stop()
		{
			run = false;
		}

		protected abstract void ImportSingleItem(string sourceFile, string targetDirectory);

		void OnProgress()
		{
			EventHandler handler = progress;
			if (handler != null) handler(this, EventArgs.Empty);
		}
		void OnFinished()
		{
			EventHandler handler = finished;
			if (handler != null) handler(this, EventArgs.Empty);
		}
		void OnStarted()
		{
			EventHandler handler = started;
			if (handler != null) handler(this, new EventArgs());
		}
	}
}
