/*
 * Static helpers for locating System32 files, running regsvr32, and finding the folder of the
 * entry assembly.
 */
namespace Annotate.PTP {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    
    
    public class SystemHelper {
        
        public static bool ExistsSystem32Dll(string dllName) {
            string path = GetSystem32Path(dllName);
            return File.Exists(path);
        }
        
        public static string GetSystem32Path(string dllName) {
            // With WINDIR set to C:\Windows the result is C:\Windows\system32\dllName; if WINDIR
            // is unset, the text stays %WINDIR% and the path becomes relative.
            string windowsFolder = System.Environment.ExpandEnvironmentVariables("%WINDIR%");
            string system32Folder = Path.Combine(windowsFolder, "system32");
            return Path.Combine(system32Folder, dllName);
        }

        public static int RunRegsvr32(string path) {
            var process = new Process();
            process.StartInfo.FileName = "regsvr32.exe";
            process.StartInfo.UseShellExecute = false;
            // Quoting keeps a path that contains spaces as a single argument; the call blocks
            // until regsvr32 exits.
            process.StartInfo.Arguments = "\"" + path + "\"";
            process.Start();
            process.WaitForExit();
            return process.ExitCode;
        }
        
        public static string GetApplicationBaseFolderPath() {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // CodeBase is a file-scheme URI, so the directory string comes back starting with
            // file:\, for example file:\C:\App, and the check below strips that prefix to leave
            // C:\App.
            string applicationBaseFolderPath = Path.GetDirectoryName(entryAssembly.GetName().CodeBase);
            if (applicationBaseFolderPath.StartsWith("file:\\")) {
                applicationBaseFolderPath = applicationBaseFolderPath.Substring("file:\\".Length);
            }
            return applicationBaseFolderPath;
        }

    }
}
