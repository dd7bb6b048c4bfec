// Stand-in for the native XmpToolkit DLL under SE.Halligang.CsXmpToolkit: the calls into Debian's
// Exempi library (package libexempi8), which reads and writes XMP packets inside image files.
using System;
using System.Runtime.InteropServices;

namespace SE.Halligang.CsXmpToolkit
{
	internal static class Exempi
	{
		const string Lib = "libexempi.so.8";

		public const int OpenRead = 0x1;
		public const int OpenForUpdate = 0x2;
		public const int OpenOnlyXmp = 0x4;
		public const int PropValueIsStruct = 0x100;
		public const int PropValueIsArray = 0x200;

		static Exempi()
		{
			if (!xmp_init())
				throw new InvalidOperationException("Exempi could not be initialised.");
		}

		/// <summary>Runs the static constructor, which initialises the library once.</summary>
		public static void Init()
		{
		}

		[DllImport(Lib)] static extern bool xmp_init();
		[DllImport(Lib)] public static extern int xmp_get_error();

		[DllImport(Lib)] public static extern IntPtr xmp_files_open_new(string path, int options);
		[DllImport(Lib)] public static extern IntPtr xmp_files_get_new_xmp(IntPtr files);
		[DllImport(Lib)] public static extern bool xmp_files_can_put_xmp(IntPtr files, IntPtr xmp);
		[DllImport(Lib)] public static extern bool xmp_files_put_xmp(IntPtr files, IntPtr xmp);
		[DllImport(Lib)] public static extern bool xmp_files_close(IntPtr files, int options);
		[DllImport(Lib)] public static extern bool xmp_files_free(IntPtr files);

		[DllImport(Lib)] public static extern IntPtr xmp_new_empty();
		[DllImport(Lib)] public static extern bool xmp_free(IntPtr xmp);

		[DllImport(Lib)] public static extern bool xmp_register_namespace(string ns, string suggestedPrefix, IntPtr registeredPrefix);
		[DllImport(Lib)] public static extern bool xmp_namespace_prefix(string ns, IntPtr prefix);
		[DllImport(Lib)] public static extern bool xmp_get_property(IntPtr xmp, string schema, string name, IntPtr value, out int options);
		[DllImport(Lib)] public static extern bool xmp_set_property(IntPtr xmp, string schema, string name, string value, int options);
		[DllImport(Lib)] public static extern bool xmp_delete_property(IntPtr xmp, string schema, string name);
		[DllImport(Lib)] public static extern bool xmp_append_array_item(IntPtr xmp, string schema, string name, int arrayOptions, string value, int options);
		[DllImport(Lib)] public static extern bool xmp_set_localized_text(IntPtr xmp, string schema, string name, string genericLang, string specificLang, string value, int options);

		[DllImport(Lib)] public static extern IntPtr xmp_string_new();
		[DllImport(Lib)] public static extern void xmp_string_free(IntPtr s);
		[DllImport(Lib)] static extern IntPtr xmp_string_cstr(IntPtr s);

		/// <summary>Reads an Exempi string as UTF-8.</summary>
		public static string ToString(IntPtr s)
		{
			IntPtr p = xmp_string_cstr(s);
			if (p == IntPtr.Zero) return null;
			int len = 0;
			while (Marshal.ReadByte(p, len) != 0) len++;
			byte[] bytes = new byte[len];
			Marshal.Copy(p, bytes, 0, len);
			return System.Text.Encoding.UTF8.GetString(bytes);
		}
	}
}
