using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Represents a tree-like hierarchical structure of headers and contains a two-dimensional array of cells.
	/// </summary>
	public class Grid : INotifyPropertyChanged
	{
		/// <summary>
		/// The master header is the hidden root of the column tree or the row tree. It forwards
		/// child notifications to the grid as events.
		/// </summary>
		internal sealed class MasterHeader : Header
		{
			public event NotifyHeaderHandler HeaderAdded;
			public event NotifyHeaderHandler HeaderRemoved;
			public event EventHandler HeaderSizeChanged;
			public event NotifyHeaderDimentionHandler HeaderWidthChanged;
			public event NotifyHeaderDimentionHandler HeaderHeightChanged;

			private Grid grid;
			private bool isRowHeader;

            public MasterHeader()
            {
            }

			public MasterHeader(Grid grid, bool isRowHeader)
			{
				this.grid = grid;
				this.isRowHeader = isRowHeader;
			}

			internal void SetGrid(Grid grid)
			{
				this.grid = grid;
			}

			internal override void NotifyHeaderAdded(Header header)
			{
				base.NotifyHeaderAdded (header);
				if (HeaderAdded != null)
					HeaderAdded(header);
			}

			internal override void NotifyHeaderRemoved(Header header)
			{
				base.NotifyHeaderRemoved (header);
				if (HeaderRemoved != null)
					HeaderRemoved(header);
			}

			internal override void NotifySizeChanged(Header header)
			{
				base.NotifySizeChanged (header);
				if (HeaderSizeChanged != null)
					HeaderSizeChanged(this, EventArgs.Empty);
			}

			internal override void NotifyWidthChanged(Header header, double oldWidth)
			{
				base.NotifyWidthChanged (header, oldWidth);
				if (HeaderWidthChanged != null)
					HeaderWidthChanged(header, oldWidth);
			}

			internal override void NotifyHeightChanged(Header header, double oldHeight)
			{
				base.NotifyHeightChanged (header, oldHeight);
				if (HeaderHeightChanged != null)
					HeaderHeightChanged(header, oldHeight);
			}

			public override bool IsColumnHeader
			{
				get { return !isRowHeader; }
			}

			public override bool IsRowHeader
			{
				get { return isRowHeader; }
			}

			/// <summary>
			/// The master header takes its minimum size from the grid, so MinHeaderSize changes
			/// apply here.
			/// </summary>
			internal override double MinSize
			{
				get { return grid.MinHeaderSize; }
			}
		}

		internal delegate void NotifyHeaderHandler(Header header);
		internal delegate void NotifyHeaderDimentionHandler(Header header, double oldValue);

		private MasterHeader columnHeader;
		private MasterHeader rowHeader;
		private Header topLeftArea;
		private Visibility topLeftAreaVisibility;
		private CellMatrix cells;
		private double leftMargin;
		private double topMargin;
		private double minHeaderSize;
		private Diagram parent;
		private bool hookHeaders;
		private bool headersOnTop;
		private bool allowResizeHeaders;
		private double[] rowWidths;
		private double[] columnHeights;
		private bool initializing;

		internal Grid(Diagram parent)
		{
            columnHeader = new MasterHeader(this, false);
            columnHeader.HeaderAdded += new NotifyHeaderHandler(OnColumnHeaderAdded);
			columnHeader.HeaderRemoved += new NotifyHeaderHandler(OnColumnHeaderRemoved);
			columnHeader.HeaderSizeChanged += new EventHandler(OnHeaderSizeChanged);
			columnHeader.HeaderWidthChanged += new NotifyHeaderDimentionHandler(OnColumnHeaderWidthChanged);
			columnHeader.HeaderHeightChanged += new NotifyHeaderDimentionHandler(OnColumnHeaderHeightChanged);
            rowHeader = new MasterHeader(this, true);
            rowHeader.HeaderAdded += new NotifyHeaderHandler(OnRowHeaderAdded);
			rowHeader.HeaderRemoved += new NotifyHeaderHandler(OnRowHeaderRemoved);
			rowHeader.HeaderSizeChanged += new EventHandler(OnHeaderSizeChanged);
			rowHeader.HeaderWidthChanged += new NotifyHeaderDimentionHandler(OnRowHeaderWidthChanged);
			rowHeader.HeaderHeightChanged += new NotifyHeaderDimentionHandler(OnRowHeaderHeightChanged);
            topLeftArea = new Header();
			topLeftAreaVisibility = Visibility.Collapsed;
			cells = new CellMatrix();
			leftMargin = 0;
			topMargin = 0;
			minHeaderSize = 40;
			this.parent = parent;
			headersOnTop = true;
			allowResizeHeaders = true;
			rowWidths = new double[0];
			columnHeights = new double[0];
		}

		internal void SaveToXml(XElement element, XmlPersistContext context)
		{
			context.WriteFloat(leftMargin, "LeftMargin", element);
			context.WriteFloat(topMargin, "TopMargin", element);
			context.WriteFloat(minHeaderSize, "MinHeaderSize", element);
			context.WriteBool(hookHeaders, "HookHeaders", element);
			context.WriteBool(headersOnTop, "HeadersOnTop", element);
			context.WriteFloatArray(rowWidths, "RowWidths", "Width", element);
			context.WriteFloatArray(columnHeights, "ColumnHeights", "Height", element);
			context.WriteBool(allowResizeHeaders, "AllowResizeHeaders", element);

			if (topLeftAreaVisibility == Visibility.Visible)
			{
				if (topLeftArea.Style != null)
				{
					XElement cornerStyle = context.AddChildElement("CornerStyle", element);
					topLeftArea.Style.SaveToXml(cornerStyle, context);
				}
			}

			XElement columns = context.AddChildElement("Columns", element);
			columnHeader.SaveToXml(columns, context);

			XElement rows = context.AddChildElement("Rows", element);
			rowHeader.SaveToXml(rows, context);

			XElement cellMatrix = context.AddChildElement("Cells", element);
			cells.SaveToXml(cellMatrix, context);
		}

		internal void LoadFromXml(XElement element, XmlPersistContext context)
		{
			// Header add events during loading skip Invalidated while this flag is set. One
			// Invalidated follows once loading is complete.
			initializing = true;

			leftMargin = context.ReadFloat("LeftMargin", element);
			topMargin = context.ReadFloat("TopMargin", element);
			minHeaderSize = context.ReadFloat("MinHeaderSize", element);
			hookHeaders = context.ReadBool("HookHeaders", element);
			headersOnTop = context.ReadBool("HeadersOnTop", element);
			rowWidths = context.ReadFloatArray("RowWidths", "Width", element);
			columnHeights = context.ReadFloatArray("ColumnHeights", "Height", element);
			allowResizeHeaders = context.ReadBool("AllowResizeHeaders", element);

			XElement cornerStyle = element.SelectSingleNode("CornerStyle");
			if (cornerStyle != null)
			{
				// A corner style is written only when the corner is visible, so its presence on
				// load implies visibility.
				TopLeftAreaStyle = new Style();
				TopLeftAreaStyle.LoadFromXml(cornerStyle, context);
				topLeftAreaVisibility = Visibility.Visible;
			}
			else
			{
				topLeftAreaVisibility = Visibility.Collapsed;
			}

			XElement columns = element.SelectSingleNode("Columns");
			columnHeader.LoadFromXml(columns, context);

			XElement rows = element.SelectSingleNode("Rows");
			rowHeader.LoadFromXml(rows, context);

			XElement cellMatrix = element.SelectSingleNode("Cells");
			cells.LoadFromXml(cellMatrix, context);

			initializing = false;
			OnInvalidated(EventArgs.Empty);
		}

		// The callback for RenderHeaders, UpdateHeaders and GetHeaderFromPoint is respectively
		// RenderHeader, UpdateHeader and HitTestHeader
		private void ProcessColumnHeaders(ProcessHeaderCallback callback, double scrollX, double scrollY, object customData)
		{
			double scrollTop = this.TotalColumnHeight;
			double scrollLeft = this.TotalRowWidth;
			int hdepth = this.ColumnDepth;

			double nextTop = 0;
			// Begin at the top of the header tree and move down with a row
			// of headers on each iteration until all headers have been processed and
			// there is no header left on the next row.
			List<object> subHeaders = new List<object>(); // subheaders on the current line of processing
			Hashtable subTopMap = new Hashtable(); // maps subheaders to their top coordinates

			// start with the top level headers under MasterHeader
			foreach (Header subHeader in columnHeader.SubHeaders)
			{
				subHeaders.Add(subHeader);
				subTopMap.Add(subHeader, nextTop);
			}

			// repeat until no more headers are found
			double currTotalHeight;
			// Each pass lays out one depth level. nextTop grows by that level's height after the
			// pass, so level 2 starts at the height of level 0 plus the height of level 1.
			for (int level = 0; subHeaders.Count > 0; nextTop += currTotalHeight, level++)
			{
				double currLeft = scrollLeft;
				currTotalHeight = GetColumnLevelHeight(level);

				// collect next line of subheaders (subheaders of the current line)
				List<object> nextSubHeaders = new List<object>();
				// maps next line of subheaders to their top coordinates
				Hashtable nextSubTopMap = new Hashtable();

				foreach (object o in subHeaders)
				{
					Header subHeader = (Header)o;

					// the line of headers includes a header with no subheaders and the
					// current header is not a leaf on the deepest level - carry the current
					// header over to the next line and continue
					if (subHeader.SubHeaders.Count == 0 && level != hdepth - 1)
					{
						nextSubHeaders.Add(subHeader);
						nextSubTopMap.Add(subHeader, (double)subTopMap[subHeader]);
						currLeft += subHeader.Width;
						continue;
					}

					// size and position the current header
					double subTop = (double)subTopMap[subHeader];
					// The height runs from the header's recorded top down to the bottom of the
					// current level. A carried-over leaf therefore covers all the levels it
					// skipped.
					Rect bounds = new Rect(currLeft, subTop, subHeader.Width, nextTop + currTotalHeight - subTop);

					// if we are offscreen scroll up for the calculation
					bounds.Y += scrollY;

					callback(subHeader, bounds, customData);

					// the subheaders of the current header are processed on the next line
					foreach (Header subSubHeader in subHeader.SubHeaders)
					{
						nextSubHeaders.Add(subSubHeader);
						nextSubTopMap.Add(subSubHeader, nextTop + currTotalHeight);
					}

					currLeft += subHeader.Width;
				}

				subHeaders = nextSubHeaders;
				subTopMap = nextSubTopMap;
			} // for each row
		}

		// The callback for RenderHeaders, UpdateHeaders and GetHeaderFromPoint is respectively
		// RenderHeader, UpdateHeader and HitTestHeader
		private void ProcessRowHeaders(ProcessHeaderCallback callback, double scrollX, double scrollY, object customData)
		{
			double scrollTop = this.TotalColumnHeight;
			double scrollLeft = this.TotalRowWidth;
			int hdepth = this.RowDepth;

			double nextLeft = 0;
			// Begin at the left of the header tree and move right with a column
			// of headers on each iteration until all headers have been processed and
			// there is no header left on the next column.
			List<object> subHeaders = new List<object>();
			Hashtable subLeftMap = new Hashtable();

			// start with the top level headers under MasterHeader
			foreach (Header subHeader in rowHeader.SubHeaders)
			{
				subHeaders.Add(subHeader);
				subLeftMap.Add(subHeader, nextLeft);
			}

			// repeat until no more headers are found
			double currTotalWidth;
			for (int level = 0; subHeaders.Count > 0; nextLeft += currTotalWidth, level++)
			{
				// Row headers start below the whole column header block, so each row lines up with
				// its cells. Column headers in turn start right of the row header block.
				double currTop = scrollTop;
				currTotalWidth = GetRowLevelWidth(level);

				List<object> nextSubHeaders = new List<object>();
				Hashtable nextSubLeftMap = new Hashtable();

				// process current line of headers
				foreach (object o in subHeaders)
				{
					Header subHeader = (Header)o;

					// the line of headers includes a header with no subheaders and the
					// current header is not a leaf on the deepest level - carry the current
					// header over to the next line and continue
					if (subHeader.SubHeaders.Count == 0 && level != hdepth - 1)
					{
						nextSubHeaders.Add(subHeader);
						nextSubLeftMap.Add(subHeader, (double)subLeftMap[subHeader]);
						currTop += subHeader.Height;
						continue;
					}

					// size and position the current header
					double subLeft = (double)subLeftMap[subHeader];
					// The width runs from the header's recorded left to the right edge of the
					// current level, so a carried-over leaf fills all the skipped levels.
					Rect bounds = new Rect(subLeft, currTop, nextLeft + currTotalWidth - subLeft, subHeader.Height);

					// if we are offscreen scroll right for the calculation
					bounds.X += scrollX;

					callback(subHeader, bounds, customData);

					// the subheaders of the current header are processed on the next line
					foreach (Header subSubHeader in subHeader.SubHeaders)
					{
						nextSubHeaders.Add(subSubHeader);
						nextSubLeftMap.Add(subSubHeader, nextLeft + currTotalWidth);
					}

					currTop += subHeader.Height;
				}

				subHeaders = nextSubHeaders;
				subLeftMap = nextSubLeftMap;
			}
		}

		internal void RenderHeaders(Canvas target)
		{
			RenderCallbackData customData = new RenderCallbackData(target);
			ProcessHeaderCallback callback = RenderHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessColumnHeaders(callback, scrollX, scrollY, customData);
			ProcessRowHeaders(callback, scrollX, scrollY, customData);
			RenderTopLeftArea(target, scrollX, scrollY);
		}

		internal void RenderColumnHeaders(Canvas target, bool renderTopLeftArea)
		{
			RenderCallbackData customData = new RenderCallbackData(target);
			ProcessHeaderCallback callback = RenderHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessColumnHeaders(callback, scrollX, scrollY, customData);
			if (renderTopLeftArea)
				RenderTopLeftArea(target, scrollX, scrollY);
		}

		internal void RenderRowHeaders(Canvas target, bool renderTopLeftArea)
		{
			RenderCallbackData customData = new RenderCallbackData(target);
			ProcessHeaderCallback callback = RenderHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessRowHeaders(callback, scrollX, scrollY, customData);
			if (renderTopLeftArea)
				RenderTopLeftArea(target, scrollX, scrollY);
		}

		internal void UpdateHeaders()
		{
			ProcessHeaderCallback callback = UpdateHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessColumnHeaders(callback, scrollX, scrollY, null);
			ProcessRowHeaders(callback, scrollX, scrollY, null);
			UpdateTopLeftArea(scrollX, scrollY);
		}

		private void RenderTopLeftArea(Canvas target, double x, double y)
		{
			LaneGridHeaderPresenter headerPresenter = new LaneGridHeaderPresenter();
			headerPresenter.DataContext = topLeftArea;
			// The corner presenter binds its visibility to the grid, so later
			// TopLeftAreaVisibility changes apply without a re-render.
			headerPresenter.SetBinding(UIElement.VisibilityProperty, new Binding() { Path = new PropertyPath("TopLeftAreaVisibility"), Source = this });
			headerPresenter.SetBinding(Canvas.LeftProperty, new Binding() { Path = new PropertyPath("ActualX"), Source = topLeftArea });
			headerPresenter.SetBinding(Canvas.TopProperty, new Binding() { Path = new PropertyPath("ActualY"), Source = topLeftArea });
			headerPresenter.SetBinding(FrameworkElement.WidthProperty, new Binding() { Path = new PropertyPath("ActualWidth"), Source = topLeftArea });
			headerPresenter.SetBinding(FrameworkElement.HeightProperty, new Binding() { Path = new PropertyPath("ActualHeight"), Source = topLeftArea });
			target.Children.Add(headerPresenter);

			UpdateTopLeftArea(x, y);
		}

		private void UpdateTopLeftArea(double x, double y)
		{
			double scrollTop = this.TotalColumnHeight;
			double scrollLeft = this.TotalRowWidth;

			topLeftArea.ActualX = x;
			topLeftArea.ActualY = y;

			topLeftArea.ActualWidth = scrollLeft;
			topLeftArea.ActualHeight = scrollTop;
		}

		private void RenderHeader(Header header, Rect bounds, object customData)
		{
			RenderCallbackData renderCustomData = customData as RenderCallbackData;
			Canvas target = renderCustomData.Target;

			LaneGridHeaderPresenter headerPresenter = new LaneGridHeaderPresenter();
			headerPresenter.DataContext = header;
			headerPresenter.SetBinding(Canvas.LeftProperty, new Binding() { Path = new PropertyPath("ActualX"), Source = header });
			headerPresenter.SetBinding(Canvas.TopProperty, new Binding() { Path = new PropertyPath("ActualY"), Source = header });
			headerPresenter.SetBinding(FrameworkElement.WidthProperty, new Binding() { Path = new PropertyPath("ActualWidth"), Source = header });
			headerPresenter.SetBinding(FrameworkElement.HeightProperty, new Binding() { Path = new PropertyPath("ActualHeight"), Source = header });
			target.Children.Add(headerPresenter);
			// Presenters bind to the header's Actual* values, which UpdateHeaders fills in.
			// Rendering only creates the visuals.
			parent.RaiseLaneGridHeaderCreated(header, headerPresenter);
		}

		private void UpdateHeader(Header header, Rect bounds, object customData)
		{
			header.ActualX = bounds.X;
			header.ActualY = bounds.Y;
			header.ActualWidth = bounds.Width;
			header.ActualHeight = bounds.Height;
		}

		internal void RenderCells(Canvas target)
		{
			for (int c = 0; c < this.ColumnCount; c++)
			{
				for (int r = 0; r < this.RowCount; r++)
				{
					ICell cell = cells[c, r];
					LaneGridCellPresenter cellPresenter = new LaneGridCellPresenter();
					cellPresenter.DataContext = cell;
					cellPresenter.SetBinding(Canvas.LeftProperty, new Binding() { Path = new PropertyPath("ActualX"), Source = cell });
					cellPresenter.SetBinding(Canvas.TopProperty, new Binding() { Path = new PropertyPath("ActualY"), Source = cell });
					cellPresenter.SetBinding(FrameworkElement.WidthProperty, new Binding() { Path = new PropertyPath("ActualWidth"), Source = cell });
					cellPresenter.SetBinding(FrameworkElement.HeightProperty, new Binding() { Path = new PropertyPath("ActualHeight"), Source = cell });
					target.Children.Add(cellPresenter);
					parent.RaiseLaneGridCellCreated(cell, cellPresenter);
				}
			}
		}

		internal void UpdateCells()
		{
			double totalColumnHeight = TotalColumnHeight;
			double totalRowWidth = TotalRowWidth;

			double currLeft = totalRowWidth;
			for (int c = 0; c < ColumnCount; c++)
			{
				Header column = GetColumn(c);
				double currTop = totalColumnHeight;
				for (int r = 0; r < RowCount; r++)
				{
					Header row = GetRow(r);
					ICell cell = cells[c, r];
					// This cast assumes the matrix holds Cell instances.
					UpdateCell(cell as Cell, new Rect(currLeft, currTop, column.Width, row.Height));
					currTop += row.Height;
				}

				currLeft += column.Width;
			}
		}

		private void UpdateCell(Cell cell, Rect bounds)
		{
			cell.ActualX = bounds.X;
			cell.ActualY = bounds.Y;
			cell.ActualWidth = bounds.Width;
			cell.ActualHeight = bounds.Height;
		}

		/// <summary>
		/// Inserts a new header before or after another header.
		/// </summary>
		/// <param name="header">The existing header, before or after which a new header will be inserted.</param>
		/// <param name="after">A value that determines if the new header will be inserted after the provided header.</param>
		/// <returns>The inserted header.</returns>
		public Header Insert(Header header, bool after)
		{
            Header parent = header.Parent;
			if (parent == null)
				return null;

			int index = parent.SubHeaders.IndexOf(header);
			if (index == -1)
				return null;

            Header inserted = new Header();
            parent.SubHeaders.Insert(index + (after ? 1 : 0), inserted);

			return inserted;
		}

		/// <summary>
		/// Inserts a new header after another header.
		/// </summary>
		/// <param name="header">The existing header after which a new header will be inserted.</param>
		/// <returns>The inserted header.</returns>
		public Header InsertAfter(Header header)
		{
			return Insert(header, true);
		}

		/// <summary>
		/// Inserts a new header prior to another header.
		/// </summary>
		/// <param name="header">The existing header prior to which a new header will be inserted.</param>
		/// <returns>The inserted header.</returns>
		public Header InsertBefore(Header header)
		{
			return Insert(header, false);
		}

		/// <summary>
		/// Locates a column with the specified title.
		/// </summary>
		/// <param name="title">The title of the column to locate.</param>
		/// <returns>The column that was found or null.</returns>
		public Header FindColumn(string title)
		{
			return FindHeader(columnHeader.SubHeaders, title);
		}

		/// <summary>
		/// Locates a row with the specified title.
		/// </summary>
		/// <param name="title">The title of the row to locate.</param>
		/// <returns>The row that was found or null.</returns>
		public Header FindRow(string title)
		{
			return FindHeader(rowHeader.SubHeaders, title);
		}

		/// <summary>
		/// Returns the column header at the given 0-based index.
		/// </summary>
		/// <param name="index">The 0-based index of a column.</param>
		/// <returns>The column at 0-based index.</returns>
		public Header GetColumn(int index)
		{
			return GetHeader(columnHeader.SubHeaders, index);
		}

		/// <summary>
		/// Returns the row header at the given 0-based index.
		/// </summary>
		/// <param name="index">The 0-based index of a row.</param>
		/// <returns>The row at 0-based index.</returns>
		public Header GetRow(int index)
		{
			return GetHeader(rowHeader.SubHeaders, index);
		}

		private void HitTestHeader(Header header, Rect bounds, object customData)
		{
			HitTestCallbackData htcd = customData as HitTestCallbackData;
			// The last header that contains the point wins. Row headers are tested after column
			// headers.
			if (bounds.Contains(htcd.TestPoint))
			{
				htcd.HitHeader = header;
				htcd.HeaderBounds = bounds;
			}
		}

		/// <summary>
		/// Returns the header at specified point together with its bounds.
		/// </summary>
		/// <param name="point">The point in local space.</param>
		/// <param name="headerBounds">Returns the bounds of the header that has been hit.</param>
		/// <returns>The header at the specified point or null.</returns>
		public Header GetHeaderFromPoint(Point point, ref Rect headerBounds)
		{
			HitTestCallbackData htcd = new HitTestCallbackData(point);
			ProcessHeaderCallback callback = HitTestHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessColumnHeaders(callback, scrollX, scrollY, htcd);
			ProcessRowHeaders(callback, scrollX, scrollY, htcd);
			headerBounds = htcd.HeaderBounds;
			return htcd.HitHeader;
		}

		/// <summary>
		/// Returns the row header at specified point together with its bounds.
		/// </summary>
		/// <param name="point">The point in local space.</param>
		/// <param name="headerBounds">Returns the bounds of the header that has been hit.</param>
		/// <returns>The header at the specified point or null.</returns>
		internal Header GetRowHeaderFromPoint(Point point, ref Rect headerBounds)
		{
			HitTestCallbackData htcd = new HitTestCallbackData(point);
			ProcessHeaderCallback callback = HitTestHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessRowHeaders(callback, scrollX, scrollY, htcd);
			headerBounds = htcd.HeaderBounds;
			return htcd.HitHeader;
		}

		/// <summary>
		/// Returns the column header at specified point together with its bounds.
		/// </summary>
		/// <param name="point">The point in local space.</param>
		/// <param name="headerBounds">Returns the bounds of the header that has been hit.</param>
		/// <returns>The header at the specified point or null.</returns>
		internal Header GetColumnHeaderFromPoint(Point point, ref Rect headerBounds)
		{
			HitTestCallbackData htcd = new HitTestCallbackData(point);
			ProcessHeaderCallback callback = HitTestHeader;
			double scrollX = 0;
			double scrollY = 0;
			ProcessColumnHeaders(callback, scrollX, scrollY, htcd);
			headerBounds = htcd.HeaderBounds;
			return htcd.HitHeader;
		}

		public ICell GetCellFromPoint(Point point, ref Rect cellBounds)
		{
			double x = point.X - this.TotalRowWidth;
			double y = point.Y - this.TotalColumnHeight;
			double width = 0;
			double height = 0;

			// Points above or left of the cell area, inside the headers, hit no cell.
			if (x < 0 || y < 0)
				return null;

			int c = -1;
			int r = -1;

			// A point past the last column or row leaves c or r at -1, and null is returned.
			for (int i = 0; i < cells.ColumnCount; i++)
			{
				width = GetColumn(i).Width;
				x -= width;
				if (x < 0)
				{
					c = i;
					break;
				}
			}

			for (int i = 0; i < cells.RowCount; i++)
			{
				height = GetRow(i).Height;
				y -= height;
				if (y < 0)
				{
					r = i;
					break;
				}
			}

			if (c >= 0 && r >= 0)
			{
				// At the break, x is the negative overshoot into the hit column. point.X - x -
				// width gives the column's left edge, and the same holds for y.
				cellBounds = new Rect(point.X - x - width, point.Y - y - height, width, height);
				return cells[c, r];
			}
			else
				return null;
		}

		public int GetCellColumn(ICell cell)
		{
			for (int c = 0; c < this.ColumnCount; c++)
			{
				for (int r = 0; r < this.RowCount; r++)
				{
					if (cells[c, r] == cell)
						return c;
				}
			}
			return -1;
		}

		public int GetCellRow(ICell cell)
		{
			for (int c = 0; c < this.ColumnCount; c++)
			{
				for (int r = 0; r < this.RowCount; r++)
				{
					if (cells[c, r] == cell)
						return r;
				}
			}
			return -1;
		}

		public int GetColumnIndex(Header column)
		{
			// Only leaves have a cell column. A parent header returns -1.
			if (column.SubHeaders.Count > 0)
				return -1;

			return GetIndex(column);
		}

		public int GetRowIndex(Header row)
		{
			if (row.SubHeaders.Count > 0)
				return -1;

			return GetIndex(row);
		}

		private void OnColumnHeaderAdded(Header header)
		{
			int columnIndex = GetIndex(header);

			int count = header.DeepChildCount;
			// When the parent has just received its first child, that parent was already a leaf
			// column. The new subtree therefore replaces one existing column, and one fewer column
			// is inserted. Master children are always new columns.
			if (header.Parent.SubHeaders.Count == 1)
			{
				// the parent header has no subheaders
				// don't add a new column for the empty subheader if its master
				// since zero-children headers at level 1 are displayed
				if (header.Parent != columnHeader)
					count--;
			}

			// Cells are inserted before any sizing or bounds work, so that the matrix indices
			// match the new leaf layout.
			cells.InsertColumns(columnIndex, count);

			// See if the depth of the grid has increased because we added a child to a leaf.
			// In this case rows are added to every cell right after the newly inserted column
			// and before the original lefmost column. We need to notify for changes in bounds
			// for all such expanded cells.

			Hashtable oldBounds = new Hashtable();
			Header leaf = header;
			// The loop walks to the last leaf of the new subtree. The columns after that leaf are
			// the ones whose bounds may shift.
			for (; leaf.SubHeaders.Count > 0; leaf = leaf.SubHeaders[leaf.SubHeaders.Count - 1])
				continue;

			int expandStart = GetIndex(leaf);
			// If the new header sets the grid depth, the column header block gets taller and every
			// cell moves. expandStart becomes -1 so that the loop caches all columns.
			if (GetColumnDepth(null) != GetColumnDepth(header))
				expandStart = -1;

			// cache old bounds
			for (int c = expandStart + 1; c < this.ColumnCount; c++)
			{
				for (int r = 0; r < this.RowCount; r++)
				{
					ICell cell = cells[c, r];
					Rect oldb = GetCellBounds(cell);
					oldBounds[cell] = oldb;
				}
			}

			// a new leaf has been created - ensure new and old cells have correct width and height

			// collapse of a master header caused by zero-children header at level 1

			if (header.Parent.SubHeaders.Count == 1)
				header.EnsureWidth(Math.Max(minHeaderSize, header.Parent.Width));
			else
				// or a header with siblings is being created
				header.EnsureWidth(minHeaderSize);

			// A new header without a height gets a default of 20, so its level has a nonzero
			// height.
			if (header.Height == 0)
				header.SetHeight(20.0);

			// invalidate cell bounds
			if (ShouldRaiseCellBoundsChanged())
			{
				foreach (Object k in oldBounds.Keys)
				{
					ICell cell = k as ICell;
					Rect oldb = (Rect)oldBounds[cell];
					Rect newb = GetCellBounds(cell);
					OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldb, newb));
				}
			}

			if (!initializing)
				OnInvalidated(EventArgs.Empty);
		}

		private void OnColumnHeaderRemoved(Header header)
		{
			int columnIndex = GetIndex(header);

			// See if the depth of the grid will decrease as a result of removing this column.
			// In this case rows should be removed from every cell after the column that is
			// the last column of the last child column and which is removed, and before the
			// original lefmost column.

			Hashtable oldBounds = new Hashtable();
			// On removal, old bounds are cached before the header is zeroed, and cells stay in the
			// matrix until the events have been raised. GetCellBounds can then still locate each
			// cell.
			Header leaf = header;
			for (; leaf.SubHeaders.Count > 0; leaf = leaf.SubHeaders[leaf.SubHeaders.Count - 1])
				continue;

			int expandStart = GetIndex(leaf);
			if (GetColumnDepth(null) != GetColumnDepth(header))
				expandStart = -1;

			// cache old bounds
			for (int c = expandStart + 1; c < this.ColumnCount; c++)
			{
				for (int r = 0; r < this.RowCount; r++)
				{
					ICell cell = cells[c, r];
					Rect oldb = GetCellBounds(cell);
					oldBounds[cell] = oldb;
				}
			}

			int count = header.DeepChildCount;
			if (header.Parent.SubHeaders.Count == 1)
			{
				// the parent header has no subheaders
				// don't remove a column for the empty subheader if its master
				// since zero-children headers at level 1 are displayed
				if (header.Parent != columnHeader)
					count--;
			}
			// Removing an only child turns the parent back into a leaf. The parent inherits the
			// child's width so that the column keeps its extent.
			if (header.Parent.SubHeaders.Count == 1 && header.Parent != columnHeader)
				header.Parent.Width = header.Width;

			// The header is zeroed instead of detached. It still counts in DeepChildCount here, so
			// its cells measure as zero width in the new bounds.
			header.ZeroWidth();
			header.ZeroHeight();

			// invalidate cell bounds
			if (ShouldRaiseCellBoundsChanged())
			{
				foreach (Object k in oldBounds.Keys)
				{
					ICell cell = k as ICell;
					Rect oldb = (Rect)oldBounds[cell];
					Rect newb = GetCellBounds(cell);
					OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldb, newb));
				}
			}

			// The columns are removed last, after the bounds events, because those events read
			// cells by index.
			cells.RemoveColumns(columnIndex, count);

			if (!initializing)
				OnInvalidated(EventArgs.Empty);
		}

		private void OnRowHeaderAdded(Header header)
		{
			int rowIndex = GetIndex(header);

			int count = header.DeepChildCount;
			// This is the same rule as for columns: a first child under a former leaf row replaces
			// that row instead of adding one.
			if (header.Parent.SubHeaders.Count == 1)
			{
				// the parent header has no subheaders
				// don't add a new row for the empty subheader if its master
				// since zero-children headers at level 1 are displayed
				if (header.Parent != rowHeader)
					count--;
			}

			cells.InsertRows(rowIndex, count);

			// See if the depth of the grid has increased because we added a child to a leaf.
			// In this case columns are added to every cell right after the newly inserted row
			// and before the original topmost row. We need to notify for changes in bounds
			// for all such expanded cells.

			Hashtable oldBounds = new Hashtable();
			Header leaf = header;
			for (; leaf.SubHeaders.Count > 0; leaf = leaf.SubHeaders[leaf.SubHeaders.Count - 1])
				continue;

			int expandStart = GetIndex(leaf);
			if (GetRowDepth(null) != GetRowDepth(header))
				expandStart = -1;

			// cache old bounds
			for (int r = expandStart + 1; r < this.RowCount; r++)
			{
				for (int c = 0; c < this.ColumnCount; c++)
				{
					ICell cell = cells[c, r];
					Rect oldb = GetCellBounds(cell);
					oldBounds[cell] = oldb;
				}
			}

			// a new leaf has been created - ensure new and old cells have correct width and height

			// collapse of a master header caused by zero-children header at level 1

			if (header.Parent.SubHeaders.Count == 1)
				header.EnsureHeight(Math.Max(minHeaderSize, header.Parent.Height));
			else
				// or a header with siblings is being created
				header.EnsureHeight(minHeaderSize);

			if (header.Width == 0)
				header.SetWidth(20);

			// invalidate cell bounds
			if (ShouldRaiseCellBoundsChanged())
			{
				foreach (Object k in oldBounds.Keys)
				{
					ICell cell = k as ICell;
					Rect oldb = (Rect)oldBounds[cell];
					Rect newb = GetCellBounds(cell);
					OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldb, newb));
				}
			}

			if (!initializing)
				OnInvalidated(EventArgs.Empty);
		}

		private void OnRowHeaderRemoved(Header header)
		{
			int rowIndex = GetIndex(header);

			// See if the depth of the grid will decrease as a result of removing this row.
			// In this case columns should be removed from every cell after the row that is
			// the last row of the last child row and which is removed, and before the
			// original topmost row.

			Hashtable oldBounds = new Hashtable();
			Header leaf = header;
			for (; leaf.SubHeaders.Count > 0; leaf = leaf.SubHeaders[leaf.SubHeaders.Count - 1])
				continue;

			int expandStart = GetIndex(leaf);
			if (GetRowDepth(null) != GetRowDepth(header))
				expandStart = -1;

			// cache old bounds
			for (int r = expandStart + 1; r < this.RowCount; r++)
			{
				for (int c = 0; c < this.ColumnCount; c++)
				{
					ICell cell = cells[c, r];
					Rect oldb = GetCellBounds(cell);
					oldBounds[cell] = oldb;
				}
			}

			int count = header.DeepChildCount;
			if (header.Parent.SubHeaders.Count == 1)
			{
				// the parent header has no subheaders
				// don't remove a row for the empty subheader if its master
				// since zero-children headers at level 1 are displayed
				if (header.Parent != rowHeader)
					count--;
			}
			// The parent becomes a leaf again and inherits the removed child's height.
			if (header.Parent.SubHeaders.Count == 1 && header.Parent != rowHeader)
				header.Parent.Height = header.Height;

			header.ZeroWidth();
			header.ZeroHeight();

			// invalidate cell bounds
			if (ShouldRaiseCellBoundsChanged())
			{
				foreach (Object k in oldBounds.Keys)
				{
					ICell cell = k as ICell;
					Rect oldb = (Rect)oldBounds[cell];
					Rect newb = GetCellBounds(cell);
					OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldb, newb));
				}
			}

			cells.RemoveRows(rowIndex, count);

			if (!initializing)
				OnInvalidated(EventArgs.Empty);
		}

		/// <summary>
		/// Any size change repositions every header and cell. The Actual* properties are bound to
		/// the presenters.
		/// </summary>
		private void OnHeaderSizeChanged(object sender, EventArgs e)
		{
			UpdateHeaders();
			UpdateCells();
		}

		private void OnColumnHeaderWidthChanged(Header header, double oldValue)
		{
			// The bounds are computed only when someone listens for the event.
			if (!ShouldRaiseCellBoundsChanged())
				return;

			// Only leaf headers map to a column. A parent resize is reported through its leaves.
			int hc = GetColumnIndex(header);
			if (hc == -1)
				return;

			List<Header> rows = new List<Header>();
			CollectLeaves(rowHeader.SubHeaders, rows);

			List<Header> cols = new List<Header>();
			CollectLeaves(columnHeader.SubHeaders, cols);

			double currLeft, currTop;
			// cache the coords of the left, top edge of the top-left leaf cell
			double firstLeft = this.TotalRowWidth;
			double firstTop = this.TotalColumnHeight;

			int columns = ColumnCount;
			int rowLeaves = RowCount;

			// adjust first part of the column the header is at
			currLeft = firstLeft;
			for (int c = 0; c < hc; c++) // iterate columns to the left to determine left
				currLeft += cols[c].Width;

			currTop = firstTop;
			for (int r = 0; r < rowLeaves; r++) // iterate rows from top to bottom
			{
				// adjust first part of that column
				ICell cell = cells[hc, r];
				Rect bounds = new Rect(currLeft, currTop, cols[hc].Width, rows[r].Height);
				Rect oldBounds = bounds;
				// Only the width of the resized column changes. The old rectangle is the same one
				// with the previous width.
				oldBounds.Width = oldValue;

				OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldBounds, bounds));

				currTop += rows[r].Height; // move down a row
			}

			currLeft += cols[hc].Width; // move right to the next column

			// adjust second part of all following columns
			for (int c = hc + 1; c < columns; c++)
			{
				currTop = firstTop; // start at the top of the current column
				for (int r = 0; r < rowLeaves; r++)
				{
					ICell cell = cells[c, r];
					Rect bounds = new Rect(currLeft, currTop, cols[c].Width, rows[r].Height);
					Rect oldBounds = bounds;
					// Columns to the right shift by the width delta. For example, a change from
					// 100 to 140 moves every later cell 40 to the right, so old X is new X minus
					// 40.
					oldBounds.X -= header.Width;
					oldBounds.X += oldValue;

					OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldBounds, bounds));

					currTop += rows[r].Height; // move down a row
				}

				currLeft += cols[c].Width; // move right to the next column
			}
		}

		private void OnColumnHeaderHeightChanged(Header header, double oldValue)
		{
			double totalColumnHeight = TotalColumnHeight;
			// The total header height is recomputed with the old height of this header. The cells
			// move only if that header was setting its level's height.
			double oldTotalColumnHeight = GetTotalColumnHeightIf(header, oldValue);

			List<Header> rows = new List<Header>();
			CollectLeaves(rowHeader.SubHeaders, rows);

			List<Header> cols = new List<Header>();
			CollectLeaves(columnHeader.SubHeaders, cols);

			if (oldTotalColumnHeight != totalColumnHeight)
			{
				double offset = totalColumnHeight - oldTotalColumnHeight;

				int columns = ColumnCount;
				int rowLeaves = RowCount;
				double currLeft = this.TotalRowWidth;
				for (int c = 0; c < columns; c++)
				{
					double currTop = this.TotalColumnHeight;
					for (int r = 0; r < rowLeaves; r++)
					{
						ICell cell = cells[c, r];
						Rect bounds = new Rect(currLeft, currTop, cols[c].Width, rows[r].Height);
						Rect oldBounds = bounds;
						// Every cell shifts down by the same offset. For example, a level that
						// grows from 20 to 30 moves all cells down by 10.
						oldBounds.Y -= offset;

						if (ShouldRaiseCellBoundsChanged())
							OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldBounds, bounds));

						currTop += rows[r].Height; // move down a row
					}

					currLeft += cols[c].Width;
				}
			}
		}

		private void OnRowHeaderWidthChanged(Header header, double oldValue)
		{
			double totalRowWidth = TotalRowWidth;
			double oldTotalRowWidth = GetTotalRowWidthIf(header, oldValue);

			List<Header> rows = new List<Header>();
			CollectLeaves(rowHeader.SubHeaders, rows);

			List<Header> cols = new List<Header>();
			CollectLeaves(columnHeader.SubHeaders, cols);

			// The cells move only if the resized row header was setting its level's width.
			if (oldTotalRowWidth != totalRowWidth)
			{
				double offset = totalRowWidth - oldTotalRowWidth;

				int columns = ColumnCount;
				int rowLeaves = RowCount;
				double currLeft = this.TotalRowWidth;
				for (int c = 0; c < columns; c++)
				{
					double currTop = this.TotalColumnHeight;
					for (int r = 0; r < rowLeaves; r++)
					{
						ICell cell = cells[c, r];
						Rect bounds = new Rect(currLeft, currTop, cols[c].Width, rows[r].Height);
						Rect oldBounds = bounds;
						oldBounds.X -= offset;

						if (ShouldRaiseCellBoundsChanged())
							OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldBounds, bounds));

						currTop += rows[r].Height;
					}

					currLeft += cols[c].Width;
				}
			}
		}

		private void OnRowHeaderHeightChanged(Header header, double oldValue)
		{
			if (!ShouldRaiseCellBoundsChanged())
				return;

			int hr = GetRowIndex(header);
			if (hr == -1)
				return;

			List<Header> rows = new List<Header>();
			CollectLeaves(rowHeader.SubHeaders, rows);

			List<Header> cols = new List<Header>();
			CollectLeaves(columnHeader.SubHeaders, cols);

			// cache the coords of the left, top edge of the top-left leaf cell
			double firstLeft = this.TotalRowWidth;
			double firstTop = this.TotalColumnHeight;

			int columns = ColumnCount;
			int rowLeaves = RowCount;

			double currLeft = firstLeft;
			double currTop = firstTop;

			// The loop sums the heights of the rows above hr to find the top of the resized row.
			// The loop variable is named c but counts rows.
			for (int c = 0; c < hr; c++)
				currTop += rows[c].Height;

			// adjust first part of the row the header is at
			for (int c = 0; c < columns; c++) // iterate columns from left to right
			{
				ICell cell = cells[c, hr]; // note this is a full row (but first part), so start at that row and use the column number for offsets
				Rect bounds = new Rect(currLeft, currTop, cols[c].Width, rows[hr].Height);
				Rect oldBounds = bounds;
				oldBounds.Height = oldValue;

				OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldBounds, bounds));

				currLeft += cols[c].Width; // move right to the next column
			}

			currTop += rows[hr].Height; // move down a row

			// adjust second part of all following rows
			for (int r = hr + 1; r < rowLeaves; r++)
			{
				currLeft = firstLeft; // start at the left of the current row
				for (int c = 0; c < columns; c++)
				{
					ICell cell = cells[c, r];
					Rect bounds = new Rect(currLeft, currTop, cols[c].Width, rows[r].Height);
					Rect oldBounds = bounds;
					// Rows below shift by the height delta, in the same way as later columns do
					// for a width change.
					oldBounds.Y -= header.Height;
					oldBounds.Y += oldValue;

					OnCellBoundsChanged(new CellBoundsEventArgs(cell, oldBounds, bounds));

					currLeft += cols[c].Width; // move right to the next column
				}

				currTop += rows[r].Height; // move down a row
			}
		}

		private static Header FindHeader(HeaderCollection headers, string title)
		{
			foreach (Header header in headers)
			{
				if (header.Title == title)
					return header;

				Header subHeader = FindHeader(header.SubHeaders, title);
				if (subHeader != null)
					return subHeader;
			}

			return null;
		}

		private static Header GetHeader(HeaderCollection headers, int index)
		{
			int headerStart = 0;

			for (int i = 0; i < headers.Count; i++)
			{
				Header header = headers[i];
				int subHeaderStart = headerStart;
				int subHeaderEnd = subHeaderStart + header.DeepChildCount - 1;

				if (header.SubHeaders.Count == 0)
				{
					if (subHeaderStart <= index && index <= subHeaderEnd)
						return header;
				}

				// The recursive call subtracts headerStart so that the index becomes local to this
				// header's own subheaders. If nothing covers the index, including a negative index
				// or one past the end, the result is null.
				if (subHeaderStart <= index && index <= subHeaderEnd)
					return GetHeader(header.SubHeaders, index - headerStart);

				headerStart = subHeaderEnd + 1;
			}
			return null;
		}

		private static void CollectLeaves(HeaderCollection headers, List<Header> leaves)
		{
			foreach (Header header in headers)
			{
				if (header.SubHeaders.Count == 0)
				{
					// leaf header
					leaves.Add(header);
				}
				else
					CollectLeaves(header.SubHeaders, leaves);
			}
		}

		private int GetIndex(Header header)
		{
			if (header.Parent == null)
				return 0;

			return GetIndex(header.Parent) + GetLocalIndex(header);
		}

		private int GetLocalIndex(Header header)
		{
			int result = 0;
			// Only earlier siblings are counted. Each one adds its DeepChildCount, so a sibling
			// with three leaves shifts this header's index by 3.
			foreach (Header test in header.Parent.SubHeaders)
			{
				if (test == header)
					break;
				result += test.DeepChildCount;
			}

			return result;
		}

		private int GetRowLevelCount(int level)
		{
			return GetLevelCount(rowHeader.SubHeaders, level, 0);
		}

		private int GetColumnLevelCount(int level)
		{
			return GetLevelCount(columnHeader.SubHeaders, level, 0);
		}

		private int GetLevelCount(HeaderCollection headers, int level, int currentLevel)
		{
			if (level == currentLevel)
				return headers.Count;

			if (level < currentLevel)
				return 0;

			int result = 0;
			foreach (Header header in headers)
				result += GetLevelCount(header.SubHeaders, level, currentLevel + 1);

			return result;
		}

		private int GetRowDepth(Header exclude)
		{
			return GetDepth(rowHeader.SubHeaders, exclude);
		}

		private int GetColumnDepth(Header exclude)
		{
			return GetDepth(columnHeader.SubHeaders, exclude);
		}

		/// <summary>
		/// The excluded header and its subtree are left out of the depth. The grid's depth compared
		/// with and without the header shows whether that header alone sets the maximum depth.
		/// </summary>
		private int GetDepth(HeaderCollection headers, Header exclude)
		{
			if (headers.Count == 0)
				return 0;

			// A sole child that is excluded leaves no level at all, so 0 is returned instead of 1
			// for an empty level.
			if (headers.Count == 1)
			{
				if (headers[0] == exclude)
					return 0;
			}

			int max = 0;
			foreach (Header test in headers)
			{
				if (test == exclude)
					continue;
				max = Math.Max(max, GetDepth(test.SubHeaders, exclude));
			}

			return max + 1;
		}

		private void CollectHeights(HeaderCollection headers, List<object> heights, int level)
		{
			// Each level adds its slot the first time it is reached. heights[level] holds the
			// running maximum across every branch at that depth.
			if (heights.Count <= level)
				heights.Add(0.0);

			double max = 0;
			bool hasCustomHeight = false;

			// ensure provided custom height, else increase the max size of the headers on the specified level
			if (level < columnHeights.Length)
			{
				double h = columnHeights[level];
				if (h > 0)
				{
					hasCustomHeight = true;
					max = h;
				}
			}

			if (!hasCustomHeight)
			{
				max = (double)heights[level];
				foreach (Header header in headers)
				{
					if (max < header.Height)
						max = header.Height;
				}
			}

			foreach (Header header in headers)
				CollectHeights(header.SubHeaders, heights, level + 1);

			heights[level] = max;
		}

		private double GetTotalColumnHeightIf(Header header, double height)
		{
			List<object> heights = new List<object>();
			CollectHeightsIf(columnHeader.SubHeaders, header, height, heights, 0);
			double total = 0.0;
			foreach (double h in heights)
				total += h;

			return total;
		}

		/// <summary>
		/// This mirrors CollectHeights, but one header is given a substituted height. It is used to
		/// rebuild the total column height as it was before a resize.
		/// </summary>
		private void CollectHeightsIf(HeaderCollection headers, Header desiredHeader, double desiredHeight, List<object> heights, int level)
		{
			if (heights.Count <= level)
				heights.Add(0.0);

			double max = 0;
			bool hasCustomHeight = false;

			// ensure provided custom height, else increase the max size of the headers on the specified level
			if (level < columnHeights.Length)
			{
				double h = columnHeights[level];
				if (h > 0)
				{
					hasCustomHeight = true;
					max = h;
				}
			}

			if (!hasCustomHeight)
			{
				max = (double)heights[level];
				foreach (Header test in headers)
				{
					double h = test.Height;
					if (test == desiredHeader)
						h = desiredHeight;
					if (max < h)
						max = h;
				}
			}

			foreach (Header test in headers)
				CollectHeightsIf(test.SubHeaders, desiredHeader, desiredHeight, heights, level + 1);

			heights[level] = max;
		}

		private void CollectWidths(HeaderCollection headers, List<object> widths, int level)
		{
			if (widths.Count <= level)
				widths.Add(0.0);

			double max = 0;
			bool hasCustomWidth = false;

			// ensure provided custom width, else increase the max size of the headers on the specified level
			if (level < rowWidths.Length)
			{
				double w = rowWidths[level];
				if (w > 0)
				{
					hasCustomWidth = true;
					max = w;
				}
			}

			if (!hasCustomWidth)
			{
				max = (double)widths[level];
				foreach (Header header in headers)
				{
					if (max < header.Width)
						max = header.Width;
				}
			}

			foreach (Header header in headers)
				CollectWidths(header.SubHeaders, widths, level + 1);

			widths[level] = max;
		}

		private double GetTotalRowWidthIf(Header header, double width)
		{
			List<object> widths = new List<object>();
			CollectWidthsIf(rowHeader.SubHeaders, header, width, widths, 0);
			double total = 0.0;
			foreach (double w in widths)
				total += w;

			return total;
		}

		/// <summary>
		/// This mirrors CollectWidths, but one header is given a substituted width. It is used to
		/// rebuild the total row width as it was before a resize.
		/// </summary>
		private void CollectWidthsIf(HeaderCollection headers, Header desiredHeader, double desiredWidth, List<object> widths, int level)
		{
			if (widths.Count <= level)
				widths.Add(0.0);

			double max = 0;
			bool hasCustomWidth = false;

			// ensure provided custom width, else increase the max size of the headers on the specified level
			if (level < rowWidths.Length)
			{
				double w = rowWidths[level];
				if (w > 0)
				{
					hasCustomWidth = true;
					max = w;
				}
			}

			if (!hasCustomWidth)
			{
				max = (double)widths[level];
				foreach (Header test in headers)
				{
					double width = test.Width;
					if (test == desiredHeader)
						width = desiredWidth;
					if (max < width)
						max = width;
				}
			}

			foreach (Header test in headers)
				CollectWidthsIf(test.SubHeaders, desiredHeader, desiredWidth, widths, level + 1);

			widths[level] = max;
		}

		private int GetDepth(HeaderCollection headers)
		{
			if (headers.Count == 0)
				return 0;

			int max = 0;
			foreach (Header test in headers)
				max = Math.Max(max, GetDepth(test.SubHeaders));
			return max + 1;
		}

		// yields the height of the given level
		private double GetColumnLevelHeight(int level)
		{
			// first check for user-supplied level height
			if (level < columnHeights.Length)
			{
				double h = columnHeights[level];
				if (h > 0)
					return h;
			}

			return GetColumnLevelHeight(level, columnHeader.SubHeaders, 0);
		}

		private double GetColumnLevelHeight(int level, HeaderCollection headers, int currentLevel)
		{
			double max = 0;
			if (level == currentLevel)
			{
				// found level - calculate level height iterating over sibling headers
				foreach (Header header in headers)
				{
					if (max < header.Height)
						max = header.Height;
				}
				return max;
			}
			else
			{
				// search level
				foreach (Header header in headers)
					max = Math.Max(max, GetColumnLevelHeight(level, header.SubHeaders, currentLevel + 1));
				return max;
			}
		}

		// yields the width of the given level
		private double GetRowLevelWidth(int level)
		{
			// first check for user-supplied level width
			if (level < rowWidths.Length)
			{
				double w = rowWidths[level];
				if (w > 0)
					return w;
			}

			return GetRowLevelWidth(level, rowHeader.SubHeaders, 0);
		}

		private double GetRowLevelWidth(int level, HeaderCollection headers, int currentLevel)
		{
			double max = 0;
			if (level == currentLevel)
			{
				// found level - calculate level width iterating over sibling headers
				foreach (Header header in headers)
				{
					if (max < header.Width)
						max = header.Width;
				}
				return max;
			}
			else
			{
				// search level
				foreach (Header header in headers)
					max = Math.Max(max, GetRowLevelWidth(level, header.SubHeaders, currentLevel + 1));
				return max;
			}
		}

		private void CollectHeaderBounds(Header header, Rect bounds, object customData)
		{
			HeaderBoundsCallbackData boundsCustomData = customData as HeaderBoundsCallbackData;
			// The target header gets its own bounds. With includeSubHeaders set, the bounds of its
			// descendants are joined onto them.
			if (header == boundsCustomData.Header)
			{
				boundsCustomData.Bounds = bounds;
			}
			else
			{
				if (boundsCustomData.IncludeSubHeaders)
				{
					if (header.IsDescendantOf(boundsCustomData.Header))
						boundsCustomData.Bounds = Utilities.UnionNonEmptyRects(boundsCustomData.Bounds, bounds);
				}
			}
		}

		/// <summary>
		/// This removes one leaf from the rightmost branch. Parents left without children are
		/// pruned by EnsureNonEmpty, so each call drops exactly one leaf column or row.
		/// </summary>
		private void RemoveLastChildDeep(Header header)
		{
			if (header.SubHeaders.Count == 0)
				return;

			Header subHeader = header.SubHeaders[header.SubHeaders.Count - 1];
			if (subHeader.SubHeaders.Count == 0)
			{
				header.SubHeaders.Remove(subHeader);
				EnsureNonEmpty(header);
			}
			else
				RemoveLastChildDeep(subHeader);
		}

		/// <summary>
		/// Empty ancestors are removed up to the master, which is never removed because it has no
		/// parent.
		/// </summary>
		private void EnsureNonEmpty(Header header)
		{
			if (header.SubHeaders.Count > 0)
				return;

			Header parent = header.Parent;
			if (parent == null)
				return;

			parent.SubHeaders.Remove(header);
			EnsureNonEmpty(parent);
		}

		/// <summary>
		/// Returns the bounds of the provided header
		/// </summary>
		/// <param name="header">The header whose bounds to return.</param>
		/// <param name="includeSubHeaders">A value that determines if the bounds of the subheaders are included.</param>
		/// <returns>The bounds of the header.</returns>
		public Rect GetHeaderBounds(Header header, bool includeSubHeaders)
		{
			HeaderBoundsCallbackData customData = new HeaderBoundsCallbackData(header, includeSubHeaders);
			ProcessHeaderCallback callback = CollectHeaderBounds;
			double scrollX = 0;
			double scrollY = 0;
			// Both trees are walked because the target can be in either one. For a master header,
			// only its descendants supply bounds.
			ProcessRowHeaders(callback, scrollX, scrollY, customData);
			ProcessColumnHeaders(callback, scrollX, scrollY, customData);
			return customData.Bounds;
		}

		/// <summary>
		/// Returns the bounds of the column header for the grid.
		/// </summary>
		/// <returns>The bounds of the column header.</returns>
		public Rect GetColumnHeaderBounds()
		{
			return GetHeaderBounds(columnHeader, true);
		}

		/// <summary>
		/// Returns the bounds of the row header for the grid.
		/// </summary>
		/// <returns>The bounds of the row header.</returns>
		public Rect GetRowHeaderBounds()
		{
			return GetHeaderBounds(rowHeader, true);
		}

		public Rect GetCellBounds(int c, int r)
		{
			double left = this.TotalRowWidth;
			double top = this.TotalColumnHeight;
			double width = 0;
			double height = 0;

			for (int i = 0; i < c; i++)
				left += GetColumn(i).Width;
			for (int i = 0; i < r; i++)
				top += GetRow(i).Height;

			width = GetColumn(c).Width;
			height = GetRow(r).Height;

			return new Rect(left, top, width, height);
		}

		public Rect GetCellBounds(ICell cell)
		{
			int columnStart = -1;
			int columnEnd = -1;
			int rowStart = -1;
			int rowEnd = -1;

			// A cluster spans a range of columns and rows, so its bounds add up the sizes of every
			// column and row in that range.
			if (cell is CellCluster)
			{
				CellCluster cluster = cell as CellCluster;
				columnStart = cluster.ColumnStart;
				columnEnd = cluster.ColumnEnd;
				rowStart = cluster.RowStart;
				rowEnd = cluster.RowEnd;
			}
			else
			{
				for (int c = 0; c < cells.ColumnCount; c++)
				{
					for (int r = 0; r < cells.RowCount; r++)
					{
						if (cells[c, r] == cell)
						{
							columnStart = c;
							columnEnd = c;
							rowStart = r;
							rowEnd = r;
							break;
						}
					}
					if (columnStart != -1)
						break;
				}
			}

			if (columnStart != -1)
			{
				double left = this.TotalRowWidth;
				double top = this.TotalColumnHeight;
				double width = 0;
				double height = 0;

				for (int i = 0; i < columnStart; i++)
					left += GetColumn(i).Width;
				for (int i = 0; i < rowStart; i++)
					top += GetRow(i).Height;

				for (int c = columnStart; c <= columnEnd; c++)
					width += GetColumn(c).Width;
				for (int r = rowStart; r <= rowEnd; r++)
					height += GetRow(r).Height;

				return new Rect(left, top, width, height);
			}
			else
				return Rect.Empty;
		}

		private bool ShouldRaiseCellBoundsChanged()
		{
			return CellBoundsChanged != null;
		}

		private void OnCellBoundsChanged(CellBoundsEventArgs e)
		{
			if (CellBoundsChanged != null)
				CellBoundsChanged(this, e);
		}

		private void OnInvalidated(EventArgs e)
		{
			if (Invalidated != null)
				Invalidated(this, e);
		}

		private sealed class HitTestCallbackData
		{
			private Point testPoint;
			private Header hitHeader;
			private Rect headerBounds;

			public HitTestCallbackData(Point testPoint)
			{
				this.testPoint = testPoint;
			}

			public Point TestPoint
			{
				get
				{
					return testPoint;
				}
			}
			public Header HitHeader
			{
				get
				{
					return hitHeader;
				}
				set
				{
					hitHeader = value;
				}
			}
			public Rect HeaderBounds
			{
				get
				{
					return headerBounds;
				}
				set
				{
					headerBounds = value;
				}
			}
		}

		private sealed class HeaderBoundsCallbackData
		{
			private Header header;
			private bool includeSubHeaders;
			private Rect bounds;

			public HeaderBoundsCallbackData(Header header, bool includeSubHeaders)
			{
				this.header = header;
				this.includeSubHeaders = includeSubHeaders;
				bounds = Rect.Empty;
			}

			public Header Header
			{
				get { return header; }
			}

			public bool IncludeSubHeaders
			{
				get { return includeSubHeaders; }
			}

			public Rect Bounds
			{
				get { return bounds; }
				set { bounds = value; }
			}
		}

		internal delegate void ProcessHeaderCallback(Header header, Rect bounds, object customData);

		private sealed class RenderCallbackData
		{
			private Canvas target;

			public RenderCallbackData(Canvas target)
			{
				this.target = target;
			}

			public Canvas Target
			{
				get { return target; }
			}
		}

		/// <summary>
		/// Gets the collection of top-level column headers.
		/// </summary>
		public HeaderCollection ColumnHeaders
		{
			get
			{
				return columnHeader.SubHeaders;
			}
		}

		/// <summary>
		/// Gets the collection of top-level row headers.
		/// </summary>
		public HeaderCollection RowHeaders
		{
			get
			{
				return rowHeader.SubHeaders;
			}
		}

		/// <summary>
		/// Gets the total count of columns in the two-dimensional cell matrix.
		/// </summary>
		public int ColumnCount
		{
			get
			{
				int result = 0;
				foreach (Header header in columnHeader.SubHeaders)
					result += header.DeepChildCount;
				return result;
			}

			set
			{
				if (value < 0)
					return;

				int count = ColumnCount;
				if (value == count)
					return;

				// initializing suppresses the Invalidated event for each header while headers are
				// added or removed in bulk. One Invalidated is raised at the end.
				initializing = true;

                if (value > count)
                {
					// Growth adds top-level leaves only. Shrinking removes from the deepest last
					// branch.
					for (int i = 0; i < value - count; i++)
						columnHeader.SubHeaders.Add(new Header());
                }

				if (value < count)
				{
					int toRemove = count - value;
					while (toRemove > 0)
					{
						RemoveLastChildDeep(columnHeader);
						--toRemove;
					}
				}

				initializing = false;
				OnInvalidated(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the total count of rows in the two-dimensional cell matrix.
		/// </summary>
		public int RowCount
		{
			get
			{
				int result = 0;
				foreach (Header header in rowHeader.SubHeaders)
					result += header.DeepChildCount;
				return result;
			}

			set
			{
				if (value < 0)
					return;

				int count = RowCount;
				if (value == count)
					return;

				initializing = true;

                if (value > count)
                {
					for (int i = 0; i < value - count; i++)
						rowHeader.SubHeaders.Add(new Header());
                }

				if (value < count)
				{
					int toRemove = count - value;
					while (toRemove > 0)
					{
						RemoveLastChildDeep(rowHeader);
						--toRemove;
					}
				}

				initializing = false;
				OnInvalidated(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns the cell or cell cluster at the intersection of the specified headers.
		/// </summary>
		/// <param name="column">The column header, or null for all columns.</param>
		/// <param name="row">The row header, or null for all rows.</param>
		/// <returns>The cell or cell cluster at the intersection of the column and row.</returns>
		public ICell this[Header column, Header row]
		{
			get
			{
				// if both leaf headers, return the individual cell
				if (row != null && row.SubHeaders.Count == 0 && column != null && column.SubHeaders.Count == 0)
				{
                    int c = GetIndex(column);
					int r = GetIndex(row);
					return cells[c, r];
				}
				// a non-leaf column or row header has been provided, return a cell cluster;
				// a new cluster is created on each call
				else
				{
					// A null header means the whole axis. The master header spans every leaf.
					if (column == null)
						column = columnHeader;
					if (row == null)
						row = rowHeader;
					int columnStart = GetIndex(column);
					int columnEnd = columnStart + column.DeepChildCount - 1;
					int rowStart = GetIndex(row);
					int rowEnd = rowStart + row.DeepChildCount - 1;
					// The cluster is built from indices, so it reflects the layout at the moment
					// of the call.
					return new CellCluster(this, columnStart, columnEnd, rowStart, rowEnd);
				}
			}
		}

		public ICell this[int column, int row]
		{
			get
			{
				return cells[column, row];
			}
		}

		/// <summary>
		/// Gets or sets the extra width added to the LaneGrid diagram to the left.
		/// </summary>
		public double LeftMargin
		{
			get
			{
				return leftMargin;
			}
			set
			{
				if (leftMargin == value)
					return;

				leftMargin = value;
				RaisePropertyChanged("LeftMargin");
			}
		}

		/// <summary>
		/// Gets or sets the extra height added to the LaneGrid diagram on top.
		/// </summary>
		public double TopMargin
		{
			get
			{
				return topMargin;
			}
			set
			{
				if (topMargin == value)
					return;

				topMargin = value;
				RaisePropertyChanged("TopMargin");
			}
		}

		/// <summary>
		/// Gets or sets the minimum header size. Provide a larger value of header size to be
		/// autosized on the added size.
		/// </summary>
		public double MinHeaderSize
		{
			get
			{
				return minHeaderSize;
			}
			set
			{
				// Zero or negative values are ignored, because sizes are clamped to this minimum.
				if (value <= 0)
					return;

				if (minHeaderSize == value)
					return;

				minHeaderSize = value;

				// Only top-level column headers are widened to the new minimum. Rows and nested
				// headers are left unchanged.
				foreach (Header header in columnHeader.SubHeaders)
					header.EnsureWidth(minHeaderSize);
			}
		}

		internal double TotalColumnHeight
		{
			get
			{
				List<object> heights = new List<object>();
				CollectHeights(columnHeader.SubHeaders, heights, 0);
				double total = 0.0;
				foreach (double h in heights)
					total += h;

				return total;
			}
		}

		internal double TotalRowWidth
		{
			get
			{
				List<object> widths = new List<object>();
				CollectWidths(rowHeader.SubHeaders, widths, 0);
				double total = 0.0;
				foreach (double w in widths)
					total += w;

				return total;
			}
		}

		internal int ColumnDepth
		{
			get
			{
				return GetDepth(columnHeader.SubHeaders);
			}
		}

		internal int RowDepth
		{
			get
			{
				return GetDepth(rowHeader.SubHeaders);
			}
		}

		public Style TopLeftAreaStyle
		{
			get
			{
				return topLeftArea.Style;
			}
			set
			{
				if (topLeftArea.Style == value)
					return;

				topLeftArea.Style = value;
				RaisePropertyChanged("TopLeftAreaStyle");
			}
		}

		public Visibility TopLeftAreaVisibility
		{
			get
			{
				return topLeftAreaVisibility;
			}
			set
			{
				if (topLeftAreaVisibility == value)
					return;

				topLeftAreaVisibility = value;
				RaisePropertyChanged("TopLeftAreaVisibility");
			}
		}

		public bool HookHeaders
		{
			get
			{
				return hookHeaders;
			}
			set
			{
				if (hookHeaders == value)
					return;

				hookHeaders = value;
				RaisePropertyChanged("HookHeaders");
			}
		}

		public bool HeadersOnTop
		{
			get
			{
				return headersOnTop;
			}
			set
			{
				if (headersOnTop == value)
					return;

				headersOnTop = value;
				RaisePropertyChanged("HeadersOnTop");
			}
		}

		public bool AllowResizeHeaders
		{
			get
			{
				return allowResizeHeaders;
			}
			set
			{
				if (allowResizeHeaders == value)
					return;

				allowResizeHeaders = value;
			}
		}

		public double[] RowHeadersWidths
		{
			get
			{
				return rowWidths;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("The row widths array cannot be null.");
				}

				rowWidths = value;
				RaisePropertyChanged("RowHeadersWidths");
			}
		}

		public double[] ColumnHeadersHeights
		{
			get
			{
				return columnHeights;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("The row widths array cannot be null.");
				}

				columnHeights = value;
				RaisePropertyChanged("ColumnHeadersHeights");
			}
		}

		/// <summary>
		/// Occurs after the bounds of a cell have changed.
		/// </summary>
		public event CellBoundsEventHandler CellBoundsChanged;

		internal event EventHandler Invalidated;

		/// <summary>
		/// Occurs after a header is added.
		/// </summary>
		public event EventHandler<HeaderEventArgs> HeaderAdded;

		/// <summary>
		/// Provides data for the HeaderAdded event.
		/// </summary>
		public class HeaderEventArgs : EventArgs
		{
			private Header header;

			internal HeaderEventArgs(Header header)
			{
				this.header = header;
			}

			/// <summary>
			/// The header that was added.
			/// </summary>
			public Header Header
			{
				get { return header; }
				set { header = value; }
			}
		}

		private void OnHeaderAdded(HeaderEventArgs e)
		{
			if (HeaderAdded != null)
				HeaderAdded(this, e);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RaiseHeaderAdded(Header header)
		{
			OnHeaderAdded(new HeaderEventArgs(header));
		}

		#region INotifyPropertyChanged Members
		private void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
	}
}
