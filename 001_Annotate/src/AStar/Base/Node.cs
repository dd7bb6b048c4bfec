/*
 * Builds the search tree for the A* code. Each node holds a state, the operator and parent that
 * produced it, and the summed operator cost from the root. Its F value is that cost plus a
 * heuristic that all nodes of one TState type share through a static delegate, so the heuristic
 * must be set before F is first read. GetNeighbors expands a node, and GetOperatorChain walks the
 * parent links back to rebuild the path. Equality and hashing come from the state, which is what
 * lets the open list spot repeated states.
 */
using System;
using System.Collections.Generic;

namespace AStar.Base
{
    public class Node<TState> : IComparable<Node<TState>> 
        where TState:IState<TState>
    {
        private Dictionary<String, Object> nodeData;

        private Int32 id;
        /// <summary>
        /// Every constructor call increments this shared counter, so IDs grow by one across all
        /// nodes of the same TState, whichever search made them.
        /// </summary>
        private static Int32 anId = 0;

        private IOperator<TState> parentOperator;
        private Node<TState> parent;
        private TState state;        
        private Double? f = null;
        /// <summary>
        /// The default heuristic returns 0 for every state, which makes F equal to the plain path
        /// cost until a caller sets CommonHeuristics.
        /// </summary>
        private static Heuristics<TState> h = s => 0;
        private Double operatorCost;
                
        public Int32 ID
        {
            get { return id; }
            set { id = value; }
        }

        public IOperator<TState> ParentOperator
        {
            get
            {
                return this.parentOperator;
            }
        }

        public static Heuristics<TState> CommonHeuristics 
        {
            get { return Node<TState>.h; }
            set { Node<TState>.h = value; }
        }

        public Double OperatorCost
        {
            get { return this.operatorCost; }            
        }

        public Double F
        {
            get
            {
                // F is computed on first read and then cached, so changing CommonHeuristics
                // afterwards does not change it. For example, path cost 5 and heuristic 12 give F
                // = 17 for the rest of the node's life.
                if (!f.HasValue)
                {
                    this.f = this.operatorCost + Node<TState>.h(this.state);
                }

                return f.Value;                
            }
        }


        public Double H
        {
            get {
                // Unlike F, H is not cached and calls the heuristic again on every read.
                return Node<TState>.h(this.state);
            }
        }

        public TState State
        {
            get
            {
                return this.state;
            }
        }

        public Node(TState state) : this(state, null, null)
        {
        }

        public T GetCustomData<T>(String key)
        {
            // An absent key gives default(T), for example null or 0. A stored value of another
            // type makes the cast below throw InvalidCastException.
            if (!nodeData.ContainsKey(key)) 
            {
                return default(T);
            }

            return (T)nodeData[key];
        }

        public void SetCustomData<T>(String key, T value)
        {
            if (!nodeData.ContainsKey(key))
            {
                nodeData.Add(key, value);
            }
            else
            {
                nodeData[key] = value;
            }
        }

        public Node(TState state, Node<TState> parent, IOperator<TState> parentOperator)
        {
            this.state = state;            
            this.parent = parent;
            this.parentOperator = parentOperator;
            // The cost builds up along the path. A parent at cost 3 reached through an operator of
            // cost 2 gives 5, and the root starts at 0. If a parent is given, parentOperator must
            // not be null or this line throws.
            this.operatorCost = parent == null ? 0 : parent.OperatorCost + parentOperator.Cost;
            
            nodeData = new Dictionary<string,object>();
            // The pre-increment means the first node ever created gets ID 1.
            this.id = ++Node<TState>.anId;
        }


        public List<Node<TState>> GetNeighbors()
        {
            // The new list holds one child per operator, in the order GetOperators returns them.
            // Children are not checked against each other or against ancestors, so repeated states
            // are left for the open list to handle.
            IEnumerable<IOperator<TState>> ops = this.state.GetOperators();
            List<Node<TState>> nodes = new List<Node<TState>>();

            foreach (IOperator<TState> op in ops)
            {
                TState newState = op.Apply(this.state);
                    Node<TState> n = new Node<TState>(newState, this, op);
                    nodes.Add(n);
            }
            
            return nodes;
        }

        public List<IOperator<TState>> GetOperatorChain()
        {
            List<IOperator<TState>> l = new List<IOperator<TState>>();
            // The list starts with this node's own operator and then adds the parent's chain
            // through recursion. The result therefore runs from the last step back to the first,
            // and the caller reverses it. The root adds nothing, because it has no operator.
            if (this.parentOperator != null)
            {
                l.Add(this.parentOperator);
            }
            if (this.parent != null)
            {
                l.AddRange(this.parent.GetOperatorChain());
            }
                
                
            return l;
        }


        public override int GetHashCode()
        {
            // The hash comes from the state, so two nodes with equal states share a dictionary
            // slot in the open list.
            return this.state.GetHashCode(); 
        }

         public override bool Equals(object obj)
        {
            Node<TState> other = obj as Node<TState>;
            if (other == null) 
            {
                return false;
            }

            // Equality depends only on the state's CompareTo returning 0. Parent, cost and ID are
            // not compared.
            return this.state.CompareTo(other.state) == 0;
        }

     

        #region IComparable<Node<TState>> Members

        public int CompareTo(Node<TState> other)
        {
            if (other == null)
            {
                // Any node sorts after null.
                return 1;
            }

            return this.state.CompareTo(other.state);
        }

        #endregion
    }
}
