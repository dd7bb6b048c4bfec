/*
 * Represents a raw camera file as a Picture. The constructor copies the file to a hidden temporary
 * file beside it, and the pixels are decoded from that copy the first time Contents is read.
 * Metadata goes through an XmpAccessor on the original location, and EXIF is reported as
 * unsupported.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.FileFormats.RAW;
using Annotate.WinForms.ImageLoading.FileFormats;
using Annotate.Core.Export.MetadataExport;
using Annotate.WinForms.Export.XMP;
using Annotate.Core.Util;

namespace Annotate.WinForms.FileFormats
{
	public class RawImage : Picture
	{
		private readonly TemporaryFile fileCopy;
		protected override MetadataAccessor MetadataAccessor
		{
			get { return new XmpAccessor(Location); }
		}

		public override Image Contents
		{
			get
			{
				if (contents == null)
				{
					contents = RawLoader.Instance.Load(fileCopy.FullPath);
				}
				return contents;
			}
		}

		public override bool SupportsExif
		{
			get { return false; }
		}

		public RawImage(string location)
			: base(location)
		{
			this.fileCopy = TemporaryFileHelper.GetCopiedTemporaryFile(location);
		}

		public override void Dispose()
		{
			base.Dispose();
			// The copy is disposed after the base picture, so decoding of the copy has finished
			// before it is removed.
			if (fileCopy != null) fileCopy.Dispose();
		}
	}
}
