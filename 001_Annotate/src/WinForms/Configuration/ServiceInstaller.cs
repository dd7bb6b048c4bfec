/*
 * Installs a service from an executable path and starts it, or deletes it, by opening the service
 * control manager, opening or creating the service, calling the one operation and closing both
 * handles in finally blocks. Each method returns false at the first failing step and records that
 * step's Windows error message in a static field that GetLastError reads. The field is shared by
 * every instance, overwritten by the next failure and never cleared on success.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Annotate.WinForms.Configuration
{
	/// <summary>
	/// Installs, starts and removes a Windows service through the service control manager
	/// (advapi32).
	/// </summary>
	public class ServiceInstaller
	{
		private const uint SC_MANAGER_ALL_ACCESS = 0xF003F;
		private const uint SERVICE_ALL_ACCESS = 0xF01FF;
		private const uint SERVICE_WIN32_OWN_PROCESS = 0x10;
		private const uint SERVICE_AUTO_START = 2;
		private const uint SERVICE_ERROR_NORMAL = 1;
		private const uint DELETE = 0x10000;

		/// <summary>
		/// Stays empty until the first failure.
		/// </summary>
		private static string lastError = "";

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint desiredAccess);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr CreateService(IntPtr scManager, string serviceName, string displayName, uint desiredAccess,
		                                           uint serviceType, uint startType, uint errorControl, string binaryPathName,
		                                           string loadOrderGroup, IntPtr tagId, string dependencies,
		                                           string serviceStartName, string password);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenService(IntPtr scManager, string serviceName, uint desiredAccess);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern bool StartService(IntPtr service, int numServiceArgs, string[] serviceArgVectors);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool DeleteService(IntPtr service);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool CloseServiceHandle(IntPtr handle);

		/// <summary>
		/// Installs the program at path as an automatically started service and starts it.
		/// </summary>
		public bool InstallService(string path, string name, string displayName)
		{
			IntPtr manager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
			if (manager == IntPtr.Zero)
				return Fail();
			try
			{
				IntPtr service = CreateService(manager, name, displayName, SERVICE_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS,
				                               SERVICE_AUTO_START, SERVICE_ERROR_NORMAL, path, null, IntPtr.Zero, null, null, null);
				if (service == IntPtr.Zero)
					return Fail();
				try
				{
					// Fail runs before the finally blocks, so the error code still belongs to
					// StartService. A service that was created but did not start stays installed,
					// and the method returns false.
					return StartService(service, 0, null) || Fail();
				}
				finally
				{
					CloseServiceHandle(service);
				}
			}
			finally
			{
				CloseServiceHandle(manager);
			}
		}

		/// <summary>
		/// Removes a stopped service.
		/// </summary>
		public bool UnInstallService(string name)
		{
			IntPtr manager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
			if (manager == IntPtr.Zero)
				return Fail();
			try
			{
				// Asks only for DELETE access, which is all DeleteService needs.
				IntPtr service = OpenService(manager, name, DELETE);
				if (service == IntPtr.Zero)
					return Fail();
				try
				{
					return DeleteService(service) || Fail();
				}
				finally
				{
					CloseServiceHandle(service);
				}
			}
			finally
			{
				CloseServiceHandle(manager);
			}
		}

		/// <summary>
		/// The message of the last failure.
		/// </summary>
		public static string GetLastError()
		{
			return lastError;
		}

		private static bool Fail()
		{
			// Win32Exception turns the code into the system's message text. The code must be read
			// right after the failing call, since later calls declared with SetLastError overwrite
			// it.
			lastError = new Win32Exception(Marshal.GetLastWin32Error()).Message;
			return false;
		}
	}
}
