/*
 * Contract for an export module: identifying text, an image, a settings UI, and Export of a
 * Picture with RenderOptions.
 */
using Annotate.Core.Domain;
using System.Drawing;

namespace Annotate.Core.Export
{
	public interface IExportModule
	{
		IExportModuleUI UI { get; }
		Bitmap ExportImage { get;}
		string ID { get;}
		string Description { get; }
		string Verb { get; }
		void Export(Picture picture , RenderOptions options);
	}

}
