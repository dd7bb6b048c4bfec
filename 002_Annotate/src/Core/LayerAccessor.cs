/*
 * Binds a layer to an action so that a caller can run that action on the layer later, as many
 * times as AccessLayer is called.
 */
using System;

namespace Annotate.Core
{
    using Annotate.Core.Domain;

    public class LayerAccessor
    {
        private Action<Layer> action;
        private Layer layer;
        /// <summary>
        /// Internal, so only code in this assembly can create an accessor.
        /// </summary>
        internal LayerAccessor(Layer layer, Action<Layer> action)
        {
            this.action = action;
            this.layer = layer;
        }
        public void AccessLayer()
        {
            action(layer);
        }
    }
}
