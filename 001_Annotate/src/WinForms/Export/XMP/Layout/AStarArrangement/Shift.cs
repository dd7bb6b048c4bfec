using System;
using System.Collections.Generic;
using Annotate.Core.Export;
using AStar.Base;

namespace Annotate.WinForms.Export.XMP.Layout.AStarArrangement
{
    /// <summary>
    /// A transform on a state that shifts a single render element a given amount,
    /// ignoring the design rules (shifts may overlap).
    /// </summary>
    public class Shift : IOperator<State>
    {
        int index;
        private readonly int dx;
        private readonly int dy;
        
        public Shift(int index, int dx, int dy)
        {
            this.index = index;
            this.dx = dx;
            this.dy = dy;
        }

        public Shift(int index, int dx) : this(index, dx, 0)
        {
        }

        public String Description
        {
            get { return "Offets by dx"; }
        }

        /// <summary>
        /// The caption moved is the one reached through the new state's cloned element. No bounds
        /// are checked; a caption pushed off the image is penalized by the edge term of the
        /// heuristic.
        /// </summary>
        public State Apply(State initial)
        {
            State state = new State(initial.List, initial.Options);

            IRender shiftedRender = state.List[index];
            shiftedRender.Caption.XLocation += dx;

            return state;
        }

        public double Cost
        {
            get { return 0; }
        }
    }
}
