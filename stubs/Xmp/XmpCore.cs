// Stand-in for SE.Halligang.CsXmpToolkit.XmpCore and PropertyFlags: the XMP data model of one
// packet, held by Exempi (libexempi8). Only the members the program calls, plus the array and
// language helpers that the stand-in schemas use.
using System;

namespace SE.Halligang.CsXmpToolkit
{
	/// <summary>Option bits of an XMP property.</summary>
	[Flags]
	public enum PropertyFlags
	{
		None = 0
	}

	public sealed class XmpCore
	{
		internal IntPtr Handle { get; private set; }

		static XmpCore()
		{
			Exempi.Init();
		}

		internal XmpCore(IntPtr handle)
		{
			Handle = handle;
		}

		public static bool RegisterNamespace(string namespaceUri, string suggestedPrefix, out string registeredPrefix)
		{
			IntPtr s = Exempi.xmp_string_new();
			try
			{
				bool ok = Exempi.xmp_register_namespace(namespaceUri, suggestedPrefix, s);
				registeredPrefix = Exempi.ToString(s);
				return ok;
			}
			finally
			{
				Exempi.xmp_string_free(s);
			}
		}

		public void SetProperty(string schemaNamespace, string propertyName, string value)
		{
			Check(Exempi.xmp_set_property(Handle, schemaNamespace, propertyName, value, 0));
		}

		public void DeleteProperty(string schemaNamespace, string propertyName)
		{
			Exempi.xmp_delete_property(Handle, schemaNamespace, propertyName);
		}

		/// <summary>False, with a null value, when the property is absent.</summary>
		public bool GetProperty(string schemaNamespace, string propertyName, out string value, out PropertyFlags options)
		{
			IntPtr s = Exempi.xmp_string_new();
			try
			{
				int bits;
				bool found = Exempi.xmp_get_property(Handle, schemaNamespace, propertyName, s, out bits);
				value = found ? Exempi.ToString(s) : null;
				options = found ? (PropertyFlags)bits : PropertyFlags.None;
				return found;
			}
			finally
			{
				Exempi.xmp_string_free(s);
			}
		}

		public void SetStructField(string schemaNamespace, string structName, string fieldNamespace, string fieldName, string value, PropertyFlags options)
		{
			Check(Exempi.xmp_set_property(Handle, schemaNamespace, FieldPath(structName, fieldNamespace, fieldName), value, (int)options));
		}

		public void DeleteStructField(string schemaNamespace, string structName, string fieldNamespace, string fieldName)
		{
			DeleteProperty(schemaNamespace, FieldPath(structName, fieldNamespace, fieldName));
		}

		public bool GetStructField(string schemaNamespace, string structName, string fieldNamespace, string fieldName, out string value, out PropertyFlags options)
		{
			return GetProperty(schemaNamespace, FieldPath(structName, fieldNamespace, fieldName), out value, out options);
		}

		/// <summary>The path of a struct field: the struct, a slash, the field with its namespace's prefix.</summary>
		internal static string FieldPath(string structName, string fieldNamespace, string fieldName)
		{
			IntPtr s = Exempi.xmp_string_new();
			try
			{
				if (!Exempi.xmp_namespace_prefix(fieldNamespace, s))
					throw new XmpException("Namespace not registered: " + fieldNamespace);
				return structName + "/" + Exempi.ToString(s) + fieldName;
			}
			finally
			{
				Exempi.xmp_string_free(s);
			}
		}

		/// <summary>The path of the item at a 1-based index of an array.</summary>
		internal static string ItemPath(string arrayName, int index)
		{
			return arrayName + "[" + index + "]";
		}

		/// <summary>Appends an item to an unordered array, creating the array if needed.</summary>
		internal void AppendBagItem(string schemaNamespace, string arrayName, string value)
		{
			Check(Exempi.xmp_append_array_item(Handle, schemaNamespace, arrayName, PropertyValueIsArray, value, 0));
		}

		/// <summary>Appends an empty struct to an ordered array and returns its path.</summary>
		internal string AppendStructItem(string schemaNamespace, string arrayName)
		{
			Check(Exempi.xmp_append_array_item(Handle, schemaNamespace, arrayName, PropertyValueIsArray | ArrayIsOrdered, null, Exempi.PropValueIsStruct));
			return ItemPath(arrayName, CountItems(schemaNamespace, arrayName));
		}

		internal int CountItems(string schemaNamespace, string arrayName)
		{
			int n = 0;
			string value;
			PropertyFlags flags;
			while (GetProperty(schemaNamespace, ItemPath(arrayName, n + 1), out value, out flags))
				n++;
			return n;
		}

		internal void SetLocalizedText(string schemaNamespace, string altTextName, string language, string value)
		{
			Check(Exempi.xmp_set_localized_text(Handle, schemaNamespace, altTextName, language, language, value, 0));
		}

		const int PropertyValueIsArray = Exempi.PropValueIsArray;
		const int ArrayIsOrdered = 0x400;

		static void Check(bool ok)
		{
			if (!ok)
				throw new XmpException("Exempi error " + Exempi.xmp_get_error());
		}
	}

	public class XmpException : Exception
	{
		public XmpException(string message) : base(message)
		{
		}
	}
}
