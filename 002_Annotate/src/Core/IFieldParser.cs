/*
 * Lists the available field names and extracts field entries from a picture.
 */
using System.Collections.Generic;

using Annotate.Core.Domain;

namespace Annotate.Core {
	public interface IFieldParser {
		string[] AllFields { get; }
		IEnumerable<FieldEntry> ParseFields(Picture picture);
	}
}
