/*
 * Groups the list-view cells for one calendar date. Arrange builds one ListColumnCell per group
 * resource, or a single cell when there are no group resources, and the date queries are answered
 * by asking those cells. ContentElement creates the ListCellPresenter that most other members
 * read. Until it exists, element lookups return empty lists, notifications do nothing and header
 * size is zero, while GetSelectedElements and CanPlaceItem expect it to be present. Orientation,
 * time unit and grid size are read from Calendar.ListViewSettings on every access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
    internal class ListViewCellGroup : CalendarViewBase
    {
        /// <summary>
        /// The constructor stores the date without its time part, but Arrange replaces it with
        /// Calendar.Date as given.
        /// </summary>
        DateTime date;
        /// <summary>
        /// Both start at -1, and Arrange passes them to every new cell's ScrollToCell. This class
        /// assigns them only in the constructor.
        /// </summary>
        int scrollRow, scrollColumn;
        /// <summary>
        /// Stays null until Arrange runs, so Children can return null before then.
        /// </summary>
        List<ICalendarLayout> cells;

        /// <summary>
        /// Created by ContentElement; it can also be replaced through the Presenter property.
        /// </summary>
        internal ListCellPresenter cellPresenter;

        public ListViewCellGroup(Calendar calendarView, ICalendarLayout parent, DateTime date)
            : base(calendarView, parent)
        {
            this.date = date.Date;
            scrollRow = -1;
            scrollColumn = -1;
        }

        /// <summary>
        /// Passes the change to the presenter only once ContentElement has created it.
        /// </summary>
        internal void ListViewSettings_Changed(object sender, UpdateTypeEventArgs e)
        {
            if (cellPresenter != null)
                cellPresenter.OnListViewSettingsChanged();
        }

        /// <summary>
        /// The presenter is told first, then the cell behind each column presenter. Every child
        /// element must be a ListColumnCellPresenter for the as-cast to give a usable cell.
        /// </summary>
        public override void NotifyChanged(LayoutChangeKind kind, object item)
        {
            if (cellPresenter != null)
            {
                cellPresenter.OnItemChanged(kind, item);

                foreach (FrameworkElement col in cellPresenter.ChildrenElements)
                {
                    (col as ListColumnCellPresenter).Cell.NotifyChanged(kind, item);
                }
            }
        }

        /// <summary>
        /// Searches only the visible ItemCollection of each column, not the hidden one. Matching is
        /// by reference, so an equal but distinct item object is not found.
        /// </summary>
        public override List<FrameworkElement> GetItemElements(Item item)
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            if (cellPresenter != null)
            {
                for (int i = 0; i < cellPresenter.ChildrenElements.Count; i++)
                {
                    if (cellPresenter.ChildrenElements[i] is ListColumnCellPresenter)
                    {
                        ListColumnCellPresenter columnCellPresenter = (cellPresenter.ChildrenElements[i] as ListColumnCellPresenter);
                        foreach (FrameworkElement p in columnCellPresenter.ItemCollection)
                        {
                            // Casting both sides to object forces a reference comparison, whatever
                            // equality Item defines.
                            if ((object)(p as ItemPresenter).Item == (object)item)
                            {
                                list.Add(p);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Unlike GetItemElements, this returns every presenter in each column, hidden ones
        /// included.
        /// </summary>
        public override List<FrameworkElement> GetHeaderElements()
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            if (cellPresenter != null)
            {
                for (int i = 0; i < cellPresenter.ChildrenElements.Count; i++)
                {
                    if (cellPresenter.ChildrenElements[i] is ListColumnCellPresenter)
                    {
                        ListColumnCellPresenter columnCellPresenter = (cellPresenter.ChildrenElements[i] as ListColumnCellPresenter);
                        foreach (FrameworkElement p in columnCellPresenter.ItemCollection)
                        {
                            list.Add(p);
                        }
                        foreach (FrameworkElement p in columnCellPresenter.HiddenItemCollection)
                        {
                            list.Add(p);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Uses the first child element: its height in horizontal layout, its width in vertical
        /// layout. Returns 0 when there is no presenter, no child, or any other orientation value.
        /// </summary>
        public double GetHeaderSize()
        {
            if (cellPresenter != null)
                if (cellPresenter.ChildrenElements.Count > 0)
                    if (Calendar.ListViewSettings.Orientation == Orientation.Horizontal)
                        return cellPresenter.ChildrenElements[0].ActualHeight;
                    else if (Calendar.ListViewSettings.Orientation == Orientation.Vertical)
                        return cellPresenter.ChildrenElements[0].ActualWidth;
            return 0;
        }

        /// <summary>
        /// Any setting other than Vertical is reported as Horizontal.
        /// </summary>
        public override Orientation Orientation
        {
            get
            {
                if (Calendar.ListViewSettings.Orientation == Orientation.Vertical)
                    return Orientation.Vertical;

                return Orientation.Horizontal;
            }
        }

        public override Orientation ItemOrientation
        {
            get
            {
                if (Calendar.ListViewSettings.ItemOrientation == Orientation.Vertical)
                    return Orientation.Vertical;

                return Orientation.Horizontal;
            }
        }

        public override TimeUnit TimeUnit
        {
            get { return Calendar.ListViewSettings.CellUnits; }
        }

        /// <summary>
        /// Each child appends its own items to the shared collection; Arrange must have run first
        /// so that Children is not null.
        /// </summary>
        public override void FillList(ICollection items)
        {
            foreach (ICalendarLayout view in Children)
                view.FillList(items);
        }

        /// <summary>
        /// The presenter's grid comes first, then each column's grid in child order; ContentElement
        /// must already have been called.
        /// </summary>
        public override List<FrameworkElement> GetSelectedElements()
        {
            List<FrameworkElement> list = new List<FrameworkElement>();

            list.Add(cellPresenter.ChildrenGrid);

            for (int i = 0; i < cellPresenter.ChildrenElements.Count; i++)
            {
                if (cellPresenter.ChildrenElements[i] is ListColumnCellPresenter)
                {
                    ListColumnCellPresenter columnCellPresenter = (cellPresenter.ChildrenElements[i] as ListColumnCellPresenter);
                    list.Add(columnCellPresenter.ChildrenGrid);
                }
            }

            return list;
        }

        public override FrameworkElement ContentElement()
        {
            cellPresenter = new ListCellPresenter(Calendar, this);
            return cellPresenter;
        }

        /// <summary>
        /// Reports the group's first visible date, and the header's bounds in Calendar coordinates,
        /// as the clicked cell.
        /// </summary>
        void headerBorder_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rect bounds = ControlExtensions.GetBoundsRelativeTo(sender as FrameworkElement, Calendar);

            Calendar.RaiseCellClick(
                FirstVisibleDate(),
                bounds,
                e.LeftButton,
                e.MiddleButton,
                e.RightButton,
                e.ClickCount,
                0
                );
        }

        /// <summary>
        /// Rebuilds the cell list on every call. Each cell's index is the list count before it is
        /// added, so three resources get indices 0, 1 and 2.
        /// </summary>
        public override void Arrange()
        {
            ListViewSettings settings = Calendar.ListViewSettings;

            cells = new List<ICalendarLayout>();

            date = Calendar.Date;

            ICollection resources = Calendar.GetGroupResources();
            if (resources == null)
            {
                ListColumnCell cell = new ListColumnCell(Calendar, this, date, null, 0, Calendar.ListViewSettings.CellUnits);
                cells.Add(cell);
                cell.ScrollToCell(scrollRow, scrollColumn);
            }
            else
                foreach (Resource resource in resources)
                {
                    ListColumnCell cell = new ListColumnCell(Calendar, this, date, resource, cells.Count, Calendar.ListViewSettings.CellUnits);
                    cells.Add(cell);
                    cell.ScrollToCell(scrollRow, scrollColumn);
                }
        }

        /// <summary>
        /// Only the first cell is asked, since every cell is built from the same date. With no
        /// cells this returns MinValue, and LastVisibleDate returns MaxValue.
        /// </summary>
        public override DateTime FirstVisibleDate()
        {
            if ((cells == null) || (cells.Count == 0))
                return DateTime.MinValue;

            return cells[0].FirstVisibleDate();
        }

        public override DateTime LastVisibleDate()
        {
            if ((cells == null) || (cells.Count == 0))
                return DateTime.MaxValue;

            return cells[0].LastVisibleDate();
        }

        public override List<ICalendarLayout> Children
        {
            get { return cells; }
        }

        public override void Accept(ILayoutVisitor v)
        {
            v.VisitTaskLayout(this);
        }

        /// <summary>
        /// In vertical layout the rows are the cells, with NumberOfCells clamped to 1..10000 (0
        /// becomes 1, 20000 becomes 10000); otherwise there is one row per group. ColumnCount
        /// mirrors this for horizontal layout.
        /// </summary>
        public override int RowCount
        {
            get
            {
                ListViewSettings settings = Calendar.ListViewSettings;

                if (settings.IsVertical)
                    return CalendarSettings.Clamp(settings.NumberOfCells, 1, 10000);
                else
                    return Calendar.GetGroupCount();
            }
        }

        public override int ColumnCount
        {
            get
            {
                ListViewSettings settings = Calendar.ListViewSettings;

                if (settings.IsHorizontal)
                    return CalendarSettings.Clamp(settings.NumberOfCells, 1, 10000);
                else
                    return Calendar.GetGroupCount();
            }
        }

        public override DateTime TodayDate()
        {
            if ((cells == null) || (cells.Count == 0))
                return DateTime.MinValue;

            return cells[0].TodayDate();
        }

        /// <summary>
        /// Unlike the other date queries, this one asks the last cell.
        /// </summary>
        public override DateTime SelectedDate()
        {
            if ((cells == null) || (cells.Count == 0))
                return DateTime.MinValue;

            return cells[cells.Count - 1].SelectedDate();
        }

        /// <summary>
        /// Starts a drag at t, or at the selection's end time when an item is selected, and always
        /// reports that the item can be placed.
        /// </summary>
        public override bool CanPlaceItem(DateTime t, Resource resource, Item selection)
        {
            TimelineSettings settings = Calendar.ResourceViewSettings.BottomTimelineSettings;
            if (selection == null)
                cellPresenter.itemDragger_MouseDown(t, resource);
            else
                cellPresenter.itemDragger_MouseDown(selection.EndTime, resource);

            return true;
        }

        internal ListCellPresenter Presenter
        {
            get { return cellPresenter; }
            set { cellPresenter = value; }
        }

        /// <summary>
        /// Returns the largest peakLane among the cells, or 0 when there are none. Each child must
        /// be a ListColumnCell for the loop's cast to succeed.
        /// </summary>
        internal int GetMaxHiddenItemsCount()
        {
            int iMax = 0;

            if (Children != null)
                foreach (ListColumnCell cell in Children)
                    if (cell.ItemProcessor.peakLane > iMax)
                        iMax = cell.ItemProcessor.peakLane;

            return iMax;
        }
    }
}
