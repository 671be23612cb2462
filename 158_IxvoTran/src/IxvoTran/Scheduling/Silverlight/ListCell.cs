/*
 * List-view cell that owns one ListColumnCell per resource and a ListCellPresenter as its visual.
 * BuildChildren creates the columns from Calendar.Date and the list-view settings, and Render
 * creates the presenter. Date queries are answered from the columns. Update, item lookup and grid
 * queries go through the presenter's ChildrenElements. Orientation, time unit and row/column
 * counts are read live from Calendar.ListViewSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using IxvoTran.Scheduling;

using Block = System.Collections.Generic.List<System.Windows.FrameworkElement>;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// The cell that are drawn as List View
    /// </summary>
	internal class ListCell : Cell
	{
        /// <summary>
        /// The constructor stores only the date part, but BuildChildren overwrites this with
        /// Calendar.Date.
        /// </summary>
        internal DateTime _date;
        /// <summary>
        /// Both start at -1 and are assigned only in the constructor within this class.
        /// BuildChildren passes them unchanged to every column.
        /// </summary>
        int _visibleRows, _visibleColumns;

        /// <summary>
        /// Null until BuildChildren runs. Children returns this list directly, so it is null before
        /// then.
        /// </summary>
        List<ICell> _columns;

        public ListCell(Calendar calendar, ICell parent, DateTime date)
            : base(calendar, parent)
		{
			_date = date.Date;
            _visibleRows = -1;
            _visibleColumns = -1;
		}
        /// <summary>
        /// Set by Render. Most members skip work while it is null, but GetAllGridElements and
        /// EnsureVisible dereference it, so Render must run first.
        /// </summary>
        internal ListCellPresenter presenter;
        internal void ListViewSettings_Changed(object sender, SettingsChangedEventArgs e)
        {
            if( presenter != null )
                presenter.OnListViewSettingsChanged();
        }
        /// <summary>
        /// The presenter is updated before the columns. The foreach casts every child element to
        /// ListColumnCellPresenter, so ChildrenElements must hold only those here.
        /// </summary>
        public override void Update(UpdateType type, object parameter)
        {
            if (presenter != null)
            {
                presenter.Update(type, parameter);
                foreach (ListColumnCellPresenter cell in presenter.ChildrenElements)
                    cell.Cell.Update(type, parameter);
            }
        }

        /// <summary>
        /// Scans every column's visible item collection and keeps presenters whose Item equals the
        /// argument under ==. An item shown in several resource columns therefore returns several
        /// elements. Without a presenter the list is empty.
        /// </summary>
        public override List<FrameworkElement> GetAllItemElements(Item item)
        {
            var list = new List<FrameworkElement>();
            if (presenter != null)
                for (int i = 0; i < presenter.ChildrenElements.Count; i++)
                {
                    if (presenter.ChildrenElements[i] is ListColumnCellPresenter)
                    {
                        var col = (presenter.ChildrenElements[i] as ListColumnCellPresenter);
                        foreach (FrameworkElement el in col.ItemCollection)
                        {
                            if ((el as ItemPresenter).Item == item)
                                list.Add(el);
                        }
                    }
                }
            return list;
        }

        /// <summary>
        /// Unlike GetAllItemElements, this collects every element without filtering and includes
        /// each column's HiddenItemCollection as well.
        /// </summary>
        public override List<FrameworkElement> GetAllItemElementsInRoot()
        {
            var list = new List<FrameworkElement>();
            if (presenter != null)
                for (int i = 0; i < presenter.ChildrenElements.Count; i++)
                {
                    if (presenter.ChildrenElements[i] is ListColumnCellPresenter)
                    {
                        var col = (presenter.ChildrenElements[i] as ListColumnCellPresenter);
                        foreach (FrameworkElement el in col.ItemCollection)
                        {
                            FrameworkElement item = el;
                            list.Add(item);
                        }
                        foreach (FrameworkElement el in col.HiddenItemCollection)
                        {
                            FrameworkElement item = el;
                            list.Add(item);
                        }
                    }
                }
            return list;
        }

        /// <summary>
        /// Returns the first column presenter's extent along the list direction: ActualHeight when
        /// vertical, ActualWidth when horizontal. With no presenter or no columns it returns 0.
        /// </summary>
        public double GetVirtualItemSpace()
        {
            if (presenter != null && presenter.ChildrenElements.Count > 0)
            {
                if (Calendar.ListViewSettings.Orientation == Orientation.Vertical)
                    return presenter.ChildrenElements[0].ActualHeight;
                else if (Calendar.ListViewSettings.Orientation == Orientation.Horizontal)
                    return presenter.ChildrenElements[0].ActualWidth;
                else
                    return 0;
            }
            return 0;
        }
        
        /// <summary>
        /// Any setting other than Horizontal maps to Vertical.
        /// </summary>
        public override Orientation Orientation
        {
            get {
                if (Calendar.ListViewSettings.Orientation == Orientation.Horizontal)
                    return Orientation.Horizontal;
                else
                    return Orientation.Vertical;
            }
        }

        public override Orientation ItemOrientation
        {
            get
            {
                if (Calendar.ListViewSettings.ItemOrientation == Orientation.Horizontal)
                    return Orientation.Horizontal;
                else
                    return Orientation.Vertical;
            }
        }



        /// <summary>
        /// The same CellUnits value is passed to every column in BuildChildren.
        /// </summary>
        public override TimeUnit TimeUnit
        {
            get { return Calendar.ListViewSettings.CellUnits; }
        }

        /// <summary>
        /// Iterates Children, so it requires BuildChildren to have run. Otherwise the null list
        /// throws.
        /// </summary>
        public override void DeleteItems(ICollection items)
        {
            foreach (ICell child in Children)
            {
                child.DeleteItems(items);
            }
        }

        #region IListRenderProvider Members

        /// <summary>
        /// The presenter's own grid comes first, followed by each column grid in child order.
        /// </summary>
        public override List<FrameworkElement> GetAllGridElements()
        {
            var list = new List<FrameworkElement>();

            list.Add(presenter.ChildrenGrid);

            for (int i = 0; i < presenter.ChildrenElements.Count; i++)
            {
                if (presenter.ChildrenElements[i] is ListColumnCellPresenter)
                {
                    ListColumnCellPresenter cell = (presenter.ChildrenElements[i] as ListColumnCellPresenter);
                    list.Add(cell.ChildrenGrid);
                }
            }

            return list;
        }

        #endregion

        #region IPlannerCell Members

        /// <summary>
        /// Each call creates a fresh presenter and replaces the stored reference.
        /// </summary>
        public override FrameworkElement Render()
		{
            presenter = new ListCellPresenter(this.Calendar, this);
            return presenter;
		}


        /// <summary>
        /// The header's bounds are taken relative to the calendar and reported with the cell's
        /// first date and index 0.
        /// </summary>
        void headerBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Rect newBounds = Interop.GetRelativeBounds(sender as FrameworkElement, Calendar);
            Calendar.RaiseListViewHeaderClick(GetFirstDate(), newBounds, 0);
        }

		/// <summary>
		/// Rebuilds the column list from scratch each call. Without resources there is one column
		/// with a null resource and index 0. Otherwise the columns follow resource order, and each
		/// index is the count before adding. For three resources the indices are 0, 1 and 2.
		/// </summary>
		public override void BuildChildren()
		{
            ListViewSettings settings = this.Calendar.ListViewSettings;
                _columns = new List<ICell>();

                _date = Calendar.Date;
                ListColumnCell col = null;
                ICollection resources = Calendar.GetResources();
                if (resources == null)
                {
                    this._columns.Add(col = new ListColumnCell(Calendar, this, _date, null, 0, Calendar.ListViewSettings.CellUnits));
                    col.OverrideVisibleRange(_visibleRows, _visibleColumns);
                }
                else
                    foreach (Resource r in resources)
                    {
                        this._columns.Add(col = new ListColumnCell(Calendar, this, _date, r, this._columns.Count, Calendar.ListViewSettings.CellUnits));
                        col.OverrideVisibleRange(_visibleRows, _visibleColumns);
                    }
		}

		/// <summary>
		/// With no columns this returns DateTime.MinValue, while GetLastDate returns
		/// DateTime.MaxValue.
		/// </summary>
		public override DateTime GetFirstDate()
		{
            if (_columns == null || _columns.Count == 0)
                return DateTime.MinValue;

            // All columns share the same date and units, so the first column stands for the whole
            // cell.
            return _columns[0].GetFirstDate();
		}

		public override DateTime GetLastDate()
		{
            if (_columns == null || _columns.Count == 0)
                return DateTime.MaxValue;

            return _columns[0].GetLastDate();
		}

		public override List<ICell> Children
		{
			get
			{
				return _columns;
			}
		}

        public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitListCell(this);
		}

        /// <summary>
        /// Vertical lists use NumberOfCells checked against 1 to 10000. Otherwise the calendar's
        /// total list-view column count is used. ColumnCount mirrors this for horizontal lists.
        /// </summary>
        public override int RowCount
        {
            get
            {
                ListViewSettings settings = Calendar.ListViewSettings;
                if (settings.IsVertical)
                    return CalendarSettings.ValidateValue(settings.NumberOfCells, 1, 10000);
                else
                    return Calendar.GetListViewTotalColumns();
            }
        }

        public override int ColumnCount
        {
            get
            {
                ListViewSettings settings = Calendar.ListViewSettings;
                if (settings.IsHorizontal)
                    return CalendarSettings.ValidateValue(settings.NumberOfCells, 1, 10000);
                else
                    return Calendar.GetListViewTotalColumns();
            }
        }

        public override DateTime GetFirstVisibleDate()
        {
            if (_columns == null || _columns.Count == 0)
                return DateTime.MinValue;

            return _columns[0].GetFirstVisibleDate();
        }

        public override DateTime GetLastVisibleDate()
        {
            // Unlike GetLastDate, an empty cell yields DateTime.MinValue here, and the last column
            // rather than the first supplies the date.
            if (_columns == null || _columns.Count == 0)
                return DateTime.MinValue;

            return _columns[_columns.Count - 1].GetLastVisibleDate();
        }

        /// <summary>
        /// With an item, the view scrolls to the item's EndTime rather than to date. The result is
        /// true in every case.
        /// </summary>
        public override bool EnsureVisible(DateTime date, Resource param, Item item)
        {
            TimelineSettings settings = Calendar.ResourceViewSettings.BottomTimelineSettings;
            if (item == null)
                presenter.EnsureVisibleNow(date, param);
            else
                presenter.EnsureVisibleNow(item.EndTime, param);

            return true;
        }

		#endregion

        internal ListCellPresenter Presenter
        {
            get { return presenter; }
            set { presenter = value; }
        }

        /// <summary>
        /// Returns the largest maxListLane among the columns, or 0 when there are none. Each child
        /// is cast to ListColumnCell.
        /// </summary>
        internal int GetMaxLane()
        {
                int max = 0;
                if (Children != null)
                {
                    foreach (ListColumnCell cell in Children)
                        if (cell.ItemProcessor.maxListLane > max)
                            max = cell.ItemProcessor.maxListLane;
                }
                return max;
        }
	}
}
