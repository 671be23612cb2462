/*
 * Lays out calendar item presenters inside the cell grids of several calendar views.
 * UpdateItemPosition is the entry point. It reads a cell presenter's collections and hides
 * presenters whose items changed or are no longer visible. It then regenerates recurrence
 * occurrences, reuses hidden presenters or creates new ones, and gives each one a grid row and
 * column spanning the cells it intersects. It then calls either UpdateItemLanes, which stacks
 * items in lanes per grid row and computes margins and visibility, or UpdateItemCollisions, which
 * assigns collision lanes through SetTimetableMaxLane and rebuilds grid definitions. The lane
 * passes leave their results in the shared occupied list and maxLane field, which GetCollisionSpan
 * reads afterwards. UpdateSelection and UpdateItemSelection keep selection borders and selected
 * state in step separately.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Reflection;


namespace IxvoTran.Scheduling.Silverlight
{
	internal class ItemProcessor
	{	
		/// <summary>
		/// Highest lane index assigned by the most recent UpdateItemLanes pass; reset to zero at
		/// the start of every pass.
		/// </summary>
		internal int maxListLane;
		/// <summary>
		/// Highest collision lane found by the last SetTimetableMaxLane or SetResourceViewMaxLane
		/// run; UpdateItemCollisions sizes the grid to maxLane + 1 columns or rows from it.
		/// </summary>
		private int maxLane;
		/// <summary>
		/// Per-lane time ranges left by the last max-lane pass, indexed by lane number.
		/// GetCollisionSpan reads it, so it is null until one of the max-lane methods has run.
		/// </summary>
		private List<TimeRanges> occupied;
		private Thickness marginHorizontal;
		private Thickness marginVertical;
		/// <summary>
		/// maxLane as it stood before the first parameterized SetResourceViewMaxLane call; -1 means
		/// nothing is remembered, and a call with a null parameter resets it to -1.
		/// </summary>
		private int oldLane = -1;

		public ItemProcessor()
		{
			marginHorizontal = new Thickness(4, 0, 0, 0);
			marginVertical = new Thickness(0, 4, 0, 0);
		}

		public int MaxLane
		{
			get { return maxLane; }
		}

		public List<TimeRanges> Occupied
		{
			get { return occupied; }
		}

		/// <summary>
		/// Counts how many adjacent lanes, starting with the item's own lane, are free for the
		/// given time range, so the item can stretch across empty neighbouring lanes. The loop
		/// stops at the first higher lane whose ranges intersect. Example: an item in lane 1 of 4
		/// lanes, where lane 2 is free and lane 3 intersects, gets span 2. When occupied is null
		/// the span stays 1.
		/// </summary>
		private int GetCollisionSpan(ItemAttachedData data, DateTime start, DateTime end)
		{
			int span = 1;
			
			if(occupied != null)
				for(int i = data.ActualListLane + 1; i < occupied.Count; i++)
				{
					if(occupied[i].Intersects(start, end))
						break;

					span++;
				}

			return span;
		}

		/// <summary>
		/// Decides which border sides and arrow images a presenter shows. Along the item's
		/// direction, the start or end border is drawn only if the item starts or ends inside its
		/// start or end cell and the grid row or column holding that cell has no tag; otherwise an
		/// arrow marks the continuation. Arrow visibility is computed before CapIncompleteSegments
		/// forces the border on, so capping changes borders but leaves arrows as they were. The two
		/// sides across the item are always drawn.
		/// </summary>
		private void SetElementBorderThickness(Calendar calendar, ItemPresenter info,
			Orientation viewOrientation, Orientation itemOrientation, Grid grid, bool cut)
		{		
			info.Orientation = itemOrientation;

			if(itemOrientation == Orientation.Vertical)
			{
				info.DrawTopBorder = info.Item.StartTime >= info.StartCell.GetFirstDate() 
					&& Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(info.StartElement)]) == null;

				info.StartArrowImageVisibility = calendar.CalcArrowImageVisibility(info.DrawTopBorder);

				if(calendar.ItemSettings.CapIncompleteSegments)
					info.DrawTopBorder = true;

				info.DrawBottomBorder = info.Item.EndTime <= info.EndCell.GetLastDate()
					&& Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(info.EndElement)]) == null;

				info.EndArrowImageVisibility = calendar.CalcArrowImageVisibility(info.DrawBottomBorder);

				if(calendar.ItemSettings.CapIncompleteSegments)
					info.DrawBottomBorder = true;

				info.DrawLeftBorder = true;
				info.DrawRightBorder = true;
			}
			else
			{
				info.DrawLeftBorder = info.Item.StartTime >= info.StartCell.GetFirstDate() 
					&& Interop.GetTag(grid.ColumnDefinitions[Interop.GetGridColumn(info.StartElement)]) == null;

				info.StartArrowImageVisibility = calendar.CalcArrowImageVisibility(info.DrawLeftBorder);

				if(calendar.ItemSettings.CapIncompleteSegments)
					info.DrawLeftBorder = true;

				info.DrawRightBorder = info.Item.EndTime <= info.EndCell.GetLastDate()
					&& Interop.GetTag(grid.ColumnDefinitions[Interop.GetGridColumn(info.EndElement)]) == null;

				// When the caller shortened a grouped-weekend item by one column, the right border
				// is dropped, so the end arrow shows that the item continues.
				if(cut) info.DrawRightBorder = false;

				info.EndArrowImageVisibility = calendar.CalcArrowImageVisibility(info.DrawRightBorder);

				if(calendar.ItemSettings.CapIncompleteSegments)
					info.DrawRightBorder = true;

				info.DrawTopBorder = true;
				info.DrawBottomBorder = true;
			}
		}

		/// <summary>
		/// Converts the position of the item's start inside its start cell into a pixel offset
		/// along the item axis. range is the cell's usable length minus margins (in Timetable, the
		/// fixed CellSize), and percent is the fraction of the cell's time span that has passed at
		/// the item's start. Example: a 100px cell covering 8:00 to 9:00 with an item starting at
		/// 8:15 and zero margins gives 25. Items that start before the cell give a negative
		/// percent, which ResourceView and Timetable clamp to 0.
		/// </summary>
		private double StartSnapOffset(Calendar calendar, FrameworkElement element, Grid grid, Thickness margin)
		{
			Orientation orientation = calendar.ItemOrientation;
			
			ItemPresenter info = element as ItemPresenter;

			double range = orientation == Orientation.Horizontal ?
				info.StartElement.ActualWidth - (margin.Left + margin.Right) :
				info.StartElement.ActualHeight - (margin.Top + margin.Bottom);

			if(calendar.CurrentView == CalendarView.Timetable)
			{
				if(orientation == Orientation.Horizontal)
					range = calendar.TimetableSettings.CellSize - (margin.Left + margin.Right);
				else
					range = calendar.TimetableSettings.CellSize - (margin.Top + margin.Bottom);
			}

            DateTime startTime = info.StartCell.GetFirstDate();
			DateTime endTime = info.StartCell.GetLastDate();
			DateTime current = info.Item.StartTime;

			double percent = (double)(current.Ticks - startTime.Ticks)
				/ (double)(endTime.Ticks - startTime.Ticks);
			double offset = percent * range;
			
			if(calendar.CurrentView == CalendarView.ResourceView || calendar.CurrentView == CalendarView.Timetable)
				return Math.Max(offset, 0);
			else return offset;
		}

		/// <summary>
		/// Mirrors StartSnapOffset for the item's end. It returns the distance from the item's end
		/// to the end of its end cell as range minus offset, clamped at zero. Example: a 100px cell
		/// covering 8:00 to 9:00 with the item ending at 8:45 gives an offset of 75 and a result of
		/// 25.
		/// </summary>
		private double EndSnapOffset(Calendar calendar, FrameworkElement element, Grid grid, Thickness margin)
		{
			TimetableSettings settings = calendar.TimetableSettings;
			Orientation orientation = calendar.ItemOrientation;
			
			ItemPresenter info = element as ItemPresenter;

			double range = orientation == Orientation.Horizontal ?
				info.EndElement.ActualWidth - (margin.Left + margin.Right) :
				info.EndElement.ActualHeight - (margin.Top + margin.Bottom);

			if (calendar.CurrentView == CalendarView.Timetable)
			{
				if (orientation == Orientation.Horizontal)
					range = calendar.TimetableSettings.CellSize - (margin.Left + margin.Right);
				else
					range = calendar.TimetableSettings.CellSize - (margin.Top + margin.Bottom);
			}
			
            DateTime startTime = info.EndCell.GetFirstDate();
			DateTime endTime = info.EndCell.GetLastDate();
			DateTime current = info.Item.EndTime;

			// A zero-length item, with snapping on and padding off, has its end moved to the next
			// snap point so it gets a visible length instead of shrinking to nothing.
			if (current == info.Item.StartTime && settings.EnableSnapping
				&& !settings.ShowPadding)
				current = calendar.Snap(current, SnapType.ToNext, null, true);
			
			double percent = (double)(current.Ticks - startTime.Ticks)
				/ (double)(endTime.Ticks - startTime.Ticks);
			double offset = percent * range;

			// In ResourceView, gridWidth is how far the grid extends past the visible width (the
			// calendar width, less the row header when rows are grouped). An item ending in the
			// last grid column gets at least that much end margin.
			if(calendar.CurrentView == CalendarView.ResourceView)
			{
				ResourceViewSettings resourceSettings = calendar.ResourceViewSettings;

				double parentWidth = resourceSettings.GroupRowHeader ?
					Math.Max(calendar.ActualWidth - resourceSettings.RowHeaderSize, 0) :
					Math.Max(calendar.ActualWidth, 0);

				double gridWidth = Math.Max(grid.ActualWidth - parentWidth, 0);

				double result = Math.Max(range - offset, 0);

				if(result < gridWidth && Interop.GetGridColumn(info.EndElement) == grid.ColumnDefinitions.Count - 1)
					result = gridWidth;

				return result;
			}
			else
			{
				return Math.Max(range - offset, 0);
			}
		}

		/// <summary>
		/// Start time used for lane overlap tests. With snapping on and padding off it is the
		/// item's own start, clamped to the cell's first date. Otherwise it is the start of the
		/// whole cell, so items are treated as filling entire cells.
		/// </summary>
		private DateTime GetStartElementTime(ItemPresenter info, Calendar calendar)
		{
			DateTime startTime;

			if(calendar.IsSnapping && !ShowPadding(calendar))
			{
				if (info.Item.StartTime >= info.StartCell.GetFirstDate())
					startTime = info.Item.StartTime;
				else
					startTime = info.StartCell.GetFirstDate();
			}
			else
			{
				startTime = info.StartCell.GetFirstDate();
			}
			
			return startTime;
		}

		/// <summary>
		/// End time used for lane overlap tests: the item's end clamped to the cell's last date
		/// when snapping without padding, otherwise the end of the whole cell.
		/// </summary>
		private DateTime GetEndElementTime(ItemPresenter info, Calendar calendar)
		{
			DateTime endTime;

			if(calendar.IsSnapping && !ShowPadding(calendar))
			{
				if (info.Item.EndTime <= info.EndCell.GetLastDate())
					endTime = info.Item.EndTime;
				else endTime = info.EndCell.GetLastDate();
			}
			else endTime = info.EndCell.GetLastDate();

			return endTime;
		}

		/// <summary>
		/// Only Timetable has a configurable orientation; every other view lays lanes out
		/// horizontally.
		/// </summary>
		private Orientation GetOrientation(Calendar calendar)
		{
			if(calendar.CurrentView == CalendarView.Timetable)
				return calendar.TimetableSettings.Orientation;

			return Orientation.Horizontal;
		}

		/// <summary>
		/// An item is complex when it is laid out in collision lanes: anything in Timetable or
		/// ResourceView, except Timetable all-day items when EnableDayItems is on.
		/// UpdateItemPosition compares this with timetableAllDay to route Timetable items to either
		/// the main grid or the all-day holder.
		/// </summary>
		private bool IsComplexItem(Calendar calendar, Item item)
		{
			if(calendar.CurrentView != CalendarView.Timetable && calendar.CurrentView != CalendarView.ResourceView)
				return false;

			if(calendar.CurrentView == CalendarView.Timetable && item.IsAllDayItem
				&& calendar.TimetableSettings.EnableDayItems)
				return false;

			return true;
		}

		/// <summary>
		/// Zeroes the star size of trailing lanes that cannot get at least the minimum item size.
		/// Lane i keeps one star only while (i + 1) × size fits in the grid's extent; lane 0 is
		/// never touched. Example: size 40 and grid width 100 keep lanes 0 and 1, while lane 2
		/// (which needs 120) drops to zero stars.
		/// </summary>
		private void UpdateComplexItemsMinSize(Grid grid, Calendar calendar)
		{
			if(grid != null)
			{
				double size = GetItemMinSize(calendar);

				if(GetOrientation(calendar) == Orientation.Vertical)
				{
					for(int i = 1; i < grid.ColumnDefinitions.Count; i++)
						if(size * (i + 1) > grid.ActualWidth)
							grid.ColumnDefinitions[i].Width = new GridLength(0.0, GridUnitType.Star);
						else
							grid.ColumnDefinitions[i].Width = new GridLength(1.0, GridUnitType.Star);
				}
				else
				{
					for(int i = 1; i < grid.RowDefinitions.Count; i++)
						if(size * (i + 1) > grid.ActualHeight)
							grid.RowDefinitions[i].Height = new GridLength(0.0, GridUnitType.Star);
						else
							grid.RowDefinitions[i].Height = new GridLength(1.0, GridUnitType.Star);
				}
			}
		}

		/// <summary>
		/// Grid extent across the item direction: width for vertical items, height otherwise.
		/// </summary>
		private double GridSize(Grid g, Calendar c)
		{
			if(c.ItemOrientation == Orientation.Vertical)
				return g.ActualWidth;

			return g.ActualHeight;
		}

		/// <summary>
		/// Margins are built as if items run top to bottom, with the start offset in Top, the end
		/// offset in Bottom and the lane offset in Left. This swaps Left with Top and Right with
		/// Bottom when the real layout uses the other axis. Simple Timetable items get the opposite
		/// treatment from all others for the same ItemOrientation, because their orientation was
		/// flipped when they were placed.
		/// </summary>
		private Thickness RotateThickness(Thickness t, Calendar c, ItemPresenter info)
		{
			if(c.ItemOrientation == Orientation.Vertical)
			{
				if(c.CurrentView == CalendarView.Timetable && info.ItemType == ItemType.Simple) return new Thickness(t.Top, t.Left, t.Bottom, t.Right);
				else return t;
			}
			else
			{
				if(c.CurrentView == CalendarView.Timetable && info.ItemType == ItemType.Simple) return t;
				else return new Thickness(t.Top, t.Left, t.Bottom, t.Right);
			}
		}

		/// <summary>
		/// For a value beyond -bandValue, pushes it further negative until its distance past
		/// -bandValue is a whole number of cells; any other value becomes exactly -bandValue.
		/// Example: bandValue 5, cellSize 20 and value -32 give partial 27 % 20 = 7, so the result
		/// is -32 - 13 = -45, which is 40 (two cells) past -5.
		/// </summary>
		private double CalculateDouble(double value, double bandValue, double cellSize)
		{
			double result = value;

			if(result < -bandValue)
			{
				double partial = Math.Abs(result + bandValue) % cellSize;

				if(partial != 0)
					result -= cellSize - Math.Abs(result + bandValue) % cellSize;
			}
			else result = -bandValue;

			return result;
		}	

		/// <summary>
		/// Padding exists only in Timetable; other views report false.
		/// </summary>
		private bool ShowPadding(Calendar calendar)
		{
			bool showPadding = false;

			if(calendar.CurrentView == CalendarView.Timetable)
				showPadding = calendar.TimetableSettings.ShowPadding;

			return showPadding;
		}

		/// <summary>
		/// True only for WeekRange with RealGroupWeekends, where UpdateItemLanes may shorten items
		/// that overflow a grouped weekend cell.
		/// </summary>
		private bool IsGroupWeekend(Calendar calendar)
		{
			bool isGroupWeekend = false;

			if(calendar.CurrentView == CalendarView.WeekRange && calendar.WeekRangeSettings.RealGroupWeekends)
				isGroupWeekend = true;

			return isGroupWeekend;
		}

		/// <summary>
		/// Views other than Timetable and ResourceView report a cell size of 0.
		/// </summary>
		private int GetCellSize(Calendar calendar)
		{
			if(calendar.CurrentView == CalendarView.Timetable)
				return calendar.TimetableSettings.CellSize;

			if(calendar.CurrentView == CalendarView.ResourceView)
				return  calendar.ResourceViewSettings.CellSize;

			return 0;
		}

		/// <summary>
		/// Minimum lane size for complex items; 0 outside Timetable and ResourceView.
		/// </summary>
		private int GetItemMinSize(Calendar calendar)
		{
			if(calendar.CurrentView == CalendarView.Timetable)
				return calendar.TimetableSettings.MinItemSize;

			if(calendar.CurrentView == CalendarView.ResourceView)
				return calendar.ResourceViewSettings.MinItemSize;

			return 0;
		}

		/// <summary>
		/// Positions a selection border that spans the whole grid by shrinking it with margins.
		/// totalSize is cellSize times the column count (horizontal view) or row count. The
		/// border's tagged range is mapped to fractions of [startTime, endTime]. Example: 10
		/// columns of 50 give 500; with the grid covering 0:00 to 10:00 and a range of 2:00 to
		/// 5:00, left is 100 and right is 500 - 250 - 1 = 249. Right and bottom never go below -1.
		/// </summary>
		private Thickness GetSelectionMargin(Calendar calendar, FrameworkElement element,
			Grid grid, DateTime startTime, DateTime endTime)
		{
			Thickness margin = new Thickness();

			double cellSize = GetCellSize(calendar);

			double totalSize = calendar.ViewOrientation == Orientation.Horizontal ?
				cellSize * grid.ColumnDefinitions.Count : cellSize * grid.RowDefinitions.Count;
			
			// The tag must be a TimeRanges whose first two entries are the range start and end;
			// UpdateSelection sets it just before calling this.
			DateTime rangeStart = (Interop.GetTag(element) as TimeRanges).Ranges[0];
			DateTime rangeEnd = (Interop.GetTag(element) as TimeRanges).Ranges[1];

			double rangeStartPercent = (double)(rangeStart.Ticks - startTime.Ticks) / (double)(endTime.Ticks - startTime.Ticks);
			double rangeStartOffset = rangeStartPercent * totalSize;

			double left = rangeStartOffset;
			double top = rangeStartOffset;

			double rangeEndPercent = (double)(rangeEnd.Ticks - startTime.Ticks) / (double)(endTime.Ticks - startTime.Ticks);
			double rangeEndOffset = rangeEndPercent * totalSize;

			double right = totalSize - rangeEndOffset;
			double bottom = totalSize - rangeEndOffset;

			if(calendar.ViewOrientation == Orientation.Vertical)
			{
				margin.Top = top;
				margin.Bottom = Math.Max(bottom - 1, -1);

				if(calendar.CurrentView == CalendarView.Timetable)
				{
					// In Timetable the border starts past the column band, leaving the band (where
					// projections sit) uncovered.
					margin.Left = calendar.TimetableSettings.ColumnBandSize + 1;
					margin.Right -= 1;
				}
			}

			if(calendar.ViewOrientation == Orientation.Horizontal)
			{
				margin.Left = left;
				margin.Right = Math.Max(right - 1, -1);

				if(calendar.CurrentView == CalendarView.Timetable)
				{
					margin.Top = calendar.TimetableSettings.ColumnBandSize + 1;
					margin.Bottom -= 1;
				}
			}

			return margin;
		}

		/// <summary>
		/// Simple items get fresh arrow, recurrence and reminder images, which
		/// SetElementBorderThickness and styling later show or hide.
		/// </summary>
		private ItemPresenter CreateSimpleItem(Calendar calendar, Item item, Orientation itemOrientation)
		{
			ItemPresenter info = CreateItemPresenter(calendar, item);

			info.ItemType = ItemType.Simple;
			info.StartArrowImage = new System.Windows.Controls.Image();
			info.EndArrowImage = new System.Windows.Controls.Image();
			info.RecurrenceImage = new System.Windows.Controls.Image();
			info.ReminderImage = new System.Windows.Controls.Image();
			
			return info;
		}

		/// <summary>
		/// Complex Timetable items also get a Projection border. UpdateItemPosition adds it to the
		/// grid next to the presenter and lays it out along the column band.
		/// </summary>
		private ItemPresenter CreateComplexItem(Calendar calendar, Item item, Orientation itemOrientation)
		{
			ItemPresenter info = CreateItemPresenter(calendar, item);

			info.ItemType = ItemType.Complex;

			if(calendar.CurrentView == CalendarView.Timetable)
			{
				Border projection = new Border();
				info.Projection = projection;
			}

			return info;
		}

		/// <summary>
		/// Chooses the presenter class from an ItemPresenterAttribute on the item's runtime type.
		/// The class must derive from ItemPresenter and have a public constructor taking a
		/// Calendar; otherwise a plain ItemPresenter is used. OnItemPresenterCreated is raised
		/// after Item has been assigned, so handlers can read it.
		/// </summary>
		private ItemPresenter CreateItemPresenter(Calendar calendar, Item item)
		{
			ItemPresenter info = null;

			ItemPresenterAttribute itemPresenterAttribute = Attribute.GetCustomAttribute(item.GetType(),
				typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;

			if(itemPresenterAttribute != null)
			{
				Type presenterType = itemPresenterAttribute.PresenterType;

				if(presenterType != null && presenterType.IsSubclassOf(typeof(ItemPresenter)))
				{
					ConstructorInfo constructor = presenterType.GetConstructor(new Type[] { typeof(Calendar) });
					if (constructor != null)
						info = constructor.Invoke(new object[] { calendar }) as ItemPresenter;
				}
			}

            if(info == null)
				info = new ItemPresenter(calendar);

			info.Item = item;
			calendar.OnItemPresenterCreated(new ItemPresenterEventArgs(info));

            return info;
		}

		/// <summary>
		/// Decides whether a hidden presenter can be recycled for an item. The presenter type must
		/// equal the attribute's type exactly, or be ItemPresenter itself when the item type has no
		/// attribute; subclasses do not match.
		/// </summary>
		private bool CanUsePresenter(Item item, Type presenterType)
		{
			ItemPresenterAttribute itemPresenterAttribute = Attribute.GetCustomAttribute(item.GetType(),
				typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;

			if (itemPresenterAttribute == null)
				return presenterType == typeof(ItemPresenter);
			else
                return itemPresenterAttribute.PresenterType == presenterType;
		}

		/// <summary>
		/// Maps a cell to the grid its items live in. In the all-day area only ScheduleColumnCell
		/// qualifies, through its AllDayHolder. Any cell without a presenter gives null.
		/// </summary>
		private Grid GetChildrenGrid(Cell cell, bool timetableAllDay)
		{
			if(timetableAllDay)
			{
				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null)
					return (cell as ScheduleColumnCell).Presenter.AllDayHolder;
			}
			else
			{
				if(cell is MonthCell && (cell as MonthCell).Presenter != null) 
					return (cell as MonthCell).Presenter.ChildrenGrid;

				if(cell is CalendarCell && (cell as CalendarCell).Presenter != null)
					return (cell as CalendarCell).Presenter.ChildrenGrid;

				if(cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
					return (cell as ListColumnCell).Presenter.ChildrenGrid;

				if(cell is ResourceRowCell && (cell as ResourceRowCell).Presenter != null)
					return (cell as ResourceRowCell).Presenter.ChildrenGrid;

				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null)
					return (cell as ScheduleColumnCell).Presenter.ChildrenGrid;
			}

			return null;
		}

		/// <summary>
		/// In the all-day area the single cell presenter is the holder's first child, which every
		/// all-day item spans.
		/// </summary>
		private List<FrameworkElement> GetChildrenElements(Cell cell, bool timetableAllDay)
		{
			if(timetableAllDay)
			{
				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null)
				{
					var parent = (cell as ScheduleColumnCell).Presenter.AllDayHolder;
					return new List<FrameworkElement> { parent.Children[0] as FrameworkElement };
				} 
			}
			else
			{
				if(cell is MonthCell && (cell as MonthCell).Presenter != null) 
					return (cell as MonthCell).Presenter.ChildrenElements;

				if(cell is CalendarCell && (cell as CalendarCell).Presenter != null)
					return (cell as CalendarCell).Presenter.ChildrenElements;

				if(cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
					return (cell as ListColumnCell).Presenter.ChildrenElements;

				if(cell is ResourceRowCell && (cell as ResourceRowCell).Presenter != null)
					return (cell as ResourceRowCell).Presenter.ChildrenElements;

				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null)
					return (cell as ScheduleColumnCell).Presenter.ChildrenElements;
			}
			

			return null;
		}

		/// <summary>
		/// Visible-presenter list for the cell, dispatched the same way as GetChildrenGrid.
		/// </summary>
		private List<FrameworkElement> GetItemCollection(Cell cell, bool timetableAllDay)
		{
			if(timetableAllDay)
			{
				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null) 
					return (cell as ScheduleColumnCell).Presenter.AllDayItemCollection;
			}
			else
			{
				if(cell is MonthCell && (cell as MonthCell).Presenter != null) 
					return (cell as MonthCell).Presenter.ItemCollection;

				if(cell is CalendarCell && (cell as CalendarCell).Presenter != null)
					return (cell as CalendarCell).Presenter.ItemCollection;

				if(cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
					return (cell as ListColumnCell).Presenter.ItemCollection;

				if(cell is ResourceRowCell && (cell as ResourceRowCell).Presenter != null)
					return (cell as ResourceRowCell).Presenter.ItemCollection;

				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null)
					return (cell as ScheduleColumnCell).Presenter.ItemCollection;
			}

			return null;
		}

		/// <summary>
		/// Pool of collapsed presenters kept for reuse, dispatched the same way as GetChildrenGrid.
		/// </summary>
		private List<FrameworkElement> GetHiddenItemCollection(Cell cell, bool timetableAllDay)
		{
			if(timetableAllDay)
			{
				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null) 
					return (cell as ScheduleColumnCell).Presenter.AllDayHiddenItemCollection;
			}
			else
			{
				if(cell is MonthCell && (cell as MonthCell).Presenter != null) 
					return (cell as MonthCell).Presenter.HiddenItemCollection;

				if(cell is CalendarCell && (cell as CalendarCell).Presenter != null)
					return (cell as CalendarCell).Presenter.HiddenItemCollection;

				if(cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
					return (cell as ListColumnCell).Presenter.HiddenItemCollection;

				if(cell is ResourceRowCell && (cell as ResourceRowCell).Presenter != null)
					return (cell as ResourceRowCell).Presenter.HiddenItemCollection;

				if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null)
					return (cell as ScheduleColumnCell).Presenter.HiddenItemCollection;
			}

			return null;
		}

		/// <summary>
		/// Projections exist only in schedule columns outside the all-day area; in every other case
		/// this returns null. UpdateItemPosition touches the result only for presenters that have a
		/// Projection.
		/// </summary>
		private List<FrameworkElement> GetProjectionCollection(Cell cell, bool timetableAllDay)
		{
			if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null
				&& !timetableAllDay) return (cell as ScheduleColumnCell).Presenter.ProjectionCollection;
			
			return null;
		}

		private List<FrameworkElement> GetHiddenProjectionCollection(Cell cell, bool timetableAllDay)
		{
			if(cell is ScheduleColumnCell && (cell as ScheduleColumnCell).Presenter != null
				&& !timetableAllDay) return (cell as ScheduleColumnCell).Presenter.HiddenProjectionCollection;
			
			return null;
		}

		/// <summary>
		/// Keeps selection borders in step with calendar.Selection.TimeRanges, a flat list of start
		/// and end pairs. Every border is first collapsed, then reused in order for each pair that
		/// overlaps the grid's span from the first cell's start to the last cell's end. New Borders
		/// are created only when none is collapsed, and they are added to both selectionCollection
		/// and the grid. Nothing is shown when the first cell's resource is not selectable.
		/// Example: with a grid covering 8:00 to 12:00, the pair 12:00 to 13:00 is skipped because
		/// its start is not before the end.
		/// </summary>
		public void UpdateSelection(Calendar calendar, List<FrameworkElement> selectionCollection,
			Grid grid, List<FrameworkElement> gridChildren)
		{		
			if(gridChildren.Count < 1) return;

            DateTime startTime = (gridChildren[0].Tag as Cell).GetFirstDate();
			DateTime endTime = (gridChildren[gridChildren.Count - 1].Tag as Cell).GetLastDate();

			IList<DateTime> ranges = calendar.Selection.TimeRanges;

			for(int i = selectionCollection.Count - 1; i >= 0; i--)
				selectionCollection[i].Visibility = Visibility.Collapsed;

			if(Utilities.IsSelectableCell(calendar, (gridChildren[0].Tag as Cell).GetResource()))
				for(int r = 0; r < ranges.Count; r += 2)
				{
					if(ranges[r] >= endTime || ranges[r + 1] <= startTime) continue;

					Border newBorder = null;

					for(int k = 0; k < selectionCollection.Count; k++)
						if(selectionCollection[k].Visibility == Visibility.Collapsed)
						{
							newBorder = (Border)selectionCollection[k];
							newBorder.Visibility = Visibility.Visible;
							break;
						}

					if(newBorder == null)
					{
						newBorder = new Border();
						selectionCollection.Add(newBorder);
						grid.Children.Add(newBorder);
				
						// Style bindings are set only when a border is created; reused borders
						// keep the bindings they already have.
						if(calendar.CurrentView == CalendarView.ResourceView)
						{
							ResourceViewSettings settings = calendar.ResourceViewSettings;

							newBorder.SetBinding(Border.BackgroundProperty, new Binding("Background")
							{ Source = settings.SelectedElementsStyle });

							newBorder.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush")
							{ Source = settings.SelectedElementsStyle });

							newBorder.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness")
							{ Source = settings.SelectedElementsStyle });
						}

						if(calendar.CurrentView == CalendarView.Timetable)
						{
							TimetableSettings settings = calendar.TimetableSettings;

							newBorder.SetBinding(Border.BackgroundProperty, new Binding("Background")
							{ Source = settings.SelectedElementsStyle });

							newBorder.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush")
							{ Source = settings.SelectedElementsStyle });

							newBorder.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness")
							{ Source = settings.SelectedElementsStyle });
						}
					}

					TimeRanges itemRanges = new TimeRanges();

					itemRanges.Add(ranges[r], ranges[r + 1]);

					Interop.SetTag(newBorder, itemRanges);
					// Z-index -1 keeps selections beneath item presenters, which use 0 or 1.
					Interop.SetZIndex(newBorder, -1);

					if(calendar.ShowSelectionToolTips)
						{
							ToolTipService.SetToolTip(newBorder, string.Format("{0} - {1}",
								ranges[r].ToString(calendar.SelectionToolTipFormat),
								ranges[r + 1].ToString(calendar.SelectionToolTipFormat)
							));
						}

					// Spanning every row and column lets the border cover the whole grid;
					// GetSelectionMargin then trims it to the range.
					Interop.SetGridRowSpan(newBorder, Int32.MaxValue);
					Interop.SetGridColumnSpan(newBorder, Int32.MaxValue);

					newBorder.Margin = GetSelectionMargin(calendar, newBorder, grid,
						startTime, endTime);
				}
		}

		/// <summary>
		/// Updates Selected only on presenters whose selection state changed. Selected items move
		/// to z-index 1 with their projection at -1, and unselected ones to 0 with the projection
		/// at -2, so a projection always stays under its item. The style is reapplied only on a
		/// change. Every element must be an ItemPresenter.
		/// </summary>
		public void UpdateItemSelection(Calendar calendar, ref List<FrameworkElement> itemCollection)
		{
			if(itemCollection != null)
			{
				foreach(FrameworkElement e in itemCollection)
				{
					ItemPresenter info = e as ItemPresenter;

					bool updatedSelected = calendar.ItemSelection.Contains(info.Item);

					if(updatedSelected != info.Selected)
					{
						info.Selected = updatedSelected;

						if(info.Selected)
						{
							Interop.SetZIndex(e, 1);
							if(info.Projection != null)
								Interop.SetZIndex(info.Projection, -1);
						}
						else
						{
							Interop.SetZIndex(e, 0);
							if(info.Projection != null)
								Interop.SetZIndex(info.Projection, -2);
						}

						Utilities.ApplyItemStyle(calendar, info);
					}
				}
			}
		}

		/// <summary>
		/// Contact, Location and Task resources are matched through their dedicated item
		/// properties, in that order; any other resource is looked up in item.Resources.
		/// </summary>
		private bool IsItemAssociatedWith(Item item, Resource resource)
		{
			Contact contact = resource as Contact;

			if(contact != null)
				return item.Contacts.Contains(contact);

			Location location = resource as Location;

			if(location != null)
				return item.Location == location;

			Task task = resource as Task;

            if(task != null)
				return item.Task == task;

			return item.Resources.Contains(resource);
		}
		
		/// <summary>
		/// Rebuilds the presenters of one cell. A null or other parameter means every schedule item
		/// is treated as changed. An Item or Item[] limits the rebuild to those items, with
		/// occurrences replaced by their recurrence master. Stale presenters are hidden for reuse,
		/// changed items are placed again cell by cell, and then lane layout runs.
		/// </summary>
		public void UpdateItemPosition(Calendar calendar, Cell viewCell,
			object parameter, bool timetableAllDay, UpdateType type)
		{
			List<FrameworkElement> children = GetChildrenElements(viewCell, timetableAllDay);
			List<FrameworkElement> itemCollection = GetItemCollection(viewCell, timetableAllDay);
			List<FrameworkElement> hiddenCollection = GetHiddenItemCollection(viewCell, timetableAllDay);
			List<FrameworkElement> projectionCollection = GetProjectionCollection(viewCell, timetableAllDay);
			List<FrameworkElement> hiddenProjectionCollection = GetHiddenProjectionCollection(viewCell, timetableAllDay);
			Grid gridElement = GetChildrenGrid(viewCell, timetableAllDay);
			
			CalendarView viewType = calendar.CurrentView;
			GroupType groupType = calendar.RealGroupType;
			Resource groupResource = viewCell.GetResource();
			
			bool? groupBehavior = calendar.GroupTypeBehavior;

			// Returns before any grid collection is read when the cell has no presenter or no
			// children.
			if(children == null || children.Count == 0) return;

            DateTime viewStart = (children[0] as CellPresenter).Cell.GetFirstDate();
			DateTime viewEnd = DateTime.MinValue;
			
			// In month and week-range views trailing children may be collapsed or have no cell, so
			// viewEnd comes from the last visible child that has a cell.
			if(viewType == CalendarView.MonthRange || viewType == CalendarView.SingleMonth || viewType == CalendarView.WeekRange)
			{
				for(int i = children.Count - 1; i >= 0; i--)
				{
					if((children[i] as CellPresenter).Cell != null && children[i].Visibility == Visibility.Visible)
					{
						viewEnd = (children[i] as CellPresenter).Cell.GetLastDate();
						break;
					}
				}
			}
			else viewEnd = (children[children.Count - 1] as CellPresenter).Cell.GetLastDate();
			
			// Lookup table for checking whether a presenter's item is still in the schedule.
			Dictionary<Item, Item> calendarItems = new Dictionary<Item, Item>();

			foreach(Item cItem in calendar.Schedule.Items)
				calendarItems.Add(cItem, cItem);

			Dictionary<Item, Item> newItems = new Dictionary<Item, Item>();

			// An occurrence is replaced by its master so that GenerateItems rebuilds the whole
			// series in view. A non-recurring item repeated in the array makes Dictionary.Add
			// throw.
			if(parameter is Item)
			{
				Item newItem = parameter as Item;

				if(newItem.Recurrence != null)
				{
					Item recurrenceMaster = newItem.Recurrence.Master;

					if(!newItems.ContainsKey(recurrenceMaster))
						newItems.Add(recurrenceMaster, recurrenceMaster);
				}
				else
				{
					newItems.Add(newItem, newItem);
				}
			}
			else if(parameter is Item[])
			{
				Item[] parameters = parameter as Item[];

				foreach(Item newItem in parameters)
				{
					if(newItem.Recurrence != null)
					{
						Item recurrenceMaster = newItem.Recurrence.Master;
						if(!newItems.ContainsKey(recurrenceMaster))
							newItems.Add(recurrenceMaster, recurrenceMaster);
					}
					else
					{
						newItems.Add(newItem, newItem);
					}
				}
			}
			else
				newItems = calendarItems;
			
			// First pass over the grid: removes presenters whose Item was cleared, together with
			// their projections, and collapses every cell's hidden-items cue. The loop runs
			// backwards because children are removed.
			for(int i = gridElement.Children.Count - 1; i >= 0; i--)
			{
                if (gridElement.Children[i] is ItemPresenter)
				{
					ItemPresenter info = gridElement.Children[i] as ItemPresenter;
					Item item = info.Item;
					if (item == null)
					{
						itemCollection.Remove(info);
						gridElement.Children.Remove(info);
						if (info.Projection != null)
						{
							projectionCollection.Remove(info.Projection);
							gridElement.Children.Remove(info.Projection);
						}
					}
				}
				else if (gridElement.Children[i] is CellPresenter)
				{
					(gridElement.Children[i] as CellPresenter).HiddenItemsCueVisibility = Visibility.Collapsed;
				}
			}
			
			// Second pass: presenters of changed, removed or no longer visible items are collapsed
			// and moved to hiddenCollection for reuse. When a hidden occurrence's master is still
			// scheduled, the master joins newItems so its series is regenerated.
			for(int i = itemCollection.Count - 1; i >= 0; i--)
			{
				ItemPresenter info = itemCollection[i] as ItemPresenter;
				Item item = info.Item;

				if(item == null)
				{
					itemCollection.Remove(info);
					gridElement.Children.Remove(info);
					if (info.Projection != null)
					{
						projectionCollection.Remove(info.Projection);
						gridElement.Children.Remove(info.Projection);
					}
				} 
				else
				{
					if(newItems.ContainsKey(item) || !calendarItems.ContainsKey(item)
						|| !Utilities.IsItemVisibleFast(calendar, viewType, groupBehavior, groupType, item, groupResource)
						)
					{
						info.Visibility = Visibility.Collapsed;
						itemCollection.Remove(info);
						hiddenCollection.Add(info);
						if (info.Projection != null)
						{
							info.Projection.Visibility = Visibility.Collapsed;
							projectionCollection.Remove(info.Projection);
							hiddenProjectionCollection.Add(info.Projection);
						}

						if (item.RecurrenceState == RecurrenceState.Occurrence || item.RecurrenceState == RecurrenceState.Exception)
						{
							Item recurrenceMaster = item.Recurrence.Master;
							if (recurrenceMaster != null && !newItems.ContainsKey(recurrenceMaster) && calendarItems.ContainsKey(recurrenceMaster))
								newItems.Add(recurrenceMaster, recurrenceMaster);
						}
					}
				}
			}
			
			// Recurring items generate occurrences over a period widened to cover both the view
			// and the master's own times; other items are processed alone.
			foreach(Item item in newItems.Keys)
			{
				ItemCollection parameterItems = new ItemCollection();	
				
				if(item.Recurrence == null) parameterItems.Add(item);
				else
				{
					DateTime periodStart = viewStart > item.StartTime ? item.StartTime : viewStart;
					DateTime periodEnd = viewEnd < item.EndTime ? item.EndTime : viewEnd;
					
					parameterItems = item.Recurrence.GenerateItems (periodStart, periodEnd);
				}
				
				foreach(Item loopItem in parameterItems)
				{	
					Item recurrenceItem = loopItem;
					
					if(recurrenceItem.EndTime < viewStart || recurrenceItem.StartTime > viewEnd)
						continue;

					if(!Utilities.IsItemVisibleFast(calendar, viewType, groupBehavior, groupType, recurrenceItem, groupResource))
						continue;

					bool complexItem = IsComplexItem(calendar, recurrenceItem);

					// Timetable splits items by grid: complex items are placed when
					// timetableAllDay is false, and simple all-day items when it is true.
					if (viewType == CalendarView.Timetable && complexItem == timetableAllDay)
						continue;

					ItemPresenter info = null;

					Orientation itemOrientation = calendar.ItemOrientation;
					
					// All-day items with EnableDayItems run across the calendar's item
					// orientation.
					if(viewType == CalendarView.Timetable && recurrenceItem.IsAllDayItem
						&& calendar.TimetableSettings.EnableDayItems)
					{
						itemOrientation = itemOrientation == Orientation.Vertical ?
							Orientation.Horizontal : Orientation.Vertical;
					}
					
					// Walks the cells in order and builds one presenter per run of intersecting
					// cells. A later cell extends the current presenter, raising its span and
					// moving EndCell. The exceptions are a horizontal simple item reaching a new
					// grid row (a wrapped week) and a vertical simple item reaching a new grid
					// column, which start a fresh presenter. Complex items always extend.
					for(int i = 0; i < children.Count; i++)
					{
						CellPresenter viewChild = children[i] as CellPresenter;

						if (viewChild.Cell == null || viewChild.Cell is PaddingDayCell || viewChild.Visibility == Visibility.Collapsed) continue;

						Cell cell = viewChild.Cell;

						if (!calendar.Intersects(cell.GetFirstDate(), cell.GetLastDate(), recurrenceItem.StartTime, recurrenceItem.EndTime))
							continue;
						
						if(info != null && (i <= 0 || Interop.GetGridRow(viewChild) == 
							Interop.GetGridRow(children[i-1]) || itemOrientation != Orientation.Horizontal
							|| complexItem))
						{
							if(!(i > 0 && Interop.GetGridColumn(viewChild) != 
								Interop.GetGridColumn(children[i-1]) && itemOrientation == Orientation.Vertical) || complexItem)
							{	
								if(itemOrientation == Orientation.Horizontal)
									info.ColumnSpan++;

								else if(itemOrientation == Orientation.Vertical)
									info.RowSpan++;
								
								info.EndCell = cell;
								info.EndElement = viewChild;
								continue;
							}
						}
						
						// Recycling prefers a hidden presenter already showing this exact item.
						// Failing that, it takes the last compatible one, searching from the end.
						// A new presenter is created and added to the grid only when neither
						// exists.
						bool addNewInfo = true;

						if(hiddenCollection.Count > 0)
						{
							ItemPresenter chosen = null;
							
							for(int k = 0; k < hiddenCollection.Count; k++)
							{
								Item compItem = (hiddenCollection[k] as ItemPresenter).Item;

								if(compItem == recurrenceItem)
								{
									chosen = hiddenCollection[k] as ItemPresenter;
									break;
								}
							}
							
							if (chosen == null)
							{
								for (int k = hiddenCollection.Count - 1; k >= 0; k--)
								{
									chosen = hiddenCollection[k] as ItemPresenter;

									if (chosen == null) continue;

									if (CanUsePresenter(recurrenceItem, chosen.GetType()))
										break;

									chosen = null;
								}
							}

							if(chosen != null)
							{
								addNewInfo = false;
								info = chosen ;
								info.Visibility = Visibility.Visible;
								hiddenCollection.Remove(info);
								if(info.Projection != null)
								{
									info.Projection.Visibility = Visibility.Visible;
									hiddenProjectionCollection.Remove(info.Projection);
								}
							}
						}
						
						if(info == null || addNewInfo)
						{	
							if(complexItem)	info = CreateComplexItem(calendar, recurrenceItem, itemOrientation);
							else info = CreateSimpleItem(calendar, recurrenceItem, itemOrientation);
							
							gridElement.Children.Add(info);
							if(info.Projection != null) gridElement.Children.Add(info.Projection);
						}
			
						// The presenter's item, data and selection are reset for this item, and
						// its start and end both point at the current cell until later cells
						// extend it.
						info.Item = recurrenceItem;
						info.ItemData = calendar.GetItemData(recurrenceItem);
						info.Selected = calendar.ItemSelection.Contains(recurrenceItem);

						info.StartCell = info.EndCell = cell;
						info.StartElement = info.EndElement = viewChild;
						
						itemCollection.Add(info);
						ToolTipService.SetToolTip(info, calendar.GetItemTooltip(recurrenceItem));

						if(info.Projection != null) projectionCollection.Add(info.Projection);
						
						// Simple items have a fixed ItemSettings.Size across their direction and
						// stretch along it.
						if(info.ItemType == ItemType.Simple)
						{
							if(itemOrientation == Orientation.Horizontal)
							{
								info.VerticalAlignment = VerticalAlignment.Top;
								info.Height = calendar.ItemSettings.Size;
								info.HorizontalAlignment = HorizontalAlignment.Stretch;
								info.Width = Double.NaN;
							}

							if(itemOrientation == Orientation.Vertical)
							{
								info.HorizontalAlignment =  HorizontalAlignment.Left;
								info.Width = calendar.ItemSettings.Size;
								info.VerticalAlignment = VerticalAlignment.Stretch;
								info.Height = Double.NaN;
							}
						}
				
						// Spans start at 1 and grow as later cells extend the presenter. Simple
						// items copy the cell's row or column span across their direction. Complex
						// items take their current lane from ActualListLane, which
						// UpdateItemCollisions recomputes.
						if(itemOrientation == Orientation.Horizontal)
						{
							info.Column = Interop.GetGridColumn(viewChild);
							info.ColumnSpan = 1;

							if(info.ItemType == ItemType.Simple)
							{
								info.Row = Interop.GetGridRow(viewChild);
								info.RowSpan = Interop.GetGridRowSpan(viewChild);
							}
							else 
								info.Row = info.ItemData.ActualListLane;
						}
						else if(itemOrientation == Orientation.Vertical)
						{	
							info.Row = Interop.GetGridRow(viewChild);
							info.RowSpan = 1;

							if(info.ItemType == ItemType.Simple)
							{
								info.Column = Interop.GetGridColumn(viewChild);
								info.ColumnSpan = Interop.GetGridColumnSpan(viewChild);
							}
							else 
								info.Column = info.ItemData.ActualListLane;
						}
						
						// The projection sits under its item and is sized as a strip across the
						// timetable's column band.
						if(info.Projection != null)
						{
							Interop.SetZIndex(info.Projection,
								info.Selected ? -1 : -2);

							if(calendar.TimetableSettings.Orientation == Orientation.Horizontal)
							{
								info.Projection.Height = calendar.TimetableSettings.ColumnBandSize;
								info.Projection.Width = Double.NaN;
								info.Projection.VerticalAlignment = VerticalAlignment.Top;
								info.Projection.HorizontalAlignment = HorizontalAlignment.Stretch;
							}

							if(calendar.TimetableSettings.Orientation == Orientation.Vertical)
							{
								info.Projection.Width = calendar.TimetableSettings.ColumnBandSize;
								info.Projection.Height = Double.NaN;
								info.Projection.HorizontalAlignment = HorizontalAlignment.Left;
								info.Projection.VerticalAlignment = VerticalAlignment.Stretch;
							}
						}
					}
				}
			}
			
			// ResourceView and the main Timetable grid use collision lanes. Other views and the
			// Timetable all-day area stack items with UpdateItemLanes over every grid row.
			bool updateLanes = false;

			if(viewType == CalendarView.ResourceView || 
				(viewType == CalendarView.Timetable && !timetableAllDay)) updateLanes = true;

			if(itemCollection != null)
				if(updateLanes) UpdateItemCollisions(calendar, itemCollection, gridElement, parameter, type);
				else UpdateItemLanes(calendar, itemCollection, gridElement, parameter, 0, gridElement.RowDefinitions.Count, type);	
		}

		/// <summary>
		/// For each grid row, gathers the items placed in that row, sorts them with
		/// ItemPriorityComparer, and gives each the lowest lane whose ranges it does not overlap
		/// (starting from its stored ListLane during free drag). It then builds the margin: lane ×
		/// (item size + padding) across, with snap offsets along. After rotation and the item
		/// margin are applied, it decides visibility, handles grouped-weekend cuts, sets
		/// hidden-item flags on host cells, and updates borders and style.
		/// </summary>
		public void UpdateItemLanes(Calendar calendar, List<FrameworkElement> itemCollection,
			Grid grid, object parameter, int rowStart, int rowEnd, UpdateType type)
		{
			maxListLane = 0;

			Thickness itemMargin = Utilities.GetItemMargin(calendar, true);

			CellSettings cellSettings = Utilities.GetCellSettings(calendar);
			Orientation viewOrientation = calendar.ViewOrientation;
			Orientation itemOrientation = calendar.ItemOrientation;

			double itemSize = calendar.ItemSettings.Size;
			HashSet<CellPresenter> hiddenHosts = new HashSet<CellPresenter>();
			
			// Computed from ItemSettings before the Timetable flip below. Example: size 18 and
			// bottom padding 2 put lane 3 at an offset of 60.
			double itemOffset = itemOrientation == Orientation.Horizontal ? 
				itemSize + calendar.ItemSettings.Padding.Bottom : itemSize + calendar.ItemSettings.Padding.Right;

			// In Timetable this method lays out all-day items, which run across the timetable
			// orientation, so the orientation used for the visibility checks is flipped.
			if(calendar.CurrentView == CalendarView.Timetable)
				itemOrientation = itemOrientation == Orientation.Vertical ?
				Orientation.Horizontal : Orientation.Vertical;

			// With a vertical view, the loop makes a single pass and the row test below admits
			// every item at once.
			if(viewOrientation == Orientation.Vertical)
			{
				rowStart = 0;
				rowEnd = 0;
			}

            ItemPriorityComparer comparer = new ItemPriorityComparer(calendar);

			// rowEnd is inclusive; UpdateItemPosition passes RowDefinitions.Count, so the last
			// pass finds no items.
			for(int g = rowStart; g < rowEnd + 1; g++)
			{
				List<FrameworkElement> gridItems = new List<FrameworkElement>();
				
				for(int i = 0; i < itemCollection.Count; i++)
				{
					ItemPresenter info = itemCollection[i] as ItemPresenter;

					if(viewOrientation == Orientation.Vertical || info.Row == g) 
					{
						Interop.SetGridColumn(info, info.Column);
						Interop.SetGridColumnSpan(info, info.ColumnSpan);
						Interop.SetGridRow(info, info.Row);
						Interop.SetGridRowSpan(info, info.RowSpan);

						gridItems.Add(info);
					}
				}

				gridItems.Sort(comparer);

				// Local lane table for this row only, separate from the shared occupied field;
				// lane 0 starts empty.
				List<TimeRanges> occupied = new List<TimeRanges>();

				occupied.Add(new TimeRanges());

				for(int i = 0; i < gridItems.Count; i++)
				{	
					ItemPresenter info = gridItems[i] as ItemPresenter;

					DateTime startTime = GetStartElementTime(info, calendar);
					DateTime endTime = GetEndElementTime(info, calendar);

					Thickness offset = new Thickness();

					ItemAttachedData data = info.ItemData;

					int initial = 0;
					if(calendar.IsFreeDrag)
					{
						initial = data.ListLane;
						if(initial == -1) initial = 0;
					}
					
					int lane = -1;

					if(info.Item.IsAffectedByLayout)
					{
						bool addNew = false;

						// Takes the first lane from initial up that is free for the item's time
						// range. If none is free, lanes are appended until the lane index reaches
						// initial. Example: with lanes 0 and 1 both overlapping, lane 2 is
						// created. A stored free-drag lane beyond the existing ones makes the loop
						// append empty lanes up to that index.
						for(int k = initial; k < occupied.Count; k++)
							if(!occupied[k].Intersects(startTime, endTime))
							{
								addNew = true;
								lane = k;
								break;
							}

						if(!addNew) while(lane < initial)
						{
							occupied.Add(new TimeRanges());
							lane = occupied.Count - 1;
						}
					}
					else
					{
						// Items not affected by layout keep their initial lane even when it
						// overlaps.
						lane = initial;
					}

					occupied[lane].Add(startTime, endTime);
					data.ActualListLane = lane;

					// ListLane is written only while no item is being modified, so an item under
					// modification keeps its saved lane while ActualListLane follows the layout.
					if(!calendar.IsModifyingItem && data.ListLane != lane)
					{
						data.ListLane = lane;
					}

					if(lane > maxListLane)
						maxListLane = lane;
	
					offset.Left += itemOffset * lane;

					// With virtual item space, lanes scroll by whole steps: a scrollbar value of 2
					// shifts every item back by two lanes.
					if(calendar.CurrentView == CalendarView.List && calendar.ListViewSettings.EnableVirtualItemSpace)
					{
						ScrollBar hScroll = calendar.ListViewSettings.Orientation == Orientation.Vertical ?
							calendar.GetHScrollBar : calendar.GetVScrollBar;

						offset.Left -= itemOffset * ((int)hScroll.Value);
					}
					
					// Outside Timetable, snapping trims the item inside its start or end cell only
					// when it really begins or ends there and that grid row has no tag. The
					// offsets are truncated to whole pixels.
					if (calendar.IsSnapping && calendar.CurrentView != CalendarView.Timetable)
					{
						if (info.Item.StartTime >= info.StartCell.GetFirstDate() 
							 && Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(info.StartElement)]) == null)
							offset.Top = (int)(offset.Top + StartSnapOffset(calendar, info, grid, itemMargin));

						if (info.Item.EndTime <= info.EndCell.GetLastDate()
							&& Interop.GetTag(grid.RowDefinitions[Interop.GetGridRow(info.EndElement)]) == null)
							offset.Bottom = (int)(offset.Bottom + EndSnapOffset(calendar, info, grid, itemMargin));
					}

					offset = Utilities.Add(RotateThickness(offset, calendar, info), itemMargin);
					
					// In Timetable only the lane decides visibility. Example: MaxAllDayItems 2
					// shows lanes 0 and 1 and hides lane 2.
					if(calendar.CurrentView == CalendarView.Timetable)
					{
						info.Visibility = lane < calendar.TimetableSettings.MaxAllDayItems ?
							Visibility.Visible : Visibility.Collapsed;
					}
					else if(cellSettings != null && cellSettings.HeaderSize != 0)
					{
						if(itemOrientation == Orientation.Horizontal)
						{
							int span = Interop.GetGridRowSpan(info.StartElement);

							// An item is shown only if it fits fully inside its cell below the
							// header margin. With no cell header size, every item is shown.
							double maxWidth = grid.RowDefinitions[Interop.GetGridRow(info)].ActualHeight * span
								- offset.Bottom;

							// Example: a row height of 60 with span 1 and offset.Bottom 2 gives a
							// limit of 58; an item of size 18 at offset.Top 40 reaches 58, which
							// is not below the limit, so it is collapsed.
							info.Visibility = offset.Top + itemSize < maxWidth &&
								offset.Top >= itemMargin.Top ? Visibility.Visible : Visibility.Collapsed;
						}
						else if(itemOrientation == Orientation.Vertical)
						{
							// Same check across columns, using Left and Right for vertical items.
							int span = Interop.GetGridColumnSpan(info.StartElement);

							double maxWidth = grid.ColumnDefinitions[Interop.GetGridColumn(info)].ActualWidth * span
								- offset.Right;

							info.Visibility = offset.Left + itemSize < maxWidth &&
								offset.Left >= itemMargin.Left ? Visibility.Visible : Visibility.Collapsed;
						}
					}
					else
					{
						info.Visibility = Visibility.Visible;
					}

					// An item overflowing its grouped-weekend end cell is shortened by one column
					// and drawn as cut if it spans several columns; a single-column item is
					// collapsed instead. Example: span 3 becomes 2.
					bool cut = false;
					
					if(IsGroupWeekend(calendar) && info.Visibility == Visibility.Visible)
					{
						int span = Interop.GetGridRowSpan(info.EndElement);

						if(offset.Top + itemSize >= grid.RowDefinitions[Interop.GetGridRow(info.EndElement)].ActualHeight * span
								- offset.Bottom)
						{
							if(Interop.GetGridColumnSpan(info) > 1)
							{
								info.Visibility = Visibility.Visible;
								cut = true;
								Interop.SetGridColumnSpan(info, Interop.GetGridColumnSpan(info) - 1);
							}
							else
							{
								info.Visibility = Visibility.Collapsed;
							}
						}
					}

					// A collapsed item flags every cell presenter from its start host to its end
					// host, in grid child order, as having hidden items and records them in
					// hiddenHosts. A visible item clears the flag only on hosts not recorded
					// during this call. As a result, one hidden item keeps a cell's cue whatever
					// the item order.
					if(info.Visibility == Visibility.Collapsed)
					{
						CellPresenter startHost = info.StartElement as CellPresenter;
						CellPresenter endHost = info.EndElement as CellPresenter;

						if(startHost != null && endHost != null)
						{
							bool found = false;
							foreach(UIElement child in grid.Children)
							{
								if(!(child is CellPresenter))
									continue;

								CellPresenter cp = child as CellPresenter;
								if(cp == startHost)
									found = true;
								if(found)
								{
									cp.HasHiddenItems = true;
									hiddenHosts.Add(cp);
								}

								if(cp == endHost)
									break;
							}
						}
					}
					else
					{
						CellPresenter startHost = info.StartElement as CellPresenter;
						CellPresenter endHost = info.EndElement as CellPresenter;

						if(startHost != null && endHost != null)
						{
							bool found = false;
							foreach(UIElement child in grid.Children)
							{
								if(!(child is CellPresenter))
									continue;

								CellPresenter cp = child as CellPresenter;
								if(cp == startHost)
									found = true;
								if(found && !hiddenHosts.Contains(cp))
									cp.HasHiddenItems = false;

								if(cp == endHost)
									break;
							}
						}
					}

					if(info.Margin != offset) info.Margin = offset;

					// Must follow the weekend step because the right border depends on the cut
					// flag.
					SetElementBorderThickness(calendar, info, viewOrientation, itemOrientation, grid, cut);

					info.UpdateTimes();

					Utilities.ApplyItemStyle(calendar, info);
				}
			}
		}

		/// <summary>
		/// Finds an item already showing the same occurrence, meaning the same master and
		/// OccurrenceIndex. For schedule columns it searches the hidden collections of every
		/// sibling column under the parent ScheduleCell; otherwise it searches the given
		/// collection. The input is returned when nothing matches, and it must have a Recurrence.
		/// </summary>
		private Item GetRecurrenceItem(Item newRecurrens, List<FrameworkElement> itemCollection, Cell viewCell)
		{
			if(viewCell is ScheduleColumnCell)
			{
				ScheduleCell parent = viewCell.Parent as ScheduleCell;
				
				foreach(ScheduleColumnCell cell in parent.Children)
				{
					List<FrameworkElement> col = cell.Presenter.HiddenItemCollection;
					
					foreach(FrameworkElement pr in col)
					{
						FrameworkElement itemPresenter = pr as FrameworkElement;
						
						Item item = (itemPresenter as ItemPresenter).Item;
						
						if(item.Recurrence == null) continue;
						
						if(item.Recurrence.Master == newRecurrens.Recurrence.Master
							&& item.OccurrenceIndex == newRecurrens.OccurrenceIndex)
							return item;
						
					}
				}
			}
			else
			{
				foreach(FrameworkElement pr in itemCollection)
				{
					FrameworkElement itemPresenter = pr as FrameworkElement;
					
					Item item = (itemPresenter as ItemPresenter).Item;
					
					if(item.Recurrence == null) continue;
					
					if(item.Recurrence.Master == newRecurrens.Recurrence.Master
						&& item.OccurrenceIndex == newRecurrens.OccurrenceIndex)
						return item;
				}
			}

			return newRecurrens;
		}
		
		private void SetResourceViewMaxLane(Calendar calendar, Grid grid,
			List<FrameworkElement> itemCollection, object parameter)
		{
			// The first parameterized call remembers the current maxLane, and later parameterized
			// calls keep that value; a null parameter clears it. At the end a parameterized result
			// is raised back to the remembered value, so a partial update never reduces the lane
			// count.
			if(parameter != null && oldLane == -1)
				oldLane = maxLane;
			else if(parameter == null)
				oldLane = -1;

			maxLane = 0;

			CalendarView viewType = calendar.CurrentView;
			bool? groupBehavior = calendar.GroupTypeBehavior;
			GroupType groupType = calendar.RealGroupType;
			Resource groupResource = (grid.Tag as Cell).GetResource();

			List<FrameworkElement> children = null;
			long diff = 0;
			DateTime startTime = DateTime.MinValue;
			DateTime endTime = DateTime.MinValue;

			// For partial updates, only items inside a window three view lengths long are
			// considered: one view length before the first cell up to two after. Example: cells
			// spanning 1 to 8 January (7 days) give a window from 25 December to 15 January.
			if(parameter != null)
			{
				children = (grid.Tag as ResourceRowCell).Presenter.ChildrenElements;
                diff = ((children[children.Count - 1].Tag as Cell).GetLastDate()
					- (children[0].Tag as Cell).GetFirstDate()).Ticks;

				startTime = new DateTime((children[0].Tag as Cell).GetFirstDate().Ticks - diff);
				endTime = new DateTime(startTime.Ticks + diff * 3);
			}

			List<Item> rowItems = new List<Item>();

			for(int j = 0; j < calendar.Schedule.Items.Count; j++)
			{
				Item item = calendar.Schedule.Items[j];
		
				if(item.Recurrence == null)
				{
					if(parameter != null && !(item.EndTime.Ticks >= startTime.Ticks
						&& !(item.StartTime.Ticks > endTime.Ticks)))
						continue;
					
					if(Utilities.IsItemVisibleFast(calendar, viewType, groupBehavior, groupType, item, groupResource))
						rowItems.Add(item);
				}
				else
				{
					ItemCollection recurrItems = item.Recurrence.GenerateItems(calendar.RealStartDate, calendar.RealEndDate);

					foreach(Item r in recurrItems)
					{
						if(parameter != null && !(r.EndTime.Ticks >= startTime.Ticks
							&& !(r.StartTime.Ticks > endTime.Ticks)))
							continue;
					}
				}
			}
			
			// Items are laid out greedily in start-time order. In General style, items with
			// collisions disabled are pinned to lane 0 without occupying it.
			rowItems.Sort(new ItemStartTimeComparer(calendar));

			occupied = new List<TimeRanges>();
			occupied.Add(new TimeRanges());
			
			for(int j = 0; j < rowItems.Count; j++)
			{	
				Item item = rowItems[j];

				DateTime iStart = item.StartTime;
				DateTime iEnd = item.EndTime;

				ItemAttachedData data = calendar.GetItemData(item);
				
				if(calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General)
				{
					if(!calendar.EnableCollisions(item, grid, calendar))
					{
						data.ActualListLane = 0;
						data.ListLane = 0;
						continue;
					}
				}
				
				int initialLane = 0;
                int lane = -1;

				if(item.IsAffectedByLayout)
				{
					bool addNew = false;

					for(int k = initialLane; k < occupied.Count; k++)
						if(!occupied[k].Intersects(iStart, iEnd))
						{
							addNew = true;
							lane = k;
							break;
						}

					if(!addNew)
					{
						while(lane < initialLane)
						{
							occupied.Add(new TimeRanges());
							lane = occupied.Count - 1;
						}
					}
				}
				else
				{
					lane = initialLane;
				}

				occupied[lane].Add(iStart, iEnd);
				data.ActualListLane = lane;

				if(lane > maxLane)
					maxLane = lane;
			}
			
			if(parameter != null && maxLane < oldLane) 
				maxLane = oldLane;
		}

		/// <summary>
		/// Sorts itemCollection in place by priority, which also sets the order
		/// UpdateItemCollisions uses. It then resets the shared occupied list and maxLane and
		/// assigns lanes greedily from the element times. Items with collisions disabled (in
		/// Timetable, or ResourceView in General style) get lane 0 and occupy nothing. In
		/// Lanes-style ResourceView with a positive LaneCount, maxLane is fixed at LaneCount - 1
		/// whatever was found.
		/// </summary>
		private void SetTimetableMaxLane(Calendar calendar, Grid grid, List<FrameworkElement> itemCollection)
		{
			maxLane = 0;
			occupied = new List<TimeRanges>();

			itemCollection.Sort(new ItemPriorityComparer(calendar));
		
			occupied.Add(new TimeRanges());
			
			for(int i = 0; i < itemCollection.Count; i++)
			{	
				ItemPresenter info = (ItemPresenter)(itemCollection[i]);

				DateTime startTime = GetStartElementTime(info, calendar);
				DateTime endTime = GetEndElementTime(info, calendar);

				ItemAttachedData data = info.ItemData;

				if((calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General ||
					calendar.CurrentView != CalendarView.ResourceView)
					&& !calendar.EnableCollisions(info, grid))
				{
					data.ActualListLane = 0;
					data.ListLane = 0;
					continue;
				}

				int initialLane = 0;
                int lane = -1;

				if(info.Item.IsAffectedByLayout)
				{
					bool addNew = false;

					for(int k = initialLane; k < occupied.Count; k++)
						if(!occupied[k].Intersects(startTime, endTime))
						{
							addNew = true;
							lane = k;
							break;
						}

					if(!addNew) while(lane < initialLane)
					{
						occupied.Add(new TimeRanges());
						lane = occupied.Count - 1;
					}
				}
				else
				{
					lane = initialLane;
				}

				occupied[lane].Add(startTime, endTime);
				data.ActualListLane = lane;

				if(lane > maxLane)
					maxLane = lane;
			}

			if(calendar.CurrentView == CalendarView.ResourceView
				&& calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes
				&& calendar.ResourceViewSettings.LaneCount > 0
				)
			{
				maxLane = calendar.ResourceViewSettings.LaneCount - 1;
			}
		}

		/// <summary>
		/// Assigns collision lanes and rebuilds grid definitions when their count differs or type
		/// is UpdateAll. Each presenter then gets its lane and a span from GetCollisionSpan, and
		/// projections are placed. Margins are recomputed only for changed items, for recurrence
		/// occurrences and exceptions, or for every item when parameter is null.
		/// </summary>
		public void UpdateItemCollisions(Calendar calendar, List<FrameworkElement> itemCollection,
			Grid grid, object parameter, UpdateType type)
		{
			Dictionary<Item, Item> newItems = new Dictionary<Item, Item>();

			if(parameter is Item)
				newItems.Add(parameter as Item, parameter as Item);
			else if(parameter is Item[])
			{
				Item[] parameters = parameter as Item[];

				foreach(Item newItem in parameters)
					newItems.Add(newItem, newItem);
			}

			// Must run first: it fills occupied and maxLane, which the grid sizing and
			// GetCollisionSpan below read.
			SetTimetableMaxLane(calendar, grid, itemCollection);

			if(GetOrientation(calendar) == Orientation.Vertical)
			{
				if(grid.ColumnDefinitions.Count != maxLane + 1  || type == UpdateType.UpdateAll )
				{
					grid.ColumnDefinitions.Clear();

					for(int i = 0; i < maxLane + 1; i++)
						grid.ColumnDefinitions.Add(new ColumnDefinition());
				}
			}
			else
			{
				ResourceRowCell rowCell = grid.Tag as ResourceRowCell;
				ResourceViewSettings resourceSettings = calendar.ResourceViewSettings;

				int rowsCount = maxLane + 1;
				
				// A collapsed Lanes-style resource row shows a single row of items.
				if(calendar.CurrentView == CalendarView.ResourceView
					&& resourceSettings.ViewStyle == ResourceViewStyle.Lanes
					&& !rowCell.Expanded)
				{
					rowsCount = 1;
				}
				
				if(grid.RowDefinitions.Count != rowsCount || type == UpdateType.UpdateAll)
				{
					grid.RowDefinitions.Clear();

					for(int i = 0; i < rowsCount; i++)
						grid.RowDefinitions.Add(new RowDefinition());
				}

				// lanes
				if(calendar.CurrentView == CalendarView.ResourceView)
				{
					// Example: an expanded row with 3 lanes of LaneSize 20 is 60 high. A collapsed
					// row is one lane high with grouped row headers and 0 otherwise, and General
					// style sizes automatically.
					if(resourceSettings.ViewStyle == ResourceViewStyle.Lanes)
					{
						if(rowCell.Expanded)
							grid.Height = (maxLane + 1) * resourceSettings.LaneSize;
						else
						{
							if(resourceSettings.GroupRowHeader)
								grid.Height = resourceSettings.LaneSize;
							else
								grid.Height = 0;
						}
					}
					else
						grid.Height = Double.NaN;
				}
			}

			// Runs after the definitions are rebuilt, because it rewrites their sizes.
			if(calendar.CurrentView == CalendarView.Timetable ||
				(calendar.CurrentView == CalendarView.ResourceView
				&& calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General))
			{
				UpdateComplexItemsMinSize(grid, calendar);
			}

			for(int i = 0; i < itemCollection.Count; i++)
			{
				ItemPresenter info = itemCollection[i] as ItemPresenter;

				bool enableCollision = calendar.EnableCollisions(info, grid);

				// With collisions disabled the item sits in lane 0 with span Int32.MaxValue,
				// covering every lane.
				int column = enableCollision ? info.ItemData.ActualListLane : 0;

				int columnSpan = enableCollision ? GetCollisionSpan(
					info.ItemData, info.Item.StartTime, info.Item.EndTime) : Int32.MaxValue;

				if(GetOrientation(calendar) == Orientation.Vertical)
				{
					info.Column = column;
					info.ColumnSpan = columnSpan;
				}
				else
				{
					info.Row = column;

					if(calendar.CurrentView == CalendarView.ResourceView
						&& calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes)
					{
						// Items beyond the fixed lane count are hidden, and the host cell, found
						// by using info.Column as an index into grid.Children, is flagged as
						// having hidden items.
						if(calendar.ResourceViewSettings.LaneCount > 0)
						{
							info.Visibility = info.Row > maxLane ?
								Visibility.Collapsed : Visibility.Visible;

							if(info.Row > maxLane)
							{
								CellPresenter host = grid.Children[info.Column] as CellPresenter;
								host.HasHiddenItems = true;
							}
						}

						info.RowSpan = 1;
					}
					else info.RowSpan = columnSpan;
				}

				Interop.SetGridColumn(info, info.Column);
				Interop.SetGridColumnSpan(info, info.ColumnSpan);
				Interop.SetGridRow(info, info.Row);
				Interop.SetGridRowSpan(info, info.RowSpan);

				if(info.Projection != null)
				{
					// A projection follows its item along the time axis and spans the full cross
					// axis of the grid.
					if(calendar.ViewOrientation == Orientation.Horizontal)
					{
						Interop.SetGridColumn(info.Projection, info.Column);
						Interop.SetGridColumnSpan(info.Projection, info.ColumnSpan);
						Interop.SetGridRow(info.Projection, 0);
						Interop.SetGridRowSpan(info.Projection, Int32.MaxValue);
					}

					if(calendar.ViewOrientation == Orientation.Vertical)
					{
						Interop.SetGridRow(info.Projection, info.Row);
						Interop.SetGridRowSpan(info.Projection, info.RowSpan);
						Interop.SetGridColumn(info.Projection, 0);
						Interop.SetGridColumnSpan(info.Projection, Int32.MaxValue);
					}
				}

				if(newItems.ContainsKey(info.Item) || parameter == null 
					|| info.Item.RecurrenceState == RecurrenceState.Occurrence
					|| info.Item.RecurrenceState == RecurrenceState.Exception
					)
				{
					// snapOffset starts at -bandValue at both ends, so the presenter extends by
					// the resize band beyond its time span; the snap offsets are then added.
					// offset and offsetMove add the band back for the move band and projection.
					// Example: band 4 and a start offset of 10 give snapOffset.Top 6 and
					// offset.Top 10.
					double bandValue = calendar.ItemSettings.ResizeBandSize;

					Thickness snapOffset = new Thickness(0, -bandValue, calendar.ItemSettings.Padding.Right, -bandValue);

					if(calendar.CurrentView == CalendarView.Timetable)
						snapOffset.Left += calendar.TimetableSettings.ItemOffset;

					snapOffset.Top += StartSnapOffset(calendar, info, grid, new Thickness(0));
					snapOffset.Bottom += EndSnapOffset(calendar, info, grid, new Thickness(0));

					Thickness offset = new Thickness(0, snapOffset.Top + bandValue, 0,
						snapOffset.Bottom + bandValue);

					Thickness offsetMove = new Thickness(1, snapOffset.Top + bandValue, 0,
						snapOffset.Bottom + bandValue);

					bool showPadding = ShowPadding(calendar);
					bool isSnapping = calendar.IsSnapping;

					// Without snapping, or with padding shown, the ends are rounded outward to
					// whole cells by CalculateDouble, and the projection keeps only a 1px inset.
					if (showPadding || !isSnapping)
					{
						snapOffset.Top = CalculateDouble(snapOffset.Top, bandValue, GetCellSize(calendar));
						snapOffset.Bottom = CalculateDouble(snapOffset.Bottom, bandValue, GetCellSize(calendar));

						offsetMove = new Thickness(1, 0, 0, 0);
					}

					if (!showPadding && isSnapping)
					{
						offset = new Thickness(0);
					}

					// All three margins are rotated into layout axes just before they are
					// assigned.
					snapOffset = RotateThickness(snapOffset, calendar, info);
					offset = RotateThickness(offset, calendar, info);
					offsetMove = RotateThickness(offsetMove, calendar, info);

					if (info.Margin != snapOffset) info.Margin = snapOffset;

					if (calendar.CurrentView == CalendarView.Timetable)
					{
						if (info.MoveBandMargin != offset) info.MoveBandMargin = offset;

						if (info.Projection != null)
						{
							if (info.Projection.Margin != offsetMove) info.Projection.Margin = offsetMove;

							if (calendar.TimetableSettings.ShowItemSpans && info.Projection.Visibility != Visibility.Visible)
								info.Projection.Visibility = Visibility.Visible;
							else if (!calendar.TimetableSettings.ShowItemSpans && info.Projection.Visibility != Visibility.Collapsed)
								info.Projection.Visibility = Visibility.Collapsed;
						}

						// A zero-length item has no move band.
						if (info.Item.StartTime == info.Item.EndTime)
							info.MoveBandVisibility = Visibility.Collapsed;
						else info.MoveBandVisibility = Visibility.Visible;
					}

					Utilities.ApplyItemStyle(calendar, info);
				}
			}
		}

		/// <summary>
		/// Removes each presenter and its projection from the grid, clears its Effect and drops its
		/// item from the selection. The list itself is left unchanged for the caller to clear.
		/// </summary>
		public void RemoveItemElements(List<FrameworkElement> itemCollection, Grid grid, Calendar calendar)
		{
			if(itemCollection != null)
				for(int i = 0; i < itemCollection.Count; i++)
				{
					ItemPresenter info = itemCollection[i] as ItemPresenter;
					if(info.Projection != null)
						grid.Children.Remove(info.Projection);

					itemCollection[i].Effect = null;
					grid.Children.Remove(itemCollection[i]);
					calendar.ItemSelection.Remove(info.Item);
				}
		}
	}
}
