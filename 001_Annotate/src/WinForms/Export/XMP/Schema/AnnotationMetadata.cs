using System;
using SE.Halligang.CsXmpToolkit.Schemas;
using SE.Halligang.CsXmpToolkit;

namespace Annotate.WinForms.Export.XMP.Schema
{
    /// <summary>
    /// Stores annotation metadata.
    /// </summary>
    public sealed class AnnotationMetadata
    {
        private XmpCore xmpCore;
        private String xml;

        public string Xml
        {
            get
            {
                return xml;
            }
            // Null removes the InnerXml property instead of writing it, so clearing the
            // annotations leaves no empty entry in the XMP.
            set
            {
                xml = value;

                if (xml != null)
                {
                    xmpCore.SetProperty(Constants.Namespace, "InnerXml", xml);
                }
                else
                {
                    xmpCore.DeleteProperty(Constants.Namespace, "InnerXml");
                }
            }
        }

        /// <summary>
        /// Registers the namespace, then gets properties from supplied XMP, storing XML if any is present.
        /// </summary>
        /// <param name="xmp">A blank or annotated XMP object.</param>
        public AnnotationMetadata(Xmp xmp)
        {
            // The namespace must be registered before any property in it is read or written.
            RegisterNamespace();
            xmpCore = xmp.XmpCore;

            PropertyFlags flags;
            xmpCore.GetProperty(Constants.Namespace, "InnerXml", out xml, out flags);
        }

        /// <summary>
        /// Registers the namespace used for annotations.
        /// </summary>
        /// <returns>The prefix registered for the namespace</returns>
        private static string RegisterNamespace()
        {
            String alias;
            XmpCore.RegisterNamespace(Constants.Namespace, Constants.PreferredPrefix, out alias);
            return alias;
        }
    }
}
