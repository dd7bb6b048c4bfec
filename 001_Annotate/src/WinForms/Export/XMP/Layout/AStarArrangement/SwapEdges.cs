/*
 * An operator that moves one element's caption between the bottom and top edges. It has zero cost
 * and always returns a new State, leaving the input state's list unchanged.
 */
using System;
using System.Collections.Generic;
using AStar.Base;
using Annotate.Core.Export;

namespace Annotate.WinForms.Export.XMP.Layout.AStarArrangement
{
    /// <summary>
    /// An operator on a State that swaps the top or bottom edges of an element, if possible
    /// </summary>
    public class SwapEdges : IOperator<State>
    {
        int index;
        private readonly RenderOptions options;

        public SwapEdges(int index, RenderOptions layout)
        {
            this.index = index;
            this.options = layout;
            
        }

        public String Description
        {
            get { return "Swaps edges"; }
        }

        public State Apply(State initial)
        {
            // The new state uses the options given to this operator, not initial.Options.
            State state = new State(initial.List, this.options);            
            
            // The choice uses the element's PreferredEdge, not the caption's current Edge. Bottom
            // becomes Top, and any other value becomes Bottom.
            Edge edge = state.List[index].PreferredEdge;

            if (edge == Edge.Bottom)
            {
                IRenderCaption caption = state.List[index].Caption;
                if (caption != null)
                {
                    caption.Edge = Edge.Top;
                }
                // PreferredEdge is updated along with the caption, so the next Apply flips it
                // back. The change also alters State.GetHashCode.
                state.List[index].PreferredEdge = Edge.Top;
            }
            else
            {
                IRenderCaption caption = state.List[index].Caption;
                if (caption != null)
                {
                    caption.Edge = Edge.Bottom;
                }
                state.List[index].PreferredEdge = Edge.Bottom;
            }
                        
            
            return state;
        }

        public double Cost
        {
            get { return 0; }
        }

        public int Index
        {
            get { return index; }
            // The setter lets one instance be pointed at another element. The index is checked
            // only when Apply reads the list.
            set { index = value; }
        }
    }
}
