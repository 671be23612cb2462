/*
 * Computes the strips of an Outer rectangle that lie around an Inner rectangle. A caller sets
 * Inner and Outer through their properties, and GetDifferenceRects then builds up to four strips
 * from their current values.
 */
using System;
using System.Linq;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;

using ArrayList = System.Collections.ArrayList;

internal class RectSplitter
{
    private Rect outer;
    private Rect inner;

    public RectSplitter()
    {
        this.inner = IxvoTran.Empty.Rect;
        this.outer = IxvoTran.Empty.Rect;
    }

    /// <summary>
    /// Strips are added right, below, left and above, in that order. Each spans the full outer
    /// height or width, so the strips overlap at the corners. Example: Outer (0,0,100,100) and
    /// Inner (20,30,50,40) give (70,0,30,100), (0,70,100,30), (0,0,20,100) and (0,0,100,30).
    /// </summary>
    public ArrayList GetDifferenceRects()
    {
        ArrayList to = new ArrayList();
        // Math.Abs and the 0.01 floor keep every size positive, and a gap of 0.01 or less is
        // dropped. If an Inner edge lies past the matching Outer edge, the strip still takes the
        // size of the overshoot and lies outside Outer.
        Rect newOne = new Rect(Inner.Right, this.outer.Y, Math.Max(0.01f, Math.Abs(this.outer.Right - Inner.Right)), this.outer.Height);
        if (newOne.Width > 0.01f)
            to.Add(newOne);

        Rect top = new Rect(this.outer.X, Inner.Bottom, this.outer.Width, Math.Max(0.01f, Math.Abs(this.outer.Bottom - Inner.Bottom)));
        if (top.Height > 0.01f)
            to.Add(top);

        Rect left = new Rect(this.outer.X, this.outer.Y, Math.Max(0.01f, Math.Abs(Inner.Left - this.outer.X)), this.outer.Height);
        if (left.Width > 0.01f)
            to.Add(left);

        Rect low = new Rect(this.outer.X, this.outer.Y, this.outer.Width, Math.Max(0.01f, Math.Abs(Inner.Top - this.outer.Y)));
        if (low.Height > 0.01f)
            to.Add(low);

        return to;
    }

    public Rect Inner
    {
        get
        {
            return this.inner;
        }
        set
        {
            this.inner = value;
        }
    }

    public Rect Outer
    {
        get
        {
            return this.outer;
        }
        set
        {
            this.outer = value;
        }
    }
}
