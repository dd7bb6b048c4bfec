using System.Collections.Generic;
using Annotate.Core.Export;

namespace Annotate.WinForms.Export.Modules
{
	/// <summary>
	/// The export modules in the order they were registered; the module chooser offers them.
	/// </summary>
	public static class ExportModules
	{
		private static readonly List<IExportModule> modules = new List<IExportModule>();

		public static IList<IExportModule> All
		{
			get { return modules.AsReadOnly(); }
		}

		/// <summary>
		/// The host gets the module's settings page; a module without one hands it null.
		/// </summary>
		public static void RegisterModule(IExportModule module, IExportModulesHost host)
		{
			modules.Add(module);
			host.RegisterModuleUI(module.UI);
		}
	}
}
