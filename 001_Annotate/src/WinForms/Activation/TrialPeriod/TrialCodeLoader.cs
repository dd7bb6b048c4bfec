/*
 * Picks isolated storage for ClickOnce deployments and the registry otherwise, creating a new
 * loader on every call.
 */
using Microsoft.Win32;

namespace Annotate.WinForms.Activation.TrialPeriod {
	public class TrialCodeLoader {
		public static ITrialCodeLoader Create() {
			if (ApplicationInstance.Instance.IsClickOnceDeployed) {
				return new IsolatedStorateTrialCode();
			}else {
				return new RegistryTrialCode();
			}
		}
	}
}
