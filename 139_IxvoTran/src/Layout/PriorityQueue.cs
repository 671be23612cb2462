using System;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Implements fixed size priority queue using min heap.
	/// </summary>
	/// <typeparam name="T">The type of the queued items.</typeparam>
	internal class PriorityQueue<T> where T : class, IComparable
	{
		/// <summary>
		/// The list of items.
		/// </summary>
		private List<T> heap;

		/// <summary>
		/// The queue size.
		/// </summary>
		private int size;

		/// <summary>
		/// Initializes a new instance of the PriorityQueue class.
		/// </summary>
		/// <param name="capacity">Initial capacity of the queue.</param>
		public PriorityQueue(int capacity)
		{
			heap = new List<T>(capacity);
			// Slot 0 is a placeholder so the heap is 1-based: the parent of k is k/2 and its
			// children are 2k and 2k+1.
			heap.Add(null);
			size = 0;
		}

		/// <summary>
		/// Adds a new item to the priority queue.
		/// </summary>
		/// <param name="v">The item to add.</param>
		public void Add(T v)
		{
			// The list never shrinks: slots past size hold popped items or nulls, and each Add
			// appends one more.
			heap.Add(null);
			heap[++size] = v;
			FixUp(size);
		}

		/// <summary>
		/// Removes and returns the item with the lowest value.
		/// </summary>
		/// <returns>The item with the lowest value.</returns>
		public T PopMin()
		{
			// Precondition: the queue is not Empty; nothing here checks it.
			Swap(1, size);
			FixDown(1, size - 1);
			// The minimum was swapped to the old last slot, which leaves the heap when size is
			// decremented.
			return heap[size--];
		}

		/// <summary>
		/// Indicates that the priority value of an element in the queue
		/// has changed and the queue needs to reorder itself.
		/// </summary>
		/// <param name="v">The changed element.</param>
		public void ChangePriority(T v)
		{
			// Linear search by reference, so each call is O(n). v must be in the queue; a missing
			// item gives index -1.
			int index = heap.IndexOf(v);
			// The priority may have moved either way, so sift both up and down.
			FixUp(index);
			FixDown(index, size);
		}

		/// <summary>
		/// Determines if the queue is currently empty.
		/// </summary>
		public bool Empty
		{
			get { return size == 0; }
		}

		/// <summary>
		/// Compares two elements in the queue.
		/// </summary>
		/// <param name="i">Index of the one element.</param>
		/// <param name="j">Index of the other element.</param>
		/// <returns>True if the first element has more value than the second one.</returns>
		private bool More(int i, int j)
		{
			bool res;

			T item = heap[i];

			res = item.CompareTo(heap[j]) > 0;

			return res;
		}

		/// <summary>
		/// Swaps two elements in the queue.
		/// </summary>
		/// <param name="i">Index of the one element.</param>
		/// <param name="j">Index of the other element.</param>
		private void Swap(int i, int j)
		{
			T temp = heap[i];
			heap[i] = heap[j];
			heap[j] = temp;
		}

		/// <summary>
		/// Re-sorts the queue bottom-to-top at the specified element.
		/// </summary>
		/// <param name="k">Index of the element.</param>
		private void FixUp(int k)
		{
			while (k > 1 && More(k / 2, k))
			{
				Swap(k, k / 2);
				k = k / 2;
			}
		}

		/// <summary>
		/// Re-sorts the queue top-to-bottom at the specified element.
		/// </summary>
		/// <param name="k">Index of the element.</param>
		/// <param name="N">Index of the last element to consider.</param>
		private void FixDown(int k, int N)
		{
			while (2 * k <= N)
			{
				int j = 2 * k;
				// Pick the smaller child; equal children keep the left one.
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
