using System;
using System.Collections.Generic;
using System.Windows;

/// <summary>Computes a table that fits arbitrarily sized rectangles
/// with no spacing between them. The rectangles can be reprsented in XAML
/// using the Canvas panel. After fiting the rectangles into a table,
/// they can be re-arranged in a Grid panel without appearing any different. </summary>
class GridLayout
{
	double minCellSize = 1;

	/// <summary>Sets the minimal allowed thickness of row or column.</summary>
	public double MinCellSize
	{
		get { return minCellSize; }
		set { minCellSize = value; }
	}

	double maxCellSize = double.MaxValue;

	/// <summary>Sets the maximum allowed thickness of row or column.</summary>
	public double MaxCellSize
	{
		get { return maxCellSize; }
		set { maxCellSize = value; }
	}

	/// <summary>Adds an element to the table.</summary>
	public void AddElement(UIElement element, double left, double top)
	{
		FrameworkElement fe = element as FrameworkElement;
		if (fe == null)
			return;

		// ActualWidth and ActualHeight are zero until the element has been laid out.
		Rect bounds = new Rect(left, top, fe.ActualWidth, fe.ActualHeight);
		bounds.X = ToPoints(bounds.X);
		bounds.Y = ToPoints(bounds.Y);
		bounds.Width = ToPoints(bounds.Width);
		bounds.Height = ToPoints(bounds.Height);

		AddColumnLine(bounds.Left);
		AddColumnLine(bounds.Right);
		AddRowLine(bounds.Top);
		AddRowLine(bounds.Bottom);

		// Adding the same element twice throws from Dictionary.Add.
		elementBounds.Add(element, bounds);
	}

	double ToPoints(double tx)
	{
		// Converts WPF device-independent units (1/96 inch) to points (1/72 inch); 96 gives 72.
		return tx / 96 * 72;
	}

	/// <summary>Clears the table.</summary>
	public void ResetCollections()
	{
		verticalLines = new List<double>();
		horizontalLines = new List<double>();
		elementBounds = new Dictionary<UIElement, Rect>();
		columnSpans = new Dictionary<UIElement, CellPlacement>();
	}

	/// <summary>Computes the number of table cells for each fitted rectangles
	/// and the number of added row and columns.</summary>
	public void BuildGrid()
	{
		double pos = 0f;
		for (int i = 0; i < verticalLines.Count; i++)
		{
			// Inserts split lines every MaxCellSize up to the next real line; i is advanced past
			// each insert so the real line is rechecked against the new pos. Example: MaxCellSize
			// 50, line at 120 gives inserts at 50 and 100.
			while (verticalLines[i] - pos > MaxCellSize)
			{
				verticalLines.Insert(i, pos + MaxCellSize);
				pos = verticalLines[i];
				++i;
			}

			pos = verticalLines[i];
		}

		pos = 0f;
		for (int i = 0; i < horizontalLines.Count; i++)
		{
			while (horizontalLines[i] - pos > MaxCellSize)
			{
				horizontalLines.Insert(i, pos + MaxCellSize);
				pos = horizontalLines[i];
				++i;
			}

			pos = horizontalLines[i];
		}

		// Lines at 0 mark the table's left or top edge, not a cell boundary, so they are dropped;
		// after this, index k is the far edge of cell k, and ThicknessOf measures cell 0 from 0.
		while (verticalLines.Count > 0 && verticalLines[0] == 0)
			verticalLines.RemoveAt(0);

		while (horizontalLines.Count > 0 && horizontalLines[0] == 0)
			horizontalLines.RemoveAt(0);

		foreach (UIElement element in elementBounds.Keys)
		{
			Rect bounds = elementBounds[element];
			// A top edge at line k means the element starts in cell k+1; a bottom edge at line m
			// ends it in cell m, so RowSpan is m-(k+1)+1 with the +1 carried by Row. Example:
			// lines 0,10,20,30 become 10,20,30 after the strip; top 10 gives row 1, bottom 30
			// gives index 2, span 1.
			int row = RowIndexOf(bounds.Top) + 1;
			int rowSpan = RowIndexOf(bounds.Bottom);
			int left = ColumnIndexOf(bounds.Left) + 1;
			int let = ColumnIndexOf(bounds.Right);

			columnSpans[element] = new CellPlacement() { 
						Row = row,
						RowSpan = rowSpan - row, 
						Column = left, 
						ColumnSpan = let - left };
		}
	}

	public void AddColumnLine(double value)
	{
		int i;
		for (i = 0; i < verticalLines.Count; i++)
		{
			double line = verticalLines[i];
			// Lines within MinCellSize of an existing one are merged, so no row or column is
			// thinner than MinCellSize and the list stays sorted without duplicates.
			if (NearlyEqual(line, value))
				return;
			else if (line > value)
			{
				verticalLines.Insert(i, value);
				return;
			}
		}

		verticalLines.Add(value);
	}

	public void AddRowLine(double value)
	{
		int i;
		for (i = 0; i < horizontalLines.Count; i++)
		{
			double line = horizontalLines[i];
			if (NearlyEqual(line, value))
				return;
			else if (line > value)
			{
				horizontalLines.Insert(i, value);
				return;
			}
		}

		horizontalLines.Add(value);
	}

	int RowIndexOf(double y)
	{
		return AxisIndexOf(y, horizontalLines);
	}

	int ColumnIndexOf(double x)
	{
		return AxisIndexOf(x, verticalLines);
	}

	int AxisIndexOf(double coord, List<double> lines)
	{
		int i;
		for (i = 0; i < lines.Count; i++)
		{
			// The first line within MinCellSize is returned; -1 only occurs if a line was removed,
			// for an edge at 0.
			if (NearlyEqual(lines[i], coord))
				return i;
		}

		return -1;
	}

	bool NearlyEqual(double f1, double f2)
	{
		return Math.Abs(f1 - f2) <= MinCellSize;
	}

	/// <summary>Returns the (zero-based) index of the row where the <c>element</c>
	/// appears in the table.</summary> 
	public int GetRow(UIElement element)
	{
		return columnSpans[element].Row;
	}

	/// <summary>Returns the (zero-based) index of the column where the <c>element</c>
	/// appears in the table.</summary>
	public int GetColumn(UIElement element)
	{
		return columnSpans[element].Column;
	}

	/// <summary>Returns the number of rows of the <c>element</c>.</summary>
	public int GetRowSpan(UIElement element)
	{
		return columnSpans[element].RowSpan;
	}

	/// <summary>Returns the number of columns of the <c>element</c>.</summary>
	public int GetColumnSpan(UIElement element)
	{
		return columnSpans[element].ColumnSpan;
	}

	/// <summary>Returns the thickness of a column or row.</summary>
	double ThicknessOf(int index, List<double> list)
	{
		if (index == 0)
			return list[0];
		else
			return list[index] - list[index - 1]; 
	}

	/// <summary>Returns the thickness of a column.</summary>
	public double GetColumnWidth(int index)
	{
		return ThicknessOf(index, verticalLines);
	}

	/// <summary>Returns the thickness of a row.</summary>
	public double GetRowHeight(int index)
	{
		return ThicknessOf(index, horizontalLines);
	}

	/// <summary>Returns unsorted sequence of fitted elements in the table.</summary>
	public IEnumerable<UIElement> Elements
	{
		get { return columnSpans.Keys; }
	}

	/// <summary>Returns a list of the column boundary positions, left to right.</summary>
	public List<double> ColumnWidths
	{
		// Returns the live boundary list, not widths; edits change the table.
		get { return verticalLines; }
	}

	/// <summary>Returns a list of the row boundary positions, top to bottom.</summary>
	public List<double> RowHeights
	{
		get { return horizontalLines; }
	}

	List<double> horizontalLines, verticalLines;
	Dictionary<UIElement, Rect> elementBounds;
	Dictionary<UIElement, CellPlacement> columnSpans;
}

class CellPlacement
{
	public int Row { get; set; }

	public int RowSpan { get; set; }

	public int Column { get; set; }

	public int ColumnSpan { get; set; }
}
