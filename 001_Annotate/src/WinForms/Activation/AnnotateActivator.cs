/*
 * Activates the application from a key file and keeps the activation and expiry state in the
 * activation folder. PerformActivation sends the key text and the machine id to the license
 * server. On success it copies the key file in, writes a hash of key text plus machine id, stores
 * the encrypted expiry date, and writes a hash of that file plus machine id. Later checks rebuild
 * these phrases and compare them with the stored hashes, so the files only count on the machine
 * that wrote them. The activated flag is computed once, then cached until the next
 * PerformActivation.
 */
using System;
using System.Text;
using System.IO;
using Annotate.WinForms.Util;
using Annotate.WinForms.Content;
using Annotate.WinForms.Security;
using Annotate.Core.Util;

namespace Annotate.WinForms.Activation {
	public class AnnotateActivator : IAnnotateActivator {
		private const string expirationDataFileName = "dv.aai";
		private const string expirationHashFileName = "dvh.aai";
		private const string activationInfoFileName = "info.aai";
		private const string activationFileName = "annotate.aa";

		public const string ActivationFileExtension = ".annk";
		public const string ActivationFileExtension_Legacy = ".aa";

		/// <summary>
		/// Used as the Encryption key for the expiry date file; changing it makes dates stored
		/// earlier unreadable.
		/// </summary>
		private const string password = "No secret password. This is actually only some kind of hash salt to provide basic information hiding.";

		/// <summary>
		/// The first call reads the files and checks the hash; later calls return the cached answer
		/// even if the files change.
		/// </summary>
		public bool IsActivated() {
			if (!isActivated.HasValue) {
				this.isActivated = GetIsActivated();
			}
			return isActivated.Value;
		}

		private bool? isActivated = null;

	
		private AnnotateActivator() {
		}

		// Thread safe singleton
		public static AnnotateActivator Instance {
			get {
				return NestedAnnotateActivator.instance;
			}
		}




		/// <summary>
		/// Both existence checks must come first, because GetMachineUniqueActivationString reads
		/// the copied key file. The result is true only when the stored hash matches key text plus
		/// machine id.
		/// </summary>
		private bool GetIsActivated() {
			string infoFile = GetActivationInfoPath();
			if (!File.Exists(infoFile)) return false;

			string zipFile = GetActivationFilePath();
			if (!File.Exists(zipFile)) return false;

			string id = GetMachineUniqueActivationString();
			byte[] hash = File.ReadAllBytes(infoFile);
			return HashProvider.IsCorrectPassword(id, hash);
		}

		/// <summary>
		/// An activated install whose stored key text equals the new file's text gets a
		/// reactivation success without contacting the server. A different key, or no activation
		/// yet, goes to the server.
		/// </summary>
		public ActivationResult Activate(string activationFilePath) {
			if (IsActivated()) {
				string newActivation = ReadActivationFile(activationFilePath);
				string oldActivation = ReadStoredActivationValue();
				bool isSame = newActivation == oldActivation;
				if (isSame) {
					return new ActivationResult(true, null, true);
				}
			}
			return PerformActivation(activationFilePath);
		}

		private string ReadStoredActivationValue() {
			string zipFile = GetActivationFilePath();
			if (File.Exists(zipFile)) {
				return File.ReadAllText(zipFile, Encoding.ASCII);
			}
			return null;
		}

		/// <summary>
		/// A missing file gives an empty string, so the comparison in Activate fails and
		/// PerformActivation then reads the path itself.
		/// </summary>
		private string ReadActivationFile(string activationFilePath) {
			if (File.Exists(activationFilePath)) {
				return File.ReadAllText(activationFilePath, Encoding.ASCII);
			}
			return "";
		}

		/// <summary>
		/// The order matters. The key file is copied before WriteActivationInfo hashes it, the old
		/// expiry is read before the new one is stored, and the expiration hash is written last
		/// because it hashes the new date file. On failure no file is written.
		/// </summary>
		public ActivationResult PerformActivation(string activationFilePath) {
			String key = File.ReadAllText(activationFilePath, Encoding.ASCII);
			String id = GetID();
			HessianClient client = new HessianClient();
			var status = client.Activate(key, id);
			if(status.Success) {
				File.Copy(activationFilePath, GetActivationFilePath(), true);
				WriteActivationInfo();
				var oldExpirationDate = GetExpirationDate();
				StoreExpirationDate(status.GetExpiryDate(oldExpirationDate));
				WriteExpirationHash();
			}
			// The cache follows this attempt, so a failed attempt makes IsActivated return false
			// for the rest of the session even if earlier activation files remain.
			isActivated = status.Success;
			return status;
		}

		/// <summary>
		/// The decrypted date is returned only when the expiration hash matches. Missing or
		/// mismatching data yields a fixed fallback date instead.
		/// </summary>
		public System.DateTime GetExpirationDate() {
			if (IsExpirationDataValid()) {
				string dateFile = GetExpirationDataPath();
				string encryptedDate = File.ReadAllText(dateFile, Encoding.UTF8);
				string strDate = Encryption.Decrypt(encryptedDate, password);
				return DateTime.Parse(strDate, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
			} else {
				return new DateTime(2010, 03, 10);
			}
		}

		private bool IsExpirationDataValid() {
			string infoFile = GetExpirationHashPath();
			if (!File.Exists(infoFile))
				return false;

			string dateFile = GetExpirationDataPath();
			if (!File.Exists(dateFile))
				return false;

			string phrase = GetMachineUniqueExpirationString();
			byte[] hash = File.ReadAllBytes(infoFile);
			return HashProvider.IsCorrectPassword(phrase, hash);
		}

		public void StoreExpirationDate(DateTime expiryDate) {
			// Invariant-culture formatting matches the parse in GetExpirationDate regardless of
			// user locale. The hash file is not updated here, so WriteExpirationHash must follow,
			// as in PerformActivation, or the next read falls back.
			string strDate = expiryDate.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat);
			string encryptedDate = Encryption.Encrypt(strDate, password);
			File.WriteAllText(GetExpirationDataPath(), encryptedDate, Encoding.UTF8);
		}

		private string GetExpirationDataPath() {
			string dir = LocalFolders.GetAndCreateActivationDir();
			string path = Path.Combine(dir, expirationDataFileName);
			return path;
		}

		private string GetExpirationHashPath() {
			string dir = LocalFolders.GetAndCreateActivationDir();
			string path = Path.Combine(dir, expirationHashFileName);
			return path;
		}

		private string GetActivationInfoPath() {
			string dir = LocalFolders.GetAndCreateActivationDir();
			string path = Path.Combine(dir, activationInfoFileName);
			return path;
		}

		private string GetActivationFilePath() {
			string dir = LocalFolders.GetAndCreateActivationDir();
			string path = Path.Combine(dir, activationFileName);
			return path;
		}

		/// <summary>
		/// Phrase is the key text followed by the machine id; reading throws if the copied key file
		/// is missing.
		/// </summary>
		private string GetMachineUniqueActivationString() {
			String activation = File.ReadAllText(GetActivationFilePath(), Encoding.ASCII);
			string id = GetID();
			string phrase = activation + id;
			return phrase;
		}

		/// <summary>
		/// The stored encrypted text, not the decrypted date, goes into the phrase.
		/// </summary>
		private string GetMachineUniqueExpirationString() {
			String expiryDate = File.ReadAllText(GetExpirationDataPath(), Encoding.ASCII);
			string id = GetID();
			string phrase = expiryDate + id;
			return phrase;
		}

		private void WriteActivationInfo() {
			string phrase = GetMachineUniqueActivationString();
			byte[] hash = HashProvider.HashPassword(phrase);
			File.WriteAllBytes(GetActivationInfoPath(), hash);
		}

		private void WriteExpirationHash() {
			string phrase = GetMachineUniqueExpirationString();
			byte[] hash = HashProvider.HashPassword(phrase);
			File.WriteAllBytes(GetExpirationHashPath(), hash);
		}

		private string GetID() {
			return MachineUniqueID.GetID();
		}

		/// <summary>
		/// Holds the single instance, which is built the first time Instance is read.
		/// </summary>
		class NestedAnnotateActivator {
			//Explicit static constructor to tell C# compiler
			//not to mark type as beforefieldinit
			static NestedAnnotateActivator() {
			}

			internal static readonly AnnotateActivator instance = new AnnotateActivator();
		}
	}


}
