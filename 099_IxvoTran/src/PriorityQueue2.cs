using System;
using System.Collections.Generic;

/// <summary>
/// Class <see cref="PriorityQueue2{T0}"/> represents a heap structure.
/// </summary>
/// <typeparam name="T0"></typeparam>
internal class PriorityQueue2<T0> where T0 : class
{
	/// <summary>
	/// Returns true when the item at i should sit below the item at j, which makes this a min-heap
	/// on the comparer's order.
	/// </summary>
	private delegate bool HeapOrder(int i, int j);
	private System.Collections.Generic.List<T0> items;
	private int count;
	private System.Collections.Generic.IComparer<T0> comparer;
	private HeapOrder isGreater;
	/// <summary>
	/// Creates a new instance of <see cref="PriorityQueue2{T0}"/> class.
	/// </summary>
	/// <param name="size"></param>
	public PriorityQueue2(int size) : this(size, null)
	{
	}

	/// <summary>
	/// Creates a new instance of <see cref="PriorityQueue2{T0}"/> class.
	/// </summary>
	/// <param name="size"></param>
	/// <param name="comparer"></param>
	public PriorityQueue2(int size, System.Collections.Generic.IComparer<T0> comparer)
	{
		// Slot 0 holds a null placeholder so the heap is 1-based: the children of i are 2i and
		// 2i+1 and its parent is i/2.
		items = new System.Collections.Generic.List<T0>(size);
		// First one is null.
		items.Add(null);
		count = 0;
		this.comparer = comparer;
		if (this.comparer != null)
		{
			// When no comparer is given, items must implement IComparable or the natural
			// comparison fails at runtime.
			isGreater = CompareWithComparer;
		}
		else
		{
			isGreater = CompareNatural;
		}
	}

	/// <summary>
	/// Insert given element in heap.
	/// </summary>
	/// <param name="item"></param>
	public void Enqueue(T0 item)
	{
		// "Fictive" variable, needed after that.
		items.Add(null);
		// The list grows by one slot per enqueue but never shrinks on dequeue, so items.Count can
		// exceed count + 1.
		items[++count] = item;
		// Restores heap order by moving the new item up past any larger parents.
		SwimUp(count);
	}

	/// <summary>
	/// Removes the most extreme element of the heap. 
	/// Most extreme element - max in case of maximum and min in case of minimum priority queue.
	/// </summary>
	/// <returns></returns>
	public T0 Dequeue()
	{
		// Moves the root to the last live slot, re-heapifies the first count - 1 items, then
		// returns the old root. Calling this on an empty queue is not guarded.
		Swap(1, count);
		SinkDown(1, count - 1);
		return items[count--];
	}

	/// <summary>
	/// Re-positions an item whose priority changed in place: swimming up and sinking down covers
	/// both a decrease and an increase. The item stays in the queue.
	/// </summary>
	public void Remove(T0 item)
	{
		// IndexOf uses the item's equality, so for RouteNode this matches the same reference.
		int i = items.IndexOf(item);
		SwimUp(i);
		SinkDown(i, count);
	}

	/// <summary>
	/// Determines which node is greater.
	/// </summary>
	/// <param name="i">The first node.</param>
	/// <param name="j">The second node.</param>
	/// <returns></returns>
	private bool CompareWithComparer(int i, int j)
	{
		return comparer.Compare(items[i], items[j]) > 0;
	}

	private bool CompareNatural(int i, int j)
	{
		return (items[i] as System.IComparable).CompareTo(items[j]) > 0;
	}

	/// <summary>
	/// Swaps the elements.
	/// </summary>
	/// <param name="i"></param>
	/// <param name="j"></param>
	private void Swap(int i, int j)
	{
		T0 item = items[i];
		items[i] = items[j];
		items[j] = item;
	}

	/// <summary>
	/// Swims the elements up in priority queue.
	/// </summary>
	/// <param name="position"></param>
	private void SwimUp(int position)
	{
		// Stops at the root (position 1) or once the parent is no greater than the child.
		while (position > 1 && isGreater(position / 2, position))
		{
			this.Swap(position, position / 2);
			position /= 2;
		}
	}

	/// <summary>
	/// Sinks the elements down in priority queue.
	/// </summary>
	/// <param name="position"></param>
	/// <param name="lastPosition"></param>
	private void SinkDown(int position, int lastPosition)
	{
		int i;
		while (2 * position <= lastPosition)
		{
			i = 2 * position;
			// Picks the smaller of the two children; i < lastPosition means a right child exists.
			if (i < lastPosition && isGreater(i, i + 1))
			{
				i++;
			}
			if (!isGreater(position, i))
			{
				break;
			}
			this.Swap(position, i);
			position = i;
		}
	}

	/// <summary>
	/// Is priority queue empty?
	/// </summary>
	public bool Empty
	{
		get { return count == 0; }
	}
}
