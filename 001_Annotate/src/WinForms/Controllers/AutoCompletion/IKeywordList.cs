using System.Collections.Generic;

namespace Annotate.WinForms.Controllers.AutoCompletion
{
	public interface IKeywordList
	{
		IEnumerable<string> GetKeywords();
	}
}
