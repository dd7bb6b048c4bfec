/*
 * Builds the import panel in code: a three-column table with the source and target rows, the copy
 * or move choice and the Import button, above a scrolling list of running imports. Pressing Import
 * only raises the Import event. Its handler reads SourceFiles, ImportMethod and TargetDirectory
 * and adds a row through RunningImports. Each row takes progress, failure and completion reports
 * that may come from another thread and are marshalled onto the control's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Annotate.WinForms.Controllers.Import;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The import panel: a source folder (a card or a camera folder), a target folder, copy or
	/// move, and the list of imports under way.
	/// </summary>
	public class ImportControl : UserControl, IImportView
	{
		/// <summary>
		/// These are matched against the lower-cased extension, so the entries must stay lower
		/// case; a file with any other extension is skipped.
		/// </summary>
		private static readonly string[] PictureExtensions = { ".jpg", ".jpeg", ".tif", ".tiff", ".png", ".psd", ".pdf" };

		private readonly TextBox textBoxSource;
		private readonly TextBox textBoxTarget;
		private readonly RadioButton radioCopy;
		private readonly RadioButton radioMove;
		private readonly Button buttonImport;
		private readonly RunningImportList runningImports;

		public ImportControl()
		{
			var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 3, AutoSize = true, Padding = new Padding(10) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			textBoxSource = new TextBox { Dock = DockStyle.Fill };
			textBoxTarget = new TextBox { Dock = DockStyle.Fill };
			AddRow(table, "Import from:", textBoxSource);
			AddRow(table, "Into folder:", textBoxTarget);
			radioCopy = new RadioButton { Text = "Copy", Checked = true, AutoSize = true };
			radioMove = new RadioButton { Text = "Move", AutoSize = true };
			buttonImport = new Button { Text = "Import", AutoSize = true, FlatStyle = FlatStyle.Flat };
			buttonImport.Click += (sender, e) => OnImport();
			var options = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
			options.Controls.Add(radioCopy);
			options.Controls.Add(radioMove);
			table.Controls.Add(options, 1, 2);
			table.Controls.Add(buttonImport, 2, 2);
			runningImports = new RunningImportList { Dock = DockStyle.Fill };
			// The Fill list is added before the Top table. WinForms docks the last-added control
			// first, so the table takes the top and the list fills what remains.
			Controls.Add(runningImports);
			Controls.Add(table);
		}

		private static void AddRow(TableLayoutPanel table, string label, TextBox box)
		{
			// RowCount++ returns the old count, so the first call fills row 0 and the second row
			// 1, which leaves row 2 for the options and the button.
			int row = table.RowCount++;
			table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			table.Controls.Add(box, 1, row);
			var browse = new Button { Text = "...", AutoSize = true, FlatStyle = FlatStyle.Flat };
			browse.Click += (sender, e) =>
			{
				// The button writes into the text box of its own row, and a null result leaves
				// that text unchanged.
				string folder = ApplicationWorkflow.SelectFolder();
				if (folder != null)
					box.Text = folder;
			};
			table.Controls.Add(browse, 2, row);
		}

		private void OnImport()
		{
			var handler = Import;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public IRunningImports RunningImports
		{
			get { return runningImports; }
		}

		public event EventHandler Import;

		public ImportMethod ImportMethod
		{
			// Both radio buttons share one panel, so checking one clears the other; Copy is
			// checked at start.
			get { return radioMove.Checked ? ImportMethod.Move : ImportMethod.Copy; }
		}

		/// <summary>
		/// The pictures directly in the source folder; none when it does not exist.
		/// </summary>
		public List<string> SourceFiles
		{
			get
			{
				var files = new List<string>();
				string folder = textBoxSource.Text;
				if (Directory.Exists(folder))
				{
					foreach (string file in Directory.GetFiles(folder))
					{
						// Lower-casing makes "IMG.JPG" match ".jpg". GetFiles reads only the
						// folder's top level, so pictures in subfolders are not listed.
						if (Array.IndexOf(PictureExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
							files.Add(file);
					}
				}
				return files;
			}
		}

		public string TargetDirectory
		{
			get { return textBoxTarget.Text; }
			set { textBoxTarget.Text = value; }
		}

		/// <summary>
		/// One row per import: its description and a progress bar.
		/// </summary>
		private class RunningImportList : FlowLayoutPanel, IRunningImports
		{
			public RunningImportList()
			{
				FlowDirection = FlowDirection.TopDown;
				WrapContents = false;
				AutoScroll = true;
			}

			public IRunningImport Add(string description)
			{
				var row = new RunningImport(description);
				Controls.Add(row);
				return row;
			}
		}

		private class RunningImport : Panel, IRunningImport
		{
			private readonly Label label;
			private readonly ProgressBar progress;

			public RunningImport(string description)
			{
				Size = new Size(400, 44);
				label = new Label { Text = description, Dock = DockStyle.Top, AutoEllipsis = true };
				progress = new ProgressBar { Dock = DockStyle.Bottom, Minimum = 0, Maximum = 100 };
				Controls.Add(progress);
				Controls.Add(label);
			}

			public void SetProgress(double percentage)
			{
				// Import reports a fraction of 1 for each file done.
				int value = (int)Math.Max(0, Math.Min(100, percentage * 100));
				// For example, 0.25 becomes 25. Values are clamped to 0..100 first, because
				// ProgressBar.Value throws outside Minimum..Maximum.
				Run(() => progress.Value = value);
			}

			public void SetFailed(List<string> failedFiles)
			{
				// The file names are built on the calling thread. For example, two failed paths
				// ending in x.jpg and y.png append " - 2 failed: x.jpg, y.png".
				string names = string.Join(", ", failedFiles.ConvertAll(Path.GetFileName).ToArray());
				Run(() => label.Text += " - " + failedFiles.Count + " failed: " + names);
			}

			public void SetFinished()
			{
				Run(() =>
				{
					// The bar is set to full whatever the last reported progress was.
					progress.Value = 100;
					label.Text += " - done";
				});
			}

			private void Run(MethodInvoker action)
			{
				// A disposed row ignores late reports. Off the control's thread the update is
				// queued with BeginInvoke, which does not wait for it to run.
				if (IsDisposed)
					return;
				if (InvokeRequired)
					BeginInvoke(action);
				else
					action();
			}
		}
	}
}
