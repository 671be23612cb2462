using System;
using System.Collections.Generic;

/// <summary>
/// Implements a priority queue backed by a binary min-heap.
/// </summary>
/// <typeparam name="T">Type of the keys</typeparam>
internal class BinaryHeap<T> where T : class
{
	/// <summary>
	/// Checks pairs of elements for ordering.
	/// </summary>
	/// <param name="indexA">The index a.</param>
	/// <param name="indexB">The index b.</param>
	private delegate bool IndexComparison(int indexA, int indexB);

	List<T> keys;
	int count;
	System.Collections.Generic.IComparer<T> comparer;
	BinaryHeap<T>.IndexComparison comparison;

	/// <summary>
	/// Constructs a heap-based priority queue.
	/// </summary>
	/// <param name="capacity">Determines the initial capacity </param>
	public BinaryHeap(int capacity)
		: this(capacity, (IComparer<T>)null)
	{
	}

	/// <summary>
	/// Constructs a heap-based priority queue.
	/// </summary>
	/// <param name="capacity">Determines the initial capacity </param>
	/// <param name="comparer"> Comparer to use for comparing queued elements</param>
	public BinaryHeap(int capacity, IComparer<T> comparer)
	{
		// invariant: keys.Count - 1 == count
		keys = new List<T>(capacity);
		// Slot 0 holds a placeholder so the root sits at index 1 and the children of i are at 2i
		// and 2i+1, with the parent at i/2.
		keys.Add(default(T));
		count = 0;
		this.comparer = comparer;

		//  assign the comparison method to be used depending on whether we are using an external comparer
		if (this.comparer != null)
			comparison = new IndexComparison(CompareUsingComparer);
		else
			comparison = new IndexComparison(CompareUsingComparable);
	}

	/// <summary>
	/// Add the specified element.
	/// </summary>
	/// <param name="item">The element.</param>
	public void Add(T item)
	{
		// assume we're appending to the end of the queue, then percolate as necessary
		keys.Add(default(T));
		// The item goes into the slot just added, so keys.Count - 1 stays equal to count.
		keys[++count] = item;
		SiftUp(count);
	}

	/// <summary>
	/// Assumes the queue is not empty.
	/// </summary>
	/// <returns>Returns the head of the queue.</returns>
	public T Pop()
	{
		// Pop on an empty heap is not guarded; the root is swapped to the last slot and the heap
		// shrinks by one.
		Swap(1, count);
		SiftDown(1, count - 1);
		// The popped item stays in the list past count, and the next Add writes into a fresh slot
		// after it.
		return keys[count--];
	}

	/// <summary>
	/// Updates the priority of an existing element.
	/// </summary>
	/// <param name="item">The existing element.</param>
	public void Remove(T item)
	{
		// Call this after an element's priority changes; it restores the heap by moving the
		// element up or down and does not take it out.
		int index = keys.IndexOf(item);
		SiftUp(index);
		SiftDown(index, count);
	}

	/// <summary>
	/// Checks whether the first element is greater than the second by using the external comparer.
	/// </summary>
	/// <param name="indexA">First element.</param>
	/// <param name="indexB">Second element.</param>
	/// <returns>
	/// True if the first element is greater than the second.
	/// </returns>
	private bool CompareUsingComparer(int indexA, int indexB)
	{
		// Comparison means "A is greater than B", so a greater parent moves down and the smallest
		// element stays at index 1.
		return comparer.Compare(keys[indexA], keys[indexB]) > 0;
	}

	/// <summary>
	/// Checks whether the first element is greater than the second by using the comparable interface.
	/// </summary>
	/// <param name="indexA">First element.</param>
	/// <param name="indexB">Second element.</param>
	/// <returns>
	/// True if the first element is greater than the second.
	/// </returns>
	private bool CompareUsingComparable(int indexA, int indexB)
	{
		// Without a comparer, T is expected to implement IComparable; the as-cast gives null
		// otherwise.
		return (keys[indexA] as System.IComparable).CompareTo(keys[indexB]) > 0;
	}

	/// <summary>
	/// Swaps the specified elements.
	/// </summary>
	/// <param name="indexA">The index of the first element.</param>
	/// <param name="indexB">The index of the second element.</param>
	private void Swap(int indexA, int indexB)
	{
		T temp = keys[indexA];
		keys[indexA] = keys[indexB];
		keys[indexB] = temp;
	}

	/// <summary>
	/// Moves any node up the heap until the heap property has been restored.
	/// </summary>
	/// <param name="index">The index.</param>
	private void SiftUp(int index)
	{
		// Example: index 5 compares with parent 2, then 2 with root 1, and the loop stops at the
		// root.
		while ((index > 1) && comparison(index / 2, index))
		{
			Swap(index, index / 2);
			index /= 2;
		}
	}

	/// <summary>
	/// Moves any node down the heap until the heap property has been restored.
	/// </summary>
	/// <param name="index">The index of starting element.</param>
	/// <param name="bottom">Bottom index.</param>
	private void SiftDown(int index, int bottom)
	{
		while (2 * index <= bottom)
		{
			int childIndex = 2 * index;
			// Take the smaller child so the element that moves up is no greater than its sibling.
			if ((childIndex < bottom) && comparison(childIndex, childIndex + 1))
			{
				// if right child exists and left child is greater than right child...
				childIndex++;
			}
			// Stop once the parent is not greater than the smaller child.
			if (!comparison(index, childIndex))
				break;

			Swap(index, childIndex);
			index = childIndex;
		}
	}
	/// <summary>
	/// Gets a value indicating whether this instance is empty.
	/// </summary>
	/// <value>
	///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
	/// </value>
	public bool Empty
	{
		get
		{
			return count == 0;
		}
	}
}
