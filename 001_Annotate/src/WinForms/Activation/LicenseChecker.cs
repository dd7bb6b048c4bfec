/*
 * License queries keyed by a secret string: expiry as a date or as formatted text, total,
 * available and registered device counts, and consuming a license for a device serial number.
 */
using System;

namespace Annotate.WinForms.Activation
{
	public interface LicenseChecker
	{
		bool isExpired(string secret);
        DateTime getExpirationDate(string secret);
        int getTotalDevicesCount ( string secret ) ;
        int getAvailableDevicesCount(string secret);
        int getRegisteredDevicesCount(string secret);
        void consumeLicense(string secret, string deviceSerialNumber);
		string getExpirationDateAsString(string secret, string format);
	}
}
