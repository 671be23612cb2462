/*
 * Holds the open-list heap and the per-cell search node used by the orthogonal link router. Nodes
 * order by FCost and then by cell, so the queue pops the cheapest cell first with a fixed tie
 * order. Each node's neighbour array lets the router push a lowered cost on to cells it reached
 * from a node that was already expanded.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
    #region PriorityQueue

    /// <summary>
    /// 1-based binary min-heap, used by the router for its open list. Slot 0 holds null, so the
    /// parent and child indexes are i / 2, 2i and 2i + 1.
    /// </summary>
    internal class PriorityQueue<T> where T : class
    {
        public PriorityQueue(int capacity)
            : this(capacity, null)
        {
        }

        public PriorityQueue(int capacity, IComparer<T> comparer)
        {
            elems = new List<T>(capacity);
            elems.Add(null);
            count = 0;

            this.comparer = comparer;
            if (this.comparer != null)
                greater = GreaterUsingComparer;
            else
                greater = GreaterUsingIComparable;
        }

        public void Add(T item)
        {
            elems.Add(null);
            elems[++count] = item;
            Heapify(count);
        }

        /// <summary>
        /// Callers check Empty first. The popped item stays in the list past count until a later
        /// Add overwrites that slot.
        /// </summary>
        public T Pop()
        {
            Swap(1, count);
            Rearrange(1, count - 1);
            return elems[count--];
        }

        /// <summary>
        /// Finds the item by a linear IndexOf scan, then sifts it up and down, because the caller
        /// has already changed its key in place.
        /// </summary>
        public void Reorder(T elem)
        {
            int index = elems.IndexOf(elem);
            Heapify(index);
            Rearrange(index, count);
        }

        #region Priority Queue internals

        private delegate bool GreaterDelegate(int i, int j);

        private bool GreaterUsingComparer(int i, int j)
        {
            return comparer.Compare(elems[i], elems[j]) > 0;
        }

        private bool GreaterUsingIComparable(int i, int j)
        {
            return (elems[i] as System.IComparable).CompareTo(elems[j]) > 0;
        }

        private void Swap(int i, int j)
        {
            T tmp = elems[i];
            elems[i] = elems[j];
            elems[j] = tmp;
        }

        private void Heapify(int index)
        {
            while (index > 1 && greater(index / 2, index))
            {
                Swap(index, index / 2);
                index /= 2;
            }
        }

        private void Rearrange(int index, int count)
        {
            while (2 * index <= count)
            {
                int leftChild = 2 * index;
                if (leftChild < count && greater(leftChild, leftChild + 1))
                    leftChild++;

                if (!greater(index, leftChild))
                    break;

                Swap(index, leftChild);
                index = leftChild;
            }
        }

        #endregion

        public bool Empty
        {
            get { return (count == 0); }
        }

        private List<T> elems;
        private int count;

        private IComparer<T> comparer;
        private GreaterDelegate greater;
    }

    internal class OrthoLinkPathSearchNode : IComparable
    {
        public OrthoLinkPathSearchNode(int i, int j)
        {
            Index = i;
            Jndex = j;
            NeighboursCount = 0;
            Parent = null;
            for (int i1 = 0; i1 < Neighbours.Length; i1++)
                Neighbours[i1] = null;
        }

        /// <summary>
        /// Index is the cell's column and Jndex its row, matching the canvas's [x, y] order.
        /// </summary>
        internal int Index, Jndex;
        /// <summary>
        /// GCost is the path cost accumulated from the start, HCost the heuristic estimate to the
        /// end, and FCost their sum, which is the key the queue orders by.
        /// </summary>
        internal int FCost, GCost, HCost;
        internal OrthoLinkPathSearchNode Parent;
        /// <summary>
        /// Cells recorded while this node was expanded. There are at most four, since a node is
        /// expanded only once and has four directions.
        /// </summary>
        internal int NeighboursCount;
        internal OrthoLinkPathSearchNode[] Neighbours = new OrthoLinkPathSearchNode[4];

        /// <summary>
        /// Ties on FCost fall back to column and then row, so two different cells never compare
        /// equal; FCost 12 at (3, 5) sorts before FCost 12 at (4, 1). Null sorts before any node.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            if (!(obj is OrthoLinkPathSearchNode))
                throw new ArgumentException("Argument must be of type OrthoLinkPathSearchNode.", "obj");

            OrthoLinkPathSearchNode Other = obj as OrthoLinkPathSearchNode;
            if (this == Other)
                return 0;

            if (FCost > Other.FCost) return 1;
            if (FCost < Other.FCost) return -1;

            if (Index > Other.Index) return 1;
            if (Index < Other.Index) return -1;

            if (Jndex > Other.Jndex) return 1;
            if (Jndex < Other.Jndex) return -1;

            return 0;
        }
    }

    #endregion PriorityQueue
}
