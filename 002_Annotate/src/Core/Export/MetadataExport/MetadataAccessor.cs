using System;
using Annotate.Core.Domain;

namespace Annotate.Core.Export.MetadataExport
{
	/// <summary>
	/// Reads and writes the metadata of one picture wherever it is kept.
	/// </summary>
	public abstract class MetadataAccessor : IDisposable
	{
		public abstract void WriteMetadata(Metadata metadata);
		public abstract void WriteMetadata(Metadata metadata, string path);

		/// <summary>
		/// Null when the picture holds no metadata.
		/// </summary>
		public abstract Metadata ReadMetadata();

		public abstract void Dispose();
		public abstract void ClearMetadata();
	}
}
