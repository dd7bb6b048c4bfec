using System;
using System.Xml;
using SE.Halligang.CsXmpToolkit;

namespace Annotate.WinForms.Export.XMP.Schema
{
    /// <summary>
    /// Base for a schema whose simple properties sit directly in the namespace given to the
    /// constructor. Null removes a property, so reading it back gives the same absence.
    /// </summary>
    public class XmpSchemaBase
    {
        private readonly string @namespace;
        private readonly XmpCore core;

        protected XmpSchemaBase(string @namespace, XmpCore core)
        {
            this.@namespace = @namespace;
            this.core = core;
        }

        protected void SetValue(string key, string value)
        {
            if (value != null)
                core.SetProperty(this.@namespace, key, value);
            else
                core.DeleteProperty(this.@namespace, key);
        }

        /// <summary>
        /// Dates are stored as ISO 8601 text, the XMP date form.
        /// </summary>
        protected void SetValue(string key, DateTime? value)
        {
            SetValue(key, value.HasValue ? XmlConvert.ToString(value.Value, XmlDateTimeSerializationMode.RoundtripKind) : null);
        }

        protected string GetValue(string key)
        {
            string val;
            PropertyFlags flags;
            core.GetProperty(this.@namespace, key, out val, out flags);
            return val;
        }

        protected DateTime? ReadDate(string key)
        {
            string val = GetValue(key);
            if (val == null)
                return null;
            return XmlConvert.ToDateTime(val, XmlDateTimeSerializationMode.RoundtripKind);
        }
    }
}
