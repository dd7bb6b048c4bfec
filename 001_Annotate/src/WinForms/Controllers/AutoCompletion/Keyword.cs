/*
 * Keyword node with synonyms and a parent. Its ID joins namespace and value with a colon, so "a"
 * and "b" give "a:b".
 */
using System.Collections.Generic;

namespace Annotate.WinForms.Controllers.AutoCompletion {
  public class Keyword {
    public List<Keyword> Synonyms { get; set; }
    public Keyword Parent { get; set; }
    public string Namespace { get; set; }
    public string Value { get; set; }

    public string ID {
      get { return Namespace + ":" + Value; }
    }
  }
}
