using System;

namespace Annotate.WinForms.Plugins
{
	/// <summary>
	/// The start page shown while no picture is open.
	/// </summary>
	public interface IStartupView
	{
		event EventHandler Browse;
		event EventHandler AnnotateScreenshot;
		event EventHandler UploadImages;
	}
}
