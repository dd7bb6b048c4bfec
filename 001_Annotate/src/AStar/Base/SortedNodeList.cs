using System.Collections.Generic;

namespace AStar.Base
{
    /// <summary>
    /// Open list kept in ascending F order, with a dictionary that rejects duplicates unless a cheaper one replaces an open node.
    /// </summary>
    public class SortedNodeList<TState> where TState:IState<TState>
    {
        private Dictionary<Node<TState>, Node<TState>> hashes;
        private LinkedList<Node<TState>> nodes;

        public int Count
        {
            get { return nodes.Count; }
        }
        
        public SortedNodeList()
        {
            this.nodes = new LinkedList<Node<TState>>();
            this.hashes = new Dictionary<Node<TState>, Node<TState>>();
        }

        public Node<TState> Best
        {
            get
            {
                if (this.nodes.Count == 0)
                {
                    return null;
                }
                return this.nodes.First.Value;
            }
        }

        public void Add(Node<TState> n)
        {
            // Nodes are keyed by state. A node once added is never added again, even after Remove,
            // because Remove leaves the dictionary as it is. A cheaper node replaces one still open.
            Node<TState> old;
            if (this.hashes.TryGetValue(n, out old))
            {
                if (n.F >= old.F || !this.nodes.Remove(old))
                {
                    return;
                }
            }

            this.hashes[n] = n;
            
            LinkedListNode<Node<TState>> ll = this.nodes.First;
            if (this.nodes.Count == 0)
            {
                this.nodes.AddFirst(n);
                return;
            }         
            // The loop stops at the first entry whose F is not below the new one, so among equal F
            // values the newest comes first.
            while (ll != null && ll.Value.F < n.F)
            {
                ll = ll.Next;
            }

            if (ll == null)
            {
                this.nodes.AddLast(n);
            }
            else
            {
                this.nodes.AddBefore(ll, n);
            }

        }

         public void Remove(Node<TState> node)
        {            
            this.nodes.Remove(node);
        }
    }
}
