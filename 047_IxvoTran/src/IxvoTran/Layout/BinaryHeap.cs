namespace IxvoTran.Layout
{
    using System;
    using System.Collections.Generic;

    // Written from its caller Router.Route (099's MAUI IxvoTran/Layout/PointList.cs), the open list
    // of its grid search; stands in no part with these members (IxvoTran.Graphs' heap is internal
    // and has another surface).
    /// <summary>
    /// A binary min-heap of items ordered by their IComparable implementation.
    /// </summary>
    internal class BinaryHeap<T> where T : class, IComparable
    {
        private readonly List<T> items;

        public BinaryHeap(int capacity)
        {
            this.items = new List<T>(capacity);
        }

        public bool IsEmpty => this.items.Count == 0;

        public void Insert(T item)
        {
            this.items.Add(item);
            this.SiftUp(this.items.Count - 1);
        }

        public T RemoveFirst()
        {
            T first = this.items[0];
            int last = this.items.Count - 1;
            this.items[0] = this.items[last];
            this.items.RemoveAt(last);
            if (last > 0)
            {
                this.SiftDown(0);
            }

            return first;
        }

        /// <summary>
        /// Restores the order after the item's key has changed.
        /// </summary>
        public void Update(T item)
        {
            int index = this.items.IndexOf(item);
            if (index >= 0)
            {
                this.SiftDown(this.SiftUp(index));
            }
        }

        private int SiftUp(int index)
        {
            while (index > 0)
            {
                int parent = (index - 1) / 2;
                if (this.items[index].CompareTo(this.items[parent]) >= 0)
                {
                    break;
                }

                this.Swap(index, parent);
                index = parent;
            }

            return index;
        }

        private void SiftDown(int index)
        {
            while (true)
            {
                int least = index;
                int left = 2 * index + 1;
                int right = left + 1;
                if (left < this.items.Count && this.items[left].CompareTo(this.items[least]) < 0)
                {
                    least = left;
                }

                if (right < this.items.Count && this.items[right].CompareTo(this.items[least]) < 0)
                {
                    least = right;
                }

                if (least == index)
                {
                    return;
                }

                this.Swap(index, least);
                index = least;
            }
        }

        private void Swap(int i, int j)
        {
            T item = this.items[i];
            this.items[i] = this.items[j];
            this.items[j] = item;
        }
    }
}
