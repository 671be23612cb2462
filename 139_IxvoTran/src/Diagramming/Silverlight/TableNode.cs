using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Linq;

#if SILVERLIGHT
using System.Windows.Resources;
#endif

namespace IxvoTran.Diagramming.Silverlight
{
    #region TableNode

	/// <summary>
	/// Represents a table node.
	/// </summary>
	public class TableNode : DiagramNode, InplaceEditable
	{

        #region Dependancy properties

        /// <summary>
        /// Identifies the Caption dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
			"Caption", 
			typeof(string), 
			typeof(TableNode),
			new PropertyMetadata(""));

        /// <summary>
        /// Identifies the CaptionBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionBrushProperty = DependencyProperty.Register(
			"CaptionBrush",
			typeof(Brush), 
			typeof(TableNode),
			new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Identifies the CaptionHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionHeightProperty = DependencyProperty.Register(
			"CaptionHeight",
			typeof(double), 
			typeof(TableNode),
			new PropertyMetadata(20.0));

        /// <summary>
        /// Identifies the CaptionBackBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionBackBrushProperty = DependencyProperty.Register(
			"CaptionBackBrush",
			typeof(Brush), 
			typeof(TableNode),
			new PropertyMetadata(Brushes.LightGray));

        /// <summary>
        /// Identifies the BorderGeometry dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderGeometryProperty =
			DependencyProperty.Register("BorderGeometry", 
				typeof(RectangleGeometry), 
				typeof(TableNode), 
				new PropertyMetadata(null));

		/// <summary>
		/// Identifies the BorderRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderRadiusProperty =
			DependencyProperty.Register("BorderRadius", 
				typeof(double), 
				typeof(TableNode), 
				new PropertyMetadata(8.0, new PropertyChangedCallback(OnBorderRadiusChanged)));

		private static DependencyProperty[] tableProps = new DependencyProperty[]{
			BorderGeometryProperty, BorderRadiusProperty, CaptionBackBrushProperty,
			CaptionBrushProperty, CaptionHeightProperty, CaptionProperty 
		};

        #endregion


		#region Constructors
		/// <summary>
		/// Constructs an instance of the class.
		/// </summary>
		public TableNode() : base()
		{
            Init();
            columnWidth = DEFAULT_COLUMN_WIDTH;
            rowHeight = DEFAULT_ROW_HEIGHT;

			// default to 2 columns and 4 rows
            RedimTable(2, 4);
		}

		/// <summary>
		/// Constructs an instance of the class.
		/// </summary>
		/// <param name="parent">Diagram this node belongs to.</param>
		/// <remarks>
		/// Use this constructor to easily create a node
		/// and add it to the nodes collection of a diagram.
		/// </remarks>
		public TableNode(Diagram parent)
            : base(parent)
        {
            Init();
            // locate the default values in the diagram's 
            // default tablenode configuration
            Brush = parent.TableBrush;
            Caption = parent.TableCaption;
            columnWidth = parent.TableColumnWidth;
            rowHeight = parent.TableRowHeight;
            CaptionHeight = parent.TableCaptionHeight;

            // construct table to defined dimensions
            RedimTable(parent.TableColumnCount, parent.TableRowCount);
		}

		/// <summary>
		/// Constructs an instance of the class as a copy of the specified table node.
		/// </summary>
		/// <param name="prototype">The table node to copy.</param>
		public TableNode(TableNode prototype) : base(prototype)
		{
            Init();
            rowsGrid.Background = prototype.Brush;
            Caption = prototype.Caption;
            CaptionBackBrush = prototype.CaptionBackBrush;
            CaptionBrush = prototype.CaptionBrush;
            CaptionHeight = prototype.CaptionHeight;
            ColumnWidth = prototype.ColumnWidth;
            RowAnchorPattern = prototype.RowAnchorPattern;
            RowHeight = prototype.RowHeight;
            TextBrush = prototype.TextBrush;

            RedimTable(prototype.Columns.Count, prototype.Rows.Count);
            for (int i = 0; i < columnsCount; i++) 
                colsList[i].Copy( prototype.colsList[i] );
            for (int i = 0; i < rowsCount; i++) 
                rowsList[i].Copy( prototype.rowsList[i] );
            for (int i = 0; i < cells.Count; i++) 
                cells[i].Copy( prototype.cells[i] );
        }

        void Init()
        {
            BorderGeometry = CreateBorderGeometry();

            DefaultStyleKey = typeof(TableNode);
            ApplyTemplate();

            SizeChanged += (s, e) =>
            {
                UpdatePosFromOrgAndDest();
            };
		}
		#endregion

		#region Template

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call 
		/// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method 
		/// is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

            Grid oldGrid = rowsGrid;

            rowsGrid = GetTemplateChild("RowsGrid") as Grid;

            // transfer the current state of the grid into the new rows grid
            rowsGrid.RowDefinitions.Clear();
            oldGrid.RowDefinitions.Move<RowDefinition>(rowsGrid.RowDefinitions);
            rowsGrid.ColumnDefinitions.Clear();
            oldGrid.ColumnDefinitions.Move<ColumnDefinition>(rowsGrid.ColumnDefinitions);
            oldGrid.Children.Move(rowsGrid.Children);

            foreach (Row row in rowsList)
                Adorner.Children.AddAll<UIElement, Path>(row.RowAnchorPointVisuals);
		}
		#endregion

		#region Methods for adding and deleting rows and columns
		/// <summary>
		/// See topic: Table Node (add rows and columns to a table).
		/// </summary>
		public int AddRow()
		{
			InsertRow(Rows.Count);
			return Rows.Count-1;
		}

		/// <summary>
		/// See topic: Table Node (add rows and columns to a table).
		/// </summary>
		public void InsertRow(int row)
		{
			int rows = rowsList.Count;
			int cols = colsList.Count;

			if(row > rows || row < 0)
				return;

			RedimTable(cols, rows+1, true, 0, row, true, true);
		}

		/// <summary>
		/// See topic: Table Node (add rows and columns to a table).
		/// </summary>
		public void DeleteRow(int row)
		{
			int rows = rowsList.Count;
			int cols = colsList.Count;
			
			if(rows == 0 || row >= rows || row < 0)
				return;

			RedimTable(cols, rows-1, true, 0, row, false, true);
		}

		/// <summary>
		/// See topic: Table Node (add rows and columns to a table).
		/// </summary>
		public int AddColumn()
		{
			InsertColumn(colsList.Count);
			return Columns.Count-1;
		}

		/// <summary>
		/// See topic: Table Node (add rows and columns to a table).
		/// </summary>
		public void InsertColumn(int col)
		{
			int rows = rowsList.Count;
			int cols = colsList.Count;
			
			if(col > cols || col < 0)
				return;

			RedimTable(cols+1, rows, true, col, 0, true, true);
		}

		/// <summary>
		/// See topic: Table Node (add rows and columns to a table).
		/// </summary>
		public void DeleteColumn(int col)
		{
			int rows = rowsList.Count;
			int cols = colsList.Count;
			
			if(cols == 0 || col >= cols || col < 0)
				return;

			RedimTable(cols-1, rows, true, col, 0, false, true);
		}

		/// <summary>
		/// Specifies a new number of rows and columns for the table
		/// </summary>
		/// <param name="cols">New number of columns</param>
		/// <param name="rows">New number of rows</param>
		/// <remarks>
		/// The table is cleared upon redimension. If rows and cols change, current contents
		/// in cells are lost. 
		/// </remarks>
		public void RedimTable(int cols, int rows)
		{
			RedimTable(cols, rows, false, 0, 0, true, true);
		}
	
		// if copy = false 
	    //		specifies a new number of rows and columns for the table, clearing its contents
        // if copy = true
		//		specifies a new number of rows and columns for the table, copying its contents at the dedicated position
		// cpCol - the column where changes will occur (when column deleted, when columns inserted, ...)
		// cpRow - the row where changes will occur

		internal void RedimTable(int cols, int rows, 
			bool copy, int cpCol, int cpRow, bool cpInserted, bool undo)
		{
            int rowsChanges = Math.Abs(rowsCount - rows);

            ResetCoveredCells();

            if (!cpInserted && rowsChanges != 0 && rowsList != null )
            {
                DiagramLinkCollection affectedLinks = new DiagramLinkCollection();

                for (int i = cpRow; 
                        i < cpRow + rowsChanges &&
                        i < rowsCount;
                        i++ )
                {
                    Row row = rowsList[i];
                    for (int j = 0; j < row.IncomingLinks.Count; j++)
                        affectedLinks.Add(row.IncomingLinks[j]);

                    for (int j = 0; j < row.OutgoingLinks.Count; j++)
                        affectedLinks.Add(row.OutgoingLinks[j]);
                }

                affectedLinks.Clear();
            }

			List<Row>   oldRows = rowsList;
			List<Column> oldCols = colsList;
			columnsCount = cols;
			rowsCount = rows;

			colsList = new List<Column>(cols);

            ColumnDefinition[] oldColDefinitions = new ColumnDefinition[rowsGrid.ColumnDefinitions.Count];
            rowsGrid.ColumnDefinitions.CopyTo(oldColDefinitions, 0);
			rowsGrid.ColumnDefinitions.Clear();

            foreach (var action in RedimActions(oldCols.Count, cols, cpCol, copy))
            {
                Column column = null;
                ColumnDefinition colDefinition = null;

                switch (action.Action)
                {
                    case ActionEnum.Init:
                        column = new Column(this);
                        column.ColumnDefinition = colDefinition = new ColumnDefinition();
                        colDefinition.Width = new GridLength(columnWidth, GridUnitType.Pixel);
                        column.SetWidth(columnWidth);
                        break;
                    case ActionEnum.Move:
                    case ActionEnum.Leave:
                        column = oldCols[action.SourceIndex];
                        colDefinition = oldColDefinitions[action.SourceIndex];
                        break;
                }

                if (column != null)
                {
                    rowsGrid.ColumnDefinitions.Add(colDefinition);
                    colsList.Add(column);
                }
            }

			rowsList    = new List<Row>(rows);

            RowDefinition[] oldRowDefinitions = new RowDefinition[rowsGrid.RowDefinitions.Count];
            rowsGrid.RowDefinitions.CopyTo(oldRowDefinitions, 0);
            rowsGrid.RowDefinitions.Clear();

            List<Cell> oldCells = cells;
            cells = new List<Cell>(columnsCount * rowsCount);
            int cellsCount = rowsCount * columnsCount;
            while (cells.Count < cellsCount)
                cells.Add(null);

            foreach (var rowAction in RedimActions(oldRows.Count, rows, cpRow, copy))
            {
                Row row = null;
                RowDefinition rowDefinition = null;

                switch (rowAction.Action)
                {
                    case ActionEnum.Init:
                        row = new Row(this);
                        rowDefinition = row.RowDefinition;
                        rowDefinition.Height = new GridLength(rowHeight, GridUnitType.Pixel);
					    row.Height = rowHeight;
                        AddAnchorPointVisuals(rowAnchorPattern, row.RowAnchorPointVisuals, false);
                        break;
                    case ActionEnum.Move:
                    case ActionEnum.Leave:
                        row = oldRows[rowAction.SourceIndex];
                        rowDefinition = oldRowDefinitions[rowAction.SourceIndex];
                        break;
                    case ActionEnum.Release:
                        RemoveAnchorPointVisuals(oldRows[rowAction.SourceIndex].RowAnchorPointVisuals);
                        RemoveAnchorPointVisuals(oldRows[rowAction.SourceIndex].AnchorPointVisuals);
                        break;
                }

                if (row != null)
                {
                    rowsGrid.RowDefinitions.Add(rowDefinition);
                    rowsList.Add(row);
                }

                foreach (var colAction in RedimActions(oldCols.Count, cols, cpCol, copy))
                {
                    if (rowAction.Action == ActionEnum.Release && colAction.Action == ActionEnum.Init ||
                        rowAction.Action == ActionEnum.Init && colAction.Action == ActionEnum.Release)
                    {
                        continue;
                    }
                    else if (rowAction.Action == ActionEnum.Release || colAction.Action == ActionEnum.Release)
                    {
                        Cell destCell = oldCells[rowAction.SourceIndex * oldCols.Count + colAction.SourceIndex];
                        rowsGrid.Children.Remove(destCell);
                    }
                    else if (rowAction.Action == ActionEnum.Init || colAction.Action == ActionEnum.Init)
                    {
                        this[colAction.DestinationIndex, rowAction.DestinationIndex] = new Cell(this);
                    }
                    else if (rowAction.Action == ActionEnum.Release && colAction.Action == ActionEnum.Release)
                    {
                        rowsGrid.Children.Remove(oldCells[rowAction.SourceIndex * oldCols.Count + colAction.SourceIndex]);
                    }
                    else if (rowAction.Action == ActionEnum.Move || colAction.Action == ActionEnum.Move)
                    {
                        this[colAction.DestinationIndex, rowAction.DestinationIndex] =
                            oldCells[rowAction.SourceIndex * oldCols.Count + colAction.SourceIndex];
                    }
                }
            }

            // set anchor positions
            if (rowsChanges > 0)
            {
                UpdateAnchorPositions();
            }

            // last column must fill all remaining space
            ExpandLastColumn();

		}

        internal static IEnumerable<RedimAction> RedimActions(int srcCount, int destCount, int changePosition, bool copy)
        {
            if (copy)
            {
                for (var destIndex = 0; destIndex < destCount; destIndex++)
                {
                    if (destIndex < changePosition)
                        yield return new RedimAction(ActionEnum.Leave, destIndex, destIndex);
                    else
                    {
                        var srcIndex = destIndex - destCount + srcCount;
                        if (srcIndex < changePosition)
                            yield return new RedimAction(ActionEnum.Init, -1, destIndex);
                        else
                            yield return new RedimAction(ActionEnum.Move, srcIndex, destIndex);
                    }
                }

                var releaseLen = srcCount - destCount;
                for (var i = changePosition; i < changePosition + releaseLen; i++)
                    yield return new RedimAction(ActionEnum.Release, i, -1);
            }
            else
            {
                for (var i = 0; i < srcCount; i++)
                    yield return new RedimAction(ActionEnum.Release, i, -1);

                for (var i = 0; i < destCount; i++)
                    yield return new RedimAction(ActionEnum.Init, -1, i);
            }
        }

        private void ExpandLastColumn()
        {
            for (var i = 0; i < colsList.Count - 1; i++)
            {
                var col = colsList[i];
                col.ColumnDefinition.Width = new GridLength(col.Width, GridUnitType.Pixel);
            }
            if (colsList.Count == 0)
                return;
            var lastCol = colsList[colsList.Count - 1];
            lastCol.ColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
        }

		private static int GetSourceIndex(int srcCount, int destCount, int changePosition, int destIndex, bool copy)
		{
            if (!copy)
                return -1;

			if (destIndex < changePosition)
				return destIndex;

			int source = destIndex-destCount+srcCount;
			return source < changePosition ? -1 : source;
		}
		#endregion

		#region Table methods
		internal override AnchorPointDetails GetAnchor(Point pt, bool isDiagramCoordinate, DiagramLink link, bool incoming)
		{
			if (isDiagramCoordinate)
				pt = TransformDiagramToItem(pt);

			AnchorPointDetails details = base.GetAnchor(pt, false, link, incoming);

			Rect diagramRc = Utilities.ToRect(Size);

			double best = (details.AnchorPoint == null) ?
				double.PositiveInfinity :
				Utilities.DistanceSq(pt, TransformDiagramToItem(details.DiagramLocation));

            // see if there's an anchor point at the given location
            for (int r = rowsList.Count - 1; r >= 0; --r)
            {
                Row row = rowsList[r];
                AnchorPattern rowAnchorPattern = row.AnchorPattern != null ? row.AnchorPattern : this.rowAnchorPattern;  
				if (rowAnchorPattern != null)
				{
                    Rect rowRectStrict = GetRowRectStrict(row);
                    for (int i = rowAnchorPattern.Points.Count - 1; i >= 0; --i)
                        if (TestAnchorPoint(pt, rowAnchorPattern, rowRectStrict, i, link, incoming, ref best, details))
                        {
                            details.Row = row;
                            details.RowIndex = r;
                        }
				}
			}

            // return anchor in row if there is no defined anchor in the point
            if (details.Row == null && rowsList.Count > 0)
            {
                var pttostrict = pt;
                var strictRow = RowFromPointStrict(pttostrict);
                if (strictRow >= 0)
                {
                    details.Row = rowsList[strictRow];
                    details.RowIndex = strictRow;
                }
            }

			return details;
		}

        internal AnchorPointDetails GetRowAnchor(
            Point pt, bool incoming, int rowIndex, DiagramLink link)
        {
            pt = TransformDiagramToItem(pt);

            Row row = rowsList[rowIndex];
            AnchorPattern pattern = row.AnchorPattern != null ?
                row.AnchorPattern : rowAnchorPattern;

            if (pattern != null)
            {
                double best = double.PositiveInfinity;
                AnchorPointDetails details = new AnchorPointDetails();
                Rect rowRectStrict = GetRowRectStrict(row);

                for (int i = pattern.Points.Count - 1; i >= 0; --i)
                    if (TestAnchorPoint(pt, pattern, rowRectStrict, i, link, incoming, ref best, details))
                    {
                        details.Row = row;
                        details.RowIndex = rowIndex;
                    }

                return details;
            }
            else return null;
        }

        internal Point GetRowIntersection(int nRow, Point org, Point end)
        {
            Point row_center = GetRowCenter(nRow);
            row_center.X = Utilities.Closer((end.X + org.X) / 2, 0, Width);
            return row_center;
        }
        internal Point GetRowCenter(int row)
        {
            Rect rc = GetRowRectStrict(rowsList[row]);
            Point rc_center = Utilities.Center(rc);
            rc_center.Y = Math.Min(rc_center.Y, Height);
            return rc_center;
        }
        internal override void GetAllOutgoingLinks(DiagramLinkCollection links)
        {
            base.GetAllOutgoingLinks(links);
            if (rowsList == null) return;

            foreach (Row row in rowsList)
                foreach (DiagramLink l in row.OutgoingLinks)
                    if (!links.Contains(l))
                        links.Add(l);
        }
        internal override void GetAllIncomingLinks(DiagramLinkCollection links)
        {
            base.GetAllIncomingLinks(links);
            if (rowsList == null) return;

            foreach (Row row in rowsList)
                foreach (DiagramLink l in row.IncomingLinks)
                    if (!links.Contains(l))
                        links.Add(l);
        }
        internal void AddIncomingLink(int row, DiagramLink link)
        {
            if (rowsList == null || row >= rowsCount) return;

            DiagramLinkCollection links = rowsList[row].IncomingLinks;
            if (!links.Contains(link))
                links.Add(link);
        }
        internal void AddOutgoingLink(int row, DiagramLink link)
        {
            if (rowsList == null || row >= rowsCount) return;

            DiagramLinkCollection links = rowsList[row].OutgoingLinks;
            if (!links.Contains(link))
                links.Add(link);
        }
        internal void RemoveIncomingLink(int row, DiagramLink link)
        {
            if (rowsList == null || row >= rowsCount) return;

            DiagramLinkCollection links = rowsList[row].IncomingLinks;
            foreach (DiagramLink oldLink in links)
                if (oldLink == link)
                {
                    links.Remove(oldLink);
                    return;
                }
        }
        internal override void VisitLinks(ItemVisitor outgVstr, ItemVisitor incmVstr)
        {
            base.VisitLinks(outgVstr, incmVstr);

            if (rowsList != null)
                for (int i = 0; i < rowsCount; i++)
                {
                    foreach (DiagramLink l in rowsList[i].OutgoingLinks)
                        outgVstr.Accept(l);
                    foreach (DiagramLink l in rowsList[i].IncomingLinks)
                        incmVstr.Accept(l);
                }
        }
        internal void RemoveOutgoingLink(int row, DiagramLink link)
        {
            if ( rowsList == null || row >= rowsCount )
                return;

            DiagramLinkCollection links = rowsList[row].OutgoingLinks;
            foreach (DiagramLink oldLink in links)
                if (oldLink == link)
                {
                    rowsList[row].OutgoingLinks.Remove(oldLink);
                    return;
                }
        }
        #endregion
        #region Anchor points overrides
        /// <summary>
		/// Gets or sets the anchor pattern for rows of the table.
		/// </summary>
        /// <value>The anchor pattern used to manage the anchor points of the table's rows.
        /// Legal values include <b>null</b>, <see cref="AnchorPattern.Box"/>, 
        /// <see cref="AnchorPattern.Point"/> or a custom object.</value>
        /// <exception cref="ArgumentOutOfRangeException">The specified value is neither
        /// an <see cref="AnchorPattern"/> instance nor a numeric value.</exception>
        /// <remarks>
        /// Use <see cref="AnchorPattern.GetPattern(int)"/> to retrieve an AnchorPattern from
        /// some of the built-in patterns.
        /// If the value is zero, then no anchor points will be drawn in the rows, 
        /// and connections will be made always with the center of the node. 
        /// If the value is one or greater, anchor points will display in the node border
        /// depending on the value.
		/// </remarks>
		public AnchorPattern RowAnchorPattern
		{
            get { return rowAnchorPattern; }
			set 
			{
                foreach (Row row in rowsList)
                {
                    Row r = row as Row;
                    RemoveAnchorPointVisuals(r.RowAnchorPointVisuals);
                }

				rowAnchorPattern = value;

                if (value != null)
				{
                    // add visuals of new anchor pattern
                    foreach (Row row in rowsList)
                    {
                        Row r = row as Row;
                        AddAnchorPointVisuals(rowAnchorPattern, r.RowAnchorPointVisuals, false);
                    }

					UpdateAnchorPositions();
				}
			}
		}

        internal override void UpdateAnchorPositions()
        {
            base.UpdateAnchorPositions();

            for (int row = rowsList.Count - 1; row >= 0; row--)
            {
                Row r = rowsList[row] as Row;
				AnchorPattern rowAnchorPattern;
				List<Path> rowAnchorPointVisuals;

				if (r.AnchorPattern == null)
				{
					rowAnchorPattern = this.rowAnchorPattern;
					rowAnchorPointVisuals = r.RowAnchorPointVisuals;
				}
				else
				{
					rowAnchorPattern = r.AnchorPattern;
					rowAnchorPointVisuals = r.AnchorPointVisuals;
				}

                if (rowAnchorPattern != null)
                {
                    Visibility visibility = CalcAnchorVisibility();
                    Rect rowRectStrict = GetRowRectStrict(r);
                    for (int a = rowAnchorPointVisuals.Count - 1; a >= 0; a--)
                    {
                        Path visual = rowAnchorPointVisuals[a];
						AnchorPoint ap = GetAnchorPoint(visual);
						UpdateAnchorPosition(ap, rowRectStrict, visual);
                        UpdateAnchorVisibility(ap, visual, rowRectStrict, visibility);
                    }
                }
            }
        }

		internal override void UpdateAnchorVisibility(Visibility v)
		{
			base.UpdateAnchorVisibility(v);

			foreach (Row r in rowsList)
			{
				AnchorPattern rowAnchorPattern;
				List<Path> rowAnchorPointVisuals;

				if (r.AnchorPattern == null)
				{
					rowAnchorPattern = this.rowAnchorPattern;
					rowAnchorPointVisuals = r.RowAnchorPointVisuals;
				}
				else
				{
					rowAnchorPattern = r.AnchorPattern;
					rowAnchorPointVisuals = r.AnchorPointVisuals;
				}

				if (rowAnchorPattern != null)
				{
					Rect rowRectStrict = GetRowRectStrict(r);
					for (int a = rowAnchorPointVisuals.Count - 1; a >= 0; a--)
					{
						Path visual = rowAnchorPointVisuals[a];
						AnchorPoint ap = GetAnchorPoint(visual);
						UpdateAnchorVisibility(ap, visual, rowRectStrict, v);
					}
				}
			}
		}

        internal void UpdateAnchorVisibility(AnchorPoint point, Path visual, Rect rowRect, Visibility v)
        {
            visual.Visibility = (v == Visibility.Visible &&
                point.GetPosition(rowRect).Y <= Height) ?
                Visibility.Visible : Visibility.Collapsed;
        }
		#endregion

		#region Table properties
        internal override Panel Adorner
        {
            get { return GetTemplateChild("Adorner") as Panel; }
        }

		/// <summary>
		/// Gets the number of rows in the table node.
		/// </summary>
		public int RowCount
		{
			get{ return rowsCount;}
		}

		/// <summary>
		/// Gets the number of columns in the table node.
		/// </summary>
		public int ColumnCount
		{
			get{ return columnsCount;}
		}

        internal ConnectionPoint CreateConnectionPoint(DiagramLink link, bool incm, int row)
        {
            return new TableConnectionPoint(this, link, incm, row);
        }
        /// <summary>
        /// Creates a connection point at the specified diagram coordinates.
        /// </summary>
        protected internal override ConnectionPoint CreateConnectionPoint(DiagramLink link, Point pt, bool incoming)
        {
            int row = RowFromPointStrict(TransformDiagramToItem(pt));
            TableConnectionPoint point = new TableConnectionPoint(this, link, incoming, row);
            if (point.RowObject != null)       // connect to an existing in-table anchor pt
            {
                point.AnchorPointDetails.AnchorPattern =
                    point.RowObject.AnchorPattern ?? rowAnchorPattern;
                point.SaveEndRelative();
            }
            else    // connect to an arbitrary diagram point.
            {
                point.AnchorPointDetails.AnchorPattern = this.AnchorPattern;
                point.AnchorPointDetails.SetDiagramLocation(this, pt);
            }
            return point;
        }

        /// <summary>
        /// Calculates the id of the row in the table node containing the specified point.
        /// </summary>
        internal int RowFromPoint(Point pt, bool isDiagramCoordinate)
        {
            Point saved = pt;
            if (isDiagramCoordinate)
                pt = TransformDiagramToItem(pt);
            else
                saved = TransformItemToDiagram(saved);

            int ret = RowFromPointStrict(pt);
            if (ret != -1)
                return ret;

            return 0;
        }

        internal bool IsRowCollapsed(int row)
        {
            return false;
        }

        internal int CurrentRow
        {
            get { return 0; }
        }

        internal Rect GetRowRect(Row r)
        {
            double y = CONTAINER_GRID_OFFSET;
            y += Caption == null ? 0 : CaptionHeight;
            foreach (Row row in rowsList)
            {
                if (row == r)
                {
                    break;
                }
                y += row.Height;
            }
            double h = (r == rowsList[rowsCount - 1]) ?
                Math.Max(Height - y, r.Height) :
                r.Height;
            return new Rect(0, y, Bounds.Width, h);
        }

        internal Rect GetRowRectStrict(Row r)
        {
            double y = CONTAINER_GRID_OFFSET;
            y += Caption == null ? 0 : CaptionHeight;
            foreach (Row row in rowsList)
            {
                if (row == r)
                {
                    break;
                }
                y += row.Height;
            }
            return new Rect(0, y, Bounds.Width, r.Height);
        }

        internal Rect GetRowRectStrict(int r)
        {
            double y = CONTAINER_GRID_OFFSET;
            y += Caption == null ? 0 : CaptionHeight;
            for (int i = 0; i < rowsList.Count; i++)
            {
                if (i == r)
                {
                    break;
                }
                y += rowsList[i].Height;
            }
            return new Rect(0, y, Bounds.Width, rowsList[r].Height);
        }

        internal int RowFromPointStrict(Point pt)
        {
            double y = pt.Y;
            if (y < CaptionHeight || Height < y || rowsList == null)
                return -1;
            double prev = CaptionHeight;
            for (int r = CurrentRow, n = rowsList.Count; r < n; r++)
            {
                if (IsRowCollapsed(r))
                    continue;
                prev += rowsList[r].Height;
                if (y < prev)
                    return r;
            }
            return -1;
        }

		/// <summary>
		/// Gets or sets the width for the table columns.
		/// </summary>
        /// <value>A double value that specifies the width.</value>
        /// <remarks>This property must be set before the table is redimensioned.</remarks>
		public double ColumnWidth
		{
			get { return columnWidth; }
			set { columnWidth = value; }
		}

		/// <summary>
		/// Gets or sets the height for the table rows.
		/// </summary>
        /// <value>A double value that specifies the height.</value>
        /// <remarks>This property must be set before the table is redimensioned.</remarks>
		public double RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value; }
		}
		#endregion

		#region Cell table access
        // Auxiliary code to access and manage table elements
		/// <summary>
		/// Gets a Cell object of the table by zero-based column and row indices.
		/// </summary>
		public Cell this[int col, int row]
		{
			get {return cells[row*colsList.Count + col];}
            set
            {
                Cell cell = this[col, row];
                
                if (cell == value) return;

                rowsGrid.Children.Remove(cell);

                cells[row * colsList.Count + col] = value;
                
                Grid.SetRow(value, row);
                Grid.SetColumn(value, col);
                
                rowsGrid.Children.Remove(value);
                rowsGrid.Children.Add(value);
            }
		}

        private void UpdateGridCaption()
        {
            if (Caption != null)
                Grid.SetColumnSpan(this[0, 0], columnsCount);
        }

		internal void ResetCoveredCells()
		{
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the caption text of the table.
		/// </summary>
        /// <value>Any string.</value>
		public string Caption
		{
            get { return (string)GetValue(CaptionProperty); }
			set { 
                SetValue(CaptionProperty, value); 
			}
		}

		// actual rows of the table
        /// <summary>
        /// Gets collection of rows of the table.
        /// </summary>
		public List<Row> Rows
		{
			get{return rowsList;}
		}

		// actual columns of the table
        /// <summary>
        /// Gets collection of columns of the table.
        /// </summary>
		public List<Column> Columns
		{
			get{return colsList;}
		}
		#endregion

		#region Node methods

        /// <summary>
        /// Calculates the sequence of points describing the node polygon.
        /// </summary>
        /// <returns>A set of points, representing the node outline in 
        /// diagram coordinates.</returns>
        public override PointCollection GetOutlinePoly()
        {
            return base.GetOutlinePoly();
        }

        /// <summary>
        /// Calculates the intersection between specified segment and the node.
        /// </summary>
        public override Point GetIntersection(Point segmentStart, Point segmentEnd)
        {
            if (segmentStart == segmentEnd)
                return segmentStart;
            
            Point intersection = GetCenter();

            if (Bounds.Width == 0.0 || Bounds.Height == 0.0)
                return intersection; 
            
            Rect bounds = Bounds;
            if (Utilities.PointInRect(segmentStart, bounds) &&
                Utilities.PointInRect(segmentEnd, bounds))
                return intersection;

            if (Bounds.Width != 0.0 && Bounds.Height != 0.0)
            {
                PointCollection boundary = GetOutlinePoly();
                Utilities.GetPathIntersection(boundary, segmentStart, segmentEnd, ref intersection);
            }

            return intersection;
        }
    #endregion

		#region InplaceEditable implementation

		string InplaceEditable.GetTextToEdit()
		{
			return Caption;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Caption = newText;
		}

		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			return Bounds;
		}

		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return this;
		}
		#endregion

        #region Support methods

        internal Rect GetSpannedCellRect(Cell cell)
        {
            Rect rect = GetRowRectStrict(rowsList[Grid.GetRow(cell)]);
            rect.Intersect(GetColumnRect(Grid.GetColumn(cell)));
            return rect;
        }
        internal Rect GetColumnRect(int col)
        {
            Rect bounds = Bounds;
            if (colsList == null || col >= columnsCount)
                return Utilities.ToRect( Utilities.Size( bounds ) );

            double x = CONTAINER_GRID_OFFSET;
            for (int i = 0; i < col; i++)
                x += colsList[i].Width;
            double w =
                (col == columnsCount - 1) ?
                    Math.Max(0, bounds.Width - x) :
                    colsList[col].Width;
            return new Rect(x, 0, w, bounds.Height);
        }

        /// <summary>
        /// Calculates the cell contained in the specified point (table node only). 
        /// </summary>
        /// <param name="point">A client point positioned inside some area of the object.</param>
        /// <param name="isDiagramCoordinate">true if coordinates are diagram-based, false if
        /// the coordinates are control-based.</param>
        /// <param name="row">The point's containing row, if any.</param>
        /// <param name="col">The point's containing column, if any.</param>
        /// <returns><b>true</b> if point is over a cell, <b>false</b> otherwise</returns>.
        public bool CellFromPoint(Point point, bool isDiagramCoordinate, ref int row, ref int col)
        {
            if (rowsList == null || colsList == null) return false;

            if (isDiagramCoordinate)
                point = TransformDiagramToItem(point);

            int r = 0, c = 0;
            if (!NonSpannedCellFromPt(point, ref r, ref c))
                return false;
            row = r;
            col = c;
            return true;
        }
        internal bool NonSpannedCellFromPt(Point pt, ref int row, ref int col)
        {
            int r = RowFromPointStrict(pt);
            if (r == -1)
                return false;
            row = r;

            if (colsList == null) return false;

            double prev = 0;
            double x = pt.X;
            if (x < prev || Width < x)
                return false;

            r = 0;
            while (r < columnsCount)
            {
                prev += colsList[r].Width;
                if (x < prev)
                    break;
                r++;
            }
            col = (r == columnsCount) ? r - 1 : r;
            return true;
        }

        #endregion

        #region Persistence support

        /// <summary>
        /// Saves this object to an XML element. For internal purposes only.
        /// </summary>
        protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
        {
            base.SaveToXml(xmlElement, context);

            XElement cells = new XElement("Cells");
            xmlElement.Add(cells);

            for (int i = 0; i < rowsCount; ++i)
                for (int j = 0; j < columnsCount; ++j)
                {
                    XElement xeMember = new XElement("Cell");
                    cells.Add(xeMember);
                    this[j, i].SaveToXml(xeMember, context);
                }

            XElement rows = new XElement("Rows");
            xmlElement.Add(rows);

            for (int i = 0; i < rowsCount; ++i)
            {
                XElement xeMember = new XElement("Row");
                rows.Add(xeMember);
                Rows[i].SaveToXml(xeMember, context);
            }

            XElement columns = new XElement("Columns");
            xmlElement.Add(columns);

            for (int i = 0; i < columnsCount; ++i)
            {
                XElement xeMember = new XElement("Column");
                columns.Add(xeMember);
                Columns[i].SaveToXml(xeMember, context);
            }

            context.WriteString(Caption, "Caption", xmlElement);
            context.WriteColor(CaptionBrush, "CaptionColor", xmlElement);
            context.WriteFloat(CaptionHeight, "CaptionHeight", xmlElement);
            context.WriteBrush(CaptionBackBrush, "CaptionBackBrush", xmlElement);
            context.WriteAnchorPattern(rowAnchorPattern, "RowAnchorPattern", xmlElement);
            context.WriteColor(TextBrush, "TextColor", xmlElement);
            context.WriteFloat(rowHeight, "RowHeight", xmlElement);
            context.WriteFloat(columnWidth, "ColumnWidth", xmlElement);
        }

        /// <summary>
        /// Loads this object from an XML element. For internal purposes only.
        /// </summary>
        protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);


            List<XElement> eRows = 
                new List<XElement>(xmlElement.Elements("Rows").Elements("Row"));

            List<XElement> eColumns =
                new List<XElement>(xmlElement.Elements("Columns").Elements("Column"));

            List<XElement> eCells = 
                new List<XElement>(xmlElement.Elements("Cells").Elements("Cell"));

            if (eRows.Count * eColumns.Count != eCells.Count)
            {
                throw new XmlException(
                    "The number of cell elements does not match the number of rows and columns in the table.");
            }

            RedimTable(eColumns.Count, eRows.Count, false, 0, 0, false, false);

            for (int i = 0; i < rowsCount; ++i)
                Rows[i].LoadFromXml(eRows[i], context);

            for (int i = 0; i < columnsCount; ++i)
                Columns[i].LoadFromXml(eColumns[i], context);

            int eCellIndex = 0;
            for (int i = 0; i < rowsCount; ++i)
                for (int j = 0; j < columnsCount; ++j)
                    this[j, i].LoadFromXml(eCells[eCellIndex++], context);

            Caption = context.ReadString("Caption", xmlElement);
            CaptionBrush = new SolidColorBrush(context.ReadColor("CaptionColor", xmlElement));
            CaptionHeight = context.ReadFloat("CaptionHeight", xmlElement);
            CaptionBackBrush = context.ReadBrush("CaptionBackBrush", xmlElement);
            RowAnchorPattern = context.ReadAnchorPattern("RowAnchorPattern", xmlElement);
            TextBrush = new SolidColorBrush(context.ReadColor("TextColor", xmlElement));
            rowHeight = context.ReadFloat("RowHeight", xmlElement);
            columnWidth = context.ReadFloat("ColumnWidth", xmlElement);

            ExpandLastColumn();
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="Diagram.CellClicked"/> event, if the mouse button
        /// has been pressed over a table cell.
        /// </summary>
        /// <param name="mousePosition">The location of the mouse pointer in diagram
        /// coordinates.</param>
        /// <param name="mouseButton">The mouse button that was clicked.</param>
        /// <remarks>If the mouse is not over a table cell, the diagram will raise its
        /// <see cref="Diagram.NodeClicked"/> event.</remarks>
        internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton)
        {
            int row = 0, col = 0;
            if (CellFromPoint(mousePosition, true, ref row, ref col) &&
                Diagram.HasCellClickedListeners())
                Diagram.RaiseCellClicked(new CellEventArgs(
                    this[col, row], mousePosition, col, row));
            else
                base.RaiseClicked(mousePosition, mouseButton);
        }

        #region Appearance

        /// <summary>
        /// Gets or sets a brush to paint the table caption with.
        /// </summary>
        /// <value>The brush to paint the caption with. Default value is <b>Brushes.Black</b>.</value>
        /// <remarks>The table caption is visible only if the <see cref="Caption"/>
        /// property has a value.</remarks>
        public Brush CaptionBrush
        {
            get { return (Brush)GetValue(CaptionBrushProperty); }
            set { SetValue(CaptionBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the caption.
        /// </summary>
        /// <value>The caption height. Default value is 20.0.</value>
        /// <remarks>
        /// <para>The table caption is visible only if the <see cref="Caption"/>
        /// property has a value.</para>
        /// <para>Upon a change of this property's value, the control triggers an update of 
        /// the table node.</para>
        /// </remarks>
        public double CaptionHeight
        {
            get { return (double)GetValue(CaptionHeightProperty); }
            set
            {
                SetValue(CaptionHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets brush to paint table caption background.
        /// </summary>
        /// <value>The brush to paint the caption background. 
        ///Default value is <b>Brushes.LightGray</b></value>
        /// <remarks>The table caption is visible only if the <see cref="Caption"/>
        /// property has a value.</remarks>
        public Brush CaptionBackBrush
        {
            get { return (Brush)GetValue(CaptionBackBrushProperty); }
            set
            {
                SetValue(CaptionBackBrushProperty, value);
            }
        }

        private Brush textBrush = Brushes.Black;
        /// <summary>
        /// Gets or sets the brush used to paint cell text.
        /// </summary>
        public Brush TextBrush
        {
            get { return textBrush; }
            set { textBrush = value; }
        }

        #endregion

        public override bool HitTestHandle(Point pt, ref int handle)
        {
            if (Parent == null) return false;

            return Utilities.PointInHandle(pt, ref handle,
                Bounds, 0, EnabledHandles & ~AdjustmentHandles.Rotate, CaptionHeight,
                handlesStyle, Diagram.AdjustmentHandlesSize,
                Diagram.MeasureUnit);
        }

        /// <summary>
		/// Gets or sets the geometry used to draw outline of the table node.
		/// </summary>
		public RectangleGeometry BorderGeometry
		{
			get { return ( RectangleGeometry )GetValue( BorderGeometryProperty ); }
			set { SetValue( BorderGeometryProperty, value ); }
		}

        /// <summary>
        /// Receives notification when the node produces its bounds change.
        /// </summary>
        /// <param name="oldRect">The old bounds of the node in the diagram coordinate space.</param>
        /// <param name="newRect">The new bounds of the node in the diagram coordinate space.</param>
        /// <param name="updateChildren">Specifies whether to update other objects related
        /// to this node such as links and labels.</param>
        /// <param name="updateStorage">Specifies whether to update information about
        /// the node in auxiliary data structures.</param>
        public override void OnBoundsChanged(Rect oldRect, Rect newRect,
            bool updateChildren, bool updateStorage)
        {
            base.OnBoundsChanged(oldRect, newRect, updateChildren, updateStorage);

            BorderGeometry = CreateBorderGeometry();
        }

		/// <summary>
		/// Gets or sets the border radius used to draw table node outline.
		/// </summary>
		public double BorderRadius
		{
			get { return ( double )GetValue( BorderRadiusProperty ); }
			set { SetValue( BorderRadiusProperty, value ); }
		}

		private static void OnBorderRadiusChanged( object sender,
			DependencyPropertyChangedEventArgs args )
		{
			TableNode node = ( TableNode )sender;
			node.BorderGeometry = node.CreateBorderGeometry();
		}

		private RectangleGeometry CreateBorderGeometry()
		{
            return new RectangleGeometry() 
            {
                Rect = Utilities.ToRect(Utilities.Size(Bounds)),
                RadiusX = BorderRadius, 
                RadiusY = BorderRadius
            };
		}

		#region Undo support

        /// <summary>
        /// Creates a state object to be used for implementation
        /// of undo-redo functionality. For internal use.
        /// </summary>
        /// <returns></returns>
        protected internal override DiagramItemState CreateState()
        {
            return new TableNodeState();
        }

        /// <summary>
        /// Creates a state object to be used for implementation
        /// of undo-redo functionality. For internal use.
        /// </summary>
        /// <returns></returns>
        protected internal override DiagramItemState SaveState()
        {
            TableNodeState state = (TableNodeState)base.SaveState();
            state.Caption = Caption;
            state.cells = Utilities.Clone(cells);
            state.Columns = Utilities.Clone(Columns);
            state.ColumnWidth = ColumnWidth;
            state.RowAnchorPattern = RowAnchorPattern;
            state.RowHeight = RowHeight;
            state.Rows = Utilities.Clone(Rows);
            state.TextBrush = TextBrush;
            state.tableValues = Save(tableProps);

            return state;
        }

        /// <summary>
        /// Restores a state saved by a previous call to <see cref="M:SaveState"/>.
        /// </summary>
        /// <remarks>You can override these methods to implement custom
        /// undo-redo functionality for your own item classes.
        /// Item's state implesitly includes the state of the <see cref="Behavior"/>object
        /// attached to an item instance. Therefore use the <see cref="M:SaveState"/> and
        /// <see cref="M:RestoreState"/> methods of the ItemState class, passing it
        /// the data that needs to be saved.</remarks>
        protected internal override void RestoreState(DiagramItemState itemState)
        {
            base.RestoreState(itemState);

            TableNodeState state = itemState as TableNodeState;

            Caption = state.Caption;
            ColumnWidth = state.ColumnWidth;

            // remove old rows, columns, cells from grid
            foreach (Cell cell in cells)
            {
                rowsGrid.Children.Remove(cell);
            }
            rowsGrid.ColumnDefinitions.Clear();

            colsList = state.Columns;
            columnsCount = colsList.Count;
            foreach (Column col in colsList)
                rowsGrid.ColumnDefinitions.Add(col.ColumnDefinition);

            rowsGrid.RowDefinitions.Clear();

            rowsList = state.Rows;
            rowsCount = rowsList.Count;
            foreach (Row row in rowsList)
                rowsGrid.RowDefinitions.Add(row.RowDefinition);

            cells = state.cells;
            foreach (Cell cell in cells)
            {
                rowsGrid.Children.Add(cell);
            }

            RowAnchorPattern = state.RowAnchorPattern;
            RowHeight = state.RowHeight;
            TextBrush = state.TextBrush;

            Restore(tableProps, state.tableValues);
        }

        /// <summary>
        /// Changes item connection points to become reflexive.
        /// </summary>
        protected internal override void SetReflexive(Action action, DiagramLink link)
        {
            if (link.OriginIndex > -1 && link.DestinationIndex > -1)
            {
                if (link.OriginAnchor == -1 && link.DestinationAnchor == -1)
                    link.PutEndPointsAtNodeBorders(action, true);

                DiagramItemCollection nowhere =
                    new DiagramItemCollection(false);
                nowhere.Add(this);

                link.DoRoute(true, false, nowhere);

            }
            else
                base.SetReflexive(action, link);
        }

        #endregion

        #region Private fields
        private static readonly double CONTAINER_GRID_OFFSET = 1.0;
        private const double DEFAULT_COLUMN_WIDTH = 40.0;
        private const double DEFAULT_ROW_HEIGHT = 20.0;

        private AnchorPattern rowAnchorPattern;
        private int rowsCount;
        private int columnsCount;
        private List<Column> colsList = new List<Column>();
        internal double columnWidth = DEFAULT_COLUMN_WIDTH;
        private double rowHeight = DEFAULT_ROW_HEIGHT;
        private List<Cell> cells = new List<Cell>();
        internal Grid rowsGrid = new Grid();
        private List<Row> rowsList = new List<Row>();
		#endregion

        internal override bool HasItems
        {
            get { return true; }
        }
    }
	#endregion
}
