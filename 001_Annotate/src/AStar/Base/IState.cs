/*
 * A search state that is comparable to its own type and lists the operators that lead to its
 * successor states.
 */
using System.Collections.Generic;

namespace AStar.Base
{
    public interface IState<T> : System.IComparable<T>
    {
        IEnumerable<IOperator<T>> GetOperators();
    }
}
