using System.Collections.Generic;
using System.Windows;

// Represents a renderer offset.
internal sealed class LayoutCursor
{
    private Point offset;
    private Rect availableSpace;
    private Rect parentAvailableSpace;
    private Stack<LayoutRow> rows;
    private Point maxOffset;

    // Initializes a new instance of the class.
    public LayoutCursor()
    {
        offset = new Point();
        availableSpace = new Rect();
        parentAvailableSpace = new Rect();
        rows = new Stack<LayoutRow>();
    }

    // Starts a new row.
    public void PushRow(Point rowOffset)
    {
        // Rows nest. The newest row is the one that ExtendCurrentRow grows and PopRow closes.
        rows.Push(new LayoutRow(rowOffset));
    }

    // Adjusts the height of the active row.
    public void ExtendCurrentRow(double height)
    {
        // With no open row there is nothing to grow, so the height is dropped.
        if (rows.Count == 0)
        {
            return;
        }

        LayoutRow row = rows.Peek();
        // Row height only grows, so it ends up as the height of the tallest item in the row.
        row.Height = System.Math.Max(row.Height, height);
    }

    // Ends a row.
    public void PopRow()
    {
        // Popping with no open row leaves the offset unchanged.
        if (rows.Count == 0)
        {
            return;
        }

        LayoutRow row = rows.Pop();
        // The cursor moves to just below the closed row. A row at (0, 40) with height 25 leaves
        // the offset at (0, 65).
        offset = row.Offset;
        offset.Y += row.Height;
    }

    // Gets or sets the offset.
    public Point Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }

    // Gets the peek's offset.
    public Point TopRowOffset => rows.Peek().Offset;

    // Gets or sets the available size of the parent.
    public Rect ParentAvailableSpace
    {
        get
        {
            return parentAvailableSpace;
        }
        set
        {
            parentAvailableSpace = value;
        }
    }

    // Gets or sets the available space size.
    // (Where the subject is not unbounded.)
    public Rect AvailableSpace
    {
        get
        {
            return availableSpace;
        }
        set
        {
            availableSpace = value;
        }
    }

    // Gets or sets the maximal descended offset of a report item.
    public Point MaxOffset
    {
        get
        {
            return maxOffset;
        }
        set
        {
            maxOffset = value;
        }
    }

    // describes a row and gives direct access to its fields
    private class LayoutRow
    {
        private double height;
        private Point offset;

        // Initializes a new instance of the class.
        public LayoutRow(Point rowOffset)
        {
            height = 0;
            offset = rowOffset;
        }

        // Gets or sets the row's height.
        public double Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        // Gets the row's offset.
        public Point Offset => offset;
    }
}
