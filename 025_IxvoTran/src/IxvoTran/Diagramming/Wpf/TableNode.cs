using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A node drawn as a table: a caption above a grid of cells in rows and columns, which can be
	/// scrolled row by row; links can connect to its rows. Cells are controls, so an application
	/// can give them templates (drawn by TableOverlay). Written from its callers (the diagram,
	/// TableOverlay, the resizers, the scroller, the table commands, the persistence, the fluent
	/// extensions).
	/// </summary>
	public class TableNode : DiagramNode
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the TableNode class.
		/// </summary>
		public TableNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TableNode class with the defaults of a diagram.
		/// </summary>
		public TableNode(Diagram parent)
			: base(parent)
		{
			int columnCount = 2, rowCount = 4;
			if (parent != null)
			{
				columnCount = parent.TableColumnCount;
				rowCount = parent.TableRowCount;
				columnWidth = parent.TableColumnWidth;
				rowHeight = parent.TableRowHeight;
				captionHeight = parent.TableCaptionHeight;
				caption = parent.TableCaption;
				shape = parent.TableShape;
				cellFrameStyle = parent.CellFrameStyle;
				connectionStyle = parent.TableConnectionStyle;
				customDraw = parent.TableCustomDraw;
				scrollable = parent.TablesScrollable;
				Brush = parent.TableBrush;
			}
			RedimTable(columnCount, rowCount);
			UpdateManipulators();
		}

		/// <summary>
		/// Initializes a new instance of the TableNode class with the properties and cells of
		/// another table.
		/// </summary>
		public TableNode(TableNode prototype)
			: base(prototype)
		{
			caption = prototype.caption;
			captionBrush = prototype.captionBrush;
			captionBackBrush = prototype.captionBackBrush;
			captionFormat = prototype.captionFormat;
			captionHeight = prototype.captionHeight;
			columnWidth = prototype.columnWidth;
			rowHeight = prototype.rowHeight;
			shape = prototype.shape;
			cellFrameStyle = prototype.cellFrameStyle;
			connectionStyle = prototype.connectionStyle;
			customDraw = prototype.customDraw;
			cellCustomDraw = prototype.cellCustomDraw;
			scrollable = prototype.scrollable;
			allowResizeColumns = prototype.allowResizeColumns;
			allowResizeRows = prototype.allowResizeRows;
			offsetHeaderRows = prototype.offsetHeaderRows;
			enableStyledText = prototype.enableStyledText;
			image = prototype.image;
			imageAlign = prototype.imageAlign;
			rowAnchorPattern = prototype.rowAnchorPattern;
			RedimTable(prototype.ColumnCount, prototype.RowCount);
			for (int c = 0; c < prototype.ColumnCount; c++)
			{
				columns[c].Width = prototype.columns[c].Width;
				columns[c].ColumnStyle = prototype.columns[c].ColumnStyle;
			}
			for (int r = 0; r < prototype.RowCount; r++)
			{
				rows[r].Height = prototype.rows[r].Height;
				rows[r].Header = prototype.rows[r].Header;
				rows[r].Expanded = prototype.rows[r].Expanded;
				for (int c = 0; c < prototype.ColumnCount; c++)
					this[c, r].CopyFrom(prototype[c, r]);
			}
			UpdateManipulators();
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new TableNode(this);
		}

		#endregion

		#region Cells, rows and columns

		/// <summary>
		/// A cell of a table: its text and look. Cells are controls so that a template can draw
		/// them.
		/// </summary>
		public class Cell : Control
		{
			/// <summary>Creates a cell of a table.</summary>
			public Cell(TableNode table)
			{
				this.table = table;
				Focusable = false;
			}

			internal void CopyFrom(Cell other)
			{
				text = other.text;
				cellBrush = other.cellBrush;
				textBrush = other.textBrush;
				image = other.image;
				imageAlign = other.imageAlign;
				columnSpan = other.columnSpan;
				rowSpan = other.rowSpan;
				Tag = other.Tag;
				toolTipText = other.toolTipText;
			}

			/// <summary>Gets the table of the cell.</summary>
			public TableNode Table
			{
				get { return table; }
			}

			/// <summary>Gets the column index of the cell.</summary>
			public int Column
			{
				get
				{
					int column, row;
					if (table == null)
						return -1;
					table.IndexOfCell(this, out column, out row);
					return column;
				}
			}

			/// <summary>Gets the row index of the cell.</summary>
			public int Row
			{
				get
				{
					int column, row;
					if (table == null)
						return -1;
					table.IndexOfCell(this, out column, out row);
					return row;
				}
			}

			/// <summary>Gets or sets the text of the cell.</summary>
			public string Text
			{
				get { return text; }
				set { text = value; Invalidate(); }
			}

			/// <summary>Gets the text without its formatting tags when the table's EnableStyledText is set.</summary>
			public string PlainText
			{
				get { return table != null && table.EnableStyledText ? IxvoTran.Utilities.GetPlainText(text, table) : text; }
			}

			/// <summary>Gets the horizontal alignment of the cell's text: the table's, which draws it.</summary>
			public TextAlignment TextAlignment
			{
				get { return table.TextAlignment; }
			}

			/// <summary>Gets the vertical alignment of the cell's text: the table's, which draws it.</summary>
			public AlignmentY TextVerticalAlignment
			{
				get { return table.TextVerticalAlignment; }
			}

			/// <summary>Gets or sets the brush the cell is filled with; null for none.</summary>
			public Brush Brush
			{
				get { return cellBrush; }
				set { cellBrush = value; Invalidate(); }
			}

			/// <summary>Gets or sets the brush of the cell's text; null uses the table's.</summary>
			public Brush TextBrush
			{
				get { return textBrush; }
				set { textBrush = value; Invalidate(); }
			}

			/// <summary>Gets or sets the image of the cell.</summary>
			public ImageSource Image
			{
				get { return image; }
				set { image = value; Invalidate(); }
			}

			/// <summary>Gets or sets how the image is placed in the cell.</summary>
			public ImageAlign ImageAlign
			{
				get { return imageAlign; }
				set { imageAlign = value; Invalidate(); }
			}

			/// <summary>Gets or sets how many columns the cell spans.</summary>
			public int ColumnSpan
			{
				get { return columnSpan; }
				set { columnSpan = Math.Max(1, value); Invalidate(); }
			}

			/// <summary>Gets or sets how many rows the cell spans.</summary>
			public int RowSpan
			{
				get { return rowSpan; }
				set { rowSpan = Math.Max(1, value); Invalidate(); }
			}

			/// <summary>Gets or sets the tooltip text of the cell.</summary>
			public string ToolTipText
			{
				get { return toolTipText; }
				set { toolTipText = value; }
			}

			private void Invalidate()
			{
				if (table != null)
					table.Repaint(false);
			}

			private readonly TableNode table;
			private string text = "";
			private Brush cellBrush;
			private Brush textBrush;
			private ImageSource image;
			private ImageAlign imageAlign = ImageAlign.Center;
			private int columnSpan = 1;
			private int rowSpan = 1;
			private string toolTipText;
		}

		/// <summary>A row of a table.</summary>
		public class Row
		{
			internal Row(TableNode table, double height)
			{
				this.table = table;
				this.height = height;
			}

			/// <summary>Gets or sets the height of the row.</summary>
			public double Height
			{
				get { return height; }
				set { SetHeight(value); }
			}

			/// <summary>Sets the height of the row, keeping the table's bounds fitted to its rows.</summary>
			internal void SetHeight(double value)
			{
				height = Math.Max(0, value);
				if (table != null)
					table.OnRowsChanged();
			}

			/// <summary>Gets or sets whether the row is a header of the rows after it.</summary>
			public bool Header
			{
				get { return header; }
				set { header = value; if (table != null) table.UpdateManipulators(); }
			}

			/// <summary>Gets or sets whether the rows after a header row are shown.</summary>
			public bool Expanded
			{
				get { return expanded; }
				set { expanded = value; if (table != null) table.OnRowsChanged(); }
			}

			/// <summary>Gets or sets the anchor pattern of the row; null uses the table's row pattern.</summary>
			public AnchorPattern AnchorPattern { get; set; }

			private readonly TableNode table;
			private double height;
			private bool header;
			private bool expanded = true;
		}

		/// <summary>A column of a table.</summary>
		public class Column
		{
			internal Column(TableNode table, double width)
			{
				this.table = table;
				this.width = width;
			}

			/// <summary>Gets or sets the width of the column.</summary>
			public double Width
			{
				get { return width; }
				set
				{
					width = Math.Max(0, value);
					if (table != null)
						table.OnColumnsChanged();
				}
			}

			/// <summary>Gets or sets whether the column has a fixed width or takes the space left.</summary>
			public ColumnStyle ColumnStyle
			{
				get { return columnStyle; }
				set { columnStyle = value; if (table != null) table.OnColumnsChanged(); }
			}

			private readonly TableNode table;
			private double width;
			private ColumnStyle columnStyle = ColumnStyle.FixedWidth;
		}

		/// <summary>The cells of a table, row by row.</summary>
		public class CellCollection : List<Cell>
		{
		}

		/// <summary>The rows of a table.</summary>
		public class RowCollection : List<Row>
		{
		}

		/// <summary>The columns of a table.</summary>
		public class ColumnCollection : List<Column>
		{
		}

		/// <summary>Gets the cells of the table, row by row.</summary>
		public CellCollection Cells
		{
			get { return cells; }
		}

		/// <summary>Gets the rows of the table.</summary>
		public RowCollection Rows
		{
			get { return rows; }
		}

		/// <summary>Gets the columns of the table.</summary>
		public ColumnCollection Columns
		{
			get { return columns; }
		}

		/// <summary>Gets or sets the number of columns.</summary>
		public int ColumnCount
		{
			get { return columns.Count; }
			set { RedimTable(value, RowCount); }
		}

		/// <summary>Gets or sets the number of rows.</summary>
		public int RowCount
		{
			get { return rows.Count; }
			set { RedimTable(ColumnCount, value); }
		}

		/// <summary>Gets the cell at a column and row.</summary>
		public Cell this[int column, int row]
		{
			get { return GetCell(column, row); }
		}

		/// <summary>Returns the cell at a column and row, or null outside the table.</summary>
		public Cell GetCell(int column, int row)
		{
			if (column < 0 || row < 0 || column >= columns.Count || row >= rows.Count)
				return null;
			return cells[row * columns.Count + column];
		}

		/// <summary>Finds the column and row of a cell; -1 and -1 when it is not in the table.</summary>
		internal void IndexOfCell(Cell cell, out int column, out int row)
		{
			int index = cells.IndexOf(cell);
			if (index < 0 || columns.Count == 0)
			{
				column = row = -1;
				return;
			}
			column = index % columns.Count;
			row = index / columns.Count;
		}

		/// <summary>
		/// Changes the number of columns and rows, keeping the cells that stay.
		/// </summary>
		public void RedimTable(int columnCount, int rowCount)
		{
			columnCount = Math.Max(0, columnCount);
			rowCount = Math.Max(0, rowCount);
			CellCollection newCells = new CellCollection();
			for (int r = 0; r < rowCount; r++)
				for (int c = 0; c < columnCount; c++)
				{
					Cell old = c < columns.Count && r < rows.Count ? cells[r * columns.Count + c] : null;
					newCells.Add(old ?? new Cell(this));
				}
			while (columns.Count > columnCount)
				columns.RemoveAt(columns.Count - 1);
			while (columns.Count < columnCount)
				columns.Add(new Column(this, columnWidth));
			while (rows.Count > rowCount)
				rows.RemoveAt(rows.Count - 1);
			while (rows.Count < rowCount)
				rows.Add(new Row(this, rowHeight));
			cells = newCells;
			if (currentScrollRow >= rowCount)
				currentScrollRow = Math.Max(0, rowCount - 1);
			ResizeToFitCells();
			UpdateManipulators();
			Repaint(false);
		}

		/// <summary>Adds a row at the end; returns its index.</summary>
		public int AddRow()
		{
			RedimTable(ColumnCount, RowCount + 1);
			return RowCount - 1;
		}

		/// <summary>Adds a column at the end; returns its index.</summary>
		public int AddColumn()
		{
			RedimTable(ColumnCount + 1, RowCount);
			return ColumnCount - 1;
		}

		/// <summary>Removes a row.</summary>
		public void DeleteRow(int row)
		{
			if (row < 0 || row >= rows.Count)
				return;
			cells.RemoveRange(row * columns.Count, columns.Count);
			rows.RemoveAt(row);
			if (currentScrollRow >= rows.Count)
				currentScrollRow = Math.Max(0, rows.Count - 1);
			OnRowsChanged();
			UpdateManipulators();
		}

		/// <summary>Inserts a row before the one at the index.</summary>
		public void InsertRow(int row)
		{
			row = Math.Max(0, Math.Min(row, rows.Count));
			List<Cell> inserted = new List<Cell>();
			for (int c = 0; c < columns.Count; c++)
				inserted.Add(new Cell(this));
			cells.InsertRange(row * columns.Count, inserted);
			rows.Insert(row, new Row(this, rowHeight));
			OnRowsChanged();
			UpdateManipulators();
		}

		/// <summary>Removes a column.</summary>
		public void DeleteColumn(int column)
		{
			if (column < 0 || column >= columns.Count)
				return;
			for (int r = rows.Count - 1; r >= 0; r--)
				cells.RemoveAt(r * columns.Count + column);
			columns.RemoveAt(column);
			OnColumnsChanged();
			UpdateManipulators();
		}

		/// <summary>Inserts a column before the one at the index.</summary>
		public void InsertColumn(int column)
		{
			column = Math.Max(0, Math.Min(column, columns.Count));
			int oldCount = columns.Count;
			for (int r = rows.Count - 1; r >= 0; r--)
				cells.Insert(r * oldCount + column, new Cell(this));
			columns.Insert(column, new Column(this, columnWidth));
			OnColumnsChanged();
			UpdateManipulators();
		}

		/// <summary>Called after the height or visibility of a row changed.</summary>
		internal void OnRowsChanged()
		{
			if (!scrollable)
				ResizeToFitCells();
			UpdateLinks();
			Repaint(false);
			RaiseScrollChanged();
		}

		/// <summary>Called after the width of a column changed.</summary>
		internal void OnColumnsChanged()
		{
			ResizeToFitCells();
			UpdateLinks();
			Repaint(false);
		}

		/// <summary>
		/// Sets the table's size to the total width of its columns and the height of its caption
		/// and rows.
		/// </summary>
		public void ResizeToFitCells()
		{
			if (columns.Count == 0 && rows.Count == 0)
				return;
			double width = 0;
			foreach (Column column in columns)
				width += column.ColumnStyle == ColumnStyle.AutoWidth ? Math.Max(column.Width, columnWidth) : column.Width;
			double height = captionHeight;
			for (int r = 0; r < rows.Count; r++)
				if (IsRowVisible(r))
					height += rows[r].Height;
			Rect b = Bounds;
			if (scrollable)
				height = Math.Max(b.Height, captionHeight);
			SetBounds(new Rect(b.X, b.Y, Math.Max(width, 1), Math.Max(height, 1)), true, true);
		}

		/// <summary>Returns whether a row is shown: not under a collapsed header row.</summary>
		internal bool IsRowVisible(int row)
		{
			for (int r = row - 1; r >= 0; r--)
				if (rows[r].Header)
					return rows[r].Expanded;
			return true;
		}

		/// <summary>
		/// Returns the width the columns get: fixed ones their width, the auto-width ones share
		/// what is left of the table's width.
		/// </summary>
		private double[] GetColumnWidths(double tableWidth)
		{
			double[] widths = new double[columns.Count];
			double fixedTotal = 0;
			int autoCount = 0;
			for (int c = 0; c < columns.Count; c++)
			{
				if (columns[c].ColumnStyle == ColumnStyle.AutoWidth)
					autoCount++;
				else
					fixedTotal += columns[c].Width;
			}
			double autoWidth = autoCount > 0 ? Math.Max(0, tableWidth - fixedTotal) / autoCount : 0;
			for (int c = 0; c < columns.Count; c++)
				widths[c] = columns[c].ColumnStyle == ColumnStyle.AutoWidth ? autoWidth : columns[c].Width;
			return widths;
		}

		/// <summary>
		/// Fills the list of the cells shown in the local bounds, with their rectangles.
		/// </summary>
		internal void CollectCells(Rect localBounds, List<Cell> visibleCells, Dictionary<Cell, Rect> positions)
		{
			visibleCells.Clear();
			positions.Clear();
			double[] widths = GetColumnWidths(localBounds.Width);
			double y = localBounds.Top + captionHeight;
			for (int r = currentScrollRow; r < rows.Count; r++)
			{
				if (!IsRowVisible(r))
					continue;
				if (y >= localBounds.Bottom)
					break;
				double h = Math.Min(rows[r].Height, localBounds.Bottom - y);
				double x = localBounds.Left;
				for (int c = 0; c < columns.Count; c++)
				{
					Cell cell = GetCell(c, r);
					Rect rect = new Rect(x, y, Math.Max(0, Math.Min(widths[c], localBounds.Right - x)), Math.Max(0, h));
					visibleCells.Add(cell);
					positions[cell] = rect;
					x += widths[c];
				}
				y += rows[r].Height;
			}
		}

		/// <summary>
		/// Returns the cell shown at a point of the diagram, with its column, row and local
		/// rectangle; null, -1 and an empty rectangle outside the cells.
		/// </summary>
		internal Cell CellFromPoint(Point point, out int column, out int row, out Rect rect)
		{
			List<Cell> visibleCells = new List<Cell>();
			Dictionary<Cell, Rect> positions = new Dictionary<Cell, Rect>();
			CollectCells(GetLocalBounds(), visibleCells, positions);
			Point local = TransformDiagramToItem(point);
			foreach (Cell cell in visibleCells)
			{
				if (positions[cell].Contains(local))
				{
					IndexOfCell(cell, out column, out row);
					rect = positions[cell];
					return cell;
				}
			}
			column = row = -1;
			rect = Rect.Empty;
			return null;
		}

		/// <summary>
		/// Returns the row at a point in local coordinates, or -1.
		/// </summary>
		internal int RowFromPoint(Point local)
		{
			double y = captionHeight;
			if (local.Y < y)
				return -1;
			for (int r = currentScrollRow; r < rows.Count; r++)
			{
				if (!IsRowVisible(r))
					continue;
				if (local.Y < y + rows[r].Height)
					return r;
				y += rows[r].Height;
			}
			return -1;
		}

		/// <summary>
		/// Returns the rectangle of a row in local coordinates; empty when it is scrolled out or
		/// hidden.
		/// </summary>
		internal Rect GetRowRect(int row)
		{
			Rect local = GetLocalBounds();
			double y = captionHeight;
			for (int r = currentScrollRow; r < rows.Count; r++)
			{
				if (!IsRowVisible(r))
					continue;
				if (r == row)
				{
					if (y >= local.Height)
						return Rect.Empty;
					return new Rect(0, y, local.Width, Math.Min(rows[r].Height, local.Height - y));
				}
				y += rows[r].Height;
			}
			return Rect.Empty;
		}

		/// <summary>Raised when a cell gets a template.</summary>
		internal event EventHandler<CellEventArgs> CellTemplateChanged;

		/// <summary>Tells the overlay that a cell's template changed.</summary>
		internal void RaiseCellTemplateChanged(Cell cell)
		{
			EventHandler<CellEventArgs> handler = CellTemplateChanged;
			if (handler != null)
				handler(this, new CellEventArgs(cell, new Point(), cell.Column, cell.Row));
		}

		/// <summary>Whether the default template of cells was looked up.</summary>
		internal static bool DefaultCellTemplateProbed;

		/// <summary>Whether the cells have a default template.</summary>
		internal static bool UsingDefaultCellTemplate;

		/// <summary>Whether any cell has had a template.</summary>
		internal static bool UsingCellTemplates;

		#endregion

		#region Scrolling

		/// <summary>Gets or sets whether the rows can be scrolled.</summary>
		public bool Scrollable
		{
			get { return scrollable; }
			set
			{
				scrollable = value;
				if (!value)
					currentScrollRow = 0;
				UpdateManipulators();
				ResizeToFitCells();
				RaiseScrollChanged();
			}
		}

		/// <summary>Gets or sets the first row shown.</summary>
		public int CurrentScrollRow
		{
			get { return currentScrollRow; }
			set
			{
				int row = Math.Max(0, Math.Min(value, Math.Max(0, rows.Count - 1)));
				if (row == currentScrollRow)
					return;
				currentScrollRow = row;
				UpdateLinks();
				Repaint(false);
				RaiseScrollChanged();
			}
		}

		/// <summary>Returns whether rows above the first shown one can be scrolled in.</summary>
		internal bool CanScrollUp()
		{
			return scrollable && currentScrollRow > 0;
		}

		/// <summary>Returns whether rows below the last shown one can be scrolled in.</summary>
		internal bool CanScrollDown()
		{
			if (!scrollable)
				return false;
			double y = captionHeight;
			for (int r = currentScrollRow; r < rows.Count; r++)
				if (IsRowVisible(r))
					y += rows[r].Height;
			return y > Bounds.Height && currentScrollRow < rows.Count - 1;
		}

		/// <summary>Scrolls one row up.</summary>
		internal void ScrollUp()
		{
			if (CanScrollUp())
				CurrentScrollRow = currentScrollRow - 1;
		}

		/// <summary>Scrolls one row down.</summary>
		internal void ScrollDown()
		{
			if (CanScrollDown())
				CurrentScrollRow = currentScrollRow + 1;
		}

		/// <summary>Raised when the table scrolls or its rows change.</summary>
		internal event EventHandler ScrollChanged;

		private void RaiseScrollChanged()
		{
			EventHandler handler = ScrollChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the caption text.</summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value; Repaint(false); }
		}

		/// <summary>Gets or sets the brush of the caption text.</summary>
		public Brush CaptionBrush
		{
			get { return captionBrush; }
			set { captionBrush = value; Repaint(false); }
		}

		/// <summary>Gets or sets the brush of the caption bar.</summary>
		public Brush CaptionBackBrush
		{
			get { return captionBackBrush; }
			set { captionBackBrush = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the caption text is aligned.</summary>
		public StringFormat CaptionFormat
		{
			get { return captionFormat; }
			set { captionFormat = value; Repaint(false); }
		}

		/// <summary>Gets or sets the height of the caption.</summary>
		public double CaptionHeight
		{
			get { return captionHeight; }
			set { captionHeight = Math.Max(0, value); OnRowsChanged(); }
		}

		/// <summary>Gets or sets the width new columns get.</summary>
		public double ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; }
		}

		/// <summary>Gets or sets the height new rows get.</summary>
		public double RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value; }
		}

		/// <summary>Gets or sets the outline of the table.</summary>
		public SimpleShape Shape
		{
			get { return shape; }
			set { shape = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the cell frames are drawn.</summary>
		public CellFrameStyle CellFrameStyle
		{
			get { return cellFrameStyle; }
			set { cellFrameStyle = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether links connect to the table, its rows or both.</summary>
		public TableConnectionStyle ConnectionStyle
		{
			get { return connectionStyle; }
			set { connectionStyle = value; }
		}

		/// <summary>Gets or sets how the table is custom drawn through the DrawNode event.</summary>
		public CustomDraw CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the cells are custom drawn through the DrawCell event.</summary>
		public CustomDraw CellCustomDraw
		{
			get { return cellCustomDraw; }
			set { cellCustomDraw = value; Repaint(false); }
		}

		/// <summary>Gets or sets the anchor pattern of the rows.</summary>
		public AnchorPattern RowAnchorPattern
		{
			get { return rowAnchorPattern; }
			set { rowAnchorPattern = value; Repaint(false); }
		}

		/// <summary>Gets or sets the image of the table.</summary>
		public ImageSource Image
		{
			get { return image; }
			set { image = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the image is placed.</summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlign; }
			set { imageAlign = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the texts are read as styled text.</summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(false); }
		}

		/// <summary>Gets the caption without its formatting tags when EnableStyledText is set.</summary>
		public string CaptionPlainText
		{
			get { return enableStyledText ? IxvoTran.Utilities.GetPlainText(Caption, this) : Caption; }
		}

		/// <summary>Gets or sets whether the columns can be resized by dragging.</summary>
		public bool AllowResizeColumns
		{
			get { return allowResizeColumns; }
			set { allowResizeColumns = value; UpdateManipulators(); }
		}

		/// <summary>Gets or sets whether the rows can be resized by dragging.</summary>
		public bool AllowResizeRows
		{
			get { return allowResizeRows; }
			set { allowResizeRows = value; UpdateManipulators(); }
		}

		/// <summary>Gets or sets whether the rows after a header row are indented.</summary>
		public bool OffsetHeaderRows
		{
			get { return offsetHeaderRows; }
			set { offsetHeaderRows = value; Repaint(false); }
		}

		/// <summary>Gets or sets the row drawn highlighted; -1 for none.</summary>
		public int HighlightedRow
		{
			get { return highlightedRow; }
			set { highlightedRow = value; Repaint(false); }
		}

		#endregion

		#region Manipulators

		/// <summary>
		/// Puts back the manipulators the table's settings call for: the scroller, the column and
		/// row resizers and the expanders of header rows.
		/// </summary>
		internal void UpdateManipulators()
		{
			foreach (Manipulator m in new List<Manipulator>(Manipulators))
				if (m is Scroller || m is ColumnResizer || m is RowResizer || m is TableSectionExpander)
					RemoveManipulator(m);
			if (scrollable)
				AddManipulator(new Scroller(this));
			if (allowResizeColumns)
				for (int c = 0; c < columns.Count; c++)
					AddManipulator(new ColumnResizer(this, c));
			if (allowResizeRows)
				for (int r = 0; r < rows.Count; r++)
					AddManipulator(new RowResizer(this, r));
			for (int r = 0; r < rows.Count; r++)
				if (rows[r].Header)
					AddManipulator(new TableSectionExpander(this, r));
		}

		#endregion

		#region Drawing

		/// <summary>Draws the table in its local coordinates.</summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			Rect local = GetLocalBounds();
			if (customDraw == CustomDraw.Full && Parent != null)
			{
				Parent.RaiseDrawNode(new DrawNodeEventArgs(this, graphics, local));
				return;
			}

			Geometry outline = shape == SimpleShape.RoundedRectangle ?
				(Geometry)new RectangleGeometry(local, Constants.GetRoundRectArc(MeasureUnit, 1), Constants.GetRoundRectArc(MeasureUnit, 1)) :
				new RectangleGeometry(local);
			Pen pen = CreatePen();
			graphics.DrawGeometry(Brush, null, outline);
			if (image != null)
				Utilities.DrawImage(graphics, image, local, imageAlign, MeasureUnit);

			Rect captionRect = new Rect(0, 0, local.Width, Math.Min(captionHeight, local.Height));
			graphics.PushClip(outline);
			if (captionBackBrush != null)
				graphics.DrawRectangle(captionBackBrush, null, captionRect);

			List<Cell> visibleCells = new List<Cell>();
			Dictionary<Cell, Rect> positions = new Dictionary<Cell, Rect>();
			CollectCells(local, visibleCells, positions);
			bool templated = UsingDefaultCellTemplate || UsingCellTemplates;
			foreach (Cell cell in visibleCells)
			{
				Rect rect = positions[cell];
				if (highlightedRow >= 0 && cell.Row == highlightedRow)
					graphics.DrawRectangle(SystemColors.HighlightBrush, null, rect);
				if (cell.Brush != null)
					graphics.DrawRectangle(cell.Brush, null, rect);
				if (cell.Image != null)
					Utilities.DrawImage(graphics, cell.Image, rect, cell.ImageAlign, MeasureUnit);
				if (cellFrameStyle != CellFrameStyle.None)
					graphics.DrawRectangle(null, pen, rect);
				if (cellCustomDraw == CustomDraw.Full && Parent != null)
				{
					Parent.RaiseDrawCell(new DrawCellEventArgs(cell, graphics, rect));
					continue;
				}
				if (!templated && !string.IsNullOrEmpty(cell.Text) && Parent != null)
				{
					Brush saved = TextBrush;
					if (cell.TextBrush != null)
						TextBrush = cell.TextBrush;
					Thickness padding = TextPadding;
					Rect textRect = new Rect(rect.X + padding.Left, rect.Y + padding.Top,
						Math.Max(0, rect.Width - padding.Left - padding.Right), Math.Max(0, rect.Height - padding.Top - padding.Bottom));
					Parent.DrawStyledText(graphics, cell.Text, this, textRect);
					if (cell.TextBrush != null)
						TextBrush = saved;
				}
				if (cellCustomDraw == CustomDraw.Additional && Parent != null)
					Parent.RaiseDrawCell(new DrawCellEventArgs(cell, graphics, rect));
			}
			graphics.Pop();

			graphics.DrawGeometry(null, pen, outline);
			if (captionRect.Height > 0 && captionRect.Height < local.Height)
				graphics.DrawLine(pen, captionRect.BottomLeft, captionRect.BottomRight);
			if (!string.IsNullOrEmpty(caption) && Parent != null)
			{
				Brush saved = TextBrush;
				if (captionBrush != null)
					TextBrush = captionBrush;
				Parent.DrawStyledText(graphics, caption, this, captionRect);
				if (captionBrush != null)
					TextBrush = saved;
			}

			if (customDraw == CustomDraw.Additional && Parent != null)
				Parent.RaiseDrawNode(new DrawNodeEventArgs(this, graphics, local));
		}

		#endregion

		#region Connections

		/// <summary>
		/// Creates the connection of a link: to the row under the point when links connect to
		/// rows, else to the whole table.
		/// </summary>
		public override ConnectionPoint CreateConnectionPoint(DiagramLink link, Point point, bool incoming)
		{
			int row = -1;
			if (connectionStyle != TableConnectionStyle.Table)
				row = RowFromPoint(TransformDiagramToItem(point));
			if (row < 0 && connectionStyle == TableConnectionStyle.Rows && rows.Count > 0)
				row = currentScrollRow;
			return new TableConnectionPoint(this, link, incoming, row);
		}

		/// <summary>
		/// Returns the anchor pattern of a row; the table's own pattern for -1.
		/// </summary>
		internal override AnchorPattern GetAnchorPattern(int patternIndex)
		{
			if (patternIndex >= 0 && patternIndex < rows.Count)
				return rows[patternIndex].AnchorPattern ?? rowAnchorPattern ?? EffectiveAnchorPattern;
			return EffectiveAnchorPattern;
		}

		/// <summary>
		/// The connection of a link to a table row: the link end is kept on the row's side
		/// nearest to the other end, or on the caption when the row is scrolled out.
		/// </summary>
		private class TableConnectionPoint : ConnectionPoint
		{
			public TableConnectionPoint(TableNode table, DiagramLink link, bool incoming, int row)
				: base(table, link, incoming)
			{
				this.table = table;
				this.row = row;
			}

			public override int Row
			{
				get { return row; }
				internal set { row = value; }
			}

			private Rect GetTargetRect()
			{
				if (row < 0)
					return table.GetLocalBounds();
				Rect r = table.GetRowRect(row);
				if (r.IsEmpty)
					return new Rect(0, 0, table.Bounds.Width, Math.Max(1, table.CaptionHeight));
				return r;
			}

			public override Point GetInitialPoint()
			{
				Rect r = GetTargetRect();
				return table.TransformItemToDiagram(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
			}

			public override Point GetEndPoint()
			{
				if (row < 0)
					return base.GetEndPoint();
				Rect r = GetTargetRect();
				Point other = Incoming ? Link.StartPoint : Link.EndPoint;
				Point local = table.TransformDiagramToItem(other);
				double x = local.X < r.X + r.Width / 2 ? r.Left : r.Right;
				return table.TransformItemToDiagram(new Point(x, r.Y + r.Height / 2));
			}

			public override Point GetIntersection(Point pt1, Point pt2)
			{
				if (row < 0)
					return base.GetIntersection(pt1, pt2);
				Rect r = GetTargetRect();
				Point local = table.TransformDiagramToItem(pt2);
				double x = local.X < r.X + r.Width / 2 ? r.Left : r.Right;
				return table.TransformItemToDiagram(new Point(x, r.Y + r.Height / 2));
			}

			internal override ConnectionPoint CopyForNode(DiagramLink link, DiagramNode node)
			{
				TableNode other = node as TableNode;
				if (other == null)
					return base.CopyForNode(link, node);
				TableConnectionPoint copy = new TableConnectionPoint(other, link, Incoming, row);
				copy.RelativePosition = RelativePosition;
				return copy;
			}

			private readonly TableNode table;
			private int row;
		}

		#endregion

		#region Persistence

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(caption ?? "", "Caption", xmlElement);
			context.WriteDouble(captionHeight, "CaptionHeight", xmlElement);
			context.WriteInt(columns.Count, "Columns", xmlElement);
			context.WriteInt(rows.Count, "Rows", xmlElement);
			context.WriteEnum(shape, "Shape", xmlElement);
			context.WriteEnum(cellFrameStyle, "CellFrameStyle", xmlElement);
			context.WriteEnum(connectionStyle, "ConnectionStyle", xmlElement);
			context.WriteBool(scrollable, "Scrollable", xmlElement);
			context.WriteInt(currentScrollRow, "ScrollRow", xmlElement);
			if (captionBrush != null)
				context.WriteBrush(captionBrush, "CaptionBrush", xmlElement);
			if (captionBackBrush != null)
				context.WriteBrush(captionBackBrush, "CaptionBackBrush", xmlElement);
			XmlElement columnsElement = context.AddChildElement("ColumnData", xmlElement);
			foreach (Column column in columns)
			{
				XmlElement e = context.AddChildElement("Column", columnsElement);
				context.WriteDouble(column.Width, "Width", e);
				context.WriteEnum(column.ColumnStyle, "ColumnStyle", e);
			}
			XmlElement rowsElement = context.AddChildElement("RowData", xmlElement);
			foreach (Row row in rows)
			{
				XmlElement e = context.AddChildElement("Row", rowsElement);
				context.WriteDouble(row.Height, "Height", e);
				context.WriteBool(row.Header, "Header", e);
				context.WriteBool(row.Expanded, "Expanded", e);
			}
			XmlElement cellsElement = context.AddChildElement("Cells", xmlElement);
			foreach (Cell cell in cells)
			{
				XmlElement e = context.AddChildElement("Cell", cellsElement);
				context.WriteString(cell.Text ?? "", "Text", e);
				context.WriteInt(cell.ColumnSpan, "ColumnSpan", e);
				context.WriteInt(cell.RowSpan, "RowSpan", e);
				if (cell.Brush != null)
					context.WriteBrush(cell.Brush, "Brush", e);
				if (cell.TextBrush != null)
					context.WriteBrush(cell.TextBrush, "TextBrush", e);
			}
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			caption = context.ReadString("Caption", xmlElement);
			captionHeight = context.ReadDouble("CaptionHeight", xmlElement, captionHeight);
			shape = (SimpleShape)context.ReadEnum("Shape", xmlElement, SimpleShape.Rectangle);
			cellFrameStyle = (CellFrameStyle)context.ReadEnum("CellFrameStyle", xmlElement, CellFrameStyle.Simple);
			connectionStyle = (TableConnectionStyle)context.ReadEnum("ConnectionStyle", xmlElement, TableConnectionStyle.Rows);
			scrollable = context.ReadBool("Scrollable", xmlElement, false);
			if (context.SelectNode(xmlElement, "CaptionBrush") != null)
				captionBrush = context.ReadBrush("CaptionBrush", xmlElement);
			if (context.SelectNode(xmlElement, "CaptionBackBrush") != null)
				captionBackBrush = context.ReadBrush("CaptionBackBrush", xmlElement);
			Rect bounds = Bounds;
			cells.Clear();
			columns.Clear();
			rows.Clear();
			RedimTable(context.ReadInt("Columns", xmlElement, 0), context.ReadInt("Rows", xmlElement, 0));
			XmlElement columnsElement = context.SelectNode(xmlElement, "ColumnData");
			if (columnsElement != null)
			{
				int c = 0;
				foreach (XmlNode node in columnsElement.ChildNodes)
				{
					XmlElement e = node as XmlElement;
					if (e == null || c >= columns.Count)
						continue;
					columns[c].ColumnStyle = (ColumnStyle)context.ReadEnum("ColumnStyle", e, ColumnStyle.FixedWidth);
					columns[c].Width = context.ReadDouble("Width", e, columnWidth);
					c++;
				}
			}
			XmlElement rowsElement = context.SelectNode(xmlElement, "RowData");
			if (rowsElement != null)
			{
				int r = 0;
				foreach (XmlNode node in rowsElement.ChildNodes)
				{
					XmlElement e = node as XmlElement;
					if (e == null || r >= rows.Count)
						continue;
					rows[r].Height = context.ReadDouble("Height", e, rowHeight);
					rows[r].Header = context.ReadBool("Header", e, false);
					rows[r].Expanded = context.ReadBool("Expanded", e, true);
					r++;
				}
			}
			XmlElement cellsElement = context.SelectNode(xmlElement, "Cells");
			if (cellsElement != null)
			{
				int i = 0;
				foreach (XmlNode node in cellsElement.ChildNodes)
				{
					XmlElement e = node as XmlElement;
					if (e == null || i >= cells.Count)
						continue;
					Cell cell = cells[i++];
					cell.Text = context.ReadString("Text", e);
					cell.ColumnSpan = context.ReadInt("ColumnSpan", e, 1);
					cell.RowSpan = context.ReadInt("RowSpan", e, 1);
					if (context.SelectNode(e, "Brush") != null)
						cell.Brush = context.ReadBrush("Brush", e);
					if (context.SelectNode(e, "TextBrush") != null)
						cell.TextBrush = context.ReadBrush("TextBrush", e);
				}
			}
			currentScrollRow = Math.Max(0, Math.Min(context.ReadInt("ScrollRow", xmlElement, 0), Math.Max(0, rows.Count - 1)));
			SetBounds(bounds, false, false);
			UpdateManipulators();
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj["caption"] = new JsonValue(caption ?? "");
			obj["captionHeight"] = new JsonValue(captionHeight);
			obj["columnCount"] = new JsonValue(columns.Count);
			obj["rowCount"] = new JsonValue(rows.Count);
			obj["scrollable"] = new JsonValue(scrollable);
			System.Collections.ArrayList texts = new System.Collections.ArrayList();
			foreach (Cell cell in cells)
				texts.Add(cell.Text ?? "");
			obj["cells"] = new JsonValue(texts);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			Rect bounds = Bounds;
			if (obj.GetValue("caption") != null)
				caption = obj.GetValue("caption").ToString();
			if (obj.GetValue("captionHeight") != null)
				captionHeight = (double)obj.GetValue("captionHeight");
			if (obj.GetValue("scrollable") != null)
				scrollable = (bool)obj.GetValue("scrollable");
			if (obj.GetValue("columnCount") != null && obj.GetValue("rowCount") != null)
				RedimTable((int)obj.GetValue("columnCount"), (int)obj.GetValue("rowCount"));
			JsonValue texts = obj.GetValue("cells");
			if (texts != null && texts.Value is System.Collections.IEnumerable)
			{
				int i = 0;
				foreach (object text in (System.Collections.IEnumerable)texts.Value)
				{
					if (i >= cells.Count)
						break;
					cells[i++].Text = text != null ? text.ToString() : "";
				}
			}
			SetBounds(bounds, false, false);
		}

		#endregion

		#region Fields

		private CellCollection cells = new CellCollection();
		private readonly RowCollection rows = new RowCollection();
		private readonly ColumnCollection columns = new ColumnCollection();
		private string caption = "";
		private Brush captionBrush;
		private Brush captionBackBrush;
		private StringFormat captionFormat;
		private double captionHeight = 19;
		private double columnWidth = 68;
		private double rowHeight = 23;
		private SimpleShape shape = SimpleShape.Rectangle;
		private CellFrameStyle cellFrameStyle = CellFrameStyle.System3D;
		private TableConnectionStyle connectionStyle = TableConnectionStyle.Rows;
		private CustomDraw customDraw = CustomDraw.None;
		private CustomDraw cellCustomDraw = CustomDraw.None;
		private AnchorPattern rowAnchorPattern;
		private ImageSource image;
		private ImageAlign imageAlign = ImageAlign.Center;
		private bool enableStyledText;
		private bool scrollable;
		private int currentScrollRow;
		private bool allowResizeColumns = true;
		private bool allowResizeRows;
		private bool offsetHeaderRows;
		private int highlightedRow = -1;

		#endregion
	}
}
