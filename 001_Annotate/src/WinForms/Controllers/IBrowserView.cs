using System;
using System.Collections.Generic;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Controllers
{
	/// <summary>
	/// A view that shows pictures as previews: the batch strip or the browser.
	/// </summary>
	public interface IBrowserView
	{
		object Invoke(Delegate method, params object[] args);
		IImagePreview AddPicture(Picture picture);
		void RemovePicture(Picture picture);
		void SuspendLayout();
		void ResumeLayout();
		void ClearPreviews();
		void Browse(string description, List<string> filenames);
		event EventHandler Changed;
		event EventHandler<TEventArgs<IImagePreview>> ItemClicked;
	}
}
