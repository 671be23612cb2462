/*
 * Represents a list view as a cell holding one ODA column per resource, or a single column with no
 * resource when Calendar.FR() returns null. HZ builds those columns from Calendar.Date and the
 * list settings, and the range, item and grid queries then read from them. Until HZ runs, the date
 * methods fall back to DateTime.MinValue or DateTime.MaxValue. JZ creates the ListCellPresenter
 * that drawing, item lookup and size queries go through. Row and column counts swap roles with the
 * list orientation.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    internal class ListCell : Cell
    {
        #region Fields

        internal IxvoTran.Scheduling.Wpf.ListCellPresenter cellPresenter;
        private DateTime date;

        /// <summary>
        /// Null until HZ runs; the date methods check for that case.
        /// </summary>
        private List<ICell> columnCells = null;
        /// <summary>
        /// Set to -1 by the constructor and passed to each column's CZ by HZ; nothing in this class
        /// changes them.
        /// </summary>
        private int leadingCells;
        private int trailingCells;

        #endregion


        #region Constructor

        /// <summary>
        /// Creates a new cell for a column view.
        /// </summary>
        /// <param name="owner">The owner calendar.</param>
        /// <param name="parent">The parent cell.</param>
        /// <param name="d">The cell date.</param>
        public ListCell(IxvoTran.Scheduling.Wpf.Calendar owner, ICell parent, DateTime d)
            : base(owner, parent)
        {
            date = d.Date;
            leadingCells = -1;
            trailingCells = -1;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Asks the presenter to run VA; does nothing before JZ.
        /// </summary>
        internal void ExtendedBoundProvidersRearranged(
            Object sender,
            JVA args)
        {
            if (cellPresenter != null)
            {
                cellPresenter.VA();
            }
        }

        #endregion


        #region LogicalCell Overrides

        /// <summary>
        /// Draws the list presenter first, then each column cell through its
        /// ListColumnCellPresenter.
        /// </summary>
        public override void BX(IVA renderer, Object context)
        {
            if (cellPresenter != null)
            {
                cellPresenter.KA(renderer, context);

                foreach (ListColumnCellPresenter cell in cellPresenter.ChildrenElements)
                {
                    cell.Cell.BX(renderer, context);
                }
            }
        }

        /// <summary>
        /// Searches only children that are ListColumnCellPresenter and gathers the elements whose
        /// Item equals the given item by ==.
        /// </summary>
        public override List<FrameworkElement> LZ(Item item)
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            if (cellPresenter != null)
            {
                for (int i = 0; i < cellPresenter.ChildrenElements.Count; i++)
                {
                    if (cellPresenter.ChildrenElements[i] is ListColumnCellPresenter)
                    {
                        ListColumnCellPresenter cell = cellPresenter.ChildrenElements[i] as ListColumnCellPresenter;
                        foreach (FrameworkElement element in cell.ItemCollection)
                        {
                            if ((element as ItemPresenter).Item == item)
                                list.Add(element);
                        }
                    }
                }
            }

            return list;
        }
        /// <summary>
        /// For each column presenter in turn, adds its visible items followed by its hidden items.
        /// </summary>
        public override List<FrameworkElement> QX()
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            if (cellPresenter != null)
            {
                for (int i = 0; i < cellPresenter.ChildrenElements.Count; i++)
                {
                    if (cellPresenter.ChildrenElements[i] is ListColumnCellPresenter)
                    {
                        ListColumnCellPresenter listColumnCell = cellPresenter.ChildrenElements[i] as ListColumnCellPresenter;
                        foreach (FrameworkElement element in listColumnCell.ItemCollection)
                        {
                            list.Add(element);
                        }
                        foreach (FrameworkElement element in listColumnCell.HiddenItemCollection)
                        {
                            list.Add(element);
                        }
                    }
                }
            }

            return list;
        }
        /// <summary>
        /// Returns the first child's ActualHeight in horizontal lists and its ActualWidth in
        /// vertical ones; gives 0 when there is no presenter or no child.
        /// </summary>
        public double VX()
        {
            if (cellPresenter != null)
            {

                if (cellPresenter.ChildrenElements.Count > 0)
                {
                    if (Calendar.ListViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal)
                    {
                        return cellPresenter.ChildrenElements[0].ActualHeight;
                    }
                    else if (Calendar.ListViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                    {
                        return cellPresenter.ChildrenElements[0].ActualWidth;
                    }
                    else
                        return 0;
                }

            }
            return 0;
        }
        /// <summary>
        /// Vertical only when the settings say Vertical; any other value counts as Horizontal.
        /// </summary>
        public override System.Windows.Controls.Orientation Orientation
        {
            get
            {
                if (Calendar.ListViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical)
                    return System.Windows.Controls.Orientation.Vertical;
                else
                    return System.Windows.Controls.Orientation.Horizontal;
            }
        }
        /// <summary>
        /// Follows the same rule for the item orientation setting.
        /// </summary>
        public override System.Windows.Controls.Orientation ItemOrientation
        {
            get
            {
                if (Calendar.ListViewSettings.ItemOrientation == System.Windows.Controls.Orientation.Vertical)
                    return System.Windows.Controls.Orientation.Vertical;
                else
                    return System.Windows.Controls.Orientation.Horizontal;
            }
        }
        public override IxvoTran.Scheduling.Wpf.TimeUnit TimeUnit
        {
            get
            {
                return Calendar.ListViewSettings.CellUnits;
            }
        }
        /// <summary>
        /// Passes the removal to every column, and each column removes its own matching presenters.
        /// </summary>
        public override void XX(ICollection cStart)
        {
            foreach (ICell cell in Children)
                cell.XX(cStart);
        }

        /// <summary>
        /// Lists the list's own ChildrenGrid first, then the grid of each column presenter in child
        /// order.
        /// </summary>
        public override List<FrameworkElement> AX()
        {
            List<FrameworkElement> list = new List<FrameworkElement>();
            list.Add(cellPresenter.ChildrenGrid);
            for (int i = 0; i < cellPresenter.ChildrenElements.Count; i++)
            {
                if (cellPresenter.ChildrenElements[i] is ListColumnCellPresenter)
                {
                    ListColumnCellPresenter childCell = cellPresenter.ChildrenElements[i] as ListColumnCellPresenter;

                    list.Add(childCell.ChildrenGrid);
                }
            }

            return list;
        }

        public override FrameworkElement JZ()
        {
            cellPresenter = new IxvoTran.Scheduling.Wpf.ListCellPresenter(
                Calendar, this);

            return cellPresenter;
        }


        /// <summary>
        /// Replaces the columns on every call and takes the date from Calendar.Date rather than the
        /// one given to the constructor.
        /// </summary>
        public override void HZ()
        {
            columnCells = new List<ICell>();

            date = Calendar.Date;

            ODA columnCell = null;

            System.Collections.ICollection resources = Calendar.FR();
            // With no resource collection, a single column is made with a null resource and index
            // 0, and the method returns early.
            if (resources == null)
            {
                columnCells.Add(columnCell = new ODA(
                     Calendar, this, date, null, 0,
                    Calendar.ListViewSettings.CellUnits));

                columnCell.CZ(leadingCells, trailingCells);
                return;
            }

            // columnCells.Count is read before the add, so the columns get indices 0, 1, 2 in
            // resource order; three resources give three columns.
            foreach (Resource resource in resources)
            {
                columnCells.Add(columnCell = new ODA(
                     Calendar, this, date, resource, columnCells.Count,
                    Calendar.ListViewSettings.CellUnits));
                columnCell.CZ(leadingCells, trailingCells);
            }
        }

        /// <summary>
        /// The start is taken from the first column; an empty or unbuilt list gives
        /// DateTime.MinValue.
        /// </summary>
        public override DateTime YZ()
        {
            if (columnCells == null || columnCells.Count == 0)
                return DateTime.MinValue;

            return columnCells[0].YZ();
        }

        /// <summary>
        /// The end is also taken from the first column; the empty case gives DateTime.MaxValue.
        /// </summary>
        public override DateTime NZ()
        {
            if (columnCells == null || columnCells.Count == 0)
                return DateTime.MaxValue;

            return columnCells[0].NZ();
        }

        public override List<ICell> Children
        {
            get
            {
                return columnCells;
            }
        }

        /// <summary>
        /// Passes itself to the visitor's K method.
        /// </summary>
        public override void PZ(PTA visitor)
        {
            visitor.K(this);
        }

        /// <summary>
        /// A vertical list has as many rows as HA gives for NumberOfCells with bounds 1 and 10000,
        /// and Calendar.ZF() rows otherwise; ColumnCount mirrors this for horizontal lists.
        /// </summary>
        public override int RowCount
        {
            get
            {
                IxvoTran.Scheduling.Wpf.ListViewSettings list = Calendar.ListViewSettings;
                if (list.IsVertical)
                    return CalendarSettings.HA(list.NumberOfCells,1,10000);
                else
                    return Calendar.ZF();
            }
        }

        public override int ColumnCount
        {
            get
            {
                IxvoTran.Scheduling.Wpf.ListViewSettings list = Calendar.ListViewSettings;
                if (list.IsHorizontal)
                    return CalendarSettings.HA(list.NumberOfCells, 1, 10000);
                else
                    return Calendar.ZF();
            }
        }

        /// <summary>
        /// The visible start comes from the first column.
        /// </summary>
        public override DateTime EZ()
        {
            if (columnCells == null || columnCells.Count == 0)
                return DateTime.MinValue;

            return columnCells[0].EZ();
        }

        /// <summary>
        /// The visible end comes from the last column; an empty list gives DateTime.MinValue here,
        /// unlike NZ.
        /// </summary>
        public override DateTime WZ()
        {
            if (columnCells == null || columnCells.Count == 0)
                return DateTime.MinValue;

            return columnCells[columnCells.Count - 1].WZ();
        }
        /// <summary>
        /// Forwards to the presenter's ZZ with the given location, or with the item's EndTime when
        /// an item is passed; always returns true.
        /// </summary>
        public override bool GX(DateTime location, Resource resource, Item item)
        {
            if (item == null)
            {
                cellPresenter.ZZ(location, resource);
            }
            else
            {
                cellPresenter.ZZ(item.EndTime, resource);
            }

            return true;
        }

        /// <summary>
        /// Largest ItemProcessor.O across the columns, or 0 when there are none; columns with O
        /// values 2, 5 and 3 give 5. Every child must be an ODA, and HZ builds only ODA children.
        /// </summary>
        internal int GetMaxItemCount()
        {
            int val = 0;
            if (Children!=null)
            {
                foreach (ODA odaCN in Children)
                {
                    if (odaCN.ItemProcessor.O > val)
                    {
                        val = odaCN.ItemProcessor.O;
                    }
                }
            }
            return val;
        }
        internal IxvoTran.Scheduling.Wpf.ListCellPresenter Presenter
        {
            get { return cellPresenter; }
            set { cellPresenter = value; }
        }

        #endregion
    }
}
