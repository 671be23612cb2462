/*
 * Lays out, paints and hit-tests a single calendar month, shown either as a grid of week rows or
 * as one linear row of day cells. The constructor fixes the month's first day, its exclusive end
 * and its day count using the control's calendar system, then calls Visit. Visit builds the child
 * list: optional leading padding days, one cell per day of the month, and optional trailing
 * padding days. It also builds per-row index segments and the item spans that scheduled items are
 * laid out in. UpdateLayout carves the header, the week-number column, the day-of-week subheader
 * and the contents area out of the client rectangle. OnRepaintRequested then places every child
 * inside contents, and PaintChildren draws the headers and the children, followed by header
 * shadows and items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Globalization;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

#pragma warning disable 1591

/// <summary>
/// Month view element; children live in baseViewTree, and startColIndex..endColIndex marks the
/// inclusive index range of the real month days.
/// </summary>
internal class MonthView : ViewElementBase
{
	/// <summary>
	/// Convenience constructor that leaves leading days, trailing days and the subheader
	/// Unspecified, so each falls back to the matching MonthSettings value.
	/// </summary>
	public MonthView(IxvoTran.Scheduling.WinForms.Calendar calendar, ViewElement parent, Rectangle layout, DateTime date) :
		this(calendar, parent, layout, date, State.Unspecified, State.Unspecified, State.Unspecified)
	{
	}

	/// <summary>
	/// The three State arguments override the MonthSettings defaults for this month only;
	/// Unspecified means no override.
	/// </summary>
	public MonthView(IxvoTran.Scheduling.WinForms.Calendar calendarArg, ViewElement parentArg, Rectangle layout, DateTime date, State leadingDays, State trailingDays, State subheader) :
		base(calendarArg, parentArg)
	{
		// Drops the time of day, so date is midnight of the day that identifies the month.
		this.date = date.Date;

		// Zero lets IsChildVisible report every child as visible; PaintChildren changes this value
		// only while it runs its three child passes.
		displayListMode = 0;
		this.leadingDays = leadingDays;
		this.trailingDays = trailingDays;
		this.subheader = subheader;

		// Year, month and day count come from the calendar system rather than DateTime's Gregorian
		// fields, so non-Gregorian calendars get their own month boundaries.
		System.Globalization.Calendar gc = calendarArg.GetCalendarSystem();

		year = gc.GetYear(this.date);
		month = gc.GetMonth(this.date);
		daysInMonth = gc.GetDaysInMonth(year, month);
		startDate = gc.ToDateTime(year, month, 1, 0, 0, 0, 0);
		// endDate is exclusive: the first day after the month. For a 30-day month starting on the
		// 1st, it is the 1st of the next month.
		endDate = gc.AddDays(startDate, daysInMonth);

		// Visit needs startDate and daysInMonth, so the order above matters; Bounds is assigned
		// afterwards.
		Visit(); // create children
		Bounds = layout;
	}

	/// <summary>
	/// Paints in a fixed order: background, border and image, then the main header, the week-number
	/// column, the day-of-week subheader, the contents (custom-drawn or in three child passes),
	/// header shadows, and finally items. Every header part first offers CustomDrawElement a chance
	/// to draw it, skips the built-in drawing when that call returns true, and then calls
	/// PostDrawElement when post-draw is enabled.
	/// </summary>
	public override void PaintChildren(RenderContext context)
	{
		MonthSettings mv = Calendar.MonthSettings;
		DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();
		System.Globalization.Calendar gc = Calendar.GetCalendarSystem();

		Rectangle clientBounds = ClientBounds;
		Style style = GetStyle();
		Painter painter = new Painter(context.Target, Calendar.ImageList);

		painter.FillBackground(clientBounds, style, context.FillBrush);
		painter.DrawBorder(clientBounds, style);
		painter.DrawImage(contentsBounds, style);

		// main view header
		if (headerBounds.Width > 0 && headerBounds.Height > 0)
		{
			// The title text is only formatted when the Title flag is set; GetCustomText can still
			// replace the empty string.
			string headerText = "";
			if ((mv.HeaderStyle & MonthHeaderStyles.Title) > 0)
				headerText = date.ToString(mv.TitleFormat, dfi).Trim();

			headerText = Calendar.GetCustomText(CalendarTextElements.MonthMainHeader,
				headerText, 0, date, TimeSpan.Zero, TimeSpan.Zero);

			bool drawnHeader = false;
			if (Calendar.IsCustomDrawEnabled())
			{
				drawnHeader = Calendar.CustomDrawElement(CustomDrawElements.MonthMainHeader, style,
					headerBounds, headerText, context.Target, 0, date, TimeSpan.Zero, TimeSpan.Zero);
			}

			if (!drawnHeader)
			{
				painter.FillHeaderBackground(headerBounds, style, context.FillBrush);
				painter.DrawHeaderBorder(headerBounds, style);

				Rectangle textBounds = headerBounds;
				// Month navigation buttons take space at both ends of the header, so the text is
				// moved right by one button slot and narrowed by two. With ButtonOffset 2,
				// ButtonSize 0 and a 24 px header, the button becomes 20 px, shift is 24, and the
				// text loses 48 px of width.
				if ((mv.HeaderStyle & MonthHeaderStyles.MonthButtons) > 0 && Calendar.CurrentView != 0
					&& mv.CellLayout != MonthCellLayout.Linear)
				{
					int offset = Calendar.ButtonOffset;
					int buttonSize = Calendar.ButtonSize;
					// A ButtonSize of 0 means the button fills the header height minus the
					// offsets; larger sizes are clamped to that height.
					if (buttonSize == 0)
						buttonSize = headerBounds.Height - 2 * offset;
					if (buttonSize > headerBounds.Height - 2 * offset)
						buttonSize = headerBounds.Height - 2 * offset;

					int shift = buttonSize + 2 * offset;
					textBounds.X += shift;
					textBounds.Width -= 2 * shift;
				}

				// Year buttons add a second shift on top of the month buttons, and this happens
				// even in Linear layout.
				if ((mv.HeaderStyle & MonthHeaderStyles.YearButtons) > 0 && Calendar.CurrentView != 0)
				{
					int offset = Calendar.ButtonOffset;
					int buttonSize = Calendar.ButtonSize;
					if (buttonSize == 0)
						buttonSize = headerBounds.Height - 2 * offset;
					if (buttonSize > headerBounds.Height - 2 * offset)
						buttonSize = headerBounds.Height - 2 * offset;

					int shift = buttonSize + 2 * offset;
					textBounds.X += shift;
					textBounds.Width -= 2 * shift;
				}

				// The negative widths deflate the text area inside the header border.
				textBounds = ScheduleHelpers.ClampRectangleToCenter(textBounds, -style.HeaderBorderLeftWidth,
					-style.HeaderBorderTopWidth, -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);
				painter.DrawHeaderText(headerText, textBounds, style);
			}

			if (Calendar.IsPostDrawEnabled())
			{
				Calendar.PostDrawElement(CustomDrawElements.MonthMainHeader, style,
					headerBounds, headerText, context.Target, 0, date, TimeSpan.Zero, TimeSpan.Zero);
			}
		}

		//week headers
		if (weekHeaderBounds.Width > 0 && weekHeaderBounds.Height > 0)
		{
			bool drawnWeekHeader = false;
			if (Calendar.IsCustomDrawEnabled())
			{
				drawnWeekHeader = Calendar.CustomDrawElement(CustomDrawElements.MonthWeekNumbersHeader, style,
					weekHeaderBounds, "", context.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
			}

			if (!drawnWeekHeader)
			{
				// Without SubheaderPerDay, the whole week column is filled and framed once here;
				// with it, each week cell is filled separately inside the loop.
				if ((mv.HeaderStyle & MonthHeaderStyles.SubheaderPerDay) == 0)
				{
					if (context.FillBrush != null)
						painter.FillHeaderBackground(weekHeaderBounds, style, context.FillBrush);
					else if (style.FillColor.A != 0)
						painter.FillRectangle(weekHeaderBounds, style);
					else
						painter.FillHeaderBackground(weekHeaderBounds, style, context.FillBrush);

					painter.DrawHeaderBorder(weekHeaderBounds, style);
				}

				int subHeaderHeight = subHeaderBounds.Height;
				// Row height is the week column height minus the subheader, both margins and one
				// pixel, split evenly over RowCount. For 200 px, a 20 px subheader, margin 2 and 6
				// rows: (200-20-4-1)/6 ≈ 29.17 px.
				float weekHeight = (weekHeaderBounds.Height - subHeaderHeight - 2 * mv.ContentsMargin - 1f) / RowCount;
				int weekTop = weekHeaderBounds.Y + subHeaderHeight;

				for (int i = 0; i < RowCount; ++i)
				{
					// The row's first day is startDate plus i weeks, moved back to the culture's
					// first day of the week; the week number and date range are taken from that
					// day.
					DateTime firstDay = gc.AddWeeks(startDate, i);
					while (firstDay.DayOfWeek != dfi.FirstDayOfWeek)
						firstDay -= TimeSpan.FromDays(1.0);

					int weekNumber = Calendar.GetWeekNumber(firstDay);

					Rectangle weekBounds = Rectangle.Empty;
					weekBounds.X = weekHeaderBounds.Left;
					// Top and bottom edges are rounded independently, and the height is one pixel
					// taller than the gap between them. Rows after the first are shifted down one
					// pixel, so adjacent rows share no pixel.
					weekBounds.Y = (int)Math.Round((double)(weekHeaderBounds.Top + subHeaderHeight + mv.ContentsMargin + i * weekHeight));
					weekBounds.Width = weekHeaderBounds.Width;
					weekBounds.Height = (int)Math.Round((double)(weekTop + mv.ContentsMargin + (i + 1) * weekHeight)) - weekBounds.Y + 1;
					if (i > 0)
					{
						weekBounds.Y += 1;
						weekBounds.Height -= 1;
					}

					// The week label covers seven days: from firstDay through firstDay plus six.
					string weekText = Calendar.FormatWeekHeader(mv.WeekHeaderFormat, weekNumber, firstDay, gc.AddDays(firstDay, 6));
					weekText = Calendar.GetCustomText(CalendarTextElements.MonthWeekNumbersHeader,
						weekText, i, firstDay, TimeSpan.Zero, TimeSpan.Zero);

					drawnWeekHeader = false;
					if (Calendar.IsCustomDrawEnabled())
					{
						drawnWeekHeader = Calendar.CustomDrawElement(CustomDrawElements.MonthWeekNumbersHeaderCell, style,
							weekBounds, weekText, context.Target, i, firstDay, TimeSpan.Zero, TimeSpan.Zero);
					}

					if (!drawnWeekHeader)
					{
						if ((mv.HeaderStyle & MonthHeaderStyles.SubheaderPerDay) != 0)
						{
							if (context.FillBrush != null)
								painter.FillHeaderBackground(weekBounds, style, context.FillBrush);
							else if (style.FillColor.A != 0)
								painter.FillRectangle(weekBounds, style);
							else
								painter.FillHeaderBackground(weekBounds, style, context.FillBrush);

							painter.DrawHeaderBorder(weekBounds, style);
						}

						// The cell is deflated inside the header border for the text, then
						// re-inflated below, so PostDrawElement receives the full cell rectangle.
						weekBounds = ScheduleHelpers.ClampRectangleToCenter(weekBounds, -style.HeaderBorderLeftWidth,
							-style.HeaderBorderTopWidth, -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);

						if (mv.RotateWeekHeaderTexts == State.Enabled)
						{
							// Width and height are swapped, so the rotated text is laid out along
							// the cell's long, vertical side.
							Rectangle rotatedBounds = weekBounds;
							rotatedBounds.Width = weekBounds.Height;
							rotatedBounds.Height = weekBounds.Width;

							painter.DrawContentsTextRotated(weekText, rotatedBounds, style);
						}
						else
							painter.DrawContentsText(weekText, weekBounds, style);

						weekBounds = ScheduleHelpers.ClampRectangleToCenter(weekBounds, style.HeaderBorderLeftWidth,
							style.HeaderBorderTopWidth, style.HeaderBorderRightWidth, style.HeaderBorderBottomWidth);
					}

					if (Calendar.IsPostDrawEnabled())
					{
						Calendar.PostDrawElement(CustomDrawElements.MonthWeekNumbersHeaderCell, style,
							weekBounds, weekText, context.Target, i, firstDay, TimeSpan.Zero, TimeSpan.Zero);
					}
				}
			}

			if (Calendar.IsPostDrawEnabled())
			{
				Calendar.PostDrawElement(CustomDrawElements.MonthWeekNumbersHeader, style,
					weekHeaderBounds, "", context.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
			}
		}

		if (subHeaderBounds.Width > 0 && subHeaderBounds.Height > 0)
		{
			bool drawnSubHeader = false;
			if (Calendar.IsCustomDrawEnabled())
			{
				drawnSubHeader = Calendar.CustomDrawElement(CustomDrawElements.MonthSubHeader, style, subHeaderBounds,
					"", context.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
			}

			if (!drawnSubHeader)
			{
				if ((mv.HeaderStyle & MonthHeaderStyles.SubheaderPerDay) == 0)
				{
					if (context.FillBrush != null)
						painter.FillHeaderBackground(subHeaderBounds, style, context.FillBrush);
					else if (style.FillColor.A != 0)
						painter.FillRectangle(subHeaderBounds, style);
					else
						painter.FillHeaderBackground(subHeaderBounds, style, context.FillBrush);

					painter.DrawHeaderBorder(subHeaderBounds, style);
				}

				// When weekends are filtered, the width is split into five columns, but the loop
				// still visits all ColumnCount days so that it can skip the weekend ones.
				int columns = ColumnCount;
				if (mv.RealFilterWeekends == State.Enabled)
					columns = 5;

				float columnWidth = (subHeaderBounds.Width - 2 * mv.ContentsMargin - 1f) / columns;

				for (int i = 0; i < ColumnCount; ++i)
				{
					// Maps day-of-week index i (0 = Sunday, matching DayNames) to its column
					// relative to the culture's first weekday. With Monday first, i = 0 (Sunday)
					// gives (0+7-1)%7 = 6, the last column, and actualDay is (6+1)%7 = Sunday
					// again.
					int actualIndex = (i + 7 - (int)dfi.FirstDayOfWeek) % 7 + i / 7 * 7;
					System.DayOfWeek actualDay = (System.DayOfWeek)((actualIndex + (int)dfi.FirstDayOfWeek) % 7);

					int skipped = 0;
					// Counts the weekend days that come before this day in the week, walking back
					// to the first weekday. The column is then pulled left by that count so the
					// five weekday headers are packed together. In right-to-left mode the count is
					// mirrored as 2 minus the count.
					if (mv.RealFilterWeekends == State.Enabled)
					{
						System.DayOfWeek firstDay = actualDay;
						while (firstDay != dfi.FirstDayOfWeek)
						{
							firstDay = (System.DayOfWeek)(((int)firstDay + 6) % 7);
							if (IsWeekend(firstDay))
								skipped++;
						}

						if (Calendar.IsRightToLeft)
							skipped = 2 - skipped;
					}

					int column = actualIndex;
					if (Calendar.IsRightToLeft)
						column = ColumnCount - column - 1;

					Rectangle dayHeaderBounds = Rectangle.Empty;
					dayHeaderBounds.X = (int)Math.Round((double)(subHeaderBounds.Left +
						mv.ContentsMargin + (column - skipped) * columnWidth));
					dayHeaderBounds.Y = subHeaderBounds.Top;
					// Column edges are rounded separately and the width gets one extra pixel;
					// columns after the first move right by one pixel, matching the row handling
					// in the week column.
					dayHeaderBounds.Width = (int)Math.Round((double)(subHeaderBounds.Left +
						mv.ContentsMargin + (column - skipped + 1) * columnWidth)) - dayHeaderBounds.X + 1;
					dayHeaderBounds.Height = subHeaderBounds.Height;

					if (column > 0)
					{
						dayHeaderBounds.X += 1;
						dayHeaderBounds.Width -= 1;
					}

					// Weekend headers are neither drawn nor post-drawn while filtering is enabled;
					// their slots are overlapped by the packed weekday columns.
					if (!(mv.RealFilterWeekends == State.Enabled && IsWeekend(actualDay)))
					{
						// GetDayName takes the day-of-week index i, not the column, so the name
						// follows DayNames order.
						string dayText = GetDayName(i);
						dayText = Calendar.GetCustomText(CalendarTextElements.MonthSubHeader, dayText, column,
							DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);

						bool drawnDayHeader = false;
						if (Calendar.IsCustomDrawEnabled())
						{
							drawnDayHeader = Calendar.CustomDrawElement(CustomDrawElements.MonthSubHeaderCell, style, dayHeaderBounds,
								dayText, context.Target, column, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
						}

						if (!drawnDayHeader)
						{
							if ((mv.HeaderStyle & MonthHeaderStyles.SubheaderPerDay) != 0)
							{
								if (context.FillBrush != null)
									painter.FillHeaderBackground(dayHeaderBounds, style, context.FillBrush);
								else if (style.FillColor.A != 0)
									painter.FillRectangle(dayHeaderBounds, style);
								else
									painter.FillHeaderBackground(dayHeaderBounds, style, context.FillBrush);

								painter.DrawHeaderBorder(dayHeaderBounds, style);
							}

							dayHeaderBounds = ScheduleHelpers.ClampRectangleToCenter(dayHeaderBounds, -style.HeaderBorderLeftWidth,
								-style.HeaderBorderTopWidth, -style.HeaderBorderRightWidth, -style.HeaderBorderBottomWidth);
							painter.DrawContentsText(dayText, dayHeaderBounds, style);
						}

						if (Calendar.IsPostDrawEnabled())
						{
							// Re-inflates the cell past the header border, so the post-draw hook
							// sees the same rectangle the custom-draw hook was given.
							dayHeaderBounds = ScheduleHelpers.ClampRectangleToCenter(dayHeaderBounds, style.HeaderBorderLeftWidth,
								style.HeaderBorderTopWidth, style.HeaderBorderRightWidth, style.HeaderBorderBottomWidth);
							Calendar.PostDrawElement(CustomDrawElements.MonthSubHeaderCell, style, dayHeaderBounds,
								dayText, context.Target, column, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
						}
					}
				}
			}

			if (Calendar.IsPostDrawEnabled())
			{
				Calendar.PostDrawElement(CustomDrawElements.MonthSubHeader, style,
					subHeaderBounds, "", context.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
			}
		}

		bool drawed = false;
		if (Calendar.IsCustomDrawEnabled())
		{
			drawed = Calendar.CustomDrawElement(CustomDrawElements.MonthContents, style,
				contentsBounds, "", context.Target, 0, date, TimeSpan.Zero, TimeSpan.Zero);
		}

		// contents
		if (!drawed)
		{
			// Three passes through IsChildVisible: first the padding days, then unselected month
			// days, then selected month days, so selected cells are painted last, on top of their
			// neighbours. Resetting to 0 afterwards makes every child visible again for other
			// callers.
			for (displayListMode = 1; displayListMode <= 3; ++displayListMode)
				base.PaintChildren(context);
			displayListMode = 0;
		}

		if (Calendar.IsPostDrawEnabled())
		{
			Calendar.PostDrawElement(CustomDrawElements.MonthContents, style, contentsBounds, "", context.Target, 0, date, TimeSpan.Zero, TimeSpan.Zero);
		}

		// special handling for main header and week header shadows
		if (!context.IsPrinting)
		{
			Rectangle R = headerBounds;
			// The main header and subheader cast one shadow together. The clip excludes that area
			// and the week column, so the shadow only falls on the contents.
			R = Rectangle.Union(R, subHeaderBounds);
			if (R.Width > 0 && R.Height > 0 && mv.HeaderShadowStyle != 0)
			{
				Region rgn = new Region(ClientBounds);
				rgn.Exclude(R);
				if (weekHeaderBounds.Width > 0 && weekHeaderBounds.Height > 0)
				{
					Region rgn2 = new Region(weekHeaderBounds);
					rgn.Exclude(rgn2);
					rgn2.Dispose();
				}

				// The original clip is saved and restored after the shadow is drawn; the new
				// region is intersected with it, so the shadow never paints outside the clip the
				// caller set.
				Region r = context.Target.Clip;
				rgn.Intersect(r);
				context.Target.Clip = rgn;

				painter.DrawShadow(R,
					mv.HeaderShadowStyle, mv.HeaderShadowColor, mv.HeaderShadowOffset);

				context.Target.Clip = r;
				rgn.Dispose();
				r.Dispose();
			}

			// The week column gets its own shadow, clipped to exclude the column itself and the
			// subheader.
			R = weekHeaderBounds;
			if (R.Width > 0 && R.Height > 0 && mv.HeaderShadowStyle != 0)
			{
				Region rgn = new Region(ClientBounds);
				rgn.Exclude(R);
				if (subHeaderBounds.Width > 0 && subHeaderBounds.Height > 0)
				{
					Region rgn2 = new Region(subHeaderBounds);
					rgn.Exclude(rgn2);
					rgn2.Dispose();
				}

				Region r = context.Target.Clip;
				rgn.Intersect(r);
				context.Target.Clip = rgn;

				painter.DrawShadow(R,
					mv.HeaderShadowStyle, mv.HeaderShadowColor, mv.HeaderShadowOffset);

				context.Target.Clip = r;
				rgn.Dispose();
				r.Dispose();
			}
		}

		// itemOpSys stays null until UpdateLayout has run on a non-empty client area, so items are
		// neither painted nor hit-tested before that. Entries are fetched once for the whole
		// displayed range and then painted row by row.
		if (itemOpSys != null)
		{
			List<ScheduledItemEntry> items = Calendar.GetItemEntries(
				GetRangeStart(), GetRangeEnd(), null);

			foreach (List<CellItem> rowItems in subViewTree)
			{
				itemOpSys.PaintItems(painter, items, rowItems, true, context);
			}
		}
	}

	/// <summary>
	/// For MonthWeek, index -1 returns the whole week-number column; any other index returns that
	/// week row, computed with the same arithmetic PaintChildren uses. All results are converted to
	/// root coordinates.
	/// </summary>
	public override Rectangle GetElementBounds(CalendarElement e, int index)
	{
		if (e == CalendarElement.MonthWeek)
		{
			if (weekHeaderBounds.Width > 0 && weekHeaderBounds.Height > 0)
			{
				if (index == -1)
					return ToRootBounds(this, weekHeaderBounds);

				MonthSettings ms = Calendar.MonthSettings;

				int subHeaderHeight = subHeaderBounds.Height;
				float weekHeight = (weekHeaderBounds.Height - subHeaderHeight - 2 * ms.ContentsMargin - 1f) / RowCount;
				int weekTop = weekHeaderBounds.Y + subHeaderHeight;

				Rectangle r = Rectangle.Empty;
				r.X = weekHeaderBounds.Left;
				r.Y = (int)Math.Round((double)(weekHeaderBounds.Top + subHeaderHeight + ms.ContentsMargin + index * weekHeight));
				r.Width = weekHeaderBounds.Width;
				r.Height = (int)Math.Round((double)(weekTop + ms.ContentsMargin + (index + 1) * weekHeight)) - r.Y + 1;
				if (index > 0)
				{
					r.Y += 1;
					r.Height -= 1;
				}

				return ToRootBounds(this, r);
			}
		}

		// Falls through to the base class for other elements, or when there is no week column.
		return base.GetElementBounds(e, index);
	}

	/// <summary>
	/// The column, day and item arguments are ignored; only the element and index are used.
	/// </summary>
	public override Rectangle GetElementBounds(CalendarElement e, int index, int column, int day, int item)
	{
		return GetElementBounds(e, index);
	}

	/// <summary>
	/// actualIndex is reduced modulo 7 and used as a DayNames index (0 = Sunday). SingleLetter
	/// takes the first character of the full name, and an unknown format returns an empty string.
	/// </summary>
	private string GetDayName(int actualIndex)
	{
		MonthSettings ms = Calendar.MonthSettings;
		DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();

		int index = actualIndex % 7;
		switch (ms.DayOfWeekFormat)
		{
			case DayOfWeekFormat.SingleLetter:
				return dfi.DayNames[index][0].ToString();
			case DayOfWeekFormat.Abbreviated:
				return dfi.AbbreviatedDayNames[index];
			case DayOfWeekFormat.Full:
				return dfi.DayNames[index];
			default: return "";
		}
	}

	/// <summary>
	/// Filters children by displayListMode. Mode 1 keeps padding days, meaning indexes outside
	/// startColIndex..endColIndex. Mode 2 keeps month days whose start is not in the selection.
	/// Mode 3 keeps selected month days. Mode 0 keeps everything.
	/// </summary>
	public override bool IsChildVisible(ViewElement child)
	{
		switch (displayListMode)
		{
			case 1:
				int paddingIndex = baseViewTree.IndexOf(child);
				return !(paddingIndex >= startColIndex && paddingIndex <= endColIndex);
			case 2:
				int unselectedIndex = baseViewTree.IndexOf(child);
				return !(unselectedIndex < startColIndex || unselectedIndex > endColIndex || Calendar.Selection.ContainsDay(child.GetStartTime()));
			case 3:
				int selectedIndex = baseViewTree.IndexOf(child);
				return selectedIndex >= startColIndex && selectedIndex <= endColIndex && Calendar.Selection.ContainsDay(child.GetStartTime());
			default:
				return true;
		}
	}

	/// <summary>
	/// Padding days are painted with the PaddingDaysStyle and no fill brush; all other children get
	/// the base context.
	/// </summary>
	protected override RenderContext CreateChildContext(ViewElement p, RenderContext context)
	{
		if (p is DayOverlayItem)
			return new RenderContext(context, Calendar.MonthSettings.PaddingDaysStyle, (IxvoTran.Drawing.Brush)null);

		return base.CreateChildContext(p, context);
	}

	/// <summary>
	/// Tests in priority order: main header, week column, then items; next the base class (the
	/// child cells); and finally the contents area as a fallback. Each step that matches sets
	/// ShouldStop, which prevents the later steps from running.
	/// </summary>
	public override void HitTest(Point p, HitTestContext ei)
	{
		MonthSettings ms = Calendar.MonthSettings;
		System.Globalization.Calendar gc = Calendar.GetCalendarSystem();

		if (headerBounds.Contains(p))
		{
			// The reported header bounds exclude the navigation button slots, using the same
			// shrinking as the header painting code.
			Rectangle titleBounds = headerBounds;
			if ((ms.HeaderStyle & MonthHeaderStyles.MonthButtons) > 0 &&
				Calendar.CurrentView != 0 &&
				ms.CellLayout != MonthCellLayout.Linear)
			{
				int offset = Calendar.ButtonOffset;
				int buttonSize = Calendar.ButtonSize;
				if (buttonSize == 0)
					buttonSize = headerBounds.Height - 2 * offset;
				if (buttonSize > headerBounds.Height - 2 * offset)
					buttonSize = headerBounds.Height - 2 * offset;

				int shift = buttonSize + 2 * offset;
				titleBounds.X += shift;
				titleBounds.Width -= 2 * shift;
			}

			if ((ms.HeaderStyle & MonthHeaderStyles.YearButtons) > 0 && Calendar.CurrentView != 0)
			{
				int offset = Calendar.ButtonOffset;
				int buttonSize = Calendar.ButtonSize;
				if (buttonSize == 0)
					buttonSize = headerBounds.Height - 2 * offset;
				if (buttonSize > headerBounds.Height - 2 * offset)
					buttonSize = headerBounds.Height - 2 * offset;

				int shift = buttonSize + 2 * offset;
				titleBounds.X += shift;
				titleBounds.Width -= 2 * shift;
			}

			ei.Result |= HitTestResult.MonthHeader;
			ei.Bounds = ToRootBounds(this, titleBounds);
			ei.Date = date;
			ei.ShouldStop = true;
		}
		else if (weekHeaderBounds.Contains(p))
		{
			ei.Result |= HitTestResult.MonthWeek;
			ei.Bounds = ToRootBounds(this, weekHeaderBounds);
			// A hit anywhere in the week column reports the first day of the month; if the point
			// is also inside a week row, the result is refined with that row's first day and its
			// index.
			ei.Date = gc.ToDateTime(gc.GetYear(date), gc.GetMonth(date), 1, 0, 0, 0, 0);
			ei.ShouldStop = true;

			DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();

			int subh = subHeaderBounds.Height;
			float weekHeight = (weekHeaderBounds.Height - subh - 2 * ms.ContentsMargin - 1f) / RowCount;
			int weekTop = weekHeaderBounds.Y + subh;

			for (int i = 0; i < RowCount; ++i)
			{
				DateTime firstDay = gc.AddWeeks(startDate, i);
				while (firstDay.DayOfWeek != dfi.FirstDayOfWeek)
					firstDay -= TimeSpan.FromDays(1.0);

				Rectangle weekBounds = Rectangle.Empty;
				weekBounds.X = weekHeaderBounds.Left;
				weekBounds.Y = (int)Math.Round((double)(weekHeaderBounds.Top + subh + ms.ContentsMargin + i * weekHeight));
				weekBounds.Width = weekHeaderBounds.Width;
				weekBounds.Height = (int)Math.Round((double)(weekTop + ms.ContentsMargin + (i + 1) * weekHeight)) - weekBounds.Y + 1;
				if (i > 0)
				{
					weekBounds.Y += 1;
					weekBounds.Height -= 1;
				}

				if (weekBounds.Contains(p))
				{
					ei.Result |= HitTestResult.MonthWeekHeader;
					ei.Bounds = ToRootBounds(this, weekBounds);
					ei.Date = firstDay;
					ei.Index = i;

					break;
				}
			}
		}
		else if (ei.TestItems && itemOpSys != null)
		{
			List<ScheduledItemEntry> items = Calendar.GetItemEntries(
				GetRangeStart(), GetRangeEnd(), null);

			// Stops at the first row whose items produce a hit or ask to stop.
			foreach (List<CellItem> rowItems in subViewTree)
			{
				itemOpSys.HitTestItems(p, ei, items, rowItems, true);
				if (ei.Item != null || ei.ShouldStop)
					break;
			}
		}

		if (!ei.ShouldStop)
			base.HitTest(p, ei);

		if (!ei.ShouldStop && contentsBounds.Contains(p))
		{
			ei.Result |= HitTestResult.Contents;
			ei.Date = GetStartTime();
			ei.EndDate = GetEndTime();
			// Index is this month's position among the parent's children, or 0 when there is no
			// parent.
			ei.Index = Parent == null ? 0 : Parent.Children.IndexOf(this);
			ei.Bounds = ToRootBounds(this, ClientBounds);
			ei.ShouldStop = true;
		}
	}

	/// <summary>
	/// Adds the items laid out in each row to the collection, then adds the children's items
	/// through the base class.
	/// </summary>
	public override void CollectItems(ItemCollection items)
	{
		if (itemOpSys != null)
		{
			List<ScheduledItemEntry> dli = Calendar.GetItemEntries(
				GetRangeStart(), GetRangeEnd(), null);

			foreach (List<CellItem> rowItems in subViewTree)
			{
				itemOpSys.CollectItems(dli, rowItems, true, items);
			}
		}

		base.CollectItems(items);
	}

	/// <summary>
	/// Returns the first row bounds the renderer reports for the item, in root coordinates; the
	/// base class handles the case where layout or segments are not ready yet.
	/// </summary>
	public override Rectangle FindItemBounds(Item item)
	{
		if (rowSegments == null || itemOpSys == null)
			return base.FindItemBounds(item);

		List<ScheduledItemEntry> items = Calendar.GetItemEntries(
			GetRangeStart(), GetRangeEnd(), null);

		Rectangle itemBounds = Rectangle.Empty;
		foreach (List<CellItem> rowItems in subViewTree)
		{
			if (itemOpSys.FindItemBounds(item, items, rowItems, true, ref itemBounds))
				return ToRootBounds(this, itemBounds);
		}

		return base.FindItemBounds(item);
	}

	public override void Accept(ElementVisitor visitor)
	{
		visitor.VisitSingleMonth(this);
	}

	/// <summary>
	/// Splits ClientBounds into the header, week column, subheader and contents areas, in that
	/// order, each taking space from what is left. If the client area is empty in both dimensions,
	/// every area is cleared and the method returns before any repaint or item layout. It ends by
	/// requesting a repaint, refreshing item span bounds and creating a new item renderer.
	/// </summary>
	public override void UpdateLayout()
	{
		Rectangle contents = ClientBounds;
		MonthSettings ms = Calendar.MonthSettings;

		if (contents.Width == 0 && contents.Height == 0)
		{
			headerBounds = Rectangle.Empty;
			subHeaderBounds = Rectangle.Empty;
			weekHeaderBounds = Rectangle.Empty;
			contentsBounds = Rectangle.Empty;

			return;
		}

		Graphics cdc = Calendar.CreateGraphics();
		Style style = GetStyle();
		Font font = style.Font;
		Font fh = style.HeaderFont;

		// left, top, right, bottom
		contents = ScheduleHelpers.ClampRectangleToCenter(contents,
			-style.BorderLeftWidth, -style.BorderTopWidth, -style.BorderRightWidth, -style.BorderBottomWidth);
		// The content area is first deflated by the style's border widths, then by the month
		// margin on every side.
		contents.Inflate(-ms.Margin, -ms.Margin);

		headerBounds = Rectangle.Empty;
		subHeaderBounds = Rectangle.Empty;
		weekHeaderBounds = Rectangle.Empty;

		// No main header is made when HeaderStyle is 0, when it is only SubheaderPerDay, or when
		// there is no header font.
		if (ms.HeaderStyle != 0 &&
			ms.HeaderStyle != MonthHeaderStyles.SubheaderPerDay && fh != null)
		{
			if (ms.CellLayout == MonthCellLayout.Grid)
			{
				int height = ms.MainHeaderHeight;
				// A MainHeaderHeight of 0 means the header-font height plus 4 px, clamped to the
				// available height.
				if (height == 0)
					height = (int)Math.Ceiling(fh.GetHeight(cdc)) + 4;
				if (height > contents.Height)
					height = contents.Height;

				headerBounds = new Rectangle(contents.X, contents.Y, contents.Width, height);

				int headerSpacing = ms.HeaderSpacing;
				// The header-to-subheader gap is only kept when a subheader will actually be
				// shown.
				if (!RealShowSubHeader || font == null)
					headerSpacing = 0;

				contents.Y += height + headerSpacing;
				contents.Height -= height + headerSpacing;
			}
			else if (ms.CellLayout == MonthCellLayout.Linear)
			{
				// In Linear layout the header is a vertical strip: MainHeaderHeight is used as its
				// width, it sits on the left (or on the right in right-to-left mode), and a value
				// of 0 means no header.
				int headerHeight = ms.MainHeaderHeight;
				if (headerHeight > contents.Width)
					headerHeight = contents.Width;

				if (headerHeight > 0)
				{
					if (Calendar.IsRightToLeft)
					{
						headerBounds = new Rectangle(
							contents.Right - headerHeight, contents.Y, headerHeight, contents.Height);

						contents.Width -= headerHeight;
					}
					else
					{
						headerBounds = new Rectangle(
							contents.X, contents.Y, headerHeight, contents.Height);

						contents.X += headerHeight;
						contents.Width -= headerHeight;
					}
				}
			}
		}

		// There is no week-number column in Linear layout or without a font. A width of 0 means
		// the measured width of a resource string in the contents font.
		if (ms.WeekHeaderStyle != 0 &&
			font != null && ms.CellLayout != MonthCellLayout.Linear)
		{
			int weekWidth = ms.WeekNumbersHeaderWidth;
			if (weekWidth == 0)
			{
				weekWidth = (int)Math.Ceiling(
					cdc.MeasureString(StringResources.GetString(24460), font).Width);
			}

			if (weekWidth > contents.Width)
				weekWidth = contents.Width;

			if (ms.WeekHeaderStyle == MonthWeekHeaderStyle.Left)
			{
				weekHeaderBounds = new Rectangle(
					contents.X, contents.Y, weekWidth, contents.Height);
			}
			else
			{
				weekHeaderBounds = new Rectangle(contents.Right - weekWidth,
					contents.Y, weekWidth, contents.Height);
			}

			if (ms.WeekHeaderStyle == MonthWeekHeaderStyle.Left)
			{
				contents.X += weekWidth;
				contents.Width -= weekWidth;
			}
			else
			{
				contents.Width -= weekWidth;
			}

			if (contents.Width < 0)
				contents.Width = 0;
		}

		if (RealShowSubHeader && font != null)
		{
			int height = ms.SubHeaderHeight;
			if (height == 0)
				height = (int)Math.Ceiling(font.GetHeight(cdc)) + 4;
			if (height > contents.Height)
				height = contents.Height;

			subHeaderBounds = new Rectangle(contents.X, contents.Y, contents.Width, height);

			contents.Y += height;
			contents.Height -= height;

			if (contents.Height < 0)
				contents.Height = 0;

			// In Linear layout, the side header starts below the subheader row, so it is shortened
			// by the subheader height.
			if (ms.CellLayout == MonthCellLayout.Linear && headerBounds.Height > 0)
			{
				headerBounds.Y += height;
				headerBounds.Height -= height;

				if (headerBounds.Height < 0)
					headerBounds.Height = 0;
			}
		}

		// After the ContentsMargin inset, one more pixel comes off the width and height. Cells are
		// one pixel wider and taller than their slot, so this keeps the last cell's extra pixel
		// inside the area.
		contents.Inflate(-ms.ContentsMargin, -ms.ContentsMargin);
		contents.Width -= 1;
		contents.Height -= 1;

		if (contents.Width > 0 && contents.Height > 0)
			contentsBounds = contents;
		else
			contentsBounds = Rectangle.Empty;

		cdc.Dispose();

		// UpdateCellItemBounds reads each child's Bounds and ContentsBounds, which
		// OnRepaintRequested assigns, so it runs after RequestRepaint.
		RequestRepaint();
		UpdateCellItemBounds(); // update item layout
		itemOpSys = new ItemRenderer(Calendar, Orientation, false);
	}

	/// <summary>
	/// Places each child in contents by its grid slot. The slot index is the child's position plus
	/// the leading offset; that offset is nonzero only when leading padding days are hidden, so the
	/// first month day still lands in its weekday column. Cells are shrunk by DaySpacing, and
	/// weekend cells get zero width when weekends are filtered.
	/// </summary>
	protected override void OnRepaintRequested(bool arrange)
	{
		MonthSettings ms = Calendar.MonthSettings;
		DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();

		Rectangle contents = contentsBounds;
		int start = 0;
		if (!RealShowLeadingDays)
			start = ((int)startDate.DayOfWeek - (int)dfi.FirstDayOfWeek + 7) % 7;

		float visibleColumnWidth = (float)contents.Width / VisibleColumnCount;
		float visibleRowHeight = (float)contents.Height / VisibleRowCount;
		if (ms.RealFilterWeekends == State.Enabled)
			visibleColumnWidth = contents.Width / 5.0f;


		int c = 0;
		foreach (ViewElement child in baseViewTree)
		{
			// With 7 columns and an offset of 3, child 0 goes to row 0, column 3, and child 4 goes
			// to row 1, column 0.
			int row = (start + c) / ColumnCount;
			int col = (start + c) % ColumnCount;

			DateTime d = child.GetStartTime();

			int skipped = 0;
			if (ms.RealFilterWeekends == State.Enabled)
			{
				// The day is pulled left by the number of weekend days between it and the start of
				// its week; in right-to-left mode this count is mirrored as 2 minus the count.
				if (d.DayOfWeek != dfi.FirstDayOfWeek)
				{
					DateTime firstDay = d;
					while (firstDay.DayOfWeek != dfi.FirstDayOfWeek)
					{
						firstDay -= TimeSpan.FromDays(1.0);
						if (IsWeekendDate(firstDay))
							skipped++;
					}
				}

				if (Calendar.IsRightToLeft)
					skipped = 2 - skipped;
			}

			Rectangle cb = Rectangle.Empty;

			int column = col;
			if (Calendar.IsRightToLeft)
				column = ColumnCount - column - 1;

			// Each edge is rounded independently, and width and height get one extra pixel. With
			// contents 700 px wide and 7 columns, column 2 starts at X+200 and is 101 px wide.
			cb.X = (int)Math.Round((double)(contents.X + (column - skipped) * visibleColumnWidth));
			cb.Y = (int)Math.Round((double)(contents.Y + row * visibleRowHeight));
			cb.Width = (int)Math.Round((double)(contents.X + (column - skipped + 1) * visibleColumnWidth)) - cb.X + 1;
			cb.Height = (int)Math.Round((double)(contents.Y + (row + 1) * visibleRowHeight)) - cb.Y + 1;

			// Deflate bounds horizontally and vertically
			int spacing = (int)Math.Ceiling(ms.DaySpacing / 2.0);

			Rectangle R = cb;
			R.X += spacing;
			R.Y += spacing;
			R.Width -= ms.DaySpacing;
			R.Height -= ms.DaySpacing;

			if (ms.RealFilterWeekends == State.Enabled && IsWeekendDate(d))
				R.Width = 0;

			child.Bounds = R;
			++c;
		}

		base.OnRepaintRequested(arrange);
	}

	/// <summary>
	/// Rebuilds the child list from scratch, then the row segments and item spans; any earlier
	/// layout of children is discarded.
	/// </summary>
	public override void Visit()
	{
		baseViewTree = new ElementList();

		MonthSettings mv = Calendar.MonthSettings;
		DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();
		System.Globalization.Calendar gc = Calendar.GetCalendarSystem();

		DateTime day = startDate;
		int start = 0;
		// start counts the days from the culture's first weekday back to the 1st of the month. For
		// a month starting on Wednesday with Sunday first, start is 3 and day becomes the
		// preceding Sunday.
		while (day.DayOfWeek != dfi.FirstDayOfWeek)
		{
			day -= TimeSpanFactory.OneDay;
			start++;
		}

		// Each extra leading week adds seven more padding days ahead of the month.
		for (int i = 0; i < RealLeadingWeekCount; ++i)
		{
			start += 7;
			day -= TimeSpan.FromDays(7);
		}

		if (RealShowLeadingDays)
		{
			for (int j = 0; j < start; ++j)
			{
				DayOverlayItem dp = new DayOverlayItem(Calendar, this, Rectangle.Empty, gc.AddDays(day, j));
				dp.OverlayStyle = mv.PaddingDaysStyle;
				baseViewTree.Add(dp);
			}
		}

		// startColIndex and endColIndex are inclusive and include any leading padding; without
		// padding, startColIndex is 0.
		startColIndex = baseViewTree.Count;
		for (int i = 0; i < daysInMonth; ++i)
		{
			baseViewTree.Add(new CalendarCell(Calendar, this, Rectangle.Empty,
				gc.AddDays(startDate, i), null, TimeUnit.Day));
		}
		endColIndex = baseViewTree.Count - 1;

		if (RealShowTrailingDays)
		{
			// Trailing padding fills the grid up to RowCount times ColumnCount cells. The date is
			// counted from startDate, so the first trailing day follows the last month day.
			for (int j = start + daysInMonth; j < RowCount * ColumnCount; ++j)
			{
				DayOverlayItem sfd = new DayOverlayItem(Calendar, this, Rectangle.Empty,
					gc.AddDays(startDate, j - start));
				sfd.OverlayStyle = mv.PaddingDaysStyle;
				baseViewTree.Add(sfd);
			}
		}

		// calculate display segments

		rowSegments = new List<Pair<int, int>>();

		// Row segments are always computed with the leading offset used for placement, not with
		// the leading-day count from above.
		start = 0;
		if (!RealShowLeadingDays)
			start = ((int)startDate.DayOfWeek - (int)dfi.FirstDayOfWeek + 7) % 7;

		// Each segment is an inclusive run of month-day indexes within one grid row. A segment
		// opens at the first month day or at column 0 inside the month, and closes at the last
		// column or at the last month day. Padding days never belong to a segment, because
		// segmentStart is -1 outside the month.
		int segmentStart = -1;
		int index = 0;
		foreach (ViewElement view in baseViewTree)
		{
			int column = (start + index) % ColumnCount;

			if (column == 0 && segmentStart != -1)
				segmentStart = index;

			if (index == startColIndex && segmentStart == -1)
				segmentStart = index;

			if (column == ColumnCount - 1 && segmentStart != -1)
			{
				rowSegments.Add(new Pair<int, int>(segmentStart, index));
			}
			else if (index == endColIndex)
			{
				rowSegments.Add(new Pair<int, int>(segmentStart, index));
			}

			if (index == endColIndex)
				segmentStart = -1;

			index++;
		}

		BuildCellItems();

		base.Visit();
	}

	/// <summary>
	/// Builds one list of item spans per row. With ShowPaddingItems 0, only month days listed in
	/// rowSegments get spans. Otherwise every row has a span for each child that falls into it,
	/// which lets items extend over padding days.
	/// </summary>
	private void BuildCellItems()
	{
		MonthSettings mv = Calendar.MonthSettings;

		subViewTree = new List<List<CellItem>>();

		if (mv.ShowPaddingItems == 0)
		{
			foreach (Pair<int, int> segment in rowSegments)
			{
				List<CellItem> row = new List<CellItem>();
				for (int i = segment.First; i <= segment.Second; ++i)
				{
					row.Add(new ViewSpan(baseViewTree[i].GetStartTime(), baseViewTree[i].GetEndTime()));
				}

				subViewTree.Add(row);
			}
		}
		else
		{
			DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();
			DateTime day = startDate;
			int start = 0;
			while (day.DayOfWeek != dfi.FirstDayOfWeek)
			{
				day -= TimeSpanFactory.OneDay;
				start++;
			}

			// When leading days are shown, child 0 already sits in column 0, so no offset is
			// needed.
			if (RealShowLeadingDays)
				start = 0;

			for (int r = 0; r < RowCount; r++)
			{
				List<CellItem> row = new List<CellItem>();

				for (int i = r * ColumnCount; i < (r + 1) * ColumnCount; i++)
				{
					// Slots before the first child or past the last child get no span, so the
					// first and last rows can hold fewer than ColumnCount spans.
					if (i >= start && i - start < baseViewTree.Count)
						row.Add(new ViewSpan(baseViewTree[i - start].GetStartTime(), baseViewTree[i - start].GetEndTime()));
				}

				subViewTree.Add(row);
			}
		}
	}

	/// <summary>
	/// Copies each child's contents rectangle, moved to the child's position and inset by item
	/// padding, into the span that BuildCellItems made for it; both methods must walk the children
	/// in the same order.
	/// </summary>
	private void UpdateCellItemBounds()
	{
		ItemSettings itemSettings = Calendar.ItemSettings;
		DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();
		DateTime day = startDate;
		int start = 0;
		while (day.DayOfWeek != dfi.FirstDayOfWeek)
		{
			day -= TimeSpanFactory.OneDay;
			start++;
		}

		// With ShowPaddingItems 0, start becomes the index of the first month day (leading days
		// plus leading weeks) when padding is shown, or 0 otherwise; spans are then filled in
		// sequence from there.
		if (Calendar.MonthSettings.ShowPaddingItems == 0)
		{
			for (int i = 0; i < RealLeadingWeekCount; ++i)
				start += 7;

			if (!RealShowLeadingDays)
				start = 0;

			int offset = 0;
			for (int r = 0; r < subViewTree.Count; r++)
			{
				for (int c = 0; c < subViewTree[r].Count; c++)
				{
					if (start + offset >= baseViewTree.Count)
						break;

					Rectangle bounds = baseViewTree[start + offset].ContentsBounds;
					Point location = baseViewTree[start + offset].Bounds.Location;
					bounds.Offset(location.X, location.Y);
					bounds = itemSettings.InsetByPadding(bounds);
					subViewTree[r][c].Bounds = bounds;
					offset++;
				}
			}

			return;
		}

		if (RealShowLeadingDays)
			start = 0;

		for (int r = 0; r < RowCount; r++)
		{
			for (int i = r * ColumnCount; i < (r + 1) * ColumnCount; i++)
			{
				if (i >= start && i - start < baseViewTree.Count)
				{
					Rectangle bounds = baseViewTree[i - start].ContentsBounds;
					Point location = baseViewTree[i - start].Bounds.Location;
					bounds.Offset(location.X, location.Y);
					bounds = itemSettings.InsetByPadding(bounds);
					// On the first row the span list starts at column start, so the index is moved
					// back by start; later rows are full and use i modulo ColumnCount.
					subViewTree[r][(i - (r == 0 ? start : 0)) % ColumnCount].Bounds = bounds;
				}
			}
		}
	}

	public override DateTime GetStartTime()
	{
		return startDate;
	}

	/// <summary>
	/// Skips the leading padding items to find the first child that is a real day.
	/// </summary>
	public override DateTime GetDisplayStart()
	{
		if (baseViewTree == null || baseViewTree.Count == 0)
			return base.GetDisplayStart();

		int startIndex = 0;
		ViewElement firstValidView = baseViewTree[startIndex];
		while (firstValidView is DayOverlayItem)
			firstValidView = baseViewTree[startIndex++];

		return firstValidView.GetEndTime();
	}

	/// <summary>
	/// Scans back from the end past the trailing padding items.
	/// </summary>
	public override DateTime GetDisplayEnd()
	{
		if (baseViewTree == null || baseViewTree.Count == 0)
			return base.GetDisplayEnd();

		int startIndex = baseViewTree.Count - 1;
		ViewElement lastValidView = baseViewTree[startIndex];
		while (lastValidView is DayOverlayItem)
			lastValidView = baseViewTree[startIndex--];

		return lastValidView.GetStartTime();
	}

	public override DateTime GetEndTime()
	{
		return endDate;
	}

	public override Resource GetFirstResource()
	{
		return null;
	}

	public override Resource GetLastResource()
	{
		return null;
	}

	/// <summary>
	/// The item range runs from the first child to the last one, padding days included, so items on
	/// visible padding days are fetched as well.
	/// </summary>
	public override DateTime GetRangeStart()
	{
		return baseViewTree.First.GetRangeStart();
	}

	public override DateTime GetRangeEnd()
	{
		return baseViewTree.Last.GetRangeEnd();
	}

	/// <summary>
	/// Layers every DateStyle whose From..To range covers date over the month style, in ascending
	/// Priority order, so the highest priority is applied last. Styles with equal priority
	/// overwrite each other in the SortedList, and the later one in MonthStyles wins.
	/// </summary>
	private Style GetStyle()
	{
		Style viewStyle = Calendar.MonthSettings.Style;

		SortedList sl = new SortedList();
		foreach (DateStyle ds in Calendar.MonthStyles)
		{
			if (ds.From <= date && date <= ds.To)
				sl[ds.Priority] = ds.Style;
		}

		foreach (object v in sl.Values)
		{
			viewStyle = new Style((Style)v, viewStyle);
		}

		return viewStyle;
	}

	public override Rectangle HeaderBounds
	{
		get
		{
			return headerBounds;
		}
	}

	public override Rectangle ContentsBounds
	{
		get
		{
			return contentsBounds;
		}
	}

	public override IList<ViewElement> Children
	{
		get
		{
			return baseViewTree;
		}
	}

	/// <summary>
	/// Linear layout has one row. Otherwise there are 6 rows plus the leading weeks, plus the
	/// trailing weeks when trailing weeks are not hidden.
	/// </summary>
	public override int RowCount
	{
		get
		{
			MonthSettings ms = Calendar.MonthSettings;

			if (ms.CellLayout == MonthCellLayout.Linear)
				return 1;

			int result = 6;

			if (RealShowLeadingDays)
				result += ms.LeadingWeekCount;

			if (ms.HideTrailingWeeks == 0)
			{
				if (RealShowTrailingDays)
					result += ms.TrailingWeekCount;
			}
			else
			{
				// With HideTrailingWeeks set, result ends up equal to trailingCols: the rows the
				// month actually needs plus any leading weeks. A 31-day month starting on Saturday
				// with Sunday first needs ceil((6+31)/7) = 6 rows; a 28-day February starting on
				// Sunday needs 4.
				DateTimeFormatInfo dfi = Calendar.GetDateTimeFormat();
				DateTime firstDay = startDate;
				int skipped = 0;
				while (firstDay.DayOfWeek != dfi.FirstDayOfWeek)
				{
					firstDay -= TimeSpanFactory.OneDay;
					skipped++;
				}

				int trailingCols = (int)Math.Ceiling((double)(skipped + daysInMonth) / ColumnCount);

				if (RealShowLeadingDays)
					trailingCols += ms.LeadingWeekCount;

				result -= result - trailingCols;
			}

			return result;
		}
	}

	public override int ColumnCount
	{
		get
		{
			// Linear layout puts every slot in a single row of 37 columns.
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return 37;

			return 7;
		}
	}

	public override int VisibleRowCount
	{
		get
		{
			return RowCount;
		}
	}

	public override int VisibleColumnCount
	{
		get
		{
			return ColumnCount;
		}
	}

	/// <summary>
	/// Padding days are never shown in Linear layout. Otherwise a per-month override wins, and
	/// Unspecified falls back to ShowPaddingDays.
	/// </summary>
	private bool RealShowLeadingDays
	{
		get
		{
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return false;

			if (leadingDays == State.Unspecified)
				return Calendar.MonthSettings.ShowPaddingDays == State.Enabled;

			return (leadingDays == State.Enabled);
		}
	}

	private bool RealShowTrailingDays
	{
		get
		{
			if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
				return false;

			if (trailingDays == State.Unspecified)
				return Calendar.MonthSettings.ShowPaddingDays == State.Enabled;

			return (trailingDays == State.Enabled);
		}
	}

	/// <summary>
	/// A per-month override wins; Unspecified falls back to ShowDayOfWeek.
	/// </summary>
	private bool RealShowSubHeader
	{
		get
		{
			if (subheader == State.Unspecified)
				return Calendar.MonthSettings.ShowDayOfWeek == State.Enabled;

			return (subheader == State.Enabled);
		}
	}

	/// <summary>
	/// Leading weeks only count when leading days are shown.
	/// </summary>
	private int RealLeadingWeekCount
	{
		get
		{
			if (RealShowLeadingDays)
				return Calendar.MonthSettings.LeadingWeekCount;

			return 0;
		}
	}

	/// <summary>
	/// startDate is the 1st of the month, endDate is the exclusive day after its last day, and date
	/// is the midnight value the month was built for.
	/// </summary>
	private DateTime startDate, endDate, date;
	private int daysInMonth;
	private int year;

	/// <summary>
	/// startColIndex and endColIndex give the inclusive range of real month days in baseViewTree;
	/// Visit sets them.
	/// </summary>
	private int month, startColIndex;
	private int endColIndex;

	/// <summary>
	/// Ordered children: leading padding items, month cells, then trailing padding items.
	/// </summary>
	private ElementList baseViewTree;

	/// <summary>
	/// Inclusive index pairs of month days in baseViewTree, one per grid row that contains month
	/// days.
	/// </summary>
	private List<Pair<int, int>> rowSegments;

	/// <summary>
	/// 0 shows every child; 1 to 3 select the three paint passes handled by IsChildVisible.
	/// </summary>
	private int displayListMode;

	private State leadingDays;
	private State trailingDays;
	private State subheader;

	/// <summary>
	/// Item layout spans, one list per row, built by BuildCellItems and sized by
	/// UpdateCellItemBounds.
	/// </summary>
	private List<List<CellItem>> subViewTree;

	/// <summary>
	/// Local-coordinate areas computed by UpdateLayout; an empty rectangle means the part is not
	/// shown.
	/// </summary>
	private Rectangle headerBounds;
	private Rectangle subHeaderBounds;
	private Rectangle weekHeaderBounds;
	private Rectangle contentsBounds;

	/// <summary>
	/// Item renderer, created anew on each non-empty UpdateLayout; while it is null, item painting,
	/// hit testing and collection are skipped.
	/// </summary>
	private ItemRenderer itemOpSys;
}
