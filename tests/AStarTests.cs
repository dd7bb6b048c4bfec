/*
 * Tests AstarAlgorithm on a small number-line state space: the cheapest chain of operators to a
 * goal, a search that runs out of states, and a search cut short by its iteration limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AStar.Base;
using Xunit;

namespace Annotate.Tests
{
    public class AStarTests
    {
        // A position on a number line up to 10, moved by steps of +1 (cost 1) or +3 (cost 2).
        class Position : IState<Position>
        {
            public readonly int Value;
            public Position(int value) { Value = value; }
            public int CompareTo(Position other) { return Value.CompareTo(other.Value); }
            public override int GetHashCode() { return Value; }
            public IEnumerable<IOperator<Position>> GetOperators()
            {
                // Stopping at 10 bounds every reachable value to 0 through 12 (9 + 3), so a goal
                // that never holds still ends with an empty open list.
                if (Value >= 10)
                    yield break;
                yield return new Step(1, 1);
                yield return new Step(3, 2);
            }
        }

        class Step : IOperator<Position>
        {
            readonly int by;
            public Step(int by, double cost) { this.by = by; Cost = cost; }
            public string Description { get { return "+" + by; } }
            public double Cost { get; private set; }
            public Position Apply(Position initial) { return new Position(initial.Value + by); }
        }

        [Fact]
        public void SolveFindsTheCheapestOperatorChain()
        {
            var alg = new AstarAlgorithm<Position>();
            // The estimate charges 2/3 per remaining unit, the cost per unit of a +3 step, so it
            // never overestimates: from 0 it gives 4, the cost of +3, +3, against 5 for +3, +1,
            // +1, +1 and 6 for six +1 steps.
            var ops = alg.Solve(new Position(0), new Position(6), s => Math.Max(0, 6 - s.Value) * 2 / 3.0);

            Assert.Equal(new[] { "+3", "+3" }, ops.Select(o => o.Description).ToArray());
        }

        [Fact]
        public void SolveReturnsNullWhenTheOpenListEmpties()
        {
            var alg = new AstarAlgorithm<Position>();
            Assert.Null(alg.Solve(new Position(0), s => s.Value < 0, s => 0));
        }

        [Fact]
        public void SolveStopsWhenTheIterationBudgetRunsOut()
        {
            var alg = new AstarAlgorithm<Position>();
            var ops = alg.Solve(new Position(0), s => s.Value < 0, s => 0, 4);

            Assert.Equal(3, alg.VisitedNodes);
            Assert.Null(ops);
        }
    }
}
