using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// The lane grid of a diagram: column headers along the top and row headers along the left
	/// side, nested to any depth, and a cell for each pair of leaf headers, drawn behind the
	/// items (swimlanes). Written from its callers (the diagram, its lane and grid layers, the
	/// lane header interaction, the cell clusters and range styles).
	/// </summary>
	public class Grid
	{
		/// <summary>
		/// Creates the lane grid of a diagram.
		/// </summary>
		public Grid(Diagram diagram)
		{
			this.diagram = diagram;
			columnRoot = new RootHeader(this, true);
			rowRoot = new RootHeader(this, false);
			cells = new CellMatrix();
		}

		#region Headers and cells

		/// <summary>Gets the top-level column headers.</summary>
		public HeaderCollection ColumnHeaders
		{
			get { return columnRoot.SubHeaders; }
		}

		/// <summary>Gets the top-level row headers.</summary>
		public HeaderCollection RowHeaders
		{
			get { return rowRoot.SubHeaders; }
		}

		/// <summary>
		/// Gets the number of cell columns (the leaf column headers), or sets it by adding or
		/// removing top-level column headers (as the swimlane layout does).
		/// </summary>
		public int ColumnCount
		{
			get { return Leaves(columnRoot).Count; }
			set { SetCount(ColumnHeaders, value); }
		}

		/// <summary>
		/// Gets the number of cell rows (the leaf row headers), or sets it by adding or removing
		/// top-level row headers.
		/// </summary>
		public int RowCount
		{
			get { return Leaves(rowRoot).Count; }
			set { SetCount(RowHeaders, value); }
		}

		private static void SetCount(HeaderCollection headers, int count)
		{
			while (headers.Count < count)
				headers.Add(new Header());
			while (headers.Count > Math.Max(0, count))
				headers.Remove(headers[headers.Count - 1]);
		}

		/// <summary>Gets the cell of a column and row.</summary>
		public ICell this[int column, int row]
		{
			get
			{
				SyncCells();
				return cells[column, row];
			}
		}

		/// <summary>Returns a cluster of cells whose style is set for all of them at once.</summary>
		public ICell GetCellCluster(int columnStart, int columnEnd, int rowStart, int rowEnd)
		{
			return new CellCluster(this, columnStart, columnEnd, rowStart, rowEnd);
		}

		/// <summary>Raised when headers are added or removed, which invalidates cell indices.</summary>
		public event EventHandler Invalidated;

		/// <summary>Returns the leaf headers under a header, in order.</summary>
		private static List<Header> Leaves(Header root)
		{
			List<Header> result = new List<Header>();
			AddLeaves(root.SubHeaders, result);
			return result;
		}

		private static void AddLeaves(HeaderCollection headers, List<Header> result)
		{
			foreach (Header header in headers)
			{
				if (header.SubHeaders.Count == 0)
					result.Add(header);
				else
					AddLeaves(header.SubHeaders, result);
			}
		}

		/// <summary>Sizes the cell matrix to the leaf headers.</summary>
		private void SyncCells()
		{
			int columns = ColumnCount;
			int rows = RowCount;
			if (cells.ColumnCount < columns)
				cells.InsertColumns(cells.ColumnCount, columns - cells.ColumnCount);
			else if (cells.ColumnCount > columns)
				cells.RemoveColumns(columns, cells.ColumnCount - columns);
			if (cells.RowCount < rows)
				cells.InsertRows(cells.RowCount, rows - cells.RowCount);
			else if (cells.RowCount > rows)
				cells.RemoveRows(rows, cells.RowCount - rows);
		}

		/// <summary>Called by the root headers when headers are added, removed or resized.</summary>
		private void OnHeadersChanged(bool structure)
		{
			if (structure)
			{
				SyncCells();
				EventHandler handler = Invalidated;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
			if (diagram != null)
			{
				diagram.InvalidateBackground();
				diagram.InvalidateForeground();
				diagram.SetDirty();
			}
		}

		/// <summary>Returns the header after the header in its collection, or null.</summary>
		internal Header GetSiblingHeader(Header header)
		{
			HeaderCollection siblings = header.Parent != null ? header.Parent.SubHeaders : null;
			if (siblings == null)
				return null;
			int index = siblings.IndexOf(header);
			return index >= 0 && index + 1 < siblings.Count ? siblings[index + 1] : null;
		}

		/// <summary>Inserts a new header after the header in its collection; returns it.</summary>
		internal Header InsertAfter(Header header)
		{
			HeaderCollection siblings = header.Parent != null ? header.Parent.SubHeaders : ColumnHeaders;
			Header added = new Header("");
			added.Width = header.Width;
			added.Height = header.Height;
			siblings.Insert(siblings.IndexOf(header) + 1, added);
			return added;
		}

		/// <summary>Tells the diagram that the user added a header.</summary>
		internal void RaiseHeaderAdded(Header header)
		{
			OnHeadersChanged(true);
		}

		#endregion

		#region Settings

		/// <summary>Gets or sets the top left corner of the grid, in diagram coordinates.</summary>
		public Point TopLeft { get; set; }

		/// <summary>Gets or sets the smallest size headers can be resized to.</summary>
		public double MinHeaderSize { get; set; } = 5;

		/// <summary>Gets or sets whether resizing a header resizes its sibling to keep the total.</summary>
		public LaneResizeType ResizeType { get; set; } = LaneResizeType.AllowChangeTotal;

		/// <summary>Gets or sets whether the user can add headers.</summary>
		public bool AllowAddHeaders { get; set; }

		/// <summary>Gets or sets whether the user can resize headers.</summary>
		public bool AllowResizeHeaders { get; set; } = true;

		/// <summary>Gets or sets the brush of the header backgrounds.</summary>
		public Brush HeadersBrush { get; set; } = new SolidColorBrush(Color.FromRgb(235, 235, 240));

		/// <summary>Gets or sets the pen of the header and cell borders.</summary>
		public Pen BorderPen { get; set; } = new Pen(Brushes.Gray, 1);

		/// <summary>Gets or sets whether the headers are drawn above the items.</summary>
		public bool HeadersOnTop { get; set; } = true;

		#endregion

		#region Geometry

		/// <summary>Returns the height of the column header band: the deepest chain of heights.</summary>
		internal double ColumnHeadersHeight
		{
			get { return BandSize(columnRoot.SubHeaders, true); }
		}

		/// <summary>Returns the width of the row header band: the deepest chain of widths.</summary>
		internal double RowHeadersWidth
		{
			get { return BandSize(rowRoot.SubHeaders, false); }
		}

		private static double BandSize(HeaderCollection headers, bool columns)
		{
			double max = 0;
			foreach (Header header in headers)
			{
				double own = columns ? OwnHeight(header) : OwnWidth(header);
				max = Math.Max(max, own + BandSize(header.SubHeaders, columns));
			}
			return max;
		}

		private static double OwnHeight(Header header)
		{
			return header.SubHeaders.Count == 0 ? header.Height : Math.Max(0, header.Height - BandSize(header.SubHeaders, true));
		}

		private static double OwnWidth(Header header)
		{
			return header.SubHeaders.Count == 0 ? header.Width : Math.Max(0, header.Width - BandSize(header.SubHeaders, false));
		}

		/// <summary>Returns the rectangle of a cell, in diagram coordinates.</summary>
		public Rect GetCellBounds(int column, int row)
		{
			List<Header> columns = Leaves(columnRoot);
			List<Header> rows = Leaves(rowRoot);
			if (column < 0 || column >= columns.Count || row < 0 || row >= rows.Count)
				return Rect.Empty;
			double x = TopLeft.X + RowHeadersWidth;
			for (int c = 0; c < column; c++)
				x += columns[c].Width;
			double y = TopLeft.Y + ColumnHeadersHeight;
			for (int r = 0; r < row; r++)
				y += rows[r].Height;
			return new Rect(x, y, columns[column].Width, rows[row].Height);
		}

		/// <summary>
		/// Returns the rectangle of a header, in diagram coordinates: its own band, or with
		/// includeSubHeaders the band of its sub-headers too; empty for a header not in the grid.
		/// </summary>
		public Rect GetHeaderBounds(Header header, bool includeSubHeaders)
		{
			Rect result = FindHeaderBounds(columnRoot.SubHeaders, header, includeSubHeaders,
				TopLeft.X + RowHeadersWidth, TopLeft.Y, true);
			if (result.IsEmpty)
				result = FindHeaderBounds(rowRoot.SubHeaders, header, includeSubHeaders,
					TopLeft.X, TopLeft.Y + ColumnHeadersHeight, false);
			return result;
		}

		// Walks the headers as DrawColumnHeader and DrawRowHeader place them.
		private static Rect FindHeaderBounds(HeaderCollection headers, Header target,
			bool includeSubHeaders, double x, double y, bool columns)
		{
			foreach (Header header in headers)
			{
				double own = columns ? OwnHeight(header) : OwnWidth(header);
				if (header == target)
				{
					if (columns)
						return new Rect(x, y, header.Width, includeSubHeaders ? header.Height : own);
					return new Rect(x, y, includeSubHeaders ? header.Width : own, header.Height);
				}
				Rect found = columns
					? FindHeaderBounds(header.SubHeaders, target, includeSubHeaders, x, y + own, true)
					: FindHeaderBounds(header.SubHeaders, target, includeSubHeaders, x + own, y, false);
				if (!found.IsEmpty)
					return found;
				if (columns)
					x += header.Width;
				else
					y += header.Height;
			}
			return Rect.Empty;
		}

		#endregion

		#region Drawing

		/// <summary>Draws the cells, behind the items; scrollX and scrollY are the view's scroll.</summary>
		internal void RenderFirst(DrawingContext dc, double scrollX, double scrollY)
		{
			SyncCells();
			int columns = ColumnCount;
			int rows = RowCount;
			for (int c = 0; c < columns; c++)
			{
				for (int r = 0; r < rows; r++)
				{
					Rect rect = GetCellBounds(c, r);
					Style style = cells[c, r] != null ? cells[c, r].Style : null;
					Brush brush = style != null ? style.BackgroundBrush : null;
					if (brush != null)
						dc.DrawRectangle(brush, null, rect);
					DrawBorders(dc, rect, style);
				}
			}
			if (!HeadersOnTop)
				DrawHeaders(dc);
		}

		/// <summary>Draws the layer of the grid below the items: the headers, when they are not on top.</summary>
		internal void OnRenderLower(DrawingContext dc, double offsetX, double offsetY)
		{
			if (!HeadersOnTop)
				DrawHeaders(dc);
		}

		/// <summary>Draws the layer of the grid above the items: the headers, when they are on top.</summary>
		internal void OnRenderUpper(DrawingContext dc, double offsetX, double offsetY)
		{
			if (HeadersOnTop)
				DrawHeaders(dc);
		}

		private void DrawBorders(DrawingContext dc, Rect rect, Style style)
		{
			Pen left = style != null && style.LeftBorderPen != null ? style.LeftBorderPen : BorderPen;
			Pen top = style != null && style.TopBorderPen != null ? style.TopBorderPen : BorderPen;
			Pen right = style != null && style.RightBorderPen != null ? style.RightBorderPen : BorderPen;
			Pen bottom = style != null && style.BottomBorderPen != null ? style.BottomBorderPen : BorderPen;
			dc.DrawLine(left, rect.TopLeft, rect.BottomLeft);
			dc.DrawLine(top, rect.TopLeft, rect.TopRight);
			dc.DrawLine(right, rect.TopRight, rect.BottomRight);
			dc.DrawLine(bottom, rect.BottomLeft, rect.BottomRight);
		}

		private void DrawHeaders(DrawingContext dc)
		{
			double x = TopLeft.X + RowHeadersWidth;
			foreach (Header header in columnRoot.SubHeaders)
			{
				DrawColumnHeader(dc, header, x, TopLeft.Y);
				x += header.Width;
			}
			double y = TopLeft.Y + ColumnHeadersHeight;
			foreach (Header header in rowRoot.SubHeaders)
			{
				DrawRowHeader(dc, header, TopLeft.X, y);
				y += header.Height;
			}
		}

		private void DrawColumnHeader(DrawingContext dc, Header header, double x, double y)
		{
			double own = OwnHeight(header);
			Rect rect = new Rect(x, y, header.Width, own);
			DrawHeader(dc, header, rect);
			double childX = x;
			foreach (Header child in header.SubHeaders)
			{
				DrawColumnHeader(dc, child, childX, y + own);
				childX += child.Width;
			}
		}

		private void DrawRowHeader(DrawingContext dc, Header header, double x, double y)
		{
			double own = OwnWidth(header);
			Rect rect = new Rect(x, y, own, header.Height);
			DrawHeader(dc, header, rect);
			double childY = y;
			foreach (Header child in header.SubHeaders)
			{
				DrawRowHeader(dc, child, x + own, childY);
				childY += child.Height;
			}
		}

		private void DrawHeader(DrawingContext dc, Header header, Rect rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			Style style = header.Style;
			Brush brush = style != null && style.BackgroundBrush != null ? style.BackgroundBrush : HeadersBrush;
			dc.DrawRectangle(brush, null, rect);
			DrawBorders(dc, rect, style);
			if (!string.IsNullOrEmpty(header.Title) && diagram != null)
			{
				if (header.RotateTitle)
				{
					dc.PushTransform(new RotateTransform(-90, rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
					Rect turned = new Rect(rect.X + (rect.Width - rect.Height) / 2, rect.Y + (rect.Height - rect.Width) / 2, rect.Height, rect.Width);
					diagram.DrawStyledText(dc, header.Title, header, turned);
					dc.Pop();
				}
				else
					diagram.DrawStyledText(dc, header.Title, header, rect);
			}
		}

		#endregion

		#region Persistence

		/// <summary>Writes the headers, cells and settings to JSON.</summary>
		internal void WriteJson(JsonObject obj, JsonPersistContext context)
		{
			SyncCells();
			JsonObject columns = new JsonObject();
			columnRoot.SubHeaders.SaveToJson(columns, context);
			obj["columns"] = columns;
			JsonObject rows = new JsonObject();
			rowRoot.SubHeaders.SaveToJson(rows, context);
			obj["rows"] = rows;
			JsonObject cellData = new JsonObject();
			cells.SaveToJson(cellData, context);
			obj["cells"] = cellData;
			obj["left"] = new JsonValue(TopLeft.X);
			obj["top"] = new JsonValue(TopLeft.Y);
			obj["minHeaderSize"] = new JsonValue(MinHeaderSize);
			obj["allowAddHeaders"] = new JsonValue(AllowAddHeaders);
		}

		/// <summary>Reads the headers, cells and settings written by WriteJson.</summary>
		internal void ReadJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj == null)
				return;
			if (obj.GetValue("columns") is JsonObject)
				columnRoot.SubHeaders.LoadFromJson((JsonObject)obj.GetValue("columns"), context);
			if (obj.GetValue("rows") is JsonObject)
				rowRoot.SubHeaders.LoadFromJson((JsonObject)obj.GetValue("rows"), context);
			if (obj.GetValue("cells") is JsonObject)
				cells.LoadFromJson((JsonObject)obj.GetValue("cells"), context);
			double left = obj.GetValue("left") != null ? (double)obj.GetValue("left") : 0;
			double top = obj.GetValue("top") != null ? (double)obj.GetValue("top") : 0;
			TopLeft = new Point(left, top);
			if (obj.GetValue("minHeaderSize") != null)
				MinHeaderSize = (double)obj.GetValue("minHeaderSize");
			if (obj.GetValue("allowAddHeaders") != null)
				AllowAddHeaders = (bool)obj.GetValue("allowAddHeaders");
			OnHeadersChanged(true);
		}

		#endregion

		/// <summary>
		/// The header the top-level headers of one side hang from: it tells the grid of changes
		/// and answers whether its headers are column or row headers.
		/// </summary>
		private class RootHeader : Header
		{
			public RootHeader(Grid grid, bool columns)
			{
				this.grid = grid;
				this.columns = columns;
			}

			public override bool IsColumnHeader
			{
				get { return columns; }
			}

			public override bool IsRowHeader
			{
				get { return !columns; }
			}

			internal override double MinSize
			{
				get { return grid.MinHeaderSize; }
			}

			internal override void NotifyAdded(Header header)
			{
				grid.OnHeadersChanged(true);
			}

			internal override void NotifyRemoved(Header header)
			{
				grid.OnHeadersChanged(true);
			}

			internal override void NotifyResized(Header header)
			{
				grid.OnHeadersChanged(false);
			}

			internal override void NotifyWidthChanged(Header header, double oldWidth)
			{
				grid.OnHeadersChanged(false);
			}

			internal override void NotifyHeightChanged(Header header, double oldHeight)
			{
				grid.OnHeadersChanged(false);
			}

			internal override void NotifyDirty(Header header)
			{
				grid.OnHeadersChanged(false);
			}

			private readonly Grid grid;
			private readonly bool columns;
		}

		private readonly Diagram diagram;
		private readonly RootHeader columnRoot;
		private readonly RootHeader rowRoot;
		private readonly CellMatrix cells;
	}
}
