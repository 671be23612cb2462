/*
 * Tracks position while a band is paginated, holding the current offset, the available space of
 * the item and its parent, a maximum offset, and a stack of open rows. PushRow opens a row at an
 * offset, ExtendRow grows the top row's height to the tallest value it is given, and PopRow closes
 * the row and moves the offset below it. ExtendRow and PopRow do nothing when no row is open, but
 * TopRowOffset requires one.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

/// <summary>
/// Holds temporary state while paginating a band.
/// </summary>
internal sealed class LayoutCursor
{
	private PointF offset;
	private RectangleF area;
	private RectangleF parentArea;
	/// <summary>
	/// Rows can be nested, and only the top row is extended or closed.
	/// </summary>
	private Stack<RowFrame> rowOffsets;
	private PointF fitted;

	public LayoutCursor()
	{
		offset = new PointF();
		area = new RectangleF();
		parentArea = new RectangleF();
		rowOffsets = new Stack<RowFrame>();
	}

	public void PushRow(PointF offset)
    {
		rowOffsets.Push(new RowFrame(offset));
    }

	public void ExtendRow(float height)
    {
		if (rowOffsets.Count == 0)
			return;

		// RowFrame is a class, so Peek returns the stored object and this change to its height is
		// kept.
		var currentRow = rowOffsets.Peek();
		currentRow.Height = Math.Max(currentRow.Height, height);
	}

	public void PopRow()
    {
		if (rowOffsets.Count == 0)
			return;

		// The offset returns to the row's starting X and moves down by the row's height. For
		// example, a row pushed at (0,10) and extended by 20 and then 15 has height 20, so popping
		// it sets the offset to (0,30).
		var lastRow = rowOffsets.Pop();
		this.offset = lastRow.Offset;
		this.offset.Y += lastRow.Height;
	}

	/// <summary>
	/// Gets or sets the current offset.
	/// </summary>
	public PointF Offset
	{
		get { return offset; }
		set { offset = value; }
	}

	public PointF TopRowOffset
	{
		// Stack.Peek throws InvalidOperationException when no row is open.
		get { return rowOffsets.Peek().Offset; }
	}

	/// <summary>
	/// Gets or sets the available parent area.
	/// </summary>
	public RectangleF ParentAvailableSpace
	{
		get { return parentArea; }
		set { parentArea = value; }
	}

	public RectangleF AvailableSpace 
	{
		get { return area; }
		set { area = value; }
	}

	/// <summary>
	/// This value is only stored here; callers set and read it.
	/// </summary>
	public PointF MaxOffset
	{
		get { return fitted; }
		set { fitted = value; }
	}

	private class RowFrame
	{
		private float height;
		private PointF offset;

		public RowFrame(PointF offset)
		{
			this.height = 0f;
			this.offset = offset;
		}

		public float Height
		{
			get { return height; }
			set { height = value; }
		}

		public PointF Offset
		{
			get { return offset; }
		}
	}
}
