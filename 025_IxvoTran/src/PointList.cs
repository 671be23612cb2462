/*
 * Keeps a list of WPF Points and takes untyped ICollection sources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;


internal class PointList : List<Point> {

    public PointList() {
    }

    /// <summary>
    /// Unlike List(capacity), this fills the list with size points at (0,0), so Count equals size.
    /// </summary>
    public PointList(int size) : base(size) {
        for(int i = 0; i < size; i++)
            Add(new Point());
    }

    public PointList(ICollection collection) {
        // Each item is cast to Point, so a collection holding anything else throws
        // InvalidCastException.
        foreach (Point p in collection)
            Add(p);
    }

    public PointList Clone() {
        // This resolves to the ICollection constructor; Points are structs, so the clone can
        // change without touching this list.
        return new PointList(this);
    }

    public void AddRange(ICollection collection) {
        foreach (Point p in collection)
            Add(p);
    }

    public Point First {
        // First and Last throw on an empty list.
        get { return this[0]; }
        set { this[0] = value; }
    }

    public Point Last {
        get { return this[Count - 1]; }
        set { this[Count - 1] = value; }
    }
}
