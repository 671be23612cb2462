using System;
using System.Drawing;

internal class ItemLayout2<T> : IComparable<ItemLayout2<T>> where T : ILayoutItem
{
	public ItemLayout2(T list)
	{
		this.list = list;
	}

	#region IComparable<ItemLayout2<T>> Members

	public int CompareTo(ItemLayout2<T> obj)
	{
		// The order comes entirely from the wrapped items. A null obj throws
		// NullReferenceException.
		return this.list.CompareTo(obj.list);
	}

	#endregion

	public T Item
	{
		get { return this.list; }
	}

	T list;

	public int StartCell
	{
		get { return this.start; }
		set { this.start = value; }
	}

	int start;

	public int EndCell
	{
		get { return this.end; }
		set { this.end = value; }
	}

	int end;

	public int ActualEndCell
	{
		get { return actualEnd; }
		set { actualEnd = value; }
	}

	int actualEnd;

	public int Position
	{
		get { return this.position; }
		set { this.position = value; }
	}

	int position;

	public int Order
	{
		get { return this.order; }
		set { this.order = value; }
	}

	int order;

	public int LaneCount
	{
		get { return this.lanes; }
		set { this.lanes = value; }
	}

	int lanes;

	public bool StartsHere
	{
		get { return this.startsHere; }
		set { this.startsHere = value; }
	}

	bool startsHere;

	public bool EndsHere
	{
		get { return this.endsHere; }
		set { this.endsHere = value; }
	}

	bool endsHere;

	public bool IsVisible
	{
		get { return this.isVisible; }
		set { this.isVisible = value; }
	}

	bool isVisible;

    public DateTime StartTime
    {
        get { return this.startTime; }
        set { this.startTime = value; }
    }

    DateTime startTime;

    public DateTime EndTime
    {
        get { return this.endTime; }
        set { this.endTime = value; }
    }

    DateTime endTime;

    public RectangleF Bounds
    {
        get { return this.bounds; }
        set { this.bounds = value; }
    }

    RectangleF bounds;

    public Rectangle RenderBounds
    {
        get
        {
            // Each edge is rounded on its own and the rectangle is rebuilt from those edges, so
            // neighbours that share a float edge still share a pixel edge. For example, Left 10.4
            // and Right 20.6 give 10 and 21, a width of 11, while rounding the width 10.2 alone
            // would give 10. Math.Round rounds halves to even, so 10.5 becomes 10.
            int x1 = (int)Math.Round(bounds.Left);
            int y1 = (int)Math.Round(bounds.Top);
            int x2 = (int)Math.Round(bounds.Right);
            int y2 = (int)Math.Round(bounds.Bottom);

            return Rectangle.FromLTRB(x1, y1, x2, y2);
        }
    }

    public int StartPadding
    {
        get { return this.startPadding; }
        set { this.startPadding = value; }
    }

    int startPadding;

    public int EndPadding
    {
        get { return this.endPadding; }
        set { this.endPadding = value; }
    }

    int endPadding;
}
