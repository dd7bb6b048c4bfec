/*
 * Creates Picture objects from a file path, a clipboard bitmap, a cropped bitmap with a name, a
 * file plus a URL, or a read-only path. It also answers which files and extensions are supported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Annotate.Core.Domain;
using Annotate.Core.Util;

namespace Annotate.Core {

	public interface IPictureFactory {
		Picture CreatePictureRepresentation(string file);
		Picture CreatePictureRepresentationFromClipboard(Bitmap pictureContents);
		Picture CreatePictureRepresentationCropped(Bitmap pictureContents, string fileName);
		Picture CreatePictureRepresentation(string file, Uri url);
		Picture CreatePictureRepresentationReadOnly(string path);

		Set<string> SupportedExtensions {
			get;
		}

		List<string> GetSupportedFiles(string folderPath);

		bool IsSupportedFileType(FileInfo fi);
		bool IsSupportedFileType(string extension);
	}
}
