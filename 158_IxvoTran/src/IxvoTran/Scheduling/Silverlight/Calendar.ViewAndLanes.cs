/*
 * Keeps the calendar's displayed view and its two scrollbars in step with the current view type
 * and its settings, and keeps per-item List view lanes and priorities. RebuildView asks
 * CellFactory for a new view cell for CurrentView and Date. It moves the size, mouse, keyboard and
 * load handlers from the old root element to the new one and swaps the roots in layoutGrid.
 * UpdateScrollBars reads that cell and the view settings to set each scrollbar's range, viewport,
 * steps and visibility, then sizes the grid's scrollbar row and column to match. Setting a List
 * lane raises the item through AssignPriorities and then requests a position update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Represents a control that can be used to display and manage a collection of items.
    /// </summary>
    public partial class Calendar : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Internal method
        /// </summary>
        internal void UpdateScrollBars()
        {
            // Configures both scrollbars in stages. Each view block acts only when cell is the
            // cell type that view expects. The Horizontal/VerticalScrollBarVisibility properties
            // then override visibility, and Timetable collapses both last. Only then are the
            // grid's second column and row sized from the final visibility. With no cell, nothing
            // is touched, including the grid sizes.
            if (cell == null)
                return;

            if (this.CurrentView == CalendarView.MonthRange)
            {
                if (cell is YearCell)
                {
                    // Rows needed to show all months, rounded up: 14 months at 4 per row gives
                    // 3.5, then 4 rows, so with VisibleRows 3 the vertical bar shows. The range
                    // itself comes from the cell's RowCount and VisibleRowCount, not from this
                    // count.
                    double numMonth = MonthRangeSettings.NumberOfMonths;
                    double monthsPerRow = MonthRangeSettings.MonthsPerRow;
                    double rowsNumber = numMonth / monthsPerRow;
                    rowsNumber = Math.Ceiling(rowsNumber);

                    if (this.MonthRangeSettings.VisibleRows < (int)rowsNumber)
                    {
                        verticalScrollBar.Visibility = System.Windows.Visibility.Visible;
                        verticalScrollBar.Minimum = 0;
                        verticalScrollBar.Maximum = cell.RowCount - cell.VisibleRowCount;
                        verticalScrollBar.ViewportSize = cell.VisibleRowCount;
                        verticalScrollBar.SmallChange = 1;
                        verticalScrollBar.LargeChange = cell.VisibleRowCount;
                    }
                    else
                    {
                        verticalScrollBar.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    horizontalScrollBar.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            if (this.CurrentView == CalendarView.SingleMonth)
            {
                if (cell is MonthCell)
                {
                    horizontalScrollBar.Visibility = System.Windows.Visibility.Collapsed;
                    verticalScrollBar.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            if (this.CurrentView == CalendarView.WeekRange)
            {
                if (cell is WeekRangeCell)
                {
                    if (this.WeekRangeSettings.ViewStyle == WeekRangeViewStyle.FixedWeeks)
                    {
                        verticalScrollBar.Minimum = 0;
                        // Maximum uses the raw VisibleRows, while viewport and large change clamp
                        // it to 1..1000. With RowCount 10 and VisibleRows 4, the bar runs 0..6
                        // with a viewport of 4 and is shown.
                        verticalScrollBar.Maximum = cell.RowCount - this.WeekRangeSettings.VisibleRows;
                        verticalScrollBar.ViewportSize = Math.Max(Math.Min(this.WeekRangeSettings.VisibleRows, 1000), 1);
                        verticalScrollBar.SmallChange = 1;
                        verticalScrollBar.LargeChange = Math.Max(Math.Min(this.WeekRangeSettings.VisibleRows, 1000), 1);

                        if (cell.RowCount > this.WeekRangeSettings.VisibleRows)
                        {
                            verticalScrollBar.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            verticalScrollBar.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (this.WeekRangeSettings.ViewStyle == WeekRangeViewStyle.SingleWeek)
                    {
                        // Single-week style uses a fixed viewport and page of 3 rows and lets the
                        // value reach RowCount - 1, so the bar appears only once there are more
                        // than 3 rows.
                        verticalScrollBar.Minimum = 0;
                        verticalScrollBar.Maximum = cell.RowCount - 1;
                        verticalScrollBar.ViewportSize = 3;
                        verticalScrollBar.SmallChange = 1;
                        verticalScrollBar.LargeChange = 3;

                        if (cell.RowCount > 3)
                        {
                            verticalScrollBar.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            verticalScrollBar.Visibility = Visibility.Collapsed;
                        }
                    }
                    horizontalScrollBar.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            if (this.CurrentView == CalendarView.List)
            {
                if (cell is ListCell)
                {
                    // s scrolls across cells and os across lanes or items. Vertical orientation
                    // lays cells out horizontally, so s is the horizontal bar there and the
                    // vertical bar otherwise.
                    ScrollBar s = null;
                    ScrollBar os = null;
                    if (this.ListViewSettings.Orientation == Orientation.Vertical)
                    {
                        s = horizontalScrollBar;
                        os = verticalScrollBar;
                    }
                    else
                    {
                        s = verticalScrollBar;
                        os = horizontalScrollBar;
                    }

                    s.Minimum = 0;
                    // NumberOfCells and VisibleCells are clamped to 1..10000 before use, so zero
                    // or negative settings act as 1. For example, 30 cells with 7 visible gives a
                    // range of 0..23 and a visible bar.
                    s.Maximum = Math.Max(Math.Min(this.ListViewSettings.NumberOfCells, 10000), 1) - Math.Max(Math.Min(this.ListViewSettings.VisibleCells, 10000), 1);
                    s.ViewportSize = Math.Max(Math.Min(this.ListViewSettings.VisibleCells, 10000), 1);
                    s.SmallChange = Math.Max(Math.Min(this.ListViewSettings.ScrollStep, 1000), 1);
                    s.LargeChange = Math.Max(Math.Min(this.ListViewSettings.VisibleCells, 10000), 1);

                    if (Math.Max(Math.Min(this.ListViewSettings.NumberOfCells, 10000), 1) - Math.Max(Math.Min(this.ListViewSettings.VisibleCells, 10000), 1) > 0)
                    {
                        s.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        s.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    // With virtual item space, the lane bar scrolls through items within a lane
                    // rather than through groups.
                    if (this.ListViewSettings.EnableVirtualItemSpace)
                    {
                        Thickness m = ItemHelper.GetItemMargin(this, false);
                        double space = 0;
                        double itemSizePaddingAdj = 0;

                        // One more than the fullest lane holds.
                        int maxItemsInLane = ((cell as ListCell).GetMaximumItemsInLane() + 1);

                        if (this.ListViewSettings.Orientation == Orientation.Vertical)
                        {
                            itemSizePaddingAdj = this.ItemSettings.Size + this.ItemSettings.Padding.Top;
                            // Usable length is the virtual space minus the item margins, the
                            // trailing padding and one pixel, and each item takes its Size plus
                            // the leading padding. For example, with space 200, margins 2 and 2,
                            // paddings 3 and 3 and Size 20: 200-4-3-1 = 192, divided by 23 gives 8
                            // items. A lane maximum of 13 then gives a range of 0..5.
                            space = (cell as ListCell).GetVirtualItemSpace() - (m.Top + m.Bottom) - this.ItemSettings.Padding.Bottom - 1;
                        }

                        if (this.ListViewSettings.Orientation == Orientation.Horizontal)
                        {
                            itemSizePaddingAdj = this.ItemSettings.Size + this.ItemSettings.Padding.Left;
                            space = (cell as ListCell).GetVirtualItemSpace() - (m.Left + m.Right) - this.ItemSettings.Padding.Right - 1;
                        }

                        // Truncating division; at least one item is treated as fitting, so the
                        // viewport never drops to zero.
                        int count = (int)(space / itemSizePaddingAdj);
                        if (count < 1)
                            count = 1;

                        os.Minimum = 0;
                        os.Maximum = maxItemsInLane - count;
                        os.ViewportSize = count;
                        // Unlike the cell bar, this SmallChange takes ScrollStep unclamped.
                        os.SmallChange = this.ListViewSettings.ScrollStep;
                        os.LargeChange = count;

                        if (count >= 0 && maxItemsInLane > count)
                        {
                            os.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            os.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Without virtual space, the lane bar scrolls through group columns. The
                        // count is the size of the collection matching GroupType, or 1 when none
                        // of the four grouping types is set.
                        int count = 1;
                        if (this.GroupType == GroupType.GroupByContacts)
                        {
                            count = this.ItemContacts.Count;
                        }
                        if (this.GroupType == GroupType.GroupByLocations)
                        {
                            count = this.ItemLocations.Count;
                        }
                        if (this.GroupType == GroupType.GroupByResources)
                        {
                            count = this.ItemResources.Count;
                        }
                        if (this.GroupType == GroupType.GroupByTasks)
                        {
                            count = this.ItemTasks.Count;
                        }

                        os.Minimum = 0;
                        // VisibleColumns is clamped to 1..10000 for range, viewport and page. For
                        // example, 12 resources with 5 visible columns gives a range of 0..7.
                        os.Maximum = count - Math.Max(Math.Min(this.ListViewSettings.VisibleColumns, 10000), 1);
                        os.ViewportSize = Math.Max(Math.Min(this.ListViewSettings.VisibleColumns, 10000), 1);
                        os.SmallChange = Math.Max(Math.Min(this.ListViewSettings.ScrollStep, 1000), 1);
                        os.LargeChange = Math.Max(Math.Min(this.ListViewSettings.VisibleColumns, 10000), 1);

                        if (count - this.ListViewSettings.VisibleColumns > 0)
                        {
                            os.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            os.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }

            if (this.CurrentView == CalendarView.ResourceView)
            {
                if (cell is ResourceViewCell)
                {
                    // In the resource view, the horizontal bar moves across child cells and the
                    // vertical bar across rows or lanes.
                    ScrollBar s = horizontalScrollBar;
                    ScrollBar os = verticalScrollBar;
                    ResourceViewCell view = cell as ResourceViewCell;

                    s.Minimum = 0;
                    // Shown only when there are more child cells than fit; 20 cells with 6 visible
                    // gives a range of 0..14.
                    s.Maximum = view.ChildCellCount - view.VisibleCellCount;
                    s.ViewportSize = view.VisibleCellCount;
                    s.SmallChange = 1;
                    s.LargeChange = view.VisibleCellCount;

                    if (view.ChildCellCount - view.VisibleCellCount > 0)
                    {
                        s.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        s.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    // Fixed style pages through one row per group entry, with VisibleRows clamped
                    // to 1..10000 for range and page.
                    if (this.ResourceViewSettings.ViewStyle == ResourceViewStyle.Fixed)
                    {
                        int count = 1;
                        if (this.GroupType == GroupType.GroupByContacts)
                        {
                            count = this.ItemContacts.Count;
                        }
                        if (this.GroupType == GroupType.GroupByLocations)
                        {
                            count = this.ItemLocations.Count;
                        }
                        if (this.GroupType == GroupType.GroupByResources)
                        {
                            count = this.ItemResources.Count;
                        }
                        if (this.GroupType == GroupType.GroupByTasks)
                        {
                            count = this.ItemTasks.Count;
                        }

                        os.Minimum = 0;
                        os.Maximum = count - Math.Max(Math.Min(this.ResourceViewSettings.VisibleRows, 10000), 1);
                        os.ViewportSize = Math.Max(Math.Min(this.ResourceViewSettings.VisibleRows, 10000), 1);
                        os.SmallChange = 1;
                        os.LargeChange = Math.Max(Math.Min(this.ResourceViewSettings.VisibleRows, 10000), 1);

                        if (count - this.ResourceViewSettings.VisibleRows > 0)
                        {
                            os.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            os.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Other styles fit as many lanes as the available height allows. This must
                        // run after s has its visibility, since the header height is removed only
                        // while the horizontal bar is shown.
                        int lenght = view.LaneCount;
                        double height = this.ActualHeight;

                        if (s.Visibility == System.Windows.Visibility.Visible)
                        {
                            height -= this.ResourceHeader.ActualHeight;
                        }

                        // Subtract one timeline band per configured timeline: 1 uses the bottom
                        // band, 2 adds the middle, and any value above 2 adds the top as well. A
                        // value of 0 or less subtracts nothing.
                        if (this.ResourceViewSettings.Timelines == 1)
                        {
                            height -= this.ResourceViewSettings.BottomTimelineSettings.Size;
                        }
                        else if (this.ResourceViewSettings.Timelines == 2)
                        {
                            height -= this.ResourceViewSettings.BottomTimelineSettings.Size +
                                      this.ResourceViewSettings.MiddleTimelineSettings.Size;
                        }
                        else if (this.ResourceViewSettings.Timelines > 2)
                        {
                            height -= this.ResourceViewSettings.BottomTimelineSettings.Size +
                                      this.ResourceViewSettings.MiddleTimelineSettings.Size +
                                      this.ResourceViewSettings.TopTimelineSettings.Size;
                        }

                        // Whole lanes only. With ActualHeight 500, a header of 30 and two 20-pixel
                        // timelines, the height is 500-30-40 = 430, and a LaneSize of 40 gives 10
                        // lanes. Then 15 lanes scroll over 0..5, and a negative height clamps the
                        // count to 0.
                        int count = (int)(height / this.ResourceViewSettings.LaneSize);
                        if (count < 0)
                            count = 0;

                        os.Minimum = 0;
                        os.Maximum = lenght - count;
                        os.ViewportSize = count;
                        os.SmallChange = 1;
                        os.LargeChange = count;

                        if (lenght - count > 0)
                        {
                            os.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            os.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }

            // These checks run after every view block, so an explicit Visible, Hidden or Disabled
            // replaces whatever the view computed. Any other value keeps the computed visibility.
            if (HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
            {
                horizontalScrollBar.Visibility = Visibility.Visible;
            }

            if (HorizontalScrollBarVisibility == ScrollBarVisibility.Hidden ||
                 HorizontalScrollBarVisibility == ScrollBarVisibility.Disabled)
            {
                horizontalScrollBar.Visibility = Visibility.Collapsed;
            }

            if (VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
            {
                verticalScrollBar.Visibility = Visibility.Visible;
            }

            if (VerticalScrollBarVisibility == ScrollBarVisibility.Hidden ||
                VerticalScrollBarVisibility == ScrollBarVisibility.Disabled)
            {
                verticalScrollBar.Visibility = Visibility.Collapsed;
            }

            // Timetable runs after the overrides, so both bars stay collapsed there even when a
            // property asks for Visible; their maxima are set to Int32.MaxValue.
            if (CurrentView == CalendarView.Timetable)
            {
                if (cell is TimetableCell)
                {
                    horizontalScrollBar.Maximum = Int32.MaxValue;
                    verticalScrollBar.Maximum = Int32.MaxValue;
                    horizontalScrollBar.Visibility = Visibility.Collapsed;
                    verticalScrollBar.Visibility = Visibility.Collapsed;
                }
            }

            // The grid's second column and row hold the vertical and horizontal bars. Giving them
            // zero size when the bars are collapsed lets the view take the full area.
            if (verticalScrollBar.Visibility == Visibility.Visible)
            {
                layoutGrid.ColumnDefinitions[1].Width = new GridLength(ScrollMetrics.ScrollWidth);
            }
            else
            {
                layoutGrid.ColumnDefinitions[1].Width = new GridLength(0);
            }

            if (horizontalScrollBar.Visibility == Visibility.Visible)
            {
                layoutGrid.RowDefinitions[1].Height = new GridLength(ScrollMetrics.ScrollHeight);
            }
            else
            {
                layoutGrid.RowDefinitions[1].Height = new GridLength(0);
            }

            ElementExtensions.SetTag(layoutGrid.ColumnDefinitions[1], true);
            ElementExtensions.SetTag(layoutGrid.RowDefinitions[1], true);
        }

        /// <summary>
        /// Internal method
        /// </summary>
        internal Visibility GetContinuationArrowVisibility(bool top)
        {
            // Only the bottom arrow can be shown, and only when
            // ItemSettings.ShowContinuationArrows is set; a top request returns Collapsed.
            if (!top)
            {
                if (this.ItemSettings.ShowContinuationArrows)
                    return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Internal method
        /// </summary>
        internal void RebuildView()
        {
            // Tears down the current view and puts a freshly created one in its place. If
            // CellFactory returns null, the old view, its handlers and the scrollbars stay as they
            // are.
            isPaintPending = false;

            // instantiate new view
            IViewElement newView = CellFactory.CreateCell(this.CurrentView, this, this.Date);
            if (newView != null)
            {
                // discard old view
                if (rootElement != null)
                {
                    // Read from the old cell before it is replaced, clearing each presenter's Item
                    // so the discarded elements no longer reference the items.
                    List<FrameworkElement> itemElements = cell.GetAllItemElementsInRoot();
                    if (itemElements != null)
                    {
                        foreach (FrameworkElement itemElement in itemElements)
                        {
                            if (itemElement is ItemPresenter)
                            {
                                (itemElement as ItemPresenter).Item = null;
                            }
                        }
                    }

                    // Detach the handlers from the old root before removing it, so a discarded
                    // root no longer calls into this control. The new root gets the same six
                    // handlers below.
                    rootElement.SizeChanged -= new SizeChangedEventHandler(OnRootElementSizeChanged);
                    rootElement.MouseLeftButtonDown -= new MouseButtonEventHandler(OnRootElementMouseDown);
                    rootElement.MouseMove -= new MouseEventHandler(OnRootElementMouseMove);
                    rootElement.MouseLeftButtonUp -= new MouseButtonEventHandler(OnRootElementMouseUp);
                    rootElement.KeyDown -= new KeyEventHandler(OnRootElementKeyDown);
                    rootElement.Loaded -= new RoutedEventHandler(OnRootElementLoaded);
                    layoutGrid.Children.Remove(rootElement);
                }

                // Raised after the old root is out of the grid but before the old cell is disposed
                // and the new one rendered.
                OnRebuilding(EventArgs.Empty);
                
                if (cell != null)
                    cell.TryDispose();

                // initialize new view
                this.cell = newView;
                // Render builds the new root element, which joins layoutGrid only after its
                // handlers and the scroll offsets are set.
                rootElement = cell.Render();

                // register event handlers
                rootElement.SizeChanged += new SizeChangedEventHandler(OnRootElementSizeChanged);
                rootElement.MouseLeftButtonDown += new MouseButtonEventHandler(OnRootElementMouseDown);
                rootElement.MouseMove += new MouseEventHandler(OnRootElementMouseMove);
                rootElement.MouseLeftButtonUp += new MouseButtonEventHandler(OnRootElementMouseUp);
                rootElement.KeyDown += new KeyEventHandler(OnRootElementKeyDown);
                rootElement.Loaded += new RoutedEventHandler(OnRootElementLoaded);

                // initialize scrollbars and add control to visual tree
                cell.SetScrollbarVisibility(
                    this.HorizontalScrollBarVisibility, 
                    this.VerticalScrollBarVisibility);

                // Pending offsets are applied once to the new view and then cleared, so a later
                // rebuild starts without them.
                if (pendingVerticalOffset != null)
                    verticalScrollBar.Value = pendingVerticalOffset.Value;

                if (firstOffset != null)
                    horizontalScrollBar.Value = firstOffset.Value;

                pendingVerticalOffset = null;
                firstOffset = null;
                layoutGrid.Children.Add(rootElement);

                // When IsActivated is false, a red bordered banner with yellow text from string
                // resource 664 is added at the bottom right of the grid and stored in focusBorder.
                // It is visible only while isStyleDirty is set.
                if (!IsActivated)
                {
                    TextBlock licenseText = new TextBlock();
                    licenseText.Text = StringResources.GetString(664);
                    licenseText.Foreground = new SolidColorBrush(Colors.Yellow);

                    focusBorder = new Border();
                    focusBorder.Padding = new Thickness(2);
                    focusBorder.Background = new SolidColorBrush(Colors.Red);
                    focusBorder.Child = licenseText;
                    focusBorder.Height = 18;
                    focusBorder.Margin = new Thickness(2);
                    focusBorder.VerticalAlignment = VerticalAlignment.Bottom;
                    focusBorder.HorizontalAlignment = HorizontalAlignment.Right;
                    focusBorder.Visibility = isStyleDirty ? Visibility.Visible : Visibility.Collapsed;
                    layoutGrid.Children.Add(focusBorder);
                }
            }
        }

        /// <summary>
        /// Gets the lane that the specified item occupies in the List view.
        /// </summary>
        public int GetItemListLane(Item item)
        {
            // The lane is read from the item's layout state, as stored by SetListLane.
            return GetLayoutState(item).ListLane;
        }

        /// <summary>
        /// Sets the lane that the specified item occupies in the List view.
        /// </summary>
        public void SetItemListLane(Item item, int lane)
        {
            // Public setter; it always requests an item position update afterwards.
            SetListLane(item, lane, true);
        }

        /// <summary>
        /// Internal method
        /// </summary>
        private void SetListLane(Item item, int lane, bool update)
        {
            // Store the lane, then raise the item's priority above all others. Passing false for
            // update skips the position refresh.
            ListLayoutState state = GetLayoutState(item);
            state.ListLane = lane;
            AssignPriorities(new Item[] { item });

            if (update)
                RequestUpdate(UpdateType.UpdateItemPosition, null);
        }

        /// <summary>
        /// Internal method
        /// </summary>
        internal void AssignPriorities(ICollection items)
        {
            // Raises the given items above every other item and then renumbers. It starts from the
            // highest ForcePriority in ScheduleData.Items (0 when empty) and gives each given item
            // the next value in enumeration order. With a maximum of 2 and two items, they get 3
            // and 4. Each entry must be an Item, or the cast in the loop throws.
            int priority = 0;
            foreach (Item item in ScheduleData.Items)
            {
                priority = Math.Max(priority, GetLayoutState(item).ForcePriority);
            }

            // raise the given items above all others
            foreach (Item item in items)
            {
                priority++;
                GetLayoutState(item).ForcePriority = priority;
            }

            // renumber all priorities consecutively
            List<Item> sorted = new List<Item>(ScheduleData.Items);
            sorted.Sort(new ItemPriorityComparer(this));
            for (int index = 0; index < sorted.Count; index++)
            {
                GetLayoutState(sorted[index]).ForcePriority = index;
            }
        }
    }
}
