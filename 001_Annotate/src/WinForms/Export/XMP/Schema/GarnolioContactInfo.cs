/*
 * XMP struct with three contact strings, stored as fields of a struct property that belongs to
 * another schema. The constructor reads the fields once. Each setter updates the cached value and
 * writes it through XmpStruct, where null deletes the field. IsEmpty is true only when all three
 * were absent or cleared.
 */
using SE.Halligang.CsXmpToolkit;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Export.XMP.Schema
{
    public class GarnolioContactInfo : XmpStruct
    {
        /// <summary>
        /// Namespace of the struct's own fields, distinct from the parent schema's namespace passed
        /// to the constructor.
        /// </summary>
        static string ns = @"http://schemas.garnolio.org/annotate/ContactInfo/1.0/";
        static string preferredPrefix = @"nci";
        private static string prefix;

        public string GarnolioLogin
        {
            get { return garnolioLogin; }
            set
            {
                garnolioLogin = value;
                SetValue(Schema.GarnolioLogin, value);
            }
        }

        public string RealName
        {
            get { return realName; }
            set
            {
                realName = value;
                SetValue(Schema.RealName, value);
            }
        }

        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                SetValue(Schema.Email, value);
            }
        }

        private string garnolioLogin;
        private string realName;
        private string email;

        /// <summary>
        /// schemaNamespace and structPath locate the parent property holding this struct; ns
        /// qualifies the field names inside it.
        /// </summary>
        public GarnolioContactInfo(XmpCore core, string schemaNamespace, string structPath)
            : base(ns, core, schemaNamespace, structPath)
        {
            this.email = GetValue(Schema.Email);
            this.garnolioLogin = GetValue(Schema.GarnolioLogin);
            this.realName = GetValue(Schema.RealName);
        }

        /// <summary>
        /// AnnotateExportInfo calls this before it creates an instance.
        /// </summary>
        public static void RegisterNamespace()
        {
            XmpCore.RegisterNamespace(ns, preferredPrefix, out prefix);
        }

        public bool IsEmpty()
        {
            // Checks only the cached values, so it reflects the last reads and writes through this
            // object.
            return realName == null && garnolioLogin == null && email == null;
        }

        static class Schema
        {
            public const string GarnolioLogin = "GarnolioLogin";
            public const string RealName = "RealName";
            public const string Email = "Email";
        }
    }
}
