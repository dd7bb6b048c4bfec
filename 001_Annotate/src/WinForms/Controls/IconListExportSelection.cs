using System.Collections.Generic;
using Annotate.WinForms.Controllers;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The module chooser as an icon list placed in the main window: it is shown and hidden in
	/// place of a popup window.
	/// </summary>
	public class IconListExportSelection : IExportSelectionView
	{
		private readonly IconList iconList;

		public IconListExportSelection(IconList iconList)
		{
			this.iconList = iconList;
		}

		public void LoadItems(List<PictureItem> items)
		{
			iconList.Items = items;
		}

		public void Close()
		{
			iconList.Visible = false;
		}

		public void Popup()
		{
			iconList.Visible = true;
		}
	}
}
