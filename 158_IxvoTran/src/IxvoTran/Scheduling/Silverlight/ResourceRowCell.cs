/*
 * Models one resource's row in the resource timeline. The row covers a date range and splits it
 * into UnitCell children sized by the bottom timeline unit. Drawing, item lookup and item removal
 * go to the ResourceRowCellPresenter that Render creates. Most members read that presenter, so the
 * usual order is to construct the row, build its children, then call Render. Update, the
 * item-element queries and VisibleCells tolerate a missing presenter, but MaxLane when expanded,
 * GetAllGridElements, DeleteItems and the collection properties do not.
 */
namespace IxvoTran.Scheduling.Silverlight
{
    using System;
    using System.Windows;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.ComponentModel;

    internal class ResourceRowCell : Cell, INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Rows start expanded and with no children, until BuildChildren or BuildVisibleChildren
        /// fills the list.
        /// </summary>
        public ResourceRowCell(Calendar calendar, ICell parent, DateTime startDate, DateTime endDate, Resource reference, int index)
            : base(calendar, parent)
        {
            this.startDate = startDate;
            this.endDate = endDate;
            this._reference = reference;
            this._index = index;
            this._expanded = true;

            children = new List<ICell>();
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates the presenter first, then each child cell through its CellPresenter, so the row
        /// and its unit cells get the same type and parameter. Nothing happens without a presenter.
        /// The foreach casts every element of ChildrenElements to CellPresenter.
        /// </summary>
        public override void Update(UpdateType type, object parameter)
        {
            if (this.presenter != null)
            {
                presenter.Update(type, parameter);
                foreach (CellPresenter cp in presenter.ChildrenElements)
                    cp.Cell.Update(type, parameter);
            }
        }
        #endregion

        #region Properties

        public int MaxLane
        {
            get
            {
                // Reads the stored flag rather than Expanded, so a collapsed row reports lane 0
                // even in General view, and an expanded row needs a presenter. One is added when
                // group row headers are off, so a max lane of 3 becomes 4.
                int value = this._expanded ? presenter.itemProcessor.MaxLane : 0;
                if (!this.Calendar.ResourceViewSettings.GroupRowHeader)
                    value++;

                return value;
            }
        }

        #endregion

        #region Render

        public override FrameworkElement Render()
        {
            // Each call replaces any earlier presenter, so later lookups and updates act only on
            // the latest rendered element.
            this.presenter = new ResourceRowCellPresenter(this.Calendar, this);
            return presenter;
        }

        #endregion

        #region BuildChildren

        /// <summary>
        /// Rebuilds the whole range as consecutive cells, each starting where the previous one
        /// ended. The do-while always makes at least one cell, and the last cell may run past the
        /// end date. With daily units, a start at Monday midnight and an end at Wednesday noon give
        /// Monday, Tuesday and Wednesday cells, the last ending at Thursday midnight.
        /// </summary>
        public override void BuildChildren()
        {
            children.Clear();
            ResourceViewSettings s = this.Calendar.ResourceViewSettings;
            DateTime start = this.startDate;

            do
            {
                DateTime end = GetNextDate(start, s.BottomTimelineSettings.Unit, s.BottomTimelineSettings.UnitCount);

                UnitCell cell = new UnitCell(this.Calendar, this, start, end,
                    this._reference, s.BottomTimelineSettings.Unit);
                cell.ShowHeader = false;
                children.Add(cell);
                start = end;
            } while (start < this.GetLastDate());
        }

        /// <summary>
        /// Builds exactly totalCells cells from the start date without looking at the end date.
        /// Because of the do-while, a count of zero or less still yields one cell.
        /// </summary>
        internal void BuildVisibleChildren(int totalCells)
        {
            children.Clear();
            ResourceViewSettings s = this.Calendar.ResourceViewSettings;
            DateTime start = this.startDate;

            int n = 0;
            do
            {
                DateTime end = GetNextDate(start, s.BottomTimelineSettings.Unit, s.BottomTimelineSettings.UnitCount);

                UnitCell cell = new UnitCell(this.Calendar, this, start, end,
                    this._reference, s.BottomTimelineSettings.Unit);
                cell.ShowHeader = false;
                children.Add(cell);
                n++;
                start = end;
            } while (n < totalCells);
        }

        /// <summary>
        /// Steps a date forward by unitCount of the given unit, and an unlisted unit returns the
        /// date unchanged. Weeks count as seven days each, so two weeks add fourteen days.
        /// </summary>
        public static DateTime GetNextDate(DateTime date, TimeUnit unit, int unitCount)
        {
            switch (unit)
            {
                case TimeUnit.Second:
                    return date + TimeSpans.FromSeconds(unitCount);

                case TimeUnit.Minute:
                    return date + TimeSpans.FromMinutes(unitCount);

                case TimeUnit.Hour:
                    return date + TimeSpans.FromHours(unitCount);

                case TimeUnit.Day:
                    return date + TimeSpans.FromDays(unitCount);

                case TimeUnit.Week:
                    return date + TimeSpans.FromDays(unitCount * 7);

                case TimeUnit.Month:
                    {
                        // A zero or negative count returns the date as it is.
                        DateTime result = date;
                        // Calendar months are added to the start date, with the day clamped to the
                        // target month. For example, 31 Jan plus one month is 28 or 29 Feb, and
                        // plus two months is 31 Mar.
                        if (unitCount > 0)
                            result = date.AddMonths(unitCount);
                        return result;
                    }

                case TimeUnit.Year:
                    {
                        // Shifts the year while keeping month, day and time of day, clamping the
                        // day to the target month, so 29 Feb plus one year becomes 28 Feb in a
                        // non-leap year.
                        int year = date.Year + unitCount;
                        int month = date.Month;
                        int day = date.Day;
                        int daysInMonth = DateTime.DaysInMonth(year, month);
                        if (day > daysInMonth)
                            day = daysInMonth;

                        return new DateTime(year, month, day,
                            date.Hour, date.Minute, date.Second, date.Millisecond);
                    }

                default:
                    return date;
            }
        }

        #endregion

        #region GetAllItemElements

        /// <summary>
        /// Collects each presenter in the visible item collection whose Item equals the given item
        /// by ==. Hidden items are not searched, and without a presenter the list is empty.
        /// </summary>
        public override List<FrameworkElement> GetAllItemElements(Item item)
        {
            List<FrameworkElement> elements =
                new List<FrameworkElement>();

            if (presenter != null)
            {
                foreach (ItemPresenter p in presenter.ItemCollection)
                {
                    if (p.Item == item)
                        elements.Add(p);
                }
            }

            return elements;
        }


        /// <summary>
        /// Returns visible item presenters first, then hidden ones, or an empty list before Render.
        /// </summary>
        public override List<FrameworkElement> GetAllItemElementsInRoot()
        {
            List<FrameworkElement> elements =
                new List<FrameworkElement>();

            if (presenter != null)
            {
                foreach (ItemPresenter p in presenter.ItemCollection)
                    elements.Add(p);

                foreach (ItemPresenter p in presenter.HiddenItemCollection)
                    elements.Add(p);
            }

            return elements;
        }

        public override List<FrameworkElement> GetAllGridElements()
        {
            // Needs a presenter. This is the same grid that DeleteItems removes item visuals and
            // projections from.
            return new List<FrameworkElement>() { presenter.ChildrenGrid };
        }

        #endregion

        #region DeleteItems

        public override void DeleteItems(ICollection items)
        {
            foreach (Item item in items)
            {
                // Walks backwards so that a removal does not shift the indices still to be
                // visited. For each match, the projection and then the visual leave the grid
                // before the entry leaves ItemCollection, and the calendar's Tool is cleared.
                for (int i = presenter.ItemCollection.Count - 1; i >= 0; i--)
                {
                    ItemPresenter ip = presenter.ItemCollection[i] as ItemPresenter;
                    if (Match(ip.Item, item))
                    {
                        // delete projection and visual
                        presenter.ChildrenGrid.Children.Remove(ip.Projection);
                        presenter.ChildrenGrid.Children.Remove(presenter.ItemCollection[i]);
                        presenter.ItemCollection.Remove(presenter.ItemCollection[i]);
                        this.Calendar.Tool = null;
                    }
                }
            }
        }

        #endregion

        #region RowCount

        public override int RowCount
        {
            get
            {
                ResourceViewSettings s = this.Calendar.ResourceViewSettings;
                // Uses Expanded, so a General-view row never collapses to one row here. Otherwise
                // the lane count is used, plus one header row when group row headers are off, so
                // the starting lane count of 1 gives 2 rows.
                if (s.RealExpandableRows && !Expanded)
                    return 1;
                else if (s.RealGroupRowHeader)
                    return _laneCount;
                else
                    return _laneCount + 1;
            }
        }

        #endregion

        #region GetFirstDate, GetLastDate, Resource

        public override DateTime GetFirstDate()
        {
            return startDate;
        }

        public override DateTime GetLastDate()
        {
            return endDate;
        }

        public override DateTime GetFirstVisibleDate()
        {
            // Visible dates come from the parent, so the row's visible window follows its parent
            // while GetFirstDate and GetLastDate keep the row's own range.
            return Parent.GetFirstVisibleDate();
        }

        public override DateTime GetLastVisibleDate()
        {
            return Parent.GetLastVisibleDate();
        }

        #endregion

        #region Expanded

        public bool Expanded
        {
            get
            {
                // General view always reports the row as expanded whatever the stored flag says;
                // RealExpanded returns the stored flag.
                if (this.Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General)
                    return true;
                else
                    return this._expanded;
            }
            set
            {
                // Only a real change is stored, pushed to both expanders of an existing presenter
                // and announced through PropertyChanged, so setting the same value twice raises no
                // event.
                if (this._expanded != value)
                {
                    this._expanded = value;
                    if (presenter != null)
                    {
                        presenter.HorizontalExpander.IsExpanded = this._expanded;
                        presenter.VerticalExpander.IsExpanded = this._expanded;
                    }
                    if (this.PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Expanded"));
                }
            }
        }

        internal bool RealExpanded
        {
            get
            {
                return this._expanded;
            }
        }

        internal int VisibleCells
        {
            get
            {
                if (this.presenter != null)
                    return this.presenter.VisibleCells;
                else
                    return 0;
            }
        }

        #endregion

        #region children

        public override List<ICell> Children
        {
            get
            {
                return children;
            }
        }

        #endregion

        #region Reference

        public Resource Reference
        {
            get
            {
                return this._reference;
            }
        }

        #endregion

        #region GetResource

        public override Resource GetResource()
        {
            return this._reference;
        }

        #endregion

        #region FirstVisible

        public bool FirstVisible
        {
            get
            {
                return this._firstVisible;
            }
            set
            {
                this._firstVisible = value;
            }
        }

        #endregion

        #region Accept

        public override void Accept(ICellVisitor visitor)
        {
            visitor.VisitResourceRowCell(this);
        }

        #endregion

        #region Followings

        /// <summary>
        /// This and ItemCollection read straight from the presenter and need Render or the
        /// Presenter setter to have run.
        /// </summary>
        internal List<FrameworkElement> CellGridChildren
        {
            get
            {
                return presenter.ChildrenElements;
            }
        }

        internal List<FrameworkElement> ItemCollection
        {
            get
            {
                return presenter.ItemCollection;
            }
        }

        internal ResourceRowCellPresenter Presenter
        {
            get
            {
                return presenter;
            }
            set
            {
                presenter = value;
            }
        }
        #endregion

        #region IRowCell Members

        DateTime startDate,
            endDate;

        ResourceRowCellPresenter presenter;
        #endregion

        #region Fields
        private Resource _reference;
        private bool _expanded;
        private int _index;
        private int _laneCount = 1;
        private bool _firstVisible;
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private List<ICell> children;
    }
}
