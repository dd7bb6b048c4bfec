using System;
using Microsoft.Win32;

namespace Annotate.WinForms
{
	/// <summary>
	/// Facts about the running installation: how it was deployed and its key in the user's
	/// registry.
	/// </summary>
	public class ApplicationInstance
	{
		private const string SubKey = @"Software\Annotate";

		public static readonly ApplicationInstance Instance = new ApplicationInstance();

		/// <summary>
		/// False where ClickOnce is missing (Mono has no System.Deployment types).
		/// </summary>
		public bool IsClickOnceDeployed
		{
			get
			{
				try
				{
					return IsNetworkDeployed();
				}
				catch (TypeLoadException)
				{
					return false;
				}
				catch (NotImplementedException)
				{
					return false;
				}
			}
		}

		private static bool IsNetworkDeployed()
		{
			return System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed;
		}

		public RegistryKey OpenApplicationSubKey()
		{
			return Registry.CurrentUser.OpenSubKey(SubKey);
		}

		public RegistryKey OpenApplicationSubKeyWritable()
		{
			return Registry.CurrentUser.OpenSubKey(SubKey, true);
		}

		public RegistryKey OpenOrCreateApplicationSubKey()
		{
			return Registry.CurrentUser.CreateSubKey(SubKey);
		}
	}
}
