// Stand-in for SE.Halligang.CsXmpToolkit's Xmp and XmpFileMode: the XMP packet of one file,
// read and written in place by Exempi's XMP Files (libexempi8).
using System;
using SE.Halligang.CsXmpToolkit;

namespace SE.Halligang.CsXmpToolkit.Schemas
{
	public enum XmpFileMode
	{
		ReadOnly,
		ReadWriteUpdateOnly
	}

	public sealed class Xmp : IDisposable
	{
		IntPtr files;
		readonly XmpCore core;

		Xmp(IntPtr files, IntPtr xmp)
		{
			this.files = files;
			core = new XmpCore(xmp);
		}

		public XmpCore XmpCore
		{
			get { return core; }
		}

		/// <summary>Opens the file's packet; a file that has none gives an empty one.</summary>
		public static Xmp FromFile(string path, XmpFileMode mode)
		{
			Exempi.Init();
			int options = mode == XmpFileMode.ReadOnly ? Exempi.OpenRead : Exempi.OpenForUpdate | Exempi.OpenOnlyXmp;
			IntPtr files = Exempi.xmp_files_open_new(path, options);
			if (files == IntPtr.Zero)
				throw new XmpException("Cannot open " + path + " for XMP (Exempi error " + Exempi.xmp_get_error() + ")");
			IntPtr xmp = Exempi.xmp_files_get_new_xmp(files);
			if (xmp == IntPtr.Zero)
				xmp = Exempi.xmp_new_empty();
			return new Xmp(files, xmp);
		}

		public bool CanSave()
		{
			return Exempi.xmp_files_can_put_xmp(files, core.Handle);
		}

		/// <summary>Writes the packet into the file, which is rewritten when it is closed.</summary>
		public void Save()
		{
			if (!Exempi.xmp_files_put_xmp(files, core.Handle))
				throw new XmpException("Cannot write XMP (Exempi error " + Exempi.xmp_get_error() + ")");
		}

		public void Dispose()
		{
			if (files == IntPtr.Zero) return;
			Exempi.xmp_files_close(files, 0);
			Exempi.xmp_files_free(files);
			Exempi.xmp_free(core.Handle);
			files = IntPtr.Zero;
		}
	}
}
