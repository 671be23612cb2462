/*
 * Turns absolutely positioned elements into a row and column grid. After Reset, each AddElement
 * call scales an element's rectangle by 72/96 and records its four sides as column and row edges.
 * Each edge list stays sorted, and an edge within MinCellSize of an existing one is merged into
 * it. ComputeGrid then splits gaps wider than MaxCellSize, drops a leading zero edge and maps
 * every element to the cell range between its edges; the getters read that map and the final edge
 * lists. Cell i runs from edge i-1 to edge i, and cell 0 starts at the origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

    class GridLayout
    {
        #region Attributes

        /// <summary>
        /// Backing store for MaxCellSize, despite the name.
        /// </summary>
        double posDelta;
        /// <summary>
        /// Backing store for MinCellSize, the tolerance used when merging and matching edges.
        /// </summary>
        double sizeDelta;

        /// <summary>
        /// Sorted row edge coordinates (Y values); row i ends at positions[i].
        /// </summary>
        List<double> positions;
        /// <summary>
        /// Sorted column edge coordinates (X values); column i ends at sizes[i].
        /// </summary>
        List<double> sizes;
        /// <summary>
        /// Element rectangles after the 72/96 scaling, filled by AddElement and read by
        /// ComputeGrid.
        /// </summary>
        Dictionary<UIElement, Rect> elements;
        Dictionary<UIElement, CellPlacement> elementMap;

        #endregion

        /// <summary>
        /// The lists stay null until Reset, so Reset must run before AddElement or ComputeGrid.
        /// With MaxCellSize at double.MaxValue no gap is ever split.
        /// </summary>
        public GridLayout()
        {
            MinCellSize = 1;
            MaxCellSize = double.MaxValue;
        }

        public void AddElement(UIElement element, double x, double y)
        {
            // Only a FrameworkElement exposes Width and Height, so other elements are ignored and
            // get no placement; the GetRow family then throws KeyNotFoundException for them.
            FrameworkElement fe = element as FrameworkElement;
            if (fe == null)
                return;

            Rect elementBounds = new Rect(x, y, fe.Width, fe.Height);
            // Scales all four values so that edges and cell sizes share one unit; for example x =
            // 96 and width = 200 become 72 and 150.
            elementBounds.X = inchesFromDip(elementBounds.X);
            elementBounds.Y = inchesFromDip(elementBounds.Y);
            elementBounds.Width = inchesFromDip(elementBounds.Width);
            elementBounds.Height = inchesFromDip(elementBounds.Height);

            AddColumnEdge(elementBounds.Left);
            AddColumnEdge(elementBounds.Right);
            AddRowEdge(elementBounds.Top);
            AddRowEdge(elementBounds.Bottom);

            // Dictionary.Add throws ArgumentException if the same element is added twice before
            // the next Reset.
            elements.Add(element, elementBounds);
        }

        private double inchesFromDip(double dip)
        {
            // Multiplies by 72/96, so 96 becomes 72 and 48 becomes 36.
            return (dip / 96) * 72;
        }

        /// <summary>
        /// Starts grid formation  
        /// </summary>
        public void Reset()
        {
            sizes = new List<double>();
            positions = new List<double>();
            elements = new Dictionary<UIElement, Rect>();
            elementMap = new Dictionary<UIElement, CellPlacement>();
        }

        /// <summary>
        /// Finishes grid formation. Also creates cell-to-cell mappings.
        /// </summary>
        public void ComputeGrid()
        {
            // Must run before the lookups below, because inserting split edges and removing a zero
            // edge shift the indices that cellRow and cellColumn return.
            completeList();

            foreach (UIElement element in elements.Keys)
            {
                Rect bounds = elements[element];
                // An edge index marks the end of a cell, so the first cell occupied is the one
                // after the top edge. A top edge at the removed zero matches nothing (-1), which
                // gives row 0.
                int fromRow = cellRow(bounds.Top) + 1;
                int toRow = cellRow(bounds.Bottom);

                int fromColumn = cellColumn(bounds.Left) + 1;
                int toColumn = cellColumn(bounds.Right);

                // A span is the number of cells covered minus one. Example: with column edges [72,
                // 150], an element from 0 to 150 gets -1 for its left side, so it starts in column
                // 0; its right side gives 1, so the span is 1 and it covers two cells.
                int rowSpan = toRow - fromRow;
                int columnSpan = toColumn - fromColumn;

                elementMap[element] = new CellPlacement
                {
                    Row = fromRow,
                    RowSpan = rowSpan,
                    Column = fromColumn,
                    ColumnSpan = columnSpan
                };
            }
        }

        private void completeList()
        {
            // Coordinate of the previous edge; each gap is measured from it, starting at the
            // origin.
            double delta = 0;
            
            // Split gaps wider than MaxCellSize
            {
                int count = 0;
                while (count < positions.Count)
                {
                    // Inserts an edge every MaxCellSize until the gap to this edge fits. count
                    // moves past each inserted edge, so the original edge is tested again against
                    // the new delta. Example with MaxCellSize 100: [250] becomes [100, 200, 250].
                    while ((positions[count] - delta) > MaxCellSize)
                    {
                        positions.Insert(count, delta + MaxCellSize);
                        delta = positions[count++];
                    }

                    delta = positions[count++];
                }
            }
            delta = 0;
            {
                int count = 0;
                while (count < sizes.Count)
                {
                    // The same splitting, applied to the column edges.
                    while ((sizes[count] - delta) > MaxCellSize)
                    {
                        sizes.Insert(count, delta + MaxCellSize);
                        delta = sizes[count++];
                    }

                    delta = sizes[count++];
                }
            }

            // Remove leading zeroes
            while (sizes.Count > 0 && sizes[0] == 0)
                sizes.RemoveAt(0);
            
            // A zero edge would make cell 0 run from the origin to itself, a zero-width cell. Only
            // an exact zero is removed, so an edge at 0.5 stays.
            while (positions.Count > 0 && positions[0] == 0)
                positions.RemoveAt(0);
        }

        /// <summary>
        /// Inserts pos in ascending order unless an existing edge lies within MinCellSize, in which
        /// case that edge stands for it. Example with MinCellSize 1 and [0, 50]: 50.8 is dropped,
        /// 30 gives [0, 30, 50], and 80 is appended.
        /// </summary>
        public void AddColumnEdge(double pos)
        {
            int index = 0;
            while (index < sizes.Count)
            {
                double pivot = sizes[index];
                if (pivotHit(pivot, pos))
                    return;

                if (pivot > pos)
                {
                    sizes.Insert(index, pos);
                    return;
                }

                index++;
            }

            sizes.Add(pos);
        }

        /// <summary>
        /// Same as AddColumnEdge, for the row edge list.
        /// </summary>
        public void AddRowEdge(double pos)
        {
            int index = 0;
            while (index < positions.Count)
            {
                double pivot = positions[index];
                if (pivotHit(pivot, pos))
                    return;

                if (pivot > pos)
                {
                    positions.Insert(index, pos);
                    return;
                }

                index++;
            }

            positions.Add(pos);
        }

        /// <summary>
        /// Picks the cell vertical index that most closely matches specified Y coordinate
        /// </summary>
        /// <param name="y">The Y coordinate of the cell</param>
        /// <returns>The 0-based index of the cell</returns>
        private int cellRow(double y)
        {
            return cellFromPos(y, positions);
        }

        /// <summary>
        /// Picks the cell horizontal index that most closely matches specified X coordinate
        /// </summary>
        /// <param name="x">The X coordinate of the cell</param>
        /// <returns>The 0-based index of the cell</returns>
        private int cellColumn(double x)
        {
            return cellFromPos(x, sizes);
        }

        /// <summary>
        /// Linear scan that returns the first edge within MinCellSize of x, or -1 when none
        /// matches. That -1 is what maps an edge at a removed zero to cell 0 in ComputeGrid.
        /// </summary>
        private int cellFromPos(double x, List<double> coords)
        {
            int index = 0;
            while (index < coords.Count)
            {
                if (pivotHit(coords[index], x))
                    return index;

                index++;
            }

            return -1;
        }

        private bool pivotHit(double pivot, double actual)
        {
            // The tolerance is inclusive: with MinCellSize 1, 50 and 51 match but 50 and 51.01 do
            // not.
            return Math.Abs(pivot - actual) <= MinCellSize;
        }
        
        /// <summary>
        /// The row index of the i-th UI element
        /// </summary>
        /// <param name="element">The UI element</param>
        /// <returns>The 0-based row index</returns>
        public int GetRow(UIElement element)
        {
            // Throws KeyNotFoundException unless ComputeGrid has placed the element.
            return elementMap[element].Row;
        }

        /// <summary>
        /// The column index of the i-th UI element
        /// </summary>
        /// <param name="element">The UI element</param>
        /// <returns>The 0-based column index</returns>
        public int GetColumn(UIElement element)
        {
            return elementMap[element].Column;
        }

        /// <summary>
        /// The row span of the i-th UI element
        /// </summary>
        /// <param name="element">The UI element</param>
        /// <returns>The 0-based row span</returns>
        public int GetRowSpan(UIElement element)
        {
            return elementMap[element].RowSpan;
        }

        /// <summary>
        /// The column span of the i-th UI element
        /// </summary>
        /// <param name="element">The UI element</param>
        /// <returns>The 0-based column span</returns>
        public int GetColumnSpan(UIElement element)
        {
            return elementMap[element].ColumnSpan;
        }

        /// <summary>
        /// A width is the distance between consecutive column edges, with column 0 measured from
        /// the origin; edges [72, 150] give widths 72 and 78.
        /// </summary>
        public double GetColumnWidth(int index)
        {
            if (index == 0)
                return sizes[0];
            else
                return sizes[index] - sizes[index - 1];
        }


        public double GetRowHeight(int index)
        {
            if (index == 0)
                return positions[0];
            else
                return positions[index] - positions[index - 1];
        }
        
        /// <summary>
        /// Empty until ComputeGrid runs, since it reads the placement map rather than the added
        /// elements.
        /// </summary>
        public IEnumerable<UIElement> Elements
        {
            get { return elementMap.Keys; }
        }

        /// <summary>
        /// Returns the live column edge list, which holds cumulative coordinates rather than
        /// per-column widths; GetColumnWidth gives the widths. Changing this list changes the grid.
        /// </summary>
        public List<double> ColumnWidths
        {
            get { return sizes; }
        }

        /// <summary>
        /// Likewise returns the live row edge list, which holds cumulative Y coordinates.
        /// </summary>
        public List<double> RowHeights
        {
            get { return positions; }
        }
        
        public double MinCellSize
        {
            get { return sizeDelta; }
            set { sizeDelta = value; }
        }

        public double MaxCellSize
        {
            get { return posDelta; }
            set { posDelta = value; }
        }
    }
