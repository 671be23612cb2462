/*
 * Represents one timetable column for a single date, with or without a resource, and splits its
 * time span into CellInfo children of CellTime length. Its dates come from the stored date, the
 * minute offsets in TimetableSettings and the scroll offset it shares with the parent layout.
 * ContentElement creates the ScheduleColumnPresenter. Before it runs, lookups return empty or
 * null, while FillList and GetSelectedElements need the presenter to exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

  internal class AllDayHost : CalendarViewBase
  {
    /// <summary>
    /// Stored without its time part, so all offsets start from midnight.
    /// </summary>
    private DateTime date;
    private List<ICalendarLayout> cells;
    private Resource resource;
    private int wholeDaysCount;
    private bool firstVisible;
    /// <summary>
    /// Position given by the parent layout; several columns may share it.
    /// </summary>
    private int index;
    private ScheduleColumnPresenter presenter;

    public AllDayHost(
      IxvoTran.Scheduling.Wpf.Calendar calendar,
      ICalendarLayout parent,
      DateTime date,
      Resource resource,
      int index)
      : base(calendar, parent)
    {
      this.date = date.Date;
      this.resource = resource;
      this.index = index;
      this.firstVisible = false;
      this.cells = new List<ICalendarLayout>();
    }

    /// <summary>
    /// Does nothing before ContentElement. Afterwards Update runs first, and the change then goes
    /// to the Cell of each CellPresenter child.
    /// </summary>
    public override void NotifyChanged(LayoutChangeKind change, object value)
    {
      if (this.presenter == null)
        return;
      this.presenter.Update(change, value);
      foreach (FrameworkElement childrenElement in this.presenter.ChildrenElements)
        ((CellPresenter) childrenElement).Cell.NotifyChanged(change, value);
    }

    public override Orientation Orientation => this.Calendar.TimetableSettings.Orientation;

    public override Orientation ItemOrientation => this.Calendar.TimetableSettings.Orientation;

    /// <summary>
    /// Same backward removal as the parent layout, but from ChildrenGrid, and each removal also
    /// clears Calendar.Tool.
    /// </summary>
    public override void FillList(ICollection items)
    {
      foreach (Item objB in items)
      {
        for (int index = this.presenter.ItemCollection.Count - 1; index >= 0; --index)
        {
          if (this.presenter.ItemCollection[index] is ItemPresenter itemCollection && IsSameOrRecurrenceMaster(itemCollection.Item, objB))
          {
            this.presenter.ChildrenGrid.Children.Remove((UIElement) itemCollection.Projection);
            this.presenter.ChildrenGrid.Children.Remove((UIElement) this.presenter.ItemCollection[index]);
            this.presenter.ItemCollection.Remove(this.presenter.ItemCollection[index]);
            this.Calendar.Tool = null;
          }
        }
      }
    }

    /// <summary>
    /// Collects presenters whose Item is == to the given one, timed presenters before all-day ones;
    /// the list is empty before ContentElement.
    /// </summary>
    public override List<FrameworkElement> GetItemElements(Item item)
    {
      List<FrameworkElement> frameworkElementList = new List<FrameworkElement>();
      if (this.presenter != null)
      {
        foreach (ItemPresenter itemPresenter in this.presenter.ItemCollection)
        {
          if (itemPresenter.Item == item)
            frameworkElementList.Add((FrameworkElement) itemPresenter);
        }
        foreach (ItemPresenter itemPresenter in this.presenter.AllDayItemCollection)
        {
          if (itemPresenter.Item == item)
            frameworkElementList.Add((FrameworkElement) itemPresenter);
        }
      }
      return frameworkElementList;
    }

    /// <summary>
    /// Returns every item presenter whatever its item: timed first, then hidden, then all-day.
    /// </summary>
    public override List<FrameworkElement> GetHeaderElements()
    {
      List<FrameworkElement> frameworkElementList = new List<FrameworkElement>();
      if (this.presenter != null)
      {
        foreach (ItemPresenter itemPresenter in this.presenter.ItemCollection)
          frameworkElementList.Add((FrameworkElement) itemPresenter);
        foreach (ItemPresenter itemPresenter in this.presenter.HiddenItemCollection)
          frameworkElementList.Add((FrameworkElement) itemPresenter);
        foreach (ItemPresenter itemPresenter in this.presenter.AllDayItemCollection)
          frameworkElementList.Add((FrameworkElement) itemPresenter);
      }
      return frameworkElementList;
    }

    public override List<FrameworkElement> GetSelectedElements() => new List<FrameworkElement>()
    {
      (FrameworkElement) this.presenter.ChildrenGrid
    };

    public override FrameworkElement ContentElement()
    {
      this.presenter = new ScheduleColumnPresenter(this.Calendar, this);
      return (FrameworkElement) this.presenter;
    }

    /// <summary>
    /// Integer tick division truncates, so a partial last cell gets no CellInfo. Example: 480 to
    /// 1020 minutes with 30-minute cells makes 18 cells, with cell 3 starting at 09:30, while
    /// 25-minute cells give 21. A zero CellTime throws DivideByZeroException.
    /// </summary>
    public override void Arrange()
    {
      this.cells = new List<ICalendarLayout>();
      TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
      int ticks = (int) ((TimeSpan.FromMinutes((double) timetableSettings.RealEndTime) - TimeSpan.FromMinutes((double) timetableSettings.StartTime)).Ticks / timetableSettings.CellTime.Ticks);
      for (int index = 0; index < ticks; ++index)
      {
        CellInfo vzj = new CellInfo(this.Calendar, (ICalendarLayout) this, this.date + new TimeSpan(timetableSettings.CellTime.Ticks * (long) index) + TimeSpan.FromMinutes((double) timetableSettings.StartTime), this.resource, TimeUnit.Second);
        vzj.ShowHeader = false;
        this.cells.Add((ICalendarLayout) vzj);
      }
    }

    public override void Accept(ILayoutVisitor visitor) => visitor.VisitDayLayout(this);

    public override List<ICalendarLayout> Children => this.cells;

    /// <summary>
    /// Example: StartTime 480 gives 08:00 on the stored date; RealEndTime 1020 gives 17:00 in
    /// LastVisibleDate.
    /// </summary>
    public override DateTime FirstVisibleDate()
    {
      TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
      return this.date + TimeSpanFactory.FromMinutes(timetableSettings.StartTime);
    }

    internal DateTime GetDate() => this.date;

    public override DateTime LastVisibleDate()
    {
      TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
      return this.date + TimeSpanFactory.FromMinutes(timetableSettings.RealEndTime);
    }

    public override Resource GetResource() => this.resource;

    /// <summary>
    /// Reads and writes the parent's offset, so all columns scroll together.
    /// </summary>
    public Point ScrollPosition
    {
      get => this.Parent.ScrollPosition;
      set => this.Parent.ScrollPosition = value;
    }

    public Resource Reference => this.resource;

    public bool FirstVisible
    {
      get => this.firstVisible;
      set => this.firstVisible = value;
    }

    public int WholeDaysCount
    {
      get => this.wholeDaysCount;
      set => this.wholeDaysCount = value;
    }

    /// <summary>
    /// Adds the scroll position in cells to StartTime, using Y when vertical and X when horizontal;
    /// the double product keeps fractional positions. Example: 30-minute cells and Y 4 give 08:00 +
    /// 2 h = 10:00.
    /// </summary>
    public override DateTime TodayDate()
    {
      TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
      TimeSpan timeSpan = TimeSpan.Zero;
      timeSpan = !timetableSettings.IsVertical ? new TimeSpan((long) ((double) timetableSettings.CellTime.Ticks * this.ScrollPosition.X)) : new TimeSpan((long) ((double) timetableSettings.CellTime.Ticks * this.ScrollPosition.Y));
      return this.date + TimeSpanFactory.FromMinutes(timetableSettings.StartTime) + timeSpan;
    }

    /// <summary>
    /// Counts the whole cells that fit in the parent's scroll viewer and returns the time just past
    /// them. Example: height 600 and CellSize 40 give 15 cells; adding Y 4 makes 19 cells of 30
    /// minutes, so 08:00 + 9.5 h = 17:30. The count uses Orientation, while the axis uses
    /// IsVertical.
    /// </summary>
    public override DateTime SelectedDate()
    {
      TimetableSettings timetableSettings = this.Calendar.TimetableSettings;
      int visibleCellCount = 0;
      FrameworkElement frameworkElement = ((TimetablePresenter) this.Parent).GetScrollViewer();
      if (this.Orientation == Orientation.Vertical)
        visibleCellCount = (int) (frameworkElement.ActualHeight / timetableSettings.CellSize);
      else
        visibleCellCount = (int) (frameworkElement.ActualWidth / timetableSettings.CellSize);
      TimeSpan timeSpan = TimeSpan.Zero;
      timeSpan = !timetableSettings.IsVertical ? new TimeSpan((long) (timetableSettings.CellTime.Ticks * (this.ScrollPosition.X + visibleCellCount))) : new TimeSpan((long) (timetableSettings.CellTime.Ticks * (this.ScrollPosition.Y + visibleCellCount)));
      return this.date + TimeSpanFactory.FromMinutes(timetableSettings.StartTime) + timeSpan;
    }

    /// <summary>
    /// Both are null until ContentElement creates the presenter.
    /// </summary>
    internal List<FrameworkElement> CellGridChildren => this.presenter == null ? (List<FrameworkElement>) null : this.presenter.ChildrenElements;

    internal List<FrameworkElement> ItemCollection => this.presenter == null ? (List<FrameworkElement>) null : this.presenter.ItemCollection;

    internal ScheduleColumnPresenter Presenter
    {
      get => this.presenter;
      set => this.presenter = value;
    }

    internal int Index => this.index;
  }
