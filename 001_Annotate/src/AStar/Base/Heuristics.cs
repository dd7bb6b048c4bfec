using System;
using System.Linq;

namespace AStar.Base
{
    /// <summary>
    /// A heuristic function that computes a non-negative cost estimate of the cheapest path from the state <paramref name="from"/> to a goal state.
    /// </summary>
    /// <typeparam name="T">An implementation of the IState&lt;T&gt; interface providing
    /// operators for generating successors of the state. The same type is returned
    /// by the IState&lt;&gt;.CompareTo() method.
    /// </typeparam>
    /// <param name="from">The state to evaluate.</param>
    /// <returns>A (usually floating point) number.</returns>
    public delegate double Heuristics<T>(T from) where T : IState<T>;

}
