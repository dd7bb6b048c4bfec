// GhostscriptWrapper: the rest of the GhostscriptSharp wrapper whose settings stand in
// GhostScriptSharp.cs. It renders through the Ghostscript C API (gsapi_*) of the native library
// named gsdll32.dll on Windows; under Mono the dllmap in App.config (Annotate.dll.config /
// Annotate.exe.config) maps that name to Debian's libgs.so.10 (package libgs10).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GhostscriptSharp.Settings;

namespace GhostscriptSharp
{
	public static class GhostscriptWrapper
	{
		private const string GsDll = "gsdll32.dll";
		/// <summary>
		/// gs_error_Quit: the interpreter stopped as -dBATCH asks, which is no error.
		/// </summary>
		private const int QuitCode = -101;

		[DllImport(GsDll, EntryPoint = "gsapi_new_instance")]
		private static extern int CreateAPIInstance(out IntPtr pinstance, IntPtr caller_handle);

		[DllImport(GsDll, EntryPoint = "gsapi_init_with_args")]
		private static extern int InitAPI(IntPtr instance, int argc, string[] argv);

		[DllImport(GsDll, EntryPoint = "gsapi_exit")]
		private static extern int ExitAPI(IntPtr instance);

		[DllImport(GsDll, EntryPoint = "gsapi_delete_instance")]
		private static extern void DeleteAPIInstance(IntPtr instance);

		/// <summary>
		/// Renders inputPath (PDF or PostScript) into outputPath as the settings say.
		/// </summary>
		public static void GenerateOutput(string inputPath, string outputPath, GhostscriptSettings settings)
		{
			CallAPI(GetArgs(inputPath, outputPath, settings));
		}

		/// <summary>
		/// True when the native library loads and gives an instance.
		/// </summary>
		public static bool IsLibraryAvailable()
		{
			try
			{
				IntPtr instance;
				if (CreateAPIInstance(out instance, IntPtr.Zero) < 0)
					return false;
				DeleteAPIInstance(instance);
				return true;
			}
			catch (DllNotFoundException)
			{
				return false;
			}
			catch (EntryPointNotFoundException)
			{
				return false;
			}
		}

		private static string[] GetArgs(string inputPath, string outputPath, GhostscriptSettings settings)
		{
			// The first argument stands for the program name and is ignored by Ghostscript.
			var args = new List<string> { "gs", "-dSAFER", "-dBATCH", "-dNOPAUSE", "-dQUIET" };
			args.Add("-sDEVICE=" + settings.Device);
			if (!settings.Page.AllPages)
			{
				args.Add("-dFirstPage=" + settings.Page.Start);
				args.Add("-dLastPage=" + settings.Page.End);
			}
			if (!settings.Resolution.IsEmpty)
				args.Add(string.Format("-r{0}x{1}", settings.Resolution.Width, settings.Resolution.Height));
			if (settings.Size.Native != GhostscriptPageSizes.UNDEFINED)
				args.Add("-sPAPERSIZE=" + settings.Size.Native);
			else if (!settings.Size.Manual.IsEmpty)
				args.Add(string.Format("-g{0}x{1}", settings.Size.Manual.Width, settings.Size.Manual.Height));
			args.Add("-sOutputFile=" + outputPath);
			args.Add(inputPath);
			return args.ToArray();
		}

		private static void CallAPI(string[] args)
		{
			IntPtr instance;
			int code = CreateAPIInstance(out instance, IntPtr.Zero);
			if (code < 0)
				throw new ExternalException("Ghostscript: no instance", code);
			try
			{
				code = InitAPI(instance, args.Length, args);
				int exitCode = ExitAPI(instance);
				if (code < 0 && code != QuitCode)
					throw new ExternalException("Ghostscript failed to render", code);
				if (exitCode < 0)
					throw new ExternalException("Ghostscript failed to finish", exitCode);
			}
			finally
			{
				DeleteAPIInstance(instance);
			}
		}
	}
}

namespace GhostscriptSharp.Settings
{
	/// <summary>
	/// Output devices; the name is handed to Ghostscript as -sDEVICE.
	/// </summary>
	public enum GhostscriptDevices
	{
		UNDEFINED,
		jpeg
	}

	/// <summary>
	/// Ghostscript paper size names, handed over as -sPAPERSIZE.
	/// </summary>
	public enum GhostscriptPageSizes
	{
		UNDEFINED,
		a4
	}
}
