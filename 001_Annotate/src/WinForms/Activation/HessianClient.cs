/*
 * Asks the remote license service over Hessian to consume a license for a key and machine id. It
 * first queries how many devices remain for the key; zero is treated as a reactivation, and the
 * server's expiration date is fetched too. Hessian errors become a failed result carrying the
 * exception instead of being thrown.
 */
using System;
using hessiancsharp.client;
using hessiancsharp.io;
using System.Diagnostics;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Activation {
	public class HessianClient {
		/// <summary>
		/// The same pattern is sent to the server and used for parsing its reply, so the two stay
		/// in step.
		/// </summary>
		public const string dateFormat = "yyyy-MM-dd";

		public ActivationResult Activate(string key, string id) {
			try
			{
				string url = Resources.ActivationServerUrl + "LicenseChecker";
				CHessianProxyFactory factory = new CHessianProxyFactory();
				LicenseChecker proxy = (LicenseChecker)factory.Create(typeof(LicenseChecker), url);

				int availableDevices = proxy.getAvailableDevicesCount(key);
				bool isReactivation = availableDevices == 0;
				DateTime? expirationDate = null;
				if (isReactivation)
				{
					expirationDate = GetExpirationDate(proxy, key);
				}

				proxy.consumeLicense(key, id);
				return new ActivationResult(true, expirationDate, isReactivation);
			}
			catch (CHessianException e) {
				Trace.WriteLine(e.Message);
				return new ActivationResult(false, null, false) {Error = e};
			}
		}

		/// <summary>
		/// Any exception or empty reply gives null, which makes ActivationResult keep the old local
		/// expiry.
		/// </summary>
		private DateTime? GetExpirationDate(LicenseChecker proxy, string key) {
			try {
				string dateString = proxy.getExpirationDateAsString(key, dateFormat);
				if (string.IsNullOrEmpty(dateString)) {
					return null;
				}
				return ParseDate(dateString, dateFormat);
			}
			catch (Exception) {
				return null;
			}
		}

		public static DateTime ParseDate(string dateString, string format) {
			return System.DateTime.ParseExact(dateString, format, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
