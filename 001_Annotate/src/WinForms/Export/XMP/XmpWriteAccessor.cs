/*
 * Works as an XmpAccessor whose reads return the Metadata given at construction rather than
 * parsing the file, while writes still go to the path.
 */
using Annotate.Core.Domain;

namespace Annotate.WinForms.Export.XMP
{
	public class XmpWriteAccessor : XmpAccessor 
	{
		private readonly Metadata metadata;

		public XmpWriteAccessor(Metadata metadata, string path)
			: base(path)
		{
			this.metadata = metadata;
		}

		public override Metadata ReadMetadata()
		{
			return metadata;
		}
	}
}
