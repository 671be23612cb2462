namespace IxvoTran.Spreadsheet
{
using System;
using System.Collections.Generic;
using Drawing;

/// <summary>
/// Represents arguments for the row resizing event.
/// </summary>
public class RowRangeResizingEventArgs : RowRangeEventArgs
{
    private bool initial;
    private bool abort;
    private bool allow;
    private Measure height;

    /// <summary>
    /// Raised with the height the row would get. A handler can veto the change through Allow, end
    /// the whole drag through Abort, or put a different value in Height. The caller should read all
    /// three back after the event.
    /// </summary>
    internal RowRangeResizingEventArgs(RowRange rowRange, bool initial, Measure height)
        : base(rowRange)
    {
        // Allow starts true, so a handler that does nothing lets the resize go ahead. Abort keeps
        // its default of false, so the drag continues unless a handler sets it.
        this.Allow = true;
        // Initial is fixed at construction. Handlers can tell the first notification of a drag
        // from later ones but cannot change which one this is.
        this.Initial = initial;
        this.Height = height;
    }

    /// <summary>
    /// Gets a value indicating whether the resizing started.
    /// </summary>
    public bool Initial
    {
        get { return this.initial; }
        private set { this.initial = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the resizing is to stop immediately.
    /// </summary>
    public bool Abort
    {
        get { return this.abort; }
        set { this.abort = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the row size are allowed to change.
    /// </summary>
    public bool Allow
    {
        get { return this.allow; }
        set { this.allow = value; }
    }

    /// <summary>
    /// Gets or sets the current height of the row.
    /// </summary>
    public Measure Height
    {
        get { return this.height; }
        set { this.height = value; }
    }
}

/// <summary>
/// Represents arguments for the column resizing event.
/// </summary>
public class ColumnRangeResizingEventArgs : ColumnRangeEventArgs
{
    private bool initial;
    private bool abort;
    private bool allow;
    private Measure width;

    /// <summary>
    /// Raised with the width the column would get. A handler can veto the change through Allow, end
    /// the drag through Abort, or put a different value in Width. The caller should read all three
    /// back after the event.
    /// </summary>
    internal ColumnRangeResizingEventArgs(ColumnRange columnRange, bool initial, Measure width)
        : base(columnRange)
    {
        // Allow starts true, so a handler that does nothing lets the resize go ahead. Abort keeps
        // its default of false.
        this.Allow = true;
        this.Initial = initial;
        this.Width = width;
    }

    /// <summary>
    /// Gets a value indicating whether the resizing started.
    /// </summary>
    public bool Initial
    {
        get { return this.initial; }
        private set { this.initial = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the resizing is to stop immediately.
    /// </summary>
    public bool Abort
    {
        get { return this.abort; }
        set { this.abort = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the column size is allowed to change.
    /// </summary>
    public bool Allow
    {
        get { return this.allow; }
        set { this.allow = value; }
    }

    /// <summary>
    /// Gets or sets the current width of the column.
    /// </summary>
    public Measure Width
    {
        get { return this.width; }
        set { this.width = value; }
    }
}

/// <summary>
/// Shared record for row insert, delete and move. Index and Count mark the affected block, for
/// example Index 5 with Count 3 covers rows 5, 6 and 7. Every property has a private setter, so the
/// record does not change after it is raised.
/// </summary>
internal class RowsEventArgs : StyleChangedEventArgs
{
    private int index;
    private int count;
    private object originalAutoFilter;

    /// <summary>
    /// The two null arguments are the column style regions. Row operations record only cell and row
    /// regions, so the column slots of the base are always empty here.
    /// </summary>
    public RowsEventArgs(int index, int count, IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions, IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions, object originalAutoFilter) : base(oldCellRegions, newCellRegions, null, null, oldRowRegions, newRowRegions)
    {
        this.Index = index;
        this.Count = count;
        // The filter is kept as an untyped object so it can be put back as it was. It may be null
        // when the operation does not touch it.
        this.OriginalAutoFilter = originalAutoFilter;
    }

    /// <summary>
    /// Gets the index of the first row affected by the delete, insert, or move operation.
    /// </summary>
    public int Index
    {
        get { return this.index; }
        private set { this.index = value; }
    }

    /// <summary>
    /// Gets the number of rows affected by the delete, insert or move operation.
    /// </summary>
    public int Count
    {
        get { return this.count; }
        private set { this.count = value; }
    }

    /// <summary>
    /// Gets the original auto filter in case the operation affects it.
    /// </summary>
    public object OriginalAutoFilter
    {
        get { return this.originalAutoFilter; }
        private set { this.originalAutoFilter = value; }
    }
}

/// <summary>
/// Holds everything a row delete removed or changed, so the delete can be undone. The lists are
/// stored by reference and not copied, so later changes by the creator show up here.
/// </summary>
internal class RowsRemovedEventArgs : RowsEventArgs
{
    private IEnumerable<CellStorage> deletedCells;
        private IEnumerable<RowStorage> deletedRows;
        private List<Pair<CellStorage, object>> originalCellData;
    private List<Pair<InteractiveObject, object>> originalObjectData;
    private List<Pair<CellRange, CellRef>> originalMergedCellData;
    private List<Pair<int, CellRange>> deletedMergedCellData;
    private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
    private List<CellAnnotation> oldAnnotations;

    public RowsRemovedEventArgs(int index, int count,
        IEnumerable<CellStorage> deletedCells,
        IEnumerable<RowStorage> deletedRows,
        List<Pair<CellStorage, object>> originalCellData,
        List<Pair<InteractiveObject, object>> originalObjectData,
        List<Pair<CellRange, CellRef>> originalMergedCellData,
        List<Pair<int, CellRange>> deletedMergedCellData,
        List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                    IEnumerable<PlainRegion> oldCellRegions,
                    IEnumerable<PlainRegion> newCellRegions,
                    IEnumerable<PlainRegion> oldRowRegions,
                    IEnumerable<PlainRegion> newRowRegions,
                    List<CellAnnotation> oldAnnotations,
        object originalAutoFilter)
        : base(index, count, oldCellRegions, newCellRegions, oldRowRegions, newRowRegions, originalAutoFilter)
    {
        // The removed cells and rows are kept as objects and not rebuilt. Undo can put the same
        // instances back.
        this.DeletedCells = deletedCells;
        this.DeletedRows = deletedRows;
        // Each pair links a surviving cell to the value it held before the delete.
        this.OriginalCellData = originalCellData;
        this.OriginalObjectData = originalObjectData;
        // Each pair links a merged range that survived but was shifted or shrunk to its earlier
        // position.
        this.OriginalMergedCellData = originalMergedCellData;
        // Merged ranges removed entirely are kept apart from the shifted ones above. Undo has to
        // re-create these but only move the others back.
        this.DeletedMergedCellData = deletedMergedCellData;
        // Each pair links a named range to its earlier reference, so names pointing past the
        // deleted block can be put back.
        this.OriginalNamedRangeData = originalNamedRangeData;
        // The full annotation list from before the delete is kept, not only the changed entries.
        this.OldAnnotations = oldAnnotations;
    }

            /// <summary>
            /// Get the cells after being deleted.
            /// </summary>
            public IEnumerable<CellStorage> DeletedCells
            {
                get { return this.deletedCells; }
                private set { this.deletedCells = value; }
            }
            /// <summary>
            /// Get the rows after being deleted.
            /// </summary>
            public IEnumerable<RowStorage> DeletedRows
            {
                get { return this.deletedRows; }
                private set { this.deletedRows = value; }
            }

    /// <summary>
    /// Gets the original cell data within the affected cell region.
    /// </summary>
    public List<Pair<CellStorage, object>> OriginalCellData
    {
        get { return this.originalCellData; }
        private set { this.originalCellData = value; }
    }

    /// <summary>
    /// Gets the original object data.
    /// </summary>
    public List<Pair<InteractiveObject, object>> OriginalObjectData
    {
        get { return this.originalObjectData; }
        private set { this.originalObjectData = value; }
    }

    /// <summary>
    /// Gets the original merge data.
    /// </summary>
    public List<Pair<CellRange, CellRef>> OriginalMergedCellData
    {
        get { return this.originalMergedCellData; }
        private set { this.originalMergedCellData = value; }
    }

    /// <summary>
    /// Gets the deleted merge data.
    /// </summary>
    public List<Pair<int, CellRange>> DeletedMergedCellData
    {
        get { return this.deletedMergedCellData; }
        private set { this.deletedMergedCellData = value; }
    }

    /// <summary>
    /// Gets the original named range data.
    /// </summary>
    public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData
    {
        get { return this.originalNamedRangeData; }
        private set { this.originalNamedRangeData = value; }
    }

            /// <summary>
            /// Gets the cell annotations before the operation.
            /// </summary>
            public List<CellAnnotation> OldAnnotations
            {
                get { return this.oldAnnotations; }
                private set { this.oldAnnotations = value; }
            }
}

/// <summary>
/// Record of a row move for undo. Unlike a delete, nothing is removed, so only earlier values and
/// positions are kept. Target is read together with Index and Count.
/// </summary>
internal class RowsMovedEventArgs : RowsEventArgs
{
    private int target;
    private List<Pair<CellStorage, object>> originalCellData;
    private List<Pair<InteractiveObject, object>> originalObjectData;
    private List<Pair<CellRange, CellRef>> originalMergedCellData;
    private List<Pair<NamedRange, CellRef>> originalNamedRangeData;

    public RowsMovedEventArgs(int index, int count, int target,
        List<Pair<CellStorage, object>> originalCellData,
        List<Pair<InteractiveObject, object>> originalObjectData,
        List<Pair<CellRange, CellRef>> originalMergedCellData,
        List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                    IEnumerable<PlainRegion> oldCellRegions,
                    IEnumerable<PlainRegion> newCellRegions,
                    IEnumerable<PlainRegion> oldRowRegions,
                    IEnumerable<PlainRegion> newRowRegions,
        object originalAutoFilter)
        : base(index, count, oldCellRegions, newCellRegions, oldRowRegions, newRowRegions, originalAutoFilter)
    {
        this.Target = target;
        // These lists are stored by reference, the same as in the delete record.
        this.OriginalCellData = originalCellData;
        this.OriginalObjectData = originalObjectData;
        this.OriginalMergedCellData = originalMergedCellData;
        this.OriginalNamedRangeData = originalNamedRangeData;
    }

    /// <summary>
    /// Gets the index to which the rows are moved.
    /// </summary>
    public int Target
    {
        get { return this.target; }
        private set { this.target = value; }
    }

    /// <summary>
    /// Gets the original cell data within the affected cell region.
    /// </summary>
    public List<Pair<CellStorage, object>> OriginalCellData
    {
        get { return this.originalCellData; }
        private set { this.originalCellData = value; }
    }

    /// <summary>
    /// Gets the original object data.
    /// </summary>
    public List<Pair<InteractiveObject, object>> OriginalObjectData
    {
        get { return this.originalObjectData; }
        private set { this.originalObjectData = value; }
    }

    /// <summary>
    /// Gets the original merge data.
    /// </summary>
    public List<Pair<CellRange, CellRef>> OriginalMergedCellData
    {
        get { return this.originalMergedCellData; }
        private set { this.originalMergedCellData = value; }
    }

    /// <summary>
    /// Gets the original named range data.
    /// </summary>
    public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData
    {
        get { return this.originalNamedRangeData; }
        private set { this.originalNamedRangeData = value; }
    }
}

/// <summary>
/// Mouse details for a row or column header, found by position and not by object. The argument
/// values are stored as given and not checked, so Index may be outside the sheet.
/// </summary>
internal class IndexMouseEventArgs : EventArgs
{
    private int index;
    private System.Windows.Forms.MouseButtons button;
    private int x;
    private int y;
    private int clicks;

    /// <summary>
    /// X and Y are pixel coordinates as passed in by the caller. This type does not convert them to
    /// any other space.
    /// </summary>
    public IndexMouseEventArgs(int index, System.Windows.Forms.MouseButtons button, int x, int y, int clicks)
    {
        this.Index = index;
        this.Button = button;
        this.X = x;
        this.Y = y;
        this.Clicks = clicks;
    }

    /// <summary>
    /// The index of the row or the colum which raised the mouse event.
    /// </summary>
    public int Index
    {
        get { return this.index; }
        private set { this.index = value; }
    }

    /// <summary>
    /// One of the System.Windows.Forms.MouseButtons values.
    /// </summary>
    public System.Windows.Forms.MouseButtons Button
    {
        get { return this.button; }
        private set { this.button = value; }
    }

    /// <summary>
    /// The x-coordinate of a mouse click, in pixels.
    /// </summary>
    public int X
    {
        get { return this.x; }
        private set { this.x = value; }
    }

    /// <summary>
    /// The y-coordinate of a mouse click, in pixels.
    /// </summary>
    public int Y
    {
        get { return this.y; }
        private set { this.y = value; }
    }

    /// <summary>
    /// The number of times a mouse button was pressed and released.
    /// </summary>
    public int Clicks
    {
        get { return this.clicks; }
        private set { this.clicks = value; }
    }
}

/// <summary>
/// The same mouse details as for headers, but for any grid element type T. Target may be null when
/// T is a reference type, since it is not checked.
/// </summary>
internal class GenericMouseEventArgs<T> : EventArgs
{
    private T target;
    private System.Windows.Forms.MouseButtons button;
    private int x;
    private int y;
    private int clicks;

    public GenericMouseEventArgs(T target, System.Windows.Forms.MouseButtons button, int x, int y, int clicks)
    {
        this.Target = target;
        this.Button = button;
        this.X = x;
        this.Y = y;
        this.Clicks = clicks;
    }

    /// <summary>
    /// The object which raised the mouse event.
    /// </summary>
    public T Target
    {
        get { return this.target; }
        private set { this.target = value; }
    }

    /// <summary>
    /// One of the System.Windows.Forms.MouseButtons values.
    /// </summary>
    public System.Windows.Forms.MouseButtons Button
    {
        get { return this.button; }
        private set { this.button = value; }
    }

    /// <summary>
    /// The x-coordinate of a mouse click, in pixels.
    /// </summary>
    public int X
    {
        get { return this.x; }
        private set { this.x = value; }
    }

    /// <summary>
    /// The y-coordinate of a mouse click, in pixels.
    /// </summary>
    public int Y
    {
        get { return this.y; }
        private set { this.y = value; }
    }

    /// <summary>
    /// The number of times a mouse button was pressed and released.
    /// </summary>
    public int Clicks
    {
        get { return this.clicks; }
        private set { this.clicks = value; }
    }
}

/// <summary>
/// Carries a single cell storage object for events about one cell's backing data. It is set once
/// and cannot be replaced.
/// </summary>
internal class CellStorageEventArgs : EventArgs
{
    private CellStorage cellStorage;

    public CellStorageEventArgs(CellStorage cellStorage)
    {
        this.CellStorage = cellStorage;
    }

    public CellStorage CellStorage
    {
        get { return this.cellStorage; }
        private set { this.cellStorage = value; }
    }
}
}
