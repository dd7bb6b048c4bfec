/*
 * Keyword source that reads the IPTC keywords stored in one picture's metadata through
 * PictureExifProvider, anew on each GetKeywords call.
 */
using System.Collections.Generic;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Exif;
using Annotate.WinForms.Search;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Controllers.AutoCompletion {
  public class IptcKeywordList : IKeywordList {
    private readonly Picture picture;

    public IptcKeywordList(Picture picture) {
      this.picture = picture;
    }

    public IEnumerable<string> GetKeywords() {
      return PictureExifProvider.ReadIptc(picture, iptc => iptc.Keywords);
    }
  }
}
