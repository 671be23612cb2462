/*
 * Holds helpers for graph code: an eager generator of every permutation of 0..n-1, two
 * min-priority queues and a small direction enum with collection utilities. The int-based queue
 * keeps item ids in a 3-ary heap and reads their keys from an array the caller owns, so the caller
 * changes a[v] first and then calls Lower(v). The generic queue is a binary heap of references
 * ordered by a comparer or by the items' own IComparable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace IxvoTran.Graphs;

/// <summary>
/// Builds all n! permutations in the constructor, so memory grows factorially with n; n = 0 yields
/// an empty set.
/// </summary>
internal class PermutationSet : IEnumerable<int[]>
{
    private int[] current;
    private List<int[]> permutations;

    public PermutationSet(int n)
    {
        permutations = new List<int[]>(10);

        current = new int[n];

        for (int j = 0; j < n; j++)
            current[j] = j;

        HeapPermute(n);
    }

    /// <summary>
    /// Heap's algorithm: for n = 2 it records [0,1], swaps positions 0 and 1, then records [1,0]
    /// (the second swap is a no-op).
    /// </summary>
    private void HeapPermute(int n)
    {
        if (n == 1)
        {
            AddItem();
            return;
        }

        for (int i = 0; i < n; i++)
        {
            HeapPermute(n - 1);
            if (n % 2 == 1)
                Swap(0, n - 1);
            else
                Swap(i, n - 1);
        }
    }

    private void AddItem()
    {
        // The clone is required because current keeps being swapped in place; storing it directly
        // would make every entry the same array.
        permutations.Add((int[])current.Clone());
    }

    private void Swap(int i, int j)
    {
        int t = current[i];
        current[i] = current[j];
        current[j] = t;
    }

    public int[] this[int i] { get { return permutations[i]; } }
    public int Count { get { return permutations.Count; } }

    #region IEnumerable<int[]> Members

    public IEnumerator<int[]> GetEnumerator()
    {
        return permutations.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
        return permutations.GetEnumerator();
    }

    #endregion
}
/// <summary>
/// Heap slot 0 is unused and the root is at 1; each id v is in range 0..maxN.
/// </summary>
internal class PriorityQueue
{
    int d = 3;		// number of children per node

    int N;          // nodes in pq
    double[] a;		// priority value for items[i]
    int[] pq;		// items[pq[1..n]] are items on the pq
    int[] qp;		// qp[pq[k]] = k

    public PriorityQueue(int maxN, double[] a)
    {
        this.a = a;

        N = 0;

        pq = new int[maxN + 2];
        qp = new int[maxN + 1];

        for (int j = 0; j <= maxN; j++)
        {
            pq[j] = 0;
            qp[j] = 0;
        }
    }

    public bool Empty()
    {
        return N == 0;
    }

    public void Insert(int v)
    {
        // An id must not be inserted twice, since qp holds only one position per id.
        pq[++N] = v;
        qp[v] = N;
        Swim(N);
    }

    // returns item with minimum priority
    public int GetMin()
    {
        // Nothing checks for an empty queue before this runs.
        Exchange(1, N);
        Sink(1, N - 1);
        return pq[N--];
    }

    // swims up the item whose priority was decreased
    public void Lower(int k)
    {
        Swim(qp[k]);
    }

    private bool Less(int i, int j) { return a[pq[i]] < a[pq[j]]; }

    private void Exchange(int i, int j)
    {
        int t = pq[i]; pq[i] = pq[j]; pq[j] = t;
        qp[pq[i]] = i; qp[pq[j]] = j;
    }

    private void Swim(int k)
    {
        // Parent of k is (k + d - 2) / d: with d = 3, k = 4 gives 1 and k = 5 gives 2.
        for (; k > 1 && Less(k, (k + d - 2) / d); k = (k + d - 2) / d)
            Exchange(k, (k + d - 2) / d);
    }

    private void Sink(int k, int N)
    {
        int j;

        // First child of k is d*(k-1)+2 (k = 1 gives 2, k = 2 gives 5); the inner loop picks the
        // smallest of up to d children within the bound N.
        while ((j = d * (k - 1) + 2) <= N)
        {
            for (int i = j + 1; i < j + d && i <= N; i++)
                if (Less(i, j))
                    j = i;

            if (!Less(j, k))
                break;

            Exchange(k, j);
            k = j;
        }
    }
}
internal class PriorityQueue<T> where T : class
{
    private delegate bool D(int i, int j);

    List<T> heap;
    int size;
    IComparer<T> comparer;
    D More;

    public PriorityQueue(int capacity)
        : this(capacity, null)
    {

    }

    public PriorityQueue(int capacity, IComparer<T> comparer)
    {
        heap = new List<T>(capacity);
        // Placeholder at index 0 makes children of k sit at 2k and 2k+1.
        heap.Add(null);
        size = 0;

        this.comparer = comparer;
        More = comparer != null ? (D)MoreComparer : MoreComparable;
    }

    public void Add(T v)
    {
        // Grows the list by one slot so the assignment at ++size is in range.
        heap.Add(null);
        heap[++size] = v;
        FixUp(size);
    }

    public T PopMin()
    {
        Swap(1, size);
        FixDown(1, size - 1);
        T result = heap[size];
        heap.RemoveAt(size--);
        return result;
    }

    public void ChangePriority(T v)
    {
        // Linear search by Equals; running both fixes handles a priority that rose or fell.
        int index = heap.IndexOf(v);
        FixUp(index);
        FixDown(index, size);
    }

    public bool Empty { get { return size == 0; } }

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
        int j;
        while (2 * k <= N)
        {
            j = 2 * k;
            // Chooses the smaller child.
            if (j < N && More(j, j + 1)) j++;
            if (!More(k, j)) break;
            Swap(k, j);
            k = j;
        }
    }
}
internal enum Dir { LeftToRight, TopToBottom, RightToLeft, BottomToTop }
internal class Utilities
{
    /// <summary>
    /// Keeps the order of source; every element must be a key in map.
    /// </summary>
    static public List<T> MapList<T>(ICollection<T> source, Dictionary<T, T> map)
    {
        var result = new List<T>();
        foreach (T u in source)
            result.Add(map[u]);
        return result;
    }

    /// <summary>
    /// With T constrained to class, == compares references; returns the first match in c1's order,
    /// or null.
    /// </summary>
    static public T CommonElement<T>(ICollection<T> c1, ICollection<T> c2)
        where T : class
    {
        foreach (T lhs in c1)
            foreach (T rhs in c2)
                if (lhs == rhs)
                    return lhs;

        return null;
    }

}
