/*
 * Models one month of a WPF calendar as a cell that lays out day cells in a grid and hands drawing
 * and item lookups to a MonthCellPresenter. The constructor or SetDate fixes the month's first
 * day, day count and end. HZ then fills Children with optional leading cells, one cell per day of
 * the month and optional trailing cells, sized by RowCount and ColumnCount. JZ must run before the
 * methods that read cellPresenter, because it creates and stores the presenter. The Block layout
 * turns off leading and trailing days and uses a single row of 37 columns.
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
    internal class CalendarMonthCell : Cell
    {
        #region Fields

        /// <summary>
        /// Created by JZ or set through Presenter; the drawing, lookup and removal methods below go
        /// through it, and BX, AX and ExtendedBoundProvidersRearranged do nothing while it is null.
        /// </summary>
        internal IxvoTran.Scheduling.Wpf.MonthCellPresenter cellPresenter;
        private DateTime date;
        /// <summary>
        /// Child cells built by HZ in grid order: leading cells, then the month's days, then
        /// trailing cells; null until HZ runs.
        /// </summary>
        private List<ICell> cells;
        private int daysInMonth;
        /// <summary>
        /// First day of the month at midnight; YZ and EZ both return it.
        /// </summary>
        private DateTime start;
        /// <summary>
        /// Month end, computed as start plus the span from GVA.XA(daysInMonth) and held at
        /// DateTime.MaxValue at most; NZ and WZ both return it.
        /// </summary>
        private DateTime end;
        private int month;
        private int year;
        /// <summary>
        /// Flags as requested by the caller; the showLeading and showTrailing properties also weigh
        /// the cell layout before they are used.
        /// </summary>
        private bool showLeadingDays;
        private bool showTrailingDays;
        private bool showTimelineCellHeaders;
        /// <summary>
        /// Number of leading cells HZ added, and the index of the month's last day cell within
        /// cells.
        /// </summary>
        private int leadingCells;
        private int lastCell;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new CalendarMonthCell instance.
        /// </summary>
        /// <param name="owner">The owner calendar.</param>
        /// <param name="parent">The parent cell.</param>
        /// <param name="d">The cell date.</param>
        public CalendarMonthCell(IxvoTran.Scheduling.Wpf.Calendar owner, ICell parent, DateTime d)
            : this(owner, parent, d, owner.MonthSettings.ShowPaddingDays,
                    owner.MonthSettings.ShowPaddingDays, true) { }

        /// <summary>
        /// Creates a new CalendarMonthCell instance.
        /// </summary>
        /// <param name="owner">The owner calendar.</param>
        /// <param name="parent">The parent cell.</param>
        /// <param name="d">The cell date.</param>
        /// <param name="leading">Whether the month grid contains cells from the previous month.</param>
        /// <param name="trailing">Whether the month grid contains cells from the next month.</param>
        /// <param name="header">Whether the month grid contains a header row.</param>
        public CalendarMonthCell(IxvoTran.Scheduling.Wpf.Calendar owner, ICell parent, DateTime d,
            bool leading, bool trailing, bool header)
            : base(owner, parent)
        {
            // remove time from daete
            date = d.Date;

            showLeadingDays = leading;
            showTrailingDays = trailing;

            showTimelineCellHeaders = header;

            month = date.Month;
            year = date.Year;
            // DaysInMonth accounts for leap years, so a February in a leap year gives 29.
            daysInMonth = DateTime.DaysInMonth(year, month);
            start = new DateTime(year, month, 1);
            long endTicks = start.Ticks + GVA.XA(daysInMonth).Ticks;

            // The ticks are capped at DateTime.MaxValue.Ticks because the DateTime constructor
            // throws for larger values, which a month near the maximum date could otherwise
            // exceed.
            long valid = Math.Min(endTicks, DateTime.MaxValue.Ticks);

            end = new DateTime(valid);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Callback with an event-handler signature that asks the presenter to run EA; before JZ
        /// has created a presenter it does nothing.
        /// </summary>
        internal void ExtendedBoundProvidersRearranged(
            object sender, JVA args)
        {
            if (cellPresenter != null)
            {
                cellPresenter.EA();
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Returns the requested flag, not the effective one; showLeading also checks the layout
        /// and the minimum date.
        /// </summary>
        internal bool ShowLeadingDays
        {
            get { return showLeadingDays; }
        }

        internal bool ShowTrailingDays
        {
            get { return showTrailingDays; }
        }

        /// <summary>
        /// Sets cell date and month extensions.
        /// </summary>
        internal void SetDate(DateTime d, bool leading, bool trailing)
        {
            // Repeats the constructor's steps so HZ can rebuild for a new month: the time of day
            // is dropped, then month, year, day count, start and the capped end are recomputed.
            date = d.Date;

            showLeadingDays = leading;
            showTrailingDays = trailing;

            month = date.Month;
            year = date.Year;
            daysInMonth = DateTime.DaysInMonth(year, month);
            start = new DateTime(year, month, 1);
            long endTicks = start.Ticks + GVA.XA(daysInMonth).Ticks;

            long valid = Math.Min(endTicks, DateTime.MaxValue.Ticks);
            end = new DateTime(valid);
        }

              /// <summary>
              /// Month cells lay out and stack items horizontally, whatever the settings say.
              /// </summary>
              public override System.Windows.Controls.Orientation Orientation
              {
                  get { return System.Windows.Controls.Orientation.Horizontal; }
              }

              public override System.Windows.Controls.Orientation ItemOrientation
              {
                  get { return System.Windows.Controls.Orientation.Horizontal; }
              }

              /// <summary>
              /// Draws the presenter first, then each child presenter's cell in ChildrenElements
              /// order, so the month is drawn before its days.
              /// </summary>
              public override void BX(IVA renderer, object context)
              {
                  if (cellPresenter != null)
                  {
                      cellPresenter.SA(renderer, context);
                      foreach (CellPresenter child in cellPresenter.ChildrenElements)
                      {
                          child.Cell.BX(renderer, context);
                      }
                  }
              }

              /// <summary>
              /// Collects the presenters in ItemCollection whose Item equals the given item by ==.
              /// </summary>
              public override List<FrameworkElement> LZ(Item item)
              {
                  List<FrameworkElement> list = new List<FrameworkElement>();

                  foreach (FrameworkElement element in cellPresenter.ItemCollection)
                  {
                      ItemPresenter ip = element as ItemPresenter;
                      if (ip.Item == item)
                          list.Add(element);
                  }

                  return list;
              }
              /// <summary>
              /// Returns the visible ItemCollection elements followed by the HiddenItemCollection
              /// elements.
              /// </summary>
              public override List<FrameworkElement> QX()
              {
                  List<FrameworkElement> list = new List<FrameworkElement>();

                  foreach (FrameworkElement element in cellPresenter.ItemCollection)
                  {
                      list.Add(element);
                  }
                  foreach (FrameworkElement element in cellPresenter.HiddenItemCollection)
                  {
                      list.Add(element);
                  }

                  return list;
              }
              /// <summary>
              /// Returns at most one element, the presenter's ChildrenGrid, and an empty list when
              /// the presenter or the grid is missing.
              /// </summary>
              public override List<FrameworkElement> AX()
              {
                  List<FrameworkElement> list = new List<FrameworkElement>();

                  if (cellPresenter != null)
                  {
                      if (cellPresenter.ChildrenGrid != null)
                          list.Add(cellPresenter.ChildrenGrid);
                  }

                  return list;
              }

              /// <summary>
              /// For each given item, removes every presenter that YX matches from both the grid
              /// and ItemCollection, and clears Calendar.Tool.
              /// </summary>
              public override void XX(ICollection cell)
              {
                  foreach (Item item in cell)
                  {
                      // Walks backwards so that removing index i leaves the lower, unvisited
                      // indices unchanged; a forward walk would skip the element that slides into
                      // i.
                      for (int i = cellPresenter.ItemCollection.Count - 1; i >= 0; i--)
                      {
                          if (YX((cellPresenter.ItemCollection[i] as ItemPresenter).Item, item))
                          {
                              cellPresenter.ChildrenGrid.Children.Remove(cellPresenter.ItemCollection[i]);
                              cellPresenter.ItemCollection.Remove(cellPresenter.ItemCollection[i]);
                              Calendar.Tool = null;
                          }
                      }
                  }
              }

              /// <summary>
              /// Creates the presenter, keeps it in cellPresenter for later calls and returns it
              /// for display.
              /// </summary>
              public override FrameworkElement JZ()
              {
                  cellPresenter = new IxvoTran.Scheduling.Wpf.MonthCellPresenter(
                      Calendar, this);

                  return cellPresenter;
              }

              /// <summary>
              /// Gives how many day slots come before the 1st in its first week when leading days
              /// are hidden, and 0 when they are shown.
              /// </summary>
              internal int TimelineHeaderOffset()
              {
                  int val = 0;
                  if (showLeading == false)
                  {
                      // Adding 7 before the modulo keeps the difference non-negative: a Wednesday
                      // (3) start with weeks beginning Monday (1) gives (3-1+7)%7 = 2, and a
                      // Sunday (0) start gives 6.
                      val = ((int)start.DayOfWeek - (int)Calendar.QF().FirstDayOfWeek + 7) % 7;
                      if (val < 0) val = 0;
                  }
                  return val;

              }

              /// <summary>
              /// Creates child cells for default settings.
              /// </summary>
              public override void HZ()
              {
                  // Starts a fresh list, so each call replaces the previous children.
                  cells = new List<ICell>();

                  // In the single-month view the cell follows Calendar.Date, so the month is reset
                  // before the grid is built; the leading and trailing flags keep their values.
                  if (Calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.SingleMonth)
                  {
                      SetDate(Calendar.Date,
                          showLeadingDays,
                          showTrailingDays);
                  }

                  System.Globalization.DateTimeFormatInfo dtf = Calendar.QF();

                  // index walks back from the 1st to the grid's first date, while nextDate, which
                  // starts one week ahead, looks for the week boundary.
                  DateTime index = start;

                  DateTime nextDate = index + TimeSpan.FromDays(7);
                  int firstCell = 0;
                  // Each pass steps nextDate and index back by GVA.O and counts one more slot in
                  // firstCell, until nextDate falls on the culture's first day of the week; if the
                  // 1st already falls on that day, firstCell stays 0.
                  while (nextDate.DayOfWeek != dtf.FirstDayOfWeek)
                  {
                      nextDate -= GVA.O;
                      // The subtraction is floored at DateTime.MinValue ticks so the DateTime
                      // constructor does not throw near the minimum date.
                      long valid; { DateTime u = DateTime.MinValue; valid = Math.Max((index.Ticks - GVA.O.Ticks), u.Ticks); }
                      index = new DateTime(valid);
                      firstCell++;
                  }

                  // Each extra leading week adds 7 slots and moves index back by the span from
                  // GVA.XA(7), again floored at the minimum date.
                  for (int i = 0; i < firstTimeline; i++)
                  {
                      firstCell += 7;

                      nextDate -= GVA.XA(7);
                      long valid; { DateTime c = DateTime.MinValue; valid = Math.Max((index.Ticks -
                          GVA.XA(7).Ticks), c.Ticks); }
                      index = new DateTime(valid);
                  }

                  // Leading cells are created only when showLeading holds, but firstCell still
                  // counts their slots for the trailing loop.
                  if (showLeading)
                  {
                      for (int i = 0; i < firstCell; i++)
                      {
                          BDA cd = new BDA(Calendar, this, index + GVA.XA(i));
                          cells.Add(cd);
                      }
                  }
                  leadingCells = cells.Count;

                  // One day cell per date of the month, built from start with offsets 0 to
                  // daysInMonth - 1.
                  for (int i = 0; i < daysInMonth; i++)
                  {
                      cells.Add(new RDA(Calendar, this, start + GVA.XA(i),
                          null, IxvoTran.Scheduling.Wpf.TimeUnit.Day));
                  }
                  lastCell = cells.Count - 1;

                  if (showTrailing)
                  {
                      // end counts grid slots by position: with 6 rows of 7 (42 slots), firstCell
                      // 3 and a 30-day month, it starts at 33 and adds 9 trailing cells at offsets
                      // 30 to 38 from start.
                      int end = firstCell + daysInMonth;

                      while (end < RowCount * ColumnCount)
                      {
                          long cellTicks = start.Ticks + GVA.XA(end - firstCell).Ticks;
                          {
                              // Slots whose date would pass DateTime.MaxValue get no cell, but end
                              // still advances, so the loop stops at RowCount * ColumnCount.
                              if (cellTicks < DateTime.MaxValue.Ticks)
                              {
                                  BDA cd = new BDA(Calendar, this, start + GVA.XA(end - firstCell));
                                  cells.Add(cd);
                              }
                              end++;
                          }
                      }
                  }
              }

              /// <summary>
              /// Block layout uses one row; otherwise there are six week rows plus, when shown, the
              /// counts HA returns for LeadingWeekCount and TrailingWeekCount with the bounds 0 and
              /// 1000.
              /// </summary>
              public override int RowCount
              {
                  get
                  {
                      if (Calendar.MonthSettings.CellLayout == IxvoTran.Scheduling.Wpf.MonthCellLayout.Block)
                          return 1;
                      else
                      {
                          int val = 6;
                          if (showLeading)
                              val += CalendarSettings.HA(
                                  Calendar.MonthSettings.LeadingWeekCount, 0, 1000);

                          if (showTrailing)
                              val += CalendarSettings.HA(
                                  Calendar.MonthSettings.TrailingWeekCount, 0, 1000);

                          return val;
                      }
                  }
              }

              public override int ColumnCount
              {
                  get
                  {
                      // Block layout places the days in one row of 37 columns; the week layout
                      // uses 7.
                      if (Calendar.MonthSettings.CellLayout == IxvoTran.Scheduling.Wpf.MonthCellLayout.Block)
                          return 37;
                      else
                          return 7;
                  }
              }

              /// <summary>
              /// Leading days are dropped in Block layout and when the month starts at
              /// DateTime.MinValue, before which no dates exist.
              /// </summary>
              private bool showLeading
              {
                  get
                  {
                      if (Calendar.MonthSettings.CellLayout == IxvoTran.Scheduling.Wpf.MonthCellLayout.Block)
                          return false;

                      DateTime first = start;
                      DateTime min = DateTime.MinValue;
                      return first != min.Date && showLeadingDays;
                  }
              }

              /// <summary>
              /// Trailing days depend only on the layout and the requested flag.
              /// </summary>
              private bool showTrailing
              {
                  get
                  {
                      if (Calendar.MonthSettings.CellLayout == IxvoTran.Scheduling.Wpf.MonthCellLayout.Block)
                          return false;
                      else
                          return showTrailingDays;
                  }
              }

              /// <summary>
              /// Number of extra leading weeks HZ puts before the week that holds the 1st; 0 when
              /// leading days are not shown.
              /// </summary>
              private int firstTimeline
              {
                  get
                  {
                      if (showLeading)
                          return CalendarSettings.HA(
                              Calendar.MonthSettings.LeadingWeekCount, 0, 1000);
                      else
                          return 0;
                  }
              }

              /// <summary>
              /// Null until HZ runs.
              /// </summary>
              public override List<ICell> Children
              {
                  get
                  {
                      return cells;
                  }
              }

              public override DateTime YZ()
              {
                  return start;
              }

              public override DateTime NZ()
              {
                  return end;
              }

              public override DateTime EZ()
              {
                  return start;
              }

              public override DateTime WZ()
              {
                  return end;
              }

              public override void PZ(PTA visitor)
              {
                  visitor.I(this);
              }

              /// <summary>
              /// Reads the presenter's child elements, so the presenter must already exist.
              /// </summary>
              internal List<FrameworkElement> CellGridChildren
              {
                  get
                  {
                      return cellPresenter.ChildrenElements;
                  }
              }

              internal IxvoTran.Scheduling.Wpf.MonthCellPresenter Presenter
              {
                  get { return cellPresenter; }
                  set { cellPresenter = value; }
              }
          
        #endregion
    }
}
