using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if !MAUI
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
#endif
#if MAUI
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// The lane grid a diagram draws behind its items when EnableLanes is set: row headers down
	/// its left side, column headers along its top, and a cell (CellContent, stored in the
	/// CellGrid) for every row and column. Swimlane layouts size its rows and columns through
	/// ISwimlaneGrid. Written from its callers (Diagram: construction, the Invalidated and
	/// AppearanceChanged events, SaveLanesToJson and reference id 7 of the binary format; CellRange
	/// and GridRangeStyle, which index its cells; the swimlane layouts), after the lane grid of
	/// 139's Silverlight copy (headers, margins, cell bounds, hit testing).
	/// </summary>
	public class Grid : IPersists, IxvoTran.Diagramming.Layout.ISwimlaneGrid
	{
		private Diagram diagram;
		private readonly List<Header> columnHeaders = new List<Header>();
		private readonly List<Header> rowHeaders = new List<Header>();
		private CellGrid cells;
		private float leftMargin;
		private float topMargin;
		private float[] columnHeadersHeights = { 8 };
		private float[] rowHeadersWidths = { 8 };
		private float minHeaderSize = 40;
		private string topLeftAreaText = "";
		private bool hookHeaders;
		private bool headersOnTop = true;
		private bool allowResizeHeaders = true;
		private Style topLeftAreaStyle = new Style();

		/// <summary>
		/// Initializes a new, empty lane grid for the specified diagram.
		/// </summary>
		public Grid(Diagram diagram)
		{
			this.diagram = diagram;
			Font font = diagram != null ? diagram.Font : SystemFonts.DefaultFont;
			cells = new CellGrid(font, CenterFormat());
			cells.CellChanged += (s, e) => OnAppearanceChanged();
		}

		/// <summary>
		/// Raised when rows or columns are added, removed or resized, after which cell ranges
		/// and range styles taken earlier are stale.
		/// </summary>
		public event EventHandler Invalidated;

		/// <summary>
		/// Raised when the look of the grid changes without its layout changing.
		/// </summary>
		public event EventHandler AppearanceChanged;

		internal void OnLayoutChanged()
		{
			if (Invalidated != null)
				Invalidated(this, EventArgs.Empty);
		}

		internal void OnAppearanceChanged()
		{
			if (AppearanceChanged != null)
				AppearanceChanged(this, EventArgs.Empty);
		}

		#region Rows and columns

		/// <summary>
		/// Gets the column headers, left to right; adding to or removing from it adds or removes
		/// columns.
		/// </summary>
		public HeaderCollection ColumnHeaders
		{
			get { return new HeaderCollection(this, columnHeaders, true); }
		}

		/// <summary>
		/// Gets the row headers, top to bottom; adding to or removing from it adds or removes rows.
		/// </summary>
		public HeaderCollection RowHeaders
		{
			get { return new HeaderCollection(this, rowHeaders, false); }
		}

		/// <summary>
		/// Gets or sets the number of columns; new columns get default headers.
		/// </summary>
		public int ColumnCount
		{
			get { return columnHeaders.Count; }
			set
			{
				while (columnHeaders.Count < value)
					AddColumn(new Header());
				while (columnHeaders.Count > Math.Max(0, value))
					RemoveColumn(columnHeaders.Count - 1);
			}
		}

		/// <summary>
		/// Gets or sets the number of rows; new rows get default headers.
		/// </summary>
		public int RowCount
		{
			get { return rowHeaders.Count; }
			set
			{
				while (rowHeaders.Count < value)
					AddRow(new Header());
				while (rowHeaders.Count > Math.Max(0, value))
					RemoveRow(rowHeaders.Count - 1);
			}
		}

		/// <summary>
		/// Adds a column at the right of the grid and returns its header.
		/// </summary>
		public Header AddColumn(string title)
		{
			return AddColumn(new Header(title));
		}

		/// <summary>
		/// Adds a column with the specified header at the right of the grid.
		/// </summary>
		public Header AddColumn(Header header)
		{
			InsertColumn(columnHeaders.Count, header);
			return header;
		}

		/// <summary>
		/// Inserts a column with the specified header before the column at the index.
		/// </summary>
		public void InsertColumn(int index, Header header)
		{
			header.grid = this;
			columnHeaders.Insert(index, header);
			cells.InsertColumns(index, 1);
			OnLayoutChanged();
		}

		/// <summary>
		/// Removes the column at the index.
		/// </summary>
		public void RemoveColumn(int index)
		{
			columnHeaders[index].grid = null;
			columnHeaders.RemoveAt(index);
			cells.RemoveColumns(index, 1);
			OnLayoutChanged();
		}

		/// <summary>
		/// Adds a row at the bottom of the grid and returns its header.
		/// </summary>
		public Header AddRow(string title)
		{
			return AddRow(new Header(title));
		}

		/// <summary>
		/// Adds a row with the specified header at the bottom of the grid.
		/// </summary>
		public Header AddRow(Header header)
		{
			InsertRow(rowHeaders.Count, header);
			return header;
		}

		/// <summary>
		/// Inserts a row with the specified header before the row at the index.
		/// </summary>
		public void InsertRow(int index, Header header)
		{
			header.grid = this;
			rowHeaders.Insert(index, header);
			cells.InsertRows(index, 1);
			OnLayoutChanged();
		}

		/// <summary>
		/// Removes the row at the index.
		/// </summary>
		public void RemoveRow(int index)
		{
			rowHeaders[index].grid = null;
			rowHeaders.RemoveAt(index);
			cells.RemoveRows(index, 1);
			OnLayoutChanged();
		}

		/// <summary>
		/// Inserts a new header after the specified one, in the same list (a column after a
		/// column header, a row after a row header), and returns it. Written from its caller, the
		/// WinForms view, which splits a lane when the user drags a header edge with a modifier.
		/// </summary>
		public Header InsertAfter(Header header)
		{
			Header inserted = new Header();
			int index = columnHeaders.IndexOf(header);
			if (index >= 0)
			{
				InsertColumn(index + 1, inserted);
				return inserted;
			}
			index = rowHeaders.IndexOf(header);
			if (index >= 0)
			{
				InsertRow(index + 1, inserted);
				return inserted;
			}
			throw new ArgumentException("The header does not belong to this grid.", "header");
		}

		/// <summary>
		/// Returns whether the header is one of the column headers.
		/// </summary>
		internal bool IsColumnHeader(Header header)
		{
			return columnHeaders.Contains(header);
		}

		/// <summary>
		/// Returns the nesting level of a header. The headers of this grid are not nested, so
		/// every header is on level 0.
		/// </summary>
		public int GetHeaderLevel(Header header)
		{
			return 0;
		}

		/// <summary>
		/// Changes the height of the column headers of a level by a distance (the headers are
		/// not nested, so level 0 is the whole header row).
		/// </summary>
		public void ResizeColumnHeaderHeights(int level, float delta)
		{
			if (level > 0 && level < columnHeadersHeights.Length)
			{
				columnHeadersHeights[level] = Math.Max(0, columnHeadersHeights[level] + delta);
				OnLayoutChanged();
			}
			else
				ColumnHeadersHeight = ColumnHeadersHeight + delta;
		}

		/// <summary>
		/// Changes the width of the row headers of a level by a distance.
		/// </summary>
		public void ResizeRowHeaderWidths(int level, float delta)
		{
			if (level > 0 && level < rowHeadersWidths.Length)
			{
				rowHeadersWidths[level] = Math.Max(0, rowHeadersWidths[level] + delta);
				OnLayoutChanged();
			}
			else
				RowHeadersWidth = RowHeadersWidth + delta;
		}

		/// <summary>
		/// Raised after a header was added interactively.
		/// </summary>
		public event EventHandler<HeaderEventArgs> HeaderAdded;

		/// <summary>
		/// Raised when the user starts resizing a header.
		/// </summary>
		public event EventHandler<HeaderResizeEventArgs> HeaderStartResizing;

		/// <summary>
		/// Raised after the user resized a header.
		/// </summary>
		public event EventHandler<HeaderResizeEventArgs> HeaderResized;

		/// <summary>
		/// Raises HeaderAdded.
		/// </summary>
		public void RaiseHeaderAdded(Header header)
		{
			if (HeaderAdded != null)
				HeaderAdded(this, new HeaderEventArgs(header));
		}

		/// <summary>
		/// Raises HeaderStartResizing.
		/// </summary>
		public void RaiseHeaderStartResizing(Header header, bool horizontal, bool vertical)
		{
			if (HeaderStartResizing != null)
				HeaderStartResizing(this, new HeaderResizeEventArgs(header, horizontal, vertical));
		}

		/// <summary>
		/// Raises HeaderResized.
		/// </summary>
		public void RaiseHeaderResized(Header header, bool horizontal, bool vertical)
		{
			if (HeaderResized != null)
				HeaderResized(this, new HeaderResizeEventArgs(header, horizontal, vertical));
		}

		/// <summary>
		/// Returns the column header with the specified title, or null.
		/// </summary>
		public Header FindColumn(string title)
		{
			return columnHeaders.Find(h => h.Title == title);
		}

		/// <summary>
		/// Returns the row header with the specified title, or null.
		/// </summary>
		public Header FindRow(string title)
		{
			return rowHeaders.Find(h => h.Title == title);
		}

		/// <summary>
		/// Gets the cell in the specified column and row.
		/// </summary>
		internal CellContent this[int column, int row]
		{
			get { return (CellContent)cells[column, row]; }
		}

		/// <summary>
		/// Returns the cell in the specified column and row.
		/// </summary>
		public ICell GetCell(int column, int row)
		{
			return cells[column, row];
		}

		/// <summary>
		/// Returns a cell that stands for the block of cells between the specified columns and
		/// rows: setting its style or text sets them for all the block's cells.
		/// </summary>
		public ICell GetRange(int columnStart, int columnEnd, int rowStart, int rowEnd)
		{
			return new CellRange(this, columnStart, columnEnd, rowStart, rowEnd);
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Gets or sets the distance of the grid from the left side of the diagram.
		/// </summary>
		public float LeftMargin
		{
			get { return leftMargin; }
			set { leftMargin = value; OnLayoutChanged(); }
		}

		/// <summary>
		/// Gets or sets the distance of the grid from the top of the diagram.
		/// </summary>
		public float TopMargin
		{
			get { return topMargin; }
			set { topMargin = value; OnLayoutChanged(); }
		}

		/// <summary>
		/// Gets or sets the height of the column headers.
		/// </summary>
		public float ColumnHeadersHeight
		{
			get { return Sum(columnHeadersHeights); }
			set { columnHeadersHeights = Resize(columnHeadersHeights, value); OnLayoutChanged(); }
		}

		/// <summary>
		/// Gets or sets the heights of the levels of column headers, top to bottom; their sum is
		/// ColumnHeadersHeight (139's copy nests headers in levels; the headers of this grid are on
		/// the first level, their SubHeaders on the next ones).
		/// </summary>
		public float[] ColumnHeadersHeights
		{
			get { return columnHeadersHeights; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				columnHeadersHeights = value;
				OnLayoutChanged();
			}
		}

		/// <summary>
		/// Gets or sets the width of the row headers.
		/// </summary>
		public float RowHeadersWidth
		{
			get { return Sum(rowHeadersWidths); }
			set { rowHeadersWidths = Resize(rowHeadersWidths, value); OnLayoutChanged(); }
		}

		/// <summary>
		/// Gets or sets the widths of the levels of row headers, left to right; their sum is
		/// RowHeadersWidth.
		/// </summary>
		public float[] RowHeadersWidths
		{
			get { return rowHeadersWidths; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				rowHeadersWidths = value;
				OnLayoutChanged();
			}
		}

		private static float Sum(float[] levels)
		{
			float sum = 0;
			foreach (float level in levels)
				sum += level;
			return sum;
		}

		/// <summary>
		/// Returns the level sizes with their sum changed to <paramref name="total"/>: the last
		/// level takes the difference.
		/// </summary>
		private static float[] Resize(float[] levels, float total)
		{
			total = Math.Max(0, total);
			if (levels.Length <= 1)
				return new float[] { total };
			float[] result = (float[])levels.Clone();
			float others = Sum(result) - result[result.Length - 1];
			result[result.Length - 1] = Math.Max(0, total - others);
			return result;
		}

		/// <summary>
		/// Gets or sets the smallest width of the column headers; setting it widens the narrower
		/// ones (139's copy). Values of 0 or less are ignored.
		/// </summary>
		public float MinHeaderSize
		{
			get { return minHeaderSize; }
			set
			{
				if (value <= 0 || value == minHeaderSize)
					return;
				minHeaderSize = value;
				foreach (Header header in columnHeaders)
					if (header.Size < minHeaderSize)
						header.Size = minHeaderSize;
			}
		}

		/// <summary>
		/// Gets or sets the text drawn in the corner where the row and column headers meet.
		/// </summary>
		public string TopLeftAreaText
		{
			get { return topLeftAreaText; }
			set { topLeftAreaText = value ?? ""; OnAppearanceChanged(); }
		}

		/// <summary>
		/// Gets or sets whether the headers stay in view when the web views' client scrolls the
		/// diagram.
		/// </summary>
		public bool HookHeaders
		{
			get { return hookHeaders; }
			set { hookHeaders = value; }
		}

		/// <summary>
		/// Gets or sets whether the web views' client draws the headers over the diagram's items.
		/// </summary>
		public bool HeadersOnTop
		{
			get { return headersOnTop; }
			set { headersOnTop = value; }
		}

		/// <summary>
		/// Gets or sets whether the user may resize the headers.
		/// </summary>
		public bool AllowResizeHeaders
		{
			get { return allowResizeHeaders; }
			set { allowResizeHeaders = value; }
		}

		/// <summary>
		/// Gets or sets the style of the corner where the row and column headers meet.
		/// </summary>
		public Style TopLeftAreaStyle
		{
			get { return topLeftAreaStyle; }
			set { topLeftAreaStyle = value ?? new Style(); OnAppearanceChanged(); }
		}

		private float ColumnLeft(int column)
		{
			float x = leftMargin + RowHeadersWidth;
			for (int i = 0; i < column; i++)
				x += columnHeaders[i].Size;
			return x;
		}

		private float RowTop(int row)
		{
			float y = topMargin + ColumnHeadersHeight;
			for (int i = 0; i < row; i++)
				y += rowHeaders[i].Size;
			return y;
		}

		/// <summary>
		/// Returns the rectangle of a cell in diagram coordinates.
		/// </summary>
		public RectangleF GetCellBounds(int column, int row)
		{
			return new RectangleF(ColumnLeft(column), RowTop(row), columnHeaders[column].Size, rowHeaders[row].Size);
		}

		/// <summary>
		/// Returns the rectangle of a column's or row's header in diagram coordinates.
		/// </summary>
		public RectangleF GetHeaderBounds(Header header)
		{
			int column = columnHeaders.IndexOf(header);
			if (column >= 0)
				return new RectangleF(ColumnLeft(column), topMargin, header.Size, ColumnHeadersHeight);
			int row = rowHeaders.IndexOf(header);
			if (row >= 0)
				return new RectangleF(leftMargin, RowTop(row), RowHeadersWidth, header.Size);
			return RectangleF.Empty;
		}

		/// <summary>
		/// Returns the rectangle the whole grid covers, headers included.
		/// </summary>
		public RectangleF GetBounds()
		{
			return RectangleF.FromLTRB(leftMargin, topMargin,
				ColumnLeft(columnHeaders.Count), RowTop(rowHeaders.Count));
		}

		/// <summary>
		/// Returns the cell at a point in diagram coordinates and sets its column and row, or
		/// returns null.
		/// </summary>
		public ICell GetCellFromPoint(PointF point, ref int column, ref int row)
		{
			for (int c = 0; c < columnHeaders.Count; c++)
				for (int r = 0; r < rowHeaders.Count; r++)
					if (GetCellBounds(c, r).Contains(point))
					{
						column = c;
						row = r;
						return cells[c, r];
					}
			return null;
		}

		/// <summary>
		/// Returns the header at a point in diagram coordinates, or null.
		/// </summary>
		public Header GetHeaderFromPoint(PointF point)
		{
			foreach (Header header in columnHeaders)
				if (GetHeaderBounds(header).Contains(point))
					return header;
			foreach (Header header in rowHeaders)
				if (GetHeaderBounds(header).Contains(point))
					return header;
			return null;
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws the grid: cells, then headers over them.
		/// </summary>
		public void Draw(IGraphics graphics, RectangleF clip)
		{
			if (columnHeaders.Count == 0 && rowHeaders.Count == 0)
				return;
			Font font = diagram != null ? diagram.Font : SystemFonts.DefaultFont;

			for (int c = 0; c < columnHeaders.Count; c++)
			{
				for (int r = 0; r < rowHeaders.Count; r++)
				{
					RectangleF rect = GetCellBounds(c, r);
					if (!rect.IntersectsWith(clip))
						continue;
					CellContent cell = this[c, r];
					cell.Style.Draw(graphics, rect);
					if (!string.IsNullOrEmpty(cell.Text))
						using (GdiSolidBrush brush = new GdiSolidBrush(cell.TextColor))
							graphics.DrawString(cell.Text, cell.TextFont ?? font, brush, rect,
								cell.TextFormat ?? CenterFormat());
				}
			}

			RectangleF topLeft = new RectangleF(leftMargin, topMargin, RowHeadersWidth, ColumnHeadersHeight);
			if (topLeft.Width > 0 && topLeft.Height > 0)
			{
				topLeftAreaStyle.Draw(graphics, topLeft);
				if (topLeftAreaText.Length > 0)
					using (GdiSolidBrush brush = new GdiSolidBrush(Color.Black))
						graphics.DrawString(topLeftAreaText, font, brush, topLeft, CenterFormat());
			}
			using (GdiSolidBrush textBrush = new GdiSolidBrush(Color.Black))
			{
				foreach (Header header in columnHeaders)
					DrawHeader(graphics, header, font, textBrush, false);
				foreach (Header header in rowHeaders)
					DrawHeader(graphics, header, font, textBrush, header.RotateTitle);
			}
		}

		private void DrawHeader(IGraphics graphics, Header header, Font font, Brush textBrush, bool rotate)
		{
			RectangleF rect = GetHeaderBounds(header);
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			header.Style.Draw(graphics, rect);
			if (header.Title.Length == 0)
				return;
			if (!rotate)
			{
				using (GdiSolidBrush titleBrush = TitleBrush(header))
					graphics.DrawString(header.Title, font, titleBrush ?? textBrush, rect, CenterFormat());
				return;
			}
			var state = graphics.Save();
			PointF center = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
			graphics.TranslateTransform(center.X, center.Y);
			graphics.RotateTransform(-90);
			using (GdiSolidBrush titleBrush = TitleBrush(header))
				graphics.DrawString(header.Title, font, titleBrush ?? textBrush,
					new RectangleF(-rect.Height / 2, -rect.Width / 2, rect.Height, rect.Width), CenterFormat());
			graphics.Restore(state);
		}

		private static SolidBrush TitleBrush(Header header)
		{
			return header.TitleColor.IsEmpty ? null : new SolidBrush(header.TitleColor);
		}

		private static StringFormat CenterFormat()
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			return format;
		}

		#endregion

		#region ISwimlaneGrid

		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetRowCount(int value)
		{
			RowCount = value;
		}

		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetColumnCount(int value)
		{
			ColumnCount = value;
		}

		int IxvoTran.Diagramming.Layout.ISwimlaneGrid.GetRowCount()
		{
			return RowCount;
		}

		int IxvoTran.Diagramming.Layout.ISwimlaneGrid.GetColumnCount()
		{
			return ColumnCount;
		}

#if MAUI
		// 047's ISwimlaneGrid (the MAUI flavour's) takes double lengths; the lanes keep float ones.
		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetRowHeight(int index, double value) { rowHeaders[index].Size = (float)value; }
		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetColumnWidth(int index, double value) { columnHeaders[index].Size = (float)value; }
		double IxvoTran.Diagramming.Layout.ISwimlaneGrid.GetRowHeight(int index) { return rowHeaders[index].Size; }
		double IxvoTran.Diagramming.Layout.ISwimlaneGrid.GetColumnWidth(int index) { return columnHeaders[index].Size; }
		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetLeftMargin(double value) { LeftMargin = (float)value; }
		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetTopMargin(double value) { TopMargin = (float)value; }
#else
		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetRowHeight(int index, float value)
		{
			rowHeaders[index].Size = value;
		}

		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetColumnWidth(int index, float value)
		{
			columnHeaders[index].Size = value;
		}

		float IxvoTran.Diagramming.Layout.ISwimlaneGrid.GetRowHeight(int index)
		{
			return rowHeaders[index].Size;
		}

		float IxvoTran.Diagramming.Layout.ISwimlaneGrid.GetColumnWidth(int index)
		{
			return columnHeaders[index].Size;
		}

		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetLeftMargin(float value)
		{
			LeftMargin = value;
		}

		void IxvoTran.Diagramming.Layout.ISwimlaneGrid.SetTopMargin(float value)
		{
			TopMargin = value;
		}
#endif

		#endregion

		#region Persistence

		/// <summary>
		/// Writes the grid into a JSON object.
		/// </summary>
		internal void SaveLanesToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("leftMargin", leftMargin);
			obj.Add("topMargin", topMargin);
			obj.Add("columnHeadersHeight", ColumnHeadersHeight);
			obj.Add("rowHeadersWidth", RowHeadersWidth);
			System.Collections.ArrayList columns = new System.Collections.ArrayList();
			foreach (Header header in columnHeaders)
				columns.Add(header.SaveToJson(context));
			obj.Add("columns", new JsonValue(columns));
			System.Collections.ArrayList rows = new System.Collections.ArrayList();
			foreach (Header header in rowHeaders)
				rows.Add(header.SaveToJson(context));
			obj.Add("rows", new JsonValue(rows));
			JsonObject cellsObj = new JsonObject();
			cells.SaveToJson(cellsObj, context);
			obj.Add("cells", cellsObj);
		}

		/// <summary>
		/// Reads what SaveLanesToJson wrote.
		/// </summary>
		internal void LoadLanesFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj == null)
				return;
			if (obj.GetValue("leftMargin") != null)
				leftMargin = (float)(double)obj["leftMargin"];
			if (obj.GetValue("topMargin") != null)
				topMargin = (float)(double)obj["topMargin"];
			if (obj.GetValue("columnHeadersHeight") != null)
				ColumnHeadersHeight = (float)(double)obj["columnHeadersHeight"];
			if (obj.GetValue("rowHeadersWidth") != null)
				RowHeadersWidth = (float)(double)obj["rowHeadersWidth"];
			ColumnCount = 0;
			RowCount = 0;
			if (obj.GetValue("columns") != null)
				foreach (object value in obj["columns"].ToArrayList())
				{
					Header header = new Header();
					header.LoadFromJson(value as JsonObject, context);
					AddColumn(header);
				}
			if (obj.GetValue("rows") != null)
				foreach (object value in obj["rows"].ToArrayList())
				{
					Header header = new Header();
					header.LoadFromJson(value as JsonObject, context);
					AddRow(header);
				}
			if (obj.GetValue("cells") != null)
				cells.LoadFromJson(obj["cells"] as JsonObject, context);
			OnLayoutChanged();
		}

		int IPersists.GetClassId()
		{
			return 51;
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(leftMargin);
			writer.Write(topMargin);
			writer.Write(ColumnHeadersHeight);
			writer.Write(RowHeadersWidth);
			writer.Write(columnHeaders.Count);
			writer.Write(rowHeaders.Count);
			int id = 10;
			foreach (Header header in columnHeaders)
				context.SaveReference(this, header, id++);
			foreach (Header header in rowHeaders)
				context.SaveReference(this, header, id++);
			context.SaveReference(this, cells, 1);
			context.SaveReference(this, topLeftAreaStyle, 2);
		}

		private int loadedColumns;

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			leftMargin = reader.ReadSingle();
			topMargin = reader.ReadSingle();
			ColumnHeadersHeight = reader.ReadSingle();
			RowHeadersWidth = reader.ReadSingle();
			loadedColumns = reader.ReadInt32();
			int rows = reader.ReadInt32();
			columnHeaders.Clear();
			rowHeaders.Clear();
			for (int i = 0; i < loadedColumns; i++)
				columnHeaders.Add(null);
			for (int i = 0; i < rows; i++)
				rowHeaders.Add(null);
			for (int i = 0; i < loadedColumns + rows; i++)
				context.LoadReference(this);
			context.LoadReference(this);
			context.LoadReference(this);
		}

		void IPersists.SetReference(int refId, object target, PersistContext context)
		{
			if (refId == 1)
			{
				CellGrid loaded = target as CellGrid;
				if (loaded != null)
				{
					cells = loaded;
					cells.CellChanged += (s, e) => OnAppearanceChanged();
				}
			}
			else if (refId == 2)
			{
				Style style = target as Style;
				if (style != null)
					topLeftAreaStyle = style;
			}
			else if (refId >= 10)
			{
				Header header = target as Header;
				if (header == null)
					return;
				header.grid = this;
				int index = refId - 10;
				if (index < loadedColumns)
					columnHeaders[index] = header;
				else
					rowHeaders[index - loadedColumns] = header;
			}
		}

		#endregion
	}
}
