/*
 * Keyword source over a fixed sequence given at construction. GetKeywords returns that same
 * sequence object.
 */
using System.Collections.Generic;

namespace Annotate.WinForms.Controllers.AutoCompletion {
  public class KeywordList: IKeywordList {
    private readonly IEnumerable<string> list;
  
    public KeywordList(IEnumerable<string> list) {
      this.list = list;
    }

    public IEnumerable<string> GetKeywords() {
      return list;
    }
  }
}
