using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Text;
using Annotate.Core.Domain;

namespace Annotate.Core.Export.MetadataExport
{
	/// <summary>
	/// Keeps the metadata as XML in one EXIF property item of the picture, the way older versions
	/// stored it. Writing saves the picture with that item to the given path.
	/// </summary>
	public class ExifAccessor : MetadataAccessor
	{
		/// <summary>
		/// A tag from the private range, so no other program reads it as its own.
		/// </summary>
		private const int MetadataTag = 0xC5A0;

		private readonly Image contents;
		private readonly string path;

		public ExifAccessor(Image contents, string path)
		{
			this.contents = contents;
			this.path = path;
		}

		public override void WriteMetadata(Metadata metadata)
		{
			WriteMetadata(metadata, path);
		}

		public override void WriteMetadata(Metadata metadata, string targetPath)
		{
			var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
			item.Id = MetadataTag;
			item.Type = (short)MetadataType.Undefined;
			item.Value = Encoding.UTF8.GetBytes(metadata.ToXmlString());
			item.Len = item.Value.Length;
			contents.SetPropertyItem(item);
			contents.Save(targetPath, ImageFormat.Jpeg);
		}

		public override Metadata ReadMetadata()
		{
			if (Array.IndexOf(contents.PropertyIdList, MetadataTag) < 0)
			{
				return null;
			}
			byte[] value = contents.GetPropertyItem(MetadataTag).Value;
			return Metadata.FromXmlString(Encoding.UTF8.GetString(value).TrimEnd('\0'));
		}

		public override void Dispose()
		{
		}

		public override void ClearMetadata()
		{
			if (Array.IndexOf(contents.PropertyIdList, MetadataTag) >= 0)
			{
				contents.RemovePropertyItem(MetadataTag);
				contents.Save(path, ImageFormat.Jpeg);
			}
		}
	}
}
