/*
 * Builds and queries the timetable view as a list of AllDayHost columns. Each column covers one
 * date, or one date and resource pair taken from the collection Calendar.GV() returns.
 * ContentElement creates the ScheduleCellPresenter, and it must run before FillList,
 * GetSelectedElements, GetScrollViewer or CanPlaceItem, which use that presenter without a null
 * check. Arrange rebuilds the column list that Children exposes. Change notices, item removal and
 * element lookups then go to each column in list order, while date queries pick a column from the
 * shared ScrollPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
  /// <summary>
  /// Lays out the timetable view as one AllDayHost per date, or per date and resource
  /// when a resource collection is present, and answers row, column and visible-range queries over
  /// those columns.
  /// </summary>
  internal class TimetableLayout : CalendarViewBase
  {
    /// <summary>
    /// Range passed to every column's ScrollToCell during Arrange; both ends start at -1.
    /// </summary>
    private int rangeStart = -1;
    private int rangeEnd = -1;
    /// <summary>
    /// Columns in placement order. Arrange swaps in a new list instead of clearing this one, so a
    /// list taken earlier from Children keeps the old columns.
    /// </summary>
    private List<ICalendarLayout> columns;
    /// <summary>
    /// Null until ContentElement runs.
    /// </summary>
    private ScheduleCellPresenter presenter;

    public TimetableLayout(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent)
      : base(calendar, parent)
    {
      this.columns = new List<ICalendarLayout>();
    }

    /// <summary>
    /// Calls UJ on this layout's presenter if there is one, then NJ on each column presenter that
    /// exists. The foreach casts every child to AllDayHost, which holds because Arrange adds only
    /// AllDayHost columns.
    /// </summary>
    internal void OnLayoutChanged(object sender, LayoutChangeEventArgs e)
    {
      if (this.presenter != null)
        this.presenter.UJ();
      foreach (AllDayHost current in this.Children)
      {
        if (current.Presenter != null)
          current.Presenter.NJ();
      }
    }

    /// <summary>
    /// True only when grouping is by contacts, locations, resources or tasks and GV returns a
    /// non-empty collection. Any other group type gives false even when resources exist.
    /// </summary>
    internal bool HasResourceGroups()
    {
      bool hasGroups = false;
      if (this.Calendar.GroupType == GroupType.GroupByContacts || this.Calendar.GroupType == GroupType.GroupByLocations || this.Calendar.GroupType == GroupType.GroupByResources || this.Calendar.GroupType == GroupType.GroupByTasks)
      {
        if (this.Calendar.GV() != null)
        {
          if (this.Calendar.GV().Count > 0)
            hasGroups = true;
        }
      }
      return hasGroups;
    }

    /// <summary>
    /// Does nothing before ContentElement. Otherwise it passes the change to TJ on the presenter,
    /// then to the Cell of every child element, each cast to ScheduleColumnPresenter.
    /// </summary>
    public override void NotifyChanged(LayoutChangeKind change, object value)
    {
      if (this.presenter == null)
        return;
      this.presenter.TJ(change, value);
      foreach (FrameworkElement childrenElement in this.presenter.ChildrenElements)
        ((ScheduleColumnPresenter) childrenElement).Cell.NotifyChanged(change, value);
    }

    public override Orientation Orientation => this.Calendar.TimetableSettings.Orientation;

    public override Orientation ItemOrientation => this.Calendar.TimetableSettings.Orientation;

    /// <summary>
    /// When vertical, rows are time cells and columns are date columns; horizontal swaps them, as
    /// ColumnCount does.
    /// </summary>
    public override int RowCount => this.Calendar.TimetableSettings.IsVertical ? this.TimeCellCount : this.DateColumnCount;

    /// <summary>
    /// StartTime and RealEndTime are minutes, so the span is turned into seconds and divided by the
    /// cell length, rounding up so a partial last cell counts. Example: 480 to 1020 is 32400 s,
    /// giving 18 cells of 30 minutes, while 25-minute cells give 21.6, rounded up to 22.
    /// </summary>
    private int TimeCellCount
    {
      get
      {
        TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
        return (int) Math.Ceiling((double) ((timetableSettings.RealEndTime - timetableSettings.StartTime) * 60) / timetableSettings.CellTime.TotalSeconds);
      }
    }

    /// <summary>
    /// Falls back to 1 when GV returns null, so DateColumnCount equals the date count; an empty
    /// collection gives 0.
    /// </summary>
    private int ResourceCount
    {
      get
      {
        int resourceCount = 1;
        ICollection resources = this.Calendar.GV();
        if (resources != null)
          resourceCount = resources.Count;
        return resourceCount;
      }
    }

    public override int ColumnCount => this.Calendar.TimetableSettings.IsVertical ? this.DateColumnCount : this.TimeCellCount;

    /// <summary>
    /// Example: 5 dates and 3 resources give 15 columns.
    /// </summary>
    private int DateColumnCount => this.Calendar.TimetableSettings.Dates.Count * this.ResourceCount;

    /// <summary>
    /// Horizontal layouts report one row per date. Vertical ones divide the presenter height left
    /// after the all-day, sub-header and header grids by CellSize and truncate. Before
    /// ContentElement the result is 1.
    /// </summary>
    public override int VisibleRowCount
    {
      get
      {
        if (this.Calendar.TimetableSettings.Orientation != Orientation.Vertical)
          return this.Calendar.TimetableSettings.Dates.Count;
        return this.presenter == null ? 1 : (int) ((this.presenter.ActualHeight - this.presenter.AllDayGrid.ActualHeight - this.presenter.SubHeaderGrid.ActualHeight - this.presenter.HeaderGrid.ActualHeight) / this.Calendar.TimetableSettings.CellSize);
      }
    }

    /// <summary>
    /// Mirrors VisibleRowCount. Example, horizontal: a width of 900, minus 100 all-day, 0
    /// sub-header and 80 header, leaves 720, and with CellSize 40 that is 18 columns.
    /// </summary>
    public override int VisibleColumnCount
    {
      get
      {
        if (this.Calendar.TimetableSettings.Orientation == Orientation.Vertical)
          return this.Calendar.TimetableSettings.Dates.Count;
        return this.presenter == null ? 1 : (int) ((this.presenter.ActualWidth - this.presenter.AllDayGrid.ActualWidth - this.presenter.SubHeaderGrid.ActualWidth - this.presenter.HeaderGrid.ActualWidth) / this.Calendar.TimetableSettings.CellSize);
      }
    }

    /// <summary>
    /// For each item, removes from the all-day grid every presenter whose item is the same or its
    /// recurrence master, together with its Projection, then asks each column to do the same. The
    /// loop runs backwards so a removal does not shift entries still to be checked.
    /// </summary>
    public override void FillList(ICollection items)
    {
      foreach (Item objB in items)
      {
        for (int index = this.presenter.ItemCollection.Count - 1; index >= 0; --index)
        {
          if (this.presenter.ItemCollection[index] is ItemPresenter itemCollection && CalendarViewBase.IsSameOrRecurrenceMaster(itemCollection.Item, objB))
          {
            this.presenter.AllDayGrid.Children.Remove((UIElement) itemCollection.Projection);
            this.presenter.AllDayGrid.Children.Remove((UIElement) this.presenter.ItemCollection[index]);
            this.presenter.ItemCollection.Remove(this.presenter.ItemCollection[index]);
          }
        }
      }
      foreach (ICalendarLayout child in this.Children)
        child.FillList(items);
    }

    public override List<FrameworkElement> GetSelectedElements() => new List<FrameworkElement>()
    {
      (FrameworkElement) this.presenter.ChildrenGrid
    };

    /// <summary>
    /// Horizontal orientation uses the horizontal viewer; vertical uses the vertical one.
    /// </summary>
    internal FrameworkElement GetScrollViewer() => this.Calendar.TimetableSettings.Orientation != Orientation.Vertical ? (FrameworkElement) this.presenter.ScrollViewerHorizontal : (FrameworkElement) this.presenter.ScrollViewerVertical;

    public override List<FrameworkElement> GetItemElements(Item item)
    {
      List<FrameworkElement> frameworkElementList = new List<FrameworkElement>();
      for (int index = 0; index < this.columns.Count; ++index)
      {
        foreach (FrameworkElement frameworkElement in this.columns[index].GetItemElements(item))
          frameworkElementList.Add(frameworkElement);
      }
      return frameworkElementList;
    }

    public override List<FrameworkElement> GetHeaderElements()
    {
      List<FrameworkElement> frameworkElementList = new List<FrameworkElement>();
      for (int index = 0; index < this.columns.Count; ++index)
      {
        foreach (FrameworkElement frameworkElement in this.columns[index].GetHeaderElements())
          frameworkElementList.Add(frameworkElement);
      }
      return frameworkElementList;
    }

    /// <summary>
    /// Both bounds are an empty Size until ContentElement creates the presenter.
    /// </summary>
    public override Size ContentBounds => this.presenter == null ? new Size() : new Size(this.presenter.ChildrenGrid.ActualWidth, this.presenter.ChildrenGrid.ActualHeight);

    public override Size MainHeaderBounds => this.presenter == null ? new Size() : new Size(this.presenter.HeaderGrid.ActualWidth, this.presenter.HeaderGrid.ActualHeight);

    /// <summary>
    /// Each call makes a new presenter that replaces the previous one for all later queries.
    /// </summary>
    public override FrameworkElement ContentElement()
    {
      this.presenter = new ScheduleCellPresenter(this.Calendar, this);
      return (FrameworkElement) this.presenter;
    }

    /// <summary>
    /// Builds columns in one of four shapes. Take dates Mon and Tue with resources R1 and R2. The
    /// normal order is Mon/R1, Mon/R2, Tue/R1, Tue/R2. With ReverseGrouping and a non-default
    /// GroupType it becomes R1/Mon, R1/Tue, R2/Mon, R2/Tue. Both resource branches pass the date
    /// position as index, so columns share indices.
    /// </summary>
    public override void Arrange()
    {
      TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
      this.columns = new List<ICalendarLayout>();
      ICollection resources = this.Calendar.GV();
      if (timetableSettings.Dates.Count == 0)
      {
        // With no dates, columns fall on today's date, and the index is the list count, so
        // per-resource columns are numbered 0, 1, 2.
        if (resources == null)
        {
          AllDayHost column = new AllDayHost(this.Calendar, this, DateTime.Now.Date, null, this.columns.Count);
          this.columns.Add(column);
          column.ScrollToCell(this.rangeStart, this.rangeEnd);
        }
        else
        {
          foreach (Resource resource in resources)
          {
            AllDayHost column = new AllDayHost(this.Calendar, this, DateTime.Now.Date, resource, this.columns.Count);
            this.columns.Add(column);
            column.ScrollToCell(this.rangeStart, this.rangeEnd);
          }
        }
      }
      else if (resources == null)
      {
        for (int index = 0; index < timetableSettings.Dates.Count; ++index)
        {
          AllDayHost column = new AllDayHost(this.Calendar, this, timetableSettings.Dates[index], null, index);
          this.columns.Add(column);
          column.ScrollToCell(this.rangeStart, this.rangeEnd);
        }
      }
      else if (timetableSettings.ReverseGrouping && this.Calendar.GroupType != default(GroupType))
      {
        foreach (Resource resource in resources)
        {
          for (int index = 0; index < timetableSettings.Dates.Count; ++index)
          {
            AllDayHost column = new AllDayHost(this.Calendar, this, timetableSettings.Dates[index], resource, index);
            this.columns.Add(column);
            column.ScrollToCell(this.rangeStart, this.rangeEnd);
          }
        }
      }
      else
      {
        for (int index = 0; index < timetableSettings.Dates.Count; ++index)
        {
          foreach (Resource resource in resources)
          {
            AllDayHost column = new AllDayHost(this.Calendar, this, timetableSettings.Dates[index], resource, index);
            this.columns.Add(column);
            column.ScrollToCell(this.rangeStart, this.rangeEnd);
          }
        }
      }
    }

    /// <summary>
    /// With no columns the range is as wide as possible: MinValue here, MaxValue from
    /// LastVisibleDate.
    /// </summary>
    public override DateTime FirstVisibleDate() => this.columns == null || this.columns.Count == 0 ? DateTime.MinValue : this.columns[0].FirstVisibleDate();

    public override DateTime LastVisibleDate() => this.columns == null || this.columns.Count == 0 ? DateTime.MaxValue : this.columns[this.columns.Count - 1].LastVisibleDate();

    /// <summary>
    /// Truncates the scroll offset across columns (X when vertical, Y when horizontal) to pick a
    /// column and returns that column's date. With no columns it returns MinValue.
    /// </summary>
    public override DateTime TodayDate()
    {
      if (this.columns == null || this.columns.Count == 0)
        return DateTime.MinValue;
      int columnIndex;
      if (this.Calendar.TimetableSettings.IsVertical)
        columnIndex = (int) this.ScrollPosition.X;
      else
        columnIndex = (int) this.ScrollPosition.Y;
      return this.columns[columnIndex].TodayDate();
    }

    /// <summary>
    /// Asks the last visible column, at the scroll offset plus the visible count minus 1, for its
    /// date. Example: vertical, X 2, three dates gives column 4. Returns MaxValue when nothing is
    /// visible.
    /// </summary>
    public override DateTime SelectedDate()
    {
      if (this.columns == null || this.columns.Count == 0 || this.VisibleColumnCount == 0 || (!this.Calendar.TimetableSettings.IsVertical && this.VisibleRowCount == 0))
        return DateTime.MaxValue;
      if (this.Calendar.TimetableSettings.IsVertical)
        return this.columns[(int) this.ScrollPosition.X + this.VisibleColumnCount - 1].SelectedDate();
      return this.columns[(int) this.ScrollPosition.Y + this.VisibleRowCount - 1].SelectedDate();
    }

    /// <summary>
    /// Returns true in every case, and its effect is passing the first match to OJ. With no item,
    /// the match is a cell whose CellInfo spans the time and whose resource equals the requested
    /// one, or either side is null. The scan stops at the first column whose cell list is null.
    /// </summary>
    public override bool CanPlaceItem(DateTime time, Resource resource, Item item)
    {
      if (item == null)
      {
        foreach (ICalendarLayout child in this.Children)
        {
          List<FrameworkElement> cellGridChildren = (child as AllDayHost).CellGridChildren;
          if (cellGridChildren == null)
            break;
          bool found = false;
          foreach (FrameworkElement element in cellGridChildren)
          {
            if (element.Tag is CellInfo cell && time >= cell.FirstVisibleDate() && time <= cell.LastVisibleDate() && (cell.GetResource() == resource || resource == null || cell.GetResource() == null))
            {
              this.presenter.OJ(element);
              found = true;
              break;
            }
          }
          if (found)
            break;
        }
      }
      else
      {
        // With an item, searches each column host's item presenters for one starting exactly at
        // the time.
        bool found = false;
        foreach (FrameworkElement current in this.presenter.ChildrenElements)
        {
          if (current.Tag == null)
            continue;
          foreach (FrameworkElement element in (current.Tag as AllDayHost).ItemCollection)
          {
            ItemPresenter itemPresenter = (ItemPresenter) element;
            if (time != itemPresenter.Item.StartTime)
              continue;
            bool matches = false;
            if (resource == null)
            {
              matches = true;
            }
            else
            {
              // Collects the item's contacts, location and task, plus other resources whose exact
              // type is not Contact, Task or Location, so subclasses of those are still added. An
              // item with an empty list matches any resource; otherwise one entry must compare ==
              // to it.
              List<Resource> resourceList = new List<Resource>();
              foreach (Contact contact in itemPresenter.Item.Contacts)
                resourceList.Add(contact);
              if (itemPresenter.Item.Location != null)
                resourceList.Add(itemPresenter.Item.Location);
              if (itemPresenter.Item.Task != null)
                resourceList.Add(itemPresenter.Item.Task);
              foreach (Resource itemResource in itemPresenter.Item.Resources)
              {
                if (itemResource.GetType() != typeof (Contact) && itemResource.GetType() != typeof (IxvoTran.Scheduling.Task) && itemResource.GetType() != typeof (Location))
                  resourceList.Add(itemResource);
              }
              if (resourceList.Count <= 0)
              {
                matches = true;
              }
              else
              {
                foreach (Resource candidate in resourceList)
                {
                  if (candidate == resource)
                    matches = true;
                }
              }
            }
            if (matches)
            {
              this.presenter.OJ(itemPresenter);
              found = true;
              break;
            }
          }
          if (found)
            break;
        }
      }
      return true;
    }

    public override List<ICalendarLayout> Children => this.columns;

    public override void Accept(ILayoutVisitor visitor) => visitor.VisitTimetableLayout(this);
  }
}
