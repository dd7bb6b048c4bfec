/*
 * Lists a watched folder as a source. The constructor fixes a display label from the media type,
 * and CreateSource builds an EyeFiHarvester on the folder. Capture does nothing, and
 * CheckConnection always reports true, so a folder source never makes the controller's refresh
 * treat the list as erred. Equality and the hash code use only the folder path, so views of the
 * same folder are equal even when their media types differ.
 */
using System;
using Annotate.Core.Util;

namespace Annotate.WinForms.TetheredShooting
{
    public class EyeFiSourceView : ISourceView
    {
        private string folder;

        private const string DescriptionJpeg = "Eye-Fi - JPEGs";
        private const string DescriptionRAW = "Eye-Fi - RAWs";
        private const string DescriptionVideo = "Eye-Fi - Videos";
        public string Description { get; private set; }

        public EyeFiSourceView(string eyeFiFolder, MediaType type)
        {
            this.folder = eyeFiFolder;
            SetDescription(type);
        }

        private void SetDescription(MediaType type)
        {
            switch (type)
            {
                case MediaType.Jpeg:
                    Description = DescriptionJpeg;
                    break;
                case MediaType.Video:
                    Description = DescriptionVideo;
                    break;
                case MediaType.Raw:
                    Description = DescriptionRAW;
                    break;
                default:
                    // Any other value makes the constructor throw, so no view exists without a
                    // label.
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        public IImageSource CreateSource()
        {
            return new EyeFiHarvester(folder);
        }

        public void Capture()
        {
        }

        public bool CheckConnection()
        {
            return true;
        }

        public override string ToString()
        {
            return Description;
        }

        public bool Equals(EyeFiSourceView other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static Equals compares the strings ordinally and case-sensitively, so paths
            // differing only in letter case are unequal; two null folders are equal.
            return Equals(other.folder, folder);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps any subclass instance unequal to this type.
            if (obj.GetType() != typeof(EyeFiSourceView)) return false;
            return Equals((EyeFiSourceView)obj);
        }

        public override int GetHashCode()
        {
            // Uses the same field as Equals, so equal views hash alike.
            return (folder != null ? folder.GetHashCode() : 0);
        }
    }
}
