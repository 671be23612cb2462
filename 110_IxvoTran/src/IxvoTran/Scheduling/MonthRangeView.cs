/*
 * Builds one MonthView child per month and arranges them row by row on a grid whose column count
 * is MonthsPerRow, then draws a title header above that grid. Visit creates the children from the
 * stored month. UpdateLayout splits the client bounds into a header rectangle and a contents
 * rectangle. OnRepaintRequested divides the contents into equal cells for the rows and columns
 * currently scrolled into view. Painting, hit testing and the date-range queries all map the
 * scroll position to child indexes as row * ColumnCount + column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using IxvoTran.Scheduling.WinForms;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a container that arranges month views on a regular grid.
	/// </summary>
	internal class MonthRangeView : ViewElementBase
	{
		#region Fields

		/// <summary>
		/// Holds the date only, with the time stripped. Visit turns it into the first day of its
		/// month through the calendar. HitTest reports it unchanged as the header's date.
		/// </summary>
		private DateTime beginningOfMonth;
		/// <summary>
		/// A value of -1 means no scroll-driven override, so VisibleRowCount and VisibleColumnCount
		/// fall back to the settings.
		/// </summary>
		private int visibleRows;
		private int visibleColumns;

		/// <summary>
		/// Set by UpdateLayout, and empty when the client bounds have no size. Painting and hit
		/// testing read these cached rectangles.
		/// </summary>
		private Rectangle header;
		private Rectangle contents;

		/// <summary>
		/// Children are stored in row-major grid order, so the child in grid row r and column c is
		/// at index r * ColumnCount + c.
		/// </summary>
		private ElementList children;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new MonthRangeView instance.
		/// </summary>
		/// <param name="calendar">The Calendar control.</param>
		/// <param name="parent">Parent node.</param>
		/// <param name="bounds">Bounds of the month range.</param>
		/// <param name="date">Date that denotes the month of the month range.</param>
		public MonthRangeView(WinForms.Calendar calendar, ViewElement parent, Rectangle bounds, DateTime date)
			: base(calendar, parent)
		{
			beginningOfMonth = date.Date;
			// Starts at the -1 sentinel until OnScroll supplies real visible counts.
			visibleRows = -1;
			visibleColumns = -1;

			// create children
			Visit();

			// Visit has already run at this point, so the children list exists before the bounds
			// are assigned.
			Bounds = bounds;
		}

		#endregion

		#region Overrides

		// draws clienc area and all children
		public override void PaintChildren(RenderContext args)
		{
			// Paints the frame and the header first, then the children, and then the header shadow
			// outside the header area.
			MonthRangeSettings settings = Calendar.MonthRangeSettings;
			DateTimeFormatInfo dtfi = Calendar.GetDateTimeFormat();
			Rectangle contentsRc = ClientBounds;
			System.Globalization.Calendar cal = Calendar.GetCalendar();

			Style style = settings.Style;

			Painter painter = new Painter(args.Target, Calendar.ImageList);
			painter.FillBackground(contentsRc, style, args.FillBrush);
			painter.DrawBorder(contentsRc, style);
			painter.DrawImage(contents, style);
			if (header.Width > 0 && header.Height > 0)
			{
				// draw header
				DateTime monthBegin = GetVisibleStartDate();
				DateTime monthEnd = GetVisibleEndDate();
				// The visible end is treated as an exclusive bound, so stepping back one day lands
				// in the last month actually shown.
				monthEnd = cal.AddDays(monthEnd, -1);

				int firstMonth = cal.GetMonth(monthBegin);
				int lastMonth = cal.GetMonth(monthEnd);
				int firstYear = cal.GetYear(monthBegin);
				int lastYear = cal.GetYear(monthEnd);

				string title = "";

				if ((settings.HeaderStyle & MonthRangeHeaderStyles.Title) > 0)
				{
					// When more than one month is visible, the title spans both ends. With an
					// empty separator, only the first month's text is used.
					if (firstMonth != lastMonth || firstYear != lastYear)
					{
						DateTime firstDate = cal.ToDateTime(
							firstYear, firstMonth, 1, 0, 0, 0, 0);
						// The end of the title range is the last day of the last visible month.
						DateTime lastDate = cal.ToDateTime(
							lastYear, lastMonth, cal.GetDaysInMonth(lastYear, lastMonth), 0, 0, 0, 0);

						if (settings.TitleSeparator.Length == 0)
						{
							title = firstDate.ToString(settings.TitleFormat, dtfi).Trim();
						}
						else
						{
							title =
								firstDate.ToString(settings.TitleFormat, dtfi).Trim() +
								settings.TitleSeparator +
								lastDate.ToString(settings.TitleFormat, dtfi).Trim();
						}
					}
					else
					{
						DateTime month = cal.ToDateTime(firstYear, firstMonth, 1, 0, 0, 0, 0);
						title = month.ToString(settings.TitleFormat, dtfi);
						title = title.Trim();
					}

					title = Calendar.FormatElementText(CalendarTextElements.MonthRangeHeader,
						title, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}

				// If the before-hook reports the header as handled, the default fill, border and
				// text are skipped. The after-hook still runs either way.
				bool processed = false;
				if (Calendar.HasCustomDrawBefore())
				{
					processed = Calendar.DrawCustomBefore(CustomDrawElements.MonthRangeHeader,
						style, header, title, args.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}
				if (!processed)
				{
					painter.FillHeaderBackground(header, style, args.FillBrush);
					painter.DrawHeaderBorder(header, style);

					Rectangle textRc = header;
					if ((settings.HeaderStyle & MonthRangeHeaderStyles.Buttons) > 0)
					{
						// Reserves room for a button at each side of the header. A ButtonSize of
						// 0, or one too tall, becomes the header height minus both offsets.
						// Example: height 20 and offset 2 give size 16 and width 20, so the text
						// area loses 40 pixels. HitTest repeats this arithmetic.
						int offset = Calendar.ButtonOffset;
						int size = Calendar.ButtonSize;
						if (size == 0)
							size = header.Height - 2 * offset;
						if (size > header.Height - 2 * offset)
							size = header.Height - 2 * offset;
						int width = size + 2 * offset;
						textRc.X += width;
						textRc.Width -= 2 * width;
					}

					// The negative amounts shrink the text rectangle inward by the header border
					// widths.
					textRc = ScheduleHelpers.ClampRectangleToCenter(
						textRc, -style.HeaderBorderLeftWidth, -style.HeaderBorderTopWidth,
						-style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);

					painter.DrawHeaderText(title, textRc, style);
				}

				if (Calendar.HasCustomDrawAfter())
				{
					Calendar.DrawCustomAfter(CustomDrawElements.MonthRangeHeader,
						style, header, title, args.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}
			}

			// call base implementation: we need the children to be painted
			base.PaintChildren(args);

			// The shadow is drawn only on screen and is skipped when printing.
			if (args.IsPrinting == false)
			{
				// This local shadows the field of the same name, but HeaderBounds returns that
				// field, so both hold the same rectangle.
				Rectangle header = HeaderBounds;
				if (header.Width > 0 && header.Height > 0 &&
					(int)settings.HeaderShadowStyle != 0)
				{
					// The clip is the client area minus the header, intersected with the current
					// clip. This keeps the shadow outside the header and inside what was already
					// drawable.
					Region clip = new Region(ClientBounds);
					clip.Exclude(header);
					Region origClip = args.Target.Clip;
					clip.Intersect(origClip);

					args.Target.Clip = clip;
					painter.DrawShadow(header,
						settings.HeaderShadowStyle, settings.HeaderShadowColor, settings.HeaderShadowOffset);
					args.Target.Clip = origClip;

					clip.Dispose();
					// origClip is the copy that Graphics.Clip returned, so it is disposed after
					// being reassigned.
					origClip.Dispose();
				}
			}
		}

		public override void HitTest(Point location, HitTestContext args)
		{
			// A header hit reports the header zone minus the button areas and stops further
			// testing. Any other point is passed on to the base to test the children.
			if (header.Contains(location))
			{
				// get the first button rectangle
				Rectangle rc = header;
				if ((Calendar.MonthRangeSettings.HeaderStyle & MonthRangeHeaderStyles.Buttons) > 0)
				{
					int offset = Calendar.ButtonOffset;
					int size = Calendar.ButtonSize;
					if (size == 0)
						size = header.Height - 2 * offset;
					if (size > header.Height - 2 * offset)
						size = header.Height - 2 * offset;
					int width = size + 2 * offset;
					rc.X += width;
					rc.Width -= 2 * width;
				}

				args.Result |= HitTestResult.HeaderZone;
				// The bounds are converted into root-element coordinates before being reported.
				args.Bounds = ViewElementBase.ToRootBounds(this, rc);
				// The date reported is the range's own month, regardless of scroll position.
				args.Date = beginningOfMonth;
				args.ShouldStop = true;
			}
			else
				base.HitTest(location, args);
		}

		public override void Accept(ElementVisitor visitor)
		{
			visitor.VisitMonthRange(this);
		}

		public override void UpdateLayout()
		{
			Rectangle contentsRc = ClientBounds;
			MonthRangeSettings settings = Calendar.MonthRangeSettings;

			// The layout is emptied only when both dimensions are zero. A zero in only one
			// dimension continues through the clamps below.
			if (contentsRc.Width == 0 && contentsRc.Height == 0)
			{
				this.header = Rectangle.Empty;
				this.contents = Rectangle.Empty;
				return;
			}

			using Graphics g = Calendar.CreateGraphics();
			Style style = settings.Style;
			Font font = style.HeaderFont;

			// calculate margins
			contentsRc = ScheduleHelpers.ClampRectangleToCenter(
				contentsRc, -style.BorderLeftWidth, -style.BorderTopWidth,
				-style.BorderRightWidth, -style.BorderBottomWidth);

			contentsRc.Inflate(-settings.Margin, -settings.Margin);

			// calculate the header rectangle
			header = Rectangle.Empty;

			if (settings.HeaderStyle != MonthRangeHeaderStyles.None && font != null)
			{
				int headerHeight = settings.HeaderHeight;
				// A HeaderHeight of 0 means automatic sizing. Example: a font height of 15.2
				// becomes 16 + 4 = 20.
				if (headerHeight == 0)
					headerHeight = (int)Math.Ceiling(font.GetHeight(g)) + 4;

				// The header never grows taller than the space left after borders and margins.
				if (headerHeight > contentsRc.Height)
					headerHeight = contentsRc.Height;

				this.header = new Rectangle(
					contentsRc.X, contentsRc.Y, contentsRc.Width, headerHeight);

				contentsRc.Y += headerHeight + settings.HeaderSpacing;
				contentsRc.Height -= headerHeight + settings.HeaderSpacing;

				// A header plus spacing larger than the available height would make the contents
				// height negative, so it is clamped to zero.
				if (contentsRc.Height < 0)
					contentsRc.Height = 0;
			}

			contentsRc.Inflate(-settings.ContentsMargin, -settings.ContentsMargin);

			// Cells are later widened by one pixel, so this keeps the last row and column inside
			// the original rectangle.
			contentsRc.Width -= 1;
			contentsRc.Height -= 1;

			if (contentsRc.Width > 0 && contentsRc.Height > 0)
			{
				this.contents = contentsRc;
			}
			else
			{
				this.contents = Rectangle.Empty;
			}

			RequestRepaint();
		}

		// positions all children
		protected override void OnRepaintRequested(bool items)
		{
			// Only children inside the visible scroll window get new bounds. Children outside it
			// keep their previous bounds.
			Point scrollPos = ScrollPosition;

			Rectangle client = contents;

			MonthRangeSettings settings = Calendar.MonthRangeSettings;
			// Float cell sizes spread rounding evenly. Example: a width of 299 across 3 columns
			// gives 99.667 per cell.
			float cellWidth = (float)client.Width / (float)VisibleColumnCount;
			float cellHeight = (float)client.Height / (float)VisibleRowCount;

			for (int y = scrollPos.Y; y < scrollPos.Y + VisibleRowCount; ++y)
			{
				for (int x = scrollPos.X; x < scrollPos.X + VisibleColumnCount; ++x)
				{
					// The index uses the full ColumnCount, not the visible count. Cells past the
					// last month, in a partial final row, are skipped.
					int index = y * ColumnCount + x;
					if (index >= children.Count)
						continue;

					int row = y - scrollPos.Y;
					int col = x - scrollPos.X;

					// take RTL calendar into account
					int actCol = col;
					// Right-to-left display mirrors the column position, so the first month
					// appears at the right.
					if (Calendar.IsRightToLeft)
						actCol = (VisibleColumnCount - 1) - col;

					Rectangle bounds = Rectangle.Empty;

					bounds.X = (int)Math.Round(client.X + actCol * cellWidth);
					bounds.Y = (int)Math.Round(client.Y + row * cellHeight);

					// The extra pixel makes each cell share its edge with its neighbour.
					bounds.Width = (int)Math.Round(client.X + (actCol + 1) * cellWidth) - bounds.X + 1;
					bounds.Height = (int)Math.Round(client.Y + (row + 1) * cellHeight) - bounds.Y + 1;

					// Each cell shifts by half the spacing, rounded up, and shrinks by the full
					// spacing. Example: a spacing of 5 shifts it by 3 and narrows it by 5.
					int spacing = (int)(Math.Ceiling(settings.MonthSpacing / 2.0));
					bounds.X += spacing;
					bounds.Y += spacing;
					bounds.Width -= settings.MonthSpacing;
					bounds.Height -= settings.MonthSpacing;

					children[index].Bounds = bounds;
				}
			}

			base.OnRepaintRequested(items);
		}

		public override void Visit()
		{
			// Rebuilds the entire children list from the stored month and the current settings.
			MonthRangeSettings settings = Calendar.MonthRangeSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();

			children = new ElementList();

			int year = cal.GetYear(beginningOfMonth);
			int month = cal.GetMonth(beginningOfMonth);
			DateTime start = cal.ToDateTime(year, month, 1, 0, 0, 0, 0);

			for (int m = 0; m < settings.NumberOfMonths; ++m)
			{
				State firstDisplay = State.Disabled;
				State lastDisplay = State.Disabled;	
				
				State beforeDisplay = State.Unspecified;

				// Padding days are enabled only on the first and the last month of the range.
				if (Calendar.MonthSettings.ShowPaddingDays == State.Enabled)
				{
					if (m == 0)
						firstDisplay = State.Enabled;

					if (m == settings.NumberOfMonths - 1)
						lastDisplay = State.Enabled;
				}

				// With the linear cell layout, every month after the first has its before state
				// enabled.
				if (Calendar.MonthSettings.CellLayout ==
					MonthCellLayout.Linear && m != 0)
					beforeDisplay = State.Enabled;

				MonthView month_ = new MonthView(
					Calendar, this, Rectangle.Empty, start, firstDisplay, lastDisplay, beforeDisplay);

				children.Add(month_);

				start = cal.AddMonths(start, 1);
			}
		}

		public override DateTime GetStartTime()
		{
			return children.First.GetStartTime();
		}

		public override DateTime GetDisplayStart()
		{
			// Without children, the range falls back to the base implementation.
			if (children == null || children.Count == 0)
				return base.GetDisplayStart();
			else
				return children.First.GetDisplayStart();
		}

		public override DateTime GetDisplayEnd()
		{
			if (children == null || children.Count == 0)
				return base.GetDisplayEnd();
			else
				return children.Last.GetDisplayEnd();
		}

		public override DateTime GetEndTime()
		{
			return children.Last.GetEndTime();
		}

		/// <summary>
		/// Gets the first visible month of the range.
		/// </summary>
		public DateTime GetVisibleStartDate()
		{
			Point scroll = ScrollPosition;
			// The top-left visible cell, clamped to the last child when that cell lies past the
			// final month.
			int index = scroll.X + scroll.Y * ColumnCount;

			if (index >= children.Count) index = children.Count - 1;
			return children[index].GetStartTime();
		}

		/// <summary>
		/// Gets the last visible month of the range.
		/// </summary>
		public DateTime GetVisibleEndDate()
		{
			Point scroll = ScrollPosition;
			// The bottom-right visible cell. Example: scroll (0,1), 3 visible columns, 2 visible
			// rows and ColumnCount 3 give 2 + 2 * 3 = 8.
			int index =
				(scroll.X + VisibleColumnCount - 1) + (scroll.Y + VisibleRowCount - 1) * ColumnCount;

			if (index >= children.Count) index = children.Count - 1;
			return children[index].GetEndTime();
		}

		public override Resource GetFirstResource()
		{
			// A month range has no resources, so both resource queries return null.
			return null;
		}

		public override Resource GetLastResource()
		{
			return null;
		}

		public override DateTime GetRangeStart()
		{
			Point scroll = ScrollPosition;
			int index = scroll.X + scroll.Y * ColumnCount;

			if (index >= children.Count) index = children.Count - 1;
			return children[index].GetRangeStart();
		}

		public override DateTime GetRangeEnd()
		{
			Point scroll = ScrollPosition;
			int index =
				(scroll.X + VisibleColumnCount - 1) + (scroll.Y + VisibleRowCount - 1) * ColumnCount;

			if (index >= children.Count) index = children.Count - 1;
			return children[index].GetRangeEnd();
		}

		public override bool CanDropItem(DateTime date, Resource res, Item item)
		{
			// A date already in the visible range returns false without scrolling. Otherwise the
			// matching month is scrolled into view and true is returned.
			if (GetRangeStart() <= date.Date &&
				date.Date <= GetRangeEnd())
				return false;

			System.Globalization.Calendar cal = Calendar.GetCalendar();
			for (int m = 0; m < children.Count; ++m)
			{
				DateTime start = children[m].GetStartTime();
				// The month is matched by year and month through the calendar used for layout.
				if (cal.GetYear(start) == cal.GetYear(date) && cal.GetMonth(start) == cal.GetMonth(date))
				{
					int first = ScrollPosition.Y;
					// The grid row that holds month m.
					int next = m / Calendar.MonthRangeSettings.MonthsPerRow;

					int newFirst;
					// Scrolling down puts the target row at the bottom of the view, and scrolling
					// up puts it at the top. Example: 2 visible rows, first 0 and next 3 give
					// newFirst 2.
					if (first < next)
						newFirst = next - VisibleRowCount + 1;
					else
						newFirst = next;

					ScrollPosition = new Point(ScrollPosition.X, newFirst);

					return true;
				}
			}

			return base.CanDropItem(date, res, item);
		}

		public override void OnScroll(int rows, int columns)
		{
			base.OnScroll(rows, columns);

			// These stored counts replace the settings-based values in VisibleRowCount and
			// VisibleColumnCount.
			visibleRows = rows;
			visibleColumns = columns;
		}

		/// <summary>
		/// Gets the bounding rectangle of the header.
		/// </summary>
		public override Rectangle HeaderBounds
		{
			get { return header; }
		}

		/// <summary>
		/// Gets the bounding rectangle of the content area, excluding its header.
		/// </summary>
		public override Rectangle ContentsBounds
		{
			get { return contents; }
		}

		/// <summary>
		/// Gets the children of the node.
		/// </summary>
		public override IList<ViewElement> Children
		{
			get { return children; }
		}

		/// <summary>
		/// Gets the number of rows in the grid on which months are arranged.
		/// </summary>
		public override int RowCount
		{
			get
			{
				MonthRangeSettings MonthRange = Calendar.MonthRangeSettings;
				// Rounds up so a partial last row counts as a row. Example: 7 months at 3 per row
				// give 3 rows.
				return (int)Math.Ceiling(
					(float)MonthRange.NumberOfMonths / (float)MonthRange.MonthsPerRow);
			}
		}

		/// <summary>
		/// Gets the number of columns in the grid on which months are arranged.
		/// </summary>
		public override int ColumnCount
		{
			get { return Calendar.MonthRangeSettings.MonthsPerRow; }
		}

		/// <summary>
		/// Gets the grid rows that are visible at the same time.
		/// </summary>
		public override int VisibleRowCount
		{
			get
			{
				if (visibleRows != -1)
					return visibleRows;

				MonthRangeSettings MonthRange = Calendar.MonthRangeSettings;
				return MonthRange.VisibleRows;
			}
		}

		/// <summary>
		/// Gets the grid columns that are visible at the same time.
		/// </summary>
		public override int VisibleColumnCount
		{
			get
			{
				if (visibleColumns != -1)
					return visibleColumns;

				// When OnScroll has not set a count, every column is visible.
				return ColumnCount;
			}
		}

		#endregion
	}
}
