/*
 * Builds and lays out the WPF presenter elements that draw calendar items inside a Grid of date
 * cells, and positions the Border marks that show selected time ranges. Two pipelines share the
 * same steps. Simple items go UpdateItems/RebuildItems → CreateItemMaybe → CreateItem →
 * UpdateItemLanes. Timetable and resource-view items go UpdateTimetableItems/RebuildTimetableItems
 * → CreateTimetableItem or UpdateTimetableItemPosition → UpdateTimetableItemCollisions. Each
 * pipeline first spans a presenter over the cells whose date range meets the item, then places it
 * in a lane with a first-fit search over a list of TimeRanges, and then turns lane and time
 * offsets into margins. Presenters must exist before the lane or collision pass runs. The icon
 * images loaded once in the constructor and the maxLane value are the only state kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Apart from the cached images, the two icon margins and maxLane, everything this class works
	/// on comes in through method parameters: the calendar, the grid and the caller's item list.
	/// </summary>
	internal class ItemProcessor
	{
		public ItemProcessor()
		{
			// Initialize image sources.
			this.leftImageSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/ArrowLeft.png",
					Assembly.GetExecutingAssembly().GetName().Name)));
			this.rightImageSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/ArrowRight.png",
					Assembly.GetExecutingAssembly().GetName().Name)));
			this.topImageSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/ArrowUp.png",
					Assembly.GetExecutingAssembly().GetName().Name)));
			this.bottomImageSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/ArrowDown.png",
					Assembly.GetExecutingAssembly().GetName().Name)));
			this.reminderSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/Reminder.png",
					Assembly.GetExecutingAssembly().GetName().Name)));
			this.recurrenceSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/Recurrence.png",
					Assembly.GetExecutingAssembly().GetName().Name)));
			this.recurrenceExSource =
				new BitmapImage(new Uri(String.Format(
					"pack://application:,,,/{0};component/Resources/RecurrenceEx.png",
					Assembly.GetExecutingAssembly().GetName().Name)));

			// Starting gaps for the reminder and recurrence icons: 4 px along the item's length,
			// either from the left or from the top. Thickness is a struct, so the locals in
			// SetElementBorderThickness that copy these values can grow without changing the
			// fields.
			this.marginHorizontal = new Thickness(4, 0, 0, 0);
			this.marginVertical = new Thickness(0, 4, 0, 0);
		}

		/// <summary>
		/// Highest lane index given out by the last UpdateTimetableItemCollisions pass. It is reset
		/// to 0 at the start of each pass and feeds the right margin in the resource-view lanes
		/// style.
		/// </summary>
		private int maxLane;

		public int MaxLane
		{
			get { return this.maxLane; }
		}

		/// <summary>
		/// Counts how many lanes the item can widen across, starting with its own lane and walking
		/// upward until the first lane whose ranges meet [start, end]. Example: the item sits in
		/// lane 1 of four lanes, lane 2 is free and lane 3 is busy, so the result is 2. It is
		/// called only after every lane has been assigned, so it sees the final occupancy.
		/// </summary>
		private int GetCollisionSpan(
			ItemAttachedData data, List<TimeRanges> occupied,
			DateTime start, DateTime end)
		{
			int span = 1;
			for (int k = data.ActualListLane + 1; k < occupied.Count; k++)
			{
				if (occupied[k].Intersects(start, end)) break;
				else span++;
			}
			return span;
		}

		Thickness marginHorizontal;
		Thickness marginVertical;

		/// <summary>
		/// Decides whether each end of this segment gets a closing border, then sets the matching
		/// arrow visibility. It also pushes the recurrence and reminder icons past the start arrow,
		/// and pushes the reminder past the recurrence icon. A cap is drawn when the item really
		/// starts or ends inside this segment's end cell and that cell's row or column definition
		/// has no tag. CapIncompleteSegments forces every cap on.
		/// </summary>
		public void SetElementBorderThickness(
			Calendar calendar, ItemPresenter info, Orientation viewOrientation,
			Orientation itemOrientation, Grid grid)
		{
			info.Orientation = itemOrientation;

			// The previous flags are kept so the costly style reapply at the end runs only when
			// one of them actually changed.
			bool oldDrawTopBorder = info.DrawTopBorder;
			bool oldDrawBottomBorder = info.DrawBottomBorder;
			bool oldDrawLeftBorder = info.DrawLeftBorder;
			bool oldDrawRightBorder = info.DrawRightBorder;

			if (itemOrientation == Orientation.Vertical)
			{
				// Example: the start cell covers 9:00–10:00. An item starting at 9:30 gets a top
				// border. An item starting at 8:00 continues from an earlier segment, so it gets
				// no top border unless caps are forced.
				info.DrawTopBorder =
					(info.Item.StartTime >= info.StartCell.GetFirstDate() &&
					Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(info.StartElement)]) == null)
					|| calendar.ItemSettings.CapIncompleteSegments;

				info.StartArrowImageVisibility =
					calendar.CalcArrowImageVisibility(info.DrawTopBorder);

				info.DrawBottomBorder =
					(info.Item.EndTime <= info.EndCell.GetLastDate() &&
					Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(info.EndElement)]) == null)
					|| calendar.ItemSettings.CapIncompleteSegments;

				info.EndArrowImageVisibility =
					calendar.CalcArrowImageVisibility(info.DrawBottomBorder);

				Thickness marginRecurrence = this.marginVertical;
				Thickness marginReminder = this.marginVertical;

				// A non-null arrow source means an arrow is drawn at the start. Both icons shift
				// down by the arrow's height so they don't overlap it. Example: a 10 px arrow
				// moves both top margins from 4 to 14.
				if (info.StartArrowImage.Source != null)
				{
					marginRecurrence.Top +=
						Interop.GetImageHeight(this.topImageSource);
					marginReminder.Top +=
						Interop.GetImageHeight(this.topImageSource);
				}

				// The reminder sits after the recurrence icon, plus 1 px of spacing. Example: with
				// no arrow and a 12 px recurrence icon, the reminder's top margin is 4 + 12 + 1 =
				// 17.
				if (info.Item.Recurrence != null)
				{
					marginReminder.Top +=
						Interop.GetImageHeight(this.recurrenceSource) + 1;
				}

				info.ReminderImage.Margin = marginReminder;
				info.RecurrenceImage.Margin = marginRecurrence;
			}
			else
			{
				info.DrawLeftBorder =
					(info.Item.StartTime >= info.StartCell.GetFirstDate() &&
					Interop.GetTag(grid.ColumnDefinitions[Interop.GetGridColumn(info.StartElement)]) == null)
					|| calendar.ItemSettings.CapIncompleteSegments;

				info.StartArrowImageVisibility =
					calendar.CalcArrowImageVisibility(info.DrawLeftBorder);

				info.DrawRightBorder =
					(info.Item.EndTime <= info.EndCell.GetLastDate() &&
					Interop.GetTag(grid.ColumnDefinitions[Interop.GetGridColumn(info.EndElement)]) == null)
					|| calendar.ItemSettings.CapIncompleteSegments;

				info.EndArrowImageVisibility =
					calendar.CalcArrowImageVisibility(info.DrawRightBorder);

				Thickness marginRecurrence = this.marginHorizontal;
				Thickness marginReminder = this.marginHorizontal;

				if (info.StartArrowImage.Source != null)
				{
					marginRecurrence.Left +=
						Interop.GetImageWidth(this.leftImageSource);
					marginReminder.Left +=
						Interop.GetImageWidth(this.leftImageSource);
				}

				if (info.Item.Recurrence != null)
				{
					marginReminder.Left +=
						Interop.GetImageWidth(this.recurrenceSource) + 1;
				}

				info.ReminderImage.Margin = marginReminder;
				info.RecurrenceImage.Margin = marginRecurrence;
			}

			// Only one pair of flags can change per call, top/bottom or left/right depending on
			// orientation. The style is reapplied only on a change, so unchanged segments keep
			// their current style.
			if (oldDrawBottomBorder != info.DrawBottomBorder
				|| oldDrawTopBorder != info.DrawTopBorder
				|| oldDrawLeftBorder != info.DrawLeftBorder
				|| oldDrawRightBorder != info.DrawRightBorder)
				Utilities.ApplyItemStyle(calendar, info);
		}

		/// <summary>
		/// Takes every presenter, and its projection border if it has one, out of the grid. The
		/// list itself is left as it is; both rebuild methods replace it afterwards. A null list
		/// does nothing.
		/// </summary>
		public void RemoveItemElements(
			List<FrameworkElement> itemCollection, Grid grid)
		{
			if (itemCollection != null)
			{
				for (int k = 0; k < itemCollection.Count; k++)
				{
					ItemPresenter presenter = itemCollection[k] as ItemPresenter;
					if (presenter.Projection != null)
					{
						grid.Children.Remove(presenter.Projection);
					}
					itemCollection[k].Effect = null;
					grid.Children.Remove(itemCollection[k]);
				}
			}
		}

		/// <summary>
		/// Brings each presenter's Selected flag in line with calendar.ItemSelection and restyles
		/// only the presenters whose flag changed. Selected items go to z-index 1 and unselected
		/// ones to 0. Their projections go to -1 and -2 respectively, so a projection always stays
		/// below the items.
		/// </summary>
		public void UpdateItemSelection(
			Calendar calendar, ref List<FrameworkElement> itemCollection)
		{
			if (itemCollection != null)
			{
				foreach (FrameworkElement item in itemCollection)
				{
					var presenter = item as ItemPresenter;
					var selected = calendar.ItemSelection.Contains(presenter.Item);

					if (selected != presenter.Selected)
					{
						presenter.Selected = selected;

						if (presenter.Selected)
						{
							Interop.SetZIndex(item, 1);
							if (presenter.Projection != null)
							{
								Interop.SetZIndex(presenter.Projection, -1);
							}
						}
						else
						{
							Interop.SetZIndex(item, 0);
							if (presenter.Projection != null)
							{
								Interop.SetZIndex(presenter.Projection, -2);
							}
						}

						Utilities.ApplyItemStyle(calendar, presenter);
					}
				}
			}
		}

		/// <summary>
		/// Pixel distance from the leading edge of the start cell to the item's start time, scaled
		/// by the share of the cell's time that comes before it. The length of the cell's column or
		/// row is reduced by the given margins. Example: a 60 px cell for 9:00–10:00 and a start at
		/// 9:15 give 0.25 × 60 = 15.
		/// </summary>
		private double StartSnapOffset(
			Calendar calendar,
			FrameworkElement element, Grid grid, Thickness margin)
		{
			Orientation order = calendar.ItemOrientation;
			ItemPresenter info = element as ItemPresenter;
			double span = order == Orientation.Horizontal
				? grid.ColumnDefinitions[Interop.GetGridColumn(info.StartElement)].ActualWidth -
					(margin.Left + margin.Right)
				: grid.RowDefinitions[Interop.GetGridRow(info.StartElement)].ActualHeight -
					(margin.Top + margin.Bottom);
			DateTime firstDate = info.StartCell.GetFirstDate();
			DateTime lastDate = info.StartCell.GetLastDate();

			return ((double)(info.Item.StartTime.Ticks - firstDate.Ticks) /
					(double)(lastDate.Ticks - firstDate.Ticks)) * span;
		}

		/// <summary>
		/// Mirror of StartSnapOffset, measured from the item's end time to the trailing edge of the
		/// end cell. Example: an end at 9:45 in a 60 px 9:00–10:00 cell gives an offset of 45 and a
		/// return value of 60 − 45 = 15.
		/// </summary>
		private double EndSnapOffset(
			Calendar calendar,
			FrameworkElement element, Grid grid, Thickness margin)
		{
			Orientation order = calendar.ItemOrientation;
			ItemPresenter info = element as ItemPresenter;
			double span = order == Orientation.Horizontal
				? grid.ColumnDefinitions[Interop.GetGridColumn(info.EndElement)].ActualWidth -
					(margin.Left + margin.Right)
				: grid.RowDefinitions[Interop.GetGridRow(info.EndElement)].ActualHeight -
					(margin.Top + margin.Bottom);
			DateTime firstDate = info.EndCell.GetFirstDate();
			DateTime lastDate = info.EndCell.GetLastDate();

			DateTime endTime = info.Item.EndTime;
			double offset = ((double)(endTime.Ticks - firstDate.Ticks) / (double)(lastDate.Ticks - firstDate.Ticks)) * span;

			return span - offset;
		}

		/// <summary>
		/// Gives the start time used for collision checks. With snapping, it is the item start
		/// clamped to no earlier than the start cell. Without snapping, it is the start of the
		/// whole cell, so collisions are judged per cell: items at 9:00–9:10 and 9:20–9:30 in one
		/// hour cell then collide.
		/// </summary>
		private DateTime GetStartElementTime(ItemPresenter info, Calendar calendar)
		{
			DateTime start;
			if (calendar.IsSnapping)
			{
				if (info.Item.StartTime >= info.StartCell.GetFirstDate())
					start = info.Item.StartTime;
				else
					start = info.StartCell.GetFirstDate();
			}
			else start = info.StartCell.GetFirstDate();

			// && binds tighter than ||, so this reads as (Timetable with its padding shown) or
			// (ResourceView with its padding shown). Padding always widens the range to the full
			// cell.
			if (calendar.CurrentView == CalendarView.Timetable && calendar.TimetableSettings.ShowPadding
				|| calendar.CurrentView == CalendarView.ResourceView && calendar.ResourceViewSettings.ShowPadding)
				start = info.StartCell.GetFirstDate();

			return start;
		}

		/// <summary>
		/// Mirror of GetStartElementTime for the end. With snapping, the item end is clamped to no
		/// later than the end cell's last date. Without snapping or with padding, the full end cell
		/// is used.
		/// </summary>
		private DateTime GetEndElementTime(ItemPresenter info, Calendar calendar)
		{
			DateTime end;
			if (calendar.IsSnapping)
			{
				if (info.Item.EndTime <= info.EndCell.GetLastDate())
					end = info.Item.EndTime;
				else
					end = info.EndCell.GetLastDate();
			}
			else end = info.EndCell.GetLastDate();

			if (calendar.CurrentView == CalendarView.Timetable && calendar.TimetableSettings.ShowPadding
				|| calendar.CurrentView == CalendarView.ResourceView && calendar.ResourceViewSettings.ShowPadding)
				end = info.EndCell.GetLastDate();

			return end;
		}

		/// <summary>
		/// Copies background, border thickness and brush from the current view's
		/// SelectedElementsStyle. For views other than ResourceView and Timetable the border is
		/// left untouched.
		/// </summary>
		private void ApplySelectionStyle(Calendar c, Border b)
		{
			if (c.CurrentView == CalendarView.ResourceView)
			{
				b.Background = c.ResourceViewSettings.SelectedElementsStyle.Background;
				b.BorderThickness = c.ResourceViewSettings.SelectedElementsStyle.BorderThickness;
				b.BorderBrush = c.ResourceViewSettings.SelectedElementsStyle.BorderBrush;
			}
			if (c.CurrentView == CalendarView.Timetable)
			{
				b.Background = c.TimetableSettings.SelectedElementsStyle.Background;
				b.BorderThickness = c.TimetableSettings.SelectedElementsStyle.BorderThickness;
				b.BorderBrush = c.TimetableSettings.SelectedElementsStyle.BorderBrush;
			}
		}

		/// <summary>
		/// Returns 0 for views other than Timetable and ResourceView. GetSelectionMargin then gets
		/// a zero grid length, which makes every margin zero except the −1 on the far edge.
		/// </summary>
		private int GetCellSize(Calendar calendar)
		{
			if (calendar.CurrentView == CalendarView.Timetable)
				return calendar.TimetableSettings.CellSize;

			if (calendar.CurrentView == CalendarView.ResourceView)
				return calendar.ResourceViewSettings.CellSize;

			return 0;
		}

		/// <summary>
		/// Turns the mark's tagged time pair into margins along the time axis. The grid's length is
		/// taken as CellSize times the number of columns or rows, so every cell is assumed to be
		/// CellSize long. Example: 24 rows of 20 px give 480 px for 0:00–24:00. A selection from
		/// 6:00 to 9:00 gives top 120 and offset 180, so itemEnd is 300 and the bottom margin is
		/// 299. The −1 makes the mark reach 1 px past the end time.
		/// </summary>
		private Thickness GetSelectionMargin(Calendar calendar, FrameworkElement element, Grid grid, DateTime startTime, DateTime endTime)
		{
			Thickness margin = new Thickness();
			double gridSize = (calendar.ViewOrientation == Orientation.Horizontal) ?
					GetCellSize(calendar) * grid.ColumnDefinitions.Count : GetCellSize(calendar) * grid.RowDefinitions.Count;
			// UpdateSelection stores a fresh TimeRanges with exactly one pair on the mark just
			// before this call, so Ranges[0] and Ranges[1] are that pair's start and end.
			DateTime start = (Interop.GetTag(element) as TimeRanges).Ranges[0];
			DateTime end = (Interop.GetTag(element) as TimeRanges).Ranges[1];
			double itemStart = ((double)(start.Ticks - startTime.Ticks) /
							(double)(endTime.Ticks - startTime.Ticks)) * gridSize;
			double offset = ((double)(end.Ticks - startTime.Ticks) /
							(double)(endTime.Ticks - startTime.Ticks)) * gridSize;
			double itemEnd = gridSize - offset;

			if (calendar.ViewOrientation == Orientation.Vertical)
			{
				margin.Top = itemStart;
				margin.Bottom = itemEnd - 1;
			}
			if (calendar.ViewOrientation == Orientation.Horizontal)
			{
				margin.Left = itemStart;
				margin.Right = itemEnd - 1;
			}

			return margin;
		}

		/// <summary>
		/// Draws one Border mark per selected time range that overlaps this grid, reusing a pool of
		/// marks kept in selectionCollection. The grid's time span runs from the first child's cell
		/// start to the last child's cell end. This needs gridChildren to be non-empty, in time
		/// order and tagged with Cells.
		/// </summary>
		public void UpdateSelection(
			Calendar calendar, List<FrameworkElement> selectionCollection, Grid grid,
			List<FrameworkElement> gridChildren)
		{
			DateTime startTime = (gridChildren[0].Tag as Cell).GetFirstDate();
			DateTime endTime = (gridChildren[gridChildren.Count - 1].Tag as Cell).GetLastDate();

			var selection = calendar.Selection.TimeRanges;

			// Every pooled mark is hidden first. Marks left over from an earlier, larger selection
			// stay collapsed instead of being removed, and can be reused later.
			for (int c = selectionCollection.Count - 1; c >= 0; c--)
			{
				selectionCollection[c].Visibility = Visibility.Collapsed;
			}

			// If the first cell's resource cannot be selected, the method returns with every mark
			// still hidden.
			if (!Utilities.IsSelectableCell(calendar, (gridChildren[0].Tag as Cell).GetResource()))
			{
				return;
			}

			// Draw the selection for each pair/start-end/ in the selected cells collection.
			for (int i = 0; i < selection.Count; i += 2)
			{
				// The selection is a flat list of start, end pairs, hence the step of 2. Ranges
				// that only touch the grid's edges count as outside and are skipped.
				if (selection[i] >= endTime || selection[i + 1] <= startTime)
					continue;

				Border mark = null;
				for (int k = 0; k < selectionCollection.Count; k++)
				{
					if (selectionCollection[k].Visibility == Visibility.Collapsed)
					{
						mark = selectionCollection[k] as Border;
						mark.Visibility = Visibility.Visible;
						break;
					}
				}

				// A new mark is made only when no collapsed mark is left in the pool. It sits at
				// z-index −1, behind items, and spans every row (vertical view) or every column
				// (horizontal view) of the grid. Its margins later narrow it to the selected time.
				if (mark == null)
				{
					mark = new Border();

					Interop.SetZIndex(mark, -1);
					if (calendar.ViewOrientation == Orientation.Vertical)
					{
						Interop.SetGridColumn(mark, 1);
						Interop.SetGridRowSpan(mark, grid.RowDefinitions.Count);
					}
					if (calendar.ViewOrientation == Orientation.Horizontal)
					{
						Interop.SetGridRow(mark, 1);
						Interop.SetGridColumnSpan(mark, grid.ColumnDefinitions.Count);
					}

					selectionCollection.Add(mark);
					grid.Children.Add(mark);
				}

				// Each mark gets its own one-pair TimeRanges tag, which GetSelectionMargin reads
				// right after.
				TimeRanges ranges = new TimeRanges();

				ranges.Add(selection[i], selection[i + 1]);

				Interop.SetTag(mark, ranges);

				if (calendar.ShowSelectionToolTips)
					ToolTipService.SetToolTip(mark, String.Format("{0} - {1}",
						selection[i].ToString(calendar.SelectionToolTipFormat),
						selection[i + 1].ToString(calendar.SelectionToolTipFormat)));

				ApplySelectionStyle(calendar, mark);
				mark.Margin = GetSelectionMargin(calendar, mark, grid, startTime, endTime);
			}
		}

		/// <summary>
		/// Scans the grid's children in order. For each unit cell that is not a padding cell and
		/// whose range meets the item, it either starts a new presenter segment or widens the
		/// current one by one column or row. rowStart and rowEnd widen to cover the rows of new
		/// segments, so UpdateItemLanes lays them out.
		/// </summary>
		private void CreateItem(
			Calendar calendar, List<FrameworkElement> itemCollection,
			TimeUnit cellUnit, Grid grid, Item item, ref int rowStart, ref int rowEnd)
		{
			ItemPresenter info = null;
			Orientation orientation = calendar.ItemOrientation;

			// Negate item's orientation as it has different meaning for timetable view.
			if (calendar.CurrentView == CalendarView.Timetable)
				orientation = (orientation == Orientation.Vertical) ? Orientation.Horizontal : Orientation.Vertical;

			for (int k = 0; k < grid.Children.Count; k++)
			{
				FrameworkElement element = grid.Children[k] as FrameworkElement;

				if (!(element.Tag is UnitCell))
					continue;

				if (element.Tag as PaddingDayCell != null)
					continue;

				var cell = element.Tag as Cell;

				// If current cell intersects with the item.
				if (!calendar.Intersects(cell.GetFirstDate(), cell.GetLastDate(),
					item.StartTime, item.EndTime))
					continue;

				// A new segment starts on the first matching cell, and whenever the cell's row
				// differs from the previous child's row (horizontal items) or its column differs
				// (vertical items). An item that crosses a row break therefore gets one presenter
				// per row. This relies on grid children being ordered row by row.
				if (info == null || (
					k > 0 && Interop.GetGridRow(element) != Interop.GetGridRow(grid.Children[k - 1]) &&
					orientation == Orientation.Horizontal) || (
					k > 0 && Interop.GetGridColumn(element) != Interop.GetGridColumn(grid.Children[k - 1]) &&
					orientation == Orientation.Vertical))
				{
					info = CreateItemPresenter(calendar, item);
					info.StyleKey = "Simple";

					// we use images to draw arrows indicating if previous/next segment exist
					var startImage = new Image();
					var endImage = new Image();
					var reminderImage = new Image();
					var recurrenceImage = new Image();

					info.ItemData = calendar.GetItemData(info.Item);
					info.ItemType = ItemType.Simple;

					info.StartCell = info.EndCell = cell;

					info.StartElement = info.EndElement = element;

					info.Selected = calendar.ItemSelection.Contains(item);

					info.StartArrowImage = startImage;
					info.EndArrowImage = endImage;
					info.RecurrenceImage = recurrenceImage;
					info.ReminderImage = reminderImage;

					// Set item position
					if (orientation == Orientation.Horizontal)
					{
						info.VerticalAlignment = VerticalAlignment.Top;
						info.Height = calendar.ItemSettings.Size;
					}
					if (orientation == Orientation.Vertical)
					{
						info.HorizontalAlignment = HorizontalAlignment.Left;
						info.Width = calendar.ItemSettings.Size;
					}

					itemCollection.Add(info);
					grid.Children.Add(info);

					// ApplyTemplate builds the template's visual tree now, so the template is in
					// place before the grid placement below and the later lane pass.
					info.ApplyTemplate();

					Interop.SetGridRow(info, Interop.GetGridRow(element));
					Interop.SetGridColumn(info, Interop.GetGridColumn(element));
					Interop.SetGridRowSpan(info, Interop.GetGridRowSpan(element));
					Interop.SetGridColumnSpan(info, 1);

					if (Interop.GetGridRow(element) < rowStart) rowStart = Interop.GetGridRow(element);
					if (Interop.GetGridRow(element) > rowEnd) rowEnd = Interop.GetGridRow(element);

					ToolTipService.SetToolTip(info, calendar.GetItemTooltip(item));
				}
				else
				{
					// Widening by one column or row assumes each further matching cell is the next
					// one along the same row or column. EndCell and EndElement follow the last
					// cell for the later border and snap calculations.
					if (orientation == Orientation.Horizontal)
						Interop.SetGridColumnSpan(info, Interop.GetGridColumnSpan(info) + 1);
					if (orientation == Orientation.Vertical)
						Interop.SetGridRowSpan(info, Interop.GetGridRowSpan(info) + 1);
					info.EndCell = cell;
					info.EndElement = element;
				}
			}
		}

		/// <summary>
		/// Part of UpdateItems function which sets item positioning,
		/// collisions, borders, arrow buttons etc.
		/// </summary>
		public void UpdateItemLanes(
			Calendar calendar, List<FrameworkElement> itemCollection, Grid grid, object parameter,
			int rowStart, int rowEnd)
		{
			// Margin that gets added to every item after rotation. GetItemMargin's true argument
			// is passed as it stands.
			Thickness gridMargin = Utilities.GetItemMargin(calendar, true);

			// We take default properties of viewOrientation and itemOrientation
			// from calendar. But if view is Timetable, these properties are negative.
			// Change it to originaly.
			CellSettings settings = Utilities.GetCellSettings(calendar);
			Orientation viewOrientation = calendar.ViewOrientation;
			Orientation itemOrientation = calendar.ItemOrientation;
			double itemSize = calendar.ItemSettings.Size;
			if (calendar.CurrentView == CalendarView.Timetable)
				itemOrientation = (itemOrientation == Orientation.Vertical) ? Orientation.Horizontal : Orientation.Vertical;
			// In a vertical view only one pass is made, for row 0, and the filter below then takes
			// every item regardless of its row.
			if (viewOrientation == Orientation.Vertical)
			{
				rowStart = 0;
				rowEnd = 0;
			}

			ItemPriorityComparer priorityComparer = new ItemPriorityComparer(calendar);

			// Each row gets its own lane list, so lanes are counted separately per row and an item
			// in one row never pushes down an item in another.
			for (int k = rowStart; k < rowEnd + 1; k++)
			{
				List<FrameworkElement> items = new List<FrameworkElement>();

				// Detect items in the row
				for (int i = 0; i < itemCollection.Count; i++)
				{
					FrameworkElement element = itemCollection[i];
					if (viewOrientation == Orientation.Vertical || Interop.GetGridRow(element) == k)
						items.Add(element);
				}

				// Priority order decides who gets the lower lanes, since lanes are handed out
				// first-fit in this order.
				items.Sort(priorityComparer);

				// Detecting collisions
				List<TimeRanges> occupied = new List<TimeRanges>();
				// Lane 0 always exists, so the first item lands in lane 0 with no allocation.
				occupied.Add(new TimeRanges());
				for (int i = 0; i < items.Count; i++)
				{
					ItemPresenter presenter = items[i] as ItemPresenter;

					DateTime start = GetStartElementTime(presenter, calendar);
					DateTime end = GetEndElementTime(presenter, calendar);
					Thickness margin = new Thickness();
					ItemAttachedData data = presenter.ItemData;

					// A previous pass may have shortened the span by one column for weekend
					// grouping. It is restored before the new layout and the offset is cleared, so
					// it is never added twice.
					if (presenter.ColumnSpanOffset > 0)
						Interop.SetGridColumnSpan(presenter, Interop.GetGridColumnSpan(presenter) + presenter.ColumnSpanOffset);
					presenter.ColumnSpanOffset = 0;

					SetElementBorderThickness(calendar, presenter, viewOrientation, itemOrientation, grid);

					int startingLane = 0;
					// During free drag the search starts at the item's stored lane so it stays
					// where the user put it. −1 means no stored lane, so the search starts at lane
					// 0.
					if (calendar.IsFreeDrag)
					{
						startingLane = data.ListLane;
						if (startingLane == -1) startingLane = 0;
					}

					int actualLane = -1;

					if (presenter.Item.IsAffectedByLayout)
					{
						// Looking for the first free lane
						// in which item can be placed.
						bool laneToFill = false;
						// First fit: the lowest lane at or above startingLane whose ranges do not
						// meet [start, end].
						for (int j = startingLane; j < occupied.Count; j++)
						{
							if (!occupied[j].Intersects(start, end))
							{
								laneToFill = true;
								actualLane = j;
								break;
							}
						}

						// If no lane is free, lanes are added until the index reaches
						// startingLane. Example: 2 lanes with startingLane 0 adds lane 2. With
						// startingLane 4, the lanes added are 2, 3 and 4, and the item goes in
						// lane 4.
						if (!laneToFill)
						{
							// We need to create new lanes
							// until free one between starting
							// and maximum lane reachs actual lane
							while (actualLane < startingLane)
							{
								occupied.Add(new TimeRanges());
								actualLane = occupied.Count - 1;
							}
						}
					}
					else
					{
						// Items that layout ignores go straight to startingLane with no collision
						// check, so they may overlap others.
						actualLane = startingLane;
					}

					// Add item time ranges to
					// occupied collection and change
					// items margin.
					occupied[actualLane].Add(start, end);

					// Set an attached data
					data.ActualListLane = actualLane;
					// While an item is being modified, the stored lane is left alone, so the drag
					// keeps its chosen lane and only the displayed lane changes.
					if (!calendar.IsModifyingItem)
						if (data.ListLane != actualLane) data.ListLane = actualLane;

					// Define item's margin
					double itemLane = calendar.ItemSettings.Padding.Left + itemSize + calendar.ItemSettings.Padding.Right;
					if (itemOrientation == Orientation.Horizontal)
						itemLane = calendar.ItemSettings.Padding.Top + itemSize + calendar.ItemSettings.Padding.Bottom;

					// Margins are built in an unrotated frame: Left is the offset across lanes and
					// Top/Bottom run along time. RotateThickness later maps them to the real axes.
					margin.Left += (itemLane * actualLane);

					if (calendar.CurrentView == CalendarView.List)
						if (calendar.ListViewSettings.EnableVirtualItemSpace)
						{
							// With virtual item space in list view, the scrollbar value counts
							// whole lanes scrolled away. Items shift back by that many lanes, and
							// the value is truncated to an integer.
							var bar = (calendar.ListViewSettings.Orientation == Orientation.Vertical) ? calendar.GetHScrollBar : calendar.GetVScrollBar;
							margin.Left -= (itemLane * (int)bar.Value);
						}

					// Snapping moves the item's ends inside their cells by the proportional pixel
					// offsets, truncated to whole pixels, but only where the item truly starts or
					// ends in that cell and the row definition has no tag. Timetable is left out
					// here.
					if (calendar.IsSnapping && calendar.CurrentView != CalendarView.Timetable)
					{
						// Snap item with a cell if condition is true
						if (presenter.Item.StartTime >= presenter.StartCell.GetFirstDate() &&
							Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(presenter.StartElement)]) == null)
							margin.Top += (int)StartSnapOffset(calendar, presenter, grid, gridMargin);

						if (presenter.Item.EndTime <= presenter.EndCell.GetLastDate() &&
							Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(presenter.EndElement)]) == null)
							margin.Bottom += (int)EndSnapOffset(calendar, presenter, grid, gridMargin);
					}

					// Rotate and adjust if calendar orientation is vertical.
					margin = Utilities.Add(RotateThickness(margin, calendar, presenter), gridMargin);

					// In timetable only the first MaxAllDayItems lanes are shown. Example: a value
					// of 3 shows lanes 0–2 and collapses the rest.
					if (calendar.CurrentView == CalendarView.Timetable)
					{
						presenter.Visibility =
							((int)actualLane < calendar.TimetableSettings.MaxAllDayItems) ?
							Visibility.Visible : Visibility.Collapsed;
					}
					else
					{
						// With a cell header present, an item is hidden when its lane does not fit
						// before the cell's far edge, which is the cell extent times the span
						// minus the rotated far margin. It is also hidden when it starts before
						// the grid margin. The names width and right are used as they stand.
						if (settings != null && settings.HeaderSize != 0)
						{
							if (itemOrientation == Orientation.Horizontal)
							{
								int width = Interop.GetGridRowSpan(presenter.StartElement);
								double right = grid.RowDefinitions[Interop.GetGridRow(presenter)].ActualHeight * width - margin.Bottom;
								presenter.Visibility = margin.Top + itemSize < right && margin.Top >= gridMargin.Top ?
									Visibility.Visible : Visibility.Collapsed;
							}
							else if (itemOrientation == Orientation.Vertical)
							{
								int height = Interop.GetGridColumnSpan(presenter.StartElement);
								double right = grid.ColumnDefinitions[Interop.GetGridColumn(presenter)].ActualWidth * height - margin.Right;
								presenter.Visibility = margin.Left + itemSize < right && margin.Left >= gridMargin.Left ?
									Visibility.Visible : Visibility.Collapsed;
							}
						}
						else presenter.Visibility = Visibility.Visible;
					}

					// If true the items that span two days are seen as one.
					if (calendar.IsGroupWeekend
						&& presenter.Visibility == Visibility.Visible)
					{
						int height = Interop.GetGridRowSpan(presenter.EndElement);
						if (margin.Top + itemSize >= grid.RowDefinitions[Interop.GetGridRow(presenter.EndElement)].ActualHeight * height)
						{
							if (Interop.GetGridColumnSpan(presenter) > 1)
							{
								presenter.Visibility = Visibility.Visible;
								presenter.ColumnSpanOffset = 1;
								presenter.DrawRightBorder = false;
								Interop.SetGridColumnSpan(presenter, Interop.GetGridColumnSpan(presenter) - 1);
								presenter.EndArrowImage.Source = this.rightImageSource;
							}
							else presenter.Visibility = Visibility.Collapsed;
						}
					}

					presenter.Margin = margin;

					Utilities.ApplyItemStyle(calendar, presenter);

					// set reminder image.
					presenter.ReminderImage.Source =
						(presenter.Item.Reminder != null && calendar.ItemSettings.ShowReminderIcons) ?
						this.reminderSource : null;

					// set recurrence icon.
					if (presenter.Item.RecurrenceState == RecurrenceState.Exception
						&& calendar.ItemSettings.ShowRecurrenceExceptionIcons)
						presenter.RecurrenceImage.Source = this.recurrenceExSource;
					else if (
						presenter.Item.RecurrenceState != RecurrenceState.NotRecurring
						&& calendar.ItemSettings.ShowRecurrenceIcons)
						presenter.RecurrenceImage.Source = this.recurrenceSource;
					else
						presenter.RecurrenceImage.Source = null;
				}
			}
		}

		/// <summary>
		/// Incremental refresh. A single Item parameter adds just that item. Any other parameter
		/// removes and recreates the presenters of every selected item, for example after a move.
		/// Lanes are then recomputed for rows 0–10 and any rows the changed items touch.
		/// </summary>
		public void UpdateItems(
			Calendar calendar, ref List<FrameworkElement> itemCollection,
			TimeUnit cellUnit, Grid grid, Resource resource, object parameter)
		{
			// Create item
			int rowStart = 0;
			int rowEnd = 10;
			if (parameter is Item)
			{
				var item = parameter as Item;
				CreateItemMaybe(calendar, itemCollection, cellUnit, grid, item, resource, ref rowStart, ref rowEnd);
			}
			else
			{
				if (itemCollection != null)
				{
					// If item is selected remove it and
					// arrange space between item that left range changes.
					for (int k = itemCollection.Count - 1; k >= 0; k--)
					{
						var presenter = itemCollection[k] as ItemPresenter;
						Item item = presenter.Item;

						if (calendar.ItemSelection.Contains(item))
						{
							if (Interop.GetGridRow(itemCollection[k]) < rowStart) rowStart = Interop.GetGridRow(itemCollection[k]);
							if (Interop.GetGridRow(itemCollection[k]) > rowEnd) rowEnd = Interop.GetGridRow(itemCollection[k]);
							grid.Children.Remove(itemCollection[k]);
							itemCollection.Remove(itemCollection[k]);
						}
					}
				}

				foreach (Item item in calendar.ItemSelection.Items)
				{
					CreateItemMaybe(calendar, itemCollection, cellUnit, grid, item, resource, ref rowStart, ref rowEnd);
				}
			}

			UpdateItemLanes(
				calendar, itemCollection, grid, parameter, rowStart, rowEnd);
		}

		/// <summary>
		/// Timetable shows only items lasting at least one whole day here, and only with day items
		/// enabled. Example: a 23-hour item has Days 0 and is skipped. Shorter items go through the
		/// timetable pipeline instead.
		/// </summary>
		private void CreateItemMaybe(Calendar calendar, List<FrameworkElement> itemCollection,
				TimeUnit cellUnit, Grid grid, Item item, Resource resource, ref int rowStart, ref int rowEnd)
		{
			if (Utilities.IsItemVisible(calendar, item, resource) &&
				(calendar.CurrentView != CalendarView.Timetable ||
				((item.EndTime - item.StartTime).Days > 0 && calendar.TimetableSettings.EnableDayItems)))
				CreateItem(
					calendar, itemCollection, cellUnit,
					grid, item, ref rowStart, ref rowEnd);
		}

		/// <summary>
		/// Full rebuild. It clears the grid of old presenters, hands the caller a new list through
		/// ref and expands recurring items into their occurrences between RealStartDate and
		/// RealEndDate. rowEnd covers every row so all rows are laid out.
		/// </summary>
		public void RebuildItems(
			Calendar calendar, ref List<FrameworkElement> itemCollection,
			TimeUnit cellUnit, Grid grid, Resource resource)
		{
			// Create items
			int rowStart = 0;
			int rowEnd = grid.RowDefinitions.Count - 1;

			RemoveItemElements(itemCollection, grid);

			itemCollection = new List<FrameworkElement>();

			foreach (Item item in calendar.Schedule.Items)
			{
				if (item.Recurrence == null)
					CreateItemMaybe(calendar, itemCollection, cellUnit, grid, item, resource, ref rowStart, ref rowEnd);
				else
				{
					foreach (Item occurrence in
						item.Recurrence.GenerateItems(calendar.RealStartDate, calendar.RealEndDate))
					{
						CreateItemMaybe(calendar, itemCollection, cellUnit, grid, occurrence, resource, ref rowStart, ref rowEnd);
					}
				}
			}

			UpdateItemLanes(calendar, itemCollection, grid, null, rowStart, rowEnd);
		}

		/// <summary>
		/// If the item's type carries ItemPresenterAttribute naming a subclass of ItemPresenter
		/// that has a constructor taking a Calendar, that subclass is created. Otherwise a plain
		/// ItemPresenter is used. The created-event fires after Item is set, so handlers can read
		/// it.
		/// </summary>
		public ItemPresenter CreateItemPresenter(Calendar calendar, Item item)
		{
			ItemPresenter presenter = null;

			var attribute = Attribute.GetCustomAttribute(
				item.GetType(), typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;
			if (attribute != null)
			{
				Type type = attribute.PresenterType;
				if (type != null && type.IsSubclassOf(typeof(ItemPresenter)))
				{
					ConstructorInfo constructor = type.GetConstructor(
						new Type[] { typeof(Calendar) });

					if (constructor != null)
						presenter = constructor.Invoke(new object[] { calendar }) as ItemPresenter;
				}
			}

			if (presenter == null)
				presenter = new ItemPresenter(calendar);

			presenter.Item = item;

			calendar.OnItemPresenterCreated(new ItemPresenterEventArgs(presenter));
			return presenter;
		}

		/// <summary>
		/// Re-spans an existing presenter and its projection border over the cells its item now
		/// meets, starting from a span of 1. If the item is no longer visible, or no cell meets it,
		/// the presenter and border leave both the grid and the list.
		/// </summary>
		private void UpdateTimetableItemPosition(
			Calendar calendar, List<FrameworkElement> itemCollection,
			FrameworkElement itemElement, Grid grid, Resource resource, Item item)
		{
			Orientation orientation = calendar.ViewOrientation;

			var presenter = itemElement as ItemPresenter;
			var border = presenter.Projection as Border;

			// Outside timetable any item qualifies. In timetable only items shorter than a day
			// qualify, or any item when day items are disabled. This is the complement of
			// CreateItemMaybe's rule, so each item belongs to one pipeline.
			bool itemsVisible = calendar.CurrentView != CalendarView.Timetable ||
				(item.EndTime - item.StartTime < TimeSpan.FromDays(1) || !calendar.TimetableSettings.EnableDayItems);
			// Check is item visible
			if (Utilities.IsItemVisible(calendar, presenter.Item, resource) && itemsVisible)
			{
				bool removeItem = true;

				// Set grid span to 1
				Interop.SetGridColumnSpan(presenter, 1);
				Interop.SetGridRowSpan(presenter, 1);
				Interop.SetGridColumnSpan(border, 1);
				Interop.SetGridRowSpan(border, 1);

				// Set item position
				for (int k = 0; k < grid.Children.Count; k++)
				{
					// && binds tighter than ||. In timetable, column 0 (vertical) or row 0
					// (horizontal) is skipped. Other views accept every child.
					if ((Interop.GetGridColumn(grid.Children[k]) != 0 || orientation != Orientation.Vertical) &&
						(Interop.GetGridRow(grid.Children[k]) != 0 || orientation != Orientation.Horizontal) ||
						calendar.CurrentView != CalendarView.Timetable)
					{
						if ((grid.Children[k] as FrameworkElement).Tag as UnitCell == null)
							continue;

						var cell = (Cell)(grid.Children[k] as FrameworkElement).Tag;

						if (!calendar.Intersects(cell.GetFirstDate(), cell.GetLastDate(),
							item.StartTime, item.EndTime))
							continue;

						// removeItem also means that no matching cell has been found yet. The
						// first match sets the start position and later matches extend the span.
						if (removeItem)
						{
							removeItem = false;

							presenter.StartCell = presenter.EndCell = cell;
							presenter.StartElement = presenter.EndElement = grid.Children[k] as FrameworkElement;

							if (orientation == Orientation.Vertical)
							{
								Interop.SetGridRow(presenter, Interop.GetGridRow(grid.Children[k]));
								Interop.SetGridColumnSpan(presenter, 2);

								Interop.SetGridRow(border, Interop.GetGridRow(grid.Children[k]));
								Interop.SetGridColumnSpan(border, 1);
							}
							if (orientation == Orientation.Horizontal)
							{
								Interop.SetGridColumn(presenter, Interop.GetGridColumn(grid.Children[k]));
								Interop.SetGridRowSpan(presenter, 2);

								Interop.SetGridColumn(border, Interop.GetGridColumn(grid.Children[k]));
								Interop.SetGridRowSpan(border, 1);
							}

							// Projection z-order follows the same selected/unselected rule as
							// UpdateItemSelection.
							if (presenter.Selected)
								Interop.SetZIndex(border, -1);
							else Interop.SetZIndex(border, -2);
						}
						else
						{
							presenter.EndCell = cell;
							presenter.EndElement = grid.Children[k] as FrameworkElement;

							if (orientation == Orientation.Horizontal)
							{
								Interop.SetGridColumnSpan(presenter, Interop.GetGridColumnSpan(presenter) + 1);
								Interop.SetGridColumnSpan(border, Interop.GetGridColumnSpan(border) + 1);
							}
							if (orientation == Orientation.Vertical)
							{
								Interop.SetGridRowSpan(presenter, Interop.GetGridRowSpan(presenter) + 1);
								Interop.SetGridRowSpan(border, Interop.GetGridRowSpan(border) + 1);
							}
						}
					}
				}

				if (removeItem)
				{
					itemElement.Effect = null;
					grid.Children.Remove(border);
					grid.Children.Remove(itemElement);
					itemCollection.Remove(itemElement);
				}
			}
			else
			{
				itemElement.Effect = null;
				grid.Children.Remove(border);
				grid.Children.Remove(itemElement);
				itemCollection.Remove(itemElement);
			}
		}

		/// <summary>
		/// Creates a complex presenter for a timetable-style item. It also creates a projection
		/// Border, a white under-band border and a move band. Only the presenter, and the
		/// projection in timetable view, are added to the grid here; the other two are only
		/// attached to the presenter. Matching cells after the first widen both presenter and
		/// projection.
		/// </summary>
		private void CreateTimetableItem(
			Calendar calendar, List<FrameworkElement> itemCollection,
			Grid grid, Item item)
		{
			Orientation orientation = calendar.ViewOrientation;

			ItemPresenter info = null;
			Border projection = null;

			for (int j = 0; j < grid.Children.Count; j++)
			{
				var el = grid.Children[j];
				if ((Interop.GetGridColumn(el) != 0 || orientation != Orientation.Vertical) &&
						(Interop.GetGridRow(el) != 0 || orientation != Orientation.Horizontal) ||
						calendar.CurrentView != CalendarView.Timetable)
				{
					if ((grid.Children[j] as FrameworkElement).Tag as UnitCell == null)
						continue;

					if( (grid.Children[j] as FrameworkElement).Tag as PaddingDayCell != null)
						continue;

					var cell = (Cell)(grid.Children[j] as FrameworkElement).Tag;

					// Check whether the cell is in day item's time range
					if (!calendar.Intersects(cell.GetFirstDate(), cell.GetLastDate(),
						item.StartTime, item.EndTime))
						continue;

					if (info == null)
					{
						info = CreateItemPresenter(calendar, item);
						ToolTipService.SetToolTip(info, calendar.GetItemTooltip(item));

						Border projectionWhiteLeft = new Border();
						projectionWhiteLeft.Background = Brushes.White;

						Border spanLeft = new Border();
						info.MoveBand = spanLeft;

						projection = new Border();

						info.StartCell = info.EndCell = cell;

						info.StartElement = info.EndElement = grid.Children[j] as FrameworkElement;

						info.Projection = projection;
						info.UnderMoveBand = projectionWhiteLeft;
						info.ItemData = calendar.GetItemData(info.Item);
						info.ItemType = ItemType.Complex;

						if (calendar.ItemSelection.Contains(item))
							info.Selected = true;

						double size = calendar.ItemSettings.ResizeBandSize;

						if (orientation == Orientation.Vertical)
						{
							Interop.SetGridRow(info, Interop.GetGridRow(grid.Children[j]));
							Interop.SetGridColumnSpan(info, 2);

							Interop.SetGridRow(projection, Interop.GetGridRow(grid.Children[j]));
							Interop.SetGridColumnSpan(projection, 1);

							projectionWhiteLeft.BorderThickness = new Thickness(1);
							projectionWhiteLeft.Margin = new Thickness(0, 0, -1, 0);
							Interop.SetGridColumn(projectionWhiteLeft, 0);
							Interop.SetGridRow(projectionWhiteLeft, 1);

							spanLeft.BorderThickness = new Thickness(1);
							spanLeft.Margin = new Thickness(0, 0, -1, 0);
							Interop.SetGridColumn(spanLeft, 0);
							Interop.SetGridRow(spanLeft, 1);

							// Negative margins of ResizeBandSize on the time axis let the
							// presenter reach past both ends of its cells. Example: a size of 5
							// overhangs 5 px above and below. UpdateTimetableItemCollisions later
							// rebuilds the margin from the same value.
							info.Margin = new Thickness(0, -size, 0, -size);
						}
						if (orientation == Orientation.Horizontal)
						{
							Interop.SetGridColumn(info, Interop.GetGridColumn(grid.Children[j]));
							Interop.SetGridRowSpan(info, 2);

							Interop.SetGridColumn(projection, Interop.GetGridColumn(grid.Children[j]));
							Interop.SetGridRowSpan(projection, 1);

							projectionWhiteLeft.BorderThickness = new Thickness(1);
							projectionWhiteLeft.Margin = new Thickness(0, 0, 0, -1);
							Interop.SetGridColumn(projectionWhiteLeft, 1);
							Interop.SetGridRow(projectionWhiteLeft, 0);
							Interop.SetGridColumnSpan(projectionWhiteLeft, 2);

							spanLeft.BorderThickness = new Thickness(1);
							spanLeft.Margin = new Thickness(0, 0, 0, -1);
							Interop.SetGridColumn(spanLeft, 1);
							Interop.SetGridRow(spanLeft, 0);
							Interop.SetGridColumnSpan(spanLeft, 2);

							info.Margin = new Thickness(-size, 0, -size, 0);
						}

						itemCollection.Add(info);
						grid.Children.Add(info);

						info.ApplyTemplate();

						if (calendar.CurrentView == CalendarView.Timetable)
						{
							grid.Children.Add(projection);

							Interop.SetZIndex(projection, (info.Selected) ? -1 : -2);
						}
					}
					else
					{
						info.EndCell = cell;
						info.EndElement = grid.Children[j] as FrameworkElement;

						if (orientation == Orientation.Horizontal)
						{
							Interop.SetGridColumnSpan(info, Interop.GetGridColumnSpan(info) + 1);
							if (projection != null)
								Interop.SetGridColumnSpan(projection, Interop.GetGridColumnSpan(projection) + 1);
						}
						if (orientation == Orientation.Vertical)
						{
							Interop.SetGridRowSpan(info, Interop.GetGridRowSpan(info) + 1);
							if (projection != null)
								Interop.SetGridRowSpan(projection, Interop.GetGridRowSpan(projection) + 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Two passes over all items in the collection. The first pass sorts by priority and gives
		/// each item the lowest free lane, recording maxLane. The second pass turns lanes into
		/// margins across the grid and snap offsets along time, then rotates every margin into the
		/// real axes.
		/// </summary>
		public void UpdateTimetableItemCollisions(
			Calendar calendar, List<FrameworkElement> itemCollection, Grid grid, object parameter)
		{
			this.maxLane = 0;

			// Sort items by start time and priority
			itemCollection.Sort(new ItemPriorityComparer(calendar));

			// Check if there are collisions and start displacing.
			var occupied = new List<TimeRanges>();
			occupied.Add(new TimeRanges());
			for (int i = 0; i < itemCollection.Count; i++)
			{
				var presenter = itemCollection[i] as ItemPresenter;

				DateTime start = GetStartElementTime(presenter, calendar);
				DateTime end = GetEndElementTime(presenter, calendar);

				ItemAttachedData data = presenter.ItemData;

				// A selected item is forced into lane 0 when collisions are disabled. It is not
				// recorded in occupied, so it never pushes other items aside.
				if (presenter.Selected == true && !calendar.EnableCollisions)
				{
					data.ActualListLane = 0;
					data.ListLane = 0;
				}
				else
				{
					// The search always starts at lane 0 here, unlike UpdateItemLanes, which
					// honours free-drag lanes.
					int startingLane = 0;

					int actualLane = -1;

					if (presenter.Item.IsAffectedByLayout)
					{
						// Looking for the first free lane
						// in which item can be placed.
						bool laneToFill = false;
						for (int j = startingLane; j < occupied.Count; j++)
						{
							if (!occupied[j].Intersects(start, end))
							{
								laneToFill = true;
								actualLane = j;
								break;
							}
						}

						if (!laneToFill)
						{
							// We need to create new lanes
							// until free one between starting
							// and maximum lane reachs actual lane
							while (actualLane < startingLane)
							{
								occupied.Add(new TimeRanges());
								actualLane = occupied.Count - 1;
							}
						}
					}
					else
					{
						actualLane = startingLane;
					}

					occupied[actualLane].Add(start, end);

					// Set an attached data
					data.ActualListLane = actualLane;
					if (!calendar.IsModifyingItem)
						if (data.ListLane != actualLane) data.ListLane = actualLane;

					if (actualLane > this.maxLane) this.maxLane = actualLane;
				}
			}

			for (int i = 0; i < itemCollection.Count; i++)
			{
				var presenter = itemCollection[i] as ItemPresenter;

				double size = calendar.ItemSettings.ResizeBandSize;
				double cellSize = calendar.TimetableSettings.CellSize;
				double minItemSize = calendar.TimetableSettings.MinItemSize;
				double itemOffset = calendar.TimetableSettings.ItemOffset;

				//Is current timetable row expanded
				bool visible = true;
				
				//cellSize, minItemSize, itemOffset should react to ResourceView settings
				if (calendar.CurrentView == CalendarView.ResourceView)
				{
					cellSize = calendar.ResourceViewSettings.CellSize;
					minItemSize = calendar.ResourceViewSettings.MinItemSize;
					itemOffset = 0;

					// In resource view, a row whose tag cell is collapsed keeps the default
					// cross-axis margin and skips the lane sizing below.
					ResourceRowCell c = Interop.GetTag(grid) as ResourceRowCell;

					if (c != null && !c.Expanded)
					{
						visible = false;
					}
				}
				
				// The −size top and bottom make the presenter overhang its cells by the resize
				// band. The right padding is the starting point for the lane margin on the far
				// side.
				Thickness margin = new Thickness(0f, -size, calendar.ItemSettings.Padding.Right, -size);

				// This reads as visible && (collisions enabled || not selected), matching the
				// lane-0 rule in the first pass.
				if (calendar.EnableCollisions && visible || !presenter.Selected && visible)
				{
					if (calendar.CurrentView == CalendarView.ResourceView &&
						calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes)
					{
						// Lanes style uses a fixed lane size. Example: laneSize 20, maxLane 2,
						// lane 1 gives a left margin of 20 and adds 20 to the right, so every item
						// is one lane wide.
						double laneSize = calendar.ResourceViewSettings.LaneSize;
						margin.Left = Math.Max(presenter.ItemData.ActualListLane * laneSize, 0);
						margin.Right += Math.Max((this.maxLane - presenter.ItemData.ActualListLane) * laneSize, 0);
					}
					else
					{
						// Example: a 300 px grid, 3 lanes and a minimum of 50 give lanes 100 px
						// wide. An item in lane 1 with span 2 gets left 100 and right + max(300 −
						// 3×100, 0) = 0, so it fills lanes 1 and 2.
						double width = Math.Max(this.GridSize(grid, calendar) / occupied.Count, minItemSize);

						int span = GetCollisionSpan(
							presenter.ItemData, occupied,
							GetStartElementTime(presenter, calendar),
							GetEndElementTime(presenter, calendar));

						margin.Left = Math.Max(
							presenter.ItemData.ActualListLane * width, 0);
						margin.Right += Math.Max(
							(this.GridSize(grid, calendar) -
							(span + presenter.ItemData.ActualListLane) * width), 0);

						margin.Left += itemOffset;
						// The item is hidden when its rotated start plus offset and minimum size
						// would pass the grid's cross-axis size.
						if (RotateThickness(margin, calendar, presenter).Left + itemOffset + minItemSize > this.GridSize(grid, calendar))
							presenter.Visibility = Visibility.Collapsed;
						else
							presenter.Visibility = Visibility.Visible;
					}
				}

				// The first lane is shifted 1 px toward the start.
				if (presenter.ItemData.ActualListLane == 0)
					margin.Left -= 1;

				// Zero margins here mean the full cell extent is used for the proportional snap
				// offsets.
				margin.Top += StartSnapOffset(calendar, presenter, grid, new Thickness(0));
				margin.Bottom += EndSnapOffset(calendar, presenter, grid, new Thickness(0));

				// The projection follows the item's time extent without the resize-band overhang,
				// because adding size back cancels the −size.
				presenter.Projection.Margin = new Thickness(0, margin.Top + size, 0, margin.Bottom + size);

				presenter.Margin = margin;

				// With padding shown or without snapping, both ends are pushed out to whole-cell
				// steps by CalculateDouble.
				if (this.ShowPadding(calendar) || !calendar.IsSnapping)
				{
					Thickness temp = presenter.Margin;
					temp.Top = CalculateDouble(temp.Top, size, cellSize);
					temp.Bottom = CalculateDouble(temp.Bottom, size, cellSize);
					presenter.Margin = temp;
				}

				if (this.ShowPadding(calendar))
				{
					presenter.MoveBand.Margin = new Thickness(0, margin.Top + size, -1, margin.Bottom + size);
				}
				else
				{
					presenter.MoveBand.Margin = new Thickness(0, 0, -1, 0);
				}
				// All three margins were built in the unrotated frame and are mapped to the real
				// axes together, here at the end.
				presenter.MoveBand.Margin = RotateThickness(presenter.MoveBand.Margin, calendar, presenter);
				presenter.Projection.Margin = RotateThickness(presenter.Projection.Margin, calendar, presenter);
				presenter.Margin = RotateThickness(presenter.Margin, calendar, presenter);

				// When item spans are not shown, the projection leaves the grid but stays
				// referenced by the presenter.
				if (!calendar.TimetableSettings.ShowItemSpans)
				{
					grid.Children.Remove(presenter.Projection);
				}
				
				Utilities.ApplyItemStyle(calendar, presenter);
			}

		}

		/// <summary>
		/// Length across the item lanes: the grid's width for vertical items and its height for
		/// horizontal ones.
		/// </summary>
		private double GridSize(Grid g, Calendar c)
		{
			if (c.ItemOrientation == Orientation.Vertical) return g.ActualWidth;
			return g.ActualHeight;
		}

		/// <summary>
		/// Transposes a Thickness, mapping Left↔Top and Right↔Bottom, whenever the real axes differ
		/// from the unrotated layout frame. Timetable's simple items use a flipped item
		/// orientation, so their rule is inverted.
		/// </summary>
		private Thickness RotateThickness(Thickness t, Calendar c, ItemPresenter info)
		{
			if (c.ItemOrientation == Orientation.Vertical)
			{
				//Timetable view uses negation in item orientation switches
				if (c.CurrentView == CalendarView.Timetable &&
					info.ItemType == ItemType.Simple)
					return new Thickness(t.Top, t.Left, t.Bottom, t.Right);

				return t;
			}
			else
			{
				//Timetable view uses negation in item orientation switches
				if (c.CurrentView == CalendarView.Timetable &&
					info.ItemType == ItemType.Simple)
					return t;

				return new Thickness(t.Top, t.Left, t.Bottom, t.Right);
			}
		}

		/// <summary>
		/// A value at or above −bandValue is clamped to −bandValue. A lower value is pushed further
		/// out to the next full cell beyond the band. Example: band 5, cell 20, value −17 → −17 −
		/// (20 − 12) = −25. A value of −25 is already on a step and stays as it is.
		/// </summary>
		private double CalculateDouble(double value, double bandValue, double cellSize)
		{
			double newValue = value;
			if (newValue < -bandValue)
			{
				if (Math.Abs(newValue + bandValue) % cellSize != 0)
				{
					newValue = newValue - (cellSize - Math.Abs(newValue + bandValue) % cellSize);
				}
			}
			else
			{
				newValue = -bandValue;
			}
			return newValue;
		}

		/// <summary>
		/// The current view's ShowPadding setting; false for any other view.
		/// </summary>
		private bool ShowPadding(Calendar calendar)
		{
			bool temp = false; 
			if (calendar.CurrentView == CalendarView.ResourceView)
				temp = calendar.ResourceViewSettings.ShowPadding;

			if (calendar.CurrentView == CalendarView.Timetable)
				temp = calendar.TimetableSettings.ShowPadding;
			
			return temp;
		}

		/// <summary>
		/// Incremental timetable refresh. A single Item parameter is created if it qualifies.
		/// Otherwise each selected item's existing presenters are repositioned, or a presenter is
		/// created when none is found. The collision pass then reruns over the whole collection
		/// either way.
		/// </summary>
		public void UpdateTimetableItems(
			Calendar calendar, ref List<FrameworkElement> itemCollection,
			Grid grid, Resource resource, object parameter)
		{
			if (parameter is Item)
			{
				var item = parameter as Item;

				if (Utilities.IsItemVisible(calendar, item, resource) &&
					(item.EndTime - item.StartTime < TimeSpan.FromDays(1) || !calendar.TimetableSettings.EnableDayItems ||
					calendar.CurrentView != CalendarView.Timetable))
				{
					CreateTimetableItem(calendar, itemCollection, grid, item);
				}
			}
			else
			{
				foreach (Item item in calendar.ItemSelection.Items)
				{
					bool found = false;
					// The loop runs backwards because UpdateTimetableItemPosition can remove the
					// entry at k.
					for (int k = itemCollection.Count - 1; k >= 0; k--)
					{
						bool isSame = false;
						Item listItem = (itemCollection[k] as ItemPresenter).Item;
						// Non-recurring items match by reference. Recurring occurrences match by
						// master and occurrence index, so different objects for the same
						// occurrence are still found.
						if (listItem.RecurrenceState == RecurrenceState.NotRecurring ||
							item.RecurrenceState == RecurrenceState.NotRecurring)
						{
							isSame = listItem == item;
						}
						else
						{
							isSame = listItem.Recurrence.Master == item.Recurrence.Master &&
								listItem.OccurrenceIndex == item.OccurrenceIndex;
						}
						if (isSame)
						{
							found = true;
							UpdateTimetableItemPosition(
								calendar, itemCollection, itemCollection[k], grid, resource, item);
						}
					}

					if (!found && Utilities.IsItemVisible(calendar, item, resource))
					{
						if (item.EndTime - item.StartTime < TimeSpan.FromDays(1) || 
							!calendar.TimetableSettings.EnableDayItems || calendar.CurrentView != CalendarView.Timetable)
						{
							CreateTimetableItem(calendar, itemCollection, grid, item);
						}
					}
				}
			}
			UpdateTimetableItemCollisions(calendar, itemCollection, grid, null);
		}

		/// <summary>
		/// Full timetable rebuild. It removes the old elements, gives the caller a new list and
		/// creates presenters for items and occurrences that pass the short-item rule. All lanes
		/// and margins are then computed from scratch.
		/// </summary>
		public void RebuildTimetableItems(
			Calendar calendar, ref List<FrameworkElement> itemCollection,
			Grid grid, Resource resource)
		{
			if (itemCollection != null)
				RemoveItemElements(itemCollection, grid);

			// Create present items
			itemCollection = new List<FrameworkElement>();

			foreach (Item item in calendar.Schedule.Items)
			{
				if (item.Recurrence == null)
				{
					if (Utilities.IsItemVisible(calendar, item, resource) &&
						(item.EndTime - item.StartTime < TimeSpan.FromDays(1) || !calendar.TimetableSettings.EnableDayItems ||
						calendar.CurrentView != CalendarView.Timetable))
					{
						CreateTimetableItem(calendar, itemCollection, grid, item);
					}
				}
				else
				{
					foreach (Item occurrence in
						item.Recurrence.GenerateItems(calendar.RealStartDate, calendar.RealEndDate))
					{
						if (Utilities.IsItemVisible(calendar, occurrence, resource) &&
							(occurrence.EndTime - occurrence.StartTime < TimeSpan.FromDays(1) || !calendar.TimetableSettings.EnableDayItems ||
							calendar.CurrentView != CalendarView.Timetable))
						{
							CreateTimetableItem(calendar, itemCollection, grid, occurrence);
						}
					}
				}
			}

			UpdateTimetableItemCollisions(
				calendar, itemCollection, grid, null);
		}

		/// <summary>
		/// Icon images are loaded once in the constructor and shared by every presenter this
		/// instance lays out.
		/// </summary>
		BitmapImage leftImageSource;
		BitmapImage rightImageSource;
		BitmapImage topImageSource;
		BitmapImage bottomImageSource;
		BitmapImage reminderSource;
		BitmapImage recurrenceSource;
		BitmapImage recurrenceExSource;
	}
}
