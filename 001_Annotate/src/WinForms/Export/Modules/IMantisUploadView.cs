using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.Extensions.Mantis;

namespace Annotate.WinForms.Export.Modules
{
	/// <summary>
	/// The dialog that files a new Mantis entry, driven by MantisUploadController. The Indicate
	/// methods and ShowError may be called from any thread.
	/// </summary>
	public interface IMantisUploadView
	{
		event EventHandler Upload;
		event EventHandler SelectedProjectChanged;

		Form Window { get; }
		Project SelectedProject { get; }
		Category SelectedCategory { get; }
		MantisEntry Entry { get; set; }

		void IndicateUploadInProgress();
		void IndicateUploadComplete(MantisUploadComplete complete);
		void IndicateProjectsLoadingInProgress();
		void IndicateProjectsLoadingComplete(List<Project> projects);
		void IndicateCategoryLoadingInProgress();
		void IndicateCategoryLoadingComplete(List<Category> categories);
		void ShowError(string message);
		void Close();
		void ShowDialog();
	}
}
