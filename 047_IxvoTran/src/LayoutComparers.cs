/*
 * Provides three non-generic IComparer sorters for layout items, one by size and two by position.
 * Each Compare reduces its arguments to a Rect: a ShapeNode gives Bounds, a RectCollection gives
 * BoundingRect, a boxed Rect is used as is and a PositionedItem gives Bounds. Null sorts before
 * everything else, and an argument of any other type makes Compare return -1 whichever side it is
 * on. The mode is fixed by the constructor, so one instance orders items the same way on every
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;
using IxvoTran.Graphs;

internal class AreaComparer : System.Collections.IComparer
{
    public enum AreaSortMode
    {
        Area = 0,
        AreaDescending = 1,
        Width = 2,
        WidthDescending = 3,
        Height = 4,
        HeightDescending = 5
    }

    private AreaSortMode comparerType;

    /// <summary>
    /// With no argument, the comparer sorts by ascending area.
    /// </summary>
    public AreaComparer()
    {
        comparerType = AreaSortMode.Area;
    }

    public AreaComparer(AreaSortMode type)
    {
        comparerType = type;
    }

    public int Compare(object a, object b)
    {
        // a == b is reference equality on object. Two separately boxed Rect values with equal
        // fields are not caught here and reach the size comparison instead, which then returns 0
        // for them.
        if (a == b) return 0;
        if (a == null) return -1;
        if (b == null) return 1;

        if (a is ShapeNode == false &&
            a is Rect == false && a is RectCollection == false &&
            a is PositionedItem == false)
            return -1;

        if (b is ShapeNode == false &&
            b is Rect == false && b is RectCollection == false &&
            b is PositionedItem == false)
            return -1;

        Rect bounds1, bounds2;
        if (a is ShapeNode || a is ShapeNode)
            bounds1 = (a as ShapeNode).Bounds;
        else if (a is RectCollection)
            bounds1 = (a as RectCollection).BoundingRect;
        else if (a is Rect)
            bounds1 = (Rect)a;
        else
            bounds1 = ((PositionedItem)a).Bounds;

        if (b is ShapeNode)
            bounds2 = (b as ShapeNode).Bounds;
        else if (b is RectCollection)
            bounds2 = (b as RectCollection).BoundingRect;
        else if (b is Rect)
            bounds2 = (Rect)b;
        else
            bounds2 = ((PositionedItem)b).Bounds;

        // Only the two area modes use these products. The other modes compare one dimension, so a
        // 10x2 and a 2x10 rect tie on area but are ordered differently by width.
        double area1 = bounds1.Width * bounds1.Height;
        double area2 = bounds2.Width * bounds2.Height;

        // Descending modes swap the arguments instead of negating the result. HeightDescending,
        // and any enum value not listed here, reaches the final return.
        if (comparerType == AreaSortMode.Area)
            return Comparer.Default.Compare(area1, area2);
        else if (comparerType == AreaSortMode.AreaDescending)
            return Comparer.Default.Compare(area2, area1);
        else if (comparerType == AreaSortMode.Width)
            return Comparer.Default.Compare(bounds1.Width, bounds2.Width);
        else if (comparerType == AreaSortMode.WidthDescending)
            return Comparer.Default.Compare(bounds2.Width, bounds1.Width);
        else if (comparerType == AreaSortMode.Height)
            return Comparer.Default.Compare(bounds1.Height, bounds2.Height);

        return Comparer.Default.Compare(bounds2.Height, bounds1.Height);
    }
}

internal class HorizontalPositionComparer : System.Collections.IComparer
{
    public enum HorizontalOrder
    {
        LeftToRight = 0,
        RightToLeft = 1
    }

    private HorizontalOrder comparerType;


    public HorizontalPositionComparer()
    {
        comparerType = HorizontalOrder.LeftToRight;
    }

    public HorizontalPositionComparer(HorizontalOrder type)
    {
        comparerType = type;
    }

    /// <summary>
    /// Items are ordered by their left edge X, and ties are broken by their top edge Y.
    /// </summary>
    public int Compare(object a, object b)
    {
        if (a == b) return 0;
        if (a == null) return -1;
        if (b == null) return 1;

        if (a is ShapeNode == false &&
            a is RectCollection == false &&
            a is Rect == false &&
            a is PositionedItem == false)
            return -1;

        if (b is ShapeNode == false &&
            b is RectCollection == false &&
            b is Rect == false &&
            b is PositionedItem == false)
            return -1;

        Rect bounds1, bounds2;
        if (a is ShapeNode)
            bounds1 = (a as ShapeNode).Bounds;
        else if (a is RectCollection)
            bounds1 = (a as RectCollection).BoundingRect;
        else if (a is Rect)
            bounds1 = (Rect)a;
        else
            bounds1 = ((PositionedItem)a).Bounds;

        if (b is ShapeNode)
            bounds2 = (b as ShapeNode).Bounds;
        else if (b is RectCollection)
            bounds2 = (b as RectCollection).BoundingRect;
        else if (b is Rect)
            bounds2 = (Rect)b;
        else
            bounds2 = ((PositionedItem)b).Bounds;

        // Rounding to two decimals makes near-equal coordinates tie. For example, X values 10.001
        // and 10.004 both become 10.0, so the order falls to Y.
        double x1 = Math.Round(bounds1.X, 2);
        double x2 = Math.Round(bounds2.X, 2);

        double y1 = Math.Round(bounds1.Y, 2);
        double y2 = Math.Round(bounds2.Y, 2);

        if (comparerType == HorizontalOrder.LeftToRight)
        {
            if (x1 == x2)
            {
                return Comparer.Default.Compare(y1, y2);
            }
            else
            {
                return Comparer.Default.Compare(x1, x2);
            }
        }
        else
        {
            // RightToLeft reverses only the X order. Items that share an X still sort by ascending
            // Y, exactly as in LeftToRight.
            if (x1 == x2)
            {
                return Comparer.Default.Compare(y1, y2);
            }
            else
            {
                return Comparer.Default.Compare(x2, x1);
            }
        }
    }
}

internal class VerticalPositionComparer : System.Collections.IComparer
{
    public enum VerticalOrder
    {
        TopToBottom = 0,
        BottomToTop = 1
    }

    private VerticalOrder comparerType;

    public VerticalPositionComparer()
    {
        comparerType = VerticalOrder.TopToBottom;
    }

    public VerticalPositionComparer(VerticalOrder type)
    {
        comparerType = type;
    }

    public int Compare(object a, object b)
    {
        if (a == b) return 0;
        if (a == null) return -1;
        if (b == null) return 1;

        if ((a is RectCollection == false) &&
            (a is Rect == false) && (a is ShapeNode == false) &&
            a is PositionedItem == false)
            return -1;

        if ((b is RectCollection == false) &&
            (b is Rect == false) && (b is ShapeNode == false) &&
            b is PositionedItem == false)
            return -1;

        Rect bounds1, bounds2;

        if (a is ShapeNode)
            bounds1 = (a as ShapeNode).Bounds;
        else if (a is RectCollection)
            bounds1 = (a as RectCollection).BoundingRect;
        else if (a is Rect)
            bounds1 = (Rect)a;
        else
            bounds1 = ((PositionedItem)a).Bounds;

        if (b is ShapeNode)
            bounds2 = (b as ShapeNode).Bounds;
        else if (b is RectCollection)
            bounds2 = (b as RectCollection).BoundingRect;
        else if (b is Rect)
            bounds2 = (Rect)b;
        else
            bounds2 = ((PositionedItem)b).Bounds;

        // Here the variables named x hold rounded Y values and the ones named y hold X. So the top
        // edge is the main key, and ties fall back to the left edge.
        double x1 = Math.Round(bounds1.Y, 2);
        double x2 = Math.Round(bounds2.Y, 2);

        double y1 = Math.Round(bounds1.X, 2);
        double y2 = Math.Round(bounds2.X, 2);

        if (comparerType == VerticalOrder.TopToBottom)
        {
            if (x1 == x2)
            { // Sort horizontally
                return Comparer.Default.Compare(y1, y2);
            }
            else
            { // Sort vertically
                return Comparer.Default.Compare(x1, x2);
            }
        }
        else
        {
            if (x1 == x2)
            { // Sort horizontally
                return Comparer.Default.Compare(y1, y2);
            }
            else
            { // Sort vertically
                // BottomToTop reverses only the Y order. Items with equal Y still run by ascending
                // X.
                return Comparer.Default.Compare(x2, x1);
            }
        }
    }
}
