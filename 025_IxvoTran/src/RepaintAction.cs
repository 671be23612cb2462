/*
 * Defines small per-item actions for the diagram. Two of them merge rectangles across items: one
 * collects node bounds and rotated bounds, the other collects repaint rectangles. The other two
 * repaint each item or forward it to a delegate. An interaction resizes a lane header by mouse
 * drag, either alone or paired with a sibling header whose size changes the opposite way. A lane
 * style writes one style property to every cell in a rectangular range of the grid and reads it
 * back from the range's first cell. Once the grid raises Invalidated, the style stops working.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using Lanes = IxvoTran.Diagramming.Wpf.Lanes;

#pragma warning disable 1591

/// <summary>
/// Merges the bounds of nodes only, and skips every other item type. The caller seeds both
/// rectangles through the constructor, so the results include those seeds.
/// </summary>
internal class BoundsAccumulator : ItemAction
{
	private Rect bounds;
	private Rect rotBounds;


	public BoundsAccumulator(Rect bounds, Rect rotBounds)
	{
		this.bounds = bounds;
		this.rotBounds = rotBounds;
	}


	public override void Apply(DiagramItem item)
	{
		if (item is DiagramNode)
		{
			this.bounds = InternalUtils.UnionRects(this.bounds, item.GetBounds());
			this.rotBounds = InternalUtils.UnionRects(this.rotBounds, item.GetRotatedBounds());
		}
	}


	internal Rect Bounds => this.bounds;

	internal Rect RotatedBounds => this.rotBounds;

}

internal class RepaintBoundsAccumulator : ItemAction
{
	private Rect rect;
	private bool anchors;


	/// <summary>
	/// The anchors flag is passed to each item's GetRepaintRect, and the result is merged into the
	/// seed rectangle.
	/// </summary>
	public RepaintBoundsAccumulator(Rect rect, bool anchors)
	{
		this.rect = rect;
		this.anchors = anchors;
	}


	public override void Apply(DiagramItem item)
	{
		Rect r = item.GetRepaintRect(this.anchors);
		this.rect = InternalUtils.UnionRects(this.rect, r);
	}

	public Rect GetAccumulatedBounds()
	{
		return this.rect;
	}
}

internal class RepaintAction : ItemAction
{
	/// <summary>
	/// Shared instance: the class has no fields, so one object can serve every caller.
	/// </summary>
	internal static readonly RepaintAction Instance = new RepaintAction();


	public override void Apply(DiagramItem item)
	{
		item.Repaint(false);
	}
}

internal class ItemActionDispatcher : ItemAction
{
	DiagramItemHandler function;
	InteractionHandler functionWithState;
	InteractionState state;


	public ItemActionDispatcher(DiagramItemHandler function)
	{
		this.function = function;
		this.functionWithState = null;
		this.state = null;
	}

	public ItemActionDispatcher(InteractionHandler function, InteractionState state)
	{
		this.functionWithState = function;
		this.function = null;
		this.state = state;
	}

	/// <summary>
	/// Each constructor sets one delegate and nulls the other, so at most one of them runs per
	/// item.
	/// </summary>
	public override void Apply(DiagramItem item)
	{
		if (this.function != null)
			this.function(item);
		if (this.functionWithState != null)
			this.functionWithState(item, this.state);
	}
}

internal class LaneHeaderResizeInteraction : Interaction
{
	private Lanes.Header header;
	private Lanes.Header nextHeader;
	private Point origin;
	private double initialHeaderSize;
	private double nextHeaderSize;


	/// <summary>
	/// The sibling header is looked up only under PreserveTotalSize. Otherwise nextHeader stays
	/// null and OnMouseMove resizes this header alone.
	/// </summary>
	internal LaneHeaderResizeInteraction(DiagramView view, Lanes.Header header)
		: base(view)
	{
		this.header = header;
		this.origin = DrawingHelpers.EmptyPoint;

		Lanes.Grid grid = this.Diagram.LaneGrid;
		if (grid.ResizeType == Lanes.LaneResizeType.PreserveTotalSize)
			this.nextHeader = grid.GetSiblingHeader(this.header);
	}


	protected internal override void OnMouseDown(Point pt, IxvoTran.Diagramming.Wpf.MouseButton button)
	{
		this.origin = pt;

		// A Ctrl-click, when AllowAddHeaders is on, inserts a header after the current one, and
		// the drag then resizes the new header. nextHeader still holds the sibling found in the
		// constructor.
		if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
		{
			if (this.Diagram.LaneGrid.AllowAddHeaders)
			{
				this.header = this.Diagram.LaneGrid.InsertAfter(this.header);
				this.Diagram.LaneGrid.RaiseHeaderAdded(this.header);
			}
		}

		// Sizes are snapshotted here, and each move measures its delta from origin against these
		// snapshots. Deltas therefore do not add up across moves.
		this.initialHeaderSize = this.header.IsRowHeader ? this.header.Height : this.header.Width;
		if (this.nextHeader != null)
		{
			this.nextHeaderSize = this.nextHeader.IsRowHeader ? this.nextHeader.Height : this.nextHeader.Width;
		}
	}

	protected internal override void OnMouseMove(Point pt)
	{
		var deltax = pt.X - origin.X;
		var deltay = pt.Y - origin.Y;
		if (this.nextHeader != null)
		{
			Lanes.Grid grid = this.Diagram.LaneGrid;
			if (this.header.IsRowHeader)
			{
				// Both sizes must stay at or above the minimum, or the move is ignored entirely.
				// Example: minimum 20, sizes 100 and 50, deltay 40 gives 140 and 10. Since 10 is
				// below 20, both headers keep their previous values.
				if ((this.initialHeaderSize + deltay >= grid.MinHeaderSize) &&
					(this.nextHeaderSize - deltay >= grid.MinHeaderSize))
				{
					this.header.Height = this.initialHeaderSize + deltay;
					this.nextHeader.Height = this.nextHeaderSize - deltay;
				}
			}
			else
			{
				if ((this.initialHeaderSize + deltax >= grid.MinHeaderSize) &&
					(this.nextHeaderSize - deltax >= grid.MinHeaderSize))
				{
					this.header.Width = this.initialHeaderSize + deltax;
					this.nextHeader.Width = this.nextHeaderSize - deltax;
				}
			}
		}
		else
		{
			// With no sibling, only a lower clamp applies. Example: initial 60, deltay -50 gives
			// Max(min, 10).
			if (this.header.IsRowHeader)
				this.header.Height = Math.Max(this.Diagram.LaneGrid.MinHeaderSize, this.initialHeaderSize + deltay);
			else
				this.header.Width = Math.Max(this.Diagram.LaneGrid.MinHeaderSize, this.initialHeaderSize + deltax);
		}			

		this.Diagram.Invalidate();
	}

	protected internal override void OnMouseUp(Point pt, IxvoTran.Diagramming.Wpf.MouseButton button)
	{
		// Clearing the header ends the drag, so a later move without a new mouse down would fail
		// on null.
		this.header = null;
	}
}

/// <summary>
/// Covers rows row through nextRow and columns firstColumn through lastColumn, with both ends
/// inclusive.
/// </summary>
internal class LaneRangeStyle : Lanes.Style
{
	private Lanes.Grid grid;

	private int row;
	private int nextRow;
	private int firstColumn;
	private int lastColumn;

	private bool valid;

	public LaneRangeStyle(Lanes.Grid grid, int row, int nextRow, int firstColumn, int lastColumn)
	{
		this.grid = grid;
		// Stored indices may not match the grid after it changes, so an invalidation marks this
		// style unusable.
		this.grid.Invalidated += new EventHandler( OnGridInvalidated );
		this.row = row;
		this.nextRow = nextRow;
		this.firstColumn = firstColumn;
		this.lastColumn = lastColumn;
		this.valid = true;
	}

	private void OnGridInvalidated(object sender, EventArgs e)
	{
		this.valid = false;
		// Unsubscribes after the first invalidation; valid never goes back to true.
		this.grid.Invalidated -= new EventHandler( OnGridInvalidated );
	}

	public override System.Windows.Media.Brush BackgroundBrush
	{
		get
		{
			// Reads only the first cell of the range, even if the other cells differ.
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(3120));
			
			return this.grid[this.row, this.firstColumn].Style.BackgroundBrush;
		}
		set
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(3212));
			
			// Inclusive bounds. Example: row 1, nextRow 2, columns 0 to 3 gives 8 cells.
			for (int i = this.row; i <= this.nextRow; i++)
			{
				for (int j = this.firstColumn; j <= this.lastColumn; j++)
				{
					this.grid[i, j].Style.BackgroundBrush = value;
				}
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as BackgroundBrush: the getter reads the first cell, and the setter
	/// writes every cell in the range.
	/// </summary>
	public override Pen LeftBorderPen
	{
		get
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(3357));
			
			return this.grid[this.row, this.firstColumn].Style.LeftBorderPen;
		}
		set
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(3485));
			
			for (int i = this.row; i <= this.nextRow; i++)
			{
				for (int j = this.firstColumn; j <= this.lastColumn; j++)
				{
					this.grid[i, j].Style.LeftBorderPen = value;
				}
			}
		}
	}

	public override Pen TopBorderPen
	{
		get
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(3566));
			
			return this.grid[this.row, this.firstColumn].Style.TopBorderPen;
		}
		set
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(4706));
			
			for (int i = this.row; i <= this.nextRow; i++)
			{
				for (int j = this.firstColumn; j <= this.lastColumn; j++)
				{
					this.grid[i, j].Style.TopBorderPen = value;
				}
			}
		}
	}

	public override Pen RightBorderPen
	{
		get
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(4848));
			
			return this.grid[this.row, this.firstColumn].Style.RightBorderPen;
		}
		set
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(4929));
			
			for (int i = this.row; i <= this.nextRow; i++)
			{
				for (int j = this.firstColumn; j <= this.lastColumn; j++)
				{
					this.grid[i, j].Style.RightBorderPen = value;
				}
			}
		}
	}

	public override Pen BottomBorderPen
	{
		get
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(5079));
			
			return this.grid[this.row, this.firstColumn].Style.BottomBorderPen;
		}
		set
		{
			if (!this.valid)
				throw new InvalidOperationException(ResourceStrings.GetString(4131));
			
			// Every cell in the range gets the same pen object.
			for (int i = this.row; i <= this.nextRow; i++)
			{
				for (int j = this.firstColumn; j <= this.lastColumn; j++)
				{
					this.grid[i, j].Style.BottomBorderPen = value;
				}
			}
		}
	}
}
