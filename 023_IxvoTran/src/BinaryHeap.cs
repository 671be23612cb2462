/*
 * Keeps class items in a one-based binary min-heap stored in a list. Items are ordered by a
 * supplied comparer, or else by the items' own IComparable. Every insert, removal and update
 * restores order by sifting with one out-of-order test chosen at construction.
 */
using System;
using System.Collections.Generic;

class BinaryHeap<T0> where T0:class
{
    /// <summary>
    /// Answers whether the item at the first slot compares greater than the item at the second and
    /// so must not sit above it.
    /// </summary>
    private delegate bool PositionOrder( int p0, int p1 );

    private List<T0> items;
    private int count;
    private IComparer<T0> comparer;
    private PositionOrder outOfOrder;

    public bool Empty
    {
        get { return count == 0; }
    }

    public BinaryHeap( int capacity ) : this( capacity, null )
    {
    }

    public BinaryHeap( int capacity, IComparer<T0> itemComparer )
    {

        items = new List<T0>( capacity );
        // Slot 0 stays unused, so slot i has children 2i and 2i+1 and parent i/2.
        items.Add( default(T0) );
        count = 0;
        comparer = itemComparer;

        if (comparer != null) outOfOrder = CompareWithComparer; else outOfOrder = CompareNatural;
    }

    public void Enqueue( T0 item )
    {
        items.Add( default(T0) );
        items[++count] = item;
        SiftUp( count );
    }

    public T0 Dequeue()
    {
        // Moves the minimum to the last slot, re-heaps the first count-1 slots, then removes and
        // returns it.
        Swap( 1, count );
        SiftDown( 1, count - 1 );
        T0 result = items[count];
        items.RemoveAt( count-- );
        return result;
    }

    public void Update( T0 item )
    {
        // IndexOf finds the item by linear search. Sifting both ways then handles a key that moved
        // either up or down.
        int index = items.IndexOf( item );
        SiftUp( index );
        SiftDown( index, count );
    }

    private bool CompareWithComparer( int first, int second )
    {
        return comparer.Compare( items[first], items[second] ) > 0;
    }

    private bool CompareNatural( int first, int second )
    {
        return (items[first] as IComparable).CompareTo( items[second] ) > 0;
    }

    private void Swap( int first, int second )
    {
        T0 temp = items[first];
        items[first] = items[second];
        items[second] = temp;
    }

    private void SiftUp( int index )
    {
        while (index > 1 && outOfOrder( index / 2, index ))
        {
            Swap( index, index / 2 );
            index /= 2;
        }
    }

    private void SiftDown( int start, int last )
    {
        int child;
        for (int index = start; 2 * index <= last; index = child)
        {
            child = 2 * index;

            if (child < last && outOfOrder( child, child + 1 ))
                child++;

            if (!outOfOrder( index, child ))
                break;

            Swap( index, child );
        }
    }
}
