/*
 * Keeps items in a binary heap stored in a list from index 1, with index 0 as an unused slot, so
 * the node at i has children 2i and 2i+1. Ordering uses the given comparer or else each item's
 * IComparable, and Pop returns the smallest item by that ordering.
 */
using System;
using System.Collections.Generic;

internal class PriorityQueue<T> where T : class
{
    private List<T> items;
    /// <summary>
    /// Heap size; popped items stay in the list past this index.
    /// </summary>
    private int count;
    private IComparer<T> comparer;
    private HeapOrderTest isGreater;

    public PriorityQueue(int capacity) : this(capacity, null)
    {
    }

    public PriorityQueue(int capacity, IComparer<T> comparer)
    {
        items = new List<T>(capacity);
        items.Add(default(T));
        count = 0;
        this.comparer = comparer;
        if (this.comparer != null)
        {
            isGreater = new HeapOrderTest(GreaterByComparer);
            return;
        }
        isGreater = new HeapOrderTest(GreaterByDefault);
    }

    public void Add(T item)
    {
        items.Add(default(T));
        items[++count] = item;
        SiftUp(count);
    }

    /// <summary>
    /// Moves the root to the last heap slot, restores order over the remaining count - 1 items,
    /// then returns that slot.
    /// </summary>
    public T Pop()
    {
        Swap(1, count);
        SiftDown(1, count - 1);
        return items[count--];
    }

    /// <summary>
    /// Finds the item by a linear search, then sifts both up and down, so either a lowered or a
    /// raised key is handled.
    /// </summary>
    public void Reprioritize(T item)
    {
        int index = items.IndexOf(item);
        SiftUp(index);
        SiftDown(index, count);
    }

    private bool GreaterByComparer(int first, int second)
    {
        return comparer.Compare(items[first], items[second]) > 0;
    }

    private bool GreaterByDefault(int first, int second)
    {
        return (items[first] as IComparable).CompareTo(items[second]) > 0;
    }

    private void Swap(int first, int second)
    {
        T temp = items[first];
        items[first] = items[second];
        items[second] = temp;
    }

    private void SiftUp(int index)
    {
        for (; index > 1 && isGreater(index / 2, index); index /= 2)
        {
            Swap(index, index / 2);
        }
    }

    private void SiftDown(int index, int last)
    {
        int child;
        for (; 2 * index <= last; index = child)
        {
            child = 2 * index;
            // Picks the smaller of the two children to compare with the parent.
            if (child < last && isGreater(child, child + 1))
            {
                child++;
            }
            if (!isGreater(index, child))
            {
                break;
            }
            Swap(index, child);
        }
    }

    public bool Empty
    {
        get
        {
            return count == 0;
        }
    }

    private delegate bool HeapOrderTest(int first, int second);
}
