/*
 * Switches the current user's Internet Settings proxy in the registry on and off, and installs or
 * removes a local Windows service named AnnotateProxyService along with it. EnableProxyIntegration
 * acts only when no proxy is enabled yet: it installs the service, then points the proxy at
 * localhost on the port the install returns. DisableProxyIntegration acts only when the enabled
 * proxy is this localhost one: it turns the proxy off, then stops and uninstalls the service. A
 * proxy counts as this program's own when its server string starts with "http=localhost", and
 * GetWebClient uses the same test to decide whether to bypass the proxy.
 */
using System;
using System.Net;

namespace Annotate.WinForms.Configuration
{
	public static class ProxyConfigurator
	{
		/// <summary>
		/// Port 8889 gives "http=localhost:8889", while zero or a negative port gives the bare
		/// prefix that IsDifferentProxyConfigured matches against.
		/// </summary>
		private static string GetProxyServiceUrl(int port)
		{ 
			if (port > 0)
				return String.Format("http=localhost:{0}", port);

			return "http=localhost";
		}

		/// <summary>
		/// Both accessors open the key writable through GetRegistryKey, so even reading throws when
		/// the key is missing, and setting a server also sets ProxyEnable to 1.
		/// </summary>
		private static string ProxyServer
		{
			get
			{
				Microsoft.Win32.RegistryKey key = GetRegistryKey();
				return (string) key.GetValue("ProxyServer");
			}
			set
			{
				Microsoft.Win32.RegistryKey key = GetRegistryKey();
				key.SetValue("ProxyServer", value);
				key.SetValue("ProxyEnable", 1);
			}
		}
		
		public static bool IsAnnotateProxyEnabled
		{
			get
			{
				// True only when a proxy is enabled and its server string starts with the
				// localhost prefix.
				return IsProxyEnabled && !IsDifferentProxyConfigured();
			}
		}

		public static bool IsDifferentProxyConfigured()
		{
			if (IsProxyEnabled)
			{
				// Any server string that starts with the bare prefix, with or without a port,
				// counts as this program's own proxy.
				bool otherProxyConfigured = !ProxyServer.StartsWith(GetProxyServiceUrl(-1));
				return otherProxyConfigured;
			}

			return false;
		}

		private static bool IsProxyEnabled
		{
			get
			{
				// Without the Internet Settings key or its ProxyEnable value, as under Mono, no
				// proxy is enabled.
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings");
				object enabled = key == null ? null : key.GetValue("ProxyEnable");
				if (enabled == null)
					return false;
				int value = Int32.Parse(enabled.ToString());
				if (value != 1)
					return false;

				return true;
			}
			set
			{
				Microsoft.Win32.RegistryKey key = GetRegistryKey();
				key.SetValue("ProxyEnable", value ? 1 : 0);
			}
		}

		private static Microsoft.Win32.RegistryKey GetRegistryKey()
		{
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true);
			if (key == null)
				throw new ApplicationException("Proxy configuration not found in registry.");
			return key;
		}

		public static void EnableProxyIntegration()
		{

			if (!IsProxyEnabled)
			{
				int port = InstallProxyService();

				EnableProxyForIE(port);
			}
		}

		public static void DisableProxyIntegration()
		{
			if (IsAnnotateProxyEnabled)
			{
				// Disable first to give whoever holds the proxy info a chance to close its connections
				// before the service.
				IsProxyEnabled = false;

				UninstallProxyService();
			}
		}

		private static void EnableProxyForIE(int port)
		{
			// Don't override an explicitly-configured setting
			if (!IsProxyEnabled)
			{
				IsProxyEnabled = true;
				ProxyServer = GetProxyServiceUrl(port);
			}
		}

		private static int InstallProxyService()
		{
			ServiceInstaller si = new ServiceInstaller();

			bool success = si.InstallService(
				System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Annotate.Proxy.Service.exe"),
				"AnnotateProxyService",
				"Annotate Proxy service");

			if (!success)
				throw new ApplicationException("Could not install proxy service: " + ServiceInstaller.GetLastError());

			// Returns the constant 8889, which EnableProxyForIE then writes as
			// "http=localhost:8889".
			return 8889;
		}

		private static void UninstallProxyService()
		{
			System.ServiceProcess.ServiceController svc = new System.ServiceProcess.ServiceController("AnnotateProxyService");

			// A service that is not stopped is asked to stop and given two seconds to do so, and
			// one that cannot stop raises an exception before any uninstall is tried.
			if (svc.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
			{
				if (svc.CanStop)
				{
					svc.Stop();
						
					svc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(2));
					if (svc.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
					{
					}
				}
				else
					throw new ApplicationException("Could not stop proxy service");
			}
		

			ServiceInstaller si = new ServiceInstaller();

			bool success = si.UnInstallService(
				"AnnotateProxyService");

			if (!success)
				throw new ApplicationException("Could not uninstall proxy service: " + ServiceInstaller.GetLastError());
		}

		public static WebClient GetWebClient()
		{
			WebClient webClient = new WebClient();

			// Proxy set to null makes the client connect directly, and this happens when no proxy
			// is enabled or only the localhost one is; any other configured proxy is left in
			// place.
			if (!IsDifferentProxyConfigured()) 
				webClient.Proxy = null;

			return webClient;
		}
	}
}
