/*
 * Lays out one list-view column as a run of UnitCell children, one per step of the column's
 * TimeUnit starting at the calendar's date, and answers date-range and visible-range queries over
 * them. The visual side lives in a ListColumnCellPresenter that exists only after Render. Item
 * lookup, deletion and update forward to it and do nothing while it is null, but the
 * ItemProcessor, CellGridChildren and ItemCollection properties dereference it directly and so
 * need Render first. BuildChildren must run before the visible-date queries, which index into the
 * child list it creates.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
    internal class ListColumnCell : Cell
    {
        /// <summary>
        /// Keeps only the date part of the given date; BuildChildren later replaces it with
        /// Calendar.Date, which is not truncated.
        /// </summary>
        public ListColumnCell(Calendar calendar, ICell parent, System.DateTime date, Resource reference, int index, TimeUnit type)
            : base(calendar, parent)
        {
            _type = type;
            _date = date.Date;
            _reference = reference;
            _index = index;
        }

        internal ItemProcessor ItemProcessor
        {
            get { return presenter.ItemProcessor; }
        }

        public override void Update(UpdateType type, object parameter)
        {
            if (presenter != null)
            {
                presenter.Update(type, parameter);
                // Children are reached through the presenter's child presenters rather than
                // _cells, so only rendered children receive the update.
                foreach (CellPresenter child in presenter.ChildrenElements)
                    child.Cell.Update(type, parameter);
            }
        }

        public override FrameworkElement Render()
        {
            // Each call builds a new presenter and replaces the previous one, so later lookups and
            // deletions see only the latest.
            presenter = new ListColumnCellPresenter(Calendar, this);

            return presenter;
        }

        public override List<FrameworkElement> GetAllItemElements(Item item)
        {
            List<FrameworkElement> frameworkElementList = new List<FrameworkElement>();

            if (presenter != null)
            {
                foreach (FrameworkElement fe in presenter.ItemCollection)
                {
                    ItemPresenter i = fe as ItemPresenter;
                    if (i.Item == item)
                        frameworkElementList.Add(fe);
                }
            }

            return frameworkElementList;
        }

        public override List<FrameworkElement> GetAllGridElements()
        {
            List<FrameworkElement> frameworkElementList = new List<FrameworkElement>();

            if (presenter != null)
                frameworkElementList.Add(presenter.ChildrenGrid);

            return frameworkElementList;
        }

        public override void DeleteItems(System.Collections.ICollection items)
        {
            if (presenter != null)
            {
                foreach (Item a in items)
                {
                    // Walks backwards so removing an entry does not shift the indexes still to be
                    // visited; every matching presenter is removed from both the grid and the item
                    // list.
                    for (int i = presenter.ItemCollection.Count - 1; i >= 0; i--)
                    {
                        ItemPresenter val = presenter.ItemCollection[i] as ItemPresenter;
                        if (Match(val.Item, a))
                        {
                            presenter.ChildrenGrid.Children.Remove(val);
                            presenter.ItemCollection.Remove(val);

                            // Clears the calendar's current tool once for each removed presenter.
                            Calendar.Tool = null;
                        }
                    }
                }
            }
        }

        public override void BuildChildren()
        {
            ListViewSettings listViewSettings = Calendar.ListViewSettings;
            // Rebuilds the child list from scratch on each call, discarding earlier children.
            _cells = new List<ICell>();

            _date = Calendar.Date;

            // The cell count from the settings passes through ValidateValue with bounds 1 and
            // 10000. Child i starts i units after _date: for Hour, starting at 08:00, child 3
            // starts at 11:00.
            int num = CalendarSettings.ValidateValue(listViewSettings.NumberOfCells, 1, 10000);
            for (int i = 0; i < num; i++)
            {
                System.DateTime dateTime;
                switch (_type)
                {
                    case TimeUnit.Second:
                        dateTime = _date + System.TimeSpan.FromSeconds(i);
                        break;
                    case TimeUnit.Minute:
                        dateTime = _date + System.TimeSpan.FromMinutes(i);
                        break;
                    case TimeUnit.Hour:
                        dateTime = _date + System.TimeSpan.FromHours(i);
                        break;
                    case TimeUnit.Day:
                        dateTime = _date + TimeSpans.FromDays(i);
                        break;
                    case TimeUnit.Week:
                        dateTime = _date + TimeSpans.FromDays(i * 7);
                        break;
                    case TimeUnit.Month:
                        // Month steps call AddMonths, so from the 31st of January one step
                        // lands on the last day of February.
                        dateTime = _date.AddMonths(i);
                        break;
                    case TimeUnit.Year:
                        // Keeps month and day and changes only the year. Starting from the 29th of
                        // February, any offset to a non-leap year gives the 28th of February.
                        dateTime = _date.Date.AddYears(i);
                        break;
                    default:
                        // Units not listed give every child the same start date.
                        dateTime = _date;
                        break;
                }

                _cells.Add(new UnitCell(Calendar, this, dateTime, _reference, _type));
            }
        }

        public override System.DateTime GetFirstDate()
        {
            return _date;
        }

        public override System.DateTime GetLastDate()
        {
            // Subtracting and re-adding _date leaves exactly the result of GetNextDate, the date
            // NumberOfCells times SnapUnitCount units after _date.
            return _date + (this.GetNextDate(_date, Calendar.ListViewSettings.NumberOfCells) - _date);
        }

        private System.DateTime GetNextDate(System.DateTime d, int unitCount)
        {
            System.DateTime result = d;
            ListViewSettings settings = Calendar.ListViewSettings;

            // The span is SnapUnitCount times unitCount units and is always measured from _date,
            // not from d; d is returned only for a unit none of the cases cover.
            int num = settings.SnapUnitCount * unitCount;
            switch (_type)
            {
                case TimeUnit.Second:
                    result = _date + System.TimeSpan.FromSeconds(num);
                    break;
                case TimeUnit.Minute:
                    result = _date + System.TimeSpan.FromMinutes(num);
                    break;
                case TimeUnit.Hour:
                    result = _date + System.TimeSpan.FromHours(num);
                    break;
                case TimeUnit.Day:
                    result = _date + TimeSpans.FromDays(num);
                    break;
                case TimeUnit.Week:
                    result = _date + TimeSpans.FromDays(num * 7);
                    break;
                case TimeUnit.Month:
                    // Month steps add each month's real length in turn: from the 15th of January
                    // 2023 with num 2, adding 31 then 28 days gives the 15th of March.
                    int year = _date.Year;
                    int month = _date.Month;
                    result = _date;
                    for (int i = 0; i < num; i++)
                    {
                        result += TimeSpans.FromDays(System.DateTime.DaysInMonth(year, month));
                        ++month;
                        if (month > 12)
                        {
                            month = 1;
                            ++year;
                        }
                    }
                    break;
                case TimeUnit.Year:
                    // Unlike the other cases, Year drops the time of day from the result.
                    result = _date.Date.AddYears(num);
                    break;
            }

            return result;
        }

        public override System.DateTime GetFirstVisibleDate()
        {
            // The scroll bar value is used directly as a child index, vertical or horizontal by
            // the settings; it is not clamped here, so it must stay below the child count.
            var scrollPos = 0;
            if (Calendar.ListViewSettings.IsVertical)
                scrollPos = (int)this.Calendar.GetVScrollBar.Value;
            else scrollPos = (int)this.Calendar.GetHScrollBar.Value;

            return _cells[scrollPos].GetFirstDate();
        }

        public override System.DateTime GetLastVisibleDate()
        {
            var scrollPos = 0;
            // Last index is the first visible one plus the visible row or column count minus one,
            // then clamped to the last child: with value 5, 4 visible rows and 7 children, index 8
            // becomes 6.
            if (Calendar.ListViewSettings.IsVertical)
                scrollPos = (int)(Calendar.GetVScrollBar.Value + VisibleRowCount - 1);
            else scrollPos = (int)(Calendar.GetHScrollBar.Value + VisibleColumnCount - 1);

            if (scrollPos >= _cells.Count)
                scrollPos = _cells.Count - 1;

            return _cells[scrollPos].GetLastDate();
        }

        public override List<ICell> Children
        {
            get { return _cells; }
        }

        public override void OverrideVisibleRange(int rows, int columns)
        {
            base.OverrideVisibleRange(rows, columns);

            // Stores the counts locally as well as passing them to the base.
            _visibleRows = rows;
            _visibleColumns = columns;
        }

        public override void Accept(ICellVisitor visitor)
        {
            // Double dispatch: the visitor receives the concrete ListColumnCell type.
            visitor.VisitListColumnCell(this);
        }

        internal List<FrameworkElement> CellGridChildren
        {
            get { return presenter.ChildrenElements; }
        }

        internal List<FrameworkElement> ItemCollection
        {
            get { return presenter.ItemCollection; }
        }

        internal ListColumnCellPresenter Presenter
        {
            get { return presenter; }
            set { presenter = value; }
        }

        /// <summary>
        /// Returns the resource given at construction, which BuildChildren also hands to every
        /// child UnitCell.
        /// </summary>
        public override Resource GetResource() { return _reference; }

        private System.DateTime _date;
        private int _visibleRows;
        private int _visibleColumns;
        private TimeUnit _type;
        private List<ICell> _cells;
        private int _index;
        private Resource _reference;
        internal ListColumnCellPresenter presenter;
    }
}
