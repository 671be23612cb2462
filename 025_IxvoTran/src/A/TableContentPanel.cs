/*
 * Hosts, as its only visual children, the elements loaded from the DataTemplate of each visible
 * table cell, keyed by cell in uiContentBycell. During measure, cells and cellBounds are refreshed
 * through FZV. Content of cells that left the list is unloaded, content is loaded for new cells,
 * and each element is measured at its cell size. Arrange then places each element at its cell
 * rectangle. Measure and arrange touch cells only while TableNode.KF or NF is true. The node's
 * template and scroll events trigger a new measure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Hosts the template content of the visible cells of a table node.
    /// </summary>
    internal class TableContentPanel : FrameworkElement
    {
        public TableContentPanel(TableNode tableNode)
        {
            this.tableNode = tableNode;
            this.cells = new List<TableNode.Cell>();

            // Template content is clipped to the panel's bounds.
            this.ClipToBounds = true;

            tableNode.CellTemplateChanged += OnCellTemplateChanged;
            tableNode.ScrollChanged += OnScrollChanged;
        }

        private void OnCellTemplateChanged(object sender, CellEventArgs e)
        {
            InvalidateMeasure();

            // A visible cell reloads its content with the new template. A cell that is not visible
            // only drops any stale element, and NF is set when it now has a template, so the next
            // measure refreshes cells even while KF is false.
            if (cells.Contains(e.Cell))
            {
                LoadCellContent(e.Cell);
            }
            else
            {
                RemoveCellContent(e.Cell);
                if (e.Cell.Template != null)
                {
                    TableNode.NF = true;
                }
            }
        }

        private void OnScrollChanged(object sender, EventArgs e)
        {
            if (TableNode.KF || TableNode.NF)
            {
                InvalidateMeasure();
            }
        }

        protected override int VisualChildrenCount
        {
            // Counts only cells that have a loaded element, which matches the indexing in
            // GetVisualChild.
            get { return uiContentBycell.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            // Only loaded template elements are visual children, so the index is taken over the
            // cells that have one, and that element is returned.
            return uiContentBycell.Values.ElementAt(index);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (!TableNode.HF)
            {
                // This is a one-time probe. A default cell is attached as a visual child while its
                // Template is read, KF records whether that template is non-null, and the cell is
                // detached again. HF then keeps the probe from running again.
                TableNode.Cell defaultCell = new TableNode.Cell(this.tableNode);
                AddVisualChild(defaultCell);
                TableNode.KF = defaultCell.Template != null;

                RemoveVisualChild(defaultCell);

                TableNode.HF = true;
            }

            // In measure we compute which cells will be visible
            // We refresh the list of visible cells only when the template is non trivial (not null)
            // or when new templates have being loaded
            if (TableNode.KF || TableNode.NF)
            {
                List<TableNode.Cell> oldCells = new List<TableNode.Cell>(cells);
                tableNode.FZV(tableNode.GetLocalBounds(), cells, cellBounds);
                // Content changes only for cells that entered or left the list; a cell present in
                // both keeps its element. Except compares cells by their equality.
                if (!oldCells.SequenceEqual(cells))
                {
                    foreach (TableNode.Cell removed in oldCells.Except(cells))
                    {
                        RemoveCellContent(removed);
                    }

                    foreach (TableNode.Cell added in cells.Except(oldCells))
                    {
                        LoadCellContent(added);
                    }
                }

                // This runs even when the list is unchanged, so new bounds are applied and cells
                // still without content get another load attempt.
                MeasureCells();
            }

            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // This uses the same condition as MeasureOverride, so arrange touches elements only
            // when measure could have refreshed them.
            if (TableNode.KF || TableNode.NF)
            {
                ArrangeCells();
            }

            return base.ArrangeOverride(finalSize);
        }

        void RemoveCellContent(TableNode.Cell cell)
        {
            if (this.uiContentBycell.ContainsKey(cell))
            {
                RemoveVisualChild(this.uiContentBycell[cell]);
                bool res = this.uiContentBycell.Remove(cell);
            }
        }

        void LoadCellContent(TableNode.Cell cell)
        {
            // Any previous element is removed first, so a reload never leaves two children for one
            // cell. A null template leaves the cell with no child.
            RemoveCellContent(cell);
            DataTemplate template = cell.Template;
            if (template == null)
            {
                return;
            }

            TableNode.NF = true;

            // A template whose root is not a FrameworkElement yields no child. The cell becomes
            // the element's DataContext, so template bindings resolve against the cell.
            FrameworkElement element = template.LoadContent() as FrameworkElement;
            if (element != null)
            {
                uiContentBycell[cell] = element;
                element.DataContext = cell;
                AddVisualChild(element);
            }
        }

        void MeasureCells()
        {
            foreach (KeyValuePair<TableNode.Cell, Rect> pair in cellBounds)
            {
                TableNode.Cell cell = pair.Key;
                Rect cellBound = pair.Value;

                // A cell without content gets one load attempt. The second check skips cells whose
                // template still produced nothing.
                if (!uiContentBycell.ContainsKey(cell))
                {
                    LoadCellContent(cell);
                }

                if (uiContentBycell.ContainsKey(cell))
                {
                    uiContentBycell[cell].Measure(cellBound.Size);
                }
            }
        }

        void ArrangeCells()
        {
            foreach (KeyValuePair<TableNode.Cell, Rect> pair in cellBounds)
            {
                TableNode.Cell cell = pair.Key;
                Rect cellBound = pair.Value;

                // Cells without a loaded element are skipped.
                if (uiContentBycell.ContainsKey(cell))
                {
                    uiContentBycell[cell].Arrange(cellBound);
                }
            }
        }

        private TableNode tableNode;
        private List<TableNode.Cell> cells;
        /// <summary>
        /// uiContentBycell is the only source of visual children, and every entry in it must also
        /// have been added with AddVisualChild.
        /// </summary>
        private Dictionary<TableNode.Cell, FrameworkElement> uiContentBycell = new Dictionary<TableNode.Cell, FrameworkElement>();
        private Dictionary<TableNode.Cell, Rect> cellBounds = new Dictionary<TableNode.Cell, Rect>();
    }
}
