/*
 * Defines a described transition that makes a new state from a given one, at a cost.
 */
using System;

namespace AStar.Base {
    public interface IOperator<TState> {
        String Description { get; }

        TState Apply(TState initial);

        double Cost { get; }
    }
}
