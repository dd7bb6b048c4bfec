using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Annotate.Core.Domain;
using Annotate.WinForms.Export;
using Annotate.WinForms.Export.XMP;
using Annotate.WinForms.Export.XMP.Schema;
using SE.Halligang.CsXmpToolkit.Schemas;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Annotations kept as XMP inside a JPEG, written and read the way XmpAccessor joins Converter,
    /// the schemas and KeywordWriter (XmpAccessor itself still waits for ExifHelper and the trial
    /// controller).
    /// </summary>
    public class XmpTests : IDisposable
    {
        readonly string path = Path.Combine(Path.GetTempPath(), "xmp-" + Guid.NewGuid() + ".jpg");

        public XmpTests()
        {
            using (var bitmap = new Bitmap(400, 200))
                bitmap.Save(path, ImageFormat.Jpeg);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        class WordExtractor : IKeywordExtractor
        {
            public List<string> ExtractKeywords(string text)
            {
                return text.Split(' ').ToList();
            }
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
            first.Add(new Annotation { Type = AnnotationType.Metadata, Text = "general comment" });
            var second = new Layer { ID = "layer-2", Author = new Credentials("bob", "Bob Jones", "bob@example.org") };
            second.Add(Note(AnnotationType.Pointer, "a pointer to the Brücke", 0.5, 0));
            second.Add(Note(AnnotationType.Highlighted, "highlighted", 0, 0.25));
            metadata.AddLayer(first);
            metadata.AddLayer(second);
            metadata.ExportInfo = new ExportInfo("original.jpg", new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc), "1.1",
                new Credentials("ann", "Ann Smith", "ann@example.org"));
            return metadata;
        }

        /// <summary>The steps of XmpAccessor.WriteMetadata that build today.</summary>
        void Write(Metadata metadata)
        {
            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
            {
                var imageMap = Converter.ConvertToImageMap(metadata, xmp);
                imageMap.Version = "1.1";
                var info = new AnnotateExportInfo(xmp.XmpCore);
                info.AnnotateVersion = metadata.ExportInfo.AnnotateVersion;
                info.Author.Email = metadata.ExportInfo.Author.Email;
                info.Author.GarnolioLogin = metadata.ExportInfo.Author.GarnolioLogin;
                info.Author.RealName = metadata.ExportInfo.Author.RealName;
                info.ExportedOn = metadata.ExportInfo.ExportedOn;
                info.OriginalFileName = metadata.ExportInfo.OriginalFileName;
                KeywordWriter.WriteIptcKeywords(metadata, xmp, new NullKeywordExtractor());
                Assert.True(xmp.CanSave());
                xmp.Save();
            }
        }

        /// <summary>The steps of XmpAccessor.ReadMetadata.</summary>
        List<Layer> Read(out ImageMap map, out AnnotateExportInfo info)
        {
            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadOnly))
            {
                map = new ImageMap(xmp);
                info = new AnnotateExportInfo(xmp.XmpCore);
                return new Converter(map).ConvertToAnnotations();
            }
        }

        [Fact]
        public void NotesOnTwoLayers_AreSavedInTheFileAndReadBack()
        {
            Write(TwoLayers());
            // Exporting again replaces the areas instead of adding to them.
            Write(TwoLayers());

            ImageMap map;
            AnnotateExportInfo info;
            var layers = Read(out map, out info);

            Assert.Equal("1.1", map.Version);
            Assert.Equal(new Size(400, 200), map.ImageSize.ToSize());
            Assert.Equal(new[] { "layer-1", "layer-2" }, layers.Select(l => l.ID).OrderBy(id => id));
            var first = layers.Single(l => l.ID == "layer-1");
            var second = layers.Single(l => l.ID == "layer-2");
            Assert.Equal(2, first.Annotations.Count);
            Assert.Equal(2, second.Annotations.Count);

            var box = first.GetAnnotationByType(AnnotationType.Box);
            Assert.Equal("a box", box.Text);
            Assert.Equal(new[] { 0.25, 0.5, 0.25, 0.5 }, new[] { box.RelativeX, box.RelativeY, box.RelativeWidth, box.RelativeHeight });
            var pointer = second.GetAnnotationByType(AnnotationType.Pointer);
            Assert.Equal("a pointer to the Brücke", pointer.Text);
            Assert.Equal(0.5, pointer.RelativeX);
            Assert.Equal("highlighted", second.GetAnnotationByType(AnnotationType.Highlighted).Text);

            // The creator stored is the last layer's author, and the general comment goes to the
            // first layer read back.
            Assert.Equal("bob", map.CreatorContact.GarnolioLogin);
            Assert.Equal("general comment", layers[0].GetAnnotationByType(AnnotationType.Metadata).Text);

            Assert.False(info.IsEmpty());
            Assert.Equal("original.jpg", info.OriginalFileName);
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc), info.ExportedOn.Value.ToUniversalTime());
            Assert.Equal("Ann Smith", info.Author.RealName);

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
            Write(metadata);

            ImageMap map;
            AnnotateExportInfo info;
            var layer0 = Assert.Single(Read(out map, out info));
            Assert.Equal("general comment", layer0.GetAnnotationByType(AnnotationType.Metadata).Text);
        }

        [Fact]
        public void Reading_AFileWithoutSizeGivesNoLayers_AndAreasWithoutSemanticsAreSkipped()
        {
            ImageMap map;
            AnnotateExportInfo info;
            Assert.Null(Read(out map, out info));
            Assert.True(info.IsEmpty());

            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
            {
                var imageMap = new ImageMap(xmp);
                imageMap.ImageSize.SetDimensions(400, 200, "pixel");
                imageMap.Areas.Add(new Area(ShapeType.Polygon, new[] { 1, 2, 3, 4 }, new LangEntry[0],
                    new[] { new LangEntry("en", "unknown") }, "", ShapeSemantics.None, "a1", "lost-layer"));
                xmp.Save();
            }
            var layers = Read(out map, out info);
            Assert.Empty(layers);
        }

        [Fact]
        public void KeywordWriter_AddsEachNewKeywordOnceWhateverItsCase_AndKeepsTheOldOnes()
        {
            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
            {
                new Iptc(xmp).Keywords.Add("Beach");
                xmp.Save();
            }
            var metadata = new Metadata();
            var layer = new Layer();
            layer.Add(new Annotation { Type = AnnotationType.Note, Text = "beach Sunset sunset" });
            layer.Add(new Annotation { Type = AnnotationType.TitleAnnotation, Text = "Holiday" });
            metadata.AddLayer(layer);

            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
            {
                KeywordWriter.WriteIptcKeywords(metadata, xmp, new WordExtractor());
                xmp.Save();
            }
            using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadOnly))
                Assert.Equal(new[] { "Beach", "Sunset", "Holiday" }, new Iptc(xmp).Keywords);
        }
    }
}
