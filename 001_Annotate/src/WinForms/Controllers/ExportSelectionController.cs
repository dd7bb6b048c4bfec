using System;
using System.Collections.Generic;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Export.Modules;

namespace Annotate.WinForms.Controllers
{
	/// <summary>
	/// Chooses the export module: the one used last, else the first registered. The view lists
	/// every registered module; picking one makes it current and remembers it.
	/// </summary>
	public class ExportSelectionController
	{
		private readonly Annotate.Core.Util.Func<IExportSelectionView> createView;
		private IExportSelectionView view;

		public event EventHandler<TEventArgs<IExportModule>> SelectedModuleChanged;

		public IExportModule CurrentModule { get; private set; }

		public ExportSelectionController(Annotate.Core.Util.Func<IExportSelectionView> createView)
		{
			this.createView = createView;
			string recent = AnnotateSettings.Default.RecentExportModuleID;
			foreach (IExportModule module in ExportModules.All)
			{
				if (CurrentModule == null || module.ID == recent)
				{
					CurrentModule = module;
				}
			}
		}

		/// <summary>
		/// The view is created and filled on the first call after it was closed; later calls only
		/// show it.
		/// </summary>
		public void ShowPopup()
		{
			if (view == null)
			{
				view = createView();
				var items = new List<PictureItem>();
				foreach (IExportModule module in ExportModules.All)
				{
					var item = new PictureItem(module.Description, module.ExportImage, module);
					item.Selected += item_Selected;
					items.Add(item);
				}
				view.LoadItems(items);
			}
			view.Popup();
		}

		public void ClosePopup()
		{
			if (view != null)
			{
				view.Close();
				view = null;
			}
		}

		private void item_Selected(object sender, EventArgs e)
		{
			CurrentModule = (IExportModule)((PictureItem)sender).Tag;
			AnnotateSettings.Default.RecentExportModuleID = CurrentModule.ID;
			if (SelectedModuleChanged != null)
			{
				SelectedModuleChanged(this, new TEventArgs<IExportModule>(CurrentModule));
			}
		}
	}
}
