/*
 * Holds everything stored with a picture (layers, their annotations, the lock and export info) and
 * turns it to and from XML through GenericXmlSerializer. An instance is built in one of two ways.
 * The parameterless constructor serves the serializer. The Picture constructor seeds one default
 * layer and binds the parent. The parent and PictureData are not part of the XML, so a loaded
 * instance has PictureData null and SupportsExif true until BindParent is called. Layer and
 * annotation edits find the layer with GetLayerById. Every edit except DeleteLayer dereferences
 * the result, so an unknown layer ID throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;
using Annotate.Core.View;

namespace Annotate.Core.Domain
{
    /// <summary>
    /// Everything Annotate stores with a picture: its layers and their annotations, the lock and
    /// the export information. Saved as XML.
    /// </summary>
    public class Metadata
    {
        public const string CurrentVersion = "1.1";

        /// <summary>
        /// Starts empty, so a parameterless instance can take layers before any XML is read.
        /// </summary>
        private List<Layer> layers = new List<Layer>();
        /// <summary>
        /// Private, so it is not written to the XML; only BindParent sets it.
        /// </summary>
        private Picture parent;

        public List<Layer> Layers
        {
            get { return layers; }
            set { layers = value; }
        }

        public string Version { get; set; }

        public ExportInfo ExportInfo { get; set; }

        public bool Locked { get; set; }

        /// <summary>
        /// Who locked the metadata.
        /// </summary>
        public Credentials LockedBy { get; set; }

        /// <summary>
        /// Not stored; BindParent rebuilds it from the parent picture.
        /// </summary>
        [XmlIgnore]
        public PictureData PictureData { get; set; }

        public Metadata()
        {
            Version = CurrentVersion;
        }

        /// <summary>
        /// New metadata for a picture: one layer by the current user holding an empty metadata
        /// text.
        /// </summary>
        public Metadata(Picture parent) : this()
        {
            var layer = new Layer { Name = "Default", Author = UserIdentity.Current.Credentials };
            layer.Add(Annotation.DefaultMetadata);
            AddLayer(layer);
            // A null picture leaves PictureData null.
            BindParent(parent);
        }

        public void BindParent(Picture picture)
        {
            parent = picture;
            if (picture != null)
            {
                // The lambda reads picture.Contents.Size on every PictureSize read, so the size
                // follows the current contents, while the location is taken once here.
                PictureData = new PictureData(picture.Location, () => picture.Contents.Size);
            }
        }

        [XmlIgnore]
        public bool SupportsExif
        {
            // Without a bound parent, EXIF support is assumed.
            get { return parent == null || parent.SupportsExif; }
        }

        /// <summary>
        /// True when some layer holds a note, a metadata text or a crop smaller than the picture.
        /// </summary>
        [XmlIgnore]
        public bool ContainsAnnotations
        {
            get
            {
                foreach (Layer layer in layers)
                {
                    foreach (Annotation annotation in layer.Annotations)
                    {
                        // A metadata annotation counts only with non-empty text; any other
                        // annotation counts unless it is a Crop covering the whole picture. A
                        // layer holding an empty metadata text and a full crop gives false; one
                        // added note makes it true.
                        if (annotation.Type == AnnotationType.ImageMetadata ? !string.IsNullOrEmpty(annotation.Text)
                            : annotation.Type != AnnotationType.Crop || !Annotation.IsFullCrop(annotation))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        [XmlIgnore]
        public PictureInfo Info
        {
            get
            {
                // Layers without an author are skipped; the same author on two layers appears
                // twice.
                var authors = new List<Credentials>();
                foreach (Layer layer in layers)
                {
                    if (layer.Author != null)
                    {
                        authors.Add(layer.Author);
                    }
                }
                return new PictureInfo(authors, ContainsAnnotations, ExportInfo);
            }
        }

        public string GetVersion()
        {
            return Version;
        }

        #region Layers

        public void AddLayer(Layer layer)
        {
            layers.Add(layer);
        }

        public void DeleteLayer(string layerId)
        {
            // Removes every layer with that ID; an unknown ID changes nothing.
            layers.RemoveAll(l => l.ID == layerId);
        }

        public Layer GetLayerById(string layerId)
        {
            // First layer with that ID, or null.
            return layers.Find(l => l.ID == layerId);
        }

        public void ChangeLayerName(string layerId, string name)
        {
            GetLayerById(layerId).Name = name;
        }

        #endregion

        #region Annotations

        public void DeleteAnnotation(Annotation annotation, string layerId)
        {
            // Matches by annotation ID, so a copy of the annotation removes the stored one.
            GetLayerById(layerId).Annotations.RemoveAll(a => a.ID == annotation.ID);
        }

        public void UpdateAnnotationByID(string layerId, Annotation annotation)
        {
            Update(GetLayerById(layerId).GetAnnotationByID(annotation.ID), annotation);
        }

        public void UpdateAnnotationByType(string layerId, Annotation annotation)
        {
            Update(GetLayerById(layerId).GetAnnotationByType(annotation.Type), annotation);
        }

        private static void Update(Annotation target, Annotation source)
        {
            // Nothing happens when no annotation matched or when source is the stored object
            // itself.
            if (target != null && target != source)
            {
                target.Update(source);
                // Text is assigned after Update, so target ends with the source's text.
                target.Text = source.Text;
            }
        }

        /// <summary>
        /// Sets the text of the layer's metadata annotation; false when it was already that text.
        /// </summary>
        public bool UpdateMetadataText(string layerId, string text)
        {
            Layer layer = GetLayerById(layerId);
            Annotation metadata = layer.GetAnnotationByType(AnnotationType.ImageMetadata);
            // A missing metadata annotation is added before the comparison, so the layer gains one
            // even when the method returns false.
            if (metadata == null)
            {
                metadata = Annotation.DefaultMetadata;
                layer.Add(metadata);
            }
            if (metadata.Text == text)
            {
                return false;
            }
            metadata.Text = text;
            return true;
        }

        /// <summary>
        /// The given crop replaces the layer's crop.
        /// </summary>
        public void SetCrop(Annotation crop, string layerId)
        {
            Layer layer = GetLayerById(layerId);
            // Every existing crop goes first, so the given crop is the only one among those the
            // layer held.
            layer.Annotations.RemoveAll(a => a.Type == AnnotationType.Crop);
            layer.Add(crop);
        }

        #endregion

        #region Lock

        public void Lock()
        {
            Locked = true;
            LockedBy = UserIdentity.Current.Credentials;
        }

        public void Unlock()
        {
            Locked = false;
            LockedBy = null;
        }

        public bool IsLockedByCurrentUser()
        {
            Credentials user = UserIdentity.Current.Credentials;
            // Credentials are compared field by field, not by reference. A lock with no LockedBy
            // never counts as the current user's, so IsLockedForCurrentUser is true for it.
            return Locked && LockedBy != null && user != null &&
                   LockedBy.GarnolioLogin == user.GarnolioLogin && LockedBy.RealName == user.RealName &&
                   LockedBy.Email == user.Email;
        }

        public bool IsLockedForCurrentUser()
        {
            return Locked && !IsLockedByCurrentUser();
        }

        #endregion

        #region Xml

        public string ToXmlString()
        {
            using (var writer = new StringWriter())
            {
                Save(writer);
                return writer.ToString();
            }
        }

        public void Save(TextWriter writer)
        {
            new GenericXmlSerializer<Metadata>().Save(this, writer);
        }

        public static Metadata FromXmlString(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // The result has no parent; call BindParent before using PictureData.
                return new GenericXmlSerializer<Metadata>().Load(reader);
            }
        }

        /// <summary>
        /// Null when the accessor finds no metadata.
        /// </summary>
        public static Metadata Load(MetadataAccessor accessor)
        {
            // The accessor decides where the metadata lives; ExifAccessor returns null when its
            // tag is absent.
            return accessor.ReadMetadata();
        }

        #endregion
    }
}
