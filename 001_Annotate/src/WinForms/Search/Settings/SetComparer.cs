/*
 * Compares two string sequences by wrapping each in Set<string> and calling IsEqualTo;
 * IndexOptions uses it to detect folder changes.
 */
using System.Collections.Generic;
using Annotate.Core.Util;

namespace Annotate.WinForms.Search.Settings
{
  public static class SetComparer
  {
    public static bool EqualSets(IEnumerable<string> e1, IEnumerable<string> e2)
    {
      var one = new Set<string>(e1);
      var two = new Set<string>(e2);
      return one.IsEqualTo(two);
    }
  }
}
