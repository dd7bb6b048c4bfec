using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace Annotate.WinForms.Controls.Util
{
	public struct FILEGROUPDESCRIPTORW
	{
		public readonly string[] Names;

		/// <summary>
		/// Expects a 4-byte count followed by that many fixed 592-byte descriptor records.
		/// </summary>
		public FILEGROUPDESCRIPTORW(MemoryStream fileGroupDescriptorStream)
		{
			uint num;
			Collection<string> names = new Collection<string>();
			Collection<FILEDESCRIPTORW> fd = new Collection<FILEDESCRIPTORW>();
			byte[] fileDescriptor = new byte[592];

			BinaryReader reader = new BinaryReader(fileGroupDescriptorStream);
			num = reader.ReadUInt32();

			for (int i = 0; i < (long)num; i++)
			{
				fileDescriptor = reader.ReadBytes(fileDescriptor.Length);
				fd.Add(new FILEDESCRIPTORW(new MemoryStream(fileDescriptor)));
				names.Add(fd[i].FileName);
			}

			string[] array = new string[names.Count];
			names.CopyTo(array, 0);
			Names = array;
		}
	}

	public struct FILEDESCRIPTORW
	{
		public string FileName;

		public FILEDESCRIPTORW(MemoryStream fileDescriptorStream)
		{
			BinaryReader reader = new BinaryReader(fileDescriptorStream);

			//The order of the memebers is critical.
			reader.ReadInt32();
			reader.ReadBytes(16);
			// These values are read only to move the reader past the fields. The field order must
			// match the record layout.
			new SizeL(reader.ReadInt32(), reader.ReadInt32());
			new SizeL(reader.ReadInt32(), reader.ReadInt32());
			reader.ReadInt32();
			reader.ReadBytes(8);
			reader.ReadBytes(8);
			reader.ReadBytes(8);
			reader.ReadInt32();
			reader.ReadInt32();

			// The UTF-16 name ends at the first aligned pair of zero bytes. It is limited to 520
			// bytes, which is 260 characters.
			byte[] byteFileName = reader.ReadBytes(520);
			int length = 0;

			// to find the first pair of 0x00 bytes.
			while (length < 520 && (byteFileName[length] != 0 || byteFileName[length + 1] != 0))
			{
				length += 2;
			}

			string fileName = Encoding.Unicode.GetString(byteFileName, 0, length);
			FileName = fileName;
		}
	}
}
