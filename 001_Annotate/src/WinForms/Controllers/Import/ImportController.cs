/*
 * Starts an import each time the import view raises Import, reading the method, source files and
 * target directory from the view. Each import gets an entry in the running-imports list; its
 * progress events update the entry's percentage, and the finished event reports any failed files
 * before marking it done. Handlers are attached before Start, so no event raised once it starts is
 * missed.
 */
using System;
using System.Collections.Generic;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Import;

namespace Annotate.WinForms.Controllers.Import
{
    public class ImportController
    {
        private IImportView view;
        private readonly IRunningImports imports;
        private AsyncImporter importer;

        public ImportController(IImportView view, IRunningImports imports)
        {
            this.view = view;
            this.imports = imports;
            this.view.Import += view_Import;

            importer = new AsyncImporter();
        }

        

        private void view_Import(object sender, EventArgs e)
        {
            ImportMethod method = view.ImportMethod;
            var files = view.SourceFiles;
            string destination = view.TargetDirectory;

            Annotate.WinForms.Import.Import import = importer.ImportAsync(files, destination, method);
            IRunningImport importView = imports.Add(GetDescription(method, files, destination));
            import.Progress += delegate(object a, EventArgs b) { importView.SetProgress(import.ProgressPercentage); };
            import.Finished += delegate(object a, EventArgs b)
            {
                if (import.FailedFiles.Count > 0) importView.SetFailed(import.FailedFiles);
                importView.SetFinished();
            };

            import.Start();
        }

        private string GetDescription(ImportMethod method, List<string> files, string destination)
        {
            // Example: three files give "<method> 3 files to <destination>", with the method
            // written by its enum name.
            return string.Format("{0} {1} files to {2}", method, files.Count, destination);
        }
    }
}
