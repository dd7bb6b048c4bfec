/*
 * Keeps a list of picture callbacks and runs them, in the order they were added, each time the
 * factory raises BeforePictureLoaded for a picture.
 */
namespace Annotate.WinForms.Export.Modules
{
    using WinForms.Properties;
    using Core.Domain;
    using Core.Util;
    using DrawingEx;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Annotate.Core.Export;
    public class PluginLoader
    {
        private PictureFactory factory;
        private List<Action<Picture>> loaders = new List<Action<Picture>>();

        public PluginLoader(PictureFactory factory)
        {
            this.factory = factory;
            this.factory.BeforePictureLoaded += (sender, e) =>
            {
                var p = e.Value;
                ProcessLoadedPicture(p);
            };
        }

        /// <summary>
        /// Each callback receives the same picture object, so changes made by one are visible to
        /// the ones after it.
        /// </summary>
        private void ProcessLoadedPicture(Picture p)
        {
            foreach (var l in loaders)
            {
                l(p);
            }
        }
        public void Add(Action<Picture> loader)
        {
            loaders.Add(loader);
        }
    }
}
