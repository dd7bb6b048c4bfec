/*
 * A read-only view of a picture: its authors' credentials, whether it has annotations, and its
 * export info, all set once by the constructor.
 */
using System.Collections.Generic;
using Annotate.Core.Domain;

namespace Annotate.Core.View
{
    public class PictureInfo
    {
        private List<Credentials> authorCredentials;

        public IEnumerable<Credentials> AuthorCredentials
        {
            get { return authorCredentials; }
        }

        private bool hasAnnotations;

        public bool HasAnnotations
        {
            get { return hasAnnotations; }
        }

        private readonly ExportInfo info;

        public ExportInfo ExportInfo
        {
            get { return info; }
        }

        public PictureInfo(List<Credentials> authorCredentials, bool hasAnnotations, ExportInfo info)
        {
            // Keeps the caller's list itself rather than a copy, so later changes to that list
            // show through AuthorCredentials.
            this.authorCredentials = authorCredentials;
            this.hasAnnotations = hasAnnotations;
            this.info = info;
        }
    }
}
