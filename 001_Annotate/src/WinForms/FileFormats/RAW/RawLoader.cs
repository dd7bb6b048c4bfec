/*
 * Decodes a raw camera file into a GDI+ Bitmap through WIC, creating a new imaging factory for
 * each call and releasing it afterwards. One shared instance serves all callers.
 */
using System.Runtime.InteropServices;
using System.Drawing;

using Microsoft.Test.Tools.WicCop.InteropServices.ComTypes;
using Microsoft.Test.Tools.WicCop.InteropServices;

namespace Annotate.WinForms.FileFormats.RAW
{
	public class RawLoader
	{
		/// <summary>
		/// The nested holder delays creating the instance until Instance is first read, and the
		/// type initializer makes that creation thread-safe.
		/// </summary>
		private class NestedRawLoader
		{
			internal static readonly RawLoader instance = new RawLoader();
		}

		public static RawLoader Instance
		{
			get { return NestedRawLoader.instance; }
		}

		public Bitmap Load(string path)
		{
			IWICImagingFactory imagingFactory = null;
			try
			{
				imagingFactory = (IWICImagingFactory)new WICImagingFactory();
				return WicHelper.GetImage(imagingFactory, path);
			}
			finally
			{
				// Only a factory that came through COM is released; a managed one (Mono) is not.
				if (imagingFactory != null && Marshal.IsComObject(imagingFactory))
				{
					Marshal.ReleaseComObject(imagingFactory);
					imagingFactory = null;
				}
			}
		}
	}
}
