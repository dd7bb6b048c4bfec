using System.Reflection;

namespace Annotate.Core.Export
{
	public static class AssemblyUtil
	{
		/// <summary>
		/// Gets Annotate's version in format 1.2.3.4
		/// </summary>
		/// <returns>Annotate's version</returns>
		public static string GetAssemblyVersion()
		{
			return GetCurrentAssemblyVersion().ToString();
		}

		/// <summary>
		/// Gets the version of the currently running Annotate
		/// </summary>
		public static System.Version GetCurrentAssemblyVersion()
		{
			// GetExecutingAssembly is the assembly this class is compiled into, so its version is
			// the one reported.
			return Assembly.GetExecutingAssembly().GetName().Version;
		}
	}
}
