/*
 * Displays and edits a diagram node laid out as a grid of cells under an optional caption, with
 * rows that can carry their own links and anchor points. The cells are kept in a flat row-major
 * list, in parallel with rowsList, colsList and the row and column definitions of rowsGrid. Every
 * change of size goes through RedimTable, which follows the Leave, Move, Init and Release plan
 * from RedimActions to reuse, create or drop rows, columns and cells. Geometry helpers find row
 * and column rectangles by adding caption height and earlier sizes, and the anchor, link and
 * hit-testing code builds on them. SaveToXml and LoadFromXml, and SaveState and RestoreState,
 * rebuild the same parallel structures.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a table with varying number of rows and columns.
	/// </summary>	
	public class TableNode : DiagramNode, InplaceEditable
	{
		/// <summary>
		///  Identifies the Caption dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(TableNode),
            new PropertyMetadata(""));

		/// <summary>
		///  Identifies the CellTextBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty CellTextBrushProperty =
            DependencyProperty.Register("CellTextBrush", typeof(Brush), typeof(TableNode),
            new PropertyMetadata(Brushes.Black));

		/// <summary>
		///  Identifies the CaptionHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionHeightProperty =
			DependencyProperty.Register("CaptionHeight", typeof(double), typeof(TableNode),
            new PropertyMetadata(20.0));

		/// <summary>
		///  Identifies the CaptionBackBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty CaptionBackBrushProperty =
            DependencyProperty.Register("CaptionBackBrush", typeof(Brush), typeof(TableNode),
            new PropertyMetadata(Brushes.Transparent));

		/// <summary>
		///  Identifies the BorderGeometry dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderGeometryProperty =
			DependencyProperty.Register("BorderGeometry", typeof(RectangleGeometry), typeof(TableNode),
            new PropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Identifies the BorderRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderRadiusProperty =
		    DependencyProperty.Register("BorderRadius", typeof(double), typeof(TableNode),
            new PropertyMetadata(8.0, OnBorderRadiusChanged));

		/// <summary>
		/// CollectProperties appends these six table properties after the ones the base class
		/// collects.
		/// </summary>
		private new static DependencyProperty[] tableProps = new DependencyProperty[]
        {
            BorderGeometryProperty,
            BorderRadiusProperty,
            CaptionBackBrushProperty,
            CaptionHeightProperty,
            CaptionProperty,
            CellTextBrushProperty
        };

        /// <summary>
        /// Constructs a table node with no parent diagram.
        /// </summary>
		public TableNode()
		{
			// Init runs before any sizing. It sets the style key and applies the template. Until
			// the template supplies its own grid, rowsGrid is the placeholder Grid from the field
			// initializer, and OnApplyTemplate later moves everything built into it.
			Init();

			// These are set directly, before RedimTable, because every row and column that
			// RedimTable creates takes its starting size from these fields. The result is 2
			// columns by 4 rows, which is 8 cells.
			columnWidth = 40;
            rowHeight = 20;
            RedimTable(2, 4);
		}

        /// <summary>
		/// Creates a new table node using the default table settings of the specified diagram.
		/// </summary>
		/// <param name="parent">The owner of this item.</param>
		public TableNode(Diagram parent)
			: base(parent)
		{					
			Init();

			Caption = parent.TableCaption;
			columnWidth = parent.TableColumnWidth;
			rowHeight = parent.TableRowHeight;
			CaptionHeight = parent.TableCaptionHeight;
            // Caption, sizes and the caption height are taken from the parent first, so the rows
            // and columns created here use the diagram's default table sizes.
            RedimTable(parent.TableColumnCount, parent.TableRowCount);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableNode"/> class.
		/// </summary>
		/// <param name="prototype">The prototype.</param>
		public TableNode(TableNode prototype)
			: base(prototype)
		{
			Init();

			// The prototype's node brush becomes the background of the cell grid.
			rowsGrid.Background = prototype.Brush;

			// CellTextBrush goes through CopyLocalValue instead of its setter. This matches
			// SaveToXml, which writes that brush only when it has a local value.
			CopyLocalValue(CellTextBrushProperty, prototype);
			Caption = prototype.Caption;
			CaptionBackBrush = prototype.CaptionBackBrush;
			CaptionHeight = prototype.CaptionHeight;
			ColumnWidth = prototype.ColumnWidth;
			// The shared row pattern is set before RedimTable. That way every row created below
			// gets its RowAnchorPointVisuals from this pattern.
			RowAnchorPattern = prototype.RowAnchorPattern;
			RowHeight = prototype.RowHeight;

            // RedimTable(cols, rows) uses copy = false, so all rows, columns and cells are created
            // new. They are then copied one by one from the prototype. The flat cells list has the
            // same row-major layout in both tables because the dimensions match.
            RedimTable(prototype.Columns.Count, prototype.Rows.Count);
            for (int nCol = 0; nCol < columnsCount; nCol++)
                colsList[nCol].Copy(prototype.colsList[nCol]);
            for (int nRow = 0; nRow < rowsCount; nRow++) 
			    rowsList[nRow].Copy(prototype.rowsList[nRow]);

		    for (int i = 0; i < cells.Count; i++)
                cells[i].Copy(prototype.cells[i]);
		}

		private void Init()
		{
			// The geometry is built from the current Bounds. OnBoundsChanged and
			// OnBorderRadiusChanged build it again when either of them changes.
			BorderGeometry = CreateBorderGeometry();

            this.DefaultStyleKey = typeof(TableNode);
            ApplyTemplate();

            SizeChanged += delegate
            {
                UpdatePosFromOrgAndDest();
            };
        }

	    /// <summary>
	    /// The grid named RowsGrid must exist in the template. Definitions and children collected
	    /// in the previous grid, at first the placeholder, are moved into it, so content built
	    /// before the template was applied is kept.
	    /// </summary>
	    public override void OnApplyTemplate()
	    {
	        base.OnApplyTemplate();

	        Grid oldGrid = rowsGrid;
            rowsGrid = GetTemplateChild("RowsGrid") as Grid;

            // Clearing first leaves the template's grid holding only the moved definitions. Their
            // order must still match colsList and rowsList, because RedimTable and the indexer
            // rely on that.
            rowsGrid.RowDefinitions.Clear();
            Utilities.Move(oldGrid.RowDefinitions, rowsGrid.RowDefinitions);

            rowsGrid.ColumnDefinitions.Clear();
            Utilities.Move(oldGrid.ColumnDefinitions, rowsGrid.ColumnDefinitions);

            Utilities.Move(oldGrid.Children, rowsGrid.Children);

            // Move anchors
            foreach (Row row in rowsList)
                Utilities.AddAll(Adorner.Children, row.RowAnchorPointVisuals);
	    }		

        /// <summary>
        /// Saves the node to an Xml document.
        /// </summary>
        /// <param name="xmlElement">The Xml element that corresponds to this item.</param>
        /// <param name="context">The object context used when saving the
        /// <see cref="Diagram"/> object of this item.</param>
        protected internal override void SaveToXml(XElement xmlElement,
            XmlPersistContext context)
        {
            base.SaveToXml(xmlElement, context);

            //save cells
            XElement cellsElem = new XElement("Cells");
            // Cell elements are written row by row, and each row holds columnsCount entries.
            // LoadFromXml reads them back in the same order.
            xmlElement.Add(cellsElem);

            for (int i = 0; i < rowsCount; i++)
            {
                for (int j = 0; j < columnsCount; j++)
                {
                    XElement cellElem = new XElement("Cell");
                    cellsElem.Add(cellElem);
                    this[j, i].SaveToXml(cellElem, context);
                }
            }

            //save rows
            XElement rowsElem = new XElement("Rows");
            xmlElement.Add(rowsElem);
            for (int i = 0; i < rowsCount; i++)
            {
                XElement rowElem = new XElement("Row");
                rowsElem.Add(rowElem);
                Rows[i].SaveToXml(rowElem, context);
            }
            
            //save columns
            XElement columnsElem = new XElement("Columns");
            xmlElement.Add(columnsElem);
            for (int i = 0; i < columnsCount; i++)
            {
                XElement columnElem = new XElement("Column");
                columnsElem.Add(columnElem);

                Columns[i].SaveToXml(columnElem, context);
            }

            context.WriteString(Caption, "Caption", xmlElement);

            // An unset CellTextBrush is not written. On load, a missing element leaves the default
            // brush in place.
            if (ReadLocalValue(CellTextBrushProperty) != DependencyProperty.UnsetValue)
                context.WriteBrush(this.CellTextBrush, "CellTextBrush", xmlElement);

            context.WriteFloat(this.CaptionHeight, "CaptionHeight", xmlElement);
            context.WriteBrush(CaptionBackBrush, "CaptionBackBrush", xmlElement);

            // The scalar settings come after the Cells, Rows and Columns sections. The loader
            // finds each element by name.
            context.WriteAnchorPattern(rowAnchorPattern, "RowAnchorPattern", xmlElement);
            context.WriteFloat(rowHeight, "RowHeight", xmlElement);
            context.WriteFloat(columnWidth, "ColumnWidth", xmlElement);
        }

        /// <summary>
        /// Loads the item from an Xml document.
        /// </summary>
        /// <param name="xmlElement">The Xml element that corresponds to this item.</param>
        /// <param name="context">The object context used when loading the
        /// <see cref="Diagram"/> object of this item.</param>
        protected internal override void LoadFromXml(XElement xmlElement,
            XmlPersistContext context)
        {
            base.LoadFromXml(xmlElement, context);

            List<XElement> rows = new List<XElement>(xmlElement.Elements("Rows")
                .Elements("Row"));
            List<XElement> cols = new List<XElement>(xmlElement.Elements("Columns")
                .Elements("Column"));
            List<XElement> cells = new List<XElement>(xmlElement.Elements("Cells")
                .Elements("Cell"));

            // The file must hold one Cell element for every row and column pair. For example, 3
            // Row and 2 Column elements need exactly 6 Cell elements, or the load fails before the
            // table is touched.
            if (rows.Count * cols.Count != cells.Count)
            {
                throw new System.Xml.XmlException("The number of cell elements does not " +
                    "match the number of rows and columns in the table.");
            }

            // With copy = false, every existing row, column and cell is released and the new ones
            // are all created fresh. rowHeight and columnWidth are only read near the end, so the
            // new rows and columns start from the current defaults before their own elements are
            // loaded.
            RedimTable(cols.Count, rows.Count, false, 0, 0, false, false);

            for (int i = 0; i < rowsCount; i++)
                Rows[i].LoadFromXml(rows[i], context);

			for (int i = 0; i < columnsCount; i++)
				Columns[i].LoadFromXml(cols[i], context);

            // cellIdx walks the flat Cell list in the same row-major order that SaveToXml wrote.
            int cellIdx = 0;
            for (int i = 0; i < rowsCount; i++)
                for (int j = 0; j < columnsCount; j++)
                    this[j, i].LoadFromXml(cells[cellIdx++], context);

            Caption = context.ReadString("Caption", xmlElement);

            // Files with a version below 16 may store the caption color as a plain color. It is
            // turned into a solid brush on CaptionBrush, which is an alias of TextBrush.
            if (context.FileVersion < 16)
            {
                var captionColor = xmlElement.SelectSingleNode("CaptionColor");
                if (captionColor != null)
                    CaptionBrush = new SolidColorBrush(context.ReadColor("CaptionColor", xmlElement));
            }

            Brush value = context.ReadBrush("CellTextBrush", xmlElement);
            // A missing CellTextBrush element leaves the brush as it is, so unset brushes keep
            // their default.
            if (value != null)
                CellTextBrush = value;
		    CaptionHeight = context.ReadFloat("CaptionHeight", xmlElement);
            CaptionBackBrush = context.ReadBrush("CaptionBackBrush", xmlElement);
			RowAnchorPattern = context.ReadAnchorPattern("RowAnchorPattern", xmlElement);
            Color textColor = context.ReadColor("TextColor", xmlElement);
            // A TextColor element overrides TextBrush only when the color read is not empty.
            if (!textColor.IsEmpty())
                TextBrush = new SolidColorBrush(textColor);
			rowHeight = context.ReadFloat("RowHeight", xmlElement);
			columnWidth = context.ReadFloat("ColumnWidth", xmlElement);

			// This applies pixel widths to the loaded columns and lets the last column fill what
			// remains.
			ExpandLastColumn();
        }

        protected internal override DiagramItemState CreateState()
        {
            // SaveState casts the state it gets from the base to TableNodeState, so this override
            // must supply that type.
            return new TableNodeState();
        }

        protected internal override DiagramItemState SaveState()
        {
            TableNodeState state = (TableNodeState)base.SaveState();

            state.Caption = Caption;
            // Cells, columns and rows are stored through Utilities.Clone. RestoreState puts these
            // stored lists back in as the table's live lists.
            state.cells = Utilities.Clone(cells);
            state.Columns = Utilities.Clone(Columns);
            state.ColumnWidth = ColumnWidth;
            state.RowAnchorPattern = RowAnchorPattern;
            state.RowHeight = RowHeight;
            state.Rows = Utilities.Clone(Rows);

            return state;
        }

        protected internal override void RestoreState(DiagramItemState itemState)
        {
            // The grid is rebuilt from the stored lists. The current cells leave the grid, the
            // definitions are replaced from each Column's ColumnDefinition and each Row's
            // RowDefinition, and the stored cells are added back. The counts are reset from the
            // list lengths so they match again.
            base.RestoreState(itemState);

            TableNodeState state = itemState as TableNodeState;

            Caption = state.Caption;
            ColumnWidth = state.ColumnWidth;
            foreach (Cell cell in cells)
                rowsGrid.Children.Remove(cell);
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
                rowsGrid.Children.Add(cell);
            // This is assigned after rowsList has been replaced, so the setter removes and
            // rebuilds the shared anchor visuals on the restored rows.
            RowAnchorPattern = state.RowAnchorPattern;
            RowHeight = state.RowHeight;
        }

        internal override void CollectProperties(List<DependencyProperty> properties)
        {
            base.CollectProperties(properties);

            // All six table dependency properties are added after the ones from the base class.
            properties.AddRange(tableProps);
        }
		
		private RectangleGeometry CreateBorderGeometry()
		{
			// The rectangle starts at the origin with the size of Bounds, and both corner radii
			// equal BorderRadius.
			return Interop.CreateRectGeometry(Utilities.ToRect(Utilities.Size(Bounds)), BorderRadius, BorderRadius);
		}

		internal override void UpdateAnchorPositions()
		{
			base.UpdateAnchorPositions();

            // Each row uses its own AnchorPattern with its AnchorPointVisuals, or, when it has
            // none, the table's rowAnchorPattern with RowAnchorPointVisuals. Points are placed
            // against the row rectangle from GetRowRectStrict, so they move whenever row heights
            // or the caption change.
            for (int i = rowsList.Count - 1; 0 <= i; --i)
			{
				Row row = rowsList[i];

				AnchorPattern ptn;
				List<Path> anchorsVisuals;

				if (row.AnchorPattern == null)
				{
					ptn = rowAnchorPattern;
					anchorsVisuals = row.RowAnchorPointVisuals;
				}
				else
				{
					ptn = row.AnchorPattern;
					anchorsVisuals = row.AnchorPointVisuals;
				}

				if (ptn != null)
				{
                    Visibility v = CalcAnchorVisibility();
                    Rect rowRect = GetRowRectStrict(row);

                    for (int j = anchorsVisuals.Count - 1; 0 <= j; --j)
					{
						Path path = anchorsVisuals[j];
						var point = GetAnchorPoint(path);
						UpdateAnchorPosition(point, rowRect, path);
                        // The visibility is rechecked after each move, because a row can now lie
                        // partly below the node's bottom edge.
                        UpdateAnchorVisibility(point, path, rowRect, v);
					}
				}
			}
		}

		internal override void UpdateAnchorVisibility(Visibility v)
		{
			base.UpdateAnchorVisibility(v);

			// This picks the pattern and visual list the same way as UpdateAnchorPositions, but it
			// only changes visibility and leaves positions alone.
			foreach (Row row in rowsList)
			{
                AnchorPattern ptn;
                List<Path> anchorsVisuals;
                if (row.AnchorPattern == null)
				{
					ptn = rowAnchorPattern;
					anchorsVisuals = row.RowAnchorPointVisuals;
				}
				else
				{
					ptn = row.AnchorPattern;
					anchorsVisuals = row.AnchorPointVisuals;
				}

				if (ptn != null)
				{
                    var rowRect = GetRowRectStrict(row);

                    for (int j = anchorsVisuals.Count - 1; 0 <= j; --j)
					{
						Path path = anchorsVisuals[j];
						var point = GetAnchorPoint(path);
                        UpdateAnchorVisibility(point, path, rowRect, v);
					}
				}
			}
		}

        /// <summary>
        /// A point is shown only when v is Visible and its Y in the row rectangle is no more than
        /// Height. Example: with caption 20, offset 1 and rows 20 high, row 4 starts at 101, so in
        /// a node 100 high all of its points collapse.
        /// </summary>
        internal void UpdateAnchorVisibility(AnchorPoint point, Path visual, Rect rowRect, Visibility v)
        {
            visual.Visibility = (v == Visibility.Visible && point.GetPosition(rowRect).Y <= Height) ?
                Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// A non-null caption makes cell [0, 0] span every column in the grid.
        /// </summary>
        void UpdateGridCaption()
        {
            if (Caption != null)
                Grid.SetColumnSpan(this[0, 0], columnsCount);
        }

		/// <summary>
		/// Adds a new row at the end of the the table.
		/// </summary>
		/// <returns>The index of the new row.</returns>
		public int AddRow()
		{
			// Inserting at Rows.Count is always in range, so the new row is last. With 4 rows, it
			// goes in at index 4 and 4 is returned.
			InsertRow(Rows.Count);
			return Rows.Count - 1;
		}

		/// <summary>
		/// Inserts a new row at the specified position in the packed table.
		/// </summary>
		/// <param name="row">Index of the new row. Other rows will be shifted down.</param>
		public void InsertRow(int row)
		{
			int rows = rowsList.Count;
            int cols = colsList.Count;

			// Indices from 0 to the row count are valid, and the row count itself means append.
			// Anything else is ignored without any effect.
			if (row > rows || row < 0) return;

            // Example: inserting at 2 into 4 rows plans Leave 0 and 1, Init 2, then Move 2 to 3
            // and 3 to 4. The rows after the insertion point keep their objects and links.
            RedimTable(cols, rows + 1, true, 0, row, true, true);
		}

		/// <summary>
		/// Deletes a row from the table and packs it.
		/// </summary>
		/// <param name="row">Index of the row to be deleted.</param>
		public void DeleteRow(int row)
		{
			int rows = rowsList.Count;
            int cols = colsList.Count;
            // An empty table or an index out of range is ignored.
            if (rows == 0 || row >= rows || row < 0) return;

            // Example: deleting row 1 of 4 plans Leave 0, Move 2 to 1, Move 3 to 2 and Release 1.
            // The released row's anchor visuals and cells are removed.
            RedimTable(cols, rows - 1, true, 0, row, false, true);
		}

		/// <summary>
		/// Adds a new column at the end of the the table.
		/// </summary>
		/// <returns>The index of the new column.</returns>
		public int AddColumn()
		{
			// Appending at colsList.Count is always valid, so the returned index is the new last
			// column.
			InsertColumn(colsList.Count);
			return Columns.Count - 1;
		}

		/// <summary>
		/// Inserts a new column in the packed table.
		/// </summary>
		/// <param name="col">Index of the new column. Other columns will be shifted right.</param>
		public void InsertColumn(int col)
		{
		    int rows = rowsList.Count;
		    int cols = colsList.Count;
            if (col > cols || col < 0) return;

            // The rows stay in place. With cpRow 0 and an unchanged row count, every row action is
            // Move i to i, so only the cells are shifted by column.
            RedimTable(cols + 1, rows, true, col, 0, true, true);
		}

		/// <summary>
		/// Deletes a column from the table.
		/// </summary>
		/// <param name="col">Index of the column to be deleted.</param>
		public void DeleteColumn(int col)
		{
			int rows = rowsList.Count;
            int cols = colsList.Count;
            if (cols == 0 || col >= cols || col < 0) return;

            // Example: deleting column 1 of 3 plans Leave 0, Move 2 to 1 and Release 1. For each
            // row r, the old cell r*3+2 moves to r*2+1, and the cell r*3+1 leaves the grid.
            RedimTable(cols - 1, rows, true, col, 0, false, true);
		}

		/// <summary>
        /// Changes the dimensions of the table.
        /// </summary>
        /// <param name="cols">The new number of columns.</param>
        /// <param name="rows">The new number of rows.</param>
        public void RedimTable(int cols, int rows)
        {
            // The public overload always sets copy = false, so the whole content is replaced by
            // new empty rows, columns and cells.
            RedimTable(cols, rows, false, 0, 0, true, true);
		}

        // Redimensions the table, including change position, insertion and deletion.
        // Non-inserted rows retain user-added anchor points.
        internal void RedimTable(int cols, int rows, bool copy, int cpCol, int cpRow, bool cpInserted, bool undo)
        {
			// diff is the change in row count either way. It is used at the end to decide whether
			// anchor positions need updating.
			int diff = System.Math.Abs(rowsCount - rows);
            ResetCoveredCells();

			if(!cpInserted && diff != 0 && rowsList != null)
			{
				DiagramLinkCollection rowsToDel = new DiagramLinkCollection();
				for(int nRow = cpRow; nRow < cpRow + diff && nRow < rowsCount; ++nRow)
				{
					Row row = rowsList[nRow];
					for (int i = 0; i < row.IncomingLinks.Count; ++i)
						rowsToDel.Add(row.IncomingLinks[i]);
					for(int i = 0; i < row.OutgoingLinks.Count; ++i)
						rowsToDel.Add(row.OutgoingLinks[i]);
				}

				rowsToDel.Clear();
			}

			List<Row> oldRows = rowsList;
			List<Column> oldCols = colsList;

			columnsCount = cols;
			rowsCount = rows;

			colsList = new List<Column>(cols);

            // The old definitions are snapshotted by index before clearing. This lets Move and
            // Leave actions put back the definition at SourceIndex, which only works while the
            // grid definitions stay parallel to colsList.
            ColumnDefinition[] oldDefs = new ColumnDefinition[rowsGrid.ColumnDefinitions.Count];
            rowsGrid.ColumnDefinitions.CopyTo(oldDefs, 0);
            rowsGrid.ColumnDefinitions.Clear();
			
            // New columns get a pixel width of columnWidth. Move and Leave reuse the old column
            // with its definition. Release adds nothing, so a dropped column just leaves the list,
            // and its cells are removed in the row loop below.
            var redim = RedimActions(oldCols.Count, cols, cpCol, copy);
            foreach(RedimAction action in redim)
            {
                Column col = null;
                ColumnDefinition def = null;

                switch(action.Action)
                {
                    case ActionEnum.Init:
                        col = new Column(this);
                        col.ColumnDefinition = def = new ColumnDefinition();
                        def.Width = new GridLength(columnWidth, GridUnitType.Pixel);
                        col.SetWidth(columnWidth);
                        break;
                    case ActionEnum.Move:
                        col = oldCols[action.SourceIndex];
                        def = oldDefs[action.SourceIndex];
                        break;
                    case ActionEnum.Leave:
                        col = oldCols[action.SourceIndex];
                        def = oldDefs[action.SourceIndex];
                        break;
                }

                if (col != null)
                {
					rowsGrid.ColumnDefinitions.Add(def);
                    colsList.Add(col);
                }
            }

			rowsList = new List<Row>(rows);

            RowDefinition[] oldRowDefs = new RowDefinition[rowsGrid.RowDefinitions.Count];
            rowsGrid.RowDefinitions.CopyTo(oldRowDefs, 0);
            rowsGrid.RowDefinitions.Clear();

            List<Cell> oldCells = cells;
            // The list is filled with nulls first, so the indexer can write any slot of the new
            // layout in whatever order the actions arrive.
            cells = new List<Cell>(columnsCount * rowsCount);
            int cellsCount = rowsCount * columnsCount;
            while (cells.Count < cellsCount)
                cells.Add(null);

			// A new row gets rowHeight and its own set of shared-pattern anchor visuals. A
			// released row has both of its anchor visual lists removed.
			var redimRows = RedimActions(oldRows.Count, rows, cpRow, copy);
			foreach(RedimAction rowAction in redimRows)
			{
				Row row = null;
				RowDefinition def = null;

				switch(rowAction.Action)
				{
					case ActionEnum.Init:
						row = new Row(this);
						def = row.RowDefinition;
						def.Height = new GridLength(rowHeight, GridUnitType.Pixel);
						row.Height = rowHeight;
						AddAnchorPointVisuals(rowAnchorPattern, row.RowAnchorPointVisuals, false);
						break;
					case ActionEnum.Move:
						row = oldRows[rowAction.SourceIndex];
						def = oldRowDefs[rowAction.SourceIndex];
						break;
					case ActionEnum.Leave:
						row = oldRows[rowAction.SourceIndex];
						def = oldRowDefs[rowAction.SourceIndex];
						break;
					case ActionEnum.Release:
						RemoveAnchorPointVisuals(oldRows[rowAction.SourceIndex].RowAnchorPointVisuals);
						RemoveAnchorPointVisuals(oldRows[rowAction.SourceIndex].AnchorPointVisuals);
						break;
				}

				if (row != null)
				{
					rowsGrid.RowDefinitions.Add(def);
					rowsList.Add(row);
				}

                // RedimActions is a lazy iterator, so it is enumerated again for every row and
                // yields the same column plan. Each pair of row and column actions decides the
                // fate of one cell. Old cells are found with oldCols.Count, while the indexer
                // places cells using the new colsList count.
                var redimCols = RedimActions(oldCols.Count, cols, cpCol, copy);
				foreach(RedimAction colAction in redimCols)
				{
					// A released row paired with a new column, or the other way round, has neither
					// an old cell nor a new slot.
					if( (rowAction.Action == ActionEnum.Release 
						&& colAction.Action == ActionEnum.Init) || 
						(rowAction.Action == ActionEnum.Init 
						&& colAction.Action == ActionEnum.Release) )
					{
						//ignore
					}
					else if(rowAction.Action == ActionEnum.Release 
						|| colAction.Action == ActionEnum.Release)
					{
                        // If either the row or the column is dropped, the old cell at that
                        // position leaves the grid.
                        Cell cell = oldCells[rowAction.SourceIndex * oldCols.Count + colAction.SourceIndex];
                        rowsGrid.Children.Remove(cell);
					}
					else if (rowAction.Action == ActionEnum.Init 
						|| colAction.Action == ActionEnum.Init)
					{
						// A new row or a new column needs a fresh cell at the destination.
						this[colAction.DestinationIndex, rowAction.DestinationIndex] = new Cell(this);
					}
                    else if (rowAction.Action == ActionEnum.Release && colAction.Action == ActionEnum.Release)
                    {
                        rowsGrid.Children.Remove(oldCells[rowAction.SourceIndex * oldCols.Count + colAction.SourceIndex]);
                    }
					else if (rowAction.Action == ActionEnum.Move || colAction.Action == ActionEnum.Move)
					{
						// In the remaining pairs, a Leave or Move combines with a Move. The old
						// cell is moved to its new index, and the indexer updates its Grid row and
						// column.
						this[colAction.DestinationIndex, rowAction.DestinationIndex] = oldCells[rowAction.SourceIndex * oldCols.Count + colAction.SourceIndex];
					}
				}
			}
						
            // A change in row count moves the rows below the change, so anchor points are placed
            // again only then.
            if (diff > 0)
            {
                UpdateAnchorPositions();
            }
						
			// The columns are resized in every case, so after any change only the last column
			// stretches.
			ExpandLastColumn();
        }

        internal void ResetCoveredCells()
        {
        }
        
        /// <summary>
		/// Returns the indexes of row or column, from which element with given 
		/// index should be copied when redimming the table. Returns -1 if a NEW 
		/// element will be inserted in that position, so no copying is required.
		/// </summary>
		/// <param name="srcCount">Number of elements in the old table.</param>
		/// <param name="destCount">Number of elements in the new table.</param>
		/// <param name="changePosition">Position like in InsertRow (rows) and InsertColumn (columns).</param>
		/// <param name="destIndex">Index of the row or column in the new table.</param>
		/// <param name="copy">False if element should be deleted in the new packed table.</param>
		/// <returns>The index of the element to copy or -1 if element with index should be newly inserted.</returns>
		static int GetSourceIndex(int srcCount, int destCount, int changePosition, int destIndex, bool copy)
		{
			// This uses the same mapping as RedimActions and returns -1 when the destination slot
			// is new. Example: growing from 4 to 5 at position 2, destination 2 gives 2 - 5 + 4 =
			// 1, which is below 2, so -1 is returned.
			if(!copy)
				return -1;
			if(destIndex < changePosition)
				return destIndex;

			int nSourceIndex = destIndex - destCount + srcCount;
			if(nSourceIndex < changePosition)
				return -1;
			
			return nSourceIndex;
		}

        /// <summary>
        /// Without copy, every old index is released and then every new index is created. With
        /// copy, indices before changePosition stay where they are, and later ones are matched from
        /// the end (source = i - destCount + srcCount). Sources that fall before the position
        /// become new inserts, and when shrinking, old indices from position to position + diff - 1
        /// are released.
        /// </summary>
        internal static IEnumerable<RedimAction> RedimActions(int srcCount, int destCount,
			int changePosition, bool copy)
        {
            if (!copy)
            {
                for (int i = 0; i < srcCount; i++)
                {
                    RedimAction unchange = new RedimAction(ActionEnum.Release, i, -1);
                    yield return unchange;
                }

                for (int i = 0; i < destCount; i++)
                {
                    RedimAction unchange = new RedimAction(ActionEnum.Init , -1, i);
                    yield return unchange;
                }
            }
            else
            {
                for (int i = 0; i < destCount; i++)
                {
                    if (i < changePosition)
                    {
                        RedimAction unchange = new RedimAction(ActionEnum.Leave, i, i);
                        yield return unchange;
                    }
                    else
                    {
                        int nSourceIndex = i - destCount + srcCount;
                        if (nSourceIndex < changePosition)
                        {
                            RedimAction unchange = new RedimAction(ActionEnum.Init, -1, i);
                            yield return unchange;
                        }
                        else
                        {
                            RedimAction change = new RedimAction(ActionEnum.Move, nSourceIndex, i);
                            yield return change;
                        }
                    }
                }

                // When the table grows, diff is negative, so no Release actions are produced.
                int diff = srcCount - destCount;
                int position = changePosition;
                int end = changePosition + diff;

                for (int i = position; i < end; i++)
                {
                    RedimAction change = new RedimAction(ActionEnum.Release, i, -1);
                    yield return change;
                }
            }
        }

		private void ExpandLastColumn()
		{
			// Every column except the last gets a fixed pixel width from Column.Width. The last
			// one gets 1* so it fills the rest of the node. With one column the loop is skipped
			// and that column stretches.
			int nCol = 0;
			for (int nLast = colsList.Count - 1;
				nCol < nLast; nCol++)
			{
				Column col = colsList[nCol];
                col.ColumnDefinition.Width = new GridLength
                    (col.Width, GridUnitType.Pixel);
			}

            // With no columns there is no last column to expand.
            if (colsList.Count == 0)
                return;
            Column last = colsList[colsList.Count - 1];
            last.ColumnDefinition.Width = new GridLength(1.0, GridUnitType.Star);
		}

		internal override void GetAllOutgoingLinks(DiagramLinkCollection links)
		{
			base.GetAllOutgoingLinks(links);

			if (rowsList == null)
				return;
			// Row-level links are added after the node's own links, and any link already collected
			// is skipped, so each appears once.
			foreach (Row row in rowsList)
				foreach (DiagramLink link in row.OutgoingLinks)
					if (!links.Contains(link))
                        links.Add(link);
		}

		internal override void GetAllIncomingLinks(DiagramLinkCollection links)
		{
			base.GetAllIncomingLinks(links);

			if (rowsList == null)
				return;
			foreach (Row row in rowsList)
				foreach (DiagramLink link in row.IncomingLinks)
                    if (!links.Contains(link))
                        links.Add(link);
		}

		internal void AddIncomingLink(int row, DiagramLink link)
		{
			// Rows at or past rowsCount are ignored, and a link already on the row is not added
			// again.
			if (rowsList == null || row >= rowsCount)
				return;

			var links = rowsList[row].IncomingLinks;
			if (!links.Contains(link))
				links.Add(link);
		}

		internal void AddOutgoingLink(int row, DiagramLink link)
		{
			if (rowsList == null || row >= rowsCount)
				return;

			var links = rowsList[row].OutgoingLinks;
			if (!links.Contains(link))
				links.Add(link);
		}

		internal void RemoveIncomingLink(int row, DiagramLink link)
		{
			if (rowsList == null || row >= rowsCount)
				return;

			DiagramLinkCollection links = rowsList[row].IncomingLinks;

			// Only the first matching entry is removed. The method returns right after Remove, so
			// the foreach never continues over the changed collection.
			foreach (DiagramLink l in links)
				if (l == link)
				{
					links.Remove(l);
					return;
				}
		}

		internal override void VisitLinks(ItemVisitor outgVstr, ItemVisitor incmVstr)
		{
			base.VisitLinks(outgVstr, incmVstr);
			// The base links are visited first, then each row's outgoing links go to outgVstr and
			// its incoming links to incmVstr.
			if (rowsList != null)
			{
				for (int i = 0; i < rowsCount; ++i)
				{
					foreach(var link in rowsList[i].OutgoingLinks)
						outgVstr.Accept(link);
					foreach (var link in rowsList[i].IncomingLinks)
						incmVstr.Accept(link);
				}
			}
		}

		internal void RemoveOutgoingLink(int row, DiagramLink link)
		{
			if (rowsList == null || row >= rowsCount)
				return;

			DiagramLinkCollection links = rowsList[row].OutgoingLinks;

			foreach (DiagramLink l in links)
				if (l == link)
				{
					rowsList[row].OutgoingLinks.Remove(l);
					return;
				}
		}

		internal ConnectionPoint CreateConnectionPoint(DiagramLink link, bool incm, int row)
		{
			TableConnectionPoint point = new TableConnectionPoint(this, link, incm, row);
			return point;
		}
        
		protected internal override ConnectionPoint CreateConnectionPoint(DiagramLink link,
			Point pt, bool incoming)
		{
			// The row is found in item coordinates. Points over the caption, or outside the rows,
			// give -1.
			int row = RowFromPointStrict(TransformDiagramToItem(pt));

			TableConnectionPoint point = new TableConnectionPoint(this, link, incoming, row);

			// A connection point with a row object anchors to that row's own pattern, or to the
			// shared row pattern, and stores its end relative to the row. Without one, it uses the
			// node's AnchorPattern at the given diagram location.
			if (point.RowObject != null)
			{
				point.AnchorPointDetails.AnchorPattern = point.RowObject.AnchorPattern ?? rowAnchorPattern;
				point.SaveEndRelative();
			}
			else
			{
				point.AnchorPointDetails.AnchorPattern = AnchorPattern;
				point.AnchorPointDetails.SetDiagramLocation(this, pt);
			}

			return point;
		}

		internal Rect GetSpannedCellRect(Cell cell)
		{
			// The cell's attached Grid row and column give a row band and a column band, and their
			// overlap is the cell's rectangle.
			Rect rect = GetRowRectStrict(rowsList[Grid.GetRow(cell)]);

			rect.Intersect(GetColumnRect(Grid.GetColumn(cell)));

			return rect;
		}

		internal Rect GetColumnRect(int col)
		{
			Rect rect = this.Bounds;

			// A column index out of range gives the whole node rectangle at the origin.
			if (colsList == null || col >= columnsCount)
				return Utilities.ToRect(Utilities.Size(rect));

            double x = CONTAINER_GRID_OFFSET;
			for (int i = 0; i < col; i++)
				x += colsList[i].Width;

			// The last column stretches to the remaining width, the same as its star definition,
			// and never goes below 0. Example: widths of 40, 40 and 40 in a node 150 wide put
			// column 2 at x = 81 with width 69.
			double w = col == columnsCount - 1 ? System.Math.Max(0.0, rect.Width - x) : colsList[col].Width;

			return new Rect(x, 0, w, rect.Height);			
		}

		/// <summary>
		/// Tests if the specified location lies over a cell of the table.
		/// </summary>
		/// <param name="point">The coordinates of a given point.</param>
		/// <param name="isDiagramCoordinate">Determines if the point is in diagram coordinates.</param>
		/// <param name="row">The row of the cell under the given point.</param>
		/// <param name="col">The column of the cell under the given point.</param>
		/// <returns>True if a cell is found under the given point.</returns>
		public bool CellFromPoint(Point point, bool isDiagramCoordinate,
			ref int row, ref int col)
		{
			if (rowsList == null || colsList == null)
				return false;

			if (isDiagramCoordinate)
                point = TransformDiagramToItem(point);

			int nCell = 0;
			int nColumn = 0;

            // row and col are assigned only on success, so the caller's values stay unchanged when
            // false is returned.
            if (!NonSpannedCellFromPt(point, ref nCell, ref nColumn))
                return false;

			row = nCell;
			col = nColumn;

			return true;
		}

        internal bool NonSpannedCellFromPt(Point pt, ref int row, ref int col)
        {
            // row is written before the column checks, so it can change even when false is
            // returned.
            int nCell = RowFromPointStrict(pt);
            if (nCell == -1)
                return false;
            row = nCell;

            if (colsList == null)
                return false;

            double pos = 0;
            double x = pt.X;
            if (x < pos || this.Width < x)
                return false;

            // Column widths are added up from 0. An X past their sum but still within Width falls
            // to the last column, which matches the stretched last column. Example: widths 40 and
            // 40, Width 120, X 100 gives column 1.
            for (nCell = 0; nCell < columnsCount; ++nCell)
            {
                pos += colsList[nCell].Width;
                if (x < pos)
                {
                    break;
                }
            }

            col = (nCell == columnsCount) ? nCell - 1 : nCell;
            return true;
        }

		internal Point GetRowIntersection(int nRow, Point org, Point end)
		{
			Point pt = GetRowCenter(nRow);
			// Y comes from the row center. X is the midpoint of org and end, passed with 0 and
			// Width to Utilities.Closer.
			pt.X = Utilities.Closer((end.X + org.X) / 2.0, 0, (Width));
			return pt;
		}

		internal Point GetRowCenter(int row)
		{
			Rect rowRect = GetRowRectStrict(rowsList[row]);
			Point rowCenter = Utilities.Center(rowRect);
            // For a row that reaches past the bottom edge, the center Y is capped at Height, so
            // the point stays on the node.
            rowCenter.Y = System.Math.Min(rowCenter.Y, Height); // horizontal line case
			return rowCenter;
		}

        internal int RowFromPoint(Point pt, bool isDiagramCoordinate)
        {
            Point wasPt = pt;
            if (isDiagramCoordinate)
                pt = TransformDiagramToItem(pt);
            else
                wasPt = TransformItemToDiagram(wasPt);

            // A point that hits no row maps to row 0 instead of -1.
            int index = RowFromPointStrict(pt);
            if (index != -1) return index;

            return 0;
        }

		internal bool IsRowCollapsed(int row)
		{
			// No row is reported as collapsed, so RowFromPointStrict never skips a row.
			return false;
		}
		internal Rect GetRowRect(Row r)
		{
            // The top is offset by one unit, plus CaptionHeight when Caption is not null. Caption
            // defaults to an empty string, not null, so the caption height counts unless it is set
            // to null.
            double y = CONTAINER_GRID_OFFSET;
            y += Caption == null ? 0.0 : CaptionHeight;
            foreach(Row row in rowsList)
            {
                if(row == r)
                {
                    break;
                }
                y += row.Height;
            }

            double h;
            // Only the last row grows to reach the node's bottom edge. Example: Height 120,
            // caption 20 and four rows of 20 put the last row at y = 81 with h = max(39, 20) = 39.
            if(r == rowsList[rowsCount-1])
            {
                h = System.Math.Max(Height - (y), r.Height);
            }
            else
                h = r.Height;
            
			return new Rect(0, y, Bounds.Width, h);
		}

		internal Rect GetRowRectStrict(Row r)
		{
            double y = CONTAINER_GRID_OFFSET;
            y += Caption == null ? 0.0 : CaptionHeight;

            foreach(Row row in rowsList)
            {
                if(row == r)
                {
                    break;
                }
                y += row.Height;
            }

            // Unlike GetRowRect, this always uses the row's own height, even for the last row.
            return new Rect(0, y, Bounds.Width, r.Height);
		}

		internal Rect GetRowRectStrict(int r)
		{
            double y = CONTAINER_GRID_OFFSET;
            y += Caption == null ? 0.0 : CaptionHeight;

            for (int i = 0; i < rowsList.Count; i++)
            {
                if (i == r)
                {
                    break;
                }
                y += rowsList[i].Height;
            }

            // This follows the same layout as the Row overload, but finds the row by index.
            return new Rect(0, y, Bounds.Width, rowsList[r].Height);
		}

		internal int RowFromPointStrict(Point pt)
		{
			double y = pt.Y;

			// Rows are counted from CaptionHeight whether or not Caption is null. Points above it,
			// or below Height, give -1. Example: caption 20 and rows 20 high put y = 45 in row 1.
			if (y < CaptionHeight || Height < y || rowsList == null)
				return -1;

			double from = CaptionHeight;

			for (int i = CurrentRow; i < rowsList.Count; i++)
			{
				if (this.IsRowCollapsed(i)) continue;

				from += rowsList[i].Height;
				if (y < from) 
                    return i;
			}

			return -1;
		}

		internal override AnchorPointDetails GetAnchor(Point pt, bool isDiagramCoordinate, DiagramLink link, bool incoming)
		{
			if (isDiagramCoordinate)
				pt = TransformDiagramToItem(pt);

			var details = base.GetAnchor(pt, false, link, incoming);
			Rect bounds = Utilities.ToRect(this.Size);
			// The distance to the anchor the base found is used as the best so far, or infinity
			// when there is none. TestAnchorPoint gets it by reference, so a row point can replace
			// it.
			double dist = details.AnchorPoint == null ? double.PositiveInfinity : Utilities.DistanceSq(pt, TransformDiagramToItem(details.DiagramLocation));

			for (int i = rowsList.Count - 1; 0 <= i; --i)
			{
				Row row = rowsList[i];
				AnchorPattern ptn = row.AnchorPattern ?? rowAnchorPattern;
				if (ptn != null)
				{
					Rect rowRect = GetRowRectStrict(row);

					// The row and its index are recorded each time TestAnchorPoint reports a
					// match. Rows are scanned from last to first.
					for (int j = ptn.Points.Count - 1; 0 <= j; --j)
						if (TestAnchorPoint(pt, ptn, rowRect, j, link, incoming, ref dist, details))
						{
							details.Row = row;
							details.RowIndex = i;
						}
				}
			}

			// When no row anchor matched, the row under the point is still recorded, if there is
			// one.
			if (details.Row == null && rowsList.Count > 0)
			{
				int num = RowFromPointStrict(pt);
				if (num >= 0)
				{
					details.Row = rowsList[num];
					details.RowIndex = num;
				}
			}

			return details;
		}

		internal AnchorPointDetails GetRowAnchor(Point pt, bool incoming, int rowIndex, DiagramLink link)
		{
			pt = TransformDiagramToItem(pt);
			Row row = rowsList[rowIndex];
			AnchorPattern ap = row.AnchorPattern ?? rowAnchorPattern;
			// A row with neither its own pattern nor a shared pattern returns null instead of
			// empty details.
			if (ap != null)
			{
				double num = double.PositiveInfinity;
				AnchorPointDetails details = new AnchorPointDetails();

				Rect rowRect = GetRowRectStrict(row);
                for (int i = ap.Points.Count - 1; 0 <= i; --i)
					if (TestAnchorPoint(pt, ap, rowRect, i, link, incoming, ref num, details))
					{
						details.Row = row;
						details.RowIndex = rowIndex;
					}
				return details;
			}
			else
				return null;
		}

		/// <summary>
		/// In-place editing changes the caption, and the whole node bounds serve as the edit
		/// rectangle.
		/// </summary>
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

		internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton)
		{
			int row = 0;
			int col = 0;
			// A click over a cell raises the diagram's cell-clicked event with that cell and its
			// indices, in place of the node's click.
			bool found = CellFromPoint(mousePosition, true, ref row, ref col);
			if (found)
				this.Diagram.RaiseCellClicked(new CellEventArgs(this[col, row], mousePosition, col, row));
			else
				base.RaiseClicked(mousePosition, mouseButton);
		}

		/// <summary>
		/// Checks whether the specified point lies over an adjustment handle of the table.
		/// </summary>
		/// <param name="pt">The point to test.</param>
		/// <param name="handle">Receives the index of the handle under the point.</param>
		/// <returns>True if the point lies over a handle.</returns>
		public override bool HitTestHandle(Point pt, ref int handle)
		{
			if (this.Diagram == null)
				return false;

			// The rotation handle is always masked out of EnabledHandles, and the caption height
			// is passed along for handle placement.
			return Utilities.PointInHandle(pt, ref handle, Bounds, 0,
				EnabledHandles & ~AdjustmentHandles.Rotate, CaptionHeight, handlesStyle,
				this.Diagram.AdjustmentHandlesSize, this.Diagram.MeasureUnit);
		}

		public override void OnBoundsChanged(Rect oldRect, Rect newRect, bool updateChildren, bool updateStorage)
		{
			base.OnBoundsChanged(oldRect, newRect, updateChildren, updateStorage);
			// The border geometry is rebuilt so its rounded rectangle follows the new size.
			BorderGeometry = CreateBorderGeometry();
		}

		/// <summary>
		/// Returns the point where the specified segment crosses the table outline.
		/// </summary>
		/// <param name="segmentStart">The start point of the segment.</param>
		/// <param name="segmentEnd">The end point of the segment.</param>
		/// <returns>The intersection point.</returns>
		public override Point GetIntersection(Point segmentStart, Point segmentEnd)
		{
			// A segment of zero length returns its start. A node with zero width or height, or a
			// segment lying wholly inside the bounds, returns the center.
			if (segmentStart == segmentEnd)
				return segmentStart;

			Point center = GetCenter();
			if (Bounds.Width == 0 || Bounds.Height == 0)
				return center;

			Rect bounds = Bounds;
			if (Utilities.PointInRect(segmentStart, bounds) && Utilities.PointInRect(segmentEnd, bounds))
				return center;

			return base.GetIntersection(segmentStart, segmentEnd);
		}

		protected internal override Geometry GetOutline()
		{
			return CreateBorderGeometry();
		}

		protected internal override void SetReflexive(Action action, DiagramLink link)
		{
			// When both link ends have an index above -1, ends with no anchor on either side are
			// placed on the node borders. The link is then routed with a collection holding only
			// this node.
			if (link.OriginIndex > -1 && link.DestinationIndex > -1)
			{
				if (link.OriginAnchor == -1 && link.DestinationAnchor == -1)
					link.PutEndPointsAtNodeBorders(action, true);

				DiagramItemCollection items = new DiagramItemCollection(false);
				items.Add(this);
				link.DoRoute(true, false, items);
			}
			else
			{
				base.SetReflexive(action, link);
			}
		}

        /// <summary>
        ///  Gets or sets a <see cref="System.String"/> specifying the text of the item.
        /// </summary>
        public string Caption
        {
            get { return (string)base.GetValue(CaptionProperty); }
            set { base.SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used to draw the text inside the table cells.
        /// </summary>
        public Brush CellTextBrush
        {
            get { return (Brush)base.GetValue(CellTextBrushProperty); }
            set { base.SetValue(CellTextBrushProperty, value); }
        }

		/// <summary>
		///  Gets or sets the height of caption box in logical units.
		/// </summary>
        public double CaptionHeight
        {
            get { return (double)base.GetValue(CaptionHeightProperty); }
            set { base.SetValue(CaptionHeightProperty, value); }
        }

		/// <summary>
		///  Gets or sets the brush used to draw the background of caption box.
		/// </summary>
        public Brush CaptionBackBrush
        {
            get { return (Brush)base.GetValue(CaptionBackBrushProperty); }
            set { base.SetValue(CaptionBackBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border geometry.
        /// </summary>
        public RectangleGeometry BorderGeometry
        {
            get { return (RectangleGeometry)base.GetValue(BorderGeometryProperty); }
            set { base.SetValue(BorderGeometryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the radius of the rounded table border corners.
        /// </summary>
        public double BorderRadius
        {
            get { return (double)base.GetValue(BorderRadiusProperty); }
            set { base.SetValue(BorderRadiusProperty, value); }
        }

        private static void OnBorderRadiusChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TableNode node = (TableNode)sender;
            // A new radius rebuilds the border geometry from the current Bounds.
            node.BorderGeometry = node.CreateBorderGeometry();
        }		
		
		/// <summary>
		/// Returns a reference to rows list of the table.
		/// </summary>
        public List<Row> Rows { get { return rowsList; } }
        /// <summary>
        /// Returns a reference to columns list of the table.
        /// </summary>
        public List<Column> Columns { get { return colsList; } }

        internal override bool HasItems
        {
            // This is always true for a table node.
            get { return true; }
        }

        /// <summary>
        /// An alias for the <see cref="DiagramNode.TextBrush"/> property.
        /// </summary>
        public Brush CaptionBrush
        {
            get { return TextBrush; }
            set { TextBrush = value; }
        }

		private AnchorPattern rowAnchorPattern;
		/// <summary>
		/// Specifies the anchor points of the table rows that have no
		/// anchor pattern of their own. Use Table.Rows[index].AnchorPattern
		/// to define anchor points for individual rows.
		/// </summary>	
		public AnchorPattern RowAnchorPattern
		{
			get { return rowAnchorPattern; }
			set
			{
				// The old shared visuals are removed from every row before the pattern changes. A
				// null pattern leaves all rows without shared visuals, and rows with their own
				// pattern keep their AnchorPointVisuals.
				foreach (Row row in rowsList)
				{
                    var r = row;
                    RemoveAnchorPointVisuals(r.RowAnchorPointVisuals);
				}

				rowAnchorPattern = value;

				if (value != null)
				{
					foreach (Row row in rowsList)
					{
                        var r = row;
                        AddAnchorPointVisuals(rowAnchorPattern, r.RowAnchorPointVisuals, false);
					}

					UpdateAnchorPositions();
				}
			}
		}

		internal override Panel Adorner
		{
			// This is looked up in the template on every access, so it is null before the template
			// has been applied.
			get { return GetTemplateChild("Adorner") as Panel; }
		}

        /// <summary>
        /// Returns the number of table rows.
        /// </summary>
        public int RowCount
        {
            get { return rowsCount; }
        }

        /// <summary>
        /// Returns the number of table columns.
        /// </summary>
        public int ColumnCount
        {
            get { return columnsCount; }
        }

        internal int CurrentRow
        {
            get
            {
                // This is always 0, so RowFromPointStrict scans from the first row.
                return 0;
            }
        }

		private double columnWidth = 40;
		/// <summary>
		///  Gets or sets the default width of table cells.
		/// </summary>
		public double ColumnWidth
		{
			get { return columnWidth; }
			// This is only the starting width for columns created later. Existing columns keep
			// their widths.
			set { columnWidth = value; }
		}

		private double rowHeight = 20;
		/// <summary>
		///  Gets or sets height of table rows.
		/// </summary>
		public double RowHeight
		{
			get { return rowHeight; }
			// This is only the starting height for rows created later. Existing rows keep their
			// heights.
			set { rowHeight = value; }
		}

		private List<Cell> cells = new List<Cell>();
		/// <summary>
		/// Returns a reference to the cell at given coordinates. 
		/// </summary>
		/// <param name="col">Column of the cell.</param>
		/// <param name="row">Row of the cell.</param>
		public Cell this[int col, int row]
		{
			get
			{
				// The list is flat and row-major: with 3 columns, cell (col 2, row 1) is at 1 * 3
				// + 2 = 5. It uses colsList.Count, so during RedimTable it addresses the new
				// layout.
				return cells[row * colsList.Count + col];
			}
            set
            {
                Cell old = this[col, row];
                // Assigning the cell that is already there does nothing.
                if (old == value)
                    return;

                rowsGrid.Children.Remove(old);
                cells[row * colsList.Count + col] = value;
                Grid.SetRow(value, row);
                Grid.SetColumn(value, col);
                // The value is removed before it is added, so it appears once in the grid even if
                // it was already a child.
                rowsGrid.Children.Remove(value);
                rowsGrid.Children.Add(value);
            }
        }

        /// <summary>
        /// RedimTable and RestoreState keep these counts equal to the lengths of colsList and
        /// rowsList.
        /// </summary>
        private int columnsCount;
        private int rowsCount;

        private List<Row> rowsList = new List<Row>();
        private List<Column> colsList = new List<Column>();

        /// <summary>
        /// This is the placeholder grid until OnApplyTemplate swaps in the template's RowsGrid.
        /// </summary>
        private Grid rowsGrid = new Grid();

        /// <summary>
        /// GetRowRect, GetRowRectStrict and GetColumnRect add this before the first row and the
        /// first column.
        /// </summary>
        private static readonly double CONTAINER_GRID_OFFSET = 1;
    }
}
