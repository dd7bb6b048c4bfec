using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export;

namespace Annotate.WinForms.Export.Modules
{
	/// <summary>
	/// What every export module shows in the module chooser: its picture, id, description and the
	/// verb of the export button. A module with settings sets UI, and the host adds its page.
	/// </summary>
	public abstract class ExportModuleBase : IExportModule
	{
		protected ExportModuleBase(Bitmap exportImage, string id, string description, string verb)
		{
			ExportImage = exportImage;
			ID = id;
			Description = description;
			Verb = verb;
		}

		public IExportModuleUI UI { get; protected set; }
		public Bitmap ExportImage { get; private set; }
		public string ID { get; private set; }
		public string Description { get; private set; }
		public string Verb { get; private set; }

		public abstract void Export(Picture picture, RenderOptions options);
	}
}
