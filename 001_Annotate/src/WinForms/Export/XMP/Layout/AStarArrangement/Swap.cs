/*
 * An operator that swaps a render element with the next one in a state's list and wraps round at
 * the end. It has zero cost and builds a new State from the reordered list.
 */
using System;
using System.Collections.Generic;
using Annotate.Core;
using Annotate.Core.Export;
using AStar.Base;

namespace Annotate.WinForms.Export.XMP.Layout.AStarArrangement
{
    public class Swap : IOperator<State>
    {
        int index;
                
        public Swap(int index)
        {
            this.index = index;
        }

        #region IOperator<State> Members

        public String Description
        {
            get { return "Swaps two annotation texts at index " + index; }
        }

        public State Apply(State initial)
        {
            // A new List is made here, so the swap does not reorder the initial state's list. The
            // State constructor then clones the elements.
            List<IRender> newStates = new List<IRender>(initial.List);
            DoSwap(newStates, index, index + 1);
            
            State state = new State(newStates, initial.Options);                    

            return state;
        }

        private void DoSwap(List<IRender> renders, int index1, int index2)
        {
            // The modulo wraps the second index. With three elements, index 2 swaps elements 2 and
            // 0. An empty list makes the modulo throw DivideByZeroException.
            int i = index1 % renders.Count;
            int j = index2 % renders.Count;
            
            IRender r1 = renders[i];
            IRender r2 = renders[j];            
            renders[j] = r1;
            renders[i] = r2;
        }

        public double Cost
        {
            get { return 0; }
        }

        #endregion

    }
}
