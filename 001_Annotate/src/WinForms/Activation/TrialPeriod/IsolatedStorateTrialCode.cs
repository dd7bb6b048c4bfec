/*
 * Keeps the trial code as UTF-16 text in a file in the application's per-user isolated storage.
 * Loading returns null when the file is absent or isolated storage throws. Saving replaces the
 * file and only traces storage errors.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;

namespace Annotate.WinForms.Activation.TrialPeriod {
	public class IsolatedStorateTrialCode : ITrialCodeLoader {
		private const string fileName = "annotate.tc";

		public string LoadTrialCode() {
			try
			{
				using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
				{
					// Searching for the exact name returns either no match or this one file.
					string[] files = store.GetFileNames(fileName);
					if (files.Length == 1)
					{
						using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.Read, store))
						{
							using (StreamReader reader = new StreamReader(stream, Encoding.Unicode))
							{
								return reader.ReadToEnd();
							}
						}
					}
					return null;
				}
			}
			catch (System.IO.IsolatedStorage.IsolatedStorageException e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
				return null;
			}
		}

		public void SaveTrialCode(string trialCode) {
			try
			{
				using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
				{
					// FileMode.Create truncates an existing file, so a shorter new code leaves no
					// old characters behind.
					using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(fileName, FileMode.Create, FileAccess.ReadWrite, store))
					{
						using (StreamWriter writer = new StreamWriter(stream, Encoding.Unicode))
						{
							writer.Write(trialCode);
						}
					}
				}
			}
			catch (IsolatedStorageException e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}
		}
	}
}
