/*
 * Singleton that gathers autocompletion keywords for a picture from several sources in turn: the
 * picture's own IPTC keywords, the file indexer's keywords, then four built-in word lists.
 * Enumeration is lazy, and the sources are simply joined, so a word found in two sources is
 * yielded twice.
 */
using System;
using System.Collections.Generic;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Search;

namespace Annotate.WinForms.Controllers.AutoCompletion {
  public class Keywords {
    private class NestedKeywords {
      /// <summary>
      /// The empty static constructor keeps the type from being marked beforefieldinit, so the
      /// instance is created on first access to Instance.
      /// </summary>
      static NestedKeywords() {
      }

      internal static readonly Keywords instance = new Keywords();
    }

    public static Keywords Instance {
      get { return NestedKeywords.instance; }
    }

    private Keywords() {
    }

    public IEnumerable<string> GetKeywords(Picture loadedPicture) {
      // With no picture loaded, the sequence is empty.
      if (loadedPicture != null) {
        foreach (var keywordList in GetSources(loadedPicture)) {
          foreach (var keyword in keywordList.GetKeywords()) {
            yield return keyword;
          }
        }
      }
    }

    private IEnumerable<IKeywordList> GetSources(Picture picture) {
      yield return new IptcKeywordList(picture);
      yield return FileIndexer.Instance.Keywords;
      // Each built-in list is loaded and split again every time the sources are enumerated.
      yield return new KeywordList(LoadFromResource(Annotate.WinForms.Controllers.AutoCompletion.Ontologies.ColorNames_Basic));
      yield return new KeywordList(LoadFromResource(Annotate.WinForms.Controllers.AutoCompletion.Ontologies.Keywords_Outdoor));
      yield return new KeywordList(LoadFromResource(Annotate.WinForms.Controllers.AutoCompletion.Ontologies.Keywords_Portraits));
      yield return new KeywordList(LoadFromResource(Annotate.WinForms.Controllers.AutoCompletion.Ontologies.Keywords_Weddings));
    }

    private IEnumerable<string> LoadFromResource(string names) {
      // The text is split on Environment.NewLine, and empty entries are dropped.
      return new Set<string>(names.Split(new string[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries));
    }
  }
}
