/*
 * Describes a module's settings UI: the tab name to show and the control type that edits its
 * settings.
 */
using System;
using Annotate.Core.Export;

namespace Annotate.WinForms.Export.Modules
{
	public class ModuleUIBase : IExportModuleUI
	{
		public string SettingsTabName { get; private set; }
		public Type EditingControlType { get; private set; }

		public ModuleUIBase(string settingsTabName, Type editingControlType)
		{
			SettingsTabName = settingsTabName;
			EditingControlType = editingControlType;
		}
	}
}
