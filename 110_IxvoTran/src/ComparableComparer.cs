/*
 * Orders layout items by calling each item's own CompareTo.
 */
using System;
using System.Collections.Generic;

internal class ComparableComparer<TVal> : IComparer<TVal> where TVal : ILayoutItem
{
    public virtual int Compare(TVal a, TVal b)
    {
        return a.CompareTo(b);
    }
}
