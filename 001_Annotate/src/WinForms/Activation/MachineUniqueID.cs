/*
 * Uses as machine id the MAC address of the first network interface that is up, in the order the
 * system lists them, and throws when none is up.
 */
using System;
using System.Net.Mail;
using System.Net.NetworkInformation;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Activation {
	public class MachineUniqueID {

		public static string GetID() {
			foreach (var n in NetworkInterface.GetAllNetworkInterfaces())
			{
				if(n.OperationalStatus == OperationalStatus.Up) {
					return n.GetPhysicalAddress().ToString();
				}
			}
			throw new ApplicationException(Resources.NoActiveNICFound);
		}
	}
}
