/*
 * Stores the list of versions the user may run, encrypted in an options file, and a hash of its
 * XML in the "EC" registry value. IsValid reloads the file and checks its XML against the registry
 * hash: both missing counts as valid, only one missing as invalid. Activation state and expiry
 * come from the given activator. PersistVersions writes the file, then the hash, both from the
 * same XML string.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Annotate.Core.Util;
using Annotate.WinForms.Content;
using Annotate.WinForms.Security;

namespace Annotate.WinForms.Activation.UI {
	public class CombinedStore : IEligibilityStore {
		/// <summary>
		/// Encryption key for the options file; changing it makes existing files unreadable.
		/// </summary>
		private const string pass = "Pass.78as54r";
		private IAnnotateActivator activator;

		public CombinedStore(IAnnotateActivator activator) {
			this.activator = activator;
		}

		bool IEligibilityStore.IsActivated() {
			return activator.IsActivated();
		}

		DateTime IEligibilityStore.GetExpirationDate() {
			return activator.GetExpirationDate();
		}

		/// <summary>
		/// Debug text with validity, the base64 registry hash and the raw encrypted file content.
		/// </summary>
		public string GetDebugInfo() {
			bool valid = IsValid();
			string path = GetVersionDataPath();
			string content = "";
			if (File.Exists(path)) {
				content = File.ReadAllText(path);
			}
			byte[] hash = GetVersionDataHash();
			string hashString = hash != null ? Convert.ToBase64String(hash) : "";
			return String.Format("CS Is Valid: '{0}' hash: '{1}' e: '{2}'", valid, hashString, content);
		}

		public bool IsValid() {
			VersionSeries data = Load();
			byte[] hash = GetVersionDataHash();
			return Validate(data, hash);
		}

		private bool Validate(VersionSeries data, byte[] hash) {
			// Nothing stored yet, as on a fresh install, counts as valid.
			if (data == null && hash == null) {
				return true;
			}
			if (data == null || hash == null) {
				return false;
			}
			string xml = data.AsXml();
			// The hash is checked against XML re-serialized from the loaded data, so it only
			// matches if AsXml reproduces the text that was hashed when stored.
			return HashProvider.IsCorrectPassword(xml, hash);
		}

		void IEligibilityStore.PersistVersions(VersionSeries versions) {
			PersistVersions(versions);
		}

		public VersionSeries Load() {
			string path = GetVersionDataPath();
			if (!File.Exists(path)) {
				return null;
			}
			string encrypted = File.ReadAllText(path);
			string xml = Encryption.Decrypt(encrypted, pass);
			using (StringReader reader = new StringReader(xml)) {
				return VersionSeries.Load(reader);
			}
		}

		private void PersistVersions(VersionSeries versions) {
			string xml = versions.AsXml();
			StoreVersionsData(xml);
			StoreHash(xml);
		}

		private void StoreVersionsData(string xml) {
			string encrypted = Encryption.Encrypt(xml, pass);
			File.WriteAllText(GetVersionDataPath(), encrypted, Encoding.UTF8);
		}

		private void StoreHash(string xml) {
			using (RegistryKey subKey = ApplicationInstance.Instance.OpenApplicationSubKeyWritable()) {
				byte[] hash = HashProvider.HashPassword(xml);
				subKey.SetValue("EC", hash, RegistryValueKind.Binary);
			}
		}

		private string GetVersionDataPath() {
			string dir = LocalFolders.GetAndCreateOptionsDir();
			string fileName = "options.bin";
			string path = Path.Combine(dir, fileName);
			return path;
		}

		private byte[] GetVersionDataHash() {
			using (RegistryKey subKey = ApplicationInstance.Instance.OpenApplicationSubKey()) {
				if (subKey == null) {
					return null;
				}
				byte[] hash = (byte[])subKey.GetValue("EC", null);
				return hash;
			}
		}
	}
}
