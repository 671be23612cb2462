using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// This class represents a priority queue. Priority queues retain their children
	/// in order.
	/// </summary>
	/// <typeparam name="T">the type of elements contained in the queue.</typeparam>
	internal class PriorityQueue<T> where T : class
	{
		private List<T> heap;
		private int size;
		private IComparer<T> comparer;

		/// <summary>
		/// More(i, j) is true when the element at i orders after the one at j. It uses the comparer
		/// when one is given, otherwise the elements' own IComparable.
		/// </summary>
		private delegate bool D(int i, int j);
		private D More;

		public PriorityQueue(int capacity)
			: this(capacity, null)
		{
		}

		public PriorityQueue(int capacity, IComparer<T> comparer)
		{
			heap = new List<T>(capacity);
			// Slot 0 holds a placeholder so the heap is 1-based: the children of k are 2k and
			// 2k+1, and its parent is k/2.
			heap.Add(default(T));
			size = 0;
			this.comparer = comparer;
			if (this.comparer != null)
				More = MoreComparer;
			else
				More = MoreComparable;
		}
		public void Add(T v)
		{
			// Adding a slot first makes index ++size valid before it is written.
			heap.Add(default(T));
			heap[++size] = v;
			FixUp(size);
		}

		/// <summary>
		/// Call only when Empty is false. The root is swapped to the end, the heap is repaired over
		/// the first size-1 elements, and the old root is returned.
		/// </summary>
		public T PopMin()
		{
			Swap(1, size);
			FixDown(1, size - 1);
			return heap[size--];
		}

		/// <summary>
		/// Make sure a priority update is symmetric (ie. does not disturb 
		/// proper ordering of the heap.
		/// </summary>
		/// <param name="v">the element whose priority has been changed</param>
		public void ChangePriority(T v)
		{
			// Linear search. Both repairs run because the priority may have risen or fallen, and
			// only one of them moves anything.
			int index = heap.IndexOf(v);
			FixUp(index);
			FixDown(index, size);
		}


		private bool MoreComparer(int i, int j)
		{
			return (comparer.Compare(heap[i], heap[j]) > 0);
		}

		private bool MoreComparable(int i, int j)
		{
			return (((IComparable)heap[i]).CompareTo(heap[j]) > 0);
		}

		private void Swap(int i, int j)
		{
			T v = heap[i];
			heap[i] = heap[j];
			heap[j] = v;
		}

		private void FixUp(int k)
		{
			while ((k > 1) && More(k / 2, k))
			{
				Swap(k, k / 2);
				k = k / 2;
			}
		}

		private void FixDown(int k, int N)
		{
			int j;
			while (2 * k <= N)
			{
				j = 2 * k;
				// Takes the smaller child; the j < N test guards a missing right child.
				if (j < N && More(j, j + 1))
				{
					j++;
				}
				if (!More(k, j))
					break;
				Swap(k, j);
				k = j;
			}
		}


		public bool Empty
		{
			get
			{
				return (size == 0);
			}
		}

	}
}
