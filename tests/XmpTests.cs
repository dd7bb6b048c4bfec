using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Annotate.Core.Domain;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Export.XMP;
using SE.Halligang.CsXmpToolkit.Schemas;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Annotations and their keywords kept as XMP inside a JPEG, through XmpAccessor as
    /// JpegImageXmp uses it.
    /// </summary>
    public class XmpTests : IDisposable
    {
        readonly string path = Path.Combine(Path.GetTempPath(), "xmp-" + Guid.NewGuid() + ".jpg");

        public XmpTests()
        {
            TestProgram.MakeJpeg(path);
            // As MainForm's constructor does: a save takes keywords from the notes only while
            // expert features are available.
            TrialController.Instance.StartTrial();
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        static Annotation Note(AnnotationType type, string text, double x, double y)
        {
            return new Annotation { Type = type, Text = text, RelativeX = x, RelativeY = y, RelativeWidth = 0.25, RelativeHeight = 0.5 };
        }

        static Metadata TwoLayers()
        {
            var metadata = new Metadata();
            metadata.PictureData = new PictureData("", () => new Size(400, 200));
            var first = new Layer { ID = "layer-1", Author = new Credentials("ann", "Ann Smith", "ann@example.org") };
            first.Add(Note(AnnotationType.Box, "a box", 0.25, 0.5));
            first.Add(Note(AnnotationType.Note, "beach, Sunset; sunset", 0.5, 0.5));
            first.Add(new Annotation { Type = AnnotationType.Metadata, Text = "Holiday" });
            var second = new Layer { ID = "layer-2", Author = new Credentials("bob", "Bob Jones", "bob@example.org") };
            second.Add(Note(AnnotationType.Pointer, "a pointer to the Brücke", 0.5, 0));
            second.Add(Note(AnnotationType.Highlighted, "highlighted", 0, 0.25));
            metadata.AddLayer(first);
            metadata.AddLayer(second);
            metadata.ExportInfo = new ExportInfo("original.jpg", new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc), "1.1",
                new Credentials("ann", "Ann Smith", "ann@example.org"));
            return metadata;
        }

        [Fact]
        public void NotesOnTwoLayersAndTheirKeywords_AreSavedInTheFileAndReadBack()
        {
            // A keyword the file had already.
            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
            {
                new Iptc(xmp).Keywords.Add("Beach");
                xmp.Save();
            }

            new XmpAccessor(path).WriteMetadata(TwoLayers());
            // Saving again replaces the areas instead of adding to them, and adds no keyword twice.
            new XmpAccessor(path).WriteMetadata(TwoLayers());
            var metadata = new XmpAccessor(path).ReadMetadata();

            Assert.Equal("1.1", metadata.Version);
            Assert.Equal(new Size(400, 200), metadata.PictureData.PictureSize);
            Assert.Equal(new[] { "layer-1", "layer-2" }, metadata.Layers.Select(l => l.ID).OrderBy(id => id));
            var first = metadata.GetLayerById("layer-1");
            var second = metadata.GetLayerById("layer-2");
            Assert.Equal(2, second.Annotations.Count);

            var box = first.GetAnnotationByType(AnnotationType.Box);
            Assert.Equal("a box", box.Text);
            Assert.Equal(new[] { 0.25, 0.5, 0.25, 0.5 }, new[] { box.RelativeX, box.RelativeY, box.RelativeWidth, box.RelativeHeight });
            var pointer = second.GetAnnotationByType(AnnotationType.Pointer);
            Assert.Equal("a pointer to the Brücke", pointer.Text);
            Assert.Equal(0.5, pointer.RelativeX);
            Assert.Equal("highlighted", second.GetAnnotationByType(AnnotationType.Highlighted).Text);
            // The comment on the whole picture goes to the first layer read back.
            Assert.Equal("Holiday", metadata.Layers[0].GetAnnotationByType(AnnotationType.Metadata).Text);

            Assert.Equal("original.jpg", metadata.ExportInfo.OriginalFileName);
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc), metadata.ExportInfo.ExportedOn.Value.ToUniversalTime());
            Assert.Equal("Ann Smith", metadata.ExportInfo.Author.RealName);

            // Each new keyword once whatever its case, from the notes of the first layer and its
            // title, after the old ones.
            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadOnly))
                Assert.Equal(new[] { "Beach", "Sunset", "Holiday" }, new Iptc(xmp).Keywords);

            // The picture itself is still a JPEG that loads.
            using (var image = Image.FromFile(path))
                Assert.Equal(new Size(400, 200), image.Size);
        }

        [Fact]
        public void AComment_OnTheWholePictureWithoutNotes_IsReadBack()
        {
            var metadata = TwoLayers();
            foreach (var layer in metadata.Layers)
                layer.Annotations.RemoveAll(a => a.Type != AnnotationType.Metadata);
            new XmpAccessor(path).WriteMetadata(metadata);

            var layer0 = Assert.Single(new XmpAccessor(path).ReadMetadata().Layers);
            Assert.Equal("Holiday", layer0.GetAnnotationByType(AnnotationType.Metadata).Text);
        }
    }
}
