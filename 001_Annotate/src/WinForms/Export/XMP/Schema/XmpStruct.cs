/*
 * Base class for an XMP property whose value is a struct. It keeps the core together with the
 * struct's location: the parent schema namespace, the property path and the namespace of its
 * fields. Subclasses read and write individual fields by key through the two helpers.
 */
using SE.Halligang.CsXmpToolkit;

namespace Annotate.WinForms.Export.XMP.Schema
{
    public class XmpStruct
    {
        private readonly string @namespace;
        private readonly XmpCore core;
        private readonly string schemaNamespace;
        private readonly string structPath;

        protected XmpStruct(string @namespace, XmpCore core, string schemaNamespace, string structPath)
        {
            this.@namespace = @namespace;
            this.core = core;
            this.schemaNamespace = schemaNamespace;
            this.structPath = structPath;
        }

        protected void SetValue(string key, string value)
        {
            // A null value deletes the field instead of storing an empty string, so a later
            // GetValue and the subclasses' IsEmpty checks see it as absent.
            if (value != null)
                core.SetStructField(this.schemaNamespace, this.structPath, this.@namespace, key, value, PropertyFlags.None);
            else
                core.DeleteStructField(this.schemaNamespace, this.structPath, this.@namespace, key);
        }

        protected string GetValue(string key)
        {
            string val;
            PropertyFlags flags;
            // The property flags are read but not used; only the string value is returned.
            core.GetStructField(this.schemaNamespace, this.structPath, this.@namespace, key, out val, out flags);
            return val;
        }
    }
}
