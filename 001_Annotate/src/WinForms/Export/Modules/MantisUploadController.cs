/*
 * Drives the Mantis upload dialog: it reacts to the view's Upload and project-change events and
 * runs project loading, category loading and entry creation on thread-pool threads, reporting
 * results or error messages back through the view. Each job first calls EnsureLoggedIn, which
 * fetches credentials from the delegate every time, so credentials replaced after LoginFailed take
 * effect on the next job.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Annotate.Core.Util;
using Annotate.Extensions.Mantis;
using EvmeLio;

namespace Annotate.WinForms.Export.Modules
{
	public class MantisUploadController
	{
		private readonly IMantisUploadView view;
		private readonly Annotate.Core.Util.Func<GarnolioCredentials> credentials;
		private readonly Annotate.Core.Util.Func<MantisEntry> createEntry;
		private readonly Annotate.Core.Util.Action<Project, Category> saveRecents;
		private MantisConnector connector;

		/// <summary>
		/// Raised on the worker thread running the job; in the shown calls its Value is null.
		/// </summary>
		public event EventHandler<TEventArgs<Exception>> LoginFailed;

		public MantisUploadController(
			IMantisUploadView view,
			Annotate.Core.Util.Func<GarnolioCredentials> credentials,
			string baseUrl,
			Annotate.Core.Util.Func<MantisEntry> createEntry,
			Annotate.Core.Util.Action<Project, Category> saveRecents)
		{
			this.view = view;
			this.credentials = credentials;
			this.createEntry = createEntry;
			this.saveRecents = saveRecents;
			connector = new MantisConnector(baseUrl);

			this.view.Upload += view_Upload;
			this.view.SelectedProjectChanged += view_SelectedProjectChanged;
		}

		private void OnLoginFailed()
		{
			OnLoginFailed(null);
		}

		private void OnLoginFailed(Exception exception)
		{
			var handler = LoginFailed;
			if (handler != null)
				handler(this, new TEventArgs<Exception>(exception));
		}

		void view_SelectedProjectChanged(object sender, EventArgs e)
		{
			LoadCategoriesAsync();
		}

		void view_Upload(object sender, EventArgs e)
		{
			// The selection is saved as recents before the upload is queued, so it is kept even if
			// the upload then fails.
			saveRecents(view.SelectedProject, view.SelectedCategory);
			UploadAsync(createEntry(), view.SelectedProject);
		}

		public void ShowDialog()
		{
			view.ShowDialog();
		}

		private bool EnsureLoggedIn()
		{
			// Returns false only when the credentials delegate yields null, after closing the
			// view; otherwise the job goes on, with a rejected login reported through LoginFailed
			// and a thrown exception shown by the view.
			var creds = credentials();
			if (creds == null)
			{
				view.Close();
				return false;
			}

			try
			{
				var loggedIn = connector.Login(creds.LoginName, creds.Password);
				if (!loggedIn)
				{
					OnLoginFailed();
				}
				return true;
			}
			catch (Exception e)
			{
				view.ShowError(e.Message);
				return true;
			}
		}

		private void UploadAsync(MantisEntry entry, Project project)
		{
			view.IndicateUploadInProgress();
			// Entry and project travel as a two-element array that DoUpload unpacks by position,
			// so this order must match.
			ThreadPool.QueueUserWorkItem(DoUpload, new object[] { entry, project });
		}

		public void LoadProjectsAsync()
		{
			view.IndicateProjectsLoadingInProgress();
			ThreadPool.QueueUserWorkItem(DoLoadProjects);
		}

		private void LoadCategoriesAsync()
		{
			view.IndicateCategoryLoadingInProgress();
			// The project is read on the UI thread at queue time, not later on the worker.
			ThreadPool.QueueUserWorkItem(DoLoadCategories, view.SelectedProject);
		}

		private void DoLoadProjects(object state)
		{
			if (!EnsureLoggedIn())
				return;

			try
			{
				List<Project> projects = connector.GetProjects();
				view.IndicateProjectsLoadingComplete(projects);
			}
			catch (Exception e)
			{
				view.ShowError(e.Message);
			}
		}

		private void DoLoadCategories(object state)
		{
			if (!EnsureLoggedIn())
				return;

			try
			{
				var project = (Project)state;
				if (project != null)
				{
					List<Category> categories = connector.GetCategories(project);
					view.IndicateCategoryLoadingComplete(categories);
				}
			}
			catch (Exception e)
			{
				view.ShowError(e.Message);
			}
		}

		private void DoUpload(object state)
		{
			if (!EnsureLoggedIn())
				return;

			try
			{
				var stateArray = (object[]) state;
				int entryNumber = connector.NewEntry((MantisEntry) stateArray[0], (Project) stateArray[1]);
				var result = new MantisUploadComplete(connector.GetViewEntryUrl(entryNumber));
				view.IndicateUploadComplete(result);
			}
			catch (Exception e)
			{
				view.ShowError(e.Message);
			}
		}
	}
}
