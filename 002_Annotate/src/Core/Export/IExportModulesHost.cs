/*
 * Host side of export modules, which takes each module's settings UI for registration.
 */
namespace Annotate.Core.Export
{
		public interface IExportModulesHost
		{
			void RegisterModuleUI(IExportModuleUI ui );
		}
}
