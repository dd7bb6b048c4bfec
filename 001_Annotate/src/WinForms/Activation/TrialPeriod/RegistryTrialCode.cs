/*
 * Keeps the trial code in the "TC" value of the application's registry subkey. Loading turns a
 * missing key or any exception into null. Saving throws when the key cannot be opened or created.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;

namespace Annotate.WinForms.Activation.TrialPeriod {
	public class RegistryTrialCode : ITrialCodeLoader {
		public string LoadTrialCode() {
			try
			{
				using (RegistryKey subKey = ApplicationInstance.Instance.OpenApplicationSubKey())
				{
					if (subKey == null) {
						return null;
					}
					// The empty default means a missing value yields an empty string, not null;
					// callers test with IsNullOrEmpty and treat both alike.
					object value = subKey.GetValue("TC", "");
					if (value == null) {
						return null;
					}
					return (string)value;
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.ToString());
				return null;
			}
		}

		public void SaveTrialCode(string trialCode) {
			using (RegistryKey subKey = ApplicationInstance.Instance.OpenOrCreateApplicationSubKey())
			{
				if (subKey == null) throw new ApplicationException("Could not store TC.");
				subKey.SetValue("TC", trialCode);
			}
		}

	}
}
