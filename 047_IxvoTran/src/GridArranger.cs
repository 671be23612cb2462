/*
 * Measures a list of boxed Rect values and derives one bounding rectangle for a roughly square
 * grid of them, without moving any rectangle. ArrangeGrid makes a single pass that collects
 * min/max width, height and area plus gap-padded totals, then stores the grid size in
 * arrangedBounds. The properties expose these results and can overwrite them, but the next
 * ArrangeGrid call on a non-empty list reseeds every statistic from that list.
 */
using System;
using System.Linq;
using Microsoft.Maui.Graphics;

using ArrayList = System.Collections.ArrayList;

internal class GridArranger
{
    /// <summary>
    /// These fields hold the statistics from the last ArrangeGrid run. They are all zero, and
    /// arrangedBounds is empty, until a non-empty list is measured.
    /// </summary>
    private double maxArea;
    private double minArea;
    private double maxWidth;
    private double minWidth;
    private double maxHeight;
    private double minHeight;
    private double totalHeight;
    private double totalWidth;
    private Rect arrangedBounds = IxvoTran.Empty.Rect;

    public GridArranger()
    {
        this.maxArea = 0;
        this.minArea = 0;
        this.maxWidth = 0;
        this.minWidth = 0;
        this.maxHeight = 0;
        this.minHeight = 0;
        this.totalHeight = 0;
        this.totalWidth = 0;
    }

    /// <summary>
    /// Every element must be a boxed Rect, because both the seed read and the foreach cast to Rect.
    /// An empty list returns at once and leaves the previous results untouched.
    /// </summary>
    public void ArrangeGrid(ArrayList rects, double xGap, double yGap)
    {
        if (rects.Count <= 0)
            return;

        // Seeding min and max from the first element instead of zero keeps the minimums right. The
        // loop visits that element again, which changes no extreme.
        Rect first = (Rect)rects[0];
        this.maxArea = first.Width * first.Height;
        this.minArea = first.Width * first.Height;
        this.maxWidth = first.Width;
        this.minWidth = first.Width;
        this.maxHeight = first.Height;
        this.minHeight = first.Height;
        this.totalHeight = 0;
        this.totalWidth = 0;

        foreach (Rect rect in rects)
        {
            double area = rect.Width * rect.Height;
            // Each rect adds its own gap to the totals, so the averages below already include one
            // gap per item.
            this.totalWidth += rect.Width + xGap;
            this.totalHeight += rect.Height + yGap;

            if (rect.Width > this.maxWidth)
                this.maxWidth = rect.Width;
            if (rect.Width < this.minWidth)
                this.minWidth = rect.Width;
            if (rect.Height > this.maxHeight)
                this.maxHeight = rect.Height;
            if (rect.Height < this.minHeight)
                this.minHeight = rect.Height;
            if (area > this.maxArea)
                this.maxArea = area;
            if (area < this.minArea)
                this.minArea = area;
        }

        double averageWidth = this.totalWidth / rects.Count;
        double averageHeight = this.totalHeight / rects.Count;
        // This is the side of the smallest square grid that holds every item. For example, 5 rects
        // give ceil(sqrt 5) = 3 cells per side.
        double cellsPerSide = Math.Ceiling(Math.Sqrt((double)rects.Count));
        // Example: four 10x20 rects with gaps of 5 give totals 60 and 100, averages 15 and 25 and
        // 2 cells per side. So gridWidth is (15+5)*2+5 = 45 and gridHeight is (25+5)*2+5 = 65.
        double gridWidth = (averageWidth + xGap) * cellsPerSide + xGap;
        double gridHeight = (averageHeight + yGap) * cellsPerSide + yGap;
        // Taking the max with the largest single rect keeps one oversized item inside. In the
        // example, width stays 45 and height stays 65.
        double width = Math.Max(this.maxWidth, gridWidth);
        double height = Math.Max(this.maxHeight, gridHeight);

        // The origin is offset by one gap each way and the stored height is twice the computed
        // height, so the example yields Rect(5, 5, 45, 130).
        this.arrangedBounds = new Rect(xGap, yGap, width, height * 2);
    }

    public Rect ArrangedBounds
    {
        get
        {
            return this.arrangedBounds;
        }
        set
        {
            this.arrangedBounds = value;
        }
    }

    public double MaxArea
    {
        get
        {
            return this.maxArea;
        }
        set
        {
            this.maxArea = value;
        }
    }

    public double MinArea
    {
        get
        {
            return this.minArea;
        }
        set
        {
            this.minArea = value;
        }
    }

    public double MaxWidth
    {
        get
        {
            return this.maxWidth;
        }
        set
        {
            this.maxWidth = value;
        }
    }

    public double MinWidth
    {
        get
        {
            return this.minWidth;
        }
        set
        {
            this.minWidth = value;
        }
    }

    public double MaxHeight
    {
        get
        {
            return this.maxHeight;
        }
        set
        {
            this.maxHeight = value;
        }
    }

    public double MinHeight
    {
        get
        {
            return this.minHeight;
        }
        set
        {
            this.minHeight = value;
        }
    }

    public double TotalHeight
    {
        get
        {
            return this.totalHeight;
        }
        set
        {
            this.totalHeight = value;
        }
    }

    public double TotalWidth
    {
        get
        {
            return this.totalWidth;
        }
        set
        {
            this.totalWidth = value;
        }
    }
}
