using System.Collections.Generic;

namespace Annotate.WinForms.Content
{
	/// <summary>
	/// A node of the content browser: a folder or a virtual list of pictures.
	/// </summary>
	public interface IPictureList
	{
		string Description { get; }
		IEnumerable<IPictureList> SubFolders { get; }
		bool HasSubFolders { get; }
		string FullPath { get; }
		List<string> GetFileNames();
	}
}
