using Annotate.Core.Domain;

namespace Annotate.Core.Export
{
	/// <summary>
	/// Writes one layer of a picture to a file.
	/// </summary>
	public abstract class Exporter
	{
		public abstract void Export(Picture picture, string path, string layerID);
	}
}
