using System;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Implements a binary heap priority queue, where parent's value is always
	/// greater or equal to its children values. The queue elements must be instances of
	/// classes that implement the IComparable interface.
	/// </summary>
	/// <remarks>
	/// Operations of the queue are proportional to log N, where N is the
	/// queue size.
	/// </remarks>
	internal class PriorityQueue<T> where T : class, IComparable
	{
		/// <summary>
		/// Initializes a new instance of the PriorityQueue class.
		/// </summary>
		/// <param name="capacity">Initial capacity of the queue.</param>
		public PriorityQueue(int capacity)
		{
            // Slot 0 holds a placeholder so the children of k sit at 2k and 2k+1 and the parent at
            // k/2. For example, the children of 3 are 6 and 7.
            heap = new List<T>(capacity);
            heap.Add(default(T));
			size = 0;
		}

		/// <summary>
		/// Inserts a new element to the heap.
		/// </summary>
		/// <param name="node">Element to insert.</param>
		public void Insert(T node)
		{
			// The list never shrinks on delete, so the slot at size+1 may already exist and is
			// reused. The Add runs only when it is missing, keeping the list's Count at or above size+1.
			if (heap.Count <= size + 1)
				heap.Add(default(T));
            heap[++size] = node;
			FloatUp(size);
		}

		/// <summary>
		/// Finds the the element with greatest value, deletes it from the heap, and
		/// returns it to the caller. 
		/// </summary>
		/// <returns>The element with the greatest value.</returns>
		public T DeleteMax()
		{
			// The maximum at the root is swapped to the last slot, and the shortened heap is
			// restored before size drops. Calling this on an empty queue is not guarded.
			Exch(1, size);
			SinkDown(1, size - 1);

            T max = heap[size];
            heap[size--] = default(T);
            return max;
		}

		/// <summary>
		/// Checks whether the specified element has smaller value
		/// than another specified element.
		/// </summary>
		/// <returns>True if the A element is smaller, otherwise it returns false.</returns>
		bool Less(int a, int b)
		{
			return heap[a].CompareTo(heap[b]) < 0;
		}

		/// <summary>
		/// Exchanges position of two elements in the heap.
		/// </summary>
		void Exch(int a, int b)
		{
            T swap = heap[a];
            heap[a] = heap[b];
            heap[b] = swap;
		}

		/// <summary>
		/// Moves a heap element up, until an element with value greater or equal
		/// than its value is found. This makes sure that all items above it have
		/// values greater than its value.
		/// </summary>
		void FloatUp(int k)
		{
			while (k > 1 && Less(k / 2, k))
			{
				Exch(k, k / 2);
				k = k / 2;
			}
		}

		/// <summary>
		/// Moves a heap element down, so that it becomes less than one of its children.
		/// It proceeds in this way until is less or equal to both its children.
		/// </summary>
		void SinkDown(int k, int N)
		{
			while (2 * k <= N)
			{
				int j = 2 * k;
				// The larger of the two children is taken, and j < N keeps the right child inside
				// the live heap.
				if (j < N && Less(j, j + 1))
					j++;
				if (!Less(k, j))
					break;
				Exch(k, j);
				k = j;
			}
		}

		/// <summary>
		/// Call this after an item's priority has changed. The item must be in the live part of the
		/// heap, because IndexOf searches by reference or Equals across the whole backing list.
		/// </summary>
		public void Update(T item)
		{
            int i = heap.IndexOf(item);
			FloatUp(i);
			SinkDown(i, size);
		}

		/// <summary>
		/// Gets a value indicating whether the heap is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return size == 0; }
		}

        List<T> heap;
		int		size;
	}
}
