using System;
using System.Collections.Generic;
using AStar.Base;

namespace AStar.Base
{
    ///  Implementation of the A* algorithm.  
    ///  First, set the Op operators and the H heuristic.  
    ///  Then call solve either with a final state 
    ///  or a stop condition.  
    ///  The return value will be an IOperator[] to be 
    ///  applied to the initial state to yield the final state.
    /// <typeparam name="TState">
    /// A reference type implementing your state.
    /// Don't forget to implement GetHashCode and == of the Type!
    /// </typeparam>
    public class AstarAlgorithm<TState > 
        where TState:IState<TState>
    {
        public delegate Boolean NodeEvaluator(TState currentNode);

        private SortedNodeList<TState> openNodes;
        private Int32 visitedNodes;
        private Int32 totalNodes;

        public Int32 TotalNodes
        {
            get { return totalNodes; }
        }

        public Int32 VisitedNodes
        {
            get { return visitedNodes; }
        }


        public AstarAlgorithm()
	    {
            openNodes = new SortedNodeList<TState>();
	    }

        /// <summary>
        /// The Solve method returns the Operators needed to apply to the 
        /// initial state in order to reach the final state given.
        /// The H Heuristic must return the minimum cost need to get from
        /// the state to the final solution.
        /// </summary>
        /// <param name="initialState"></param>
        /// <param name="finalState"></param>
        /// <param name="h"></param>
        /// <returns>The operators to be applied (in succession) to 
        /// transform the initial state into the final state
        /// with the minimum cost</returns>
        public IOperator<TState>[] Solve(TState initialState, TState finalState, Heuristics<TState> h)
        {
            return Solve(initialState, s => FinalStateReached(s, finalState), h);            
        }

        public IOperator<TState>[] Solve(TState initialState, Predicate<TState> stopCondition, Heuristics<TState> h)
        {
            return Solve(initialState, stopCondition, h, Int32.MaxValue);            
        }
                    
        /// <summary>
        /// Stops when the stop condition holds, the iteration budget runs out, or the open list
        /// empties.
        /// </summary>
        public IOperator<TState>[] Solve(TState initialState, Predicate<TState> stopCondition, Heuristics<TState> h, Int32 maxIterations)
        {
            visitedNodes = 0;
            totalNodes = 0;

            // The heuristic goes into a static slot shared by every Node of this TState, so the
            // latest call sets it for all searches over that type.
            Node<TState>.CommonHeuristics = h;
            this.openNodes = new SortedNodeList<TState>();

            Node<TState> currentNode = new Node<TState>(initialState, null, null);
            
            int iterations = 0;
            // The pre-increment means that maxIterations 100 allows at most 99 expansions.
            while (++iterations < maxIterations && !stopCondition(currentNode.State))
            {
                visitedNodes++;
                
                List<Node<TState>> sucessors = currentNode.GetNeighbors();

                sucessors.ForEach
                (
                    delegate(Node<TState> n) 
                    {
                        openNodes.Add(n);
                        totalNodes++;
                    }
                );

                openNodes.Remove(currentNode);

         

                // Returns null when every path is exhausted before the stop condition holds.
                if (openNodes.Count == 0)
                {
                    return null;
                }

                currentNode = openNodes.Best;
            }
            if (!stopCondition(currentNode.State))
            {
                return null;
            }
            // The chain runs from the last node back to the start, so it is reversed into applying
            // order.
            List<IOperator<TState>> ops = currentNode.GetOperatorChain();
            ops.Reverse();
            return ops.ToArray();
        }

        public TState Optimize(TState initialState, Heuristics<TState> h, Int32 maxIterations)
        {
            return Optimize(initialState, s => false, h, maxIterations);
        }

        /// <summary>
        /// Unlike Solve, this returns the last state picked rather than a path, and returns it even
        /// when the open list empties or the budget runs out.
        /// </summary>
        public TState Optimize(TState initialState,  Predicate<TState> stopCondition, Heuristics<TState> h, Int32 maxIterations)
        {
            visitedNodes = 0;
            totalNodes = 0;

            Node<TState>.CommonHeuristics = h;
            this.openNodes = new SortedNodeList<TState>();

            Node<TState> currentNode = new Node<TState>(initialState);

            int iterations = 0;
            while (++iterations < maxIterations && !stopCondition(currentNode.State))
            {
                visitedNodes++;
                List<Node<TState>> sucessors = currentNode.GetNeighbors();
                sucessors.ForEach(openNodes.Add);
                totalNodes += sucessors.Count;
                openNodes.Remove(currentNode);

                if (openNodes.Count == 0)
                {
                    return currentNode.State;
                }

                // Best is the open node with the lowest F.
                currentNode = openNodes.Best;                
            }

            return currentNode.State;
        }

        /// <summary>
        /// Compare two final states for equality.  This is 
        /// based upon the return of the CompareTo method of the state
        /// class.
        /// </summary>
        /// <param name="finalState"></param>
        /// <returns></returns>
        private Boolean FinalStateReached(TState currentState, TState finalState)
        {
            return currentState.CompareTo(finalState) == 0;
        }
    }
}
