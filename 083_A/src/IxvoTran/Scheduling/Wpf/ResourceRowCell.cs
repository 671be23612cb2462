/*
 * Represents one resource's row across the range from start to end as a sequence of TimetableCell
 * children. DoBuild steps from start by the bottom timeline unit and count through
 * GetNextPeriodStart until it reaches end, while DoBuild(int) builds a fixed number of cells
 * instead. Build creates the ResourceRowCellPresenter, which the item, layout and cell-grid
 * members read, so those that use it without a null check need Build to have run first. Expanded
 * state is pushed into both expanders of the presenter and announced through PropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Scheduling;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
    internal class ResourceRowCell : AbstractCell, INotifyPropertyChanged
    {
        private PropertyChangedEventHandler propertyChanged;
        
        /// <summary>
        /// Filled only by the DoBuild overloads; the constructor starts it empty.
        /// </summary>
        private List<Cell> children = null;
        private Resource reference = null;
        private bool expanded = true;
        private int depth = -1;
        private bool firstVisible = false;
        private DateTime start;
        private DateTime end;
		private ResourceRowCellPresenter presenter;
        /// <summary>
        /// Base number of rows; RowCount adds one for the header row unless the group row header is
        /// in use.
        /// </summary>
        private int rows = 1;
        
        public ResourceRowCell(Calendar owner, Cell parent,
			DateTime start, DateTime end,
            Resource reference, int depth)
            : base(owner, parent)
        {
            this.start = start;
            this.end = end;
            this.reference = reference;
            this.depth = depth;
            this.expanded = true;
            this.children = new List<Cell>();
        }

        /// <summary>
        /// Does nothing before Build; afterwards the presenter and then the cell of each child
        /// presenter receive the same property and value.
        /// </summary>
        public override void UpdateSymbol(ModelProperty prop, object value)
        {
            if (presenter != null)
            {
				presenter.UpdateSymbols( prop, value );
				foreach (CellPresenter c in presenter.ChildrenElements)
				{
					c.Cell.UpdateSymbol(prop, value);
				}
            }
        }

        /// <summary>
        /// Uses the layout's highest lane only while expanded, and adds one lane when the group row
        /// header is off. For example, expanded with layout MaxLane 3 and the header off gives 4;
        /// collapsed with the header on gives 0.
        /// </summary>
        public int MaxLane
        {
            get
            {
                int lanes = expanded ? presenter.Layout.MaxLane : 0;

                if (!Calendar.ResourceViewSettings.GroupRowHeader)
                    lanes++;

                return lanes;
            }
        }

        public override FrameworkElement Build()
        {
            presenter = new ResourceRowCellPresenter(Calendar, this);

            return presenter;
        }

        /// <summary>
        /// The do-while always creates at least one cell, even when start is not before end. The
        /// last cell can overrun end: Monday to Thursday in 2-day steps gives Monday–Wednesday and
        /// then Wednesday–Friday.
        /// </summary>
        public override void DoBuild()
        {
            this.children.Clear();

            ResourceViewSettings vi = Calendar.ResourceViewSettings;
            DateTime current = start;

            do
            {
                DateTime nextStart =
                    GetNextPeriodStart(current, vi.BottomTimelineSettings.Unit, vi.BottomTimelineSettings.UnitCount);

                TimetableCell hc = new TimetableCell(
				    Calendar, this, current, nextStart, reference, vi.BottomTimelineSettings.Unit );

                hc.ShowHeader = false;

                this.children.Add(hc);
                current = nextStart;
            }
            while (current < end);
        }

        /// <summary>
        /// Ignores end and creates exactly columns cells, or one cell when columns is zero or
        /// negative, because the count is checked only after the first cell.
        /// </summary>
        internal void DoBuild(int columns)
        {
            if (this.children == null)
                this.children = new List<Cell>();
            else
                this.children.Clear();

            ResourceViewSettings vi = Calendar.ResourceViewSettings;
            DateTime current = start;
            int index = 0;

            do
            {
                DateTime nextStart =
                    GetNextPeriodStart(current, vi.BottomTimelineSettings.Unit, vi.BottomTimelineSettings.UnitCount);

                TimetableCell hc = new TimetableCell(
					Calendar, this, current, nextStart, reference, vi.BottomTimelineSettings.Unit );

                hc.ShowHeader = false;

                this.children.Add(hc);
                current = nextStart;

                index++;
            }
            while (index < columns);
        }

        /// <summary>
        /// Month steps add calendar months, so 31 January plus one month lands on 28 February in a
        /// non-leap year. Year steps clamp the day, so 29 February plus one year gives 28 February.
        /// </summary>
        public static DateTime GetNextPeriodStart(DateTime current, TimeUnit baseUnit, int unitCount)
        {
            DateTime tmp;
            int year;
            int month;
            int day;
            int daysInMonth;

            // Fixed-length units add ticks directly, Week adds seven days, and any other unit
            // returns current unchanged.
            switch (baseUnit)
            {
                case TimeUnit.Second: return current + new TimeSpan(unitCount * TimeSpan.TicksPerSecond);
                case TimeUnit.Minute: return current + new TimeSpan(unitCount * TimeSpan.TicksPerMinute);
                case TimeUnit.Hour: return current + new TimeSpan(unitCount * TimeSpan.TicksPerHour);
                case TimeUnit.Day: return current + new TimeSpan(unitCount * TimeSpan.TicksPerDay);
                case TimeUnit.Week: return current + new TimeSpan(unitCount * TimeSpan.TicksPerDay * 7);
                case TimeUnit.Month: 
                    tmp = current;

                    // A zero or negative count leaves a month step where it is, whereas the
                    // tick-based units move backwards for a negative count.
                    if (unitCount > 0)
                        tmp = current.AddMonths(unitCount);

                    return tmp;

                case TimeUnit.Year:
                    year = current.Year + unitCount;
                    month = current.Month;
                    day = current.Day;
                    // DateTime.DaysInMonth throws ArgumentOutOfRangeException if the stepped year
                    // leaves the range 1 to 9999.
                    daysInMonth = DateTime.DaysInMonth(year, month);

                    if (day > daysInMonth)
                        day = daysInMonth;

                    // The time of day is carried over only down to milliseconds, so any
                    // sub-millisecond ticks in current are dropped.
                    return new DateTime(year, month, day,
                        current.Hour, current.Minute, current.Second, current.Millisecond);
            }
            
            return current;
        }
        
        /// <summary>
        /// Searches only the visible ItemCollection, not HiddenItemCollection, and returns an empty
        /// list before Build.
        /// </summary>
        public override List<FrameworkElement> GetPresentersFromItem(Item item)
        {
            List<FrameworkElement> result = new List<FrameworkElement>();

            if (presenter != null)
            {
                foreach (ItemPresenter ip in presenter.ItemCollection)
                {
                    if (ip.Item == item)
                        result.Add(ip);
                }
            }

            return result;
        }

        /// <summary>
        /// Visible presenters come first, then hidden ones; before Build the result is empty.
        /// </summary>
        public override List<FrameworkElement> GetAllPresenters()
        {
            List<FrameworkElement> items = new List<FrameworkElement>();

            if (presenter != null)
            {
                foreach (ItemPresenter ip in presenter.ItemCollection)
                    items.Add(ip);
                foreach (ItemPresenter ip in presenter.HiddenItemCollection)
                    items.Add(ip);
            }

            return items;
        }

        public override List<FrameworkElement> GetAllCellPresenters()
        {
            return new List<FrameworkElement>()
            {
				presenter.ChildrenGrid
            };
        }

        /// <summary>
        /// Walks each collection backwards so that removing the entry at i does not shift the
        /// entries still to be visited. Every match also removes its projection from the grid and
        /// clears Calendar.Tool.
        /// </summary>
        public override void RemoveItemPresenters(ICollection items)
        {
            foreach (Item item in items)
            {
				for (int i = presenter.ItemCollection.Count - 1; i >= 0; --i)
				{
                    ItemPresenter p = presenter.ItemCollection[i] as ItemPresenter;
                    
					if (IsPresenterFor(p.Item, item))
                    {
						// remove from presenter
                        presenter.ChildrenGrid.Children.Remove(p.Projection);
                        presenter.ChildrenGrid.Children.Remove(presenter.ItemCollection[i]);
                        presenter.ItemCollection.Remove(presenter.ItemCollection[i]);

						// no selection
                        Calendar.Tool = null;
                    }
				}
            }
        }

        /// <summary>
        /// A collapsible row that is collapsed takes 1 row; otherwise, with rows at 1, it takes 1
        /// row with the group row header and 2 without it.
        /// </summary>
        public override int RowCount
        {
            get 
            {
                ResourceViewSettings s = Calendar.ResourceViewSettings;

                if (s.RealExpandableRows && !Expanded)
                    return 1;

                if (s.RealGroupRowHeader)
                    return rows;

                return rows + 1; 
            }
        }

        public override DateTime StartTime
        {
            get { return start; }
        }

        public override DateTime EndTime
        {
            get { return end; }
        }

        /// <summary>
        /// Both parent bounds are read from Parent, so this row needs a non-null parent.
        /// </summary>
        public override DateTime ParentStartTime
        {
            get { return Parent.ParentStartTime; }
        }

        public override DateTime ParentEndTime
        {
            get { return Parent.ParentEndTime; }
        }

        /// <summary>
        /// In SimpleRow style the getter always reports true, while the setter still stores the
        /// value; RealExpanded returns that stored value.
        /// </summary>
        public bool Expanded
        {
            get 
            { 
                if (Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.SimpleRow)
                    return true;

                return expanded; 
            }
            set
            {
                // Expanders are synced and PropertyChanged is raised only when the value actually
                // changes.
                if (expanded != value)
                {
                    expanded = value;

                    if (presenter != null)
                    {
                        presenter.HorizontalExpander.IsExpanded = expanded;
                        presenter.VerticalExpander.IsExpanded = expanded;
                    }

                    if (propertyChanged != null)
                        propertyChanged(this, new PropertyChangedEventArgs("Expanded"));
                }
            }
        }

        internal bool RealExpanded
        {
            get { return expanded; }
        }

        internal int VisibleCells
        {
            get 
            {
                if (presenter != null)
                    return presenter.VisibleCells;
 
                return 0; 
            }
        }

        public override List<Cell> Children
        {
            get
            {
                return children;
            }
        }

        public Resource Reference
        {
            get { return reference; }
        }

        public override Resource Resource
        {
            get
            {
                return reference;
            }
        }

        public bool FirstVisible
        {
            get { return firstVisible; }
            set { firstVisible = value; }
        }

        public override void Accept(CellVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Like ItemCollection below, this dereferences presenter and so needs Build to have run
        /// first.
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

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Handlers are combined into the propertyChanged field, which the Expanded setter invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value); }
            remove { propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value); }
        }

        #endregion
    }
}
