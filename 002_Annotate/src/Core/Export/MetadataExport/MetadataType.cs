/*
 * Codes for metadata value types, with explicit values that skip 6 and 8.
 */
using System;
namespace Annotate.Core.Export.MetadataExport
{
	public enum MetadataType : int
	{
		Unknown = 0,
		Byte = 1,
		Text = 2,
		Short = 3,
		Long = 4,
		Rational = 5,
		Undefined = 7,
		Slong = 9,
		SRational = 10
	}
}
