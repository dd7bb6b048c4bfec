/*
 * Builds paths to named subfolders of an "Annotate" folder under the user's local application
 * data, one fixed subfolder per kind of content such as settings, index, thumbnails or plugins.
 * Every accessor except GetApplicationBaseFolderPath goes through GetAndCreateLocalContentDir.
 * That method always creates the Annotate folder and also creates the subfolder unless create is
 * false. GetActivationDir and GetPluginsDir pass false, so the path they return may not exist yet.
 * GetApplicationBaseFolderPath instead gives the folder of the entry assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace Annotate.WinForms.Content
{
	public static class LocalFolders
	{
		/// <summary>
		/// Creates the folder if it doesn't exist
		/// </summary>
		/// <returns>Spceific folder path</returns>
		public static string GetAndCreateOptionsDir()
		{
			return GetAndCreateLocalContentDir("Settings");
		}

		public static string GetAndCreateIndexDir()
		{
			return GetAndCreateLocalContentDir("Index");
		}

		public static string GetAndCreateStartupDir()
		{
			return GetAndCreateLocalContentDir("StartupData");
		}

		public static string GetAndCreateThumbsDir()
		{
			return GetAndCreateLocalContentDir("Thumbnails");
		}

		public static string GetAndCreateListsDir()
		{
			return GetAndCreateLocalContentDir("Recent");
		}

		//Used for local site caching.
		public static string GetAndCreateLocalWebContentDir()
		{
			return GetAndCreateLocalContentDir("Web content");
		}

		private static string GetAndCreateLocalContentDir(string folderName)
		{
			return GetAndCreateLocalContentDir(folderName, true);
		}

		/// <summary>
		/// For example "Settings" yields &lt;LocalApplicationData&gt;\Annotate\Settings, and a
		/// nested name such as Plugins\Mantis is created together with any missing parent folder.
		/// </summary>
		private static string GetAndCreateLocalContentDir(string folderName, bool create)
		{
			string specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string appDataFolder = Path.Combine(specialFolder, "Annotate");

			if (!Directory.Exists(appDataFolder)) 
				Directory.CreateDirectory(appDataFolder);

			string targetFolder = Path.Combine(appDataFolder, folderName);

			if (create && !Directory.Exists(targetFolder)) 
				Directory.CreateDirectory(targetFolder);

			return targetFolder;
		}

		public static string GetAndCreateLogoDir()
		{
			return GetAndCreateLocalContentDir("CustomLogo");
		}

		public static string GetActivationDir()
		{
			return GetAndCreateLocalContentDir("Key", false);
		}

		public static string GetAndCreateActivationDir()
		{
			return GetAndCreateLocalContentDir("Key");
		}

		public static string GetAndCreateMantisDir()
		{
			return GetAndCreateLocalContentDir(Path.Combine("Plugins", "Mantis"));
		}
		public static string GetPluginsDir()
		{
			return GetAndCreateLocalContentDir("Plugins", false);
		}

		public static string GetAndCreatePluginsDir()
		{
			return GetAndCreateLocalContentDir("Plugins");
		}

		public static string GetApplicationBaseFolderPath()
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			// CodeBase is in URI form, so a leading "file:\" left on its directory is cut off
			// below.
			string assemblyPath = Path.GetDirectoryName(entryAssembly.GetName().CodeBase);

			if (assemblyPath.StartsWith(@"file:\"))
				assemblyPath = assemblyPath.Substring(@"file:\".Length);

			return assemblyPath;
		}

		public static string GetAndCreateTetheredDir()
		{
			return GetAndCreateLocalContentDir("Tethered Dropbox");
		}
	}
}
