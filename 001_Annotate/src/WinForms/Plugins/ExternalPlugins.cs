using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Plugins
{
	/// <summary>
	/// The add-ins installed as assemblies in the plug-ins folder. A plug-in is a public class
	/// with a public parameterless constructor and a public method Install(IHost); InstallAll
	/// calls it once with the main window. An assembly or class that fails is skipped.
	/// </summary>
	public class ExternalPlugins
	{
		private readonly List<object> plugins = new List<object>();

		public void Load()
		{
			string dir = LocalFolders.GetPluginsDir();
			if (!Directory.Exists(dir))
				return;
			foreach (string file in Directory.GetFiles(dir, "*.dll"))
			{
				try
				{
					foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
					{
						if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && GetInstall(type) != null)
							plugins.Add(Activator.CreateInstance(type));
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Plug-in not loaded: " + file + ": " + ex);
				}
			}
		}

		private static MethodInfo GetInstall(Type type)
		{
			return type.GetMethod("Install", new[] { typeof(IHost) });
		}

		public void InstallAll(IHost host)
		{
			foreach (object plugin in plugins)
			{
				try
				{
					GetInstall(plugin.GetType()).Invoke(plugin, new object[] { host });
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Plug-in not installed: " + plugin.GetType() + ": " + ex);
				}
			}
		}
	}
}
