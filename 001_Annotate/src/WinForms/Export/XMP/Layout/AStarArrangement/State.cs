/*
 * One candidate arrangement for the A* search. It holds its own list, built from each render's
 * Clone, together with the shared render options. GetOperators offers three moves for each text
 * element: flip its edge, or shift it 10 px left or right. Each move returns a new State built
 * from the current list. Create sets every caption's starting position and edge before the first
 * state is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using AStar.Base;
using Annotate.Core.Domain;
using Annotate.Core.Export;

namespace Annotate.WinForms.Export.XMP.Layout.AStarArrangement
{   
    public class State : IState<State>, IComparable<State>
    {                
        private List<IRender> elements;
        private readonly RenderOptions options;

        public State(List<IRender> elements, RenderOptions options)
        {
            this.options = options;
            
            this.elements = new List<IRender>();
            foreach (IRender r in elements)
            {
                // The state keeps the result of Clone, not the caller's objects. That is why
                // operators change the elements of the new state's list.
                this.elements.Add((IRender)r.Clone());
            }
        }

        public List<IRender> List
        {
            get
            {
                return elements;
            }
        }

        public RenderOptions Options
        {
            get
            {
                return options;
            }
        }

        public override bool  Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType()) 
            {
                return false; 
            }

	        State state = (State)obj;

            return false;
        }

        public override int GetHashCode()
        {
            // The hash uses only each element's ID and preferred edge. The caption's X position is
            // not included, so states that differ only by a Shift have the same hash.
            StringBuilder sb = new StringBuilder(this.elements.Count * 16);
            foreach (IRender r in elements)
            {
                sb.Append(r.ID);
                sb.Append(r.PreferredEdge.ToString());
            }
            

       
            return sb.ToString().GetHashCode();
           
        }

        public int CompareTo(State other)
        {
            // This returns 0 only for the very same instance. Any other state, including null,
            // gives -1, so through Node.Equals no two separate State objects count as the same
            // state in the open list.
            if (other == this)
            {
                return 0;
            }
            return -1;
        }

        public IEnumerable<IOperator<State>> GetOperators()
        {

            List<IOperator<State>> alts = new List<IOperator<State>>();
            for (int i = 0; i < this.elements.Count; i++)
            {
                if (this.elements[i].Type == AnnotationType.Text)
                {
                    // Each text element gives three successors. Two text elements give six
                    // children for every expanded node.
                    alts.Add(new SwapEdges(i, options));
                    alts.Add(new Shift(i, 10));
                    alts.Add(new Shift(i, -10));
                }
            }

            return alts;
        }

        public static State Create(List<IRender> renders, RenderOptions renderOptions)
        {
            foreach (IRender r in renders)
            {
                if (r.Type == AnnotationType.Text)
                {
                    // This changes the renders passed in before they are copied: each caption
                    // starts at the left of its note and on the edge that the options prefer for
                    // the note's rectangle.
                    Rectangle absRect = r.Note.GetRectangle(renderOptions);
                    var edge = renderOptions.GetPreferredEdge(absRect);
                    r.Caption.XLocation = absRect.Location.X;
                    r.Caption.Edge = edge;
                }
            }

            return new State(renders, renderOptions);
        }
    }
}
