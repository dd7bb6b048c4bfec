/*
 * A read-only view of a layer's author credentials and two lock flags, hasLock and isLocked. The
 * constructor fixes all three, since no property has a setter.
 */
using Annotate.Core.Domain;

namespace Annotate.Core.View
{
    public class LayerInfo
    {
        private Credentials authorCredentials;

        public Credentials AuthorCredentials
        {
            get { return authorCredentials; }
        }

        private readonly bool hasLock;

        private bool isLocked;

        public bool IsLocked
        {
            get { return isLocked; }
        }

        public bool HasLock
        {
            get { return hasLock; }
        }

        public LayerInfo(Credentials authorCredentials, bool hasLock, bool isLocked)
        {
            this.authorCredentials = authorCredentials;
            this.hasLock = hasLock;
            this.isLocked = isLocked;
        }
    }
}
