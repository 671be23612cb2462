using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The public surface of the calendar: its schedule, view and date, the settings of each view,
	/// grouping, theme, selections, the events it raises, and the building, scrolling and mouse
	/// handling of the current view.
	/// </summary>
	public partial class Calendar : UserControl
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the Calendar class using the current culture.
		/// </summary>
		public Calendar()
			: this(CultureInfo.CurrentCulture)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Calendar class using the specified culture. The view is
		/// built once the control is loaded.
		/// </summary>
		public Calendar(CultureInfo culture)
		{
			blockCount++;

			bt = culture;
			bs = culture.DateTimeFormat.Clone() as DateTimeFormatInfo;
			by = new Dictionary<Item, ItemLayoutState>();
			cl = new List<HitTestResult>();

			selection = new Selection();
			itemSelection = new ItemSelection();

			monthSettings = new MonthSettings();
			monthRangeSettings = new MonthRangeSettings();
			weekRangeSettings = new WeekRangeSettings();
			timetableSettings = new TimetableSettings();
			listViewSettings = new ListViewSettings();
			resourceViewSettings = new ResourceViewSettings();
			itemSettings = new ItemSettings();
			foreach (CalendarSettings settings in AllSettings)
				settings.Changed += OnSettingsChanged;

			itemContacts = new ResourceCollection<Contact>();
			itemResources = new ResourceCollection<Resource>();
			itemLocations = new ResourceCollection<Location>();
			itemTasks = new ResourceCollection<Task>();

			// The content sits in cell (0,0), the vertical bar in column 1 and the horizontal bar
			// in row 1.
			layoutGrid = new Grid();
			layoutGrid.RowDefinitions.Add(new RowDefinition());
			layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			layoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
			layoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			viewHost = new ContentControl();
			viewHost.HorizontalContentAlignment = HorizontalAlignment.Stretch;
			viewHost.VerticalContentAlignment = VerticalAlignment.Stretch;
			layoutGrid.Children.Add(viewHost);
			// The scroll bars count the rows and columns that the laid-out view leaves out.
			viewHost.SizeChanged += (s, e) => DoScrollRefresh();

			verticalScrollBar = new ScrollBar();
			verticalScrollBar.Orientation = Orientation.Vertical;
			verticalScrollBar.SmallChange = 1;
			verticalScrollBar.Scroll += OnScrollBarScroll;
			ControlExtensions.SetGridColumn(verticalScrollBar, 1);
			layoutGrid.Children.Add(verticalScrollBar);

			horizontalScrollBar = new ScrollBar();
			horizontalScrollBar.Orientation = Orientation.Horizontal;
			horizontalScrollBar.SmallChange = 1;
			horizontalScrollBar.Scroll += OnScrollBarScroll;
			ControlExtensions.SetGridRow(horizontalScrollBar, 1);
			layoutGrid.Children.Add(horizontalScrollBar);

			Content = layoutGrid;
			Focusable = true;

			Schedule = new Schedule();
			TimetableSettings.Dates.Add(Date);
			ApplyTheme(Theme);

			blockCount--;

			// The view is built when the control enters the visual tree, and again each time it
			// is loaded.
			Loaded += (s, e) =>
			{
				bv = true;
				DoCalendarRefresh();
			};
			Unloaded += (s, e) => bv = false;
		}

		#endregion

		#region View building and scrolling

		/// <summary>
		/// Rebuilds the current view: the view factory creates the layout for CurrentView, the
		/// layout arranges its parts and its content element is shown.
		/// </summary>
		internal void DoCalendarRefresh()
		{
			if (!bv || blockCount > 0)
				return;

			OnRebuilding(EventArgs.Empty);

			bq = ViewFactory.CreateView(CurrentView, this, Date) as CalendarViewBase;
			bw = bq != null;
			if (bq == null)
			{
				viewHost.Content = null;
				return;
			}

			bq.Arrange();
			viewHost.Content = bq.ContentElement();

			horizontalScrollBar.Value = 0;
			verticalScrollBar.Value = 0;
			DoScrollRefresh();

			OnRebuilt(EventArgs.Empty);
		}

		/// <summary>
		/// Fits the scroll bars to the rows and columns of the current view that are out of view.
		/// </summary>
		internal void DoScrollRefresh()
		{
			if (bq == null)
				return;

			int hiddenColumns = Math.Max(0, bq.ColumnCount - bq.VisibleColumnCount);
			int hiddenRows = Math.Max(0, bq.RowCount - bq.VisibleRowCount);

			horizontalScrollBar.Maximum = hiddenColumns;
			horizontalScrollBar.ViewportSize = Math.Max(1, bq.VisibleColumnCount);
			horizontalScrollBar.Visibility = hiddenColumns > 0 ? Visibility.Visible : Visibility.Collapsed;

			verticalScrollBar.Maximum = hiddenRows;
			verticalScrollBar.ViewportSize = Math.Max(1, bq.VisibleRowCount);
			verticalScrollBar.Visibility = hiddenRows > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		private void OnScrollBarScroll(object sender, ScrollEventArgs e)
		{
			if (bq == null)
				return;

			bq.ScrollPosition = new Point(horizontalScrollBar.Value, verticalScrollBar.Value);
			ApplyViewAction(sender == horizontalScrollBar ? LayoutChangeKind.HScroll : LayoutChangeKind.UpdateScroll, null);
		}

		/// <summary>
		/// Raises ScrollChanged after a view action, so the layouts that follow the calendar (their
		/// handlers are hooked when the view is built) refresh.
		/// </summary>
		internal void OnScrollChanged(UpdateTypeEventArgs e)
		{
			if (bq is TimetablePresenter)
				((TimetablePresenter)bq).ResizeChildGrids(this, e);
			else if (bq is MonthLayout)
				((MonthLayout)bq).HandleRefresh(this, e);
			else if (bq is ListViewCellGroup)
				((ListViewCellGroup)bq).ListViewSettings_Changed(this, e);
			else if (bq is ResourceWeekRow)
				((ResourceWeekRow)bq).OnCalendarRefresh(this, e);
			else if (bq is ResourceRow2)
				((ResourceRow2)bq).OnScrollChanged(this, e);

			if (ScrollChanged != null)
				ScrollChanged(this, EventArgs.Empty);
		}

		private void OnSettingsChanged(object sender, UpdateTypeEventArgs e)
		{
			if (e.UpdateType == LayoutChangeKind.Full)
				DoCalendarRefresh();
			else
				ApplyViewAction(e.UpdateType, null);
		}

		internal double VScrollPos
		{
			get { return verticalScrollBar.Value; }
			set { verticalScrollBar.Value = Math.Max(verticalScrollBar.Minimum, Math.Min(verticalScrollBar.Maximum, value)); }
		}

		internal double HScrollPos
		{
			get { return horizontalScrollBar.Value; }
			set { horizontalScrollBar.Value = Math.Max(horizontalScrollBar.Minimum, Math.Min(horizontalScrollBar.Maximum, value)); }
		}

		/// <summary>
		/// Gets the element that hit tests and item positions are measured against.
		/// </summary>
		internal FrameworkElement RootVisual
		{
			get { return layoutGrid; }
		}

		/// <summary>
		/// Brings the current view's time range back to the calendar's date after the resource
		/// view was scrolled.
		/// </summary>
		internal void EnsureValidDisplayTime(EventArgs e)
		{
			if (bq != null && (Date < bq.FirstVisibleDate() || Date > bq.LastVisibleDate()))
				DoScrollRefresh();
		}

		#endregion

		#region Theme

		private void ApplyTheme(ThemeType theme)
		{
			CalendarTheme styles = null;
			switch (theme)
			{
				case ThemeType.Standard: styles = CalendarTheme.Standard; break;
				case ThemeType.Windows2003: styles = CalendarTheme.Windows2003; break;
				case ThemeType.Lila: styles = CalendarTheme.Lila; break;
				case ThemeType.Silver: styles = CalendarTheme.Silver; break;
				case ThemeType.Vista: styles = CalendarTheme.Vista; break;
				case ThemeType.Light: styles = CalendarTheme.Light; break;
			}
			if (styles == null)
				return;

			blockCount++;

			ApplyStyle(MonthSettings, styles.Month);
			ApplyStyle(MonthSettings.DaySettings, styles.MonthDaySettings);
			ApplyStyle(MonthSettings.DaySettings.CalendarStyle, styles.MonthDaySettingsStyle);
			ApplyStyle(MonthSettings.DaySettings.HeaderStyle, styles.MonthDaySettingsHeaderStyle);
			ApplyStyle(MonthSettings.CalendarStyle, styles.MonthStyle);
			ApplyStyle(MonthSettings.HeaderStyle, styles.MonthHeaderStyle);
			ApplyStyle(MonthSettings.SubHeaderStyle, styles.MonthSubHeaderStyle);
			ApplyStyle(MonthSettings.PaddingDaysStyle, styles.MonthPaddingDaysStyle);
			ApplyStyle(MonthSettings.PaddingDaysHeaderStyle, styles.MonthPaddingDaysHeaderStyle);
			ApplyStyle(MonthSettings.SelectedElementsStyle, styles.MonthSelectedElementsStyle);
			ApplyStyle(MonthSettings.SelectedElementsHeaderStyle, styles.MonthSelectedElementsHeaderStyle);

			ApplyStyle(MonthRangeSettings, styles.MonthRange);
			ApplyStyle(MonthRangeSettings.CalendarStyle, styles.MonthRangeStyle);
			ApplyStyle(MonthRangeSettings.HeaderStyle, styles.MonthRangeHeaderStyle);

			ApplyStyle(WeekRangeSettings, styles.WeekRange);
			ApplyStyle(WeekRangeSettings.CellSettings, styles.WeekRangeCellSettings);
			ApplyStyle(WeekRangeSettings.CellSettings.CalendarStyle, styles.WeekRangeCellSettingsStyle);
			ApplyStyle(WeekRangeSettings.CellSettings.HeaderStyle, styles.WeekRangeCellSettingsHeaderStyle);
			ApplyStyle(WeekRangeSettings.CalendarStyle, styles.WeekRangeStyle);
			ApplyStyle(WeekRangeSettings.HeaderStyle, styles.WeekRangeHeaderStyle);
			ApplyStyle(WeekRangeSettings.SubHeaderStyle, styles.WeekRangeSubHeaderStyle);
			ApplyStyle(WeekRangeSettings.WeekHeaderStyle, styles.WeekRangeWeekHeaderStyle);
			ApplyStyle(WeekRangeSettings.SelectedElementsStyle, styles.WeekRangeSelectedElementsStyle);
			ApplyStyle(WeekRangeSettings.SelectedElementsHeaderStyle, styles.WeekRangeSelectedElementsHeaderStyle);

			ApplyStyle(ListViewSettings, styles.ListView);
			ApplyStyle(ListViewSettings.CellSettings, styles.ListViewCellSettings);
			ApplyStyle(ListViewSettings.CellSettings.CalendarStyle, styles.ListViewCellSettingsStyle);
			ApplyStyle(ListViewSettings.CellSettings.HeaderStyle, styles.ListViewCellSettingsHeaderStyle);
			ApplyStyle(ListViewSettings.CalendarStyle, styles.ListViewStyle);
			ApplyStyle(ListViewSettings.HeaderStyle, styles.ListViewHeaderStyle);
			ApplyStyle(ListViewSettings.SubHeaderStyle, styles.ListViewSubHeaderStyle);
			ApplyStyle(ListViewSettings.GroupHeaderStyle, styles.ListViewGroupHeaderStyle);
			ApplyStyle(ListViewSettings.SelectedElementsStyle, styles.ListViewSelectedElementsStyle);
			ApplyStyle(ListViewSettings.SelectedElementsHeaderStyle, styles.ListViewSelectedElementsHeaderStyle);

			ApplyStyle(TimetableSettings, styles.Timetable);
			ApplyStyle(TimetableSettings.CellStyle, styles.TimetableCellStyle);
			ApplyStyle(TimetableSettings.CalendarStyle, styles.TimetableStyle);
			ApplyStyle(TimetableSettings.HeaderStyle, styles.TimetableHeaderStyle);
			ApplyStyle(TimetableSettings.SubHeaderStyle, styles.TimetableSubHeaderStyle);
			ApplyStyle(TimetableSettings.WorkTimeCellStyle, styles.TimetableWorkTimeCellStyle);
			ApplyStyle(TimetableSettings.TimelineStyle, styles.TimetableTimelineStyle);
			ApplyStyle(TimetableSettings.SelectedElementsStyle, styles.TimetableSelectedElementsStyle);

			ApplyStyle(ItemSettings, styles.Item);
			ApplyStyle(ItemSettings.CalendarStyle, styles.ItemStyle);
			ApplyStyle(ItemSettings.SelectedItemStyle, styles.ItemSelectedItemStyle);
			ApplyStyle(ItemSettings.PointedItemStyle, styles.ItemPointedItemStyle);
			ApplyStyle(ItemSettings.PointedSelectedItemStyle, styles.ItemPointedSelectedItemStyle);

			ApplyStyle(ResourceViewSettings, styles.ResourceView);
			ApplyStyle(ResourceViewSettings.CalendarStyle, styles.ResourceViewCalendarStyle);
			ApplyStyle(ResourceViewSettings.HeaderStyle, styles.ResourceViewHeaderStyle);
			ApplyStyle(ResourceViewSettings.CellStyle, styles.ResourceViewCellStyle);
			ApplyStyle(ResourceViewSettings.WeekendStyle, styles.ResourceViewWeekendStyle);
			ApplyStyle(ResourceViewSettings.SelectedElementsStyle, styles.ResourceViewSelectedElementsStyle);
			ApplyStyle(ResourceViewSettings.TopTimelineSettings, styles.ResourceViewTopTimelineSettings);
			ApplyStyle(ResourceViewSettings.TopTimelineSettings.CalendarStyle, styles.ResourceViewTopTimelineSettingsStyle);
			ApplyStyle(ResourceViewSettings.MiddleTimelineSettings, styles.ResourceViewMiddleTimelineSettings);
			ApplyStyle(ResourceViewSettings.MiddleTimelineSettings.CalendarStyle, styles.ResourceViewMiddleTimelineSettingsStyle);
			ApplyStyle(ResourceViewSettings.BottomTimelineSettings, styles.ResourceViewBottomTimelineSettings);
			ApplyStyle(ResourceViewSettings.BottomTimelineSettings.CalendarStyle, styles.ResourceViewBottomTimelineSettingsStyle);

			blockCount--;
			DoCalendarRefresh();
		}

		private static void ApplyStyle(FrameworkElement target, Style style)
		{
			if (style != null)
				target.Style = style;
		}

		#endregion

		#region Mouse interaction

		/// <summary>
		/// A press on an item starts moving or resizing it (with the selected items); a press on a
		/// cell selects its time range.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			Focus();

			cq = e.GetPosition(RootVisual);
			ItemVisuals target = HitTest(cq);
			cd = target.ItemElement;

			if (cd != null)
			{
				Item item = cd.Item;
				if (!ItemSelection.Contains(item))
				{
					if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
						ItemSelection.Clear();
					ItemSelection.Add(item);
				}

				Point local = RootVisual.TransformToVisual(cd).Transform(cq);
				bool resizable = IsResizableStart(local, cd);
				isResizingStart = resizable && (ItemOrientation == Orientation.Vertical ? local.Y <= 5 : local.X <= 5);
				isResizingEnd = resizable && !isResizingStart;
				isMoving = !resizable;

				CalendarViewBase cell = target.Cell;
				if (cell != null)
				{
					mouseStart = GetRoundedDate(target.SnapDate, DragMode.Start, cell, true);
					mouseEnd = GetRoundedDate(target.SnapDate, DragMode.End, cell, true);
				}

				ItemConfirmEventArgs start = new ItemConfirmEventArgs(item);
				OnItemStartModifying(start);
				if (start.Confirm && !item.Locked)
				{
					ct = new ItemDragInteraction(ItemSelection.Items, item, RealGroupType, this, true);
					CaptureMouse();
				}
				ApplyViewAction(LayoutChangeKind.ItemSelectorSize, null);
			}
			else if (target.Cell != null && IsClickableCell(target.Cell))
			{
				ItemSelection.Clear();
				CalendarViewBase cell = target.Cell;
				selection.Set(cell.FirstVisibleDate(), cell.LastVisibleDate(), cell.GetResource());
				// The snapped range under the pointer is the anchor of an item created by dragging.
				mouseStart = GetRoundedDate(target.SnapDate, DragMode.Start, cell, true);
				mouseEnd = GetRoundedDate(target.SnapDate, DragMode.End, cell, true);
				CaptureMouse();
				ApplyViewAction(LayoutChangeKind.UpdateSelection, null);
			}
			e.Handled = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.LeftButton != MouseButtonState.Pressed || (ct == null && !IsMouseCaptured))
				return;

			ItemVisuals target = HitTest(e);
			if (target.Cell == null)
				return;
			// A drag from a pressed cell creates an item once the pointer leaves the anchor.
			if (ct == null)
			{
				DateTime pointed = GetRoundedDate(target.SnapDate, DragMode.Start, target.Cell, true);
				if (pointed != mouseStart)
					CreateItem(pointed < mouseStart);
			}
			if (ct != null)
				ct.CommitItemMove(e, target);
		}

		/// <summary>
		/// Creates an appointment over the anchor in the resource of the pressed cell and lets
		/// the pointer resize it, as the WinForms calendar does; ItemCreating can refuse it, and
		/// ItemCreated is raised when the drag is finished; the pointer resizes the start when it
		/// went back from the anchor, else the end.
		/// </summary>
		private void CreateItem(bool resizingStart)
		{
			Item item = new Appointment();
			item.StartTime = mouseStart;
			item.EndTime = mouseEnd;
			Resource[] resources = GetResources(selection.Resource);
			if (resources[0] != null)
				item.Contacts.Add((Contact)resources[0]);
			if (resources[1] != null)
				item.Resources.Add(resources[1]);
			if (resources[2] != null)
				item.Location = (Location)resources[2];
			if (resources[3] != null)
				item.Task = (Task)resources[3];

			ItemConfirmEventArgs create = new ItemConfirmEventArgs(item);
			OnItemCreating(create);
			if (!create.Confirm)
			{
				ReleaseMouseCapture();
				return;
			}

			Schedule.Items.Add(item);
			ItemSelection.Clear();
			ItemSelection.Add(item);
			onCanCreateItemRaised = true;
			isResizingStart = resizingStart;
			isResizingEnd = !resizingStart;
			ct = new ItemDragInteraction(ItemSelection.Items, item, RealGroupType, this, true);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (ct != null)
				ct.FinishModification();
			EndInteraction();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Key == Key.Escape && ct != null)
			{
				ct.OnCancel();
				// An item created by this drag is taken out again.
				if (onCanCreateItemRaised)
				{
					Schedule.Items.Remove(ItemSelection.Items[0]);
					ItemSelection.Clear();
				}
				EndInteraction();
				e.Handled = true;
			}
		}

		private void EndInteraction()
		{
			ct = null;
			onCanCreateItemRaised = false;
			isMoving = false;
			isResizingStart = false;
			isResizingEnd = false;
			isDragSuppressed = false;
			ReleaseMouseCapture();
		}

		/// <summary>
		/// Gets or sets the interaction (item move or resize) in progress.
		/// </summary>
		internal CalendarInteraction Tool
		{
			get { return ct; }
			set { ct = value; }
		}

		internal bool IsRescheduleRecurrenceKeyToggled
		{
			get { return (Keyboard.Modifiers & rescheduleRecurrenceKey) == rescheduleRecurrenceKey; }
		}

		internal bool IsItemChangeReferenceKeyToggled
		{
			get { return (Keyboard.Modifiers & itemChangeResourceKey) == itemChangeResourceKey; }
		}

		/// <summary>
		/// The list lanes the dragged items take.
		/// </summary>
		internal List<int> GetGroupInfo(Item[] items, MouseEventArgs e)
		{
			List<int> lanes = new List<int>();
			foreach (Item item in items)
				lanes.Add(GetViewData(item).ListLane);
			return lanes;
		}

		/// <summary>
		/// The resource an item takes when it is dragged onto the row or column of another one.
		/// </summary>
		internal List<Resource> GetLastResourcesFromReferenceHierarchy(Item item, Resource resource)
		{
			return new List<Resource> { resource };
		}

		#endregion

		#region Helpers the views call

		/// <summary>
		/// Gets the date formats of the calendar's culture.
		/// </summary>
		internal DateTimeFormatInfo GetFormatInfo()
		{
			return bs ?? bt.DateTimeFormat;
		}

		/// <summary>
		/// Gets the resources the current grouping shows, or null without grouping.
		/// </summary>
		internal ICollection GetGroupResources()
		{
			switch (RealGroupType)
			{
				case GroupType.GroupByContacts: return ItemContacts;
				case GroupType.GroupByResources: return ItemResources;
				case GroupType.GroupByLocations: return ItemLocations;
				case GroupType.GroupByTasks: return ItemTasks;
			}
			return null;
		}

		/// <summary>
		/// Gets the grouping in effect: the month and week views show no groups.
		/// </summary>
		internal GroupType RealGroupType
		{
			get
			{
				if (CurrentView == CalendarView.MonthRange || CurrentView == CalendarView.SingleMonth ||
					CurrentView == CalendarView.WeekRange)
				{
					if (GroupTypeBehavior == true)
						return GroupType.None;
				}
				return GroupType;
			}
		}

		internal string GetItemTooltip(Item item)
		{
			return item.HeaderText;
		}

		internal CalendarStyle GetItemStyle(Item item)
		{
			return null;
		}

		internal CalendarStyle GetSelectedItemStyle(Item item)
		{
			return null;
		}

		/// <summary>
		/// Items the schedule hides are not shown.
		/// </summary>
		internal bool IsHiddenItem(Item item)
		{
			return Schedule.HiddenItems.Contains(item);
		}

		internal Visibility GetVisibilityFromBool(bool visible)
		{
			return visible ? Visibility.Visible : Visibility.Collapsed;
		}

		#endregion

		#region Events

		internal void OnItemStartModifying(ItemConfirmEventArgs e)
		{
			if (ItemStartModifying != null)
				ItemStartModifying(this, e);
		}

		internal void OnItemModifying(ItemModifyConfirmEventArgs e)
		{
			if (!disableModifyEvents && ItemModifying != null)
				ItemModifying(this, e);
		}

		internal void OnItemModified(ItemModifiedEventArgs e)
		{
			if (ItemModified != null)
				ItemModified(this, e);
		}

		internal void OnItemModificationCanceled(ItemEventArgs e)
		{
			if (ItemModificationCanceled != null)
				ItemModificationCanceled(this, e);
		}

		internal void OnItemCreating(ItemConfirmEventArgs e)
		{
			if (ItemCreating != null)
				ItemCreating(this, e);
		}

		internal void OnItemCreated(ItemEventArgs e)
		{
			if (ItemCreated != null)
				ItemCreated(this, e);
		}

		internal void OnItemPresenterCreated(ItemPresenterEventArgs e)
		{
			if (ItemPresenterCreated != null)
				ItemPresenterCreated(this, e);
		}

		internal void OnCellPresenterCreating(CellPresenterCreatingEventArgs e)
		{
			if (CellPresenterCreating != null)
				CellPresenterCreating(this, e);
		}

		internal void OnCellPresenterCreated(CellPresenterEventArgs e)
		{
			if (CellPresenterCreated != null)
				CellPresenterCreated(this, e);
		}

		private void OnRebuilding(EventArgs e)
		{
			if (Rebuilding != null)
				Rebuilding(this, e);
		}

		private void OnRebuilt(EventArgs e)
		{
			if (Rebuilt != null)
				Rebuilt(this, e);
		}

		internal void RaiseCellClick(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks, int index)
		{
			if (CellClick != null)
				CellClick(this, new DateEventArgs(date, bounds, left, middle, right, clicks));
		}

		internal void NotifyHeadCellClick(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks)
		{
			if (ResourceViewTopTimelineClick != null)
				ResourceViewTopTimelineClick(this, new DateEventArgs(date, bounds, left, middle, right, clicks));
		}

		internal void NotifyMidHeadCellClick(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks)
		{
			if (ResourceViewMiddleTimelineClick != null)
				ResourceViewMiddleTimelineClick(this, new DateEventArgs(date, bounds, left, middle, right, clicks));
		}

		internal void NotifyBottomHeadCellClick(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks)
		{
			if (ResourceViewBottomTimelineClick != null)
				ResourceViewBottomTimelineClick(this, new DateEventArgs(date, bounds, left, middle, right, clicks));
		}

		internal void HandleTimelineTopHeaderMouseDown(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks)
		{
			NotifyHeadCellClick(date, bounds, left, middle, right, clicks);
		}

		internal void HandleTimelineMiddleHeaderMouseDown(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks)
		{
			NotifyMidHeadCellClick(date, bounds, left, middle, right, clicks);
		}

		internal void HandleTimelineBottomHeaderMouseDown(DateTime date, Rect bounds, MouseButtonState left,
			MouseButtonState middle, MouseButtonState right, int clicks)
		{
			NotifyBottomHeadCellClick(date, bounds, left, middle, right, clicks);
		}

		/// <summary>
		/// Raised when the user starts moving or resizing an item; set Confirm to false to prevent it.
		/// </summary>
		public event EventHandler<ItemConfirmEventArgs> ItemStartModifying;

		/// <summary>
		/// Raised while an item is moved or resized; set Confirm to false to reject the change.
		/// </summary>
		public event EventHandler<ItemModifyConfirmEventArgs> ItemModifying;

		/// <summary>
		/// Raised when the user has moved or resized an item.
		/// </summary>
		public event EventHandler<ItemModifiedEventArgs> ItemModified;

		/// <summary>
		/// Raised when a move or resize of an item was canceled.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemModificationCanceled;

		/// <summary>
		/// Raised before an item the user drags over cells is created; set Confirm to false to
		/// prevent it.
		/// </summary>
		public event EventHandler<ItemConfirmEventArgs> ItemCreating;

		/// <summary>
		/// Raised when the user has created an item.
		/// </summary>
		public event EventHandler<ItemEventArgs> ItemCreated;

		/// <summary>
		/// Raised when a presenter of an item was created.
		/// </summary>
		public event EventHandler<ItemPresenterEventArgs> ItemPresenterCreated;

		/// <summary>
		/// Raised before a cell presenter is created; a handler may supply its own presenter.
		/// </summary>
		public event EventHandler<CellPresenterCreatingEventArgs> CellPresenterCreating;

		/// <summary>
		/// Raised when a cell presenter was created.
		/// </summary>
		public event EventHandler<CellPresenterEventArgs> CellPresenterCreated;

		/// <summary>
		/// Raised before the current view is rebuilt.
		/// </summary>
		public event EventHandler Rebuilding;

		/// <summary>
		/// Raised after the current view was rebuilt.
		/// </summary>
		public event EventHandler Rebuilt;

		/// <summary>
		/// Raised after the view was scrolled or refreshed.
		/// </summary>
		public event EventHandler ScrollChanged;

		/// <summary>
		/// Raised when a cell header is clicked.
		/// </summary>
		public event EventHandler<DateEventArgs> CellClick;

		/// <summary>
		/// Raised when a segment of the resource view's top timeline is clicked.
		/// </summary>
		public event EventHandler<DateEventArgs> ResourceViewTopTimelineClick;

		/// <summary>
		/// Raised when a segment of the resource view's middle timeline is clicked.
		/// </summary>
		public event EventHandler<DateEventArgs> ResourceViewMiddleTimelineClick;

		/// <summary>
		/// Raised when a segment of the resource view's bottom timeline is clicked.
		/// </summary>
		public event EventHandler<DateEventArgs> ResourceViewBottomTimelineClick;

		#endregion

		#region Dependency properties

		/// <summary>
		/// Identifies the CurrentView dependency property.
		/// </summary>
		public static readonly DependencyProperty CurrentViewProperty =
			DependencyProperty.Register("CurrentView", typeof(CalendarView), typeof(Calendar),
				new PropertyMetadata(CalendarView.SingleMonth, OnViewChanged));

		/// <summary>
		/// Identifies the Date dependency property.
		/// </summary>
		public static readonly DependencyProperty DateProperty =
			DependencyProperty.Register("Date", typeof(DateTime), typeof(Calendar),
				new PropertyMetadata(DateTime.Today, OnViewChanged));

		/// <summary>
		/// Identifies the EndDate dependency property.
		/// </summary>
		public static readonly DependencyProperty EndDateProperty =
			DependencyProperty.Register("EndDate", typeof(DateTime), typeof(Calendar),
				new PropertyMetadata(DateTime.Today.AddDays(30), OnViewChanged));

		/// <summary>
		/// Identifies the GroupType dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupTypeProperty =
			DependencyProperty.Register("GroupType", typeof(GroupType), typeof(Calendar),
				new PropertyMetadata(GroupType.None, OnViewChanged));

		/// <summary>
		/// Identifies the Theme dependency property.
		/// </summary>
		public static readonly DependencyProperty ThemeProperty =
			DependencyProperty.Register("Theme", typeof(ThemeType), typeof(Calendar),
				new PropertyMetadata(ThemeType.Standard, OnThemeChanged));

		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Calendar)d).DoCalendarRefresh();
		}

		private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Calendar)d).ApplyTheme((ThemeType)e.NewValue);
		}

		/// <summary>
		/// Gets or sets the view the calendar shows.
		/// </summary>
		public CalendarView CurrentView
		{
			get { return (CalendarView)GetValue(CurrentViewProperty); }
			set { SetValue(CurrentViewProperty, value); }
		}

		/// <summary>
		/// Gets or sets the date the views start from.
		/// </summary>
		public DateTime Date
		{
			get { return (DateTime)GetValue(DateProperty); }
			set { SetValue(DateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the end of the time range the resource view shows.
		/// </summary>
		public DateTime EndDate
		{
			get { return (DateTime)GetValue(EndDateProperty); }
			set { SetValue(EndDateProperty, value); }
		}

		/// <summary>
		/// Gets or sets how the views group or filter items by their contacts, resources,
		/// locations or tasks.
		/// </summary>
		public GroupType GroupType
		{
			get { return (GroupType)GetValue(GroupTypeProperty); }
			set { SetValue(GroupTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the predefined theme of the calendar.
		/// </summary>
		public ThemeType Theme
		{
			get { return (ThemeType)GetValue(ThemeProperty); }
			set { SetValue(ThemeProperty, value); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the schedule whose items the calendar shows.
		/// </summary>
		public Schedule Schedule
		{
			get { return schedule; }
			set
			{
				if (value == null || schedule == value)
					return;
				// The view follows the items added, removed, changed or undone in the schedule.
				if (schedule != null)
				{
					schedule.Changed -= OnScheduleChanged;
					schedule.ItemStartTimeChanged -= OnScheduleItemChanged;
					schedule.ItemEndTimeChanged -= OnScheduleItemChanged;
					schedule.ItemVisualsChanged -= OnScheduleItemChanged;
					schedule.ItemResourceChanged -= OnScheduleItemChanged;
				}
				schedule = value;
				schedule.Changed += OnScheduleChanged;
				schedule.ItemStartTimeChanged += OnScheduleItemChanged;
				schedule.ItemEndTimeChanged += OnScheduleItemChanged;
				schedule.ItemVisualsChanged += OnScheduleItemChanged;
				schedule.ItemResourceChanged += OnScheduleItemChanged;
				by.Clear();
				ItemSelection.Clear();
				DoCalendarRefresh();
			}
		}

		private void OnScheduleChanged(object sender, EventArgs e)
		{
			ApplyViewAction(ItemChangeKind, null);
		}

		private void OnScheduleItemChanged(object sender, ItemEventArgs e)
		{
			ApplyViewAction(ItemChangeKind, e.Item);
		}

		/// <summary>
		/// Gets the change after which the current view lays its items out again: the list columns
		/// and the resource rows read kinds of their own, the cell grids any kind.
		/// </summary>
		internal LayoutChangeKind ItemChangeKind
		{
			get
			{
				if (CurrentView == CalendarView.List)
					return LayoutChangeKind.InvalidateItems;
				if (CurrentView == CalendarView.ResourceView)
					return LayoutChangeKind.UpdateItems;
				return LayoutChangeKind.Change;
			}
		}

		public MonthSettings MonthSettings { get { return monthSettings; } }
		public MonthRangeSettings MonthRangeSettings { get { return monthRangeSettings; } }
		public WeekRangeSettings WeekRangeSettings { get { return weekRangeSettings; } }
		public TimetableSettings TimetableSettings { get { return timetableSettings; } }
		public ListViewSettings ListViewSettings { get { return listViewSettings; } }
		public ResourceViewSettings ResourceViewSettings { get { return resourceViewSettings; } }
		public ItemSettings ItemSettings { get { return itemSettings; } }

		private IEnumerable<CalendarSettings> AllSettings
		{
			get
			{
				return new CalendarSettings[] { monthSettings, monthRangeSettings, weekRangeSettings,
					timetableSettings, listViewSettings, resourceViewSettings, itemSettings };
			}
		}

		/// <summary>
		/// Gets the contacts the views group or filter items by.
		/// </summary>
		public ResourceCollection<Contact> ItemContacts { get { return itemContacts; } }

		/// <summary>
		/// Gets the resources the views group or filter items by.
		/// </summary>
		public ResourceCollection<Resource> ItemResources { get { return itemResources; } }

		/// <summary>
		/// Gets the locations the views group or filter items by.
		/// </summary>
		public ResourceCollection<Location> ItemLocations { get { return itemLocations; } }

		/// <summary>
		/// Gets the tasks the views group or filter items by.
		/// </summary>
		public ResourceCollection<Task> ItemTasks { get { return itemTasks; } }

		/// <summary>
		/// Gets the selected time ranges.
		/// </summary>
		public Selection Selection { get { return selection; } }

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		public ItemSelection ItemSelection { get { return itemSelection; } }

		/// <summary>
		/// Gets or sets whether items can be edited in place.
		/// </summary>
		public bool AllowInplaceEdit { get; set; }

		/// <summary>
		/// Gets or sets whether items keep their order in the lanes instead of being sorted.
		/// </summary>
		public bool KeepItemOrder { get; set; }

		/// <summary>
		/// Gets or sets whether the selected time range is shown in a tooltip.
		/// </summary>
		public bool ShowSelectionToolTips { get; set; }

		/// <summary>
		/// Gets or sets the format of the dates in the selection tooltips.
		/// </summary>
		public string SelectionToolTipFormat { get; set; } = "g";

		/// <summary>
		/// Gets or sets whether the occurrences of recurring items are shown.
		/// </summary>
		public bool ExpandRecurrences { get; set; } = true;

		/// <summary>
		/// Gets the number of weeks the week range view shows.
		/// </summary>
		internal int VisibleWeekCount
		{
			get { return CalendarSettings.Clamp(WeekRangeSettings.VisibleRows, 1, 1000); }
		}

		/// <summary>
		/// Gets the day that precedes the first day of the week, the second day of a weekend that
		/// ends a week.
		/// </summary>
		internal DayOfWeek SecondWeekendDay
		{
			get { return (DayOfWeek)(((int)GetFormatInfo().FirstDayOfWeek + 6) % 7); }
		}

		#endregion

		#region Fields

		// The current view layout; null until the view is built.
		internal CalendarViewBase bq;
		// The date formats and the culture of the calendar.
		private DateTimeFormatInfo bs;
		private CultureInfo bt;
		// Whether the control is loaded and whether a view is built.
		private bool bv;
		private bool bw;
		// The layout state of each shown item.
		private Dictionary<Item, ItemLayoutState> by;
		// The item presenter pressed last, the hit test results and the position of the press.
		private ItemPresenter cd;
		private List<HitTestResult> cl;
		private Point cq;
		// The resize band of the pressed item presenter.
		private FrameworkElement cs;
		// The interaction in progress.
		private CalendarInteraction ct;
		// The depth of nested view actions.
		private int l;

		internal int blockCount;
		internal bool isDragSuppressed;
		internal bool isMoving;
		internal bool isResizingStart;
		internal bool isResizingEnd;
		internal bool disableModifyEvents;
		internal bool onCanCreateItemRaised;
		internal bool dontSetCellElement;
		internal DateTime mouseStart;
		internal DateTime mouseEnd;
		internal Schedule schedule;
		internal ScrollBar verticalScrollBar;
		internal ScrollBar horizontalScrollBar;

		private readonly Grid layoutGrid;
		private readonly ContentControl viewHost;
		private readonly Selection selection;
		private readonly ItemSelection itemSelection;
		private readonly MonthSettings monthSettings;
		private readonly MonthRangeSettings monthRangeSettings;
		private readonly WeekRangeSettings weekRangeSettings;
		private readonly TimetableSettings timetableSettings;
		private readonly ListViewSettings listViewSettings;
		private readonly ResourceViewSettings resourceViewSettings;
		private readonly ItemSettings itemSettings;
		private readonly ResourceCollection<Contact> itemContacts;
		private readonly ResourceCollection<Resource> itemResources;
		private readonly ResourceCollection<Location> itemLocations;
		private readonly ResourceCollection<Task> itemTasks;
		private ModifierKeys rescheduleRecurrenceKey = ModifierKeys.None;
		private ModifierKeys itemChangeResourceKey = ModifierKeys.None;

		#endregion
	}
}
