/*
 * Decides whether the running version is one the activated user may run. Startup must come first.
 * For an activated install with valid stored data, it adds the current version to the list while
 * the update period lasts; a failing hash marks the data corrupted instead. IsEligibleToRunVersion
 * then answers from that list.
 */
using System;
using Annotate.WinForms.Security;
using Annotate.Core.Util;
using Annotate.Core.Export;

namespace Annotate.WinForms.Activation.UI {
	public class EligibilityController {
		private readonly IEligibilityStore store;
		private VersionSeries correctVersions;
		private bool dataCorrupted;

		public EligibilityController(IEligibilityStore store) {
			if (store == null) throw new ArgumentNullException("store");
			this.store = store;
		}

		private VersionSeries CorrectVersions {
			get {
				// Loaded once and cached; no stored data gives an empty list.
				if (correctVersions == null) correctVersions = store.Load() ?? new VersionSeries();
				return correctVersions;
			}	
		}

		public Version LastEligibleVersion {
			get { return CorrectVersions.GetLastVersion(); }
		}

		

		private bool initialized = false;
		public void Startup(Version version) {
			// Returning here leaves initialized false, so IsEligibleToRunVersion throws for an
			// install that is not activated.
			if (!store.IsActivated()) return;

			if (store.IsValid()) {
				bool isNewVersion = !CorrectVersions.Contains(version);
				// A version first started after the expiry date is not added, so it is not
				// eligible to run.
				if (isNewVersion && TrialController.CanInstallUpdates(store.GetExpirationDate())) {
					CorrectVersions.AddVersion(version);
					store.PersistVersions(CorrectVersions);
				}
			} else {
				dataCorrupted = true;
			}
			initialized = true;
		}

		public bool IsEligibleToRunVersion(Version version) {
			if (!initialized) {
				throw new ApplicationException("Not initialized");
			}
			if (dataCorrupted) {
				return false;
			}
			return CorrectVersions.Contains(version);
		}

		public string GetDebugInfo() {
			return store.GetDebugInfo();
		}
	}
}
