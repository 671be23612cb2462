/*
 * Holds small drawing helpers. ItemSnapshot's equality and hash both come from its ToString text,
 * which is formatted from Id, Scale, Rank and Priority only, so Bounds and Timestamp never affect
 * equality. RubberBandSelection keeps the anchor and current points of a drag, and PointRectangles
 * turns them into a normalized rectangle for drawing.
 */
using System;
using System.Drawing;

class ItemSnapshot
{
    public int Id;
    public double Scale;
    public int Rank;
    public int Priority;
    public System.Drawing.Rectangle Bounds;
    public DateTime Timestamp;

    public ItemSnapshot(int id, double scale, int rank, int priority, System.Drawing.Rectangle bounds, DateTime timestamp)
    {
        this.Id = id;
        this.Scale = scale;
        this.Rank = rank;
        this.Priority = priority;
        Bounds = bounds;
        Timestamp = timestamp;
    }

    public override string ToString()
    {
        return string.Format(StringResources.Lookup(18359), Id, Scale, Rank, Priority);
    }

    /// <summary>
    /// Any object whose ToString text matches counts as equal, even one of a different type.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        return obj.ToString().Equals(this.ToString());
    }

    public override int GetHashCode()
    {
        return this.ToString().GetHashCode();
    }
}

class RubberBandSelection
{
    System.Drawing.Point p1;
    System.Drawing.Point p2;

    public RubberBandSelection(System.Drawing.Point p1)
    {
        this.p1 = p1;
        this.p2 = p1;
    }

    public void SetCurrent(System.Drawing.Point p2)
    {
        this.p2 = p2;
    }

    public void Draw(Graphics g)
    {
        // Width 0 draws a one-pixel dashed outline at any scale. The pen is disposed right after
        // use.
        Pen p1 = new Pen(Color.Black, 0);
        p1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        g.DrawRectangle(p1, GetRectangle());
        p1.Dispose();            
    }

    public System.Drawing.Rectangle GetRectangle()
    {
        return PointRectangles.FromPoints(p1, p2);
    }
}

static class PointRectangles
{
    /// <summary>
    /// Orders the coordinates so the rectangle is valid whichever way the drag went. For example,
    /// (10,5) and (2,8) give left 2, top 5, right 10, bottom 8.
    /// </summary>
    public static System.Drawing.Rectangle FromPoints(System.Drawing.Point p1,
        System.Drawing.Point p2)
    {
        int x = Math.Min(p1.X, p2.X);
        int y = Math.Min(p1.Y, p2.Y);
        int bigX = Math.Max(p1.X, p2.X);
        int bigY = Math.Max(p1.Y, p2.Y);
        return System.Drawing.Rectangle.FromLTRB(x, y, bigX, bigY);
    }
}
