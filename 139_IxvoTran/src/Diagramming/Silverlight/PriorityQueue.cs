using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// An ordinary queue of items, in which each item has an associated floating 
	/// point priority. New items are always added according to their priority
	/// so that minimum priority items are positioned before the queue. 
	/// </summary>
	internal class PriorityQueue<T> where T : class
	{
		private List<T> heap;
		private int size;
		private IComparer<T> comparer;

		/// <summary>
		///  Initializes a new instance of the PriorityQueue class (using
		///  the IComparable interface in type T to compare keys).
		/// </summary>
		/// <param name="capacity">The initial capacity of the underlying binary heap</param>
		public PriorityQueue(int capacity)
			: this(capacity, null)
		{

		}

		/// <summary>
		/// Initializes a new instance of the PriorityQueue class.
		/// </summary>
		/// <param name="capacity">The initial capacity of the underlying binary heap</param>
		/// <param name="comparer">The IComparer object used to compare keys (if type T
		/// does not implement IComparable) or null (to indicate that type T
		/// implements IComparable and that should be used instead)</param>		
		public PriorityQueue(int capacity, IComparer<T> comparer)
		{
			heap = new List<T>(capacity);
			// Slot 0 holds a placeholder so the heap is 1-based: the children of k are 2k and 2k+1
			// and its parent is k/2.
			heap.Add(default(T));
			size = 0;
			this.comparer = comparer;

            // The comparison strategy is fixed here; with no comparer, T must implement
            // IComparable or MoreComparable fails on the cast.
            if (this.comparer != null)
                More = MoreComparer;
            else
                More = MoreComparable;
		}

		public void Add(T v)
		{
			// Grows the list by one slot so that index size+1 exists before it is written.
			heap.Add(default(T));
			heap[++size] = v;
			FixUp(size);
		}

		public T PopMin()
		{
			// Moves the minimum to the last slot and restores the heap over the first size-1
			// items. The item stays in the list but is outside the live range. On an empty queue
			// this swaps slot 1 with slot 0, so check Empty first.
			this.Swap(1, this.size);
			this.FixDown(1, this.size - 1);
			return heap[this.size--];
		}

		public bool Empty
		{
			get { return this.size == 0; }
		}

		public void ChangePriority(T v)
		{
			// Linear search. The item must already be in the queue and is matched by Equals.
			// Sifting both up and down handles a priority that rose or fell.
			int k = heap.IndexOf(v);

			FixUp(k);
			FixDown(k, size);						
		}

		delegate bool D(int i, int j);
		D More;

		bool MoreComparer(int i, int j)
		{
			return comparer.Compare(heap[i], heap[j]) > 0;
		}
		bool MoreComparable(int i, int j)
		{
			return (heap[i] as IComparable).CompareTo(heap[j]) > 0;
		}

		private void Swap(int i, int j)
		{
			T temp = heap[i];
			heap[i] = heap[j];
			heap[j] = temp;
		}

		private void FixUp(int k)
		{
			while (k > 1 && More(k / 2, k))
			{
				Swap(k, k / 2);
				k = k / 2;
			}
		}

		private void FixDown(int k, int N)
		{
			while (2 * k <= N)
			{
				int j = 2 * k;
				// Picks the smaller of the two children so the parent can swap with it and stay in
				// order.
				if (j < N && More(j, j + 1))
					j++;
				if (!More(k, j))
					break;
				Swap(k, j);
				k = j;
			}
		}
	}
}
