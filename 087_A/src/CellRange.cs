/*
 * Describes a rectangular block of cells by its top-left column and row plus width and height,
 * with value equality over all four numbers and an overlap test.
 */
using System;

internal class CellRange
{
	override public int GetHashCode()
	{
		return (column << 24) ^ (row << 16) ^ (width << 8) ^ height;
	}

	override public bool Equals(object obj)
	{
		if (!(obj is CellRange))
			return false;

		CellRange cr = (CellRange)obj;
		if ((((column == cr.column) && (row == cr.row)) &&
			(width == cr.width)) && (height == cr.height))
		{
			return true;
		}

		return false;
	}

	static public bool operator !=( CellRange a, CellRange y)
	{
		return !(a == y);
	}

	static public bool operator ==( CellRange a, CellRange y )
	{
		// object.Equals gives true for two nulls, false when only one is null, and otherwise calls
		// the Equals override above.
		return object.Equals( a, y );
	}

	public bool Overlaps( CellRange a )
	{
		// Edges are inclusive, so ranges that merely touch count as overlapping: column 0 width 2
		// against column 2 width 1 gives 2 <= 2 and 0 <= 3.
		return (((a.column <= (column + width)) &&
			(column <= (a.column + a.width))) &&
			(a.row <= (row + height))) &&
			(row <= (a.row + a.height));
	}

	public int Column
	{
		get
		{
			return column;
		}
		set
		{
			column = value;
		}
	} //Column

	public int Row
	{
		get
		{
			return row;
		}
		set
		{
			row = value;
		}
	} //Row

	public int Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	} //Width

	public int Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	} //Height

	private int column, row;
	private int width, height;
}
