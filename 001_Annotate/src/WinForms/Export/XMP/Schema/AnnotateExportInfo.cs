/*
 * XMP schema that records details of an export: the original file name, export time, program
 * version and an author contact struct, all under their own namespace. The constructor registers
 * the namespaces and then loads the current values into fields. Each setter updates its field and
 * writes the value through SetValue, so the fields and the XMP stay in step. IsEmpty reports
 * whether nothing at all was found.
 */
using System;
using SE.Halligang.CsXmpToolkit;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Export.XMP.Schema
{
    public class AnnotateExportInfo : XmpSchemaBase
    {
        private static string prefix;

        public string OriginalFileName
        {
            get { return originalFileName; }
            set
            {
                originalFileName = value;
                SetValue(Schema.OriginalFileName, value);
            }
        }

        public DateTime? ExportedOn
        {
            get { return exportedOn; }
            set
            {
                exportedOn = value;
                SetValue(Schema.ExportedOn, value);
            }
        }

        public string AnnotateVersion
        {
            get { return annotateVersion; }
            set
            {
                annotateVersion = value;
                SetValue(Schema.AnnotateVersion, value);
            }
        }

        public GarnolioContactInfo Author
        {
            get { return author; }
        }

        /// <summary>
        /// Namespace URI under which every property of this schema is stored.
        /// </summary>
        static string ns = @"http://schemas.garnolio.org/annotate/ExportInfo/1.0";
        static string preferredPrefix = @"ei";
        private GarnolioContactInfo author;
        private string originalFileName;
        private string annotateVersion;
        private DateTime? exportedOn;

        public AnnotateExportInfo(XmpCore xmpCore)
            : base(ns, xmpCore)
        {
            RegisterNamespace();
            // The author struct's fields live in a separate namespace, which is registered before
            // that struct reads them.
            GarnolioContactInfo.RegisterNamespace();
            this.annotateVersion = GetValue(Schema.AnnotateVersion);
            this.exportedOn = ReadDate(Schema.ExportedOn);
            this.originalFileName = GetValue(Schema.OriginalFileName);
            // The author is a struct stored under this schema's Author property, so it is always
            // created, even when the XMP holds no such property.
            this.author = new GarnolioContactInfo(xmpCore, ns, Schema.Author);
        }

        private static void RegisterNamespace()
        {
            XmpCore.RegisterNamespace(ns, preferredPrefix, out prefix);
        }

        public bool IsEmpty()
        {
            // Relies on author never being null, which the constructor guarantees.
            return originalFileName == null && exportedOn == null && annotateVersion == null && author.IsEmpty();
        }

        static class Schema
        {
            public const string OriginalFileName = "OriginalFileName";
            public const string ExportedOn = "ExportedOn";
            public const string AnnotateVersion = "AnnotateVersion";
            public const string Author = "Author";

        }
    }
}
