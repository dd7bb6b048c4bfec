using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Annotate.Core;

namespace Annotate.WinForms
{
	public class WinClipboard : IClipboard
	{
		public System.Drawing.Bitmap GetBitmap()
		{
			if (OnX11)
			{
				byte[] png = ReadX11Clipboard("image/png");
				return png == null ? null : new System.Drawing.Bitmap(new MemoryStream(png));
			}
			System.Drawing.Image image = System.Windows.Forms.Clipboard.GetImage();
			if (image == null)
				return null;
			// Always hands back a new Bitmap, even when the clipboard holds another Image type.
			return new System.Drawing.Bitmap(image);
		}

		public bool HasBitmap
		{
			get
			{
				if (OnX11)
				{
					byte[] targets = ReadX11Clipboard("TARGETS");
					return targets != null && Array.IndexOf(System.Text.Encoding.ASCII.GetString(targets).Split('\n'), "image/png") >= 0;
				}
				return System.Windows.Forms.Clipboard.ContainsImage();
			}
		}

		/// <summary>
		/// Mono's Windows Forms takes no picture from the X11 clipboard of another program, so
		/// there the picture is read through xclip (Debian's xclip).
		/// </summary>
		private static bool OnX11
		{
			get { return Environment.OSVersion.Platform == PlatformID.Unix; }
		}

		/// <summary>
		/// Null when the clipboard holds nothing of that type, xclip is missing or gets no answer
		/// in time.
		/// </summary>
		private static byte[] ReadX11Clipboard(string target)
		{
			var info = new ProcessStartInfo("xclip", "-selection clipboard -o -t " + target)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			try
			{
				using (var process = Process.Start(info))
				using (var output = new MemoryStream())
				{
					var reading = process.StandardOutput.BaseStream.CopyToAsync(output);
					// When this very program holds the clipboard, xclip waits for an answer that
					// the window's thread, waiting here, cannot give: it is given up after a second.
					if (!process.WaitForExit(1000))
					{
						process.Kill();
						return null;
					}
					reading.Wait();
					return process.ExitCode == 0 ? output.ToArray() : null;
				}
			}
			catch (Win32Exception)
			{
				return null;
			}
		}
	}
}
