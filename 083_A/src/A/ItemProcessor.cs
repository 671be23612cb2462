/*
 * Builds, reuses and positions item presenters and selection highlights inside the cell grids of a
 * WPF scheduling calendar. GZ gathers a cell's presenter lists, hides presenters whose items
 * changed or no longer belong, and creates or reuses presenters (one per grid row or column
 * segment) for each matching occurrence in the visible range. It then hands the list either to OZ,
 * which stacks items in per-row lanes through margins, or to BZ, which first runs ComputeLanes and
 * then places items on grid rows or columns that act as lanes. AZ draws selection highlight
 * Borders, ZZ syncs presenter selection state, and JZ detaches presenters from a grid.
 * ComputeLanes writes maxLane and occupied, and GetLaneSpan and BZ read them afterwards in the
 * same pass; OZ writes O.
 */
namespace A {
	internal class ItemProcessor {

		#region Fields
		/// <summary>
		/// Highest lane index that the latest OZ call gave to any presenter; OZ resets it to 0 at
		/// the start of every call.
		/// </summary>
		internal int O;
		/// <summary>
		/// Highest lane index found by the last ComputeLanes run. In ResourceView with the Lanes
		/// style and a positive LaneCount, it is forced to LaneCount - 1 instead.
		/// </summary>
		private int maxLane;
		private System.Collections.Generic.List<XVA> occupied;
		#endregion Fields

		#region Properties
		public int MaxLane {
			get {
				return maxLane;
			}
		}
		/// <summary>
		/// Returns the same list instance that ComputeLanes replaces on each run, so a caller
		/// holding an older reference keeps the previous pass's lanes.
		/// </summary>
		public System.Collections.Generic.List<XVA> Occupied {
			get {
				return occupied;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Counts how many lanes an item may cover, starting at its own lane and moving upward
		/// until a lane's ZA(start, end) returns true. Example: item in lane 1, four lanes, and ZA
		/// is false for lane 2 and true for lane 3, so span is 2. Before any ComputeLanes run,
		/// occupied is null and the result is 1.
		/// </summary>
		private int GetLaneSpan(STA data, System.DateTime start, System.DateTime end) {
			int span = 1;
			if (occupied != null) {
				// The item's own lane is not checked; counting begins with the next lane up, and
				// the span always includes the item's own lane.
				int lane = data.ActualListLane + 1;
				while (lane < occupied.Count) {
					if (occupied[lane].ZA(start, end)) {
						break;
					}
					span++;
					lane++;
				}
			}
			return span;
		}
		/// <summary>
		/// Decides which of the four border edges a presenter draws and whether its start and end
		/// arrow images show. Only the two edges along the item's time axis vary; the two across it
		/// are always drawn.
		/// </summary>
		private void UpdateBorders(IxvoTran.Scheduling.Wpf.Calendar calendar, IxvoTran.Scheduling.Wpf.ItemPresenter presenter, System.Windows.Controls.Orientation viewOrientation, System.Windows.Controls.Orientation itemOrientation, System.Windows.Controls.Grid grid, bool clipped) {
			presenter.Orientation = itemOrientation;
			if (itemOrientation == System.Windows.Controls.Orientation.Vertical) {
				presenter.DrawTopBorder = presenter.Item.StartTime >= presenter.StartCell.YZ() && ITA.GetTag(grid.RowDefinitions[ITA.GetGridRow(presenter.StartElement)]) == null;
				// The arrow visibility is taken from the computed flag before
				// CapIncompleteSegments forces the border on. Because of that order, a capped
				// segment still shows its arrow when its start falls outside the start cell or the
				// row is tagged.
				presenter.StartArrowImageVisibility = calendar.ZU(presenter.DrawTopBorder);
				if (calendar.ItemSettings.CapIncompleteSegments) {
					presenter.DrawTopBorder = true;
				}
				presenter.DrawBottomBorder = presenter.Item.EndTime <= presenter.EndCell.NZ() && ITA.GetTag(grid.RowDefinitions[ITA.GetGridRow(presenter.EndElement)]) == null;
				presenter.EndArrowImageVisibility = calendar.ZU(presenter.DrawBottomBorder);
				if (calendar.ItemSettings.CapIncompleteSegments) {
					presenter.DrawBottomBorder = true;
				}
				presenter.DrawLeftBorder = true;
				presenter.DrawRightBorder = true;
				return;
			}
			// In horizontal item orientation the same checks run against grid columns, and they
			// decide the left and right borders.
			presenter.DrawLeftBorder = presenter.Item.StartTime >= presenter.StartCell.YZ() && ITA.GetTag(grid.ColumnDefinitions[ITA.GetGridColumn(presenter.StartElement)]) == null;
			presenter.StartArrowImageVisibility = calendar.ZU(presenter.DrawLeftBorder);
			if (calendar.ItemSettings.CapIncompleteSegments) {
				presenter.DrawLeftBorder = true;
			}
			presenter.DrawRightBorder = presenter.Item.EndTime <= presenter.EndCell.NZ() && ITA.GetTag(grid.ColumnDefinitions[ITA.GetGridColumn(presenter.EndElement)]) == null;
			// A segment that OZ shortened by one column during weekend grouping loses its right
			// border. This happens before the end arrow is computed, so the arrow then shows for
			// that segment.
			if (clipped) {
				presenter.DrawRightBorder = false;
			}
			presenter.EndArrowImageVisibility = calendar.ZU(presenter.DrawRightBorder);
			if (calendar.ItemSettings.CapIncompleteSegments) {
				presenter.DrawRightBorder = true;
			}
			presenter.DrawTopBorder = true;
			presenter.DrawBottomBorder = true;
		}
		/// <summary>
		/// Returns how far into its start cell an item begins, as a fraction of the cell's usable
		/// size. The grid argument is not read.
		/// </summary>
		private double GetStartOffset(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Windows.FrameworkElement element, System.Windows.Controls.Grid grid, System.Windows.Thickness padding) {
			System.Windows.Controls.Orientation orientation = calendar.ItemOrientation;
			IxvoTran.Scheduling.Wpf.ItemPresenter presenter = element as IxvoTran.Scheduling.Wpf.ItemPresenter;
			double size = orientation == System.Windows.Controls.Orientation.Horizontal ? presenter.StartElement.ActualWidth - (padding.Left + padding.Right) : presenter.StartElement.ActualHeight - (padding.Top + padding.Bottom);
			// In Timetable the size comes from the CellSize setting minus padding, not from the
			// measured cell element, so the result does not depend on layout having run yet.
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				if (orientation == System.Windows.Controls.Orientation.Horizontal) {
					size = calendar.TimetableSettings.CellSize - (padding.Left + padding.Right);
				} else {
					size = calendar.TimetableSettings.CellSize - (padding.Top + padding.Bottom);
				}
			}
			System.DateTime cellStart = presenter.StartCell.YZ();
			System.DateTime cellEnd = presenter.StartCell.NZ();
			System.DateTime itemStart = presenter.Item.StartTime;
			// Example: YZ of the start cell 9:00, NZ 10:00, item start 9:15, size 40, so ratio =
			// 15/60 = 0.25 and offset = 10. An item starting at 8:30 gives ratio -0.5 and offset
			// -20.
			double ratio = (double) (itemStart.Ticks - cellStart.Ticks) / (double) (cellEnd.Ticks - cellStart.Ticks);
			double offset = ratio * size;
			// Negative offsets, which come from items starting before the cell, are clamped to 0
			// only in ResourceView and Timetable. Other views return the negative value.
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView || calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				return System.Math.Max(offset, 0d);
			}
			return offset;
		}
		/// <summary>
		/// Returns the gap between an item's end and the far side of its end cell, i.e. size minus
		/// the item end's position in that cell, never below 0.
		/// </summary>
		private double GetEndOffset(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Windows.FrameworkElement element, System.Windows.Controls.Grid grid, System.Windows.Thickness padding) {
			IxvoTran.Scheduling.Wpf.TimetableSettings timetableSettings = calendar.TimetableSettings;
			System.Windows.Controls.Orientation orientation = calendar.ItemOrientation;
			IxvoTran.Scheduling.Wpf.ItemPresenter presenter = element as IxvoTran.Scheduling.Wpf.ItemPresenter;
			double size = orientation == System.Windows.Controls.Orientation.Horizontal ? presenter.EndElement.ActualWidth - (padding.Left + padding.Right) : presenter.EndElement.ActualHeight - (padding.Top + padding.Bottom);
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				if (orientation == System.Windows.Controls.Orientation.Horizontal) {
					size = calendar.TimetableSettings.CellSize - (padding.Left + padding.Right);
				} else {
					size = calendar.TimetableSettings.CellSize - (padding.Top + padding.Bottom);
				}
			}
			System.DateTime cellStart = presenter.EndCell.YZ();
			System.DateTime cellEnd = presenter.EndCell.NZ();
			System.DateTime itemEnd = presenter.Item.EndTime;
			// For a zero-length item with snapping on and padding hidden in the timetable
			// settings, the end used here is the value calendar.HF returns rather than the item's
			// end. The item's stored EndTime is left unchanged.
			if (itemEnd == presenter.Item.StartTime) {
				if (timetableSettings.EnableSnapping) {
					if (!timetableSettings.ShowPadding) {
						itemEnd = calendar.HF(itemEnd, MDA.U, (Cell) null, true);
					}
				}
			}
			// Example: YZ 9:00, NZ 10:00, end 9:45, size 40, so ratio 0.75 and offset 30, and the
			// gap returned is 40 - 30 = 10.
			double ratio = (double) (itemEnd.Ticks - cellStart.Ticks) / (double) (cellEnd.Ticks - cellStart.Ticks);
			double offset = ratio * size;
			// In ResourceView, the part of the grid wider than the visible calendar area is the
			// overflow. The row header width is subtracted from that area only when GroupRowHeader
			// is set.
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
				IxvoTran.Scheduling.Wpf.ResourceViewSettings settings = calendar.ResourceViewSettings;
				double visibleWidth = settings.GroupRowHeader ? System.Math.Max(calendar.ActualWidth - settings.RowHeaderSize, 0d) : System.Math.Max(calendar.ActualWidth, 0d);
				double overflow = System.Math.Max(grid.ActualWidth - visibleWidth, 0d);
				double result = System.Math.Max(size - offset, 0d);
				if (result < overflow) {
					// Only an item ending in the last grid column has its gap raised to the
					// overflow. Example: calendar ActualWidth 800, RowHeaderSize 100 with
					// GroupRowHeader, grid 900, so visible 700 and overflow 200, and a gap of 10
					// becomes 200.
					if (ITA.GetGridColumn(presenter.EndElement) == grid.ColumnDefinitions.Count - 1) {
						result = overflow;
					}
				}
				return result;
			}
			return System.Math.Max(size - offset, 0d);
		}
		/// <summary>
		/// Picks the start time used for lane packing. Only when snapping is on and padding is not
		/// shown does the item's own start count, and then it is the later of the item start and
		/// the start cell's YZ. In every other case it is the start cell's YZ, so items sharing a
		/// cell collide even if their times don't.
		/// </summary>
		private System.DateTime GetLayoutStart(IxvoTran.Scheduling.Wpf.ItemPresenter presenter, IxvoTran.Scheduling.Wpf.Calendar calendar) {
			System.DateTime start;
			if (calendar.IsSnapping) {
				if (!IsShowingPadding(calendar)) {
					if (presenter.Item.StartTime >= presenter.StartCell.YZ()) {
						start = presenter.Item.StartTime;
					} else {
						start = presenter.StartCell.YZ();
					}
				} else {
					start = presenter.StartCell.YZ();
				}
			} else {
				start = presenter.StartCell.YZ();
			}
			return start;
		}
		/// <summary>
		/// Mirrors GetLayoutStart for the end. With snapping on and no padding it is the earlier of
		/// the item end and the end cell's NZ; in every other case it is the end cell's NZ.
		/// </summary>
		private System.DateTime GetLayoutEnd(IxvoTran.Scheduling.Wpf.ItemPresenter presenter, IxvoTran.Scheduling.Wpf.Calendar calendar) {
			System.DateTime end;
			if (calendar.IsSnapping) {
				if (!IsShowingPadding(calendar)) {
					if (presenter.Item.EndTime <= presenter.EndCell.NZ()) {
						end = presenter.Item.EndTime;
					} else {
						end = presenter.EndCell.NZ();
					}
				} else {
					end = presenter.EndCell.NZ();
				}
			} else {
				end = presenter.EndCell.NZ();
			}
			return end;
		}
		/// <summary>
		/// Lanes run along the TimetableSettings orientation in Timetable and horizontally in every
		/// other view. BZ uses this to choose between lane columns and lane rows.
		/// </summary>
		private System.Windows.Controls.Orientation GetLaneOrientation(IxvoTran.Scheduling.Wpf.Calendar calendar) {
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				return calendar.TimetableSettings.Orientation;
			}
			return System.Windows.Controls.Orientation.Horizontal;
		}
		/// <summary>
		/// An item is a timeline item in Timetable and ResourceView, except that a Timetable
		/// all-day item is not one when EnableDayItems is on. In all other views nothing is a
		/// timeline item.
		/// </summary>
		private bool IsTimelineItem(IxvoTran.Scheduling.Wpf.Calendar calendar, IxvoTran.Scheduling.Item item) {
			if (calendar.CurrentView != IxvoTran.Scheduling.Wpf.CalendarView.Timetable && calendar.CurrentView != IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
				return false;
			}
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable && item.IsAllDayItem) {
				if (calendar.TimetableSettings.EnableDayItems) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Gives each lane after the first an equal star share only while the grid is large enough
		/// for that many lanes at the minimum item size. Any further lanes get zero star size and
		/// so collapse. Column or row 0 is never changed here.
		/// </summary>
		private void UpdateLaneSizes(System.Windows.Controls.Grid grid, IxvoTran.Scheduling.Wpf.Calendar calendar) {
			if (grid != null) {
				double minSize = GetMinItemSize(calendar);
				if (GetLaneOrientation(calendar) == System.Windows.Controls.Orientation.Vertical) {
					// Example: minSize 30, grid width 100. Column 1 needs 60 and gets 1*, column 2
					// needs 90 and gets 1*, column 3 needs 120 and gets 0*. With minSize 0 (views
					// other than Timetable and ResourceView) every lane gets 1*.
					for (int column = 1; column < grid.ColumnDefinitions.Count; column++) {
						if (minSize * (column + 1) > grid.ActualWidth) {
							grid.ColumnDefinitions[column].Width = new System.Windows.GridLength(0d, System.Windows.GridUnitType.Star);
						} else {
							grid.ColumnDefinitions[column].Width = new System.Windows.GridLength(1d, System.Windows.GridUnitType.Star);
						}
					}
					return;
				}
				for (int row = 1; row < grid.RowDefinitions.Count; row++) {
					if (minSize * (row + 1) > grid.ActualHeight) {
						grid.RowDefinitions[row].Height = new System.Windows.GridLength(0d, System.Windows.GridUnitType.Star);
					} else {
						grid.RowDefinitions[row].Height = new System.Windows.GridLength(1d, System.Windows.GridUnitType.Star);
					}
				}
			}
		}
		/// <summary>
		/// Margins are built with Top and Bottom on the time axis and Left as the lane offset. This
		/// swaps Left with Top and Right with Bottom when the presenter lies the other way.
		/// Example: (L 0, T 10, R 2, B 5) becomes (L 10, T 0, R 5, B 2).
		/// </summary>
		private System.Windows.Thickness OrientMargin(System.Windows.Thickness margin, IxvoTran.Scheduling.Wpf.Calendar calendar, IxvoTran.Scheduling.Wpf.ItemPresenter presenter) {
			if (calendar.ItemOrientation == System.Windows.Controls.Orientation.Vertical) {
				if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable && presenter.ItemType == WTA.O) {
					// With vertical item orientation, only Timetable presenters of ItemType WTA.O
					// are swapped. With horizontal orientation, the rule is the reverse:
					// everything is swapped except those.
					return new System.Windows.Thickness(margin.Top, margin.Left, margin.Bottom, margin.Right);
				}
				return margin;
			}
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				if (presenter.ItemType == WTA.O) {
					return margin;
				}
			}
			return new System.Windows.Thickness(margin.Top, margin.Left, margin.Bottom, margin.Right);
		}
		/// <summary>
		/// Rounds a margin that lies beyond -bandSize further outward to the next multiple of
		/// cellSize beyond -bandSize. Any value at or above -bandSize becomes exactly -bandSize.
		/// </summary>
		private double SnapOffset(double value, double bandSize, double cellSize) {
			double result = value;
			if (result < -bandSize) {
				// Example: bandSize 5, cellSize 10, value -28 gives |-23| % 10 = 3, so 7 is
				// subtracted, giving -35, which is -5 - 30. A value of -25 is already aligned and
				// stays. A value of -3 becomes -5.
				double remainder = System.Math.Abs(result + bandSize) % cellSize;
				if (remainder != 0d) {
					result -= cellSize - System.Math.Abs(result + bandSize) % cellSize;
				}
			} else {
				result = -bandSize;
			}
			return result;
		}
		/// <summary>
		/// Padding is only ever shown in Timetable; all other views report false regardless of
		/// their settings.
		/// </summary>
		private bool IsShowingPadding(IxvoTran.Scheduling.Wpf.Calendar calendar) {
			bool showPadding = false;
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				showPadding = calendar.TimetableSettings.ShowPadding;
			}
			return showPadding;
		}
		/// <summary>
		/// Weekend grouping only applies in WeekRange; OZ uses this to decide whether overflowing
		/// items may be clipped by a column.
		/// </summary>
		private bool IsGroupingWeekends(IxvoTran.Scheduling.Wpf.Calendar calendar) {
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.WeekRange) {
				return calendar.WeekRangeSettings.GroupWeekends;
			}
			return false;
		}
		/// <summary>
		/// Returns 0 for views other than Timetable and ResourceView, which makes
		/// GetSelectionMargin's total size 0 in those views.
		/// </summary>
		private int GetCellSize(IxvoTran.Scheduling.Wpf.Calendar calendar) {
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				return calendar.TimetableSettings.CellSize;
			}
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
				return calendar.ResourceViewSettings.CellSize;
			}
			return 0;
		}
		/// <summary>
		/// Returns 0 outside Timetable and ResourceView, so UpdateLaneSizes then keeps every lane
		/// at a 1* share.
		/// </summary>
		private int GetMinItemSize(IxvoTran.Scheduling.Wpf.Calendar calendar) {
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				return calendar.TimetableSettings.MinItemSize;
			}
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
				return calendar.ResourceViewSettings.MinItemSize;
			}
			return 0;
		}
		/// <summary>
		/// Computes a selection highlight's margin by mapping its range onto the grid's total
		/// length. start and end are the YZ of the first cell and the NZ of the last cell that AZ
		/// passes in.
		/// </summary>
		private System.Windows.Thickness GetSelectionMargin(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Windows.FrameworkElement element, System.Windows.Controls.Grid grid, System.DateTime start, System.DateTime end) {
			System.Windows.Thickness margin;
			margin = default(System.Windows.Thickness);
			double cellSize = GetCellSize(calendar);
			// The total length assumes every row or column is exactly one cell size long, rather
			// than measuring the grid.
			double totalSize = calendar.ViewOrientation == System.Windows.Controls.Orientation.Horizontal ? cellSize * grid.ColumnDefinitions.Count : cellSize * grid.RowDefinitions.Count;
			// The highlight's tag must already be an XVA whose Ranges hold the selection start and
			// end; AZ sets it just before calling here.
			System.DateTime selectionStart = (ITA.GetTag(element) as XVA).Ranges[0];
			System.DateTime selectionEnd = (ITA.GetTag(element) as XVA).Ranges[1];
			// Example: cellSize 20 and 10 columns give total 200. Span 8:00 to 18:00 with
			// selection 9:00 to 11:00 gives startRatio 0.1 so 20 from the start, and endRatio 0.3
			// so end position 60 and 140 from the end.
			double startRatio = (double) (selectionStart.Ticks - start.Ticks) / (double) (end.Ticks - start.Ticks);
			double startOffset = startRatio * totalSize;
			double endRatio = (double) (selectionEnd.Ticks - start.Ticks) / (double) (end.Ticks - start.Ticks);
			double endPosition = endRatio * totalSize;
			double endOffset = totalSize - endPosition;
			if (calendar.ViewOrientation == System.Windows.Controls.Orientation.Vertical) {
				margin.Top = startOffset;
				// One unit is taken off the far-end margin, floored at -1, so a selection reaching
				// the last cell extends one unit past the grid edge.
				margin.Bottom = System.Math.Max(endOffset - 1d, -1d);
				if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
					// In Timetable the highlight is moved past the band of ColumnBandSize plus 1
					// and stretched one unit further on the opposite side.
					margin.Left = (double) (calendar.TimetableSettings.ColumnBandSize + 1);
					margin.Right = margin.Right - 1d;
				}
			}
			if (calendar.ViewOrientation == System.Windows.Controls.Orientation.Horizontal) {
				margin.Left = startOffset;
				margin.Right = System.Math.Max(endOffset - 1d, -1d);
				if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
					margin.Top = (double) (calendar.TimetableSettings.ColumnBandSize + 1);
					margin.Bottom = margin.Bottom - 1d;
				}
			}
			return margin;
		}
		/// <summary>
		/// Builds a regular presenter: ItemType WTA.O, with start and end arrow images, a
		/// recurrence image and a reminder image. The orientation argument is not read.
		/// </summary>
		private IxvoTran.Scheduling.Wpf.ItemPresenter CreateItemPresenter(IxvoTran.Scheduling.Wpf.Calendar calendar, IxvoTran.Scheduling.Item item, System.Windows.Controls.Orientation orientation) {
			IxvoTran.Scheduling.Wpf.ItemPresenter presenter = CreatePresenter(calendar, item);
			presenter.StyleKey = DVA.U(3139);
			presenter.ItemType = WTA.O;
			presenter.StartArrowImage = new System.Windows.Controls.Image();
			presenter.EndArrowImage = new System.Windows.Controls.Image();
			presenter.RecurrenceImage = new System.Windows.Controls.Image();
			presenter.ReminderImage = new System.Windows.Controls.Image();
			return presenter;
		}
		/// <summary>
		/// Builds a timeline presenter of ItemType WTA.U. It gets a Border projection only in
		/// Timetable; in ResourceView its Projection is left as created by CreatePresenter.
		/// </summary>
		private IxvoTran.Scheduling.Wpf.ItemPresenter CreateTimelinePresenter(IxvoTran.Scheduling.Wpf.Calendar calendar, IxvoTran.Scheduling.Item item, System.Windows.Controls.Orientation orientation) {
			IxvoTran.Scheduling.Wpf.ItemPresenter presenter = CreatePresenter(calendar, item);
			presenter.StyleKey = DVA.U(4724);
			presenter.ItemType = WTA.U;
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				System.Windows.Controls.Border projection = new System.Windows.Controls.Border();
				presenter.Projection = projection;
			}
			return presenter;
		}
		/// <summary>
		/// Instantiates the presenter class named by an ItemPresenterAttribute on the item's
		/// runtime type, falling back to the base ItemPresenter.
		/// </summary>
		private IxvoTran.Scheduling.Wpf.ItemPresenter CreatePresenter(IxvoTran.Scheduling.Wpf.Calendar calendar, IxvoTran.Scheduling.Item item) {
			IxvoTran.Scheduling.Wpf.ItemPresenter presenter = null;
			IxvoTran.Scheduling.Wpf.ItemPresenterAttribute attribute = System.Attribute.GetCustomAttribute(item.GetType(), typeof(IxvoTran.Scheduling.Wpf.ItemPresenterAttribute)) as IxvoTran.Scheduling.Wpf.ItemPresenterAttribute;
			if (attribute != null) {
				System.Type presenterType = attribute.PresenterType;
				if (presenterType != null) {
					// IsSubclassOf is false for ItemPresenter itself, so an attribute naming the
					// base class goes through the fallback below; the result is the same type
					// either way.
					if (presenterType.IsSubclassOf(typeof(IxvoTran.Scheduling.Wpf.ItemPresenter))) {
						// GetConstructor with a type array finds only a public instance
						// constructor taking a Calendar. A type without one also falls back to the
						// base presenter.
						System.Reflection.ConstructorInfo constructor = presenterType.GetConstructor(new System.Type[] {typeof(IxvoTran.Scheduling.Wpf.Calendar)});
						if (constructor != null) {
							presenter = constructor.Invoke(new object[] {calendar}) as IxvoTran.Scheduling.Wpf.ItemPresenter;
						}
					}
				}
			}
			if (presenter == null) {
				presenter = new IxvoTran.Scheduling.Wpf.ItemPresenter(calendar);
			}
			presenter.Item = item;
			// Item is assigned before OnItemPresenterCreated is raised, so handlers of that event
			// can read it.
			calendar.OnItemPresenterCreated(new IxvoTran.Scheduling.ItemPresenterEventArgs(presenter));
			return presenter;
		}
		/// <summary>
		/// Used in GZ to pick a hidden presenter whose class matches what the item would get. The
		/// check is exact type equality, and an item without the attribute only matches the base
		/// ItemPresenter.
		/// </summary>
		private bool HasPresenterType(IxvoTran.Scheduling.Item item, System.Type presenterType) {
			IxvoTran.Scheduling.Wpf.ItemPresenterAttribute attribute = System.Attribute.GetCustomAttribute(item.GetType(), typeof(IxvoTran.Scheduling.Wpf.ItemPresenterAttribute)) as IxvoTran.Scheduling.Wpf.ItemPresenterAttribute;
			if (attribute == null) {
				return presenterType == typeof(IxvoTran.Scheduling.Wpf.ItemPresenter);
			}
			return attribute.PresenterType == presenterType;
		}
		/// <summary>
		/// Finds the grid that hosts item presenters for a cell, going by the cell's runtime type.
		/// The checks run in a fixed order and the first type whose Presenter is set wins. The
		/// all-day grid exists only for KDA cells, and any other case yields null.
		/// </summary>
		private System.Windows.Controls.Grid GetItemGrid(Cell cell, bool allDay) {
			if (allDay) {
				if (cell is KDA && (cell as KDA).Presenter != null) {
					return (cell as KDA).Presenter.AllDayHolder;
				}
			} else {
				if (cell is CalendarMonthCell) {
					if ((cell as CalendarMonthCell).Presenter != null) {
						return (cell as CalendarMonthCell).Presenter.ChildrenGrid;
					}
				}
				if (cell is QTA) {
					if ((cell as QTA).Presenter != null) {
						return (cell as QTA).Presenter.ChildrenGrid;
					}
				}
				if (cell is ODA) {
					if ((cell as ODA).Presenter != null) {
						return (cell as ODA).Presenter.ChildrenGrid;
					}
				}
				if (cell is HDA) {
					if ((cell as HDA).Presenter != null) {
						return (cell as HDA).Presenter.ChildrenGrid;
					}
				}
				if (cell is KDA && (cell as KDA).Presenter != null) {
					return (cell as KDA).Presenter.ChildrenGrid;
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the list of cell elements that GZ walks to place item segments. All-day requests
		/// are answered only for KDA cells; null otherwise.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> GetCellElements(Cell cell, bool allDay) {
			if (allDay) {
				if (cell is KDA) {
					if ((cell as KDA).Presenter != null) {
						System.Windows.Controls.Grid holder = (cell as KDA).Presenter.AllDayHolder;
						// For all-day KDA cells the list is rebuilt on each call and holds just
						// the first child of AllDayHolder, so all-day items always map onto a
						// single cell element.
						return new System.Collections.Generic.List<System.Windows.FrameworkElement>() {(holder.Children[0] as System.Windows.FrameworkElement)};
					}
				}
			} else {
				if (cell is CalendarMonthCell) {
					if ((cell as CalendarMonthCell).Presenter != null) {
						return (cell as CalendarMonthCell).Presenter.ChildrenElements;
					}
				}
				if (cell is QTA) {
					if ((cell as QTA).Presenter != null) {
						return (cell as QTA).Presenter.ChildrenElements;
					}
				}
				if (cell is ODA) {
					if ((cell as ODA).Presenter != null) {
						return (cell as ODA).Presenter.ChildrenElements;
					}
				}
				if (cell is HDA) {
					if ((cell as HDA).Presenter != null) {
						return (cell as HDA).Presenter.ChildrenElements;
					}
				}
				if (cell is KDA) {
					if ((cell as KDA).Presenter != null) {
						return (cell as KDA).Presenter.ChildrenElements;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the live list of visible presenters for the cell. GZ adds to and removes from it
		/// in place, and it is the list handed on to OZ or BZ.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> GetItemCollection(Cell cell, bool allDay) {
			if (allDay) {
				if (cell is KDA) {
					if ((cell as KDA).Presenter != null) {
						return (cell as KDA).Presenter.AllDayItemCollection;
					}
				}
			} else {
				if (cell is CalendarMonthCell) {
					if ((cell as CalendarMonthCell).Presenter != null) {
						return (cell as CalendarMonthCell).Presenter.ItemCollection;
					}
				}
				if (cell is QTA) {
					if ((cell as QTA).Presenter != null) {
						return (cell as QTA).Presenter.ItemCollection;
					}
				}
				if (cell is ODA) {
					if ((cell as ODA).Presenter != null) {
						return (cell as ODA).Presenter.ItemCollection;
					}
				}
				if (cell is HDA) {
					if ((cell as HDA).Presenter != null) {
						return (cell as HDA).Presenter.ItemCollection;
					}
				}
				if (cell is KDA) {
					if ((cell as KDA).Presenter != null) {
						return (cell as KDA).Presenter.ItemCollection;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the live list of hidden presenters. GZ parks presenters here and later takes
		/// them back out for reuse instead of creating new ones.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> GetHiddenItemCollection(Cell cell, bool allDay) {
			if (allDay) {
				if (cell is KDA && (cell as KDA).Presenter != null) {
					return (cell as KDA).Presenter.AllDayHiddenItemCollection;
				}
			} else {
				if (cell is CalendarMonthCell) {
					if ((cell as CalendarMonthCell).Presenter != null) {
						return (cell as CalendarMonthCell).Presenter.HiddenItemCollection;
					}
				}
				if (cell is QTA) {
					if ((cell as QTA).Presenter != null) {
						return (cell as QTA).Presenter.HiddenItemCollection;
					}
				}
				if (cell is ODA) {
					if ((cell as ODA).Presenter != null) {
						return (cell as ODA).Presenter.HiddenItemCollection;
					}
				}
				if (cell is HDA) {
					if ((cell as HDA).Presenter != null) {
						return (cell as HDA).Presenter.HiddenItemCollection;
					}
				}
				if (cell is KDA && (cell as KDA).Presenter != null) {
					return (cell as KDA).Presenter.HiddenItemCollection;
				}
			}
			return null;
		}
		/// <summary>
		/// Projection lists exist only for non-all-day KDA cells; GZ passes on null otherwise.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> GetProjectionCollection(Cell cell, bool allDay) {
			if (cell is KDA) {
				if ((cell as KDA).Presenter != null && !allDay) {
					return (cell as KDA).Presenter.ProjectionCollection;
				}
			}
			return null;
		}
		/// <summary>
		/// Counterpart of GetProjectionCollection holding projections of parked presenters, with
		/// the same KDA and non-all-day rule.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.FrameworkElement> GetHiddenProjectionCollection(Cell cell, bool allDay) {
			if (cell is KDA) {
				if ((cell as KDA).Presenter != null && !allDay) {
					return (cell as KDA).Presenter.HiddenProjectionCollection;
				}
			}
			return null;
		}
		/// <summary>
		/// Redraws selection highlights over a grid. Every existing highlight is hidden first; then
		/// one Border is shown for each selected range that overlaps the span of the given cell
		/// elements, reusing hidden Borders before creating new ones.
		/// </summary>
		public void AZ(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Collections.Generic.List<System.Windows.FrameworkElement> selectionElements, System.Windows.Controls.Grid grid, System.Collections.Generic.List<System.Windows.FrameworkElement> cellElements) {
			if (cellElements.Count < 1) {
				return;
			}
			// The covered span runs from YZ of the first cell element to NZ of the last; both
			// elements' Tag must hold a Cell.
			System.DateTime start = (cellElements[0].Tag as Cell).YZ();
			System.DateTime end = (cellElements[cellElements.Count - 1].Tag as Cell).NZ();
			System.Collections.Generic.IList<System.DateTime> ranges = calendar.Selection.TimeRanges;
			// Collapsing all highlights first means that when SVA.V returns false, or nothing
			// overlaps, no highlight remains shown.
			for (int index = selectionElements.Count - 1; index >= 0; index--) {
				selectionElements[index].Visibility = System.Windows.Visibility.Collapsed;
			}
			if (SVA.V(calendar, (cellElements[0].Tag as Cell).ZX())) {
				int rangeIndex = 0;
				// TimeRanges is read as consecutive start/end pairs, so the index steps by 2 and
				// index + 1 is the matching end.
				while (rangeIndex < ranges.Count) {
					// A range counts only when it starts before the span ends and ends after the
					// span starts. Example: span 8:00 to 12:00, so a range 12:00 to 13:00 is
					// skipped and 11:00 to 13:00 is shown.
					if (!(ranges[rangeIndex] >= end)) {
						if (!(ranges[rangeIndex + 1] <= start)) {
							System.Windows.Controls.Border highlight = null;
							// The first collapsed Border is taken, so highlights are recycled
							// across calls and the list only grows when more ranges are visible at
							// once.
							for (int index = 0; index < selectionElements.Count; index++) {
								if (selectionElements[index].Visibility == System.Windows.Visibility.Collapsed) {
									highlight = (System.Windows.Controls.Border) selectionElements[index];
									highlight.Visibility = System.Windows.Visibility.Visible;
									break;
								}
							}
							// A new Border is added to both the selectionElements list and the
							// grid. Style bindings are set only at creation, and only in
							// ResourceView or Timetable, so reused Borders keep whatever bindings
							// they got then.
							if (highlight == null) {
								highlight = new System.Windows.Controls.Border();
								selectionElements.Add(highlight);
								grid.Children.Add(highlight);
								if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
									IxvoTran.Scheduling.Wpf.ResourceViewSettings resourceSettings = calendar.ResourceViewSettings;
									highlight.SetBinding(System.Windows.Controls.Border.BackgroundProperty, new System.Windows.Data.Binding(DVA.U(3620)) {Source = resourceSettings.SelectedElementsStyle});
									highlight.SetBinding(System.Windows.Controls.Border.BorderBrushProperty, new System.Windows.Data.Binding(DVA.U(4159)) {Source = resourceSettings.SelectedElementsStyle});
									highlight.SetBinding(System.Windows.Controls.Border.BorderThicknessProperty, new System.Windows.Data.Binding(DVA.U(4182)) {Source = resourceSettings.SelectedElementsStyle});
								}
								if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
									IxvoTran.Scheduling.Wpf.TimetableSettings timetableSettings = calendar.TimetableSettings;
									highlight.SetBinding(System.Windows.Controls.Border.BackgroundProperty, new System.Windows.Data.Binding(DVA.U(3620)) {Source = timetableSettings.SelectedElementsStyle});
									highlight.SetBinding(System.Windows.Controls.Border.BorderBrushProperty, new System.Windows.Data.Binding(DVA.U(4159)) {Source = timetableSettings.SelectedElementsStyle});
									highlight.SetBinding(System.Windows.Controls.Border.BorderThicknessProperty, new System.Windows.Data.Binding(DVA.U(4182)) {Source = timetableSettings.SelectedElementsStyle});
								}
							}
							// The tag is set before GetSelectionMargin runs because that method
							// reads the range back from it. The negative z-index places highlights
							// below elements with z-index 0 or higher, such as item presenters.
							XVA range = new XVA();
							range.I(ranges[rangeIndex], ranges[rangeIndex + 1]);
							ITA.SetTag(highlight, range);
							ITA.SetZIndex(highlight, -1);
							if (calendar.ShowSelectionToolTips) {
								System.Windows.Controls.ToolTipService.SetToolTip(highlight, string.Format(DVA.U(5533), ranges[rangeIndex].ToString(calendar.SelectionToolTipFormat), ranges[rangeIndex + 1].ToString(calendar.SelectionToolTipFormat)));
							}
							ITA.SetGridRowSpan(highlight, int.MaxValue);
							ITA.SetGridColumnSpan(highlight, int.MaxValue);
							highlight.Margin = GetSelectionMargin(calendar, highlight, grid, start, end);
						}
					}
					rangeIndex += 2;
				}
			}
		}
		/// <summary>
		/// Brings each presenter's Selected flag in line with calendar.ItemSelection. Each
		/// presenter element must be an ItemPresenter.
		/// </summary>
		public void ZZ(IxvoTran.Scheduling.Wpf.Calendar calendar, ref System.Collections.Generic.List<System.Windows.FrameworkElement> presenters) {
			if (presenters != null) {
				foreach (System.Windows.FrameworkElement element in presenters) {
					IxvoTran.Scheduling.Wpf.ItemPresenter presenter = element as IxvoTran.Scheduling.Wpf.ItemPresenter;
					bool selected = calendar.ItemSelection.Contains(presenter.Item);
					// Only presenters whose state actually changed get new z-indexes and an SVA.O
					// call. Selected presenters sit at 1 with projection -1; unselected ones sit
					// at 0 with projection -2, the same values GZ uses when it places projections.
					if (selected != presenter.Selected) {
						presenter.Selected = selected;
						if (presenter.Selected) {
							ITA.SetZIndex(element, 1);
							if (presenter.Projection != null) {
								ITA.SetZIndex(presenter.Projection, -1);
							}
						} else {
							ITA.SetZIndex(element, 0);
							if (presenter.Projection != null) {
								ITA.SetZIndex(presenter.Projection, -2);
							}
						}
						SVA.O(calendar, presenter);
					}
				}
			}
		}
		/// <summary>
		/// Refreshes the item presenters of one cell. It works out the visible time range and which
		/// items changed, and hides presenters that are stale. It then places a presenter segment
		/// for each matching occurrence across the cell elements and finally lays them out with BZ
		/// or OZ.
		/// </summary>
		public void GZ(IxvoTran.Scheduling.Wpf.Calendar calendar, Cell cell, object changedItems, bool allDay, IVA reason) {
			System.Collections.Generic.List<System.Windows.FrameworkElement> cells = GetCellElements(cell, allDay);
			System.Collections.Generic.List<System.Windows.FrameworkElement> items = GetItemCollection(cell, allDay);
			System.Collections.Generic.List<System.Windows.FrameworkElement> hiddenItems = GetHiddenItemCollection(cell, allDay);
			System.Collections.Generic.List<System.Windows.FrameworkElement> projections = GetProjectionCollection(cell, allDay);
			System.Collections.Generic.List<System.Windows.FrameworkElement> hiddenProjections = GetHiddenProjectionCollection(cell, allDay);
			System.Windows.Controls.Grid grid = GetItemGrid(cell, allDay);
			IxvoTran.Scheduling.Wpf.CalendarView view = calendar.CurrentView;
			IxvoTran.Scheduling.Wpf.GroupType groupType = calendar.RealGroupType;
			IxvoTran.Scheduling.Resource resource = cell.ZX();
			System.Nullable<bool> groupTypeBehavior = calendar.GroupTypeBehavior;
			// Nothing happens without cell elements or when the first element has no Cell; the
			// collections gathered above are left untouched.
			if (cells == null || cells.Count == 0) {
				return;
			}
			if ((cells[0] as IxvoTran.Scheduling.Wpf.CellPresenter).Cell == null) {
				return;
			}
			System.DateTime rangeStart = (cells[0] as IxvoTran.Scheduling.Wpf.CellPresenter).Cell.YZ();
			System.DateTime rangeEnd = System.DateTime.MinValue;
			// Month and week views may end in collapsed cells, so the range ends at the NZ of the
			// last visible cell that has a Cell. Other views use the NZ of the last element. If
			// none qualifies, rangeEnd stays MinValue.
			if (view == IxvoTran.Scheduling.Wpf.CalendarView.MonthRange || view == IxvoTran.Scheduling.Wpf.CalendarView.SingleMonth || view == IxvoTran.Scheduling.Wpf.CalendarView.WeekRange) {
				for (int index = cells.Count - 1; index >= 0; index--) {
					if ((cells[index] as IxvoTran.Scheduling.Wpf.CellPresenter).Cell != null) {
						if (cells[index].Visibility == System.Windows.Visibility.Visible) {
							rangeEnd = (cells[index] as IxvoTran.Scheduling.Wpf.CellPresenter).Cell.NZ();
							break;
						}
					}
				}
			} else {
				rangeEnd = (cells[cells.Count - 1] as IxvoTran.Scheduling.Wpf.CellPresenter).Cell.NZ();
			}
			// A lookup of every item in the schedule, used to tell whether a presenter's item
			// still exists. Add throws if the schedule yields the same item twice.
			System.Collections.Generic.Dictionary<IxvoTran.Scheduling.Item, IxvoTran.Scheduling.Item> scheduleItems = new System.Collections.Generic.Dictionary<IxvoTran.Scheduling.Item, IxvoTran.Scheduling.Item>();
			foreach (IxvoTran.Scheduling.Item scheduleItem in calendar.Schedule.Items) {
				scheduleItems.Add(scheduleItem, scheduleItem);
			}
			System.Collections.Generic.Dictionary<IxvoTran.Scheduling.Item, IxvoTran.Scheduling.Item> updated = new System.Collections.Generic.Dictionary<IxvoTran.Scheduling.Item, IxvoTran.Scheduling.Item>();
			// A single changed item, or each item of an array, is put in the updated set. A
			// recurring item is replaced by its master so that the whole series is regenerated.
			if (changedItems is IxvoTran.Scheduling.Item) {
				IxvoTran.Scheduling.Item changedItem = changedItems as IxvoTran.Scheduling.Item;
				if (changedItem.Recurrence != null) {
					IxvoTran.Scheduling.Item master = changedItem.Recurrence.Master;
					if (!updated.ContainsKey(master)) {
						updated.Add(master, master);
					}
				} else {
					updated.Add(changedItem, changedItem);
				}
			} else if (changedItems is IxvoTran.Scheduling.Item[]) {
				IxvoTran.Scheduling.Item[] changedArray = changedItems as IxvoTran.Scheduling.Item[];
				foreach (IxvoTran.Scheduling.Item changedItem in changedArray) {
					if (changedItem.Recurrence != null) {
						IxvoTran.Scheduling.Item master = changedItem.Recurrence.Master;
						if (!updated.ContainsKey(master)) {
							updated.Add(master, master);
						}
					} else {
						updated.Add(changedItem, changedItem);
					}
				}
			} else {
				// With null or any other value, every schedule item counts as changed, and updated
				// is the same dictionary as scheduleItems.
				updated = scheduleItems;
			}
			// Runs backward because presenters are removed from items while iterating.
			for (int index = items.Count - 1; index >= 0; index--) {
				IxvoTran.Scheduling.Wpf.ItemPresenter presenter = items[index] as IxvoTran.Scheduling.Wpf.ItemPresenter;
				IxvoTran.Scheduling.Item item = presenter.Item;
				// A presenter stays only if its item is unchanged, still in the schedule and
				// accepted by SVA.W for this cell's resource. Any other presenter is collapsed and
				// parked in hiddenItems, with its projection moved to hiddenProjections.
				if (!updated.ContainsKey(item) && scheduleItems.ContainsKey(item)) {
					if (SVA.W(calendar, view, groupTypeBehavior, groupType, item, resource)) {
						continue;
					}
				}
				presenter.Visibility = System.Windows.Visibility.Collapsed;
				items.Remove(presenter);
				hiddenItems.Add(presenter);
				if (presenter.Projection != null) {
					presenter.Projection.Visibility = System.Windows.Visibility.Collapsed;
					projections.Remove(presenter.Projection);
					hiddenProjections.Add(presenter.Projection);
				}
				// Hiding an occurrence or exception adds its master to updated, so the series is
				// regenerated and surviving occurrences get presenters again.
				if (item.RecurrenceState == IxvoTran.Scheduling.RecurrenceState.Occurrence || item.RecurrenceState == IxvoTran.Scheduling.RecurrenceState.Exception) {
					IxvoTran.Scheduling.Item master = item.Recurrence.Master;
					if (master != null) {
						if (!updated.ContainsKey(master) && scheduleItems.ContainsKey(master)) {
							updated.Add(master, master);
						}
					}
				}
			}
			bool showPaddingItems = false;
			if (view == IxvoTran.Scheduling.Wpf.CalendarView.SingleMonth || view == IxvoTran.Scheduling.Wpf.CalendarView.MonthRange) {
				showPaddingItems = calendar.MonthSettings.ShowPaddingItems;
			}
			// Each updated item expands to the occurrences to place: itself when not recurring, or
			// the generated occurrences of its series.
			foreach (IxvoTran.Scheduling.Item updatedItem in updated.Keys) {
				IxvoTran.Scheduling.ItemCollection occurrences = new IxvoTran.Scheduling.ItemCollection();
				if (updatedItem.Recurrence == null) {
					occurrences.Add(updatedItem);
				} else {
					// The generation window is widened to include the master's own span. Example:
					// range 1st to 31st and master 25th to 2nd of the next month give a window of
					// 1st to 2nd of the next month.
					System.DateTime from = rangeStart < updatedItem.StartTime ? rangeStart : updatedItem.StartTime;
					System.DateTime to = rangeEnd > updatedItem.EndTime ? rangeEnd : updatedItem.EndTime;
					occurrences = updatedItem.Recurrence.GenerateItems(from, to);
				}
				foreach (IxvoTran.Scheduling.Item occurrence in occurrences) {
					// Occurrences lying wholly before rangeStart or after rangeEnd are skipped;
					// touching the boundary is enough to be kept.
					if (occurrence.EndTime < rangeStart) {
						continue;
					}
					if (occurrence.StartTime > rangeEnd) {
						continue;
					}
					if (SVA.W(calendar, view, groupTypeBehavior, groupType, occurrence, resource)) {
						bool timeline = IsTimelineItem(calendar, occurrence);
						// In Timetable, timeline items go only to the non-all-day grid and other
						// items only to the all-day grid.
						if (view == IxvoTran.Scheduling.Wpf.CalendarView.Timetable && timeline == allDay) {
							continue;
						}
						IxvoTran.Scheduling.Wpf.ItemPresenter presenter = null;
						System.Windows.Controls.Orientation orientation = calendar.ItemOrientation;
						// Timetable day items run across the usual item direction, so their
						// orientation is flipped for this occurrence only.
						if (view == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
							if (occurrence.IsAllDayItem) {
								if (calendar.TimetableSettings.EnableDayItems) {
									orientation = orientation == System.Windows.Controls.Orientation.Vertical ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical;
								}
							}
						}
						for (int cellIndex = 0; cellIndex < cells.Count; cellIndex++) {
							IxvoTran.Scheduling.Wpf.CellPresenter cellPresenter = cells[cellIndex] as IxvoTran.Scheduling.Wpf.CellPresenter;
							if (cellPresenter.Cell != null) {
								if (!(cellPresenter.Cell is BDA) || showPaddingItems) {
									if (cellPresenter.Visibility != System.Windows.Visibility.Collapsed) {
										Cell itemCell = cellPresenter.Cell;
										if (calendar.JF(itemCell.YZ(), itemCell.NZ(), occurrence.StartTime, occurrence.EndTime)) {
											// A new segment starts for the first matching cell,
											// and again for non-timeline items when a cell lies in
											// a different grid row (horizontal) or column
											// (vertical) than the element before it. Otherwise the
											// current segment grows. Example: an item covering
											// cells 4 to 7 of one row and 1 to 2 of the next gets
											// two presenters, spanning 4 and 2 columns.
											if (presenter == null || (cellIndex > 0 && ITA.GetGridRow(cellPresenter) != ITA.GetGridRow(cells[cellIndex - 1]) && orientation == System.Windows.Controls.Orientation.Horizontal && !timeline) || (cellIndex > 0 && ITA.GetGridColumn(cellPresenter) != ITA.GetGridColumn(cells[cellIndex - 1]) && orientation == System.Windows.Controls.Orientation.Vertical && !timeline)) {
												bool create = true;
												// Reuse first looks for a parked presenter that
												// already shows this occurrence, compared with ==.
												if (hiddenItems.Count > 0) {
													IxvoTran.Scheduling.Wpf.ItemPresenter reused = null;
													for (int hiddenIndex = 0; hiddenIndex < hiddenItems.Count; hiddenIndex++) {
														IxvoTran.Scheduling.Item hiddenItem = (hiddenItems[hiddenIndex] as IxvoTran.Scheduling.Wpf.ItemPresenter).Item;
														if (hiddenItem == occurrence) {
															reused = hiddenItems[hiddenIndex] as IxvoTran.Scheduling.Wpf.ItemPresenter;
															break;
														}
													}
													if (reused == null) {
														// If there is none, the newest parked presenter
														// whose class matches the occurrence's presenter
														// type is reused. Its item is replaced below.
														for (int hiddenIndex = hiddenItems.Count - 1; hiddenIndex >= 0; hiddenIndex--) {
															reused = hiddenItems[hiddenIndex] as IxvoTran.Scheduling.Wpf.ItemPresenter;
															if (reused != null) {
																if (HasPresenterType(occurrence, reused.GetType())) {
																	break;
																}
																reused = null;
															}
														}
													}
													if (reused != null) {
														create = false;
														presenter = reused;
														presenter.Visibility = System.Windows.Visibility.Visible;
														hiddenItems.Remove(presenter);
														if (presenter.Projection != null) {
															presenter.Projection.Visibility = System.Windows.Visibility.Visible;
															hiddenProjections.Remove(presenter.Projection);
														}
													}
												}
												// create stays true when nothing was reused, so
												// later segments of a multi-row item still get their
												// own new presenters.
												if (presenter == null || create) {
													if (timeline) {
														presenter = CreateTimelinePresenter(calendar, occurrence, orientation);
													} else {
														presenter = CreateItemPresenter(calendar, occurrence, orientation);
													}
													grid.Children.Add(presenter);
													if (presenter.Projection != null) {
														grid.Children.Add(presenter.Projection);
													}
												}
												// Item, data, selection and the start and end cells
												// are set again on every segment, whether reused or
												// new, so nothing from a presenter's previous item
												// survives.
												presenter.Item = occurrence;
												presenter.ItemData = calendar.FF(occurrence);
												presenter.Selected = calendar.ItemSelection.Contains(occurrence);
												presenter.StartCell = presenter.EndCell = itemCell;
												presenter.StartElement = presenter.EndElement = cellPresenter;
												items.Add(presenter);
												System.Windows.Controls.ToolTipService.SetToolTip(presenter, calendar.GetItemTooltip(occurrence));
												if (presenter.Projection != null) {
													projections.Add(presenter.Projection);
												}
												// Regular items get a fixed thickness of
												// ItemSettings.Size across their direction and
												// stretch along it.
												if (presenter.ItemType == WTA.O) {
													if (orientation == System.Windows.Controls.Orientation.Horizontal) {
														presenter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
														presenter.Height = calendar.ItemSettings.Size;
														presenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
														presenter.Width = System.Double.NaN;
													}
													if (orientation == System.Windows.Controls.Orientation.Vertical) {
														presenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
														presenter.Width = calendar.ItemSettings.Size;
														presenter.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
														presenter.Height = System.Double.NaN;
													}
												}
												// Regular items take the row or column of the cell
												// element. Timeline items take the lane held in
												// ItemData.ActualListLane instead, which BZ later
												// overwrites.
												if (orientation == System.Windows.Controls.Orientation.Horizontal) {
													presenter.Column = ITA.GetGridColumn(cellPresenter);
													presenter.ColumnSpan = 1;
													if (presenter.ItemType == WTA.O) {
														presenter.Row = ITA.GetGridRow(cellPresenter);
														presenter.RowSpan = ITA.GetGridRowSpan(cellPresenter);
													} else {
														presenter.Row = presenter.ItemData.ActualListLane;
													}
												} else if (orientation == System.Windows.Controls.Orientation.Vertical) {
													presenter.Row = ITA.GetGridRow(cellPresenter);
													presenter.RowSpan = 1;
													if (presenter.ItemType == WTA.O) {
														presenter.Column = ITA.GetGridColumn(cellPresenter);
														presenter.ColumnSpan = ITA.GetGridColumnSpan(cellPresenter);
													} else {
														presenter.Column = presenter.ItemData.ActualListLane;
													}
												}
												// Projection size and alignment follow the
												// TimetableSettings orientation even when the
												// presenter's own orientation was flipped.
												if (presenter.Projection != null) {
													ITA.SetZIndex(presenter.Projection, presenter.Selected ? -1 : -2);
													if (calendar.TimetableSettings.Orientation == System.Windows.Controls.Orientation.Horizontal) {
														presenter.Projection.Height = calendar.TimetableSettings.ColumnBandSize;
														presenter.Projection.Width = System.Double.NaN;
														presenter.Projection.VerticalAlignment = System.Windows.VerticalAlignment.Top;
														presenter.Projection.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
													}
													if (calendar.TimetableSettings.Orientation == System.Windows.Controls.Orientation.Vertical) {
														presenter.Projection.Width = calendar.TimetableSettings.ColumnBandSize;
														presenter.Projection.Height = System.Double.NaN;
														presenter.Projection.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
														presenter.Projection.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
													}
												}
											} else {
												// The cell continues the current segment: its span
												// grows by one and its end cell moves to this cell.
												if (orientation == System.Windows.Controls.Orientation.Horizontal) {
													presenter.ColumnSpan++;
												} else if (orientation == System.Windows.Controls.Orientation.Vertical) {
													presenter.RowSpan++;
												}
												presenter.EndCell = itemCell;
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
			// ResourceView and non-all-day Timetable grids use grid lanes through BZ; every other
			// grid is laid out by OZ.
			bool useLanes = false;
			if (view == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView || view == IxvoTran.Scheduling.Wpf.CalendarView.Timetable && allDay == false) {
				useLanes = true;
			}
			if (items != null) {
				if (useLanes) {
					BZ(calendar, items, grid, changedItems, reason);
					return;
				}
				// OZ receives the grid's row count as lastRow and iterates through that index
				// inclusive.
				OZ(calendar, items, grid, changedItems, 0, grid.RowDefinitions.Count, reason);
			}
		}
		/// <summary>
		/// Stacks presenters into lanes with margins, working row by row. Items in one row are
		/// sorted, each goes into the first free lane, and the lane index becomes a margin offset.
		/// Visibility, hidden-item flags and borders of each presenter are then set.
		/// </summary>
		public void OZ(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Collections.Generic.List<System.Windows.FrameworkElement> presenters, System.Windows.Controls.Grid grid, object changedItems, int firstRow, int lastRow, IVA reason) {
			this.O = 0;
			System.Windows.Thickness padding = SVA.J(calendar, true);
			IxvoTran.Scheduling.Wpf.CellSettings cellSettings = SVA.GetCellSettings(calendar);
			System.Windows.Controls.Orientation viewOrientation = calendar.ViewOrientation;
			System.Windows.Controls.Orientation itemOrientation = calendar.ItemOrientation;
			double itemSize = calendar.ItemSettings.Size;
			System.Collections.Generic.HashSet<IxvoTran.Scheduling.Wpf.CellPresenter> hiddenHosts = new System.Collections.Generic.HashSet<IxvoTran.Scheduling.Wpf.CellPresenter>();
			// Each lane occupies the item size plus the trailing padding. Example: Size 18 with
			// bottom padding 2 gives 20, so lane 3 is offset by 60.
			double laneSize = itemOrientation == System.Windows.Controls.Orientation.Horizontal ? itemSize + calendar.ItemSettings.Padding.Bottom : itemSize + calendar.ItemSettings.Padding.Right;
			// Only the local copy of the item orientation is flipped for Timetable. It then
			// decides which overflow check runs below.
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
				itemOrientation = itemOrientation == System.Windows.Controls.Orientation.Vertical ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical;
			}
			// Vertical views take a single pass over row 0, which gathers every presenter whatever
			// its row.
			if (viewOrientation == System.Windows.Controls.Orientation.Vertical) {
				firstRow = 0;
				lastRow = 0;
			}
			ZDA comparer = new ZDA(calendar);
			// Lanes start fresh for each row, so items in different rows never block each other.
			for (int row = firstRow; row < lastRow + 1; row++) {
				System.Collections.Generic.List<System.Windows.FrameworkElement> rowItems = new System.Collections.Generic.List<System.Windows.FrameworkElement>();
				for (int index = 0; index < presenters.Count; index++) {
					IxvoTran.Scheduling.Wpf.ItemPresenter presenter = presenters[index] as IxvoTran.Scheduling.Wpf.ItemPresenter;
					if (viewOrientation == System.Windows.Controls.Orientation.Vertical || presenter.Row == row) {
						ITA.SetGridColumn(presenter, presenter.Column);
						ITA.SetGridColumnSpan(presenter, presenter.ColumnSpan);
						ITA.SetGridRow(presenter, presenter.Row);
						ITA.SetGridRowSpan(presenter, presenter.RowSpan);
						rowItems.Add(presenter);
					}
				}
				// The ZDA ordering decides which item claims a lower lane first.
				rowItems.Sort(comparer);
				System.Collections.Generic.List<XVA> lanes = new System.Collections.Generic.List<XVA>();
				lanes.Add(new XVA());
				for (int itemIndex = 0; itemIndex < rowItems.Count; itemIndex++) {
					IxvoTran.Scheduling.Wpf.ItemPresenter presenter = rowItems[itemIndex] as IxvoTran.Scheduling.Wpf.ItemPresenter;
					System.DateTime start = GetLayoutStart(presenter, calendar);
					System.DateTime end = GetLayoutEnd(presenter, calendar);
					System.Windows.Thickness margin;
					margin = default(System.Windows.Thickness);
					STA data = presenter.ItemData;
					int firstLane = 0;
					// While free dragging, packing starts at the lane the item already has, so it
					// can stay where the user left it; -1 means no lane yet.
					if (calendar.IsFreeDrag) {
						firstLane = data.ListLane;
						if (firstLane == -1) {
							firstLane = 0;
						}
					}
					int lane = -1;
					// First fit: the lowest lane from firstLane upward whose ZA(start, end)
					// returns false.
					if (presenter.Item.IsAffectedByLayout) {
						bool found = false;
						for (int candidate = firstLane; candidate < lanes.Count; candidate++) {
							if (!lanes[candidate].ZA(start, end)) {
								found = true;
								lane = candidate;
								break;
							}
						}
						// If no lane fits, new lanes are appended until the last index reaches
						// firstLane. Example: one lane and firstLane 3 adds lanes 1 to 3 and picks
						// lane 3. With firstLane 0, one lane is added.
						if (!found) {
							while (lane < firstLane) {
								lanes.Add(new XVA());
								lane = lanes.Count - 1;
							}
						}
					} else {
						// Items not affected by layout go straight to firstLane without any check.
						lane = firstLane;
					}
					lanes[lane].I(start, end);
					data.ActualListLane = lane;
					// ListLane keeps the packed lane for later free drags, but it is left alone
					// while an item is being modified.
					if (calendar.IsModifyingItem == false) {
						if (data.ListLane != lane) {
							data.ListLane = lane;
						}
					}
					if (lane > this.O) {
						this.O = lane;
					}
					// Lane offset is built in Left and moved to the item's actual axis by
					// OrientMargin below.
					margin.Left += laneSize * lane;
					if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.List) {
						if (calendar.ListViewSettings.EnableVirtualItemSpace) {
							// In List view with virtual item space, lanes scroll by whole steps.
							// Example: scroll value 2.7 with laneSize 20 moves items back by 40.
							System.Windows.Controls.Primitives.ScrollBar scrollBar = calendar.ListViewSettings.Orientation == System.Windows.Controls.Orientation.Vertical ? calendar.GetHScrollBar : calendar.GetVScrollBar;
							margin.Left -= laneSize * (int) scrollBar.Value;
						}
					}
					// Outside Timetable with snapping on, the margins shrink the item to its real
					// times. This applies only to an end that falls inside its cell and whose row
					// definition has no tag. Offsets are truncated to whole units.
					if (calendar.IsSnapping) {
						if (calendar.CurrentView != IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
							if (presenter.Item.StartTime >= presenter.StartCell.YZ()) {
								if (ITA.GetTag(grid.RowDefinitions[ITA.GetGridRow(presenter.StartElement)]) == null) {
									margin.Top = (int) (margin.Top + GetStartOffset(calendar, presenter, grid, padding));
								}
							}
							if (presenter.Item.EndTime <= presenter.EndCell.NZ()) {
								if (ITA.GetTag(grid.RowDefinitions[ITA.GetGridRow(presenter.EndElement)]) == null) {
									margin.Bottom = (int) (margin.Bottom + GetEndOffset(calendar, presenter, grid, padding));
								}
							}
						}
					}
					// SVA.U combines the oriented margin with the padding, so the checks below run
					// on the final margin.
					margin = SVA.U(OrientMargin(margin, calendar, presenter), padding);
					if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
						// Example: MaxAllDayItems 3 shows lanes 0 to 2 and collapses lane 3 and
						// later.
						presenter.Visibility = (lane < calendar.TimetableSettings.MaxAllDayItems) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
					} else {
						// With no cell settings or a zero HeaderSize, every item in these views is
						// shown. Otherwise an item shows only if it fits between the top
						// padding and the bottom margin.
						if (cellSettings != null && cellSettings.HeaderSize != 0) {
							if (itemOrientation == System.Windows.Controls.Orientation.Horizontal) {
								int rowSpan = ITA.GetGridRowSpan(presenter.StartElement);
								// Example: row height 100, row span 1, margin.Bottom 5 give 95
								// available. Size 18 at margin.Top 80 needs 98, so the item
								// collapses.
								double available = grid.RowDefinitions[ITA.GetGridRow(presenter)].ActualHeight * rowSpan - margin.Bottom;
								presenter.Visibility = (margin.Top + itemSize < available && margin.Top >= padding.Top) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
							} else if (itemOrientation == System.Windows.Controls.Orientation.Vertical) {
								int columnSpan = ITA.GetGridColumnSpan(presenter.StartElement);
								double available = grid.ColumnDefinitions[ITA.GetGridColumn(presenter)].ActualWidth * columnSpan - margin.Right;
								presenter.Visibility = (margin.Left + itemSize < available && margin.Left >= padding.Left) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
							}
						} else {
							presenter.Visibility = System.Windows.Visibility.Visible;
						}
					}
					bool clipped = false;
					// With grouped weekends, a visible item that overflows its end cell is cut
					// back by one column and drawn clipped when it spans several columns; a
					// single-column item collapses instead.
					if (IsGroupingWeekends(calendar) == true) {
						if (presenter.Visibility == System.Windows.Visibility.Visible) {
							int endRowSpan = ITA.GetGridRowSpan(presenter.EndElement);
							if (margin.Top + itemSize >= grid.RowDefinitions[ITA.GetGridRow(presenter.EndElement)].ActualHeight * endRowSpan - margin.Bottom) {
								if (ITA.GetGridColumnSpan(presenter) > 1) {
									presenter.Visibility = System.Windows.Visibility.Visible;
									clipped = true;
									ITA.SetGridColumnSpan(presenter, ITA.GetGridColumnSpan(presenter) - 1);
								} else {
									presenter.Visibility = System.Windows.Visibility.Collapsed;
								}
							}
						}
					}
					// The cells from the item's start to its end cell are flagged as hosting
					// hidden items. This relies on cell presenters appearing in grid.Children in
					// layout order.
					if (presenter.Visibility == System.Windows.Visibility.Collapsed) {
						IxvoTran.Scheduling.Wpf.CellPresenter startCell = presenter.StartElement as IxvoTran.Scheduling.Wpf.CellPresenter;
						IxvoTran.Scheduling.Wpf.CellPresenter endCell = presenter.EndElement as IxvoTran.Scheduling.Wpf.CellPresenter;
						if (startCell != null && endCell != null) {
							bool inRange = false;
							foreach (System.Windows.UIElement child in grid.Children) {
								if (child is IxvoTran.Scheduling.Wpf.CellPresenter) {
									IxvoTran.Scheduling.Wpf.CellPresenter cellPresenter = child as IxvoTran.Scheduling.Wpf.CellPresenter;
									if (cellPresenter == startCell) {
										inRange = true;
									}
									if (inRange) {
										cellPresenter.HasHiddenItems = true;
										hiddenHosts.Add(cellPresenter);
									}
									if (cellPresenter == endCell) {
										break;
									}
								}
							}
						}
					} else {
						IxvoTran.Scheduling.Wpf.CellPresenter startCell = presenter.StartElement as IxvoTran.Scheduling.Wpf.CellPresenter;
						IxvoTran.Scheduling.Wpf.CellPresenter endCell = presenter.EndElement as IxvoTran.Scheduling.Wpf.CellPresenter;
						if (startCell != null && endCell != null) {
							bool inRange = false;
							foreach (System.Windows.UIElement child in grid.Children) {
								if (child is IxvoTran.Scheduling.Wpf.CellPresenter) {
									IxvoTran.Scheduling.Wpf.CellPresenter cellPresenter = child as IxvoTran.Scheduling.Wpf.CellPresenter;
									if (cellPresenter == startCell) {
										inRange = true;
									}
									// hiddenHosts persists across rows within this call, so a
									// visible item never clears a flag that a hidden item set
									// earlier in the same pass.
									if (inRange && !hiddenHosts.Contains(cellPresenter)) {
										cellPresenter.HasHiddenItems = false;
									}
									if (cellPresenter == endCell) {
										break;
									}
								}
							}
						}
					}
					if (presenter.Margin != margin) {
						presenter.Margin = margin;
					}
					// Borders are updated last because they depend on the clipped flag and on the
					// final row and column span.
					UpdateBorders(calendar, presenter, viewOrientation, itemOrientation, grid, clipped);
					presenter.TA();
					SVA.O(calendar, presenter);
				}
			}
		}
		/// <summary>
		/// Assigns lanes to presenters for BZ by first fit from lane 0. Results go to each
		/// ItemData.ActualListLane, with maxLane and occupied kept for GetLaneSpan and BZ.
		/// </summary>
		private void ComputeLanes(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Windows.Controls.Grid grid, System.Collections.Generic.List<System.Windows.FrameworkElement> presenters) {
			maxLane = 0;
			occupied = new System.Collections.Generic.List<XVA>();
			// Sorting is done in place, so the caller's list and BZ's later loop follow the ZDA
			// order.
			presenters.Sort(new ZDA(calendar));
			occupied.Add(new XVA());
			for (int index = 0; index < presenters.Count; index++) {
				IxvoTran.Scheduling.Wpf.ItemPresenter presenter = (IxvoTran.Scheduling.Wpf.ItemPresenter) presenters[index];
				System.DateTime start = GetLayoutStart(presenter, calendar);
				System.DateTime end = GetLayoutEnd(presenter, calendar);
				STA data = presenter.ItemData;
				// In Default style, and in views other than ResourceView, presenters for which RF
				// returns false go to lane 0 without occupying it, and their ListLane is reset
				// too.
				if (calendar.ResourceViewSettings.ViewStyle == IxvoTran.Scheduling.Wpf.ResourceViewStyle.Default || calendar.CurrentView != IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
					if (calendar.RF(presenter, grid) == false) {
						data.ActualListLane = 0;
						data.ListLane = 0;
						continue;
					}
				}
				// Unlike OZ, no stored lane is honoured here; packing always starts at lane 0.
				int firstLane = 0;
				int lane = -1;
				if (presenter.Item.IsAffectedByLayout) {
					bool found = false;
					for (int candidate = firstLane; candidate < occupied.Count; candidate++) {
						if (!occupied[candidate].ZA(start, end)) {
							found = true;
							lane = candidate;
							break;
						}
					}
					if (!found) {
						while (lane < firstLane) {
							occupied.Add(new XVA());
							lane = occupied.Count - 1;
						}
					}
				} else {
					lane = firstLane;
				}
				occupied[lane].I(start, end);
				data.ActualListLane = lane;
				if (lane > maxLane) {
					maxLane = lane;
				}
			}
			// A fixed LaneCount caps maxLane, so BZ builds that many lanes and hides items packed
			// beyond them. Example: LaneCount 3 gives maxLane 2, and an item in lane 4 is
			// collapsed.
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
				if (calendar.ResourceViewSettings.ViewStyle == IxvoTran.Scheduling.Wpf.ResourceViewStyle.Lanes) {
					if (calendar.ResourceViewSettings.LaneCount > 0) {
						maxLane = calendar.ResourceViewSettings.LaneCount - 1;
					}
				}
			}
		}
		/// <summary>
		/// Lays out presenters on a grid whose rows or columns are lanes. It rebuilds the lane
		/// definitions when their count changes or reason is IVA.U. It then assigns each presenter
		/// its lane and span, and recomputes margins for items that changed.
		/// </summary>
		public void BZ(IxvoTran.Scheduling.Wpf.Calendar calendar, System.Collections.Generic.List<System.Windows.FrameworkElement> presenters, System.Windows.Controls.Grid grid, object changedItems, IVA reason) {
			// Unlike GZ, recurring items are not replaced by their masters here; occurrences and
			// exceptions are matched through their RecurrenceState below instead.
			System.Collections.Generic.Dictionary<IxvoTran.Scheduling.Item, IxvoTran.Scheduling.Item> changed = new System.Collections.Generic.Dictionary<IxvoTran.Scheduling.Item, IxvoTran.Scheduling.Item>();
			if (changedItems is IxvoTran.Scheduling.Item) {
				changed.Add(changedItems as IxvoTran.Scheduling.Item, changedItems as IxvoTran.Scheduling.Item);
			} else if (changedItems is IxvoTran.Scheduling.Item[]) {
				IxvoTran.Scheduling.Item[] changedArray = changedItems as IxvoTran.Scheduling.Item[];
				foreach (IxvoTran.Scheduling.Item changedItem in changedArray) {
					changed.Add(changedItem, changedItem);
				}
			}
			// Must run before anything below, which depends on the maxLane and occupied values it
			// produces.
			ComputeLanes(calendar, grid, presenters);
			if (GetLaneOrientation(calendar) == System.Windows.Controls.Orientation.Vertical) {
				// Vertical lanes are grid columns; definitions are only recreated when the count
				// differs or reason is IVA.U, so column widths set elsewhere survive ordinary
				// refreshes.
				if (grid.ColumnDefinitions.Count != maxLane + 1 || reason == IVA.U) {
					grid.ColumnDefinitions.Clear();
					for (int column = 0; column < maxLane + 1; column++) {
						grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
					}
				}
			} else {
				// grid.Tag is read as an HDA, and its Expanded flag is read whenever ResourceView
				// uses the Lanes style.
				HDA resourceRow = grid.Tag as HDA;
				IxvoTran.Scheduling.Wpf.ResourceViewSettings settings = calendar.ResourceViewSettings;
				int laneCount = maxLane + 1;
				if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
					if (settings.ViewStyle == IxvoTran.Scheduling.Wpf.ResourceViewStyle.Lanes) {
						// A collapsed resource row in Lanes style gets a single lane row, while
						// lane assignments still use maxLane.
						laneCount = 1;
						if (resourceRow.Expanded) {
							laneCount = maxLane + 1;
						}
					}
				}
				if (grid.RowDefinitions.Count != laneCount || reason == IVA.U) {
					grid.RowDefinitions.Clear();
					for (int row = 0; row < laneCount; row++) {
						grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
					}
				}
				if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
					if (settings.ViewStyle == IxvoTran.Scheduling.Wpf.ResourceViewStyle.Lanes) {
						if (resourceRow.Expanded) {
							// Example: three lanes with LaneSize 25 give a grid 75 high. A
							// collapsed row is LaneSize high with GroupRowHeader and 0 without it.
							// Default style uses NaN, so the grid sizes itself.
							grid.Height = (maxLane + 1) * settings.LaneSize;
						} else {
							if (settings.GroupRowHeader) {
								grid.Height = settings.LaneSize;
							} else {
								grid.Height = 0d;
							}
						}
					} else {
						grid.Height = System.Double.NaN;
					}
				}
			}
			if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable || calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView && calendar.ResourceViewSettings.ViewStyle == IxvoTran.Scheduling.Wpf.ResourceViewStyle.Default) {
				// Lane sizes are set after the definitions are rebuilt, because UpdateLaneSizes
				// writes into the current definitions.
				UpdateLaneSizes(grid, calendar);
			}
			int index = 0;
			while (index < presenters.Count) {
				IxvoTran.Scheduling.Wpf.ItemPresenter presenter = presenters[index] as IxvoTran.Scheduling.Wpf.ItemPresenter;
				// Presenters for which RF returns false go to lane 0 with a span of
				// Int32.MaxValue.
				bool inGrid = calendar.RF(presenter, grid);
				int lane = inGrid ? presenter.ItemData.ActualListLane : 0;
				int span = inGrid ? GetLaneSpan(presenter.ItemData, presenter.Item.StartTime, presenter.Item.EndTime) : System.Int32.MaxValue;
				if (GetLaneOrientation(calendar) == System.Windows.Controls.Orientation.Vertical) {
					presenter.Column = lane;
					presenter.ColumnSpan = span;
				} else {
					presenter.Row = lane;
					if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.ResourceView) {
						if (calendar.ResourceViewSettings.ViewStyle == IxvoTran.Scheduling.Wpf.ResourceViewStyle.Lanes) {
							if (calendar.ResourceViewSettings.LaneCount > 0) {
								// With a fixed LaneCount, presenters beyond maxLane are collapsed
								// and flag the grid child at their column index as hosting hidden
								// items.
								presenter.Visibility = presenter.Row > maxLane ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
								if (presenter.Row > maxLane) {
									// The child is found by index, on the assumption that the grid
									// child at index Column is that column's cell presenter.
									IxvoTran.Scheduling.Wpf.CellPresenter cellPresenter = grid.Children[presenter.Column] as IxvoTran.Scheduling.Wpf.CellPresenter;
									cellPresenter.HasHiddenItems = true;
								}
							}
							presenter.RowSpan = 1;
						} else {
							presenter.RowSpan = span;
						}
					} else {
						presenter.RowSpan = span;
					}
				}
				ITA.SetGridColumn(presenter, presenter.Column);
				ITA.SetGridColumnSpan(presenter, presenter.ColumnSpan);
				ITA.SetGridRow(presenter, presenter.Row);
				ITA.SetGridRowSpan(presenter, presenter.RowSpan);
				// A projection spans all lanes across the view and matches its presenter's extent
				// along it.
				if (presenter.Projection != null) {
					if (calendar.ViewOrientation == System.Windows.Controls.Orientation.Horizontal) {
						ITA.SetGridColumn(presenter.Projection, presenter.Column);
						ITA.SetGridColumnSpan(presenter.Projection, presenter.ColumnSpan);
						ITA.SetGridRow(presenter.Projection, 0);
						ITA.SetGridRowSpan(presenter.Projection, int.MaxValue);
					}
					if (calendar.ViewOrientation == System.Windows.Controls.Orientation.Vertical) {
						ITA.SetGridRow(presenter.Projection, presenter.Row);
						ITA.SetGridRowSpan(presenter.Projection, presenter.RowSpan);
						ITA.SetGridColumn(presenter.Projection, 0);
						ITA.SetGridColumnSpan(presenter.Projection, int.MaxValue);
					}
				}
				// Margins are recomputed for changed items, for every item when changedItems is
				// null, and always for occurrences and exceptions.
				if (changed.ContainsKey(presenter.Item) || changedItems == null || (presenter.Item.RecurrenceState == IxvoTran.Scheduling.RecurrenceState.Occurrence || presenter.Item.RecurrenceState == IxvoTran.Scheduling.RecurrenceState.Exception)) {
					double bandSize = calendar.ItemSettings.ResizeBandSize;
					// The item starts with ResizeBandSize overhang on both time ends and right
					// padding across, then is pushed inward by its start and end offsets, computed
					// with no padding.
					System.Windows.Thickness margin = new System.Windows.Thickness(0d, -bandSize, calendar.ItemSettings.Padding.Right, -bandSize);
					if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
						margin.Left += calendar.TimetableSettings.ItemOffset;
					}
					margin.Top += GetStartOffset(calendar, presenter, grid, new System.Windows.Thickness(0d));
					margin.Bottom += GetEndOffset(calendar, presenter, grid, new System.Windows.Thickness(0d));
					// The move band and projection use the time-axis margins without the band
					// overhang. Example: band 4 and start offset 10 give an item margin of 6 and a
					// move band margin of 10.
					System.Windows.Thickness moveBandMargin = new System.Windows.Thickness(0d, margin.Top + bandSize, 0d, margin.Bottom + bandSize);
					System.Windows.Thickness projectionMargin = new System.Windows.Thickness(1d, margin.Top + bandSize, 0d, margin.Bottom + bandSize);
					bool showPadding = IsShowingPadding(calendar);
					bool snapping = calendar.IsSnapping;
					// With padding shown or snapping off, both ends are snapped by SnapOffset.
					// When BZ is reached from GZ, the offsets in Timetable and ResourceView are
					// never negative, so both ends become -bandSize and the item fills its cells.
					// The projection keeps only a 1-unit left inset.
					if (showPadding || snapping == false) {
						margin.Top = SnapOffset(margin.Top, bandSize, GetCellSize(calendar));
						margin.Bottom = SnapOffset(margin.Bottom, bandSize, GetCellSize(calendar));
						projectionMargin = new System.Windows.Thickness(1d, 0d, 0d, 0d);
					}
					// With snapping on and padding hidden, the move band spans the whole
					// presenter.
					if (showPadding == false) {
						if (snapping) {
							moveBandMargin = new System.Windows.Thickness(0d);
						}
					}
					// All three margins are oriented the same way, so they stay on the same axis
					// as the presenter.
					margin = OrientMargin(margin, calendar, presenter);
					moveBandMargin = OrientMargin(moveBandMargin, calendar, presenter);
					projectionMargin = OrientMargin(projectionMargin, calendar, presenter);
					if (presenter.Margin != margin) {
						presenter.Margin = margin;
					}
					// Move band margins, projection margins and projection visibility are only
					// managed in Timetable; ShowItemSpans decides whether projections show.
					if (calendar.CurrentView == IxvoTran.Scheduling.Wpf.CalendarView.Timetable) {
						if (presenter.MoveBandMargin != moveBandMargin) {
							presenter.MoveBandMargin = moveBandMargin;
						}
						if (presenter.Projection != null) {
							if (presenter.Projection.Margin != projectionMargin) {
								presenter.Projection.Margin = projectionMargin;
							}
							if (calendar.TimetableSettings.ShowItemSpans) {
								if (presenter.Projection.Visibility != System.Windows.Visibility.Visible) {
									presenter.Projection.Visibility = System.Windows.Visibility.Visible;
								}
							} else if (presenter.Projection.Visibility != System.Windows.Visibility.Collapsed) {
								presenter.Projection.Visibility = System.Windows.Visibility.Collapsed;
							}
						}
						// Zero-length items get no move band.
						if (presenter.Item.StartTime == presenter.Item.EndTime) {
							presenter.MoveBandVisibility = System.Windows.Visibility.Collapsed;
						} else {
							presenter.MoveBandVisibility = System.Windows.Visibility.Visible;
						}
					}
					SVA.O(calendar, presenter);
				}
				index++;
			}
		}
		/// <summary>
		/// Detaches presenters and their projections from the grid and drops their items from
		/// ItemSelection. The list itself is left as it was, so callers must clear it.
		/// </summary>
		public void JZ(System.Collections.Generic.List<System.Windows.FrameworkElement> presenters, System.Windows.Controls.Grid grid, IxvoTran.Scheduling.Wpf.Calendar calendar) {
			if (presenters != null) {
				for (int index = 0; index < presenters.Count; index++) {
					IxvoTran.Scheduling.Wpf.ItemPresenter presenter = presenters[index] as IxvoTran.Scheduling.Wpf.ItemPresenter;
					if (presenter.Projection != null) {
						grid.Children.Remove(presenter.Projection);
					}
					presenters[index].Effect = null;
					grid.Children.Remove(presenters[index]);
					calendar.ItemSelection.Remove(presenter.Item);
				}
			}
		}
		#endregion Methods
	}
}
