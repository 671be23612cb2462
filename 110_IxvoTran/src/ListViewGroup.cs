/*
 * Lays out and paints one group of consecutive calendar cells in the list view, with an optional
 * group header showing the group's resource, and routes item painting, hit testing, item
 * collection and bounds lookup to an ItemRenderer. Visit builds the cells from the group's start
 * time and arranges them into linesCols. UpdateLayout splits the client area into header and
 * contents, places the visible cells and creates the renderer. Until UpdateLayout has run, rec is
 * null and every item-related method skips the renderer. Scrolling is stored on the parent, so all
 * groups under one parent scroll together. ItemListLaneComparer orders items by their list lane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using TimeUnit = IxvoTran.Scheduling.WinForms.TimeUnit;
using ListViewSettings = IxvoTran.Scheduling.WinForms.ListViewSettings;
using ItemSettings = IxvoTran.Scheduling.WinForms.ItemSettings;
using Orientation = IxvoTran.Scheduling.WinForms.Orientation;
using Style = IxvoTran.Scheduling.Style;
using Painter = IxvoTran.Scheduling.Painter;
using WView = IxvoTran.Scheduling.WinForms.Calendar;

internal class ListViewGroup : ViewElementBase {
	private DateTime dateTime;
	private TimeUnit timeUnit;
	private ElementList cells;
	private Resource resource;
	private Rectangle headerBounds;
	private Rectangle contentsBounds;
	/// <summary>
	/// 0 outside painting; 1 or 2 during the two background passes in PaintChildren, where
	/// IsChildVisible uses it to pick unselected or selected cells.
	/// </summary>
	private int currentGridPass;
	/// <summary>
	/// Spans handed to the renderer: one inner list holding a span per cell when Orientation equals
	/// ItemOrientation, otherwise one single-span list per cell. Spans appear in the same order as
	/// cells, which updateCellBounds relies on.
	/// </summary>
	private List<List<CellItem>> linesCols;
	private ItemRenderer rec;

	public ListViewGroup (WView calendar, ViewElement parent, Rectangle bounds, DateTime dateTime, Resource res, int cat, TimeUnit timeUnit)
		: base(calendar, parent)
	{
		this.timeUnit = timeUnit;
		this.dateTime = dateTime;

		// Truncates the start to the unit, e.g. Hour turns 10:37:12 into 10:00:00. Day, Week,
		// Month and Year only drop the time of day and do not move to the start of the week, month
		// or year.
		switch (this.timeUnit) {
			case TimeUnit.Day:
			case TimeUnit.Week:
			case TimeUnit.Month:
			case TimeUnit.Year: this.dateTime = this.dateTime.Date; break;
			case TimeUnit.Second: this.dateTime = new DateTime(this.dateTime.Ticks - this.dateTime.Ticks % TimeSpan.TicksPerSecond); break;
			case TimeUnit.Minute: this.dateTime = new DateTime(this.dateTime.Ticks - this.dateTime.Ticks % TimeSpan.TicksPerMinute); break;
			case TimeUnit.Hour: this.dateTime = new DateTime(this.dateTime.Ticks - this.dateTime.Ticks % TimeSpan.TicksPerHour); break;
		}

		this.resource = res;
		currentGridPass = 0;

		// Visit needs timeUnit, dateTime and resource, so it must run after they are set.
		this.Visit();

		Bounds = bounds;
	}

	public override void PaintChildren (RenderContext graphics) {
		ListViewSettings settings = Calendar.ListViewSettings;
		IxvoTran.Scheduling.Style headerStyle = settings.GroupHeaderStyle;
		Painter painter = new Painter(graphics.Target, Calendar.ImageList);
		if (headerBounds.Width > 0 && headerBounds.Height > 0) {
			painter.FillHeaderBackground(headerBounds, headerStyle, graphics.FillBrush);
			painter.DrawHeaderBorder(headerBounds, headerStyle);
			if (resource != null) {
				if (settings.IsVertical 
					|| settings.RotateGroupHeaderTexts != State.Enabled)
				{
					painter.DrawHeaderText(Calendar.drawResourceName(resource), headerBounds, headerStyle);
				} else {
					// The text is drawn rotated, so the target rectangle gets the header's width
					// and height swapped.
					Rectangle r = headerBounds;
					r.Width = headerBounds.Height;
					r.Height = headerBounds.Width;
					painter.DrawHeaderTextRotated(Calendar.drawResourceName(resource), r, headerStyle);
				}
			}
		}

		// Cell backgrounds are painted in two passes: unselected cells first, then selected ones,
		// so selected backgrounds end up on top. The pass number is read by
		// IsChildVisible and is reset to 0 afterwards, so other callers see every
		// overlapping cell.
		for (int i = 1; i <= 2; i++) {
			currentGridPass = i;
			base.PaintChildren(graphics);
		}
		currentGridPass = 0;

		if (rec != null) {
			// The chain covers only the visible range, from the first visible cell to the last, so
			// items outside it are not passed to the renderer.
			List<ScheduledItemEntry> resourceChain = Calendar.findResourceChain(GetRangeStart(), GetRangeEnd(), resource);
			foreach (List<CellItem> col in linesCols)
				rec.PaintItems(painter, resourceChain, col, !settings.RealEnableSnapping, graphics);
		}
	}

	public override bool IsChildVisible (ViewElement bounds) {
		// Cells entirely outside the visible window are never visible in any pass.
		if (bounds.GetEndTime() <= this.GetRangeStart())
			return false;
		if (bounds.GetStartTime() >= this.GetRangeEnd())
			return false;
		switch (currentGridPass) {
			case 1:
				return !Calendar.Selection.HasRangeOverlap(bounds.GetStartTime(), bounds.GetEndTime());
			case 2:
				return Calendar.Selection.HasRangeOverlap(bounds.GetStartTime(), bounds.GetEndTime());
		}
		return true;
	}

	override protected RenderContext CreateChildContext (ViewElement template, RenderContext back) {
		DateTime dt = template.GetStartTime();
		ListViewSettings s = Calendar.ListViewSettings;
		// Even week numbers get OddWeeksBrush and odd week numbers get EvenWeeksBrush. If the
		// brush for the cell's parity is null, the base context is used.
		if (s.OddWeeksBrush != null) {
			if ((Calendar.getWeekOfYear(dt) % 2) == 0)
				return new RenderContext(back, null, s.OddWeeksBrush);
		}
		if (s.EvenWeeksBrush != null) {
			if ((Calendar.getWeekOfYear(dt) % 2) == 1)
				return new RenderContext(back, null, s.EvenWeeksBrush);
		}
		return base.CreateChildContext(template, back);
	}

	override public void HitTest (Point at, HitTestContext res) {
		ListViewSettings settings = Calendar.ListViewSettings;
		int scroll;
		if (settings.IsVertical) scroll = ScrollPosition.Y;
		else scroll = ScrollPosition.X;

		// Item hits come first, so an item can set ShouldStop and keep the cell hit below from
		// reaching base.HitTest.
		if (res.TestItems && rec != null) {
			List<ScheduledItemEntry> ordResources = Calendar.findResourceChain(GetRangeStart(), GetRangeEnd(), resource);
			foreach (List<CellItem> col in linesCols)
				rec.HitTestItems(at, res, ordResources, col, !settings.RealEnableSnapping);
		}

		if (ClientBounds.Contains(at)) {
			Calendar.fillResourceHit(res, resource);
			ItemSettings i = Calendar.ItemSettings;
			// The lane is measured against the first visible cell, cells[scroll], and is used for
			// a point anywhere in the group.
			Rectangle cntBounds = cells[scroll].ContentsBounds;
			Point cellLoc = cells[scroll].Bounds.Location;
			cntBounds.Offset(cellLoc.X, cellLoc.Y);
			cntBounds = i.InsetByPadding(cntBounds);
			// Each lane is one item size plus spacing wide. With Size 20, Spacing 4 and a point 50
			// pixels past the padded edge, the lane is 50 / 24 = 2 plus ItemScroll. In
			// right-to-left layouts the distance is measured from the right edge instead.
			int itemWidth = (Calendar.ItemSettings.Size + Calendar.ItemSettings.Spacing);
			int itemScroll = Calendar.ItemScroll;
			if (settings.IsVertical) {
				if (Calendar.IsRightToLeft)
					res.ListLane = (cntBounds.Right - at.X) / itemWidth + itemScroll;
				else
					res.ListLane = (at.X - cntBounds.Left) / itemWidth + itemScroll;
			} else {
				res.ListLane = (at.Y - cntBounds.Top) / itemWidth + itemScroll;
			}
		}

		if (!res.ShouldStop)
			base.HitTest(at, res);
	}

	override public void CollectItems (ItemCollection items) {
		if (rec != null) {
			ListViewSettings settings = Calendar.ListViewSettings;
			List<ScheduledItemEntry> ordResources = Calendar.findResourceChain(GetRangeStart(), GetRangeEnd(), resource);
			foreach (List<CellItem> col in linesCols)
				rec.CollectItems(ordResources, col, !settings.RealEnableSnapping, items);
		}
		base.CollectItems(items);
	}

	override public Rectangle FindItemBounds (Item i) {
		if (rec != null) {
			ListViewSettings settings = Calendar.ListViewSettings;
			List<ScheduledItemEntry> ordResources = Calendar.findResourceChain(GetRangeStart(), GetRangeEnd(), resource);
			Rectangle bounds = Rectangle.Empty;
			// The first column whose renderer reports the item wins, and the bounds are converted
			// to root coordinates.
			foreach (List<CellItem> col in linesCols) {
				if (rec.FindItemBounds(i, ordResources, col, !settings.RealEnableSnapping, ref bounds))
					return ToRootBounds(this, bounds);
			}
		}
		return base.FindItemBounds(i);
	}

	override public void SetRange (DateTime? from, DateTime? to) {
		if (rec == null)
			return;

		ListViewSettings settings = Calendar.ListViewSettings;
		DateTime begin, realBegin, end, realEnd;
		// MinValue and MaxValue are treated as no bound on that side.
		if (from == DateTime.MinValue || from == DateTime.MaxValue)
			from = null;
		if (to == DateTime.MinValue || to == DateTime.MaxValue)
			to = null;

		// The working range covers at least all cells of the group and is widened to from or to
		// when those lie outside it.
		begin = cells.First.GetStartTime();
		realBegin = begin;
		if (from != null && from.Value < begin)
			realBegin = from.Value;

		end = cells.Last.GetEndTime();
		realEnd = end;
		if (to != null && to.Value > end)
			realEnd = to.Value;

		Pair<DateTime, DateTime> range = new Pair<DateTime, DateTime>(realBegin, realEnd);
		// Shadow spans are added to a copy of the lists, so the field linesCols keeps only the
		// real cell spans.
		List<List<CellItem>> linesCols = this.linesCols;
		linesCols = new List<List<CellItem>>();
		foreach (List<CellItem> col in this.linesCols)
			linesCols.Add(new List<CellItem>(col));

		do {
			List<ScheduledItemEntry> ordResources = Calendar.findResourceChain(range.First, range.Second, resource);

			// Adds one shadow span per time unit from the first cell back to range.First and from
			// the last cell on to range.Second. With matching orientations they go into the single
			// line; otherwise each becomes its own column.
			if (begin > range.First || end < range.Second) {
				DateTime count = begin;
				// begin to buffer begin
				while (count > range.First) {
					// Steps one unit back, then truncates, so the prepended span is the whole unit
					// before the current begin.
					count = addUnitsTo(count, -1);
					DateTime unitBegin = CalendarCell.TruncateToUnit(count, timeUnit, Calendar);
					DateTime unitEnd = CalendarCell.AddUnit(unitBegin, timeUnit, Calendar);
					ViewSpan unitShadow = new ViewSpan(unitBegin, unitEnd);
					if (settings.Orientation == settings.ItemOrientation) {
						linesCols[0].Insert(0, unitShadow);
					} else {
						List<CellItem> list = new List<CellItem>();
						list.Add(unitShadow);
						linesCols.Insert(0, list);
					}
					begin = unitBegin;
				}

				// buffer end to end
				count = end;
				while (count < range.Second) {
					DateTime unitBegin = CalendarCell.TruncateToUnit(count, timeUnit, Calendar);
					DateTime unitEnd = CalendarCell.AddUnit(unitBegin, timeUnit, Calendar);
					ViewSpan unitShadow = new ViewSpan(unitBegin, unitEnd);
					if (settings.Orientation == settings.ItemOrientation) {
						linesCols[0].Add(unitShadow);
					} else {
						List<CellItem> list = new List<CellItem>();
						list.Add(unitShadow);
						linesCols.Add(list);
					}
					count = addUnitsTo(count, 1);
					end = unitEnd;
				}
			}

			// track recurrences bounds
			DateTime min = DateTime.MaxValue;
			DateTime max = DateTime.MinValue;
			foreach (List<CellItem> col in linesCols) {
				Pair<DateTime, DateTime> recRange = rec.GetItemsTimeSpan(ordResources, col, !Calendar.ListViewSettings.RealEnableSnapping);
				if (recRange != null) {
					if (min > recRange.First)
						min = recRange.First;
					if (max < recRange.Second)
						max = recRange.Second;
				}
			}

			// Stops when no items were found or all items fit in the range. Otherwise the range
			// grows to cover the items and the loop repeats. The loop only repeats while
			// Calendar.HasRecurrences is false, so with recurrences at most one pass runs.
			if (min == DateTime.MaxValue || max == DateTime.MinValue || (min >= range.First && max <= range.Second))
				break;

			range = new Pair<DateTime, DateTime>(min < range.First ? min : range.First, max > range.Second ? max : range.Second);

		} while (!Calendar.HasRecurrences);
		base.SetRange(from, to);
	}

	override public void Accept (ElementVisitor what) {
		what.VisitTimeline(this);
	} 

	public override void UpdateLayout () {
		Rectangle nonContent = ClientBounds;

		ListViewSettings settings = Calendar.ListViewSettings;

		// A group that has no area gets empty header and contents and skips the cell layout, and
		// rec is not created.
		if (nonContent.Width == 0 && nonContent.Height == 0) {
			this.headerBounds = Rectangle.Empty;
			this.contentsBounds = Rectangle.Empty;
			return;
		}

		IxvoTran.Scheduling.Style headerStyle = settings.GroupHeaderStyle;

		this.headerBounds = Rectangle.Empty;

		// A GroupHeaderSize of 0 means the header size comes from the header font. A font height
		// of 15.2 pixels gives 16 + 4 = 20.
		int headerHeight = settings.GroupHeaderSize; 
		if (headerHeight == 0) {
			Font font = headerStyle.HeaderFont;
			if (font != null) {
				Graphics graphics = Calendar.CreateGraphics();
				headerHeight = (int)Math.Ceiling(font.GetHeight(graphics)) + 4;
				graphics.Dispose();
			}
		}
		
		if (headerHeight > 0 && settings.ShowGroupHeader == State.Enabled) {
			// A vertical list puts the header as a strip across the top, clamped to the client
			// width. A horizontal list puts it as a column at the left, or at the right for
			// right-to-left layouts, clamped to the client height.
			if (settings.IsVertical) {
				if (headerHeight > nonContent.Width)
					headerHeight = nonContent.Width;

				this.headerBounds = new Rectangle(
					nonContent.X,
					nonContent.Y,
					nonContent.Width,
					headerHeight);
					
				nonContent.Y += headerHeight;
				nonContent.Height -= headerHeight;
				
				if (nonContent.Height < 0)
					nonContent.Height = 0;

			} else {		
				if (headerHeight > nonContent.Height)
					headerHeight = nonContent.Height;

				if (Calendar.IsRightToLeft) {
					this.headerBounds = new Rectangle(
						nonContent.Right - headerHeight, 
						nonContent.Y,
						headerHeight,
						nonContent.Height);

					nonContent.Width -= headerHeight;
				} else {
					this.headerBounds = new Rectangle(
						nonContent.X, 
						nonContent.Y,
						headerHeight,
						nonContent.Height);

					nonContent.X += headerHeight;
					nonContent.Width -= headerHeight;
				}
					
				if (nonContent.Width < 0)
					nonContent.Width = 0;
			}
		}
		
		// Contents that shrink to zero or below in either direction become Rectangle.Empty.
		if (nonContent.Width > 0 && nonContent.Height > 0)
			this.contentsBounds = nonContent;
		else
			this.contentsBounds = Rectangle.Empty;

		RequestRepaint();
		// updateCellBounds reads the cell bounds that RequestRepaint assigns through
		// OnRepaintRequested, so it must run after that call.
		updateCellBounds();

		// The renderer is created anew on every layout, so changes to ItemOrientation or milestone
		// mode take effect here.
		rec = new ItemRenderer(Calendar, settings.ItemOrientation, settings.EnableMilestoneMode == State.Enabled);
	}

	override protected void OnRepaintRequested (bool next) {
		Rectangle cell = contentsBounds;

		ListViewSettings settings = Calendar.ListViewSettings;
		float cellSize;
		if (settings.IsVertical) {
			// The contents are divided evenly among the visible cells, e.g. a height of 300 with 4
			// visible rows gives 75 per cell. Cells before the scroll position get a negative j
			// and land before the contents; cells after the window land past them.
			cellSize = (float)cell.Height / (float)VisibleRowCount;
		} else {
			cellSize = (float)cell.Width / (float)VisibleColumnCount;
		}

		for (int i = 0; i < cells.Count; i++) {
			CalendarCell view = cells[i] as CalendarCell;

			int j;
			if (settings.IsVertical)
				j = i - ScrollPosition.Y;
			else
				j = i - ScrollPosition.X;

			Rectangle cellBounds = Rectangle.Empty;
			if (settings.IsVertical) {
				cellBounds.X = (int)Math.Round((double)cell.X);
				cellBounds.Y = (int)Math.Round(cell.Y + j * cellSize);
				cellBounds.Width = cell.Width + 1;
				// Each edge is rounded from the float grid and 1 is added, so neighbouring cells
				// overlap by one pixel and rounding leaves no gaps.
				cellBounds.Height = (int)Math.Round(cell.Y + (j + 1) * cellSize) - cellBounds.Y + 1;
			} else {
				if (Calendar.IsRightToLeft)
					j = VisibleColumnCount - j - 1;

				cellBounds.X = (int)Math.Round(cell.X + j * cellSize);
				cellBounds.Y = (int)Math.Round((double)cell.Y);
				cellBounds.Width = (int)Math.Round(cell.X + (j + 1) * cellSize) - cellBounds.X + 1;
				cellBounds.Height = cell.Height + 1;
			}

			// The spacing is split around the cell. A spacing of 3 moves the cell by 2 and shrinks
			// it by 3 in each direction.
			int halfSpacing = (int)Math.Ceiling((float)settings.CellSpacing / 2);
			cellBounds.X += halfSpacing;
			cellBounds.Y += halfSpacing;
			cellBounds.Width -= settings.CellSpacing;
			cellBounds.Height -= settings.CellSpacing;

			view.Bounds = cellBounds;
		}

		base.OnRepaintRequested(next);
	}

	public override void Visit() {
		ListViewSettings settings = Calendar.ListViewSettings;
		cells = new ElementList();

		DateTime first;
		first = this.dateTime;
		// With weekends filtered, a start date on a weekend moves forward to the next weekday.
		if (settings.RealFilterWeekends == State.Enabled) {
			while (IsWeekendDate(first)) first = first.AddDays(1.0f);
		}

		// create calendar cells
		for (int i = 0; i < settings.NumberOfCells; i++) {
			// Cell i starts i units after the first date; addUnitsTo skips weekend days when
			// filtering is enabled.
			DateTime at = addUnitsTo(first, i);
			CalendarCell cell = new CalendarCell(Calendar, this, Rectangle.Empty, at,
				this.resource, this.timeUnit);
			cells.Add(cell);
		}

		// arrangeCells must follow cell creation, because it builds linesCols from the cells.
		arrangeCells();

		base.Visit();
	}

	private DateTime addUnitsTo (DateTime date, int unit) {
		System.Globalization.Calendar gregorianCalendar = Calendar.GetGregorianCalendar();
		switch (timeUnit) {
		case TimeUnit.Second:	return gregorianCalendar.AddSeconds(date, unit);
		case TimeUnit.Minute:	return gregorianCalendar.AddMinutes(date, unit);
		case TimeUnit.Hour:		return gregorianCalendar.AddHours(date, unit);
		case TimeUnit.Day:
			if (Calendar.ListViewSettings.RealFilterWeekends == State.Enabled) {
				while (IsWeekendDate(date)) date = date.AddDays(1.0f);
				// A step of -1 is done as one week back followed by 4 weekdays forward. Monday
				// becomes the previous Monday, then steps forward to Friday.
				if (unit == -1) {
					unit = 4;
					date = date.AddDays(-7.0f);
				}
				// Whole blocks of 5 weekdays become whole weeks, and the remaining days are walked
				// one by one, counting only weekdays. A step of 7 from Monday is one week plus 2
				// weekdays, giving the Wednesday of the next week.
				int weeks = unit / 5;
				date = date.AddDays(7 * weeks);
				int drest = unit % 5;
				for (int i = 0; i < drest; ) {
					date = date.AddDays(1.0f);
					if (!IsWeekendDate(date)) i++;
				}
				return date;
			}
			return gregorianCalendar.AddDays(date, unit);
		case TimeUnit.Week:		return gregorianCalendar.AddWeeks(date, unit);
		case TimeUnit.Month:	return gregorianCalendar.AddMonths(date, unit);
		case TimeUnit.Year:		return gregorianCalendar.AddYears(date, unit);
		}
		return date;
	}

	private void arrangeCells () {
		ListViewSettings settings = Calendar.ListViewSettings;
		linesCols = new List<List<CellItem>>();

		if (settings.Orientation == settings.ItemOrientation) {
			List<CellItem> line = new List<CellItem>();
			foreach (ViewElement cell in cells)
				line.Add(new ViewSpan(cell.GetStartTime(), cell.GetEndTime()));
			linesCols.Add(line);
		} else {
			foreach (ViewElement cell in cells) {
				List<CellItem> col = new List<CellItem>();
				col.Add(new ViewSpan(cell.GetStartTime(), cell.GetEndTime()));
				linesCols.Add(col);
			}
		}
	}

	private void updateCellBounds () {
		int visible, scroll;
		if (Calendar.ListViewSettings.IsVertical) {
			scroll = ScrollPosition.Y;
			visible = VisibleRowCount;
		} else {
			scroll = ScrollPosition.X;
			visible = VisibleColumnCount;
		}

		ItemSettings itemSettings = Calendar.ItemSettings;
		int index = 0;

		for (int i = 0; i < linesCols.Count; i++) {
			for (int j = 0; j < linesCols[i].Count; j++) {
				Rectangle bounds = Rectangle.Empty;
				
				// Only spans whose running index falls in the visible window get the padded bounds
				// of their cell; the rest get Rectangle.Empty. The running index matches the cell
				// index because arrangeCells keeps the cells in order.
				if (index >= scroll && index < scroll + visible) {
					bounds = cells[index].ContentsBounds;
					Point loc = cells[index].Bounds.Location;
					bounds.Offset(loc.X, loc.Y);
					bounds = itemSettings.InsetByPadding(bounds);
				}
				
				linesCols[i][j].Bounds = bounds;
				index++;			
			}
		}
	}

	override public DateTime GetStartTime () {
		return this.dateTime;
	}

	override public DateTime GetDisplayStart () {
		if (cells.Count == 0)
			return base.GetDisplayStart();
		// Display start is the end of the first cell and display end is the start of the last
		// cell; with no cells, both come from the base.
		return cells.First.GetEndTime();
	}

	override public DateTime GetDisplayEnd() {
		if (cells.Count == 0)
			return base.GetDisplayEnd();
		return cells.Last.GetStartTime();
	}

	override public DateTime GetEndTime () {
		return cells.Last.GetEndTime();
	}

	override public Resource GetFirstResource() {
		int i;
		if (Calendar.ListViewSettings.IsVertical)
			i = ScrollPosition.Y; else i = ScrollPosition.X;
		return cells[i].GetFirstResource();
	}

	override public Resource GetLastResource() {
		int i, scroll;
		if (Calendar.ListViewSettings.IsVertical) {
			scroll = ScrollPosition.Y;
			i = scroll + VisibleRowCount - 1;
		} else {
			scroll = ScrollPosition.X;
			i = scroll + VisibleColumnCount - 1;
		}
		// The end index is clamped to the last cell. With 6 cells, scroll 3 and 5 visible, index 7
		// becomes 5.
		if (i >= cells.Count) i = cells.Count - 1;
		return cells[i].GetLastResource();
	}

	override public DateTime GetRangeStart () {
		int i;
		if (Calendar.ListViewSettings.IsVertical)
			i = ScrollPosition.Y; else i = ScrollPosition.X;
		return cells[i].GetStartTime();
	}

	override public DateTime GetRangeEnd () {
		int i, scroll;
		if (Calendar.ListViewSettings.IsVertical) {
			scroll = ScrollPosition.Y;
			i = scroll + VisibleRowCount - 1;
		} else {
			scroll = ScrollPosition.X;
			i = scroll + VisibleColumnCount - 1;
		}
		if (i >= cells.Count) i = cells.Count - 1;
		return cells[i].GetEndTime();
	}

	override public bool CanDropItem(DateTime dt, 
		Resource res, Item result) {
		ListViewSettings settings = Calendar.ListViewSettings;

		// check our bounds
		if (GetRangeStart() <= dt)
			if (dt < GetRangeEnd()) return false;

		// find cell, wich contain this date
		for (int i = 0; i < cells.Count; i++) {
			ViewElement cv = cells[i];
			DateTime beg = cv.GetStartTime(), end = cv.GetEndTime();
			if (beg <= dt && dt < end) {
				int delta;
				if (settings.IsVertical)
					delta = ScrollPosition.Y;
				else delta = ScrollPosition.X;
				// need to scroll the list

				if (delta < i)
					delta = i - settings.RealVisibleCells + 1;
				else delta = i;

				if (delta < 0)
					delta = 0;
				if (delta > cells.Count - settings.RealVisibleCells)
					delta = cells.Count - settings.RealVisibleCells;

				if (settings.IsVertical)
					ScrollPosition = new Point(ScrollPosition.X, delta);
				else ScrollPosition = new Point(delta, ScrollPosition.Y);

				return true;
			}
		}
		// or pass it to the buttom level to be found in the sub-container
		return base.CanDropItem(dt, res, result);
	}

	override public Rectangle HeaderBounds {
		get { return this.headerBounds; }
	}

	override public Rectangle ContentsBounds {
		get { return this.contentsBounds; }
	}

	override public IList<ViewElement> Children {
		get { return this.cells; }
	}

	/// <summary>
	/// The count along the list direction comes from the parent; across it the group is one cell
	/// deep.
	/// </summary>
	override public int RowCount {
		get {
			if (this.Calendar.ListViewSettings.IsVertical)
				return Parent.RowCount;
			else return 1;
		}
	}

	override public int ColumnCount {
		get {
			if (this.Calendar.ListViewSettings.IsHorizontal)
				return Parent.ColumnCount;
			else return 1;
		}
	}

	override public int VisibleRowCount {
		get {
			if (this.Calendar.ListViewSettings.IsVertical)
				return Parent.VisibleRowCount;
			else return 1;
		}
	}

	override public int VisibleColumnCount {
		get {
			if (this.Calendar.ListViewSettings.IsHorizontal)
				return Parent.VisibleColumnCount;
			else return 1;
		}
	}

	override public Orientation Orientation {
		get {
			return this.Calendar.ListViewSettings.Orientation;
		}
	}

	/// <summary>
	/// The position is read from and written to the parent, so scrolling one group moves every
	/// group under that parent.
	/// </summary>
	public Point ScrollPosition {
		get { return Parent.ScrollPosition; }
		set { Parent.ScrollPosition = value; }
	}

	public Resource Resource {
		get { return resource; }
	}
}

/// <summary>
/// Orders items by the list lane the calendar reports, ascending or descending depending on the
/// flag.
/// </summary>
internal class ItemListLaneComparer : System.Collections.IComparer, IComparer<Item> {
	private WView calendar;
	private bool ascending;

	public ItemListLaneComparer(WView cal, bool asc) {
		calendar = cal;
		ascending = asc;
	}

	public int Compare(Item x, Item y) {
		int xLane = calendar.GetItemListLane(x);
		int yLane = calendar.GetItemListLane(y);

		// Descending order is produced by negating the ascending result.
		return (ascending ? 1 : -1) * Comparer.Default.Compare(xLane, yLane);
	}

	public int Compare(object x, object y) {
		Item lhs = x as Item;
		Item rhs = y as Item;
		// When either object is not an Item, the pair compares as equal.
		if (lhs == null || rhs == null)
			return 0;

		return Compare(lhs, rhs);
	}
}
