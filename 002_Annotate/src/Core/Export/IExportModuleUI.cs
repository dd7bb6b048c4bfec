/*
 * Gives an export module's settings tab name and the Type of its editing control.
 */
using System;
using Annotate.Core.Export;

namespace Annotate.Core.Export
{
	public interface IExportModuleUI
	{
		string SettingsTabName { get;}

		Type EditingControlType { get;}
	}


}
