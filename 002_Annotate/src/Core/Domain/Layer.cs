using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Annotate.Core.Util;
using Annotate.Core.View;

namespace Annotate.Core.Domain
{
    /// <summary>
    /// A named set of annotations by one author. A password lock keeps others from adding to it
    /// until it is unlocked with the password.
    /// </summary>
    public class Layer
    {
        private List<Annotation> annotations = new List<Annotation>();
        private bool unlocked;

        public string ID { get; set; }

        public string Name { get; set; }

        public Credentials Author { get; set; }

        /// <summary>
        /// The hash of the lock password; null when the layer has no lock.
        /// </summary>
        public byte[] PasswordHash { get; set; }

        public List<Annotation> Annotations
        {
            get { return annotations; }
            set { annotations = value; }
        }

        [XmlIgnore]
        public List<Annotation> NotesWithCoordinates
        {
            get { return annotations.FindAll(a => a.Type == AnnotationType.NoteWithCoordinates); }
        }

        private bool IsLocked
        {
            get { return HasLock() && !unlocked; }
        }

        public Layer()
        {
            ID = Guid.NewGuid().ToString();
        }

        public void Add(Annotation annotation)
        {
            CheckNotLocked();
            annotations.Add(annotation);
        }

        public Annotation GetAnnotationByID(string id)
        {
            return annotations.Find(a => a.ID == id);
        }

        public Annotation GetAnnotationByType(AnnotationType type)
        {
            return annotations.Find(a => a.Type == type);
        }

        /// <summary>
        /// Without a crop annotation the whole picture is the crop.
        /// </summary>
        public Annotation GetCrop()
        {
            return GetAnnotationByType(AnnotationType.Crop) ?? Annotation.FullCrop;
        }

        public LayerInfo GetInfo()
        {
            return new LayerInfo(Author, HasLock(), IsLocked);
        }

        public bool HasLock()
        {
            return PasswordHash != null;
        }

        public void Lock(string password)
        {
            PasswordHash = HashProvider.HashPassword(password);
            unlocked = false;
        }

        /// <summary>
        /// True when the layer has no lock or the password is right.
        /// </summary>
        public bool Unlock(string password)
        {
            if (HasLock() && (password == null || !HashProvider.IsCorrectPassword(password, PasswordHash)))
            {
                return false;
            }
            unlocked = true;
            return true;
        }

        public void RemoveLock()
        {
            CheckNotLocked();
            PasswordHash = null;
        }

        private void CheckNotLocked()
        {
            if (IsLocked)
            {
                throw new LayerProtectionViolationException(this);
            }
        }
    }
}
