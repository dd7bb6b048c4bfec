using System;
using Annotate.Core.Domain;

namespace Annotate.Core
{
    /// <summary>
    /// Thrown when a locked layer is changed before it is unlocked.
    /// </summary>
    public class LayerProtectionViolationException : Exception
    {
        public LayerProtectionViolationException(Layer layer)
            : base("The layer '" + layer.Name + "' is locked.")
        {
        }
    }
}
