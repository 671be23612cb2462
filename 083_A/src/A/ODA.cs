/*
 * Represents one column of a list view, tied to an optional resource and a column index, holding a
 * run of time cells that start at Calendar.Date and step by a fixed TimeUnit. HZ creates the
 * cells, and NZ computes the column's end from the settings. EZ and WZ map the current scroll bar
 * position to the first and last visible cell. JZ creates the ListColumnCellPresenter that
 * drawing, item lookups and removal go through, and ItemProcessor reads from it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System;
using System.Collections;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    internal class ODA : Cell
    {
        #region Fields

        /// <summary>
        /// Set by JZ or Presenter; ItemProcessor, CellGridChildren and ItemCollection need it to be
        /// set.
        /// </summary>
        internal IxvoTran.Scheduling.Wpf.ListColumnCellPresenter cellPresenter;
        private DateTime date;
        private int leadingCells;
        private int trailingCells;
        /// <summary>
        /// Step size between neighbouring time cells, also used by GetEndDate.
        /// </summary>
        private IxvoTran.Scheduling.Wpf.TimeUnit unit;
        /// <summary>
        /// Built by HZ; EZ and WZ index into it with scroll positions, so they need HZ to have run.
        /// </summary>
        private List<ICell> timeCells;
        /// <summary>
        /// Position among the parent's columns and the resource this column shows; the resource is
        /// null for the column made when there are no resources.
        /// </summary>
        private int columnIndex;
        private Resource resource;

        #endregion

        #region Constructor

        public ODA(IxvoTran.Scheduling.Wpf.Calendar owner, ICell parent, DateTime d, Resource r, int index, IxvoTran.Scheduling.Wpf.TimeUnit unit)
            : base(owner, parent)
        {
            this.unit = unit;
            date = d.Date;
            resource = r;
            columnIndex = index;
        }

        #endregion

        internal ItemProcessor ItemProcessor
        {
            get { return cellPresenter.ItemProcessor; }
        }

        #region LogicalCell Overrides

        /// <summary>
        /// Draws the column presenter, then each child cell through its presenter.
        /// </summary>
        public override void BX(IVA renderer, Object context)
        {
            if (cellPresenter != null)
            {
                cellPresenter.AA(renderer, context);

                foreach (CellPresenter cp in cellPresenter.ChildrenElements)
                        cp.Cell.BX(renderer, context);
            }
        }

        public override FrameworkElement JZ()
        {
            cellPresenter = new IxvoTran.Scheduling.Wpf.ListColumnCellPresenter(
                    Calendar, this);

            return cellPresenter;
        }

        /// <summary>
        /// Gathers the presenters in ItemCollection whose Item equals the given item by ==; returns
        /// an empty list before JZ.
        /// </summary>
        public override List<FrameworkElement> LZ(Item item)
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            if (cellPresenter != null)
            {
                foreach (FrameworkElement element in cellPresenter.ItemCollection)
                {
                    ItemPresenter ip = element as ItemPresenter;
                    if (ip.Item == item)
                        list.Add(element);
                }
            }

            return list;
        }

        public override List<FrameworkElement> AX()
        {
            List<FrameworkElement> list = new List<FrameworkElement>();
            if (cellPresenter != null)
                list.Add(cellPresenter.ChildrenGrid);

            return list;
        }

        /// <summary>
        /// Walks ItemCollection backwards so removals do not shift unvisited indices; matched
        /// presenters leave both the grid and ItemCollection, and Calendar.Tool is cleared. Does
        /// nothing before JZ.
        /// </summary>
        public override void XX(ICollection cell)
        {
            if (cellPresenter != null)
            {
                foreach (Item item in cell)
                {
                    for (int i = cellPresenter.ItemCollection.Count - 1; i >= 0; i--)
                    {
                        ItemPresenter ip = cellPresenter.ItemCollection[i] as ItemPresenter;
                        if (YX(ip.Item, item))
                        {
                            cellPresenter.ChildrenGrid.Children.Remove(ip);

                            cellPresenter.ItemCollection.Remove(ip);
                            Calendar.Tool = null;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds the time cells from Calendar.Date; the count comes from HA with NumberOfCells
        /// and the bounds 1 and 10000.
        /// </summary>
        public override void HZ()
        {
            IxvoTran.Scheduling.Wpf.ListViewSettings list = Calendar.ListViewSettings;
            timeCells = new List<ICell>();

            date = Calendar.Date;

            for (int i = 0;
                i < CalendarSettings.HA(
                    list.NumberOfCells,1,10000); i++)
            {
                DateTime valid = date;
                switch (unit)
                {
                    // Cell i starts i units after date: for Hour, a date at 08:00 with i = 3 gives
                    // 11:00.
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Second:
                        valid += TimeSpan.FromSeconds(i);
                        break;
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Minute:
                        valid += TimeSpan.FromMinutes(i);
                        break;
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Hour:
                        valid += TimeSpan.FromHours(i);
                        break;
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Day:
                        valid += GVA.XA(i);
                        break;
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Week:
                        valid += GVA.XA(i * 7);
                        break;
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Month:
                        // This advances by calendar months with AddMonths, so a date after the
                        // 28th stays in its own month (January 31 plus one gives February's end).
                        valid = date.AddMonths(i);
                        break;
                    // The Year case starts from date.Date, so the time of day is dropped there,
                    // while the other cases keep it.
                    case IxvoTran.Scheduling.Wpf.TimeUnit.Year:
                        valid = date.Date.AddYears(i);
                        break;
                }

                timeCells.Add(new RDA(
                        Calendar, this, valid, resource, unit));
            }
        }

        /// <summary>
        /// The column starts at the date HZ set, or at the constructor's date before HZ runs.
        /// </summary>
        public override DateTime YZ()
        {
            return date;
        }

        public override DateTime NZ()
        {
            // date + (x - date) equals x, so this returns GetEndDate for the configured
            // NumberOfCells.
            return date + (GetEndDate(date, Calendar.ListViewSettings.NumberOfCells) - date);
        }

        /// <summary>
        /// Every case adds to the field date; the parameter d is the result only when unit matches
        /// no case.
        /// </summary>
        private DateTime GetEndDate(DateTime d, int cells)
        {
            DateTime val = d;
            IxvoTran.Scheduling.Wpf.ListViewSettings list = Calendar.ListViewSettings;

            // p is the number of units covered: SnapUnitCount 2 with 12 cells and Hour gives 24
            // hours past date.
            int p = list.SnapUnitCount * cells;
            switch (unit)
            {
                case IxvoTran.Scheduling.Wpf.TimeUnit.Second:
                    val = date + TimeSpan.FromSeconds(p);
                    break;
                case IxvoTran.Scheduling.Wpf.TimeUnit.Minute:
                    val = date + TimeSpan.FromMinutes(p);
                    break;
                case IxvoTran.Scheduling.Wpf.TimeUnit.Hour:
                    val = date + TimeSpan.FromHours(p);
                    break;
                case IxvoTran.Scheduling.Wpf.TimeUnit.Day:
                    val = date + GVA.XA(p);
                    break;
                case IxvoTran.Scheduling.Wpf.TimeUnit.Week:
                    val = date + GVA.XA(p * 7);
                    break;
                // Months are added by the length of each month in turn, rolling month 12 over to 1
                // of the next year; from month 12 with p = 2 it passes 31 for that month and 31
                // for the next January.
                case IxvoTran.Scheduling.Wpf.TimeUnit.Month:
                    int year = date.Year;
                    int month = date.Month;
                    val = date;
                    for (int i = 0; i < p; i++)
                    {
                        val += GVA.XA(
                            DateTime.DaysInMonth(year, month));
                        month++;
                        if (month > 12)
                        {
                            month = 1;
                            year++;
                        }
                    }
                    break;
                case IxvoTran.Scheduling.Wpf.TimeUnit.Year:
                    val = date.Date.AddYears(p);
                    break;
            }
            return val;
        }

        /// <summary>
        /// Reads the first visible index from the vertical or horizontal scroll bar, truncated to
        /// int, and returns that cell's start.
        /// </summary>
        public override DateTime EZ()
        {
            int indx = 0;

            if (Calendar.ListViewSettings.IsVertical)
            {
                indx = (int)Calendar.GetVScrollBar.Value;
            }
            else
            {
                indx = (int)Calendar.GetHScrollBar.Value;
            }

            return timeCells[indx].YZ();
        }

        public override DateTime WZ()
        {
            int indx = 0;
            if (Calendar.ListViewSettings.IsVertical)
            {
                // The last visible index is the scroll value plus VisibleCells minus one: a value
                // of 5 with 10 visible cells gives 14, which is held at 11 when there are 12
                // cells.
                indx = (int)(Calendar.GetVScrollBar.Value + Calendar.ListViewSettings.VisibleCells - 1);
            }
            else
            {
                indx = (int)(Calendar.GetHScrollBar.Value + Calendar.ListViewSettings.VisibleCells - 1);
            }

            if (indx >= timeCells.Count)
                indx = timeCells.Count - 1;

            return timeCells[indx].NZ();
        }

        public override List<ICell> Children
        {
            get
            {
                return timeCells;
            }
        }

        /// <summary>
        /// Keeps the leading and trailing counts after the base class has handled them.
        /// </summary>
        public override void CZ(int leading, int trailing)
        {
            base.CZ(leading, trailing);
            leadingCells = leading;
            trailingCells = trailing;
        }

        /// <summary>
        /// Passes itself to the visitor's GA method.
        /// </summary>
        public override void PZ(PTA visitor)
        {
            visitor.GA(this);
        }

        internal List<FrameworkElement> CellGridChildren
        {
            get { return cellPresenter.ChildrenElements; }
        }

        internal List<FrameworkElement> ItemCollection
        {
            get { return cellPresenter.ItemCollection; }
        }

        internal ListColumnCellPresenter Presenter
        {
            get { return cellPresenter; }
            set { cellPresenter = value; }
        }

        /// <summary>
        /// Returns the resource given at construction, which is null for a column without a
        /// resource.
        /// </summary>
        public override Resource ZX()
        {
            return resource;
        }

        #endregion
    }
}
