/*
 * Three IComparer classes order rectangle-like items. Each operand, whether RectangleF, Rectangle,
 * TensorInfo or ILayoutNode, is first reduced to a RectangleF, the last two through their Bounds.
 * RectComparer orders by area, width or height. ItemComparer and SwappedPositionComparer order by
 * position, with coordinates rounded to two fraction digits so nearly equal values tie. Each
 * instance fixes its mode in the constructor, and LayoutSpace sorts its lists of free rectangles
 * and node bounds with the positional comparers.
 */
using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Comparer for empty space areas in 2D plane. Compare by area
/// </summary>
internal class RectComparer : IComparer
{
    #region Enum

    /// <summary>
    /// Chooses the measure and its direction. Compare tests five of these values explicitly, so
    /// HeightAscending, and any other value, falls through to ascending height.
    /// </summary>
    public enum RectSortMode
    {
        AreaAscending,
        AreaDescending,
        WidthDescending,
        WidthAscending,
        HeightDescending,
        HeightAscending,
    }

    #endregion

    #region Fields

    private RectSortMode mode;

    #endregion

    #region Constructor

    public RectComparer()
    {
        mode = RectSortMode.AreaAscending;
    }

    public RectComparer(RectSortMode control)
    {
        mode = control;
    }

    #endregion

    #region IComparer Members

    /// <summary>
    /// The same reference gives 0. Because x and y are typed as object, two boxed rectangles with
    /// equal values tie here only if they are the same box. A null x sorts first and a null y sorts
    /// last. An operand of any other type makes the result -1, whichever side it is on.
    /// </summary>
    public int Compare(object x, object y)
    {
        if (x == y) return 0;
        if (x == null) return -1;
        if (y == null) return 1;
        if (!(y is RectangleF || y is TensorInfo ||
            y is Rectangle || y is ILayoutNode)) return -1;
        if (!(x is RectangleF || x is TensorInfo ||
            x is Rectangle || x is ILayoutNode)) return -1;

        
        // Converts each operand to RectangleF. The trailing RectangleF.Empty is never reached,
        // because the type checks above have already returned for other types.
        RectangleF yRect = y is ILayoutNode ? (y as ILayoutNode).Bounds :
            y is TensorInfo ? (y as TensorInfo).Bounds :
            y is RectangleF ? (RectangleF)y :
            y is Rectangle ? (RectangleF)(Rectangle)y :
            RectangleF.Empty;
        RectangleF xRect = x is ILayoutNode ? (x as ILayoutNode).Bounds :
            x is TensorInfo ? (x as TensorInfo).Bounds :
            x is RectangleF ? (RectangleF)x :
            x is Rectangle ? (RectangleF)(Rectangle)x :
            RectangleF.Empty;

        // Area is width times height. For example, 4x5 gives 20 and 2x8 gives 16, so AreaAscending
        // puts the 2x8 rectangle first and AreaDescending puts the 4x5 one first.
        float yArea = yRect.Width * yRect.Height;
        float xArea = xRect.Width * xRect.Height;

        if (mode == RectSortMode.AreaAscending) return Comparer.Default.Compare(xArea, yArea);
        if (mode == RectSortMode.AreaDescending) return Comparer.Default.Compare(yArea, xArea);
        if (mode == RectSortMode.WidthDescending) return Comparer.Default.Compare(yRect.Width, xRect.Width);
        if (mode == RectSortMode.WidthAscending) return Comparer.Default.Compare(xRect.Width, yRect.Width);
        if (mode == RectSortMode.HeightDescending) return Comparer.Default.Compare(yRect.Height, xRect.Height);
        
        return Comparer.Default.Compare(xRect.Height, yRect.Height);
    }

    #endregion
}
/// <summary>
/// Comparer for empty space areas in 2D plane. Compare by Top->Left.
/// </summary>
internal class ItemComparer : IComparer
{
    #region Enums

    /// <summary>
    /// Both modes compare Y first and break ties on X; they differ only in the direction of the Y
    /// order.
    /// </summary>
    public enum SortMode
    {
        YThenX,
        XThenY
    }

    #endregion

    #region Fields

    private SortMode mode;

    #endregion

    #region Constructors

    public ItemComparer()
    {
        mode = SortMode.YThenX;
    }

    public ItemComparer(SortMode control)
    {
        mode = control;
    }

    #endregion

    #region IComparer Members

    /// <summary>
    /// Null and type handling match RectComparer.Compare.
    /// </summary>
    public int Compare(object x, object y)
    {
        if (x == y) return 0;
        if (x == null) return -1;
        if (y == null) return 1;
        if (!(y is RectangleF || y is TensorInfo ||
            y is Rectangle || y is ILayoutNode)) return -1;
        if (!(x is RectangleF || x is TensorInfo ||
            x is Rectangle || x is ILayoutNode)) return -1;

        
        RectangleF yRect = y is ILayoutNode ? (y as ILayoutNode).Bounds :
            y is TensorInfo ? (y as TensorInfo).Bounds :
            y is RectangleF ? (RectangleF)y :
            y is Rectangle ? (RectangleF)(Rectangle)y :
            RectangleF.Empty;
        RectangleF xRect = x is ILayoutNode ? (x as ILayoutNode).Bounds :
            x is TensorInfo ? (x as TensorInfo).Bounds :
            x is RectangleF ? (RectangleF)x :
            x is Rectangle ? (RectangleF)(Rectangle)x :
            RectangleF.Empty;

        // Math.Round rounds to even at midpoints. Y values such as 10.004 and 10.001 both become
        // 10.00, so the two items count as one row and X decides their order.
        float yV = (float)System.Math.Round((double)yRect.X, 2); // 2 fraction digits for "similar" comparation
        float xV = (float)System.Math.Round((double)xRect.X, 2);
        float yH = (float)System.Math.Round((double)yRect.Y, 2);
        float xH = (float)System.Math.Round((double)xRect.Y, 2);

        // YThenX puts larger Y first and, within a row, larger X first. As (x,y) pairs, (5,2)
        // comes before (3,2), which comes before (9,1).
        if (mode == SortMode.YThenX)
        {
            if (xH == yH) return Comparer.Default.Compare(yV, xV);
            else return Comparer.Default.Compare(yH, xH);
        }
        else
        {
            // XThenY keeps the same descending-X tie-break but orders rows by ascending Y.
            if (xH == yH) return Comparer.Default.Compare(yV, xV);
            else return Comparer.Default.Compare(xH, yH);
        }
    }

    #endregion
}

/// <summary>
/// Comparer for empty space areas in 2d plane. Compare by Left->Top.
/// </summary>
internal class SwappedPositionComparer : IComparer
{
    #region Enums

    /// <summary>
    /// XThenY orders by ascending X and YThenX by descending X; both break ties on ascending Y.
    /// </summary>
    public enum SwappedPositionOrder
    {
        XThenY,
        YThenX
    }

    #endregion

    #region Fields

    private SwappedPositionOrder mode;

    #endregion

    #region Constructors

    public SwappedPositionComparer()
    {
        mode = SwappedPositionOrder.XThenY;
    }

    public SwappedPositionComparer(SwappedPositionOrder control)
    {
        mode = control;
    }

    #endregion

    #region IComparer Members

    public int Compare(object x, object y)
    {
        if (x == y) return 0;
        if (x == null) return -1;
        if (y == null) return 1;
        // Here the type check runs on x before y, but an unsupported operand on either side still
        // returns -1.
        if (!(x is RectangleF || x is TensorInfo ||
            x is Rectangle || x is ILayoutNode)) return -1;
        if (!(y is RectangleF || y is TensorInfo ||
            y is Rectangle || y is ILayoutNode)) return -1;

        
        RectangleF yRect = y is ILayoutNode ? (y as ILayoutNode).Bounds :
            y is TensorInfo ? (y as TensorInfo).Bounds :
            y is RectangleF ? (RectangleF)y :
            y is Rectangle ? (RectangleF)(Rectangle)y :
            RectangleF.Empty;
        RectangleF xRect = x is ILayoutNode ? (x as ILayoutNode).Bounds :
            x is TensorInfo ? (x as TensorInfo).Bounds :
            x is RectangleF ? (RectangleF)x :
            x is Rectangle ? (RectangleF)(Rectangle)x :
            RectangleF.Empty;

        // yV and xV hold the rounded Y, and yH and xH the rounded X, which is the reverse of
        // ItemComparer, so X is the primary key. Under XThenY, (2,7) precedes (2,9), and both
        // precede (4,0).
        float yV = (float)System.Math.Round((double)yRect.Y, 2); // 2 fraction digits for "similar" comparation
        float xV = (float)System.Math.Round((double)xRect.Y, 2);
        float yH = (float)System.Math.Round((double)yRect.X, 2);
        float xH = (float)System.Math.Round((double)xRect.X, 2);

        if (mode == SwappedPositionOrder.XThenY)
        {
            if (xH == yH) return Comparer.Default.Compare(xV, yV);
            else return Comparer.Default.Compare(xH, yH);
        }
        else
        {
            if (xH == yH) return Comparer.Default.Compare(xV, yV);
            else return Comparer.Default.Compare(yH, xH);
        }
    }

    #endregion
}
