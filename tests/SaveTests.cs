/*
 * Checks three save paths. Annotations saved into a JPEG must open again from it. A read-only file
 * the user keeps read-only must stay untouched. Annotations exported to an .amx file must import
 * into another picture. Each test instance gets its own temporary folder holding a freshly made
 * JPEG. The annotated picture is checked in a second TestProgram, so what is asserted comes from
 * the file rather than from the first program's memory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Saving annotations into the JPEG and the .amx export, through Controller, PictureFactory
    /// and WorkflowController joined as the main window joins them.
    /// </summary>
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// The Guid makes the folder unique, so each test instance, which xUnit constructs once per
        /// test, starts from an empty folder of its own.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "annotate-save-" + Guid.NewGuid().ToString("N"));
        readonly string jpeg;

        public SaveTests()
        {
            Directory.CreateDirectory(dir);
            jpeg = TestProgram.MakeJpeg(Path.Combine(dir, "beach.jpg"));
        }

        public void Dispose()
        {
            // Attributes are reset first so that the read-only JPEG left by the read-only test
            // cannot stop the recursive delete.
            foreach (var file in Directory.GetFiles(dir))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A note with coordinates, a quarter wide and half high, placed at the given relative x
        /// with y fixed at 0.2.
        /// </summary>
        static Annotation Note(string text, double x)
        {
            return new Annotation
            {
                RelativeX = x, RelativeY = 0.2, RelativeWidth = 0.25, RelativeHeight = 0.5,
                Type = AnnotationType.NoteWithCoordinates, Text = text
            };
        }

        /// <summary>
        /// A crop of the centre: it spans 0.25 to 0.75 of the width and of the height.
        /// </summary>
        static Annotation Crop()
        {
            return new Annotation
            {
                RelativeX = 0.25, RelativeY = 0.25, RelativeWidth = 0.5, RelativeHeight = 0.5,
                Type = AnnotationType.Crop
            };
        }

        /// <summary>Notes on two layers and a crop, as the user adds them.</summary>
        static void Annotate(TestProgram program)
        {
            program.Window.Layers[0].Add(Note("the sea", 0.1));
            program.Window.Layers[0].Add(Crop());
            // Layers[1] exists only from here on, so the second note must be added after this
            // call.
            program.Window.NewLayerNamed("people");
            program.Window.Layers[1].Add(Note("the lifeguard", 0.6));
        }

        /// <summary>
        /// The precision 2 compares the doubles rounded to two decimals, so 0.5 and 0.6 survive a
        /// textual round trip through the file.
        /// </summary>
        static void AssertAnnotated(Metadata metadata)
        {
            Assert.Equal(2, metadata.Layers.Count);
            Assert.Equal(new[] { "the sea" }, metadata.Layers[0].NotesWithCoordinates.Select(a => a.Text));
            Assert.Equal(0.5, metadata.Layers[0].GetCrop().RelativeWidth, 2);
            Assert.Equal(new[] { "the lifeguard" }, metadata.Layers[1].NotesWithCoordinates.Select(a => a.Text));
            Assert.Equal(0.6, metadata.Layers[1].NotesWithCoordinates.First().RelativeX, 2);
        }

        [Fact]
        public void NotesOnTwoLayersAreSavedIntoTheJpegAndOpenAgainFromIt()
        {
            using (var program = new TestProgram())
            {
                var picture = program.Open(jpeg);
                Annotate(program);
                // Save answers null when it succeeds, and then no change is left unsaved.
                Assert.Null(program.Workflow.Save(picture));
                Assert.False(program.Controller.HasUnsavedChanges);
            }

            // A new program reads everything back from the saved file alone.
            using (var program = new TestProgram())
            {
                var picture = program.Open(jpeg);
                AssertAnnotated(picture.Metadata);
                Assert.Equal(2, program.Window.Layers.Count);
                Assert.Contains(program.Window.Layers[1].Shown, a => a.Text == "the lifeguard");
                // The file still decodes at its full size of 400 by 200, so the crop is kept as an
                // annotation and does not cut the pixels.
                using (var image = Image.FromFile(jpeg))
                    Assert.Equal(new Size(400, 200), image.Size);
            }
        }

        [Fact]
        public void AReadOnlyFileThatTheUserKeepsReadOnlyIsNotWritten()
        {
            File.SetAttributes(jpeg, FileAttributes.ReadOnly);
            // The bytes are read after the file is made read-only, for the final check that
            // nothing was written.
            byte[] before = File.ReadAllBytes(jpeg);
            var asked = new List<string>();
            // A Windows Forms timer ticks on the UI thread, which keeps pumping messages while a
            // modal dialog waits, so the handler can answer each dialog from inside it.
            var timer = new Timer { Interval = 100 };
            // Each dialog that comes up is answered No or Cancel: keep the file read-only, and
            // choose no other name. Only the question on closing is answered Save.
            timer.Tick += (s, e) =>
            {
                // The list is copied because answering a dialog closes it and changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A dialog already given a result may still be open on the next tick; skipping
                    // it counts each dialog once.
                    if (form.Modal && form.DialogResult == DialogResult.None)
                    {
                        asked.Add(form.GetType().Name);
                        // The unsaved-changes dialog gets its choice through Result and is then
                        // closed like the others.
                        if (form is UnsavedChangesDialog)
                            ((UnsavedChangesDialog)form).Result = SaveOrNot.Save;
                        form.DialogResult = form.CancelButton != null && ((Control)form.CancelButton).Text == "No"
                            ? DialogResult.No : DialogResult.Cancel;
                    }
                }
            };

            // The setting is process-wide, so its value is kept here and restored in the finally
            // block.
            int ignoreReadOnly = AnnotateSettings.Default.IgnoreReadOnly;
            AnnotateSettings.Default.IgnoreReadOnly = 2;
            try
            {
                using (var program = new TestProgram())
                {
                    var picture = program.Open(jpeg);
                    program.Window.Layers[0].Add(Note("the sea", 0.1));
                    timer.Start();
                    // Nothing was written, yet Save still answers null, and the changes stay
                    // unsaved.
                    Assert.Null(program.Workflow.Save(picture));
                    Assert.True(program.Controller.HasUnsavedChanges);
                    // Closing with Save, then cancelling the save-as dialog, keeps the picture open.
                    Assert.False(program.Workflow.ClosePictureIfUnsavedChanges(picture));
                    // Loading another picture over the changes goes the same way, and loads nothing.
                    bool loaded = false;
                    // The load callback must not run, because the save before it was refused.
                    program.Workflow.ProceedWithLoadIfNoChangesOrDiscard(() => loaded = true);
                    Assert.False(loaded);
                    timer.Stop();
                }
                // "Do not ask again" was left unticked, so the next save asks again.
                Assert.Equal(2, AnnotateSettings.Default.IgnoreReadOnly);
            }
            finally
            {
                timer.Dispose();
                AnnotateSettings.Default.IgnoreReadOnly = ignoreReadOnly;
            }

            // Each save first asks whether to make the file writable, then shows the save-as dialog.
            Assert.Equal(8, asked.Count);
            // The count of 8 is 2 for the save, then 3 for closing (the question plus the same
            // two), then 3 for loading. Beyond it, the file is still read-only and byte for byte
            // as before.
            Assert.True(FileUtil.IsReadOnly(jpeg));
            Assert.Equal(before, File.ReadAllBytes(jpeg));
        }

        [Fact]
        public void AnnotationsExportedToAnAmxFileAreImportedIntoAnotherPicture()
        {
            string amx = Path.Combine(dir, "beach.amx");
            string other = Path.Combine(dir, "other.jpg");
            // The copy is taken before any annotation exists, and the first program exports
            // without saving, so the copy starts with no annotations.
            File.Copy(jpeg, other);

            using (var program = new TestProgram())
            {
                var picture = program.Open(jpeg);
                Annotate(program);
                // The lock on the second layer must travel through the .amx file as well.
                program.Controller.LockLayer(picture.Metadata.Layers[1].ID, "secret");
                program.Controller.ExportMetadataToFile(amx);
            }

            using (var program = new TestProgram())
            {
                var picture = program.Open(other);
                Assert.False(picture.Metadata.ContainsAnnotations);
                program.Controller.ImportMetadataFromFile(amx);
                AssertAnnotated(picture.Metadata);
                Assert.True(picture.Metadata.Layers[1].GetInfo().IsLocked);
                // Importing adds the layers to the window, and the imported second layer is the
                // last one there.
                Assert.Contains(program.Window.Layers.Last().Shown, a => a.Text == "the lifeguard");
            }
        }
    }
}
