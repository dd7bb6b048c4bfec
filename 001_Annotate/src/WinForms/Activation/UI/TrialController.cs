/*
 * Decides whether expert features may be used, combining a 30-day trial with activation and the
 * update period. The trial start time is stored encrypted through a trial code loader, with its
 * hash in a file in the activation folder; a missing, empty or mismatching pair counts as expired.
 * For activated installs, the eligibility controller built in the constructor decides whether the
 * current version may run. Init must supply a view before the check methods can show notices.
 */
using System;
using Annotate.WinForms.Deployment;
using Microsoft.Win32;
using System.Security.Cryptography;
using Annotate.WinForms.Security;
using System.IO;
using Annotate.Core.Util;
using System.Globalization;
using Annotate.WinForms.Content;
using Annotate.WinForms.Properties;
using Annotate.Core.Export;
using Annotate.WinForms.Activation.TrialPeriod;

namespace Annotate.WinForms.Activation.UI {
	public class TrialController {
		/// <summary>
		/// Trial length in days.
		/// </summary>
		private const int freeTrialLength = 30;
		/// <summary>
		/// Encryption key for the trial start date, shared by RestartTrial and HasTrialExpired.
		/// </summary>
		private const string password = "No secret password. This is actually only some kind of hash salt to provide basic information hiding.";

		readonly IAnnotateActivator activator = AnnotateActivatorFactory.GetActivator();
		private ITrialView view;
		private EligibilityController upgrades;

		// Thread safe singleton
		public static TrialController Instance {
			get {
				return NestedTrialController.instance;
			}
		}

		public bool IsActivated {
			get {
				return activator.IsActivated();
			}
		}

		public bool IsUpgradePeriodValid {
			get {
				return UpgradePeriodStatus == UpgradeStatus.Valid;
			}
		}

		/// <summary>
		/// NotYetActivated comes first; an activated install is PeriodIsOver unless its expiry date
		/// is still in the future.
		/// </summary>
		public UpgradeStatus UpgradePeriodStatus {
			get {
				if (!activator.IsActivated()) {
					return UpgradeStatus.NotYetActivated;
				}
				bool eligible = CanInstallUpdates(activator);
				if (!eligible) {
					return UpgradeStatus.PeriodIsOver;
				}
				return UpgradeStatus.Valid;
			}
		}

		public static bool CanInstallUpdates(IAnnotateActivator activator) {
			DateTime expirationDate = activator.GetExpirationDate();
			return CanInstallUpdates(expirationDate);
		}

		public static bool CanInstallUpdates(DateTime expirationDate) {
			// Strict comparison: an expiry equal to now already counts as over.
			return expirationDate > DateTime.Now;
		}

		public bool ExpertFeaturesAvailable {
			get {
				// While the trial runs, features are available regardless of activation. After it,
				// the activation check guards the upgrades call, which would throw for an
				// unactivated install because Startup returned before initializing.
				return !HasTrialExpired() || (activator.IsActivated() && upgrades.IsEligibleToRunVersion(CurrentVersion));
			}
		}

		private Version CurrentVersion {
			get { 
				return AssemblyUtil.GetCurrentAssemblyVersion();
			}
		}



		/// <summary>
		/// Startup runs here, so the first read of Instance already loads activation and stored
		/// version data.
		/// </summary>
		private TrialController() {
			this.upgrades = new EligibilityController(new CombinedStore(activator));
			upgrades.Startup(CurrentVersion);
		}

		

		/// <summary>
		/// Only one view is accepted; a second Init throws.
		/// </summary>
		public void Init(ITrialView view) {
			if (this.view != null) throw new ArgumentException("Already intialized");
			this.view = view;
			this.view.GoExpert += view_GoExpert;
		}

		private void view_GoExpert(object sender, EventArgs e) {
			OpenPurchasePage();
		}

		public void StartTrial() {
			// A trial starts only when neither the code nor the hash file exists. If only one
			// exists, nothing is restarted and HasTrialExpired reports expired.
			if (string.IsNullOrEmpty(LoadTrialCode()) && !File.Exists(GetTrialHashPath())) {
				RestartTrial();
			}
		}

		private void RestartTrial() {
			// Invariant-culture formatting matches the parse in HasTrialExpired regardless of
			// locale.
			string startDateString = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
			string encryptedStartDateString = Encryption.Encrypt(startDateString, password);
			SaveTrialCode(encryptedStartDateString);

			// The hash covers the encrypted string, which HasTrialExpired compares with the loaded
			// code.
			System.IO.File.WriteAllBytes(GetTrialHashPath(), HashProvider.HashPassword(encryptedStartDateString));
		}

		private static void SaveTrialCode(string trialCode) {
			TrialCodeLoader.Create().SaveTrialCode(trialCode);
		}

		private static string LoadTrialCode() {
			return TrialCodeLoader.Create().LoadTrialCode();
		}

		private static bool HasTrialExpired() {
			string encryptedString = LoadTrialCode();
			if (string.IsNullOrEmpty(encryptedString)) {
				return true;
			}

			string hashFile = GetTrialHashPath();
			if (!File.Exists(hashFile)) {
				return true;
			}
			byte[] expectedHash = System.IO.File.ReadAllBytes(hashFile);
			bool hashOk = HashProvider.IsCorrectPassword(encryptedString, expectedHash);
			if (!hashOk) {
				return true;
			}
			string startDateString = Encryption.Decrypt(encryptedString, password);
			DateTime startDate = DateTime.Parse(startDateString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
		
			// E.g. a start 31 days ago gives TotalDays 31 > 30, expired; exactly 30 days is not
			// yet expired.
			return DateTime.Now.Subtract(startDate).TotalDays > freeTrialLength;
		}

		private static string GetTrialHashPath() {
			string dir = LocalFolders.GetAndCreateActivationDir();
			string file = Path.Combine(dir, "th");
			return file;
		}

		/// <summary>
		/// Only installs that are not activated get the notice; view must have been set by Init.
		/// </summary>
		public void CheckIfTrialExpired() {
			if (HasTrialExpired()) {
				bool hasCode = activator.IsActivated();
				if (!hasCode)
					view.IndicateTrialExpired();
			}
		}

		/// <summary>
		/// When features are unavailable, this shows the fitting notice and returns false: trial
		/// expired for unactivated installs, updates over for activated ones whose version is not
		/// eligible.
		/// </summary>
		public bool CheckExpertFeaturesAvailable() {
			if (ExpertFeaturesAvailable) {
				return true;
			}
			if (view == null) throw new ApplicationException("Uninitialized trial controller");
			if (!activator.IsActivated()) {
				view.IndicateTrialExpired();
			} else if(!upgrades.IsEligibleToRunVersion(CurrentVersion)) {
				view.IndicateEligibilityExpired(activator.GetExpirationDate(), upgrades.LastEligibleVersion);
			}
			return false;
		}

		private void OpenPurchasePage() {
			ApplicationWorkflow.GotoPurchaseProPage();
		}


		/// <summary>
		/// Collects trial, activation and eligibility state into one text, including the store's
		/// own debug text.
		/// </summary>
		public string GetDebugInfo() {
			return String.Format( 
				"Trial code: {0}\r\nExpert features available: {1}\r\nIs activated: {2}\r\nElligible for upgrades: {3}\r\nUpgrades expire on {4}. Version info: {5}",
				LoadTrialCode(),
				ExpertFeaturesAvailable,
				IsActivated,
				IsUpgradePeriodValid,
				activator.GetExpirationDate(),
				upgrades.GetDebugInfo()
			);
		}


		/// <summary>
		/// Holds the single instance, built the first time Instance is read.
		/// </summary>
		class NestedTrialController {
			//Explicit static constructor to tell C# compiler
			//not to mark type as beforefieldinit
			static NestedTrialController() {
			}

			internal static readonly TrialController instance = new TrialController();
		}
	}
}
