using System.Collections.Generic;

namespace Annotate.WinForms.Controllers.AutoCompletion {
  /// <summary>
  /// One source of keyword suggestions.
  /// </summary>
  public interface IKeywordList {
    IEnumerable<string> GetKeywords();
  }
}
