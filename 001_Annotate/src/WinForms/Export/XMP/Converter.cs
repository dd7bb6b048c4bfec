/*
 * Converts between the XMP image map schema and the application's annotation layers. For reading,
 * the constructor captures the map's general comments, creator contact and image size.
 * ConvertToAnnotations then turns each area into an annotation on a layer keyed by the area's
 * layer ID, creating layers on demand, and puts the general comments on the first layer. For
 * writing, the static ConvertToImageMap rebuilds all areas of an image map from the metadata's
 * layers, in pixel coordinates against the picture size. Both directions use mirrored
 * type-to-semantics mappings and the same x, y, width, height coordinate order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Export.MetadataExport;
using Annotate.WinForms.Export.XMP.Schema;
using SE.Halligang.CsXmpToolkit;
using SE.Halligang.CsXmpToolkit.Schemas;
using Area = SE.Halligang.CsXmpToolkit.Schemas.Area;

namespace Annotate.WinForms.Export.XMP
{
    /// <summary>
    /// Reads one image map into layers; the layers dictionary is instance state reused across
    /// calls.
    /// </summary>
    public class Converter
    {
        private readonly SE.Halligang.CsXmpToolkit.Schemas.ImageMap map;
        private Credentials author;

        /// <summary>
        /// Built from the map's image size and left null when that size is missing, which is why
        /// ConvertToAnnotations checks valid first.
        /// </summary>
        private AnnotationTransform transform;
        private string generalComments;
        /// <summary>
        /// Keyed by the area's layer ID, so areas sharing an ID end up on the same layer.
        /// </summary>
        private Dictionary<string, Layer> layers = new Dictionary<string, Layer>();
        private bool valid = true;

        public Converter(SE.Halligang.CsXmpToolkit.Schemas.ImageMap map)
        {
            this.map = map;
            this.generalComments = map.GeneralComments;
            var credentials = map.CreatorContact;
            // Missing contact fields become empty strings before being handed to Credentials.
            this.author = new Credentials(credentials.GarnolioLogin ?? "", credentials.RealName ?? "", credentials.Email ?? "");
            Dimensions imageSize = map.ImageSize;
            if (imageSize.Width == null || imageSize.Height == null)
            { /* image size is mandatory */
                valid = false;
                return;
            }
            this.transform = new AnnotationTransform(imageSize.ToSize());
        }

        /// <summary>
        /// Returns null when the map had no image size; otherwise one layer per distinct layer ID
        /// among kept areas, plus one extra layer when there are only general comments.
        /// </summary>
        public List<Layer> ConvertToAnnotations()
        {
            if (!valid)
                return null;
            // Cleared so a second call rebuilds the layers instead of adding the same annotations
            // again.
            layers.Clear();
            foreach (var area in map.Areas)
            {
                AssertValid(area);
                Layer targetLayer;
                Annotation ann = ConvertAreaToAnnotation(area, out targetLayer);
                if (ann != null)
                    targetLayer.Add(ann);
            }

            // A comment on the whole picture without areas still needs a layer to be kept on.
            if (layers.Count == 0 && !string.IsNullOrEmpty(generalComments))
                GetTargetLayer(Guid.NewGuid().ToString());
            var result = new List<Layer>(this.layers.Values);
            // General comments are applied after the list is built because they go on result[0];
            // an empty list gets none.
            AddGeneralComments(result);
            return result;
        }

        /// <summary>
        /// General comments are kept as a single Metadata annotation on the first layer. An
        /// existing one is overwritten, not duplicated.
        /// </summary>
        private void AddGeneralComments(List<Layer> result)
        {
            if (result.Count > 0)
            {
                Layer firstLayer = result[0];
                var generalComments = firstLayer.GetAnnotationByType(AnnotationType.Metadata);
                if (generalComments == null)
                {
                    var ann = Annotation.DefaultMetadata;
                    ann.Text = this.generalComments;
                    firstLayer.Add(ann);
                }
                else
                {
                    generalComments.Text = this.generalComments;
                }
            }
        }

        private Annotation ConvertAreaToAnnotation(Area a, out Layer targetLayer)
        {
            var coords = a.Cords;
            // Only the first description entry becomes the text. An empty text (a crop's) is not
            // kept by the XMP toolkit, so such an area has no description.
            string layerID = a.LayerID;
            string text = a.Description.Length > 0 ? a.Description[0].Value : "";
            // A crop is the one area written as a rectangle (see GetArea).
            AnnotationType? type = a.Shape == ShapeType.Rectangle ? AnnotationType.Crop : ConvertAnnType(a.AnnotationType);
            // Unknown semantics skip the area, and GetTargetLayer is only reached after this
            // check, so a skipped area never creates an empty layer.
            if (type == null) { targetLayer = null; return null; /* ignore this annotation */ }
            targetLayer = GetTargetLayer(layerID);
            // Coordinates are read in the order GetAbsoluteCoords writes them (x, y, width, height
            // in pixels) and made relative against the map's image size.
            var ann = new Annotation
            {
                Type = type.Value,
                Text = text,
                ID = a.ID,
                RelativeX = transform.ToRelativeXCoordinate(coords[0]),
                RelativeY = transform.ToRelativeYCoordinate(coords[1]),
                RelativeWidth = transform.ToRelativeWidth(coords[2]),
                RelativeHeight = transform.ToRelativeHeight(coords[3]),
            };
            return ann;
        }

        /// <summary>
        /// Get-or-create; every new layer carries the map's single creator as author.
        /// </summary>
        private Layer GetTargetLayer(string layerID)
        {
            Layer targetLayer;
            if (!layers.TryGetValue(layerID, out targetLayer))
            {
                targetLayer = new Layer { ID = layerID, Author = this.author };
                layers[layerID] = targetLayer;
            }
            return targetLayer;
        }

        /// <summary>
        /// Inverse of the switch in GetArea: Area semantics read back as Highlighted and Highlight
        /// as Box; anything else returns null and the area is dropped.
        /// </summary>
        private static AnnotationType? ConvertAnnType(ShapeSemantics semantics)
        {
            switch (semantics)
            {
                case ShapeSemantics.Area:
                    return AnnotationType.Highlighted; 
                case ShapeSemantics.Highlight:
                    return AnnotationType.Box;
                case ShapeSemantics.Pointer:
                    return AnnotationType.Pointer;
                default:
                    return null;
            }
        }

        private static void AssertValid(Area a)
        {
            var title = a.Title;
            var description = a.Description;
        }

        /// <summary>
        /// Builds an image map over the given Xmp with the image size in pixels; each kept
        /// annotation is stored with absolute coordinates computed against the picture size.
        /// </summary>
        public static SE.Halligang.CsXmpToolkit.Schemas.ImageMap ConvertToImageMap(Metadata metadata, Xmp xmp)
        {
            var res = new SE.Halligang.CsXmpToolkit.Schemas.ImageMap(xmp);
            Size picSize = metadata.PictureData.PictureSize;
            res.ImageSize.SetDimensions(picSize.Width, picSize.Height, "pixel");
            // Cleared so areas from an earlier save are not kept next to the new ones.
            res.Areas.Clear();
            IAnnotationTransform transform = new AnnotationTransform(picSize);
            foreach (var layer in metadata.Layers)
            {
                /* storing author for last layer in xmp */
                if (layer.Author != null)
                {
                    res.CreatorContact.Email = layer.Author.Email;
                    res.CreatorContact.GarnolioLogin = layer.Author.GarnolioLogin;
                    res.CreatorContact.RealName = layer.Author.RealName;
                }
                var generalComments = layer.GetAnnotationByType(AnnotationType.Metadata);
                // As with the author, a later layer's Metadata annotation overwrites an earlier
                // one's comments.
                if (generalComments != null)
                    res.GeneralComments = generalComments.Text;
                foreach (var ann in layer.Annotations)
                {
                    // Only these three types and a crop smaller than the picture become areas.
                    // The Metadata annotation travels separately through GeneralComments.
                    switch (ann.Type)
                    {
                        case AnnotationType.Crop:
                            // A crop covering the full picture is not written, so reading the map
                            // back yields no crop for it.
                            if (!Annotation.IsFullCrop(ann)) res.Areas.Add(GetArea(layer, ann, transform));
                            break;
                        case AnnotationType.Highlighted:
                        case AnnotationType.Box:
                        case AnnotationType.Pointer:
                            Area area = GetArea(layer, ann, transform);
                            res.Areas.Add(area);
                            break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// The title entry holds the annotation type name and the description entry holds its text,
        /// both tagged en.
        /// </summary>
        private static Area GetArea(Layer layer, Annotation ann, IAnnotationTransform transform)
        {
            var layerID = layer.ID;
            int[] absoluteCoords = GetAbsoluteCoords(ann, transform);
            LangEntry location = new LangEntry("en", ann.Type.ToString());
            LangEntry description = new LangEntry("en", ann.Text);
            // by default interpret annotation as ShapeSemantics.Area
            var semantics = ShapeSemantics.Area;
            switch (ann.Type)
            {
                case AnnotationType.Highlighted:
                    semantics = ShapeSemantics.Area;
                    break;
                case AnnotationType.Box:
                    semantics = ShapeSemantics.Highlight;
                    break;
                case AnnotationType.Pointer:
                    semantics = ShapeSemantics.Pointer;
                    break;
            }
            // Only a crop is written as a rectangle; ConvertAreaToAnnotation recognises crops by
            // this shape, since their semantics stay at the default Area.
            var area = new Area(ann.Type == AnnotationType.Crop ? ShapeType.Rectangle : ShapeType.Polygon, absoluteCoords, new LangEntry[] { location }, new LangEntry[] { description }, "", semantics, ann.ID, layer.ID);
            return area;
        }

        /// <summary>
        /// Takes the annotation's absolute pixel rectangle and flattens it as x, y, width, height.
        /// </summary>
        private static int[] GetAbsoluteCoords(Annotation annotation, IAnnotationTransform transform)
        {
            Rectangle rect = annotation.GetRectangle(transform);
            int x = rect.X;
            int y = rect.Y;
            int width = rect.Width; 
            int height = rect.Height;
            return new[] { x, y, width, height };
        }

        /// <summary>
        /// Moves annotations kept as XML in the older AnnotationMetadata schema into the image map.
        /// When FromXmlString yields metadata, the XML property is cleared, the Xmp is saved and
        /// true is returned. With no XML, or a null parse result, res stays null and false is
        /// returned without saving.
        /// </summary>
        public static bool TryConvertFromOldFormat(Xmp xmp, out Metadata res)
        {
            AnnotationMetadata anns = new AnnotationMetadata(xmp);
            string xml = anns.Xml;
            res = null;
            if (xml != null)
            {
                res = Metadata.FromXmlString(xml);
                if (res != null)
                {
                    // ok, successful conversion
                    ConvertToImageMap(res, xmp);
                    /* remove old xml */
                    anns.Xml = null;
                    xmp.Save();
                    return true;
                }
            }
            return false;
        }

        public ExportInfo GetExportInfo()
        {
            return null;
        }
    }
}
