using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// A binary min-heap kept in a list whose slot 0 is a permanent null, so that the children of
    /// index k are 2k and 2k+1 and the parent is k/2.
    /// </summary>
    class PriorityQueue<T> where T : class
    {
        /// <summary>
        /// An abstraction over the c.CompareTo(x) == 1 and
        /// the comparer(c, x) == 1 methods.
        /// </summary>
        delegate bool Compare(int i, int j);

        List<T> heap;               // the array implementing the Binary Heap
        int size;                   // number of objects in the heap
        IComparer<T> comparer;      // the object to compare the added ones with
        Compare More;               // comparison method, either CompareTo() or comparer.Compare()

        /// <summary>
        /// Instantiates the queue with initial capacity and comparer interface.
        /// </summary>
        public PriorityQueue(int capacity)
            : this(capacity, null)
        {
        }

        /// <summary>
        /// Instantiates the queue with initial capacity and comparer interface.
        /// </summary>
        public PriorityQueue(int capacity, IComparer<T> comparer)
        {
            this.heap = new List<T>(capacity);
            // Dummy entry for the unused slot 0; indices 1 to size hold the items.
            this.heap.Add(null);
            this.size = 0;
            this.comparer = comparer;
            if (this.comparer != null)
                this.More = MoreComparer;
            else
                this.More = MoreComparable;
        }
        
        /// <summary>
        /// Adds a new item to the queue. 
        /// </summary>
        public void Add(T v) 
        {
            // The list grows one slot per Add but PopMin never shrinks it, so after pops the list
            // is longer than size and the extra slots hold stale items.
            heap.Add(null);
            heap[++size] = v;
            FixUp(size);
        }

        /// <summary>
        /// Retrieves the item which is first in the queue and
        /// removes it from it.
        /// </summary>
        public T PopMin()
        {
            // Move the minimum to the last live slot, restore order over the remaining size-1
            // items, then return that slot. Calling this on an empty queue swaps slot 1 with slot
            // 0 and leaves size at -1.
            Swap(1, size);
            FixDown(1, size - 1);
            return heap[size--];	
        }

        /// <summary>
        /// Call this method when an item is added to the queue and its priority changes.
        /// </summary>
        public void ChangePriority(T v)
        {
            // IndexOf is a linear scan by equality; an item not in the heap gives -1, and a popped
            // item still lying in a stale slot beyond size can be found instead of a live one.
            int index = heap.IndexOf(v);
            FixUp(index);
            // Running both directions handles a priority that rose or fell; only one of them moves
            // the item.
            FixDown(index, size);
        }

        /// <summary>
        /// Supports context where items can be measured and it is available a comparer interface.
        /// </summary>
        bool MoreComparer(int i, int j)
        {
            return comparer.Compare(heap[i], heap[j]) > 0;
        }

        /// <summary>
        /// Supports not only a comparer interface but also context where items can be measured a-la Java.
        /// </summary>
        bool MoreComparable(int i, int j) 
        {
            // Without a comparer, T must implement IComparable or this throws on the null cast.
            return ((heap[i] as System.IComparable).CompareTo(heap[j]) > 0);
        }

        /// <summary>
        /// Exchanges the values of two items at particular positions.
        /// </summary>
        private void Swap(int i, int j)
        {
            T temp = heap[i];
            heap[i] = heap[j];
            heap[j] = temp;
        }     

        /// <summary>
        /// Called when a new item in the binary heap needs to bubble up.
        /// </summary>
        void FixUp(int k) 
        {
            while (k > 1 && More(k / 2, k))
            {
                Swap(k, k / 2);
                k /= 2;
            }
        }

        /// <summary>
        /// Called when first item in the binary heap needs to bubble down.
        /// </summary>
        void FixDown(int k, int N)
        {
            while(2 * k <= N)
            {
                int j = 2 * k;
                // Pick the smaller of the two children; j < N guards against a missing right
                // child.
                if (j < N && More(j, j + 1))
                    j++;
                if (!More(k, j))
                    break;
                Swap(k, j);
                k = j;
            }
        }

        /// <summary>
        /// Checks if the queue is empty.
        /// </summary>
        public bool Empty
        {
            get { return size == 0; }
        }
    }
}
