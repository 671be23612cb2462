/*
 * Lays out one ResourceView cell as a grid of row presenters, with up to three timelines, and
 * keeps those presenters in step with the rows of the underlying ResourceRow2. After the template
 * is applied, Refresh with AlignRows sizes the grid and creates, rebinds or removes presenters
 * through CreateLayoutGrid. It then positions them for the vertical scroll value and redraws the
 * timelines. In Lanes style every resource gets a presenter and scrolling is done with negative
 * margins; in General style a fixed set of presenters is rebound to the rows at the scroll offset.
 * Refresh and CreateLayoutGrid do nothing while Calendar.blockCount is nonzero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    /// <summary>
    /// Defines the visual appearance of a ResourceView cell.
    /// </summary>
	public class ResourceViewCellPresenter : Control
	{
		#region Construction

        /// <summary>
        /// Points DefaultStyleKey at this type so the control picks up the theme style keyed by
        /// ResourceViewCellPresenter rather than the one for Control.
        /// </summary>
        static ResourceViewCellPresenter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ResourceViewCellPresenter), new FrameworkPropertyMetadata(typeof(ResourceViewCellPresenter)));
        }

		internal ResourceViewCellPresenter(Calendar cal, ResourceRow2 cell)
		{
			// Calendar has to be assigned before InitTimelines runs, because that method reads
			// Calendar.ResourceViewSettings; the children list has to exist before any layout pass
			// adds presenters to it.
			Calendar = cal;
			Cell = cell;
            children = new List<FrameworkElement>();

            InitTimelines();
        }
        #endregion

        #region Style

        /// <summary>
        /// Retrieves the template parts and lays out the rows of the cell.
        /// </summary>
		public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each template part is optional here: without a children grid, CreateLayoutGrid
            // returns early and no row presenters are built.
            childrenGrid = GetTemplateChild(Strings.Control.Element_ChildrenGrid) as Grid;
            if (childrenGrid != null)
                childrenGrid.SizeChanged += OnChildrenGridSizeChanged;

            TopTimeline = GetTemplateChild(Strings.Control.Element_TopTimeline) as ResourceViewTimeline;
            MiddleTimeline = GetTemplateChild(Strings.Control.Element_MiddleTimeline) as ResourceViewTimeline;
            BottomTimeline = GetTemplateChild(Strings.Control.Element_BottomTimeline) as ResourceViewTimeline;

            // AlignRows takes the full path: build the grid, force a layout pass, position the
            // rows for the scroll value, then refresh the timelines.
            Refresh(LayoutChangeKind.AlignRows, null);
            Loaded += OnLoad;
        }

        /// <summary>
        /// Calls the EnsureValidDisplayTime method of the control's
        /// Calendar on which the cell is laid.
        /// </summary>
		private void OnLoad(object sender, RoutedEventArgs e)
        {
            Calendar.EnsureValidDisplayTime(EventArgs.Empty);
        }

        /// <summary>
        /// Updates the cell when the width of the children grid changes.
        /// </summary>
        private void OnChildrenGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only width changes count, so a change in height alone does nothing. Because
            // renderedWidth starts at 0, the first nonzero width always triggers the two
            // notifications.
            if (e.NewSize.Width != renderedWidth)
            {
                //IZ180152 Updates the virtual screen and restores the position after layout update is finished.
                Cell.NotifyChanged(LayoutChangeKind.ResetVirtualScreen, null);
                Cell.NotifyChanged(LayoutChangeKind.RestorePosition, null);
                // The width is recorded only after notifying, so a repeated event with the same
                // width is ignored.
                renderedWidth = e.NewSize.Width;
            }
        }
        #endregion
        
        #region Public methods

        /// <summary>
        /// Re-reads the timeline count and shows the row expanders only in Lanes style with
        /// ExpandableRows set. When the expanders are hidden, every row is forced expanded, so no
        /// row stays collapsed without a control to reopen it. Each entry in children must be a
        /// ResourceRowCellPresenter for the loop's cast.
        /// </summary>
        internal void RefreshExpanders()
        {
            ResourceViewSettings settings = Calendar.ResourceViewSettings;

            //IZ122518 Update timelines
            InitTimelines();

            bool showExpanders = settings.ViewStyle == ResourceViewStyle.Lanes && settings.ExpandableRows;
            foreach (ResourceRowCellPresenter presenter in children)
            {
                presenter.VerticalExpander.Visibility = showExpanders ? Visibility.Visible : Visibility.Collapsed;
                presenter.HorizontalExpander.Visibility = showExpanders ? Visibility.Visible : Visibility.Collapsed;
                if (!showExpanders)
                {
                    presenter.VerticalExpander.IsExpanded = true;
                    presenter.HorizontalExpander.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Scrolls the view to the specified date and resource.
        /// </summary>
        internal void ScrollToResource(DateTime date, Resource resource)
        {
            // With no rows there is no column layout to measure, so the scroll positions are left
            // unchanged.
            if (Cell.Children == null || Cell.Children.Count == 0)
                return;

            // visibleCount is one less than the number of presenters the first row currently
            // holds, and the column search starts at that index.
            int visibleCount = (Cell.Children[0] as ResourceRow).Presenter.ChildrenElements.Count - 1;
            int column = visibleCount;
            // Advances column until it reaches one whose LastVisibleDate is not before date, or
            // runs past the first row's column count. For example, with 8 presenters visibleCount
            // is 7; if columns 7 and 8 end before date and column 9 does not, column stops at 9
            // and HScrollPos becomes 2.
            do
            {
                if (!(Cell.Children[0].Children[column].LastVisibleDate() < date))
                    break;
                column++;
            }
            while (column < Cell.Children[0].Children.Count);

            // The row index comes from the Calendar list that matches the resource's runtime type,
            // checked as Contact, Location, Task, then the general resource list. IndexOf gives -1
            // for a resource not in that list, and that value reaches VScrollPos unchanged.
            int row = 0;
            if (resource is Contact)
                row = Calendar.ItemContacts.IndexOf(resource as Contact);
            else if (resource is Location)
                row = Calendar.ItemLocations.IndexOf(resource as Location);
            else if (resource is Task)
                row = Calendar.ItemTasks.IndexOf(resource as Task);
            else
                row = Calendar.ItemResources.IndexOf(resource);

            // The horizontal offset is how far the found column lies past visibleCount; the clamp
            // keeps it at 0 when the search stopped at or before that index.
            Calendar.HScrollPos = Math.Max(column - visibleCount, 0);
            Calendar.VScrollPos = row;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Initializes timelines visiblity
        /// </summary>
        private void InitTimelines()
        {
            ResourceViewSettings settings = Calendar.ResourceViewSettings;

            // Timelines counts visible bands from the bottom: 0 hides all three, 1 shows only the
            // bottom, 2 adds the middle, and 3 or more shows all of them.
            TopTimelineVisibility = (settings.Timelines > 2) ? Visibility.Visible : Visibility.Collapsed;
            MiddleTimelineVisibility = (settings.Timelines > 1) ? Visibility.Visible : Visibility.Collapsed;
            BottomTimelineVisibility = (settings.Timelines > 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Creates the layout grid to present the cell of the associated
        /// control's calendar.
        /// </summary>
		private void CreateLayoutGrid()
        {
            ICollection resources = Calendar.GetGroupResources();
            ResourceViewSettings settings = Calendar.ResourceViewSettings;

            // Nothing is built while Calendar.blockCount is nonzero, or before the template has
            // supplied the grid.
            if (Calendar.blockCount != 0 || childrenGrid == null)
                return;

            // Lanes style needs a presenter for every resource, while other styles need at most
            // VisibleRows; for example, 10 resources with VisibleRows 4 give 4 rows. Null or empty
            // resources give 0 rows, which sends every presenter through the removal path below.
            int requiredRows = 0;

            if (resources != null && resources.Count > 0)
            {
                if (settings.ViewStyle == ResourceViewStyle.Lanes)
                {
                    requiredRows = resources.Count;
                }
                else
                {
                    requiredRows = Math.Min(settings.VisibleRows, resources.Count);
                }
            }

            // Save expanded property for each row
            List<bool> expanded = new List<bool>();
            // Expanded states are stored by position: they are read from RealExpanded and written
            // back to Expanded after Arrange. A row therefore takes the state of whatever row held
            // its index before, and rows past the saved count keep their own state.
            if (Cell.Children.Count > 0)
            {
                for (int k = 0; k < Cell.Children.Count; k++)
                {
                    expanded.Add((Cell.Children[k] as ResourceRow).RealExpanded);
                }
            }

            // Cell should update its children
            this.Cell.Arrange();

            // Restore expanded states
            if (Cell.Children.Count > 0)
            {
                for (int k = 0; k < Cell.Children.Count; k++)
                {
                    if (k < expanded.Count)
                    {
                        (Cell.Children[k] as ResourceRow).Expanded = expanded[k];
                    }
                }
            }

            // Coordinate the number of rows and columns
            if (childrenGrid.RowDefinitions.Count != requiredRows)
            {
                // Row definitions are rebuilt only when the count differs, so a refresh with an
                // unchanged row count leaves the grid's rows as they are.
                childrenGrid.RowDefinitions.Clear();
                for (int i = 0; i < requiredRows; i++)
                    childrenGrid.RowDefinitions.Add(new RowDefinition());
            }

            // Create missing cells
            if (requiredRows > children.Count)
            {
                // Growth path: existing presenters are reused and rebound only when their Cell
                // differs from the row at the same index. New presenters come from the row's
                // ContentElement, with Tag pointing at that row. Cell.Children must hold at least
                // requiredRows entries, since it is indexed up to requiredRows - 1.
                for (int i = 0; i < requiredRows; i++)
                {
                    ResourceRowCellPresenter presenter = null;

                    if (i < children.Count)
                    {
                        presenter = children[i] as ResourceRowCellPresenter;
                        if (presenter.Cell != Cell.Children[i])
                            presenter.BindCell(Cell.Children[i]);
                    }
                    else
                    {
                        presenter = (Cell.Children[i].ContentElement()) as ResourceRowCellPresenter;
                        presenter.Tag = Cell.Children[i];
                        childrenGrid.Children.Add(presenter);
                        children.Add(presenter);
                    }
                    // Each presenter is placed in the grid row equal to its index in children.
                    ControlExtensions.SetGridRow(presenter, i);
                }
            }
            else if (requiredRows <= children.Count)
            {
                // Walking from the end lets presenters past requiredRows be removed without
                // shifting the indexes still to be visited; the rest are rebound and placed in
                // their grid row as in the growth path.
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    if (i < requiredRows)
                    {
                        ResourceRowCellPresenter presenter = children[i] as ResourceRowCellPresenter;
                        if (presenter.Cell != Cell.Children[i])
                            presenter.BindCell(Cell.Children[i]);
                        ControlExtensions.SetGridRow(presenter, i);
                    }
                    else
                    {
                        // Removing from both the grid and the list keeps the two collections the
                        // same size.
                        childrenGrid.Children.Remove(children[i]);
                        children.Remove(children[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the children of the associated control's
        /// calendar using its current state.
        /// </summary>
		internal void Refresh(LayoutChangeKind kind, object arg)
        {
            // Refresh does nothing without a cell, or while Calendar.blockCount is nonzero.
            if (Cell == null)
                return;

            if (this.Calendar.blockCount != 0)
                return;

            ResourceViewSettings settings = Calendar.ResourceViewSettings;

            if (kind == LayoutChangeKind.AlignRows)
            {
                CreateLayoutGrid();
                // UpdateLayout forces a synchronous layout pass so the new presenters are measured
                // before the margins and bindings below are set.
                UpdateLayout();
            }

            // AlignRows also enters this block, so a single call both builds and positions the
            // rows.
            if (kind == LayoutChangeKind.RestorePosition || kind == LayoutChangeKind.AlignRows || kind == LayoutChangeKind.ResetVirtualScreen)
            {
                if (Cell.Children != null && Cell.Children.Count > 0)
                {
                    if (settings.ViewStyle == ResourceViewStyle.Lanes)
                    {
                        // The vertical scroll value is cast to int, dropping any fractional part.
                        int curPos = (int)Calendar.GetVScrollBar.Value;

                        // Hide rows (if needed) and move the newly created ones through margins
                        int firstIndex = 0;
                        double topMargin = 0;

                        // i walks the scroll positions, firstIndex tracks the current row
                        // presenter and prevLane the lane within it. When the row's MaxLane is
                        // below prevLane the row is finished: a row that ended above curPos is
                        // collapsed and its margin discarded, and the next row starts at lane 1.
                        // Lanes above curPos add LaneSize to topMargin. For example, with LaneSize
                        // 20, curPos 2 and a first row of MaxLane 3, i = 0 and 1 add 20 each, i =
                        // 2 only advances prevLane, and i = 3 moves on to the second row, leaving
                        // topMargin at 40.
                        int prevLane = 1;
                        for (int i = 0; i < Cell.MaxLaneCount; i++)
                        {
                            // Set rows appearance
                            children[firstIndex].Visibility = Visibility.Visible;

                            if ((children[firstIndex] as ResourceRowCellPresenter).Cell.MaxLane < prevLane)
                            {
                                if (i < curPos)
                                {
                                    children[firstIndex].Visibility = Visibility.Collapsed;
                                    topMargin = 0;
                                }
                                firstIndex++;
                                prevLane = 1;
                            }
                            else
                            {
                                if (i < curPos)
                                {
                                    topMargin += settings.LaneSize;
                                }
                                prevLane++;
                            }
                        }

                        // Move rows up with negative margin value
                        foreach (FrameworkElement element in childrenGrid.Children)
                            element.Margin = new Thickness(element.Margin.Left, -topMargin, element.Margin.Right, topMargin);
                    }
                    else if (settings.ViewStyle == ResourceViewStyle.General)
                    {
                        // General style scrolls by rebinding rather than by margins, so any margin
                        // left over from Lanes style is cleared first.
                        foreach (FrameworkElement element in childrenGrid.Children)
                            element.Margin = new Thickness(0);

                        int curPos = (int)Calendar.GetVScrollBar.Value;
                        // The offset is clamped so the last page stays full: with 10 rows,
                        // VisibleRows 4 and a scroll value of 8, curPos becomes 6. Fewer rows than
                        // VisibleRows give 0.
                        curPos = Math.Min(curPos, Math.Max(Cell.Children.Count - settings.VisibleRows, 0));

                        // Copy new binding data
                        for (int i = 0; i < this.children.Count; i++)
                        {
                            ResourceRowCellPresenter presenter = (this.children[i] as ResourceRowCellPresenter);
                            // Presenter i shows row i + curPos; a presenter whose target row is
                            // past the end keeps its current binding and visibility.
                            if (i + curPos < Cell.Children.Count && presenter.Cell != Cell.Children[i + curPos])
                            {
                                presenter.BindCell(Cell.Children[i + curPos]);
                                presenter.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }

                UpdateTimelines();
            }

            if (kind == LayoutChangeKind.Timelines)
            {
                UpdateTimelines();
            }
        }

        /// <summary>
        /// Refreshes the timelines starting from the calendar's current date.
        /// </summary>
        private void UpdateTimelines()
        {
            // The start is the last bottom-unit boundary at or before Calendar.Date: round up,
            // then step back one unit if the rounding passed the date. For example, 10:07 with a
            // 15-minute unit rounds to 10:15, which is later, so the start is 10:00; 10:15 itself
            // stays 10:15. All three timelines refresh from that start.
            if (BottomTimeline != null)
            {
                TimelineSettings bottomSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;
                DateTime display = Calendar.Date;
                display = TimelineScaling.RoundUpToUnit(display, bottomSettings.Unit, bottomSettings.UnitCount);
                if (display > Calendar.Date)
                    display = TimelineScaling.SubtractUnits(display, bottomSettings.Unit, bottomSettings.UnitCount);
                BottomTimeline.RefreshCells(display);
                MiddleTimeline.RefreshCells(display);
                TopTimeline.RefreshCells(display);
            }
        }
        #endregion

		#region Public properties

        /// <summary>
        /// Identifies the Calendar dependency property.
        /// </summary>
		public static readonly DependencyProperty CalendarProperty = DependencyProperty.Register(Strings.ResourceViewCellPresenter.Property_Calendar, typeof(Calendar), typeof(ResourceViewCellPresenter), null);

        /// <summary>
        /// Identifies the TopTimelineVisibility dependency property.
        /// </summary>
		public static readonly DependencyProperty TopTimelineVisibilityProperty = DependencyProperty.Register(Strings.ResourceViewCellPresenter.Property_TopTimelineVisibility, typeof(Visibility), typeof(ResourceViewCellPresenter), null);

        /// <summary>
        /// Identifies the MiddleTimelineVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty MiddleTimelineVisibilityProperty = DependencyProperty.Register(Strings.ResourceViewCellPresenter.Property_MiddleTimelineVisibility, typeof(Visibility), typeof(ResourceViewCellPresenter), null);

        /// <summary>
        /// Identifies the BottomTimelineVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty BottomTimelineVisibilityProperty = DependencyProperty.Register(Strings.ResourceViewCellPresenter.Property_BottomTimelineVisibility, typeof(Visibility), typeof(ResourceViewCellPresenter), null);

        /// <summary>
        /// Gets the control on which the presenter is laid.
        /// </summary>
		public Calendar Calendar
        {
            get { return (Calendar)GetValue(CalendarProperty); }
            private set { SetValue(CalendarProperty, value); }
        }

        /// <summary>
        /// Gets or sets Visibilty of TopTimeline
        /// </summary>
        public Visibility TopTimelineVisibility
        {
            // Written only by InitTimelines, which the constructor calls, so the value is set
            // before the template binds to it.
            get { return (Visibility)GetValue(TopTimelineVisibilityProperty); }
            private set { SetValue(TopTimelineVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets Visibilty of MiddleTimeline
        /// </summary>
        public Visibility MiddleTimelineVisibility
        {
            get { return (Visibility)GetValue(MiddleTimelineVisibilityProperty); }
            private set { SetValue(MiddleTimelineVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets Visibilty of BottomTimeline
        /// </summary>
        public Visibility BottomTimelineVisibility
        {
            get { return (Visibility)GetValue(BottomTimelineVisibilityProperty); }
            private set { SetValue(BottomTimelineVisibilityProperty, value); }
        }
        #endregion

        #region Internal Properties

        /// <summary>
        /// Underlying cell object.
        /// </summary>
        internal ResourceRow2 Cell { get; set; }

        /// <summary>
        /// Layout grid that holds the rendered presenters.
        /// </summary>
        internal Grid ChildrenGrid { get { return childrenGrid; } }

        /// <summary>
        /// List of rendered child presenters.
        /// </summary>
        internal List<FrameworkElement> ChildrenElements { get { return children; } }
        #endregion
        
        #region Private properties

        /// <summary>
        /// Row presenters in grid-row order; entries are added to and removed from
        /// childrenGrid.Children together.
        /// </summary>
        private List<FrameworkElement> children;
        private Grid childrenGrid;

        // Timelines
        private ResourceViewTimeline TopTimeline, MiddleTimeline, BottomTimeline;

        // State
        private double renderedWidth = 0;
        #endregion
    }
}
