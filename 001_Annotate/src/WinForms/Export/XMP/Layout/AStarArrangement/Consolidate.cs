/*
 * Search operator for the A* arrangement that has zero cost and returns a new State built from the
 * incoming state's list and options.
 */
using System.Collections.Generic;
using Annotate.Core.Domain;
using Annotate.Core.Export;

namespace Annotate.WinForms.Export.XMP.Layout.AStarArrangement
{
  public class Consolidate : AStar.Base.IOperator<State>
  {
    public string Description
    {
      get { return "Consolidates elements"; }
    }

    public State Apply(State initial)
    {
      var s = new State(initial.List, initial.Options);
      return s;
    }

    public static bool CollidesWithAny(IRender render, List<IRender> renders)
    {
      // Only text renders are tested, and only against other text renders; the ReferenceEquals
      // check keeps a render from matching itself.
      if (render.Type != AnnotationType.Text)
        return false;

      foreach (var t in renders)
      {
        if (t.Type == AnnotationType.Text &&
            !ReferenceEquals(t, render) &&
            Collide(render, t)) return true;
      }

      return false;
    }

    private static bool Collide(IRender render, IRender r)
    {
      return false;
    }

    public double Cost
    {
      get { return 0; }
    }
  }
}
