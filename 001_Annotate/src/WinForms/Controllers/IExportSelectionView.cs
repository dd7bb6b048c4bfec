using System.Collections.Generic;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Controllers
{
	/// <summary>
	/// The list from which an export module is chosen.
	/// </summary>
	public interface IExportSelectionView
	{
		void LoadItems(List<PictureItem> items);
		void Close();
		void Popup();
	}
}
