/*
 * Lays out calendar item presenters inside the grid of a calendar cell, and keeps selection
 * highlights and item selection flags in step with the calendar. FF is the entry point for a cell.
 * It recycles or creates ItemPresenter objects for the items whose layout changed and spans them
 * across cell presenters. It then hands the list either to RF, which stacks overlapping items into
 * lanes for Timetable and ResourceView, or to BF, which stacks them per grid row for the other
 * views. Both passes work on time ranges clipped to cell bounds and turn time offsets into pixel
 * margins. RF keeps its lane results in maxLane and occupied, which GetLaneSpan reads afterwards,
 * so AssignLanes must run first.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;
using ItemCollection = IxvoTran.Scheduling.ItemCollection;
using DateTime = System.DateTime;

namespace A
{
	/// <summary>
	/// One instance carries lane results from AssignLanes into the per-item loop of RF and into
	/// GetLaneSpan, and BF writes I, so a layout pass for one grid should finish before the same
	/// instance lays out another grid.
	/// </summary>
	internal class LaneLayout
	{
		/// <summary>
		/// Highest lane index BF assigned in its most recent call, across all rows it processed; BF
		/// resets it to 0 first, so a call with no items leaves 0.
		/// </summary>
		internal int I;

		/// <summary>
		/// Highest lane index from the latest AssignLanes, replaced by LaneCount - 1 when
		/// ResourceView uses the Lanes style with a positive LaneCount; RF builds maxLane + 1 grid
		/// rows or columns from it.
		/// </summary>
		private int maxLane;

		/// <summary>
		/// Lane list from the latest AssignLanes, indexed by lane number; W has been called on each
		/// entry with the display range of every item placed in that lane. Null until AssignLanes
		/// first runs.
		/// </summary>
		private List<NSJ> occupied;

		/// <summary>
		/// Read-only view of maxLane as left by the last AssignLanes call.
		/// </summary>
		public int MaxLane
		{
			get
			{
				return this.maxLane;
			}
		}

		/// <summary>
		/// Returns the list object AssignLanes filled, not a copy, so changes made through it
		/// affect later GetLaneSpan results.
		/// </summary>
		public List<NSJ> Occupied
		{
			get
			{
				return this.occupied;
			}
		}

		/// <summary>
		/// Counts how many lanes, starting with the item's own lane, the item can stretch across.
		/// It walks the lanes after ActualListLane and stops at the first one whose FJ check
		/// returns true for start and end. For an item in lane 1 of four lanes, where lane 2 passes
		/// and lane 3 stops the walk, the result is 2. With occupied still null it returns 1.
		/// </summary>
		private int GetLaneSpan(ItemLayoutState itemData, DateTime start, DateTime end)
		{
			int span = 1;
			if (this.occupied != null)
			{
				for (int i = itemData.ActualListLane + 1; i < this.occupied.Count; i++)
				{
					if (this.occupied[i].FJ(start, end))
					{
						break;
					}
					span++;
				}
			}
			return span;
		}

		/// <summary>
		/// Sets the presenter's orientation and which of its four edges get a border. Along the
		/// item's time axis, an edge is drawn only when the item begins or ends inside its first or
		/// last cell and that cell's grid row or column definition has no tag. The arrow images
		/// take calendar.FR of that flag. The cross-axis edges are always drawn.
		/// </summary>
		private void UpdateBorders(Calendar calendar, ItemPresenter presenter, Orientation viewOrientation, Orientation itemOrientation, Grid grid, bool clipEnd)
		{
			presenter.Orientation = itemOrientation;
			if (itemOrientation == Orientation.Vertical)
			{
				presenter.DrawTopBorder = (presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() && Utilities.GetTag(grid.RowDefinitions[Utilities.GetGridRow(presenter.StartElement)]) == null);
				// Arrow visibility is computed from the uncapped flag, before
				// CapIncompleteSegments overrides the border; swapping these steps would pass true
				// to FR for every segment whenever capping is on.
				presenter.StartArrowImageVisibility = calendar.FR(presenter.DrawTopBorder);
				if (calendar.ItemSettings.CapIncompleteSegments)
				{
					presenter.DrawTopBorder = true;
				}
				presenter.DrawBottomBorder = (presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() && Utilities.GetTag(grid.RowDefinitions[Utilities.GetGridRow(presenter.EndElement)]) == null);
				presenter.EndArrowImageVisibility = calendar.FR(presenter.DrawBottomBorder);
				if (calendar.ItemSettings.CapIncompleteSegments)
				{
					presenter.DrawBottomBorder = true;
				}
				presenter.DrawLeftBorder = true;
				presenter.DrawRightBorder = true;
				return;
			}
			presenter.DrawLeftBorder = (presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() && Utilities.GetTag(grid.ColumnDefinitions[Utilities.GetGridColumn(presenter.StartElement)]) == null);
			presenter.StartArrowImageVisibility = calendar.FR(presenter.DrawLeftBorder);
			if (calendar.ItemSettings.CapIncompleteSegments)
			{
				presenter.DrawLeftBorder = true;
			}
			presenter.DrawRightBorder = (presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() && Utilities.GetTag(grid.ColumnDefinitions[Utilities.GetGridColumn(presenter.EndElement)]) == null);
			// BF sets clipEnd when weekend grouping trimmed one column off the item, and the
			// trimmed end then counts as incomplete; only the horizontal branch applies it.
			if (clipEnd)
			{
				presenter.DrawRightBorder = false;
			}
			presenter.EndArrowImageVisibility = calendar.FR(presenter.DrawRightBorder);
			if (calendar.ItemSettings.CapIncompleteSegments)
			{
				presenter.DrawRightBorder = true;
			}
			presenter.DrawTopBorder = true;
			presenter.DrawBottomBorder = true;
		}

		/// <summary>
		/// Returns, in pixels, how far the item's start lies from the start of its first cell along
		/// the item axis: the item's share of the cell's visible time span, times the cell size
		/// less padding. Timetable uses TimetableSettings.CellSize instead of the measured element
		/// size.
		/// </summary>
		private double GetStartOffset(Calendar calendar, FrameworkElement element, Grid grid, Thickness padding)
		{
			Orientation orientation = calendar.ItemOrientation;
			ItemPresenter itemPresenter = element as ItemPresenter;
			double size = (orientation == Orientation.Horizontal ? (itemPresenter.StartElement.ActualWidth - (padding.Left + padding.Right)) : (itemPresenter.StartElement.ActualHeight - (padding.Top + padding.Bottom)));
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				if (orientation == Orientation.Horizontal)
				{
					size = (double)calendar.TimetableSettings.CellSize - (padding.Left + padding.Right);
				}
				else
				{
					size = (double)calendar.TimetableSettings.CellSize - (padding.Top + padding.Bottom);
				}
			}
			DateTime cellStart = itemPresenter.StartCell.FirstVisibleDate();
			DateTime cellEnd = itemPresenter.StartCell.LastVisibleDate();
			DateTime startTime = itemPresenter.Item.StartTime;
			// Example: a cell from 09:00 to 10:00, an item start of 09:15 and a size of 100 give
			// 0.25 * 100 = 25. An item that starts before the cell gives a negative value.
			double offset = (double)(startTime.Ticks - cellStart.Ticks) / (double)(cellEnd.Ticks - cellStart.Ticks) * size;
			// Timetable and ResourceView clamp the value to 0, so items that began in an earlier
			// cell start at the cell edge; other views keep the negative value.
			if (calendar.CurrentView == CalendarView.ResourceView || calendar.CurrentView == CalendarView.Timetable)
			{
				return Math.Max(offset, 0.0);
			}
			return offset;
		}

		/// <summary>
		/// Returns the pixel distance from the item's end to the far edge of its last cell. It is
		/// computed like GetStartOffset but against EndCell and EndElement, and the result is
		/// clamped at 0.
		/// </summary>
		private double GetEndOffset(Calendar calendar, FrameworkElement element, Grid grid, Thickness padding)
		{
			TimetableSettings timetableSettings = calendar.TimetableSettings;
			Orientation orientation = calendar.ItemOrientation;
			ItemPresenter itemPresenter = element as ItemPresenter;
			double size = (orientation == Orientation.Horizontal ? (itemPresenter.EndElement.ActualWidth - (padding.Left + padding.Right)) : (itemPresenter.EndElement.ActualHeight - (padding.Top + padding.Bottom)));
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				if (orientation == Orientation.Horizontal)
				{
					size = (double)calendar.TimetableSettings.CellSize - (padding.Left + padding.Right);
				}
				else
				{
					size = (double)calendar.TimetableSettings.CellSize - (padding.Top + padding.Bottom);
				}
			}
			DateTime cellStart = itemPresenter.EndCell.FirstVisibleDate();
			DateTime cellEnd = itemPresenter.EndCell.LastVisibleDate();
			DateTime endTime = itemPresenter.Item.EndTime;
			// Without this step a zero-length item gets equal start and end offsets; here its end
			// is replaced by calendar.KG's result before the offset is measured.
			if (endTime == itemPresenter.Item.StartTime && timetableSettings.EnableSnapping && !timetableSettings.ShowPadding)
			{
				endTime = calendar.KG(endTime, CEJ.J, null, true);
			}
			// Example: a cell from 09:00 to 10:00, an end of 09:45 and a size of 100 give an
			// offset of 75 and a returned end offset of 25.
			double offset = (double)(endTime.Ticks - cellStart.Ticks) / (double)(cellEnd.Ticks - cellStart.Ticks) * size;
			if (calendar.CurrentView == CalendarView.ResourceView)
			{
				ResourceViewSettings resourceViewSettings = calendar.ResourceViewSettings;
				// In ResourceView the grid can be wider than the calendar's visible width, which
				// excludes the row header when GroupRowHeader is set; the surplus is extraWidth.
				double visibleWidth = (resourceViewSettings.GroupRowHeader ? Math.Max(calendar.ActualWidth - resourceViewSettings.RowHeaderSize, 0.0) : Math.Max(calendar.ActualWidth, 0.0));
				double extraWidth = Math.Max(grid.ActualWidth - visibleWidth, 0.0);
				double endOffset = Math.Max(size - offset, 0.0);
				// An item ending in the grid's last column gets an end offset of at least
				// extraWidth. Example: a grid 1200 wide with 1000 visible gives extraWidth 200, so
				// an end offset of 30 becomes 200.
				if (endOffset < extraWidth && Utilities.GetGridColumn(itemPresenter.EndElement) == grid.ColumnDefinitions.Count - 1)
				{
					endOffset = extraWidth;
				}
				return endOffset;
			}
			return Math.Max(size - offset, 0.0);
		}

		/// <summary>
		/// Start of the range used for lane collision checks. When snapping is on without padding,
		/// it is the item's own start, clipped to the first cell; otherwise it is the start of the
		/// whole first cell, so overlap is decided per cell. Example: a cell from 08:00 and an item
		/// at 09:30 give 09:30 when snapping and 08:00 when not.
		/// </summary>
		private DateTime GetDisplayStart(ItemPresenter presenter, Calendar calendar)
		{
			DateTime result;
			if (calendar.IsSnapping && !this.HasPadding(calendar))
			{
				if (presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate())
				{
					result = presenter.Item.StartTime;
				}
				else
				{
					result = presenter.StartCell.FirstVisibleDate();
				}
			}
			else
			{
				result = presenter.StartCell.FirstVisibleDate();
			}
			return result;
		}

		/// <summary>
		/// Mirrors GetDisplayStart for the end: the item's end clipped to the last cell's end when
		/// snapping without padding, otherwise the last cell's end.
		/// </summary>
		private DateTime GetDisplayEnd(ItemPresenter presenter, Calendar calendar)
		{
			DateTime result;
			if (calendar.IsSnapping && !this.HasPadding(calendar))
			{
				if (presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate())
				{
					result = presenter.Item.EndTime;
				}
				else
				{
					result = presenter.EndCell.LastVisibleDate();
				}
			}
			else
			{
				result = presenter.EndCell.LastVisibleDate();
			}
			return result;
		}

		/// <summary>
		/// Direction in which RF stacks lanes. Timetable follows TimetableSettings.Orientation;
		/// every other view is horizontal, so RF builds grid rows there.
		/// </summary>
		private Orientation GetLaneOrientation(Calendar calendar)
		{
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				return calendar.TimetableSettings.Orientation;
			}
			return Orientation.Horizontal;
		}

		/// <summary>
		/// True for items in Timetable and ResourceView, except that in Timetable an all-day item
		/// is not a lane item when EnableDayItems is on. Every other view returns false.
		/// </summary>
		private bool IsLaneItem(Calendar calendar, Item item)
		{
			return (calendar.CurrentView == CalendarView.Timetable || calendar.CurrentView == CalendarView.ResourceView) && (calendar.CurrentView != CalendarView.Timetable || !item.IsAllDayItem || !calendar.TimetableSettings.EnableDayItems);
		}

		/// <summary>
		/// Hides lanes that cannot reach the minimum item size by giving them a zero star size.
		/// Lane i (counting from 1) is kept only if (i + 1) * minSize fits the grid's width or
		/// height. Example: minSize 40 in a grid 100 wide keeps lane 1 (80) and hides lane 2 (120).
		/// Lane 0 is never changed.
		/// </summary>
		private void AdjustLaneSizes(Grid grid, Calendar calendar)
		{
			if (grid != null)
			{
				// GetMinItemSize returns 0 outside Timetable and ResourceView, and then every lane
				// keeps a one-star size.
				double minSize = (double)this.GetMinItemSize(calendar);
				if (this.GetLaneOrientation(calendar) == Orientation.Vertical)
				{
					for (int i = 1; i < grid.ColumnDefinitions.Count; i++)
					{
						if (minSize * (double)(i + 1) > grid.ActualWidth)
						{
							grid.ColumnDefinitions[i].Width = new GridLength(0.0, GridUnitType.Star);
						}
						else
						{
							grid.ColumnDefinitions[i].Width = new GridLength(1.0, GridUnitType.Star);
						}
					}
					return;
				}
				for (int j = 1; j < grid.RowDefinitions.Count; j++)
				{
					if (minSize * (double)(j + 1) > grid.ActualHeight)
					{
						grid.RowDefinitions[j].Height = new GridLength(0.0, GridUnitType.Star);
					}
					else
					{
						grid.RowDefinitions[j].Height = new GridLength(1.0, GridUnitType.Star);
					}
				}
			}
		}

		/// <summary>
		/// Margins are built with Top and Bottom along the time axis and Left along the lane axis.
		/// This method transposes them (Top to Left, Left to Top, Bottom to Right, Right to Bottom)
		/// when the item axis is horizontal. Timetable presenters of type TSJ.I take the opposite
		/// choice in both branches.
		/// </summary>
		private Thickness OrientThickness(Thickness thickness, Calendar calendar, ItemPresenter presenter)
		{
			if (calendar.ItemOrientation == Orientation.Vertical)
			{
				if (calendar.CurrentView == CalendarView.Timetable && presenter.ItemType == TSJ.I)
				{
					return new Thickness(thickness.Top, thickness.Left, thickness.Bottom, thickness.Right);
				}
				return thickness;
			}
			else
			{
				if (calendar.CurrentView == CalendarView.Timetable && presenter.ItemType == TSJ.I)
				{
					return thickness;
				}
				return new Thickness(thickness.Top, thickness.Left, thickness.Bottom, thickness.Right);
			}
		}

		/// <summary>
		/// Rounds a negative margin outward to the cell grid, measured from -bandSize. With a band
		/// of 5 and a cell of 10, -22 becomes -25 (17 past the band, rounded up to 20), -25 stays
		/// as it is, and any value from -5 upward becomes -5.
		/// </summary>
		private double SnapOffset(double offset, double bandSize, double cellSize)
		{
			double result = offset;
			if (result < -bandSize)
			{
				if (Math.Abs(result + bandSize) % cellSize != 0.0)
				{
					result -= cellSize - Math.Abs(result + bandSize) % cellSize;
				}
			}
			else
			{
				result = -bandSize;
			}
			return result;
		}

		/// <summary>
		/// Padding exists only in Timetable, through ShowPadding; other views report none.
		/// </summary>
		private bool HasPadding(Calendar calendar)
		{
			bool result = false;
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				result = calendar.TimetableSettings.ShowPadding;
			}
			return result;
		}

		/// <summary>
		/// Weekend grouping applies only in WeekRange; BF uses it to trim or hide items that
		/// overflow their row.
		/// </summary>
		private bool GroupsWeekends(Calendar calendar)
		{
			return calendar.CurrentView == CalendarView.WeekRange && calendar.WeekRangeSettings.GroupWeekends;
		}

		/// <summary>
		/// Pixel size of one time cell in Timetable or ResourceView, and 0 in every other view.
		/// </summary>
		private int GetCellSize(Calendar calendar)
		{
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				return calendar.TimetableSettings.CellSize;
			}
			if (calendar.CurrentView == CalendarView.ResourceView)
			{
				return calendar.ResourceViewSettings.CellSize;
			}
			return 0;
		}

		/// <summary>
		/// Minimum item extent from the current view's settings; 0 outside Timetable and
		/// ResourceView.
		/// </summary>
		private int GetMinItemSize(Calendar calendar)
		{
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				return calendar.TimetableSettings.MinItemSize;
			}
			if (calendar.CurrentView == CalendarView.ResourceView)
			{
				return calendar.ResourceViewSettings.MinItemSize;
			}
			return 0;
		}

		/// <summary>
		/// Places a selection border through margins inside a grid that spans start to end.
		/// totalSize is the cell size times the column or row count, and the first two Ranges
		/// entries of the border's tag are converted to pixel offsets along it. Example: start
		/// 00:00, end 10:00 and five columns of 20 give 100; a range from 02:00 to 04:00 gives Left
		/// 20 and Right 60 - 1 = 59.
		/// </summary>
		private Thickness GetSelectionMargin(Calendar calendar, FrameworkElement element, Grid grid, DateTime start, DateTime end)
		{
			Thickness result = new Thickness(0.0, 0.0, 0.0, 0.0);
			double cellSize = (double)this.GetCellSize(calendar);
			double totalSize = (calendar.ViewOrientation == Orientation.Horizontal) ? (cellSize * (double)grid.ColumnDefinitions.Count) : (cellSize * (double)grid.RowDefinitions.Count);
			DateTime rangeStart = (Utilities.GetTag(element) as NSJ).Ranges[0];
			DateTime rangeEnd = (Utilities.GetTag(element) as NSJ).Ranges[1];
			double startOffset = (double)(rangeStart.Ticks - start.Ticks) / (double)(end.Ticks - start.Ticks) * totalSize;
			double endOffset = (double)(rangeEnd.Ticks - start.Ticks) / (double)(end.Ticks - start.Ticks) * totalSize;
			double endGap = totalSize - endOffset;
			if (calendar.ViewOrientation == Orientation.Vertical)
			{
				result.Top = startOffset;
				// The gap loses one pixel but never drops below -1, so a range that reaches the
				// end overlaps the edge by one pixel.
				result.Bottom = Math.Max(endGap - 1.0, -1.0);
				if (calendar.CurrentView == CalendarView.Timetable)
				{
					// In Timetable the selection starts past the column band plus one pixel on the
					// cross axis.
					result.Left = (double)(calendar.TimetableSettings.ColumnBandSize + 1);
					result.Right -= 1.0;
				}
			}
			if (calendar.ViewOrientation == Orientation.Horizontal)
			{
				result.Left = startOffset;
				result.Right = Math.Max(endGap - 1.0, -1.0);
				if (calendar.CurrentView == CalendarView.Timetable)
				{
					result.Top = (double)(calendar.TimetableSettings.ColumnBandSize + 1);
					result.Bottom -= 1.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a segment presenter (ItemType TSJ.I) with its own start arrow, end arrow,
		/// recurrence and reminder images; FF gives it a fixed thickness of ItemSettings.Size.
		/// </summary>
		private ItemPresenter CreateSegmentPresenter(Calendar calendar, Item item, Orientation orientation)
		{
			ItemPresenter itemPresenter = this.CreatePresenter(calendar, item);
			itemPresenter.StyleKey = "StartPresenterStyle";
			itemPresenter.ItemType = TSJ.I;
			itemPresenter.StartArrowImage = new Image();
			itemPresenter.EndArrowImage = new Image();
			itemPresenter.RecurrenceImage = new Image();
			itemPresenter.ReminderImage = new Image();
			return itemPresenter;
		}

		/// <summary>
		/// Builds a lane presenter (ItemType TSJ.J). In Timetable it also gets a Border as its
		/// Projection, which FF adds to the grid and RF places across the full cross axis.
		/// </summary>
		private ItemPresenter CreateLanePresenter(Calendar calendar, Item item, Orientation orientation)
		{
			ItemPresenter itemPresenter = this.CreatePresenter(calendar, item);
			itemPresenter.StyleKey = "EndPresenterStyle";
			itemPresenter.ItemType = TSJ.J;
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				Border border = new Border();
				itemPresenter.Projection = border;
			}
			return itemPresenter;
		}

		/// <summary>
		/// Creates the presenter type named by an ItemPresenterAttribute on the item's runtime
		/// type, if that type derives from ItemPresenter and has a constructor taking a Calendar;
		/// otherwise it creates a plain ItemPresenter. The calendar is notified through
		/// OnItemPresenterCreated after Item is set, so handlers see the item.
		/// </summary>
		private ItemPresenter CreatePresenter(Calendar calendar, Item item)
		{
			ItemPresenter itemPresenter = null;
			ItemPresenterAttribute itemPresenterAttribute = Attribute.GetCustomAttribute(item.GetType(), typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;
			if (itemPresenterAttribute != null)
			{
				Type presenterType = itemPresenterAttribute.PresenterType;
				if (presenterType != null && presenterType.IsSubclassOf(typeof(ItemPresenter)))
				{
					ConstructorInfo constructor = presenterType.GetConstructor(new Type[]
					{
						typeof(Calendar)
					});
					if (constructor != null)
					{
						itemPresenter = (constructor.Invoke(new object[]
						{
							calendar
						}) as ItemPresenter);
					}
				}
			}
			if (itemPresenter == null)
			{
				itemPresenter = new ItemPresenter(calendar);
			}
			itemPresenter.Item = item;
			calendar.OnItemPresenterCreated(new ItemPresenterEventArgs(itemPresenter));
			return itemPresenter;
		}

		/// <summary>
		/// Tells whether a pooled presenter of presenterType suits the item. Items without the
		/// attribute match only the exact ItemPresenter type; items with it match only the exact
		/// type the attribute names, not its subclasses.
		/// </summary>
		private bool UsesPresenterType(Item item, Type presenterType)
		{
			ItemPresenterAttribute itemPresenterAttribute = Attribute.GetCustomAttribute(item.GetType(), typeof(ItemPresenterAttribute)) as ItemPresenterAttribute;
			if (itemPresenterAttribute == null)
			{
				return presenterType == typeof(ItemPresenter);
			}
			return itemPresenterAttribute.PresenterType == presenterType;
		}

		/// <summary>
		/// Maps a cell to the grid its item presenters live in. The all-day case serves only
		/// AllDayHost; any other cell type, or a cell whose Presenter is null, gives null.
		/// </summary>
		private Grid GetItemsGrid(CalendarViewBase cell, bool allDay)
		{
			if (allDay)
			{
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.AllDayHolder;
				}
			}
			else
			{
				if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
				{
					return (cell as MonthLayout).Presenter.ChildrenGrid;
				}
				if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				{
					return (cell as ResourceWeekRow).Presenter.ChildrenGrid;
				}
				if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				{
					return (cell as ListColumnCell).Presenter.ChildrenGrid;
				}
				if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				{
					return (cell as ResourceRow).Presenter.ChildrenGrid;
				}
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.ChildrenGrid;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the cell presenters FF walks when spanning items. For the all-day grid this is
		/// only the holder's first child, so an all-day presenter starts and ends on that one
		/// element.
		/// </summary>
		private List<FrameworkElement> GetCellElements(CalendarViewBase cell, bool allDay)
		{
			if (allDay)
			{
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					Grid allDayHolder = (cell as AllDayHost).Presenter.AllDayHolder;
					return new List<FrameworkElement>
					{
						allDayHolder.Children[0] as FrameworkElement
					};
				}
			}
			else
			{
				if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
				{
					return (cell as MonthLayout).Presenter.ChildrenElements;
				}
				if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				{
					return (cell as ResourceWeekRow).Presenter.ChildrenElements;
				}
				if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				{
					return (cell as ListColumnCell).Presenter.ChildrenElements;
				}
				if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				{
					return (cell as ResourceRow).Presenter.ChildrenElements;
				}
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.ChildrenElements;
				}
			}
			return null;
		}

		/// <summary>
		/// Visible item presenters for the cell, dispatched by cell type like GetItemsGrid; FF adds
		/// to and removes from the returned list in place.
		/// </summary>
		private List<FrameworkElement> GetItemElements(CalendarViewBase cell, bool allDay)
		{
			if (allDay)
			{
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.AllDayItemCollection;
				}
			}
			else
			{
				if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
				{
					return (cell as MonthLayout).Presenter.ItemCollection;
				}
				if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				{
					return (cell as ResourceWeekRow).Presenter.ItemCollection;
				}
				if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				{
					return (cell as ListColumnCell).Presenter.ItemCollection;
				}
				if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				{
					return (cell as ResourceRow).Presenter.ItemCollection;
				}
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.ItemCollection;
				}
			}
			return null;
		}

		/// <summary>
		/// Pool of collapsed presenters that FF recycles before creating new ones; it uses the same
		/// dispatch as GetItemElements.
		/// </summary>
		private List<FrameworkElement> GetHiddenItemElements(CalendarViewBase cell, bool allDay)
		{
			if (allDay)
			{
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.AllDayHiddenItemCollection;
				}
			}
			else
			{
				if (cell is MonthLayout && (cell as MonthLayout).Presenter != null)
				{
					return (cell as MonthLayout).Presenter.HiddenItemCollection;
				}
				if (cell is ResourceWeekRow && (cell as ResourceWeekRow).Presenter != null)
				{
					return (cell as ResourceWeekRow).Presenter.HiddenItemCollection;
				}
				if (cell is ListColumnCell && (cell as ListColumnCell).Presenter != null)
				{
					return (cell as ListColumnCell).Presenter.HiddenItemCollection;
				}
				if (cell is ResourceRow && (cell as ResourceRow).Presenter != null)
				{
					return (cell as ResourceRow).Presenter.HiddenItemCollection;
				}
				if (cell is AllDayHost && (cell as AllDayHost).Presenter != null)
				{
					return (cell as AllDayHost).Presenter.HiddenItemCollection;
				}
			}
			return null;
		}

		/// <summary>
		/// Projections exist only for AllDayHost cells outside the all-day grid; every other case
		/// returns null, and GetHiddenProjections follows the same rule.
		/// </summary>
		private List<FrameworkElement> GetProjections(CalendarViewBase cell, bool allDay)
		{
			if (cell is AllDayHost && (cell as AllDayHost).Presenter != null && !allDay)
			{
				return (cell as AllDayHost).Presenter.ProjectionCollection;
			}
			return null;
		}

		private List<FrameworkElement> GetHiddenProjections(CalendarViewBase cell, bool allDay)
		{
			if (cell is AllDayHost && (cell as AllDayHost).Presenter != null && !allDay)
			{
				return (cell as AllDayHost).Presenter.HiddenProjectionCollection;
			}
			return null;
		}

		/// <summary>
		/// Shows one Border for each selected time range that overlaps the span covered by
		/// cellElements, reusing collapsed borders from selectionElements and creating more when
		/// needed. Every border is collapsed first, so ranges that left the view stay hidden.
		/// Nothing is shown unless MZJ.K returns true for the calendar and the first cell's
		/// resource.
		/// </summary>
		public void OJ(Calendar calendar, List<FrameworkElement> selectionElements, Grid grid, List<FrameworkElement> cellElements)
		{
			// With no cells there is no span to measure, and the existing borders are left as they
			// are.
			if (cellElements.Count < 1)
			{
				return;
			}
			// The span runs from the first cell's first visible date to the last cell's last
			// visible date, both read from each element's Tag.
			DateTime start = (cellElements[0].Tag as CalendarViewBase).FirstVisibleDate();
			DateTime end = (cellElements[cellElements.Count - 1].Tag as CalendarViewBase).LastVisibleDate();
			IList<DateTime> timeRanges = calendar.Selection.TimeRanges;
			for (int i = selectionElements.Count - 1; i >= 0; i--)
			{
				selectionElements[i].Visibility = Visibility.Collapsed;
			}
			if (MZJ.K(calendar, (cellElements[0].Tag as CalendarViewBase).GetResource()))
			{
				// TimeRanges is read as start/end pairs, so the loop steps by two and reads j + 1
				// as the end.
				for (int j = 0; j < timeRanges.Count; j += 2)
				{
					// Overlap test: the range starts before the span ends and ends after it
					// starts; a range that only touches an edge, such as one ending exactly at
					// start, is skipped.
					if (!(timeRanges[j] >= end) && !(timeRanges[j + 1] <= start))
					{
						Border border = null;
						int k = 0;
						// Taking the first collapsed border means the list grows only to the
						// largest number of ranges shown at once.
						while (k < selectionElements.Count)
						{
							if (selectionElements[k].Visibility == Visibility.Collapsed)
							{
								border = (Border)selectionElements[k];
								border.Visibility = Visibility.Visible;
								break;
							}
							k++;
						}
						// New borders join both selectionElements and the grid. They bind
						// background, border brush and thickness to the view's
						// SelectedElementsStyle, so style changes reach them without another call
						// here.
						if (border == null)
						{
							border = new Border();
							selectionElements.Add(border);
							grid.Children.Add(border);
							if (calendar.CurrentView == CalendarView.ResourceView)
							{
								ResourceViewSettings resourceViewSettings = calendar.ResourceViewSettings;
								border.SetBinding(Border.BackgroundProperty, new Binding("Brush")
								{
									Source = resourceViewSettings.SelectedElementsStyle
								});
								border.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush")
								{
									Source = resourceViewSettings.SelectedElementsStyle
								});
								border.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness")
								{
									Source = resourceViewSettings.SelectedElementsStyle
								});
							}
							if (calendar.CurrentView == CalendarView.Timetable)
							{
								TimetableSettings timetableSettings = calendar.TimetableSettings;
								border.SetBinding(Border.BackgroundProperty, new Binding("Brush")
								{
									Source = timetableSettings.SelectedElementsStyle
								});
								border.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush")
								{
									Source = timetableSettings.SelectedElementsStyle
								});
								border.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness")
								{
									Source = timetableSettings.SelectedElementsStyle
								});
							}
						}
						// The range is stored in the border's tag; GetSelectionMargin reads it
						// back through Ranges.
						NSJ range = new NSJ();
						range.W(timeRanges[j], timeRanges[j + 1]);
						Utilities.SetTag(border, range);
						// Z-index -1 keeps the highlight under item presenters, which IF sets to 0
						// or 1.
						Utilities.SetZIndex(border, -1);
						if (calendar.ShowSelectionToolTips)
						{
							ToolTipService.SetToolTip(border, string.Format("{0} - {1}", timeRanges[j].ToString(calendar.SelectionToolTipFormat), timeRanges[j + 1].ToString(calendar.SelectionToolTipFormat)));
						}
						// Spanning every row and column lets the margin alone place the border
						// within the whole grid.
						Utilities.SetGridRowSpan(border, int.MaxValue);
						Utilities.SetGridColumnSpan(border, int.MaxValue);
						border.Margin = this.GetSelectionMargin(calendar, border, grid, start, end);
					}
				}
			}
		}

		/// <summary>
		/// Brings each presenter's Selected flag in line with calendar.ItemSelection. Only
		/// presenters whose flag changes are touched. Selected ones rise to Z-index 1 with their
		/// projection at -1; the others drop to 0 with their projection at -2. Every element must
		/// be an ItemPresenter, and the list reference is not reassigned.
		/// </summary>
		public void IF(Calendar calendar, ref List<FrameworkElement> items)
		{
			if (items != null)
			{
				using (List<FrameworkElement>.Enumerator enumerator = items.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						FrameworkElement element = enumerator.Current;
						ItemPresenter itemPresenter = element as ItemPresenter;
						bool selected = calendar.ItemSelection.Contains(itemPresenter.Item);
						if (selected != itemPresenter.Selected)
						{
							itemPresenter.Selected = selected;
							if (itemPresenter.Selected)
							{
								Utilities.SetZIndex(element, 1);
								if (itemPresenter.Projection != null)
								{
									Utilities.SetZIndex(itemPresenter.Projection, -1);
								}
							}
							else
							{
								Utilities.SetZIndex(element, 0);
								if (itemPresenter.Projection != null)
								{
									Utilities.SetZIndex(itemPresenter.Projection, -2);
								}
							}
							MZJ.I(calendar, itemPresenter);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the item presenters for one cell after items change. changed may be one Item,
		/// an Item[], or anything else, which means every schedule item. Presenters for changed or
		/// removed items move to the hidden pool. Each changed item, expanded into occurrences if
		/// it recurs, then gets presenters spanning the matching cells, reusing pooled ones first.
		/// Finally the whole list is laid out by RF or BF.
		/// </summary>
		public void FF(Calendar calendar, CalendarViewBase cell, object changed, bool allDay, LayoutChangeKind mode)
		{
			List<FrameworkElement> cellElements = this.GetCellElements(cell, allDay);
			List<FrameworkElement> itemElements = this.GetItemElements(cell, allDay);
			List<FrameworkElement> hiddenItems = this.GetHiddenItemElements(cell, allDay);
			List<FrameworkElement> projections = this.GetProjections(cell, allDay);
			List<FrameworkElement> hiddenProjections = this.GetHiddenProjections(cell, allDay);
			Grid grid = this.GetItemsGrid(cell, allDay);
			CalendarView currentView = calendar.CurrentView;
			GroupType realGroupType = calendar.RealGroupType;
			Resource resource = cell.GetResource();
			bool? groupTypeBehavior = calendar.GroupTypeBehavior;
			// Without cell presenters, or when the first one has no Cell, there is no date range,
			// so nothing is rebuilt.
			if (cellElements == null || cellElements.Count == 0)
			{
				return;
			}
			if ((cellElements[0] as CellPresenter).Cell == null)
			{
				return;
			}
			DateTime rangeStart = (cellElements[0] as CellPresenter).Cell.FirstVisibleDate();
			DateTime rangeEnd = DateTime.MinValue;
			// Month and week views may have collapsed trailing cells, so the range ends at the
			// last visible cell. If no cell is visible, rangeEnd stays DateTime.MinValue and the
			// range test below rejects ordinary occurrences.
			if (currentView == CalendarView.MonthRange || currentView == CalendarView.SingleMonth || currentView == CalendarView.WeekRange)
			{
				for (int i = cellElements.Count - 1; i >= 0; i--)
				{
					if ((cellElements[i] as CellPresenter).Cell != null)
					{
						if (cellElements[i].Visibility == Visibility.Visible)
						{
							rangeEnd = (cellElements[i] as CellPresenter).Cell.LastVisibleDate();
							break;
						}
					}
				}
			}
			else
			{
				rangeEnd = (cellElements[cellElements.Count - 1] as CellPresenter).Cell.LastVisibleDate();
			}
			// A dictionary used as a set, for quick membership checks against the schedule.
			Dictionary<Item, Item> scheduleItems = new Dictionary<Item, Item>();
			foreach (Item item in calendar.Schedule.Items)
			{
				scheduleItems.Add(item, item);
			}
			Dictionary<Item, Item> changedItems = new Dictionary<Item, Item>();
			// A recurring item is replaced by its master so that all its occurrences are
			// regenerated together; a master already queued is not added twice.
			if (changed is Item)
			{
				Item changedItem = changed as Item;
				if (changedItem.Recurrence != null)
				{
					Item master = changedItem.Recurrence.Master;
					if (!changedItems.ContainsKey(master))
					{
						changedItems.Add(master, master);
					}
				}
				else
				{
					changedItems.Add(changedItem, changedItem);
				}
			}
			else if (changed is Item[])
			{
				foreach (Item arrayItem in (changed as Item[]))
				{
					if (arrayItem.Recurrence != null)
					{
						Item arrayMaster = arrayItem.Recurrence.Master;
						if (!changedItems.ContainsKey(arrayMaster))
						{
							changedItems.Add(arrayMaster, arrayMaster);
						}
					}
					else
					{
						changedItems.Add(arrayItem, arrayItem);
					}
				}
			}
			else
			{
				// Any other value, including null, treats every schedule item as changed;
				// changedItems is then the same dictionary as scheduleItems.
				changedItems = scheduleItems;
			}
			// Walks backwards because presenters are removed from itemElements inside the loop. A
			// presenter survives only if its item is unchanged, still in the schedule, and passes
			// MZJ.P for this cell's view and resource.
			for (int j = itemElements.Count - 1; j >= 0; j--)
			{
				ItemPresenter itemPresenter = itemElements[j] as ItemPresenter;
				Item presentedItem = itemPresenter.Item;
				if (!changedItems.ContainsKey(presentedItem))
				{
					if (scheduleItems.ContainsKey(presentedItem))
					{
						if (MZJ.P(calendar, currentView, groupTypeBehavior, realGroupType, presentedItem, resource))
						{
							continue;
						}
					}
				}
				// A hidden presenter keeps its item but moves to the pool, together with any
				// projection.
				itemPresenter.Visibility = Visibility.Collapsed;
				itemElements.Remove(itemPresenter);
				hiddenItems.Add(itemPresenter);
				if (itemPresenter.Projection != null)
				{
					itemPresenter.Projection.Visibility = Visibility.Collapsed;
					projections.Remove(itemPresenter.Projection);
					hiddenProjections.Add(itemPresenter.Projection);
				}
				// When an occurrence or exception is hidden, its master is queued as changed, if
				// it is still in the schedule, so the remaining occurrences are regenerated below.
				if (presentedItem.RecurrenceState == RecurrenceState.Occurrence || presentedItem.RecurrenceState == RecurrenceState.Exception)
				{
					Item occurrenceMaster = presentedItem.Recurrence.Master;
					if (occurrenceMaster != null)
					{
						if (!changedItems.ContainsKey(occurrenceMaster) && scheduleItems.ContainsKey(occurrenceMaster))
						{
							changedItems.Add(occurrenceMaster, occurrenceMaster);
						}
					}
				}
			}
			// Cells of type PaddingDay take items only in month views with ShowPaddingItems.
			bool showPaddingItems = false;
			if (currentView == CalendarView.SingleMonth || currentView == CalendarView.MonthRange)
			{
				showPaddingItems = calendar.MonthSettings.ShowPaddingItems;
			}
			using (Dictionary<Item, Item>.KeyCollection.Enumerator keyEnumerator = changedItems.Keys.GetEnumerator())
			{
				while (keyEnumerator.MoveNext())
				{
					Item key = keyEnumerator.Current;
					ItemCollection occurrences = new ItemCollection();
					if (key.Recurrence == null)
					{
						occurrences.Add(key);
					}
					else
					{
						// Occurrences are generated over the cell range widened to include the
						// master's own start and end. Example: a range of 1 to 7 March with a
						// master starting 28 February gives 28 February to 7 March.
						DateTime startDate = (rangeStart > key.StartTime) ? key.StartTime : rangeStart;
						DateTime endDate = (rangeEnd < key.EndTime) ? key.EndTime : rangeEnd;
						occurrences = key.Recurrence.GenerateItems(startDate, endDate);
					}
					using (IEnumerator<Item> occurrenceEnumerator = ((IEnumerable<Item>)occurrences).GetEnumerator())
					{
						while (occurrenceEnumerator.MoveNext())
						{
							Item occurrence = occurrenceEnumerator.Current;
							// Only occurrences that touch the range, inclusive at both ends, and
							// pass MZJ.P get presenters.
							if (occurrence.EndTime >= rangeStart && occurrence.StartTime <= rangeEnd && MZJ.P(calendar, currentView, groupTypeBehavior, realGroupType, occurrence, resource))
							{
								bool isLaneItem = this.IsLaneItem(calendar, occurrence);
								// In Timetable the lane grid takes only lane items and the all-day
								// grid only the others; other views take every occurrence.
								if (currentView != CalendarView.Timetable || isLaneItem != allDay)
								{
									ItemPresenter presenter = null;
									Orientation orientation = calendar.ItemOrientation;
									// Timetable all-day items run across the time axis, so their
									// orientation is flipped.
									if (currentView == CalendarView.Timetable && occurrence.IsAllDayItem && calendar.TimetableSettings.EnableDayItems)
									{
										orientation = ((orientation == Orientation.Vertical) ? Orientation.Horizontal : Orientation.Vertical);
									}
									// Walks the cells in order, starting a presenter at the first
									// matching cell and extending it through later ones.
									for (int k = 0; k < cellElements.Count; k++)
									{
										CellPresenter cellPresenter = cellElements[k] as CellPresenter;
										if (cellPresenter.Cell != null)
										{
											if (!(cellPresenter.Cell is PaddingDay) || showPaddingItems)
											{
												if (cellPresenter.Visibility != Visibility.Collapsed)
												{
													CalendarViewBase currentCell = cellPresenter.Cell;
													// calendar.WG decides from the cell's dates and the
													// occurrence's dates whether this cell takes part.
													if (calendar.WG(currentCell.FirstVisibleDate(), currentCell.LastVisibleDate(), occurrence.StartTime, occurrence.EndTime))
													{
														// A new presenter starts at the first matching cell,
														// or when a segment item moves to a different grid
														// row (horizontal) or column (vertical) from the
														// previous cell, so an item that wraps gets one
														// presenter per row. Lane items are never split.
														if (presenter == null || (k > 0 && ((Utilities.GetGridRow(cellPresenter) != Utilities.GetGridRow(cellElements[k - 1]) && orientation == Orientation.Horizontal && !isLaneItem) || (k > 0 && (Utilities.GetGridColumn(cellPresenter) != Utilities.GetGridColumn(cellElements[k - 1]) && orientation == Orientation.Vertical && !isLaneItem)))))
														{
															bool createNew = true;
															// Recycling prefers the pooled presenter that
															// already shows this occurrence, then the most
															// recently pooled one of the matching presenter
															// type.
															if (hiddenItems.Count > 0)
															{
																ItemPresenter hiddenPresenter = null;
																for (int l = 0; l < hiddenItems.Count; l++)
																{
																	if ((hiddenItems[l] as ItemPresenter).Item == occurrence)
																	{
																		hiddenPresenter = (hiddenItems[l] as ItemPresenter);
																		break;
																	}
																}
																if (hiddenPresenter == null)
																{
																	for (int m = hiddenItems.Count - 1; m >= 0; m--)
																	{
																		hiddenPresenter = (hiddenItems[m] as ItemPresenter);
																		if (hiddenPresenter != null)
																		{
																			if (this.UsesPresenterType(occurrence, hiddenPresenter.GetType()))
																			{
																				break;
																			}
																			hiddenPresenter = null;
																		}
																	}
																}
																if (hiddenPresenter != null)
																{
																	createNew = false;
																	presenter = hiddenPresenter;
																	presenter.Visibility = Visibility.Visible;
																	hiddenItems.Remove(presenter);
																	if (presenter.Projection != null)
																	{
																		presenter.Projection.Visibility = Visibility.Visible;
																		hiddenProjections.Remove(presenter.Projection);
																	}
																}
															}
															// A newly created presenter and its projection are
															// added to the grid here; recycled ones are already
															// children of it.
															if (presenter == null | createNew)
															{
																if (isLaneItem)
																{
																	presenter = this.CreateLanePresenter(calendar, occurrence, orientation);
																}
																else
																{
																	presenter = this.CreateSegmentPresenter(calendar, occurrence, orientation);
																}
																grid.Children.Add(presenter);
																if (presenter.Projection != null)
																{
																	grid.Children.Add(presenter.Projection);
																}
															}
															// Item, layout state, selection and cells are set
															// for both new and recycled presenters, since a
															// recycled one may have shown another item.
															presenter.Item = occurrence;
															presenter.ItemData = calendar.RG(occurrence);
															presenter.Selected = calendar.ItemSelection.Contains(occurrence);
															// Start and end both point at this cell; the
															// extension branch below moves only the end.
															presenter.StartCell = presenter.EndCell = currentCell;
															presenter.StartElement = presenter.EndElement = cellPresenter;
															itemElements.Add(presenter);
															ToolTipService.SetToolTip(presenter, calendar.GetItemTooltip(occurrence));
															if (presenter.Projection != null)
															{
																projections.Add(presenter.Projection);
															}
															// Segment presenters get a fixed thickness of
															// ItemSettings.Size across the time axis and stretch
															// along it.
															if (presenter.ItemType == TSJ.I)
															{
																if (orientation == Orientation.Horizontal)
																{
																	presenter.VerticalAlignment = VerticalAlignment.Top;
																	presenter.Height = (double)calendar.ItemSettings.Size;
																	presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
																	presenter.Width = double.NaN;
																}
																if (orientation == Orientation.Vertical)
																{
																	presenter.HorizontalAlignment = HorizontalAlignment.Left;
																	presenter.Width = (double)calendar.ItemSettings.Size;
																	presenter.VerticalAlignment = VerticalAlignment.Stretch;
																	presenter.Height = double.NaN;
																}
															}
															// The grid slot is only stored on the presenter
															// here; BF or RF copies it to the attached grid
															// properties. Segment presenters take the cell's row
															// or column span, while lane presenters take their
															// lane index from ActualListLane.
															if (orientation == Orientation.Horizontal)
															{
																presenter.Column = Utilities.GetGridColumn(cellPresenter);
																presenter.ColumnSpan = 1;
																if (presenter.ItemType == TSJ.I)
																{
																	presenter.Row = Utilities.GetGridRow(cellPresenter);
																	presenter.RowSpan = Utilities.GetGridRowSpan(cellPresenter);
																}
																else
																{
																	presenter.Row = presenter.ItemData.ActualListLane;
																}
															}
															else if (orientation == Orientation.Vertical)
															{
																presenter.Row = Utilities.GetGridRow(cellPresenter);
																presenter.RowSpan = 1;
																if (presenter.ItemType == TSJ.I)
																{
																	presenter.Column = Utilities.GetGridColumn(cellPresenter);
																	presenter.ColumnSpan = Utilities.GetGridColumnSpan(cellPresenter);
																}
																else
																{
																	presenter.Column = presenter.ItemData.ActualListLane;
																}
															}
															// Projections are strips ColumnBandSize thick on the
															// band edge, placed under presenters at Z-index -1
															// when selected and -2 otherwise.
															if (presenter.Projection != null)
															{
																Utilities.SetZIndex(presenter.Projection, presenter.Selected ? -1 : -2);
																if (calendar.TimetableSettings.Orientation == Orientation.Horizontal)
																{
																	presenter.Projection.Height = (double)calendar.TimetableSettings.ColumnBandSize;
																	presenter.Projection.Width = double.NaN;
																	presenter.Projection.VerticalAlignment = VerticalAlignment.Top;
																	presenter.Projection.HorizontalAlignment = HorizontalAlignment.Stretch;
																}
																if (calendar.TimetableSettings.Orientation == Orientation.Vertical)
																{
																	presenter.Projection.Width = (double)calendar.TimetableSettings.ColumnBandSize;
																	presenter.Projection.Height = double.NaN;
																	presenter.Projection.HorizontalAlignment = HorizontalAlignment.Left;
																	presenter.Projection.VerticalAlignment = VerticalAlignment.Stretch;
																}
															}
														}
														else
														{
															// Extends the current presenter by one more cell
															// along its axis and moves its end to this cell.
															if (orientation == Orientation.Horizontal)
															{
																presenter.ColumnSpan++;
															}
															else if (orientation == Orientation.Vertical)
															{
																presenter.RowSpan++;
															}
															presenter.EndCell = currentCell;
															presenter.EndElement = cellPresenter;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Timetable's non-all-day grid and ResourceView stack by lanes in RF; all other cases
			// stack per row in BF over every grid row.
			bool useLanes = false;
			if (currentView == CalendarView.ResourceView || (currentView == CalendarView.Timetable && !allDay))
			{
				useLanes = true;
			}
			if (itemElements != null)
			{
				if (useLanes)
				{
					this.RF(calendar, itemElements, grid, changed, mode);
					return;
				}
				this.BF(calendar, itemElements, grid, changed, 0, grid.RowDefinitions.Count, mode);
			}
		}

		/// <summary>
		/// Stacks presenters into lanes within each grid row, then sets margins, visibility, the
		/// cells' hidden-item flags and borders. Lanes are assigned first-fit on the display ranges
		/// after sorting with NEJ, so an item lands in the lowest lane from firstLane whose FJ
		/// check is false. lastRow is inclusive.
		/// </summary>
		public void BF(Calendar calendar, List<FrameworkElement> items, Grid grid, object changed, int firstRow, int lastRow, LayoutChangeKind mode)
		{
			this.I = 0;
			Thickness cellPadding = MZJ.V(calendar, true);
			CellSettings cellSettings = MZJ.GetCellSettings(calendar);
			Orientation viewOrientation = calendar.ViewOrientation;
			Orientation orientation = calendar.ItemOrientation;
			double itemSize = calendar.ItemSettings.Size;
			HashSet<CellPresenter> hiddenHosts = new HashSet<CellPresenter>();
			// Step between lanes: the item size plus the padding on the stacking side. Example: a
			// size of 20 and a bottom padding of 2 give 22, so lane 3 starts 66 pixels in.
			double laneSize = (orientation == Orientation.Horizontal) ? (itemSize + calendar.ItemSettings.Padding.Bottom) : (itemSize + calendar.ItemSettings.Padding.Right);
			// Matches the flip FF applies to Timetable all-day items; the flipped value drives the
			// visibility checks and borders below.
			if (calendar.CurrentView == CalendarView.Timetable)
			{
				orientation = ((orientation == Orientation.Vertical) ? Orientation.Horizontal : Orientation.Vertical);
			}
			// In a vertical view there is one pass, row 0, which takes every item whatever its
			// Row.
			if (viewOrientation == Orientation.Vertical)
			{
				firstRow = 0;
				lastRow = 0;
			}
			NEJ comparer = new NEJ(calendar);
			// Each row gets its own lane list, so lanes are filled independently in every row.
			for (int row = firstRow; row < lastRow + 1; row++)
			{
				// While collecting the row's items, the grid slot FF stored on each presenter is
				// copied into the attached grid properties.
				List<FrameworkElement> rowItems = new List<FrameworkElement>();
				for (int j = 0; j < items.Count; j++)
				{
					ItemPresenter itemPresenter = items[j] as ItemPresenter;
					if (viewOrientation == Orientation.Vertical || itemPresenter.Row == row)
					{
						Utilities.SetGridColumn(itemPresenter, itemPresenter.Column);
						Utilities.SetGridColumnSpan(itemPresenter, itemPresenter.ColumnSpan);
						Utilities.SetGridRow(itemPresenter, itemPresenter.Row);
						Utilities.SetGridRowSpan(itemPresenter, itemPresenter.RowSpan);
						rowItems.Add(itemPresenter);
					}
				}
				// Sorting before the first-fit pass makes the lane choice depend on NEJ's order,
				// not on list order.
				rowItems.Sort(comparer);
				// Lane 0 exists before any item is placed.
				List<NSJ> lanes = new List<NSJ>();
				lanes.Add(new NSJ());
				for (int k = 0; k < rowItems.Count; k++)
				{
					ItemPresenter presenter = rowItems[k] as ItemPresenter;
					DateTime start = this.GetDisplayStart(presenter, calendar);
					DateTime end = this.GetDisplayEnd(presenter, calendar);
					Thickness margin = default(Thickness);
					ItemLayoutState itemData = presenter.ItemData;
					int firstLane = 0;
					// During free drag, each item starts its search at its stored ListLane, where
					// -1 means none and maps to 0.
					if (calendar.IsFreeDrag)
					{
						firstLane = itemData.ListLane;
						if (firstLane == -1)
						{
							firstLane = 0;
						}
					}
					int lane = -1;
					// Items not affected by layout skip the search and go straight to firstLane,
					// even if it is already occupied.
					if (presenter.Item.IsAffectedByLayout)
					{
						bool found = false;
						for (int l = firstLane; l < lanes.Count; l++)
						{
							if (!lanes[l].FJ(start, end))
							{
								found = true;
								lane = l;
								break;
							}
						}
						// When no free lane exists at or above firstLane, lanes are appended until
						// the new last index reaches firstLane. Example: with two lanes and
						// firstLane 4, lanes 2, 3 and 4 are added and the item takes lane 4.
						if (!found)
						{
							while (lane < firstLane)
							{
								lanes.Add(new NSJ());
								lane = lanes.Count - 1;
							}
						}
					}
					else
					{
						lane = firstLane;
					}
					lanes[lane].W(start, end);
					itemData.ActualListLane = lane;
					// ListLane is written back only while no item is being modified, so an ongoing
					// change does not overwrite the stored lane.
					if (!calendar.IsModifyingItem)
					{
						if (itemData.ListLane != lane)
						{
							itemData.ListLane = lane;
						}
					}
					if (lane > this.I)
					{
						this.I = lane;
					}
					// The lane offset goes into Left; OrientThickness later moves it to Top when
					// the item axis calls for that.
					margin.Left += laneSize * (double)lane;
					// A list view with virtual item space shifts items back by the number of whole
					// lanes scrolled on the cross scroll bar.
					if (calendar.CurrentView == CalendarView.List && calendar.ListViewSettings.EnableVirtualItemSpace)
					{
						ScrollBar scrollBar = (calendar.ListViewSettings.Orientation == Orientation.Vertical) ? calendar.GetHScrollBar : calendar.GetVScrollBar;
						margin.Left -= laneSize * (int)scrollBar.Value;
					}
					// Outside Timetable, snapping insets the presenter by its start and end
					// offsets within the cell, truncated to whole pixels. This happens only when
					// the item starts or ends inside that cell and the row definition has no tag.
					if (calendar.IsSnapping && calendar.CurrentView != CalendarView.Timetable)
					{
						if (presenter.Item.StartTime >= presenter.StartCell.FirstVisibleDate() && Utilities.GetTag(grid.RowDefinitions[Utilities.GetGridRow(presenter.StartElement)]) == null)
						{
							margin.Top += (double)((int)this.GetStartOffset(calendar, presenter, grid, cellPadding));
						}
						if (presenter.Item.EndTime <= presenter.EndCell.LastVisibleDate() && Utilities.GetTag(grid.RowDefinitions[Utilities.GetGridRow(presenter.EndElement)]) == null)
						{
							margin.Bottom += (double)((int)this.GetEndOffset(calendar, presenter, grid, cellPadding));
						}
					}
					// The oriented margin is combined with the cell padding through MZJ.J.
					margin = MZJ.J(this.OrientThickness(margin, calendar, presenter), cellPadding);
					// The Timetable all-day grid shows only the first MaxAllDayItems lanes; for
					// example, a value of 3 hides lanes 3 and up.
					if (calendar.CurrentView == CalendarView.Timetable)
					{
						presenter.Visibility = ((lane < calendar.TimetableSettings.MaxAllDayItems) ? Visibility.Visible : Visibility.Collapsed);
					}
					else if (cellSettings != null && cellSettings.HeaderSize != 0)
					{
						// With a cell header, an item is shown only if it fits within its row
						// height times the start cell's span after the margins, and its leading
						// margin stays within the padding. Example: a row of 60, a span of 1,
						// Bottom 0 and a size of 20: Top 30 fits (50 < 60), while Top 45 does not
						// (65).
						if (orientation == Orientation.Horizontal)
						{
							int rowSpan = Utilities.GetGridRowSpan(presenter.StartElement);
							double availableHeight = grid.RowDefinitions[Utilities.GetGridRow(presenter)].ActualHeight * (double)rowSpan - margin.Bottom;
							presenter.Visibility = ((itemSize + margin.Top < availableHeight && margin.Top >= cellPadding.Top) ? Visibility.Visible : Visibility.Collapsed);
						}
						else if (orientation == Orientation.Vertical)
						{
							int columnSpan = Utilities.GetGridColumnSpan(presenter.StartElement);
							double availableWidth = grid.ColumnDefinitions[Utilities.GetGridColumn(presenter)].ActualWidth * (double)columnSpan - margin.Right;
							presenter.Visibility = ((itemSize + margin.Left < availableWidth && margin.Left >= cellPadding.Left) ? Visibility.Visible : Visibility.Collapsed);
						}
					}
					else
					{
						// With no cell settings or a zero header size, these items are always
						// shown.
						presenter.Visibility = Visibility.Visible;
					}
					// With weekend grouping, an item that overflows its end row loses one column
					// of span and is marked shortened, which removes its end border; a one-column
					// item is hidden instead.
					bool shortened = false;
					if (this.GroupsWeekends(calendar))
					{
						if (presenter.Visibility == Visibility.Visible)
						{
							int endRowSpan = Utilities.GetGridRowSpan(presenter.EndElement);
							if (margin.Top + itemSize >= grid.RowDefinitions[Utilities.GetGridRow(presenter.EndElement)].ActualHeight * (double)endRowSpan - margin.Bottom)
							{
								if (Utilities.GetGridColumnSpan(presenter) > 1)
								{
									presenter.Visibility = Visibility.Visible;
									shortened = true;
									Utilities.SetGridColumnSpan(presenter, Utilities.GetGridColumnSpan(presenter) - 1);
								}
								else
								{
									presenter.Visibility = Visibility.Collapsed;
								}
							}
						}
					}
					// A collapsed item flags every cell from its start to its end, in grid child
					// order, as having hidden items; hiddenHosts remembers those cells for the
					// rest of this call.
					if (presenter.Visibility == Visibility.Collapsed)
					{
						CellPresenter startCell = presenter.StartElement as CellPresenter;
						CellPresenter endCell = presenter.EndElement as CellPresenter;
						if (startCell != null && endCell != null)
						{
							bool inRange = false;
							foreach (object child in grid.Children)
							{
								UIElement element = (UIElement)child;
								if (element is CellPresenter)
								{
									CellPresenter cellPresenter = element as CellPresenter;
									if (cellPresenter == startCell)
									{
										inRange = true;
									}
									if (inRange)
									{
										cellPresenter.HasHiddenItems = true;
										hiddenHosts.Add(cellPresenter);
									}
									if (cellPresenter == endCell)
									{
										break;
									}
								}
							}
						}
					}
					else
					{
						// A visible item clears the flag for its cells, except cells an earlier
						// item in this call already flagged, so processing order cannot wipe a
						// flag that was set.
						CellPresenter startCell = presenter.StartElement as CellPresenter;
						CellPresenter endCell = presenter.EndElement as CellPresenter;
						if (startCell != null && endCell != null)
						{
							bool inRange = false;
							foreach (object child in grid.Children)
							{
								UIElement element = (UIElement)child;
								if (element is CellPresenter)
								{
									CellPresenter cellPresenter = element as CellPresenter;
									if (cellPresenter == startCell)
									{
										inRange = true;
									}
									if (inRange && !hiddenHosts.Contains(cellPresenter))
									{
										cellPresenter.HasHiddenItems = false;
									}
									if (cellPresenter == endCell)
									{
										break;
									}
								}
							}
						}
					}
					if (presenter.Margin != margin)
					{
						presenter.Margin = margin;
					}
					// Borders use the flipped orientation and the shortened flag; HJ and MZJ.I
					// then run on the final state.
					this.UpdateBorders(calendar, presenter, viewOrientation, orientation, grid, shortened);
					presenter.HJ();
					MZJ.I(calendar, presenter);
				}
			}
		}

		/// <summary>
		/// First-fit lane assignment for RF. It sorts items in place with NEJ, so the caller's list
		/// order changes, and records each lane's ranges in occupied. Items get lanes when
		/// ResourceView uses a style other than Rows, or when calendar.VG accepts the presenter for
		/// the grid. All others go to lane 0, have ListLane reset to 0, and leave occupied
		/// untouched.
		/// </summary>
		private void AssignLanes(Calendar calendar, Grid grid, List<FrameworkElement> items)
		{
			this.maxLane = 0;
			this.occupied = new List<NSJ>();
			items.Sort(new NEJ(calendar));
			this.occupied.Add(new NSJ());
			for (int i = 0; i < items.Count; i++)
			{
				ItemPresenter itemPresenter = items[i] as ItemPresenter;
				DateTime start = this.GetDisplayStart(itemPresenter, calendar);
				DateTime end = this.GetDisplayEnd(itemPresenter, calendar);
				ItemLayoutState itemData = itemPresenter.ItemData;
				if ((calendar.ResourceViewSettings.ViewStyle != ResourceViewStyle.Rows && calendar.CurrentView == CalendarView.ResourceView) || calendar.VG(itemPresenter, grid))
				{
					int firstLane = 0;
					int lane = -1;
					if (itemPresenter.Item.IsAffectedByLayout)
					{
						bool found = false;
						for (int j = firstLane; j < this.occupied.Count; j++)
						{
							if (!this.occupied[j].FJ(start, end))
							{
								found = true;
								lane = j;
								break;
							}
						}
						if (!found)
						{
							while (lane < firstLane)
							{
								this.occupied.Add(new NSJ());
								lane = this.occupied.Count - 1;
							}
						}
					}
					else
					{
						lane = firstLane;
					}
					this.occupied[lane].W(start, end);
					itemData.ActualListLane = lane;
					if (lane > this.maxLane)
					{
						this.maxLane = lane;
					}
				}
				else
				{
					itemData.ActualListLane = 0;
					itemData.ListLane = 0;
				}
			}
			// A fixed LaneCount in the Lanes style caps maxLane even if more lanes were used, and
			// RF then collapses items above it. Example: a LaneCount of 3 gives maxLane 2.
			if (calendar.CurrentView == CalendarView.ResourceView && calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes && calendar.ResourceViewSettings.LaneCount > 0)
			{
				this.maxLane = calendar.ResourceViewSettings.LaneCount - 1;
			}
		}

		/// <summary>
		/// Lays out lane presenters: it assigns lanes, rebuilds grid rows or columns to match, sets
		/// each presenter's grid slot and span, and recomputes margins for the items that changed.
		/// Unlike FF, a changed recurring item is not mapped to its master here; every occurrence
		/// and exception is recomputed on each call instead.
		/// </summary>
		public void RF(Calendar calendar, List<FrameworkElement> items, Grid grid, object changed, LayoutChangeKind mode)
		{
			Dictionary<Item, Item> changedItems = new Dictionary<Item, Item>();
			if (changed is Item)
			{
				changedItems.Add(changed as Item, changed as Item);
			}
			else if (changed is Item[])
			{
				foreach (Item item in (changed as Item[]))
				{
					changedItems.Add(item, item);
				}
			}
			// This must run before the loop below, which reads maxLane directly and occupied
			// through GetLaneSpan.
			this.AssignLanes(calendar, grid, items);
			if (this.GetLaneOrientation(calendar) == Orientation.Vertical)
			{
				// Lane definitions are rebuilt only when the count changes or the mode is LayoutChangeKind.J.
				// This keeps existing star sizes for unchanged layouts.
				if (grid.ColumnDefinitions.Count != this.maxLane + 1 || mode == LayoutChangeKind.J)
				{
					grid.ColumnDefinitions.Clear();
					for (int i = 0; i < this.maxLane + 1; i++)
					{
						grid.ColumnDefinitions.Add(new ColumnDefinition());
					}
				}
			}
			else
			{
				// In row layouts the grid's Tag is read as a ResourceRow; it is only dereferenced
				// when the view is ResourceView.
				ResourceRow resourceCell = grid.Tag as ResourceRow;
				ResourceViewSettings resourceViewSettings = calendar.ResourceViewSettings;
				int rowCount = this.maxLane + 1;
				// A collapsed Lanes row keeps a single grid row, whatever the lane count.
				if (calendar.CurrentView == CalendarView.ResourceView && resourceViewSettings.ViewStyle == ResourceViewStyle.Lanes && !resourceCell.Expanded)
				{
					rowCount = 1;
				}
				if (grid.RowDefinitions.Count != rowCount || mode == LayoutChangeKind.J)
				{
					grid.RowDefinitions.Clear();
					for (int j = 0; j < rowCount; j++)
					{
						grid.RowDefinitions.Add(new RowDefinition());
					}
				}
				if (calendar.CurrentView == CalendarView.ResourceView)
				{
					if (resourceViewSettings.ViewStyle == ResourceViewStyle.Lanes)
					{
						if (resourceCell.Expanded)
						{
							// The Lanes style sets the row height explicitly: expanded shows every
							// lane (maxLane 2 and a LaneSize of 25 give 75), collapsed shows one
							// lane with a group header or nothing without one. The Rows style lets
							// the grid size itself through NaN.
							grid.Height = (double)((this.maxLane + 1) * resourceViewSettings.LaneSize);
						}
						else if (resourceViewSettings.GroupRowHeader)
						{
							grid.Height = (double)resourceViewSettings.LaneSize;
						}
						else
						{
							grid.Height = 0.0;
						}
					}
					else
					{
						grid.Height = double.NaN;
					}
				}
			}
			if (calendar.CurrentView == CalendarView.Timetable || (calendar.CurrentView == CalendarView.ResourceView && calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Rows))
			{
				this.AdjustLaneSizes(grid, calendar);
			}
			for (int k = 0; k < items.Count; k++)
			{
				ItemPresenter itemPresenter = items[k] as ItemPresenter;
				// Presenters that calendar.VG rejects skip lane placement: they sit in lane 0 with
				// a span of int.MaxValue, which the grid clamps to all lanes.
				bool inLayout = calendar.VG(itemPresenter, grid);
				int lane = inLayout ? itemPresenter.ItemData.ActualListLane : 0;
				// The span uses the item's real start and end, not the display range used when the
				// lane was chosen.
				int span = inLayout ? this.GetLaneSpan(itemPresenter.ItemData, itemPresenter.Item.StartTime, itemPresenter.Item.EndTime) : int.MaxValue;
				if (this.GetLaneOrientation(calendar) == Orientation.Vertical)
				{
					itemPresenter.Column = lane;
					itemPresenter.ColumnSpan = span;
				}
				else
				{
					itemPresenter.Row = lane;
					// The Lanes style gives each item exactly one row. With a fixed LaneCount,
					// items beyond maxLane are collapsed, and the grid child at the item's column
					// index is flagged as holding hidden items.
					if (calendar.CurrentView == CalendarView.ResourceView && calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Lanes)
					{
						if (calendar.ResourceViewSettings.LaneCount > 0)
						{
							itemPresenter.Visibility = ((itemPresenter.Row > this.maxLane) ? Visibility.Collapsed : Visibility.Visible);
							if (itemPresenter.Row > this.maxLane)
							{
								(grid.Children[itemPresenter.Column] as CellPresenter).HasHiddenItems = true;
							}
						}
						itemPresenter.RowSpan = 1;
					}
					else
					{
						itemPresenter.RowSpan = span;
					}
				}
				Utilities.SetGridColumn(itemPresenter, itemPresenter.Column);
				Utilities.SetGridColumnSpan(itemPresenter, itemPresenter.ColumnSpan);
				Utilities.SetGridRow(itemPresenter, itemPresenter.Row);
				Utilities.SetGridRowSpan(itemPresenter, itemPresenter.RowSpan);
				// Projections follow the presenter along the time axis and cover the whole cross
				// axis from index 0.
				if (itemPresenter.Projection != null)
				{
					if (calendar.ViewOrientation == Orientation.Horizontal)
					{
						Utilities.SetGridColumn(itemPresenter.Projection, itemPresenter.Column);
						Utilities.SetGridColumnSpan(itemPresenter.Projection, itemPresenter.ColumnSpan);
						Utilities.SetGridRow(itemPresenter.Projection, 0);
						Utilities.SetGridRowSpan(itemPresenter.Projection, int.MaxValue);
					}
					if (calendar.ViewOrientation == Orientation.Vertical)
					{
						Utilities.SetGridRow(itemPresenter.Projection, itemPresenter.Row);
						Utilities.SetGridRowSpan(itemPresenter.Projection, itemPresenter.RowSpan);
						Utilities.SetGridColumn(itemPresenter.Projection, 0);
						Utilities.SetGridColumnSpan(itemPresenter.Projection, int.MaxValue);
					}
				}
				// Margins are recomputed for changed items, for every item when changed is null,
				// and always for occurrences and exceptions.
				if (changedItems.ContainsKey(itemPresenter.Item) || changed == null || itemPresenter.Item.RecurrenceState == RecurrenceState.Occurrence || itemPresenter.Item.RecurrenceState == RecurrenceState.Exception)
				{
					double resizeBandSize = calendar.ItemSettings.ResizeBandSize;
					// Top and Bottom start at -ResizeBandSize, so the presenter reaches that far
					// past its time edges, and the time offsets are then added without padding.
					Thickness margin = new Thickness(0.0, -resizeBandSize, calendar.ItemSettings.Padding.Right, -resizeBandSize);
					if (calendar.CurrentView == CalendarView.Timetable)
					{
						margin.Left += calendar.TimetableSettings.ItemOffset;
					}
					margin.Top += this.GetStartOffset(calendar, itemPresenter, grid, new Thickness(0.0));
					margin.Bottom += this.GetEndOffset(calendar, itemPresenter, grid, new Thickness(0.0));
					// The move band and the projection add the resize band back, so they cover
					// only the item's time span.
					Thickness moveBandMargin = new Thickness(0.0, margin.Top + resizeBandSize, 0.0, margin.Bottom + resizeBandSize);
					Thickness projectionMargin = new Thickness(1.0, margin.Top + resizeBandSize, 0.0, margin.Bottom + resizeBandSize);
					bool hasPadding = this.HasPadding(calendar);
					bool isSnapping = calendar.IsSnapping;
					// Without snapping, or with padding, the edges are widened to whole cells by
					// SnapOffset. Because the offsets are never negative in Timetable and
					// ResourceView, each edge ends at -ResizeBandSize there: a band of 5 and an
					// offset of 12 give 7, which is not below -5, so the result is -5. The
					// projection then gets no time inset.
					if (hasPadding || !isSnapping)
					{
						margin.Top = this.SnapOffset(margin.Top, resizeBandSize, (double)this.GetCellSize(calendar));
						margin.Bottom = this.SnapOffset(margin.Bottom, resizeBandSize, (double)this.GetCellSize(calendar));
						projectionMargin = new Thickness(1.0, 0.0, 0.0, 0.0);
					}
					// With snapping and no padding, the move band gets no inset.
					if (!hasPadding && isSnapping)
					{
						moveBandMargin = new Thickness(0.0);
					}
					// All three margins are transposed together so they stay consistent with the
					// item axis.
					margin = this.OrientThickness(margin, calendar, itemPresenter);
					moveBandMargin = this.OrientThickness(moveBandMargin, calendar, itemPresenter);
					projectionMargin = this.OrientThickness(projectionMargin, calendar, itemPresenter);
					if (itemPresenter.Margin != margin)
					{
						itemPresenter.Margin = margin;
					}
					// The move band, projection margin and projection visibility are handled only
					// in Timetable; projections follow ShowItemSpans.
					if (calendar.CurrentView == CalendarView.Timetable)
					{
						if (itemPresenter.MoveBandMargin != moveBandMargin)
						{
							itemPresenter.MoveBandMargin = moveBandMargin;
						}
						if (itemPresenter.Projection != null)
						{
							if (itemPresenter.Projection.Margin != projectionMargin)
							{
								itemPresenter.Projection.Margin = projectionMargin;
							}
							if (calendar.TimetableSettings.ShowItemSpans && itemPresenter.Projection.Visibility != Visibility.Visible)
							{
								itemPresenter.Projection.Visibility = Visibility.Visible;
							}
							if (!calendar.TimetableSettings.ShowItemSpans && itemPresenter.Projection.Visibility != Visibility.Collapsed)
							{
								itemPresenter.Projection.Visibility = Visibility.Collapsed;
							}
						}
						// A zero-length item gets no move band.
						if (itemPresenter.Item.StartTime == itemPresenter.Item.EndTime)
						{
							itemPresenter.MoveBandVisibility = Visibility.Collapsed;
						}
						else
						{
							itemPresenter.MoveBandVisibility = Visibility.Visible;
						}
					}
					MZJ.I(calendar, itemPresenter);
				}
			}
		}

		/// <summary>
		/// Removes every presenter in items, along with any projection, from the grid, clears its
		/// Effect and drops its item from calendar.ItemSelection. The list itself is left
		/// unchanged.
		/// </summary>
		public void VF(List<FrameworkElement> items, Grid grid, Calendar calendar)
		{
			if (items != null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					ItemPresenter itemPresenter = items[i] as ItemPresenter;
					if (itemPresenter.Projection != null)
					{
						grid.Children.Remove(itemPresenter.Projection);
					}
					items[i].Effect = null;
					grid.Children.Remove(items[i]);
					calendar.ItemSelection.Remove(itemPresenter.Item);
				}
			}
		}
	}
}
