/*
 * Binary min-heap stored 1-based in a List, so the node at k has parent k/2 and children 2k and
 * 2k+1. Order comes from the given comparer, or from the items' own IComparable when none is
 * given. More(i, j) is true when item i sorts after item j.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	internal class PriorityQueue<T> where T : class
	{
#region Private Members

		delegate bool D(int i, int j);

		List<T> heap;
		int size;
		IComparer<T> comparer;
		D More;

#endregion

#region Public Constructors and Methods

		public PriorityQueue(int capacity)
			: this(capacity, null) { }

		public PriorityQueue(int capacity, IComparer<T> comparer)
		{
			heap = new List<T>(capacity);
			// Slot 0 is never a heap entry; it only moves the root to index 1.
			heap.Add(default(T)); // sentinel

			size = 0;
			this.comparer = comparer;

			if (this.comparer != null)
				More = MoreComparer;
			else
				More = MoreComparable;
		}

		public void Add(T v)
		{
			heap.Add(default(T));
			heap[++size] = v;
			FixUp(size);
		}

		public T PopMin()
		{
			// Moves the root to the last slot, re-heaps the first size-1 items, then returns and
			// drops that last slot.
			Swap(1, size);
			FixDown(1, size - 1);
			T result = heap[size];
			heap.RemoveAt(size--);
			return result;
		}

		public void ChangePriority(T v)
		{
			// IndexOf is a linear scan. FixUp followed by FixDown puts the heap back in order
			// whether the priority rose or fell.
			int i = heap.IndexOf(v);

			FixUp(i);
			FixDown(i, size);
		}

#endregion

#region Private Methods

		private bool MoreComparer(int i, int j)
		{
			return comparer.Compare(heap[i], heap[j]) > 0;
		}

		private bool MoreComparable(int i, int j)
		{
			return (heap[i] as IComparable).CompareTo(heap[j]) > 0;
		}

		private void Swap(int i, int j)
		{
			T t = heap[i];

			heap[i] = heap[j];
			heap[j] = t;
		}

		private void FixUp(int k)
		{
			while (k > 1 && More(k / 2, k))
			{
				Swap(k, k / 2);
				k /= 2;
			}
		}

		private void FixDown(int k, int N)
		{
			int j;
			while (2 * k <= N)
			{
				j = 2 * k;
				// Take the smaller child so that the parent moved down is no larger than its
				// sibling.
				if (j < N && More(j, j + 1)) j++;
				if (!More(k, j)) break;
				Swap(k, j);
				k = j;
			}
		}

#endregion

#region Public Properties

		public bool Empty
		{
			get { return size == 0; }
		}

#endregion
	}
}
