using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Diagramming.Commands;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if !MAUI
using Pen = System.Drawing.Pen;
#endif
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/TableNode.cs (Silverlight copy: rows, columns and
	// cells, row links, spanned cells, RedimTable), ported to GDI+ (RectangleF geometry, drawing
	// through IGraphics). The WinForms form nests Cell, Row and Column and their collections in
	// the node, as the root TableNodeState, TableConnectionPoint, ColumnResizeManipulator and
	// DiagramView name them; the members are those its callers use and
	// Fluent/TableNodeExtensions lists.
	/// <summary>
	/// A node that shows a grid of cells under a caption. Links can connect to the whole table or
	/// to its rows.
	/// </summary>
	public class TableNode : DiagramNode, InplaceEditable
	{
		#region Nested types

		/// <summary>
		/// A cell of a table: text, brushes and an image, spanning one or more rows and columns.
		/// </summary>
		public class Cell : InplaceEditable
		{
			internal TableNode table;
			private string text = "";
			private IxvoTran.Drawing.Brush brush;
			private IxvoTran.Drawing.Brush textBrush;
			private StringFormat textFormat;
			private Image image;
			private ImageAlign imageAlign = ImageAlign.Fit;
			private int columnSpan = 1;
			private int rowSpan = 1;
			private object tag;
			private string toolTip = "";
			private string hyperLink = "";
			private Thickness textPadding;
			private Thickness? imagePadding;
			private string imageUrl = "";
			private Font font;
			internal bool covered;

			/// <summary>
			/// Initializes a new cell that belongs to no table yet.
			/// </summary>
			public Cell()
			{
				textFormat = new StringFormat();
				textFormat.Alignment = StringAlignment.Near;
				textFormat.LineAlignment = StringAlignment.Center;
			}

			internal Cell(TableNode table)
				: this()
			{
				this.table = table;
			}

			/// <summary>
			/// Returns a copy of the cell, for the table given.
			/// </summary>
			internal Cell Clone(TableNode newTable)
			{
				Cell copy = (Cell)MemberwiseClone();
				copy.table = newTable;
				copy.textFormat = (StringFormat)textFormat.Clone();
				return copy;
			}

			/// <summary>
			/// Gets the table the cell belongs to.
			/// </summary>
			[Browsable(false)]
			public TableNode Table
			{
				get { return table; }
			}

			/// <summary>
			/// Gets or sets the text of the cell.
			/// </summary>
			public string Text
			{
				get { return text; }
				set { text = value ?? ""; Repaint(); }
			}

			/// <summary>
			/// Gets or sets the brush the cell is filled with, or null for none.
			/// </summary>
			public IxvoTran.Drawing.Brush Brush
			{
				get { return brush; }
				set { brush = value; Repaint(); }
			}

			/// <summary>
			/// Gets or sets the brush of the cell's text; null takes the table's CellTextBrush.
			/// </summary>
			public IxvoTran.Drawing.Brush TextBrush
			{
				get { return textBrush; }
				set { textBrush = value; Repaint(); }
			}

			/// <summary>
			/// Gets or sets how the text is aligned in the cell.
			/// </summary>
			public StringFormat TextFormat
			{
				get { return textFormat; }
				set { textFormat = value ?? new StringFormat(); Repaint(); }
			}

			/// <summary>
			/// Gets or sets the space between the cell's border and its text.
			/// </summary>
			public Thickness TextPadding
			{
				get { return textPadding; }
				set { textPadding = value; Repaint(); }
			}

			/// <summary>
			/// Gets or sets an image drawn in the cell.
			/// </summary>
			public Image Image
			{
				get { return image; }
				set { image = value; Repaint(); }
			}

			/// <summary>
			/// Gets or sets the space between the cell's border and its image.
			/// </summary>
			public Thickness? ImagePadding
			{
				get { return imagePadding; }
				set { imagePadding = value; Repaint(); }
			}

			/// <summary>
			/// Gets or sets the URL of the cell's image, which the web views' client loads.
			/// </summary>
			public string ImageUrl
			{
				get { return imageUrl; }
				set { imageUrl = value ?? ""; }
			}

			/// <summary>
			/// Gets or sets where the image is drawn in the cell.
			/// </summary>
			public ImageAlign ImageAlign
			{
				get { return imageAlign; }
				set { imageAlign = value; Repaint(); }
			}

			/// <summary>
			/// Gets or sets how many columns the cell covers.
			/// </summary>
			public int ColumnSpan
			{
				get { return columnSpan; }
				set
				{
					columnSpan = Math.Max(1, value);
					if (table != null)
						table.ResetCoveredCells();
					Repaint();
				}
			}

			/// <summary>
			/// Gets or sets how many rows the cell covers.
			/// </summary>
			public int RowSpan
			{
				get { return rowSpan; }
				set
				{
					rowSpan = Math.Max(1, value);
					if (table != null)
						table.ResetCoveredCells();
					Repaint();
				}
			}

			/// <summary>
			/// Gets or sets any object the application keeps with the cell.
			/// </summary>
			public object Tag
			{
				get { return tag; }
				set { tag = value; }
			}

			/// <summary>
			/// Gets or sets the tooltip of the cell.
			/// </summary>
			public string ToolTip
			{
				get { return toolTip; }
				set { toolTip = value ?? ""; }
			}

			/// <summary>
			/// Gets or sets a hyperlink associated with the cell.
			/// </summary>
			public string HyperLink
			{
				get { return hyperLink; }
				set { hyperLink = value ?? ""; }
			}

			/// <summary>
			/// Gets whether a spanning cell above or to the left covers this one.
			/// </summary>
			[Browsable(false)]
			public bool Covered
			{
				get { return covered; }
			}

			/// <summary>
			/// Gets or sets the font of the cell's text; null takes the table's font.
			/// </summary>
			public Font Font
			{
				get { return font; }
				set { font = value; Repaint(); }
			}

			/// <summary>
			/// Gets the text without its formatting tags when the table's EnableStyledText is set.
			/// </summary>
			[Browsable(false)]
			public string PlainText
			{
				get
				{
					if (table == null || !table.EnableStyledText)
						return text;
					return Utilities.GetPlainText(text, font ?? table.EffectiveFont);
				}
			}

			private void Repaint()
			{
				if (table != null)
					table.Repaint();
			}

			string InplaceEditable.GetTextToEdit()
			{
				return text;
			}

			void InplaceEditable.SetEditedText(string newText)
			{
				Text = newText;
			}

			RectangleF InplaceEditable.GetEditRect(DiagramItem item, PointF mousePosition)
			{
				if (table == null)
					return RectangleF.Empty;
				int col, row;
				if (!table.FindCell(this, out col, out row))
					return table.Bounds;
				return table.GetSpannedCellRect(row, col);
			}

			internal void SaveTo(BinaryWriter writer, PersistContext context)
			{
				writer.Write(text);
				context.SaveBrush(brush);
				context.SaveBrush(textBrush);
				context.SaveStringFormat(textFormat);
				writer.Write(image != null);
				if (image != null)
					context.SaveImage(image);
				writer.Write((int)imageAlign);
				writer.Write(columnSpan);
				writer.Write(rowSpan);
				writer.Write(toolTip);
				writer.Write(hyperLink);
				context.SaveThickness(textPadding);
				context.SaveTag("Tag", tag, this);
			}

			internal void LoadFrom(BinaryReader reader, PersistContext context)
			{
				text = reader.ReadString();
				brush = context.LoadBrush();
				textBrush = context.LoadBrush();
				textFormat = context.LoadStringFormat() ?? textFormat;
				image = reader.ReadBoolean() ? context.LoadImage() : null;
				imageAlign = (ImageAlign)reader.ReadInt32();
				columnSpan = reader.ReadInt32();
				rowSpan = reader.ReadInt32();
				toolTip = reader.ReadString();
				hyperLink = reader.ReadString();
				textPadding = context.LoadThickness();
				tag = context.LoadTag("Tag", this);
			}

			internal void SaveToXml(XmlElement element, XmlPersistContext context)
			{
				context.WriteString(text, "Text", element);
				context.WriteBrush(brush, "Brush", element);
				context.WriteBrush(textBrush, "TextBrush", element);
				context.WriteStringFormat(textFormat, "TextFormat", element);
				if (image != null)
					context.WriteImage(image, "Image", element);
				context.WriteEnum(imageAlign, "ImageAlign", element);
				context.WriteInt(columnSpan, "ColumnSpan", element);
				context.WriteInt(rowSpan, "RowSpan", element);
				context.WriteString(toolTip, "ToolTip", element);
				context.WriteString(hyperLink, "HyperLink", element);
			}

			internal void LoadFromXml(XmlElement element, XmlPersistContext context)
			{
				text = context.ReadString("Text", element) ?? "";
				brush = context.ReadBrush("Brush", element);
				textBrush = context.ReadBrush("TextBrush", element);
				textFormat = context.ReadStringFormat("TextFormat", element) ?? textFormat;
				image = context.ReadImage("Image", element);
				imageAlign = (ImageAlign)context.ReadEnum("ImageAlign", element, ImageAlign.Fit);
				columnSpan = Math.Max(1, context.ReadInt("ColumnSpan", element));
				rowSpan = Math.Max(1, context.ReadInt("RowSpan", element));
				toolTip = context.ReadString("ToolTip", element) ?? "";
				hyperLink = context.ReadString("HyperLink", element) ?? "";
			}

			internal JsonObject SaveToJson(JsonPersistContext context)
			{
				JsonObject json = new JsonObject();
				json.Add("text", text);
				if (brush != null)
					json.Add("brush", context.WriteBrush(brush));
				if (textBrush != null)
					json.Add("textBrush", context.WriteBrush(textBrush));
				json.Add("columnSpan", columnSpan);
				json.Add("rowSpan", rowSpan);
				return json;
			}

			internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
			{
				if (obj.GetValue("text") != null)
					text = (string)obj["text"];
				if (obj.GetValue("brush") != null)
					brush = context.ReadBrush(obj["brush"]);
				if (obj.GetValue("textBrush") != null)
					textBrush = context.ReadBrush(obj["textBrush"]);
				if (obj.GetValue("columnSpan") != null)
					columnSpan = Math.Max(1, (int)obj["columnSpan"]);
				if (obj.GetValue("rowSpan") != null)
					rowSpan = Math.Max(1, (int)obj["rowSpan"]);
			}
		}

		/// <summary>
		/// A row of a table: its height, anchor points and the links that connect to it.
		/// </summary>
		public class Row
		{
			internal TableNode table;
			private float height;
			private AnchorPattern anchorPattern;
			private bool header;
			private bool expanded = true;
			private DiagramLinkCollection incomingLinks = new DiagramLinkCollection();
			private DiagramLinkCollection outgoingLinks = new DiagramLinkCollection();

			/// <summary>
			/// Initializes a new row of the given height.
			/// </summary>
			public Row(float height)
			{
				this.height = height;
			}

			internal Row(TableNode table)
				: this(table.RowHeight)
			{
				this.table = table;
			}

			internal Row Clone(TableNode newTable)
			{
				Row copy = (Row)MemberwiseClone();
				copy.table = newTable;
				copy.incomingLinks = new DiagramLinkCollection();
				copy.outgoingLinks = new DiagramLinkCollection();
				return copy;
			}

			/// <summary>
			/// Gets or sets the height of the row.
			/// </summary>
			public float Height
			{
				get { return height; }
				set
				{
					height = value;
					if (table != null)
					{
						table.UpdateLinks();
						table.Repaint();
					}
				}
			}

			/// <summary>
			/// Gets or sets the anchor points of the row; null takes the table's RowAnchorPattern.
			/// </summary>
			public AnchorPattern AnchorPattern
			{
				get { return anchorPattern; }
				set { anchorPattern = value; if (table != null) table.UpdateLinks(); }
			}

			/// <summary>
			/// Gets or sets whether the row heads a section of rows that can be folded.
			/// </summary>
			public bool Header
			{
				get { return header; }
				set { header = value; if (table != null) table.Repaint(); }
			}

			/// <summary>
			/// Gets or sets whether the rows under a header row are shown.
			/// </summary>
			public bool Expanded
			{
				get { return expanded; }
				set
				{
					expanded = value;
					if (table != null)
					{
						table.UpdateLinks();
						table.Repaint();
					}
				}
			}

			/// <summary>
			/// Gets the links that end at the row.
			/// </summary>
			public DiagramLinkCollection IncomingLinks
			{
				get { return incomingLinks; }
			}

			/// <summary>
			/// Gets the links that start at the row.
			/// </summary>
			public DiagramLinkCollection OutgoingLinks
			{
				get { return outgoingLinks; }
			}
		}

		/// <summary>
		/// A column of a table: its width and whether the width follows the table's.
		/// </summary>
		public class Column
		{
			internal TableNode table;
			private float width;
			private ColumnStyle columnStyle;

			/// <summary>
			/// Initializes a new column of the given width.
			/// </summary>
			public Column(float width)
			{
				this.width = width;
			}

			internal Column(TableNode table)
				: this(table.ColumnWidth)
			{
				this.table = table;
			}

			internal Column Clone(TableNode newTable)
			{
				Column copy = (Column)MemberwiseClone();
				copy.table = newTable;
				return copy;
			}

			/// <summary>
			/// Gets or sets the width of the column; AutoWidth columns share the room the
			/// fixed-width ones leave.
			/// </summary>
			public float Width
			{
				get { return width; }
				set
				{
					width = value;
					if (table != null)
					{
						table.UpdateLinks();
						table.Repaint();
					}
				}
			}

			/// <summary>
			/// Gets or sets how the width of the column is found.
			/// </summary>
			public ColumnStyle ColumnStyle
			{
				get { return columnStyle; }
				set { columnStyle = value; if (table != null) table.Repaint(); }
			}
		}

		/// <summary>
		/// The rows of a table.
		/// </summary>
		public class RowCollection : List<Row>
		{
			internal RowCollection Clone(TableNode table)
			{
				RowCollection copy = new RowCollection();
				foreach (Row row in this)
					copy.Add(row.Clone(table));
				return copy;
			}
		}

		/// <summary>
		/// The columns of a table.
		/// </summary>
		public class ColumnCollection : List<Column>
		{
			internal ColumnCollection Clone(TableNode table)
			{
				ColumnCollection copy = new ColumnCollection();
				foreach (Column column in this)
					copy.Add(column.Clone(table));
				return copy;
			}
		}

		/// <summary>
		/// The cells of a table, row after row.
		/// </summary>
		public class CellCollection : List<Cell>
		{
			internal CellCollection Clone(TableNode table)
			{
				CellCollection copy = new CellCollection();
				foreach (Cell cell in this)
					copy.Add(cell.Clone(table));
				return copy;
			}
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new table that is not yet part of a diagram.
		/// </summary>
		public TableNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new table with the table defaults of the specified diagram.
		/// </summary>
		public TableNode(Diagram parent)
			: base(parent)
		{
			rows = new RowCollection();
			columns = new ColumnCollection();
			cells = new CellCollection();

			captionFormat = new StringFormat();
			captionFormat.Alignment = StringAlignment.Center;
			captionFormat.LineAlignment = StringAlignment.Center;

			if (parent != null)
			{
				rowHeight = parent.TableRowHeight;
				columnWidth = parent.TableColumnWidth;
				captionHeight = parent.TableCaptionHeight;
				caption = parent.TableCaption;
				cellFrameStyle = parent.CellFrameStyle;
				connectionStyle = parent.TableConnectionStyle;
				shape = parent.TableShape;
				scrollable = parent.TablesScrollable;
				customDraw = parent.TableCustomDraw;
				cellCustomDraw = parent.CellCustomDraw;
				HandlesStyle = parent.TableHandlesStyle;
				enableStyledText = parent.EnableStyledText;
				RedimTable(parent.TableColumnCount, parent.TableRowCount, false);
			}
			else
			{
				rowHeight = 6;
				columnWidth = 18;
				captionHeight = 5;
				caption = "";
				cellFrameStyle = CellFrameStyle.System3D;
				connectionStyle = TableConnectionStyle.Rows;
				RedimTable(2, 4, false);
			}
			imageAlign = ImageAlign.Fit;
			allowResizeColumns = false;
			allowResizeRows = false;
			highlightedRow = -1;
			SetBounds(new RectangleF(0, 0,
				columnWidth * columns.Count, captionHeight + rowHeight * rows.Count), false, false);
			if (scrollable)
				UpdateScrollManipulator();
		}

		/// <summary>
		/// Initializes a new table with the appearance, rows, columns and cells of the prototype.
		/// </summary>
		public TableNode(TableNode prototype)
			: base(prototype.Parent)
		{
			rows = prototype.rows.Clone(this);
			columns = prototype.columns.Clone(this);
			cells = prototype.cells.Clone(this);
			CopyTableSettings(prototype);
			SetBounds(prototype.Bounds, false, false);
		}

		private void CopyTableSettings(TableNode prototype)
		{
			caption = prototype.caption;
			captionFormat = (StringFormat)prototype.captionFormat.Clone();
			captionHeight = prototype.captionHeight;
			captionBrush = prototype.captionBrush;
			captionBackBrush = prototype.captionBackBrush;
			cellTextBrush = prototype.cellTextBrush;
			cellFrameStyle = prototype.cellFrameStyle;
			connectionStyle = prototype.connectionStyle;
			customDraw = prototype.customDraw;
			cellCustomDraw = prototype.cellCustomDraw;
			columnWidth = prototype.columnWidth;
			rowHeight = prototype.rowHeight;
			rowAnchorPattern = prototype.rowAnchorPattern;
			image = prototype.image;
			imageAlign = prototype.imageAlign;
			imagePadding = prototype.imagePadding;
			enableStyledText = prototype.enableStyledText;
			scrollable = prototype.scrollable;
			allowResizeColumns = prototype.allowResizeColumns;
			allowResizeRows = prototype.allowResizeRows;
			offsetHeaderRows = prototype.offsetHeaderRows;
			highlightedRow = -1;
			shape = prototype.shape;
			ResetCoveredCells();
			UpdateScrollManipulator();
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return TableNodeStyle.DefaultTableNodeStyle;
		}

		#endregion

		#region Rows, columns and cells

		private RowCollection rows;
		private ColumnCollection columns;
		private CellCollection cells;

		/// <summary>
		/// Gets the rows of the table.
		/// </summary>
		public RowCollection Rows
		{
			get { return rows; }
		}

		/// <summary>
		/// Gets the columns of the table.
		/// </summary>
		public ColumnCollection Columns
		{
			get { return columns; }
		}

		/// <summary>
		/// Gets the cells of the table, row after row.
		/// </summary>
		public CellCollection Cells
		{
			get { return cells; }
		}

		/// <summary>
		/// Gets the cell in the specified column and row.
		/// </summary>
		public Cell this[int column, int row]
		{
			get
			{
				if (column < 0 || column >= columns.Count || row < 0 || row >= rows.Count)
					throw new IndexOutOfRangeException();
				return cells[row * columns.Count + column];
			}
		}

		/// <summary>
		/// Gets or sets the number of rows; new rows get the default row height.
		/// </summary>
		public int RowCount
		{
			get { return rows.Count; }
			set { RedimTable(columns.Count, value); }
		}

		/// <summary>
		/// Gets or sets the number of columns; new columns get the default column width.
		/// </summary>
		public int ColumnCount
		{
			get { return columns.Count; }
			set { RedimTable(value, rows.Count); }
		}

		/// <summary>
		/// Adds a row at the end of the table and returns its index.
		/// </summary>
		public int AddRow()
		{
			InsertRow(rows.Count);
			return rows.Count - 1;
		}

		/// <summary>
		/// Inserts a row before the row at the specified index.
		/// </summary>
		public void InsertRow(int row)
		{
			RedimTableCmd cmd = BeginRedim();
			int colCount = columns.Count;
			rows.Insert(row, new Row(this));
			for (int c = 0; c < colCount; c++)
				cells.Insert(row * colCount + c, new Cell(this));
			ShiftRowLinks(row, 1);
			EndRedim(cmd, true);
		}

		/// <summary>
		/// Deletes the row at the specified index, together with the links that connect to it.
		/// </summary>
		public void DeleteRow(int row)
		{
			RedimTableCmd cmd = BeginRedim();
			DeleteRowLinks(rows[row], cmd);
			int colCount = columns.Count;
			cells.RemoveRange(row * colCount, colCount);
			rows.RemoveAt(row);
			ShiftRowLinks(row + 1, -1);
			if (currentScrollRow >= rows.Count)
				currentScrollRow = Math.Max(0, rows.Count - 1);
			EndRedim(cmd, true);
		}

		/// <summary>
		/// Adds a column at the right of the table and returns its index.
		/// </summary>
		public int AddColumn()
		{
			InsertColumn(columns.Count);
			return columns.Count - 1;
		}

		/// <summary>
		/// Inserts a column before the column at the specified index.
		/// </summary>
		public void InsertColumn(int column)
		{
			RedimTableCmd cmd = BeginRedim();
			int oldCount = columns.Count;
			for (int r = rows.Count - 1; r >= 0; r--)
				cells.Insert(r * oldCount + column, new Cell(this));
			columns.Insert(column, new Column(this));
			EndRedim(cmd, true);
		}

		/// <summary>
		/// Deletes the column at the specified index.
		/// </summary>
		public void DeleteColumn(int column)
		{
			RedimTableCmd cmd = BeginRedim();
			int oldCount = columns.Count;
			for (int r = rows.Count - 1; r >= 0; r--)
				cells.RemoveAt(r * oldCount + column);
			columns.RemoveAt(column);
			EndRedim(cmd, true);
		}

		/// <summary>
		/// Sets the number of columns and rows, keeping the cells that remain in place.
		/// </summary>
		public void RedimTable(int columnCount, int rowCount)
		{
			RedimTable(columnCount, rowCount, true);
		}

		private void RedimTable(int columnCount, int rowCount, bool record)
		{
			columnCount = Math.Max(0, columnCount);
			rowCount = Math.Max(0, rowCount);
			RedimTableCmd cmd = record ? BeginRedim() : null;

			for (int r = rowCount; r < rows.Count; r++)
				DeleteRowLinks(rows[r], cmd);

			CellCollection newCells = new CellCollection();
			for (int r = 0; r < rowCount; r++)
				for (int c = 0; c < columnCount; c++)
					newCells.Add(r < rows.Count && c < columns.Count ?
						cells[r * columns.Count + c] : new Cell(this));

			while (rows.Count > rowCount)
				rows.RemoveAt(rows.Count - 1);
			while (rows.Count < rowCount)
				rows.Add(new Row(this));
			while (columns.Count > columnCount)
				columns.RemoveAt(columns.Count - 1);
			while (columns.Count < columnCount)
				columns.Add(new Column(this));
			cells = newCells;
			if (currentScrollRow >= rows.Count)
				currentScrollRow = Math.Max(0, rows.Count - 1);

			if (record)
				EndRedim(cmd, false);
			else
				ResetCoveredCells();
		}

		/// <summary>
		/// Starts the undo record of a change of the table's rows or columns.
		/// </summary>
		private RedimTableCmd BeginRedim()
		{
			if (Parent == null || !Parent.UndoManager.UndoEnabled)
				return null;
			RedimTableCmd cmd = new RedimTableCmd(this, typeof(RedimTableCmd).Name);
			cmd.CaptureInitialState();
			return cmd;
		}

		private void EndRedim(RedimTableCmd cmd, bool resize)
		{
			ResetCoveredCells();
			if (resize)
				ResizeToFitRows();
			UpdateLinks();
			Repaint();
			if (cmd != null)
				Parent.UndoManager.hmk(cmd);
		}

		/// <summary>
		/// Removes the links of a row from the diagram; with a command they are removed as its
		/// subcommands, so that undoing the command brings them back.
		/// </summary>
		private void DeleteRowLinks(Row row, RedimTableCmd cmd)
		{
			List<DiagramLink> links = new List<DiagramLink>(row.IncomingLinks);
			links.AddRange(row.OutgoingLinks);
			foreach (DiagramLink link in links)
			{
				if (link.Parent == null)
					continue;
				if (cmd != null)
				{
					RemoveItemCmd remove = new RemoveItemCmd(link);
					remove.Context = new CommandContext(link.Parent);
					remove.Execute(true);
					cmd.SubCommands.Add(remove);
				}
				else
				{
					link.Parent.RemoveItem(link, true);
				}
			}
		}

		/// <summary>
		/// Moves the row index of the links of rows at or after <paramref name="from"/> by delta.
		/// </summary>
		private void ShiftRowLinks(int from, int delta)
		{
			foreach (DiagramLink link in GetAllLinks())
			{
				if (link.Origin == this)
					ShiftRow(link.OriginConnection, from, delta);
				if (link.Destination == this)
					ShiftRow(link.DestinationConnection, from, delta);
			}
		}

		private static void ShiftRow(ConnectionPoint point, int from, int delta)
		{
			TableConnectionPoint tablePoint = point as TableConnectionPoint;
			if (tablePoint != null && tablePoint.Row >= from)
				tablePoint.Row += delta;
		}

		/// <summary>
		/// Grows or shrinks the table's height so that all rows fit under the caption.
		/// </summary>
		private void ResizeToFitRows()
		{
			if (scrollable)
				return;
			RectangleF bounds = Bounds;
			float height = captionHeight;
			for (int r = 0; r < rows.Count; r++)
				if (IsRowVisible(r))
					height += rows[r].Height;
			bounds.Height = height;
			SetBounds(bounds, false, false);
		}

		/// <summary>
		/// Marks the cells that a spanning cell covers.
		/// </summary>
		internal void ResetCoveredCells()
		{
			int colCount = columns.Count;
			foreach (Cell cell in cells)
				cell.covered = false;
			for (int r = 0; r < rows.Count; r++)
			{
				for (int c = 0; c < colCount; c++)
				{
					Cell cell = cells[r * colCount + c];
					if (cell.covered)
						continue;
					int rowEnd = Math.Min(rows.Count, r + cell.RowSpan);
					int colEnd = Math.Min(colCount, c + cell.ColumnSpan);
					for (int rr = r; rr < rowEnd; rr++)
						for (int cc = c; cc < colEnd; cc++)
							if (rr != r || cc != c)
								cells[rr * colCount + cc].covered = true;
				}
			}
		}

		/// <summary>
		/// Finds the column and row of a cell of this table.
		/// </summary>
		internal bool FindCell(Cell cell, out int column, out int row)
		{
			int index = cells.IndexOf(cell);
			if (index < 0 || columns.Count == 0)
			{
				column = row = -1;
				return false;
			}
			column = index % columns.Count;
			row = index / columns.Count;
			return true;
		}

		/// <summary>
		/// Stores the rows, columns, cells and scroll position in the state record (before and
		/// after a change of the table's dimensions, for RedimTableCmd).
		/// </summary>
		internal void hba(TableNodeState state)
		{
			state.Rows = rows.Clone(this);
			state.Columns = columns.Clone(this);
			state.Cells = cells.Clone(this);
			state.RowIndex = currentScrollRow;
			state.ColumnIndex = columns.Count;
			state.IsModified = false;
			for (int r = 0; r < rows.Count; r++)
			{
				foreach (DiagramLink link in rows[r].IncomingLinks)
					state.Rows[r].IncomingLinks.Add(link);
				foreach (DiagramLink link in rows[r].OutgoingLinks)
					state.Rows[r].OutgoingLinks.Add(link);
			}
		}

		/// <summary>
		/// Sets the rows, columns, cells and scroll position back from a state record.
		/// </summary>
		internal void hbb(TableNodeState state)
		{
			rows = state.Rows.Clone(this);
			columns = state.Columns.Clone(this);
			cells = state.Cells.Clone(this);
			for (int r = 0; r < rows.Count; r++)
			{
				foreach (DiagramLink link in state.Rows[r].IncomingLinks)
					rows[r].IncomingLinks.Add(link);
				foreach (DiagramLink link in state.Rows[r].OutgoingLinks)
					rows[r].OutgoingLinks.Add(link);
			}
			currentScrollRow = Math.Min(state.RowIndex, Math.Max(0, rows.Count - 1));
			state.IsModified = true;
		}

		/// <summary>
		/// Brings the table up to date after hbb: covered cells, height, link ends.
		/// </summary>
		internal void hby()
		{
			ResetCoveredCells();
			ResizeToFitRows();
			UpdateLinks();
			Repaint();
		}

		#endregion

		#region Appearance

		private string caption;
		private StringFormat captionFormat;
		private float captionHeight;
		private IxvoTran.Drawing.Brush captionBrush;
		private IxvoTran.Drawing.Brush captionBackBrush;
		private IxvoTran.Drawing.Brush cellTextBrush;
		private CellFrameStyle cellFrameStyle;
		private TableConnectionStyle connectionStyle;
		private CustomDraw customDraw;
		private CustomDraw cellCustomDraw;
		private float columnWidth;
		private float rowHeight;
		private AnchorPattern rowAnchorPattern;
		private Image image;
		private ImageAlign imageAlign;
		private Thickness? imagePadding;
		private bool enableStyledText;
		private bool scrollable;
		private bool allowResizeColumns;
		private bool allowResizeRows;
		private bool offsetHeaderRows;
		private int highlightedRow;
		private int currentScrollRow;
		private SimpleShape shape;

		/// <summary>
		/// Gets or sets the text shown in the caption.
		/// </summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value ?? ""; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the caption text is aligned.
		/// </summary>
		public StringFormat CaptionFormat
		{
			get { return captionFormat; }
			set { captionFormat = value ?? new StringFormat(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the height of the caption.
		/// </summary>
		public float CaptionHeight
		{
			get { return captionHeight; }
			set { captionHeight = Math.Max(0, value); UpdateLinks(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush of the caption text; null takes the text brush.
		/// </summary>
		public IxvoTran.Drawing.Brush CaptionBrush
		{
			get { return captionBrush; }
			set { captionBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush the caption is filled with; null takes the style's.
		/// </summary>
		public IxvoTran.Drawing.Brush CaptionBackBrush
		{
			get { return captionBackBrush; }
			set { captionBackBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets the brush of the caption text: CaptionBrush, or the node's text brush.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveCaptionBrush
		{
			get { return captionBrush ?? EffectiveTextBrush; }
		}

		/// <summary>
		/// Gets the caption without its formatting tags when EnableStyledText is set.
		/// </summary>
		[Browsable(false)]
		public string CaptionPlainText
		{
			get { return enableStyledText ? Utilities.GetPlainText(caption, EffectiveFont) : caption; }
		}

		/// <summary>
		/// Gets the brush the caption is filled with: the node's, its style's, or none.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveCaptionBackBrush
		{
			get
			{
				return captionBackBrush ?? GetStyleValue(s =>
				{
					TableNodeStyle ts = s as TableNodeStyle;
					return ts != null ? ts.CaptionBackBrush : null;
				});
			}
		}

		/// <summary>
		/// Gets or sets the brush of the cells' text; null takes the style's.
		/// </summary>
		public IxvoTran.Drawing.Brush CellTextBrush
		{
			get { return cellTextBrush; }
			set { cellTextBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets the brush the cells' text is drawn with.
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveCellTextBrush
		{
			get
			{
				return cellTextBrush ?? GetStyleValue(s =>
				{
					TableNodeStyle ts = s as TableNodeStyle;
					return ts != null ? ts.CellTextBrush : null;
				}) ?? EffectiveTextBrush;
			}
		}

		/// <summary>
		/// Gets or sets how the cells' frames are drawn.
		/// </summary>
		public CellFrameStyle CellFrameStyle
		{
			get { return cellFrameStyle; }
			set { cellFrameStyle = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether links connect to the table, its rows, or both.
		/// </summary>
		public TableConnectionStyle ConnectionStyle
		{
			get { return connectionStyle; }
			set { connectionStyle = value; }
		}

		/// <summary>
		/// Gets or sets whether the DrawNode event draws the table, fully or in addition.
		/// </summary>
		public CustomDraw CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the DrawCell event draws the cells, fully or in addition.
		/// </summary>
		public CustomDraw CellCustomDraw
		{
			get { return cellCustomDraw; }
			set { cellCustomDraw = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the width new columns get.
		/// </summary>
		public float ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; }
		}

		/// <summary>
		/// Gets or sets the height new rows get.
		/// </summary>
		public float RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value; }
		}

		/// <summary>
		/// Gets or sets the anchor points of the rows that set none of their own.
		/// </summary>
		public AnchorPattern RowAnchorPattern
		{
			get { return rowAnchorPattern; }
			set { rowAnchorPattern = value; UpdateLinks(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the image drawn in the table's rows area.
		/// </summary>
		public Image Image
		{
			get { return image; }
			set { image = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets where the image is drawn.
		/// </summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlign; }
			set { imageAlign = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the space left around the image, or null for none.
		/// </summary>
		public Thickness? ImagePadding
		{
			get { return imagePadding; }
			set { imagePadding = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the caption and cells interpret formatting tags.
		/// </summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the rows scroll under the caption instead of the table growing to
		/// show them all.
		/// </summary>
		public bool Scrollable
		{
			get { return scrollable; }
			set
			{
				if (scrollable == value)
					return;
				scrollable = value;
				if (!scrollable)
					currentScrollRow = 0;
				UpdateScrollManipulator();
				UpdateLinks();
				Repaint();
			}
		}

		/// <summary>
		/// Gets or sets whether the user can resize the columns.
		/// </summary>
		public bool AllowResizeColumns
		{
			get { return allowResizeColumns; }
			set { allowResizeColumns = value; }
		}

		/// <summary>
		/// Gets or sets whether the user can resize the rows.
		/// </summary>
		public bool AllowResizeRows
		{
			get { return allowResizeRows; }
			set { allowResizeRows = value; }
		}

		/// <summary>
		/// Gets or sets whether the rows under a header row are indented.
		/// </summary>
		public bool OffsetHeaderRows
		{
			get { return offsetHeaderRows; }
			set { offsetHeaderRows = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the index of the row drawn highlighted, or -1.
		/// </summary>
		public int HighlightedRow
		{
			get { return highlightedRow; }
			set { highlightedRow = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the shape of the table's frame.
		/// </summary>
		public SimpleShape Shape
		{
			get { return shape; }
			set { shape = value; Repaint(); }
		}

		#endregion

		#region Scrolling

		/// <summary>
		/// Gets or sets the index of the row shown first under the caption.
		/// </summary>
		public int CurrentScrollRow
		{
			get { return currentScrollRow; }
			set
			{
				currentScrollRow = Math.Max(0, Math.Min(value, rows.Count - 1));
				UpdateLinks();
				Repaint();
			}
		}

		/// <summary>
		/// Scrolls the rows one row up.
		/// </summary>
		public void ScrollUp()
		{
			if (IsScrollableUpwards())
				CurrentScrollRow = PreviousVisibleRow(currentScrollRow);
		}

		/// <summary>
		/// Scrolls the rows one row down.
		/// </summary>
		public void ScrollDown()
		{
			if (IsScrollableDownwards())
				CurrentScrollRow = NextVisibleRow(currentScrollRow);
		}

		/// <summary>
		/// Returns true when rows are hidden above the first shown row.
		/// </summary>
		public bool IsScrollableUpwards()
		{
			return scrollable && PreviousVisibleRow(currentScrollRow) < currentScrollRow;
		}

		/// <summary>
		/// Returns true when rows are hidden below the rows area.
		/// </summary>
		public bool IsScrollableDownwards()
		{
			if (!scrollable || rows.Count == 0)
				return false;
			RectangleF bounds = Bounds;
			float y = bounds.Top + captionHeight;
			for (int r = currentScrollRow; r < rows.Count; r++)
			{
				if (!IsRowVisible(r))
					continue;
				y += rows[r].Height;
				if (y > bounds.Bottom + 0.001f)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Whether the scroll-up button is enabled (TableScrollManipulator's name for
		/// IsScrollableUpwards).
		/// </summary>
		internal bool hcf()
		{
			return IsScrollableUpwards();
		}

		/// <summary>
		/// Whether the scroll-down button is enabled (TableScrollManipulator's name for
		/// IsScrollableDownwards).
		/// </summary>
		internal bool hcg()
		{
			return IsScrollableDownwards();
		}

		private int PreviousVisibleRow(int row)
		{
			for (int r = row - 1; r >= 0; r--)
				if (IsRowVisible(r))
					return r;
			return row;
		}

		private int NextVisibleRow(int row)
		{
			for (int r = row + 1; r < rows.Count; r++)
				if (IsRowVisible(r))
					return r;
			return row;
		}

		private TableScrollManipulator scrollManipulator;

		private void UpdateScrollManipulator()
		{
			if (scrollable && scrollManipulator == null)
			{
				scrollManipulator = new TableScrollManipulator(this);
				AddManipulator(scrollManipulator);
			}
			else if (!scrollable && scrollManipulator != null)
			{
				RemoveManipulator(scrollManipulator);
				scrollManipulator = null;
			}
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns false for rows under a folded header row.
		/// </summary>
		internal bool IsRowVisible(int row)
		{
			for (int r = row - 1; r >= 0; r--)
			{
				if (rows[r].Header)
					return rows[r].Expanded || row == r;
			}
			return true;
		}

		/// <summary>
		/// Returns the widths of the columns: fixed-width columns keep theirs, AutoWidth columns
		/// share what is left of the table's width.
		/// </summary>
		private float[] GetColumnWidths()
		{
			float[] widths = new float[columns.Count];
			float fixedWidth = 0;
			int autoCount = 0;
			for (int c = 0; c < columns.Count; c++)
			{
				if (columns[c].ColumnStyle == ColumnStyle.AutoWidth)
					autoCount++;
				else
					fixedWidth += columns[c].Width;
			}
			float autoWidth = autoCount > 0 ? Math.Max(0, (Bounds.Width - fixedWidth) / autoCount) : 0;
			for (int c = 0; c < columns.Count; c++)
				widths[c] = columns[c].ColumnStyle == ColumnStyle.AutoWidth ? autoWidth : columns[c].Width;
			return widths;
		}

		/// <summary>
		/// Returns the top of each row, in the unrotated frame of the node; rows scrolled above
		/// the rows area or folded get the top of the rows area, rows below it its bottom.
		/// </summary>
		private float GetRowTop(int row, out float height)
		{
			RectangleF bounds = Bounds;
			float rowsTop = bounds.Top + captionHeight;
			float y = rowsTop;
			int start = scrollable ? currentScrollRow : 0;
			if (row < start)
			{
				height = 0;
				return rowsTop;
			}
			for (int r = start; r < row; r++)
				if (IsRowVisible(r))
					y += rows[r].Height;
			height = IsRowVisible(row) ? rows[row].Height : 0;
			if (y >= bounds.Bottom)
			{
				height = 0;
				return bounds.Bottom;
			}
			if (y + height > bounds.Bottom)
				height = bounds.Bottom - y;
			return y;
		}

		/// <summary>
		/// Returns the rectangle of a row, in the unrotated frame of the node.
		/// </summary>
		public RectangleF GetRowBounds(int row)
		{
			RectangleF bounds = Bounds;
			float height;
			float top = GetRowTop(row, out height);
			return new RectangleF(bounds.Left, top, bounds.Width, height);
		}

		/// <summary>
		/// Returns the rectangle of a cell, in the unrotated frame of the node.
		/// </summary>
		public RectangleF GetCellBounds(int row, int column)
		{
			RectangleF rowBounds = GetRowBounds(row);
			float[] widths = GetColumnWidths();
			float x = rowBounds.Left;
			for (int c = 0; c < column && c < widths.Length; c++)
				x += widths[c];
			float width = column < widths.Length ? widths[column] : 0;
			return new RectangleF(x, rowBounds.Top, width, rowBounds.Height);
		}

		/// <summary>
		/// Returns the rectangle of a cell of this table together with the cells it spans, or an
		/// empty rectangle for a cell of another table (139's copy).
		/// </summary>
		internal RectangleF GetSpannedCellRect(Cell cell)
		{
			for (int row = 0; row < rows.Count; row++)
				for (int column = 0; column < columns.Count; column++)
					if (this[column, row] == cell)
						return GetSpannedCellRect(row, column);
			return RectangleF.Empty;
		}

		/// <summary>
		/// Returns the rectangle of a cell together with the cells it spans.
		/// </summary>
		public RectangleF GetSpannedCellRect(int row, int column)
		{
			RectangleF rect = GetCellBounds(row, column);
			if (row < 0 || row >= rows.Count || column < 0 || column >= columns.Count)
				return rect;
			Cell cell = this[column, row];
			int rowEnd = Math.Min(rows.Count, row + cell.RowSpan);
			int colEnd = Math.Min(columns.Count, column + cell.ColumnSpan);
			if (rowEnd - 1 > row || colEnd - 1 > column)
				rect = RectangleF.Union(rect, GetCellBounds(rowEnd - 1, colEnd - 1));
			return rect;
		}

		/// <summary>
		/// Returns the anchor points of a row: its own or the table's RowAnchorPattern.
		/// </summary>
		public AnchorPattern GetRowAnchorPattern(int row)
		{
			if (row >= 0 && row < rows.Count && rows[row].AnchorPattern != null)
				return rows[row].AnchorPattern;
			return rowAnchorPattern;
		}

		/// <summary>
		/// Converts a point in diagram coordinates to the unrotated frame of the node.
		/// </summary>
		public PointF TransformPointToModel(PointF point)
		{
			return GetRelativePos(point);
		}

		/// <summary>
		/// Returns the index of the row under a point given in diagram coordinates, or -1 when
		/// the point lies in the caption or outside the table.
		/// </summary>
		public int RowIndexFrom(PointF point)
		{
			PointF local = GetRelativePos(point);
			RectangleF bounds = Bounds;
			if (local.X < bounds.Left || local.X > bounds.Right ||
				local.Y < bounds.Top + captionHeight || local.Y > bounds.Bottom)
				return -1;
			for (int r = 0; r < rows.Count; r++)
			{
				RectangleF rowBounds = GetRowBounds(r);
				if (rowBounds.Height > 0 && local.Y >= rowBounds.Top && local.Y <= rowBounds.Bottom)
					return r;
			}
			return -1;
		}

		/// <summary>
		/// Finds the cell under a point; with <paramref name="isDiagramCoordinate"/> the point is
		/// in diagram coordinates, else in the unrotated frame of the node.
		/// </summary>
		public bool CellFromPoint(PointF point, bool isDiagramCoordinate, ref int column, ref int row)
		{
			PointF local = isDiagramCoordinate ? GetRelativePos(point) : point;
			for (int r = 0; r < rows.Count; r++)
			{
				for (int c = 0; c < columns.Count; c++)
				{
					if (this[c, r].covered)
						continue;
					RectangleF rect = GetSpannedCellRect(r, c);
					if (rect.Width > 0 && rect.Height > 0 && rect.Contains(local))
					{
						column = c;
						row = r;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns where the segment from a point outside to the middle of a row crosses the
		/// table's left or right side, in diagram coordinates.
		/// </summary>
		public PointF GetRowIntersection(int row, PointF from, PointF to)
		{
			RectangleF rowBounds = GetRowBounds(row);
			PointF localFrom = GetRelativePos(from);
			float y = rowBounds.Top + rowBounds.Height / 2;
			float x = localFrom.X <= rowBounds.Left + rowBounds.Width / 2 ? rowBounds.Left : rowBounds.Right;
			return GetAbsolutePos(new PointF(x, y));
		}

		/// <summary>
		/// Returns the middle of a row, in diagram coordinates.
		/// </summary>
		public PointF GetRowInitialPoint(int row)
		{
			RectangleF rowBounds = GetRowBounds(row);
			return GetAbsolutePos(new PointF(rowBounds.Left + rowBounds.Width / 2, rowBounds.Top + rowBounds.Height / 2));
		}

		/// <summary>
		/// Returns the anchor point of a row (or of the table for row -1) nearest to a point,
		/// in diagram coordinates, and its index in <paramref name="index"/>; with no anchor
		/// points the point on the row's nearer side.
		/// </summary>
		public PointF GetNearestAnchorPoint(int row, PointF point, DiagramLink link, bool incoming, ref int index)
		{
			AnchorPattern pattern = row == -1 ? AnchorPattern : GetRowAnchorPattern(row);
			RectangleF rect = row == -1 ? Bounds : GetRowBounds(row);
			PointF local = GetRelativePos(point);
			if (pattern == null || pattern.Points.Count == 0)
			{
				index = -1;
				float my = rect.Top + rect.Height / 2;
				return GetAbsolutePos(new PointF(local.X <= rect.Left + rect.Width / 2 ? rect.Left : rect.Right, my));
			}

			float best = float.MaxValue;
			PointF result = point;
			for (int i = 0; i < pattern.Points.Count; i++)
			{
				AnchorPoint anchor = pattern.Points[i];
				if (incoming ? !anchor.AllowIncoming : !anchor.AllowOutgoing)
					continue;
				RectangleF anchorRect = row != -1 && anchor.Column != -1 ?
					GetSpannedCellRect(row, anchor.Column) : rect;
				PointF pos = anchor.GetPos(anchorRect);
				float dx = pos.X - local.X, dy = pos.Y - local.Y;
				float d = dx * dx + dy * dy;
				if (d < best)
				{
					best = d;
					index = i;
					result = GetAbsolutePos(pos);
				}
			}
			return result;
		}

		#endregion

		#region Links

		public override ConnectionPoint CreateConnectionPoint(DiagramLink link, PointF pt, bool incoming)
		{
			int row = -1;
			if (connectionStyle != TableConnectionStyle.Table)
				row = RowIndexFrom(pt);
			if (row == -1 && connectionStyle == TableConnectionStyle.Rows && rows.Count > 0)
				row = NearestRow(pt);
			return new TableConnectionPoint(this, link, incoming, row);
		}

		/// <summary>
		/// Returns the shown row whose middle is nearest to the point.
		/// </summary>
		private int NearestRow(PointF point)
		{
			PointF local = GetRelativePos(point);
			int best = -1;
			float bestDistance = float.MaxValue;
			for (int r = 0; r < rows.Count; r++)
			{
				RectangleF rowBounds = GetRowBounds(r);
				if (rowBounds.Height <= 0)
					continue;
				float d = Math.Abs(rowBounds.Top + rowBounds.Height / 2 - local.Y);
				if (d < bestDistance)
				{
					bestDistance = d;
					best = r;
				}
			}
			return best;
		}

		/// <summary>
		/// Adds a link that ends at a row.
		/// </summary>
		public void AddRowIncomingLink(int row, DiagramLink link)
		{
			if (row >= 0 && row < rows.Count && !rows[row].IncomingLinks.Contains(link))
				rows[row].IncomingLinks.Add(link);
		}

		/// <summary>
		/// Adds a link that starts at a row.
		/// </summary>
		public void AddRowOutgoingLink(int row, DiagramLink link)
		{
			if (row >= 0 && row < rows.Count && !rows[row].OutgoingLinks.Contains(link))
				rows[row].OutgoingLinks.Add(link);
		}

		/// <summary>
		/// Removes a link that ends at a row.
		/// </summary>
		public void RemoveRowIncomingLink(int row, DiagramLink link)
		{
			if (row >= 0 && row < rows.Count)
				rows[row].IncomingLinks.Remove(link);
		}

		/// <summary>
		/// Removes a link that starts at a row.
		/// </summary>
		public void RemoveRowOutgoingLink(int row, DiagramLink link)
		{
			if (row >= 0 && row < rows.Count)
				rows[row].OutgoingLinks.Remove(link);
		}

		public override List<DiagramLink> GetAllIncomingLinks()
		{
			List<DiagramLink> result = base.GetAllIncomingLinks();
			foreach (Row row in rows)
				foreach (DiagramLink link in row.IncomingLinks)
					if (!result.Contains(link))
						result.Add(link);
			return result;
		}

		public override List<DiagramLink> GetAllOutgoingLinks()
		{
			List<DiagramLink> result = base.GetAllOutgoingLinks();
			foreach (Row row in rows)
				foreach (DiagramLink link in row.OutgoingLinks)
					if (!result.Contains(link))
						result.Add(link);
			return result;
		}

		#endregion

		#region Drawing

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (customDraw == CustomDraw.Full)
			{
				if (Parent != null)
					Parent.RaiseDrawNode(this, graphics, Bounds, false);
				return;
			}

			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			using (GraphicsPath frame = CreateFramePath(shape, bounds))
			using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
			{
				if (options.EnableInterior)
				{
					IxvoTran.Drawing.Brush fill = EffectiveBrush;
					if (fill != null)
						using (GdiBrush brush = fill.CreateGdiBrush(bounds))
							graphics.FillPath(brush, frame);
				}

				RectangleF captionRect = new RectangleF(bounds.X, bounds.Y, bounds.Width,
					Math.Min(captionHeight, bounds.Height));
				IxvoTran.Drawing.Brush captionBack = EffectiveCaptionBackBrush;
				if (captionBack != null && captionRect.Height > 0 && options.EnableInterior)
				{
					var clipState = graphics.Save();
					graphics.SetClip(frame, CombineMode.Intersect);
					using (GdiBrush brush = captionBack.CreateGdiBrush(captionRect))
						graphics.FillRectangle(brush, captionRect);
					graphics.Restore(clipState);
				}

				if (image != null && options.EnableImages)
				{
					RectangleF imageRect = new RectangleF(bounds.X, bounds.Y + captionHeight,
						bounds.Width, Math.Max(0, bounds.Height - captionHeight));
					if (imagePadding.HasValue)
						imageRect = new RectangleF(imageRect.X + imagePadding.Value.Left, imageRect.Y + imagePadding.Value.Top,
							imageRect.Width - imagePadding.Value.Width, imageRect.Height - imagePadding.Value.Height);
					Utilities.DrawImage(graphics, image, imageRect, imageAlign);
				}

				DrawCells(graphics, options, bounds, pen);

				if (captionRect.Height > 0 && caption.Length > 0 && options.EnableText)
				{
					RectangleF textRect = captionRect;
					if (scrollable)
						textRect.Width = Math.Max(0, textRect.Width -
							TableScrollManipulator.GetScrollIconWidth(this));
					IxvoTran.Drawing.Brush textBrush = captionBrush ?? EffectiveTextBrush;
					using (GdiBrush brush = textBrush.CreateGdiBrush(textRect))
						graphics.DrawString(caption, EffectiveFont, brush, textRect, captionFormat);
				}

				if (captionRect.Height > 0 && captionRect.Height < bounds.Height)
					graphics.DrawLine(pen, bounds.Left, bounds.Top + captionHeight,
						bounds.Right, bounds.Top + captionHeight);
				graphics.DrawPath(pen, frame);
			}
			graphics.Restore(state);

			if (customDraw == CustomDraw.Additional && Parent != null)
				Parent.RaiseDrawNode(this, graphics, Bounds, false);
		}

		/// <summary>
		/// Draws the shown cells: fill, image, text and frame.
		/// </summary>
		private void DrawCells(IGraphics graphics, RenderOptions options, RectangleF bounds, Pen framePen)
		{
			if (rows.Count == 0 || columns.Count == 0)
				return;

			RectangleF rowsArea = new RectangleF(bounds.X, bounds.Y + captionHeight,
				bounds.Width, Math.Max(0, bounds.Height - captionHeight));
			var clip = graphics.Save();
			graphics.IntersectClip(rowsArea);

			IxvoTran.Drawing.Brush defaultTextBrush = EffectiveCellTextBrush;
			Font font = EffectiveFont;
			using (GdiPen light = new GdiPen(Color.White, 0))
			using (GdiPen dark = new GdiPen(Color.FromArgb(128, 128, 128), 0))
			{
				for (int r = 0; r < rows.Count; r++)
				{
					RectangleF rowBounds = GetRowBounds(r);
					if (rowBounds.Height <= 0)
						continue;

					if (r == highlightedRow && Parent != null && Parent.HighlightBrush != null)
						using (GdiBrush brush = Parent.HighlightBrush.CreateGdiBrush(rowBounds))
							graphics.FillRectangle(brush, rowBounds);

					for (int c = 0; c < columns.Count; c++)
					{
						Cell cell = this[c, r];
						if (cell.covered)
							continue;
						RectangleF cellRect = GetSpannedCellRect(r, c);
						if (cellRect.Width <= 0 || cellRect.Height <= 0)
							continue;
						if (offsetHeaderRows && !rows[r].Header && c == 0 && HasHeaderAbove(r))
						{
							float offset = Constants.GetTableHeaderOffset(MeasureUnit);
							cellRect.X += offset;
							cellRect.Width = Math.Max(0, cellRect.Width - offset);
						}

						if (cellCustomDraw == CustomDraw.Full)
						{
							if (Parent != null)
								Parent.RaiseDrawCell(this, c, r, graphics, cellRect);
							continue;
						}

						if (cell.Brush != null && options.EnableInterior)
							using (GdiBrush brush = cell.Brush.CreateGdiBrush(cellRect))
								graphics.FillRectangle(brush, cellRect);

						if (cell.Image != null && options.EnableImages)
						{
							RectangleF imageRect = cellRect;
							if (cell.ImagePadding.HasValue)
							{
								Thickness padding = cell.ImagePadding.Value;
								imageRect = new RectangleF(imageRect.X + padding.Left, imageRect.Y + padding.Top,
									imageRect.Width - padding.Width, imageRect.Height - padding.Height);
							}
							Utilities.DrawImage(graphics, cell.Image, imageRect, cell.ImageAlign);
						}

						if (cell.Text.Length > 0 && options.EnableText)
						{
							Thickness padding = cell.TextPadding;
							RectangleF textRect = new RectangleF(cellRect.X + padding.Left, cellRect.Y + padding.Top,
								Math.Max(0, cellRect.Width - padding.Width), Math.Max(0, cellRect.Height - padding.Height));
							IxvoTran.Drawing.Brush textBrush = cell.TextBrush ?? defaultTextBrush;
							using (GdiBrush brush = textBrush.CreateGdiBrush(textRect))
								graphics.DrawString(cell.Text, cell.Font ?? font, brush, textRect, cell.TextFormat);
						}

						switch (cellFrameStyle)
						{
							case CellFrameStyle.Simple:
								graphics.DrawRectangle(framePen, cellRect.X, cellRect.Y, cellRect.Width, cellRect.Height);
								break;
							case CellFrameStyle.System3D:
								graphics.DrawLine(light, cellRect.Left, cellRect.Bottom, cellRect.Left, cellRect.Top);
								graphics.DrawLine(light, cellRect.Left, cellRect.Top, cellRect.Right, cellRect.Top);
								graphics.DrawLine(dark, cellRect.Right, cellRect.Top, cellRect.Right, cellRect.Bottom);
								graphics.DrawLine(dark, cellRect.Right, cellRect.Bottom, cellRect.Left, cellRect.Bottom);
								break;
						}

						if (cellCustomDraw == CustomDraw.Additional && Parent != null)
							Parent.RaiseDrawCell(this, c, r, graphics, cellRect);
					}
				}
			}
			graphics.Restore(clip);
		}

		private bool HasHeaderAbove(int row)
		{
			for (int r = row - 1; r >= 0; r--)
				if (rows[r].Header)
					return true;
			return false;
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (!options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;

			RectangleF bounds = Bounds;
			bounds.Offset(ShadowOffsetX, ShadowOffsetY);
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}
			using (GraphicsPath path = CreateFramePath(shape, bounds))
			using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(bounds))
				graphics.FillPath(brush, path);
			graphics.Restore(state);
		}

		#endregion

		#region InplaceEditable

		string InplaceEditable.GetTextToEdit()
		{
			return caption;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Caption = newText;
		}

		RectangleF InplaceEditable.GetEditRect(DiagramItem item, PointF mousePosition)
		{
			RectangleF bounds = Bounds;
			return new RectangleF(bounds.X, bounds.Y, bounds.Width, captionHeight);
		}

		#endregion

		#region State and properties (undo)

		internal override DiagramItemProperties CreateProperties()
		{
			return new TableNodeProperties();
		}

		internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			TableNodeProperties p = (TableNodeProperties)props;
			p.CaptionHeight = captionHeight;
			p.FrameStyle = cellFrameStyle;
			p.ColumnWidth = columnWidth;
			p.CurrScrollRow = currentScrollRow;
			p.ConnectionStyle = connectionStyle;
			p.BackgroundImage = image;
			p.ImageAlignment = imageAlign;
			p.RowHeight = rowHeight;
			p.Scrollable = scrollable;
			p.CellShape = shape;
			p.CellTextBrush = cellTextBrush;
			p.CustomDrawer = customDraw;
			p.CellBrush = captionBackBrush;
		}

		internal override void RestoreProperties(DiagramItemProperties props)
		{
			TableNodeProperties p = (TableNodeProperties)props;
			captionHeight = p.CaptionHeight;
			cellFrameStyle = p.FrameStyle;
			columnWidth = p.ColumnWidth;
			connectionStyle = p.ConnectionStyle;
			image = p.BackgroundImage;
			imageAlign = p.ImageAlignment;
			rowHeight = p.RowHeight;
			shape = p.CellShape;
			cellTextBrush = p.CellTextBrush;
			customDraw = p.CustomDrawer;
			captionBackBrush = p.CellBrush;
			if (scrollable != p.Scrollable)
			{
				scrollable = p.Scrollable;
				UpdateScrollManipulator();
			}
			currentScrollRow = Math.Max(0, Math.Min(p.CurrScrollRow, rows.Count - 1));
			base.RestoreProperties(props);
		}

		#endregion

		#region Cloning

		public override DiagramItem Clone(bool clipboard)
		{
			TableNode copy = (TableNode)base.Clone(clipboard);
			copy.rows = rows.Clone(copy);
			copy.columns = columns.Clone(copy);
			copy.cells = cells.Clone(copy);
			copy.captionFormat = (StringFormat)captionFormat.Clone();
			copy.scrollManipulator = null;
			copy.ResetManipulators();
			copy.UpdateScrollManipulator();
			return copy;
		}

		#endregion

		#region Persistence

		internal override int GetClassId()
		{
			return 3;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(caption);
			context.SaveStringFormat(captionFormat);
			writer.Write(captionHeight);
			context.SaveBrush(captionBrush);
			context.SaveBrush(captionBackBrush);
			context.SaveBrush(cellTextBrush);
			writer.Write((int)cellFrameStyle);
			writer.Write((int)connectionStyle);
			writer.Write((int)customDraw);
			writer.Write((int)cellCustomDraw);
			writer.Write(columnWidth);
			writer.Write(rowHeight);
			context.SaveAnchorPattern(rowAnchorPattern);
			writer.Write(image != null);
			if (image != null)
				context.SaveImage(image);
			writer.Write((int)imageAlign);
			writer.Write(enableStyledText);
			writer.Write(scrollable);
			writer.Write(allowResizeColumns);
			writer.Write(allowResizeRows);
			writer.Write(offsetHeaderRows);
			writer.Write(currentScrollRow);
			writer.Write((int)shape);

			writer.Write(columns.Count);
			foreach (Column column in columns)
			{
				writer.Write(column.Width);
				writer.Write((int)column.ColumnStyle);
			}
			writer.Write(rows.Count);
			foreach (Row row in rows)
			{
				writer.Write(row.Height);
				writer.Write(row.Header);
				writer.Write(row.Expanded);
				context.SaveAnchorPattern(row.AnchorPattern);
			}
			foreach (Cell cell in cells)
				cell.SaveTo(writer, context);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			caption = reader.ReadString();
			captionFormat = context.LoadStringFormat() ?? captionFormat;
			captionHeight = reader.ReadSingle();
			captionBrush = context.LoadBrush();
			captionBackBrush = context.LoadBrush();
			cellTextBrush = context.LoadBrush();
			cellFrameStyle = (CellFrameStyle)reader.ReadInt32();
			connectionStyle = (TableConnectionStyle)reader.ReadInt32();
			customDraw = (CustomDraw)reader.ReadInt32();
			cellCustomDraw = (CustomDraw)reader.ReadInt32();
			columnWidth = reader.ReadSingle();
			rowHeight = reader.ReadSingle();
			rowAnchorPattern = context.LoadAnchorPattern();
			image = reader.ReadBoolean() ? context.LoadImage() : null;
			imageAlign = (ImageAlign)reader.ReadInt32();
			enableStyledText = reader.ReadBoolean();
			scrollable = reader.ReadBoolean();
			allowResizeColumns = reader.ReadBoolean();
			allowResizeRows = reader.ReadBoolean();
			offsetHeaderRows = reader.ReadBoolean();
			currentScrollRow = reader.ReadInt32();
			shape = (SimpleShape)reader.ReadInt32();

			columns = new ColumnCollection();
			int columnCount = reader.ReadInt32();
			for (int c = 0; c < columnCount; c++)
			{
				Column column = new Column(reader.ReadSingle());
				column.table = this;
				column.ColumnStyle = (ColumnStyle)reader.ReadInt32();
				columns.Add(column);
			}
			rows = new RowCollection();
			int rowCount = reader.ReadInt32();
			for (int r = 0; r < rowCount; r++)
			{
				Row row = new Row(reader.ReadSingle());
				row.Header = reader.ReadBoolean();
				row.Expanded = reader.ReadBoolean();
				row.AnchorPattern = context.LoadAnchorPattern();
				row.table = this;
				rows.Add(row);
			}
			cells = new CellCollection();
			for (int i = 0; i < rowCount * columnCount; i++)
			{
				Cell cell = new Cell(this);
				cell.LoadFrom(reader, context);
				cells.Add(cell);
			}
			ResetCoveredCells();
			scrollManipulator = null;
			UpdateScrollManipulator();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(caption, "Caption", xmlElement);
			context.WriteStringFormat(captionFormat, "CaptionFormat", xmlElement);
			context.WriteFloat(captionHeight, "CaptionHeight", xmlElement);
			context.WriteBrush(captionBrush, "CaptionBrush", xmlElement);
			context.WriteBrush(captionBackBrush, "CaptionBackBrush", xmlElement);
			context.WriteBrush(cellTextBrush, "CellTextBrush", xmlElement);
			context.WriteEnum(cellFrameStyle, "CellFrameStyle", xmlElement);
			context.WriteEnum(connectionStyle, "ConnectionStyle", xmlElement);
			context.WriteFloat(columnWidth, "ColumnWidth", xmlElement);
			context.WriteFloat(rowHeight, "RowHeight", xmlElement);
			context.WriteBool(scrollable, "Scrollable", xmlElement);
			context.WriteInt(currentScrollRow, "CurrentScrollRow", xmlElement);
			context.WriteEnum(shape, "Shape", xmlElement);

			XmlElement columnsElement = context.AddChildElement("Columns", xmlElement);
			foreach (Column column in columns)
			{
				XmlElement element = context.AddChildElement("Column", columnsElement);
				context.WriteFloat(column.Width, "Width", element);
				context.WriteEnum(column.ColumnStyle, "ColumnStyle", element);
			}
			XmlElement rowsElement = context.AddChildElement("Rows", xmlElement);
			foreach (Row row in rows)
			{
				XmlElement element = context.AddChildElement("Row", rowsElement);
				context.WriteFloat(row.Height, "Height", element);
				context.WriteBool(row.Header, "Header", element);
				context.WriteBool(row.Expanded, "Expanded", element);
			}
			XmlElement cellsElement = context.AddChildElement("Cells", xmlElement);
			foreach (Cell cell in cells)
				cell.SaveToXml(context.AddChildElement("Cell", cellsElement), context);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			caption = context.ReadString("Caption", xmlElement) ?? "";
			captionFormat = context.ReadStringFormat("CaptionFormat", xmlElement) ?? captionFormat;
			captionHeight = context.ReadFloat("CaptionHeight", xmlElement);
			captionBrush = context.ReadBrush("CaptionBrush", xmlElement);
			captionBackBrush = context.ReadBrush("CaptionBackBrush", xmlElement);
			cellTextBrush = context.ReadBrush("CellTextBrush", xmlElement);
			cellFrameStyle = (CellFrameStyle)context.ReadEnum("CellFrameStyle", xmlElement, cellFrameStyle);
			connectionStyle = (TableConnectionStyle)context.ReadEnum("ConnectionStyle", xmlElement, connectionStyle);
			columnWidth = context.ReadFloat("ColumnWidth", xmlElement);
			rowHeight = context.ReadFloat("RowHeight", xmlElement);
			scrollable = context.ReadBool("Scrollable", xmlElement);
			shape = (SimpleShape)context.ReadEnum("Shape", xmlElement, SimpleShape.Rectangle);

			columns = new ColumnCollection();
			XmlElement columnsElement = context.SelectNode(xmlElement, "Columns");
			if (columnsElement != null)
				foreach (XmlElement element in context.SelectNodes(columnsElement, "Column"))
				{
					Column column = new Column(context.ReadFloat("Width", element));
					column.table = this;
					column.ColumnStyle = (ColumnStyle)context.ReadEnum("ColumnStyle", element, ColumnStyle.FixedWidth);
					columns.Add(column);
				}
			rows = new RowCollection();
			XmlElement rowsElement = context.SelectNode(xmlElement, "Rows");
			if (rowsElement != null)
				foreach (XmlElement element in context.SelectNodes(rowsElement, "Row"))
				{
					Row row = new Row(context.ReadFloat("Height", element));
					row.Header = context.ReadBool("Header", element);
					row.Expanded = context.ReadBool("Expanded", element, true);
					row.table = this;
					rows.Add(row);
				}
			cells = new CellCollection();
			XmlElement cellsElement = context.SelectNode(xmlElement, "Cells");
			if (cellsElement != null)
				foreach (XmlElement element in context.SelectNodes(cellsElement, "Cell"))
				{
					Cell cell = new Cell(this);
					cell.LoadFromXml(element, context);
					cells.Add(cell);
				}
			while (cells.Count < rows.Count * columns.Count)
				cells.Add(new Cell(this));
			currentScrollRow = Math.Max(0, Math.Min(context.ReadInt("CurrentScrollRow", xmlElement), rows.Count - 1));
			ResetCoveredCells();
			scrollManipulator = null;
			UpdateScrollManipulator();
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("caption", caption);
			obj.Add("captionHeight", captionHeight);
			obj.Add("columnWidth", columnWidth);
			obj.Add("rowHeight", rowHeight);
			obj.Add("scrollable", scrollable);
			obj.Add("cellFrameStyle", (int)cellFrameStyle);
			obj.Add("connectionStyle", (int)connectionStyle);

			ArrayList columnArray = new ArrayList();
			foreach (Column column in columns)
				columnArray.Add(column.Width);
			obj.Add("columns", new JsonValue(columnArray));
			ArrayList rowArray = new ArrayList();
			foreach (Row row in rows)
				rowArray.Add(row.Height);
			obj.Add("rows", new JsonValue(rowArray));
			ArrayList cellArray = new ArrayList();
			foreach (Cell cell in cells)
				cellArray.Add(cell.SaveToJson(context));
			obj.Add("cells", new JsonValue(cellArray));
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("caption") != null)
				caption = (string)obj["caption"];
			if (obj.GetValue("captionHeight") != null)
				captionHeight = (float)(double)obj["captionHeight"];
			if (obj.GetValue("columnWidth") != null)
				columnWidth = (float)(double)obj["columnWidth"];
			if (obj.GetValue("rowHeight") != null)
				rowHeight = (float)(double)obj["rowHeight"];
			if (obj.GetValue("scrollable") != null)
				scrollable = (bool)obj["scrollable"];
			if (obj.GetValue("cellFrameStyle") != null)
				cellFrameStyle = (CellFrameStyle)(int)obj["cellFrameStyle"];
			if (obj.GetValue("connectionStyle") != null)
				connectionStyle = (TableConnectionStyle)(int)obj["connectionStyle"];

			if (obj.GetValue("columns") != null)
			{
				columns = new ColumnCollection();
				foreach (object width in obj["columns"].ToArrayList())
				{
					Column column = new Column(JsonPersistContext.ToSingle(width));
					column.table = this;
					columns.Add(column);
				}
			}
			if (obj.GetValue("rows") != null)
			{
				rows = new RowCollection();
				foreach (object height in obj["rows"].ToArrayList())
				{
					Row row = new Row(JsonPersistContext.ToSingle(height));
					row.table = this;
					rows.Add(row);
				}
			}
			cells = new CellCollection();
			if (obj.GetValue("cells") != null)
				foreach (object item in obj["cells"].ToArrayList())
				{
					Cell cell = new Cell(this);
					JsonObject cellObj = item as JsonObject;
					if (cellObj != null)
						cell.LoadFromJson(cellObj, context);
					cells.Add(cell);
				}
			while (cells.Count < rows.Count * columns.Count)
				cells.Add(new Cell(this));
			ResetCoveredCells();
			scrollManipulator = null;
			UpdateScrollManipulator();
		}

		#endregion
	}
}
