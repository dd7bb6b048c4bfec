/*
 * Folder tree contract: raises NodeOpened with the chosen picture list and reports a default node.
 */
using System;
using Annotate.Core.Util;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Controls
{
	public interface IFolderBrowser
	{
		event EventHandler<TEventArgs<IPictureList>> NodeOpened;
		bool IsNodeSelected { get; }
		IPictureList DefaultNode { get; }
	}
}
