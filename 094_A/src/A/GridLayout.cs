/*
 * Builds a table grid from absolutely positioned WPF elements: each element's edges, converted
 * from 96-per-inch units to 72-per-inch points, become sorted x and y grid lines, and each element
 * is then assigned a starting row and column plus spans. Clear must run first because it creates
 * the collections, then AddElement for each element, then CalcGrid, and only then the row, column,
 * span and size queries. Lines within MinCellSize of each other merge, and gaps wider than
 * MaxCellSize are split by extra lines.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace A
{
	class GridLayout
	{
		public GridLayout()
		{
			// The collections are not created here; Clear creates them.
			minCellSize = 1.0;
			maxCellSize = Double.MaxValue;
		}

		double minCellSize;
		double maxCellSize;

		List<double> cWidths;
		List<double> rHeights;
		/// <summary>
		/// Element bounds in points, stored by AddElement and read by CalcGrid.
		/// </summary>
		Dictionary<UIElement, Rect> boundsTemp;
		/// <summary>
		/// Cell placement per element, filled only by CalcGrid.
		/// </summary>
		Dictionary<UIElement, GridCell> elementRows;

		/// <summary>
		/// Non-FrameworkElements are ignored; the element's Width and Height give the size, and
		/// left/right go to cWidths and top/bottom to rHeights. Adding the same element twice
		/// throws from Dictionary.Add.
		/// </summary>
		public void AddElement(UIElement element, double x, double y)
		{
			FrameworkElement fe = element as FrameworkElement;
			if (fe == null)
				return;

			Rect bounds = new Rect(x, y, fe.Width, fe.Height);

			bounds.X = Round(bounds.X);
			bounds.Y = Round(bounds.Y);
			bounds.Width = Round(bounds.Width);
			bounds.Height = Round(bounds.Height);

			AddHorLine(bounds.Left);
			AddHorLine(bounds.Right);

			AddVertLine(bounds.Top);
			AddVertLine(bounds.Bottom);

			boundsTemp.Add(element, bounds);
		}

		/// <summary>
		/// Converts units at 96 per inch to points at 72 per inch, e.g. 144 becomes 108; no
		/// rounding happens.
		/// </summary>
		private double Round(double element)
		{
			return element / 96d * 72d;
		}

		public void Clear()
		{
			cWidths = new List<double>();
			rHeights = new List<double>();
			boundsTemp = new Dictionary<UIElement, Rect>();
			elementRows = new Dictionary<UIElement, GridCell>();
		}

		/// <summary>
		/// Splits wide gaps, drops leading zero lines, then places each element. With MaxCellSize
		/// 100, lines [0, 250] become [0, 100, 200, 250] and then [100, 200, 250].
		/// </summary>
		public void CalcGrid()
		{
			double size = 0;
			int idx = 0;
			while (idx < cWidths.Count)
			{
				double g = cWidths[idx];
				while (g - size > maxCellSize)
				{
					cWidths.Insert(idx, size + maxCellSize);
					size = cWidths[idx];
					idx++;
				}
				size = cWidths[idx];
				idx++;
			}

			size = 0;
			idx = 0;
			while (idx < rHeights.Count)
			{
				double g = rHeights[idx];
				while (g - size > maxCellSize)
				{
					rHeights.Insert(idx, size + maxCellSize);
					size = rHeights[idx];
					idx++;
				}
				size = rHeights[idx];
				idx++;
			}

			while (cWidths.Count > 0)
			{
				if (cWidths[0] != 0)
					break;

				cWidths.RemoveAt(0);
			}

			while (rHeights.Count > 0)
			{
				if (rHeights[0] != 0)
					break;

				rHeights.RemoveAt(0);
			}
			
			foreach (UIElement el in boundsTemp.Keys)
			{
				Rect r = boundsTemp[el];
				int row = GetRow(r.Top) + 1;
				int row_bottom = GetRow(r.Bottom);
				int col = GetColumn(r.Left) + 1;
				int col_right = GetColumn(r.Right);
				elementRows[el] = new GridCell() { Row = row, RowSpan = row_bottom - row, Column = col, ColumnSpan = col_right - col };
			}
		}

		/// <summary>
		/// Keeps cWidths ascending with no two lines within MinCellSize; a coordinate within that
		/// tolerance of an existing line is not added.
		/// </summary>
		public void AddHorLine(double coord)
		{
			for (int idx = 0; idx < cWidths.Count; idx++)
			{
				double elem = cWidths[idx];

				if (IsEqual(elem, coord))
					return;

				if (elem > coord)
				{
					cWidths.Insert(idx, coord);
					return;
				}
			}

			cWidths.Add(coord);
		}

		public void AddVertLine(double coord)
		{
			int idx = 0;
			while (idx < rHeights.Count)
			{
				double elem = rHeights[idx];

				if (IsEqual(elem, coord))
					return;

				if (elem > coord)
				{
					rHeights.Insert(idx, coord);
					return;
				}

				idx++;
			}

			rHeights.Add(coord);
		}

		int GetRow(double coord)
		{
			return FindCoor(coord, rHeights);
		}

		int GetColumn(double coord)
		{
			return FindCoor(coord, cWidths);
		}

		/// <summary>
		/// Returns the first line within MinCellSize of coord, or -1; after CalcGrid, -1 plus one
		/// places an edge at 0 in row or column 0.
		/// </summary>
		private int FindCoor(double coord, List<double> coors)
		{
			for (int idx = 0; idx < coors.Count; idx++)
			{
				double elem = coors[idx];

				if (IsEqual(elem, coord))
					return idx;
			}

			return -1;
		}

		private bool IsEqual(double elem1, double elem2)
		{
			return Math.Abs(elem1 - elem2) <= minCellSize;
		}

		public int GetRow(UIElement element)
		{
			return elementRows[element].Row;
		}

		public int GetColumn(UIElement element)
		{
			return elementRows[element].Column;
		}

		public int GetRowSpan(UIElement element)
		{
			return elementRows[element].RowSpan;
		}

		public int GetColumnSpan(UIElement element)
		{
			return elementRows[element].ColumnSpan;
		}

		/// <summary>
		/// Column 0's width is measured from 0 to the first line.
		/// </summary>
		public double GetColWidth(int col)
		{
			if(col == 0)
				return cWidths[0];

			return cWidths[col] - cWidths[col - 1];
		}

		public double GetRowHeight(int row)
		{
			if(row == 0)
				return rHeights[0];

			return rHeights[row] - rHeights[row - 1];
		}

		public IEnumerable<UIElement> Elements
		{
			get
			{
				return elementRows.Keys;
			}
		}

		public List<double> ColumnWidths
		{
			get { return cWidths; }
		}

		public List<double> RowHeights
		{
			get { return rHeights; }
		}

		public double MinCellSize
		{
			get { return minCellSize; }
			set { minCellSize = value; }
		}

		public double MaxCellSize
		{
			get { return maxCellSize; }
			set { maxCellSize = value; }
		}
	}

	class GridCell
	{
		public GridCell()
		{
		}
		public int Row { get; set; }
		public int RowSpan { get; set; }
		public int Column { get; set; }
		public int ColumnSpan { get; set; }
	}
}
