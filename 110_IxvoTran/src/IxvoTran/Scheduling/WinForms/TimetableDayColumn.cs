/*
 * Lays out, paints and hit-tests one timetable column, which is a single day for a single
 * resource. UpdateLayout divides the client bounds along the time axis into a main header, an
 * optional all-day header, an optional info header and the contents strip, covering vertical,
 * horizontal and right-to-left views. RecreateDatasets builds one span per cell plus one whole-day
 * span. RecreateItemBounds then places those spans on screen using the scroll position kept on the
 * parent. Painting, hit testing, item collection and bounds lookup each fetch the column's items
 * from the calendar and pass them, with these spans, to the item layouts that UpdateLayout
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

#pragma warning disable 1591

namespace IxvoTran.Scheduling.WinForms
{
	internal class TimetableDayColumn : ViewElementBase
	{
		/// <summary>
		/// Paint passes, in the order PaintChildren runs them; a later pass draws over an earlier
		/// one.
		/// </summary>
		enum CellKind
		{
			Normal = 0,

			WorkTime = 1,

			Selected = 2,

			Custom = 3,

			SelectedFrame = 4
		}

		/// <summary>
		/// Date part only; every cell time is stored as an offset from this midnight.
		/// </summary>
		DateTime interval;
		/// <summary>
		/// Holds -1 until OnScroll supplies a count; while it is -1, SegmentSize and the visible
		/// counts fall back to the timetable settings.
		/// </summary>
		int visibleSegmentCount;
		Resource resource;
		Rectangle mainHeader;
		Rectangle wholeDayHeader;
		Rectangle infoHeader;
		Rectangle contents;
		/// <summary>
		/// Number of all-day item rows, set through WholeDaysCount; UpdateLayout uses it to size
		/// the all-day header.
		/// </summary>
		int wholdDaysCount;
		/// <summary>
		/// When set, UpdateLayout widens the headers by one pixel toward the previous column, and
		/// PaintChildren draws a shadow strip just before this column.
		/// </summary>
		bool firstVisible;
		int index;
		/// <summary>
		/// Holds one span per cell from the start time to the real end time, including cells that
		/// are scrolled out of view.
		/// </summary>
		List<CellItem> segments;
		/// <summary>
		/// Always holds exactly one span, covering the all-day header.
		/// </summary>
		List<CellItem> wholeDayLayout;
		TimetableItemLayout itemLayout;
		AllDayItemLayout allDayItemLayout;

		public TimetableDayColumn(
			Calendar calendar,
			ViewElement view,
			Rectangle res,
			DateTime dt,
			Resource r,
			int index)
			: base(calendar, view)
		{
			interval = dt.Date;
			visibleSegmentCount = -1;
			resource = r;
			this.index = index;
			firstVisible = false;

			// Builds the spans before Bounds is assigned, because RecreateItemBounds, reached from
			// UpdateLayout, indexes both span lists.
			Visit();

			Bounds = res;
		}

		public override void PaintChildren(RenderContext p)
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			Style style = tts.Style;

			Painter painter = new Painter(p.Target, Calendar.ImageList);

			if (mainHeader.Width > 0 && mainHeader.Height > 0)
			{
				string headerText;

				// A grouped view that is not reverse-grouped shows the resource name; otherwise
				// the header shows the date in the configured format and culture.
				if (Calendar.IsGrouped &&
					tts.ReverseGrouping == State.Disabled)
				{
					headerText = Calendar.GetResourceText(resource);
				}
				else
				{
					headerText = interval.ToString(
						tts.HeaderDateFormat, Calendar.GetCulture()).Trim();
				}

				headerText = Calendar.FormatText(CalendarTextElements.TimetableColumnHeader,
					headerText, index, interval, TimeSpan.Zero, TimeSpan.Zero, resource);

				// Returning true from the custom-draw hook suppresses the default background,
				// border and text. The post-draw hook runs in either case.
				bool drawn = false;
				if (Calendar.HasCustomizedElementDrawing())
				{
					drawn = Calendar.CustomDrawElement(
						CustomDrawElements.TimetableColumnHeader,
						style, mainHeader, headerText,
						p.Target, index, interval, TimeSpan.Zero, TimeSpan.Zero, null, resource);
				}

				if (!drawn)
				{
					painter.FillHeaderBackground(mainHeader, style, p.FillBrush);

					painter.DrawHeaderBorder(mainHeader, style);

					if (tts.IsVertical || tts.RotateHeaderTexts != State.Enabled)
					{
						painter.DrawHeaderText(headerText, mainHeader, style);
					}
					else
					{
						// Width and height are swapped so that rotated text is laid out along the
						// header's long side.
						Rectangle rc = mainHeader;
						rc.Width = mainHeader.Height;
						rc.Height = mainHeader.Width;
						painter.DrawHeaderTextRotated(headerText, rc, style);
					}
				}

				if (Calendar.HasCustomizedElementPostDrawing())
				{
					Calendar.CustomPostDrawElement(
						CustomDrawElements.TimetableColumnHeader,
						style, mainHeader, headerText,
						p.Target, index, interval, TimeSpan.Zero, TimeSpan.Zero, null, resource);
				}
			}

			// Items are fetched once and shared by the all-day layout and the timetable layout
			// further down.
			List<ScheduledItemEntry> occurences =
				Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), resource);

			if (wholeDayHeader.Width > 0 && wholeDayHeader.Height > 0)
			{
				bool drawn = false;
				if (Calendar.HasCustomizedElementDrawing())
				{
					drawn = Calendar.CustomDrawElement(
						CustomDrawElements.TimetableWholeDayHeader,
						style, wholeDayHeader, "",
						p.Target, index, interval, TimeSpan.Zero, TimeSpan.Zero, null, resource);
				}
				if (!drawn)
				{
					painter.FillBackground(wholeDayHeader, tts.DayHeaderBrush, p.FillBrush);
				}
				if (Calendar.HasCustomizedElementPostDrawing())
				{
					Calendar.CustomPostDrawElement(
						CustomDrawElements.TimetableWholeDayHeader,
						style, wholeDayHeader, "",
						p.Target, index, interval, TimeSpan.Zero, TimeSpan.Zero, null, resource);
				}

				if (tts.EnableDayItems == State.Enabled &&
					allDayItemLayout != null)
				{
					allDayItemLayout.PaintItems(painter, occurences, wholeDayLayout, true, p);
				}
			}

			if (infoHeader.Width > 0 && infoHeader.Height > 0)
			{
				bool drawn = false;
				if (Calendar.HasCustomizedElementDrawing())
				{
					drawn = Calendar.CustomDrawElement(
						CustomDrawElements.TimetableInfoHeader,
						style, infoHeader, "",
						p.Target, index, interval, TimeSpan.Zero, TimeSpan.Zero, null, resource);
				}
				if (!drawn)
				{
					painter.FillBackground(infoHeader, tts.InfoHeaderBrush, p.FillBrush);
				}
				if (Calendar.HasCustomizedElementPostDrawing())
				{
					Calendar.CustomPostDrawElement(
						CustomDrawElements.TimetableInfoHeader,
						style, infoHeader, "",
						p.Target, index, interval, TimeSpan.Zero, TimeSpan.Zero, null, resource);
				}
			}

			// Normal covers cells outside work time and WorkTime covers cells inside it. WorkTime
			// runs only on work days, or on any day when weekend work is enabled. The selection
			// frame runs last so it sits on top.
			PaintPart(p, painter, CellKind.Normal);
			if (IsWorkDay || tts.EnableWorkOnWeekends == State.Enabled)
				PaintPart(p, painter, CellKind.WorkTime);
			PaintPart(p, painter, CellKind.Selected);
			PaintPart(p, painter, CellKind.Custom);
			PaintPart(p, painter, CellKind.SelectedFrame);

			if (!p.IsPrinting)
			{
				Rectangle rc = mainHeader;
				rc = Rectangle.Union(rc, wholeDayHeader);

				if (rc.Width > 0 && rc.Height > 0 && tts.HeaderShadowStyle != ShadowStyle.None)
				{
					// The clip is the client area grown by 10 pixels right and down, minus the
					// header area, intersected with the current clip. The header shadow can
					// therefore fall only outside the headers.
					Rectangle rClip = ClientBounds;
					rClip.Width += 10;
					rClip.Height += 10;
					Region rgnClip = new Region(rClip);
					rgnClip.Exclude(rc);

					Region rClipOld = p.Target.Clip;
					rgnClip.Intersect(rClipOld);

					p.Target.Clip = rgnClip;
					painter.DrawShadow(rc, tts.HeaderShadowStyle, tts.HeaderShadowColor, tts.HeaderShadowOffset);
					p.Target.Clip = rClipOld;

					rgnClip.Dispose();
					rClipOld.Dispose();
				}

				// A 10-pixel strip placed 11 pixels before the column (to the left in vertical
				// views, above in horizontal views) casts a shadow. The shadow is clipped to the
				// column grown by one pixel, minus the strip and the headers, so it shows only
				// over the cells.
				if (firstVisible)
				{
					rc = ClientBounds;
					if (tts.IsVertical)
					{
						rc.X -= 11;
						rc.Width = 10;
					}
					else
					{
						rc.Y -= 11;
						rc.Height = 10;
					}

					if (rc.Width > 0 && rc.Height > 0 && tts.HeaderShadowStyle != ShadowStyle.None)
					{
						Rectangle rClip = ClientBounds;
						rClip.Inflate(1, 1);
						Region rgnClip = new Region(rClip);
						rgnClip.Exclude(rc);

						Rectangle rHeader = mainHeader;
						rHeader = Rectangle.Union(rHeader, wholeDayHeader);
						if (rHeader.Width > 0 && rHeader.Height > 0)
						{
							Region rgn = new Region(rHeader);
							rgnClip.Exclude(rgn);
							rgn.Dispose();
						}

						Region rClipOld = p.Target.Clip;
						rgnClip.Intersect(rClipOld);

						p.Target.Clip = rgnClip;
						painter.DrawShadow(rc, tts.HeaderShadowStyle, tts.HeaderShadowColor, tts.HeaderShadowOffset);
						p.Target.Clip = rClipOld;

						rgnClip.Dispose();
						rClipOld.Dispose();
					}
				}
			}

			// Items are painted after the cells and shadows so they appear above them; child
			// elements are painted last.
			if (itemLayout != null)
			{
				itemLayout.PaintItems(painter, occurences, segments, tts.ShowPadding == State.Enabled, p);
			}

			base.PaintChildren(p);
		}

		void PaintPart(RenderContext p, Painter painter, CellKind what)
		{
			TimetableSettings tts = Calendar.TimetableSettings;
			Rectangle b = contents;
			Selection sel = Calendar.Selection;

			// Size is the pixel length of one cell; visible is the number of whole cells that fit
			// in the contents.
			int size = SegmentSize;
			int visible;
			if (tts.IsVertical)
				visible = b.Height / size;
			else
				visible = b.Width / size;

			// Cells are inset by one pixel less than the band size on the cross axis, but never by
			// more than the column's width or height.
			int gap = tts.ColumnBandSize - 1;

			// Ensure the gap between the bands does not exceed the actual column size.
			if (tts.IsVertical)
			{
				if (gap > b.Width)
					gap = b.Width;
			}
			else if (gap > b.Height)
				gap = b.Height;

			Style style;
			// The work-time style applies only in the WorkTime pass with ShowWorkTime enabled;
			// every other case starts from the plain cell style.
			if (what == CellKind.WorkTime &&
				tts.WorkTimeCellStyle != null)
			{
				if (tts.ShowWorkTime == State.Enabled)
					style = tts.WorkTimeCellStyle;
				else
					style = tts.CellStyle;
			}
			else
				style = tts.CellStyle;

			// The selection style is layered over the base style for both selection passes.
			if (what == CellKind.Selected || what == CellKind.SelectedFrame)
			{
				if (sel.SelectedElementsStyle != null)
					style = new Style(sel.SelectedElementsStyle, style);
			}

			int scroll;
			if (tts.IsVertical)
				scroll = ScrollPosition.Y;
			else
				scroll = ScrollPosition.X;

			TimeSpan realEndTime = TimeSpanFactory.FromMinutes(tts.RealEndTime);

			// Example: StartTime 480 (08:00), CellTime 30 minutes, scroll 4. Cell i=0 has visIndex
			// 4 and starts at offset 10:00. The loop stops at the first cell that starts at or
			// after the real end time.
			for (int i = 0; i < visible; i++)
			{
				int visIndex = i + scroll;

				TimeSpan start = TimeSpanFactory.FromMinutes(tts.StartTime) +
					new TimeSpan(tts.CellTime.Ticks * visIndex);

				if (start >= realEndTime)
					break;

				DateTime cellFrom = interval.Date + start;
				// The cell end is one second before the next cell starts, so inclusive comparisons
				// never match the neighbouring cell.
				DateTime cellTo = cellFrom + tts.CellTime - TimeSpanFactory.FromSeconds(1);

				bool negative = false;
				bool selected = false;

				// Ranges are read as from/to pairs. The loop skips pairs that end before the cell
				// and stops at the first pair that starts after it. A pair covering the whole cell
				// marks it selected; an overlapping pair that does not cover it marks it negative
				// (partly selected). Example: cell 10:00–10:29:59 with range 10:15–11:00 gives
				// negative.
				if (Calendar.TimetableSettings.EnableSnapping == State.Enabled)
				{
					IList<DateTime> ranges = sel.Ranges;
					for (int ri = 0; ri < ranges.Count; ri += 2)
					{
						DateTime range_from = ranges[ri];
						DateTime range_to = ranges[ri + 1];

						if (cellFrom >= range_to)
							continue;
						if (cellTo <= range_from)
							break;
						if (range_from <= cellFrom && cellTo <= range_to)
						{
							selected = true;
							break;
						}
						negative = true;
						break;
					}
				}
				else
				{
					// Without snapping, a cell counts as selected when either of its ends lies in
					// the selection.
					if (sel.Contains(cellFrom) || sel.Contains(cellTo))
						selected = true;
				}

				// Cells of a resource that cannot be selected never show selection.
				if (!Calendar.IsResourceSelectable(resource))
				{
					selected = false;
					negative = false;
				}

				// Custom takes every cell, the selection passes take only selected or partly
				// selected cells, and Normal and WorkTime split the remaining cells on the
				// work-time test.
				if (what != CellKind.Custom)
				{
					if (what == CellKind.Selected || what == CellKind.SelectedFrame)
					{
						if (!selected && !negative)
							continue;
					}
					else
					{
						bool inWorkTime = false;
						if (IsWorkDay || tts.EnableWorkOnWeekends == State.Enabled)
						{
							TimeSpan cellStart = start;
							TimeSpan cellEnd = cellStart + tts.CellTime;

							// Work hours are also tested shifted back 24 hours, which catches work
							// time that runs past midnight. Example: work 22–30 also covers
							// offsets −2h to 6h, so the 00:00 cell matches.
							TimeSpan wtStart = TimeSpanFactory.FromHours(tts.WorkTimeStartHour);
							TimeSpan wtEnd = TimeSpanFactory.FromHours(tts.RealWorkTimeEndHour);
							TimeSpan wtStart24 = TimeSpanFactory.FromHours(tts.WorkTimeStartHour - 24);
							TimeSpan wtEnd24 = TimeSpanFactory.FromHours(tts.RealWorkTimeEndHour - 24);

							if (ScheduleHelpers.RangesOverlap(cellStart, cellEnd, wtStart, wtEnd) ||
								ScheduleHelpers.RangesOverlap(cellStart, cellEnd, wtStart24, wtEnd24))
							{
								inWorkTime = true;
							}
							else if (tts.StartTime >= tts.EndTime || tts.EndTime >= 24 * 60)
							{
								wtStart += TimeSpanFactory.OneDay;
								wtEnd += TimeSpanFactory.OneDay;

								if (cellStart <= wtStart && wtStart < cellEnd ||
									cellStart < wtEnd && wtEnd <= cellEnd ||
									wtStart <= cellStart && cellEnd <= wtEnd)
								{
									inWorkTime = true;
								}
							}
						}

						if (what == CellKind.WorkTime)
						{
							if (!inWorkTime)
								continue;
						}
						else
						{
							if (inWorkTime)
								continue;
						}
					}
				}

				// Every cell except the last is one pixel longer, so adjacent borders overlap
				// instead of doubling.
				int extra = i != visible - 1 ? 1 : 0;

				Rectangle r = Rectangle.Empty;
				if (tts.IsVertical)
					r = new Rectangle(b.X + gap, b.Y + i * size, b.Width - gap, size + extra);
				else if (Calendar.IsRightToLeft)
				{
					// Right-to-left cells are counted from the right edge. Example: Right 500,
					// size 20, i=2, extra 1 gives a right edge of 460 and X 439.
					r = new Rectangle(b.Right - i * size, b.Y + gap, size + extra, b.Height - gap);
					r.X -= r.Width;
				}
				else
					r = new Rectangle(b.Left + i * size, b.Y + gap, size + extra, b.Height - gap);

				// A resource's primary brush fills Normal cells and its secondary brush fills
				// WorkTime cells; the other passes keep the style.
				CustomBrushes colors = Calendar.GetResourceBrushes(resource);
				IxvoTran.Drawing.Brush primary = null;
				if (colors != null)
				{
					if (what == CellKind.Normal)
						primary = colors.PrimaryBrush;
					else if (what == CellKind.WorkTime)
						primary = colors.SecondaryBrush;
				}

				// For a partly selected cell, each range that crosses the cell's interior is
				// clamped to the cell and turned into a proportional pixel span. Example: cell
				// 10:00–10:29:59 (1799 s), size 20, range from 10:15. Then tmBeg =
				// round(900/1799·20) = 10 and tmEnd = 20, so the second half is drawn.
				if (negative && (what == CellKind.Selected || what == CellKind.SelectedFrame))
				{
					IList<DateTime> ranges = sel.Ranges;
					for (int ri = 0; ri < ranges.Count; ri += 2)
					{
						DateTime range_from = ranges[ri];
						DateTime range_to = ranges[ri + 1];

						if (cellFrom < range_from && range_from <= cellTo ||
							cellFrom <= range_to && range_to < cellTo)
						{
							DateTime dtBeg = range_from;
							if (dtBeg < cellFrom)
								dtBeg = cellFrom;
							DateTime dtEnd = range_to;
							if (dtEnd > cellTo)
								dtEnd = cellTo;

							int tmBeg = (int)(Math.Round((dtBeg.Ticks - cellFrom.Ticks) / (double)
								(cellTo.Ticks - cellFrom.Ticks) * size, MidpointRounding.AwayFromZero));
							int tmEnd = (int)(Math.Round((dtEnd.Ticks - cellFrom.Ticks) / (double)
								(cellTo.Ticks - cellFrom.Ticks) * size, MidpointRounding.AwayFromZero));

							Rectangle rSel = Rectangle.Empty;
							if (tts.IsVertical)
								rSel = new Rectangle(b.X + gap, b.Y + i * size + tmBeg, b.Width - gap, tmEnd - tmBeg + extra);
							else if (Calendar.IsRightToLeft)
							{
								rSel = new Rectangle(b.Right - i * size - tmBeg, b.Y + gap, tmEnd - tmBeg + extra, b.Height - gap);
								rSel.X -= rSel.Width;
							}
							else
								rSel = new Rectangle(b.Left + i * size + tmBeg, b.Y + gap, tmEnd - tmBeg + extra, b.Height - gap);

							if (what == CellKind.Selected)
							{
								if (primary != null)
									painter.FillBackground(rSel, primary, p.FillBrush);
								else
									painter.FillBackground(rSel, style, p.FillBrush);

								painter.DrawBorder(rSel, style);
							}
							else if (Calendar.Selection.Style == SelectionStyle.FocusFrame)
							{
								// A frame edge is drawn at the range start unless the range began
								// at or before this cell, the cell is not the first visible one,
								// and the second before the cell is selected.
								bool openTop;
								if (range_from <= cellFrom)
								{
									if (i == 0)
										openTop = true;
									else
										openTop = !sel.Contains(cellFrom - TimeSpanFactory.FromSeconds(1));
								}
								else
									openTop = true;

								bool openBottom;
								if (range_to >= cellTo)
								{
									if (i == RealVisibleRowCount - 1)
										openBottom = true;
									else
										openBottom = !sel.Contains(cellTo + TimeSpanFactory.FromSeconds(1));
								}
								else
									openBottom = true;

								// The frame is pulled one pixel inside the cell on every side,
								// after trimming the inclusive right and bottom pixel.
								Rectangle rr = rSel;
								rr.Width -= 1;
								rr.Height -= 1;
								rr.Inflate(-1, -1);
								DrawNegativeSelection(painter, rr, openTop, openBottom);
							}
						}
					}

					// Partly selected cells skip the whole-cell drawing below.
					continue;
				}

				// Normal, WorkTime and Selected fill and outline the whole cell. Custom only calls
				// the post-draw hook with the cell's start and end. SelectedFrame draws nothing
				// here.
				if (what != CellKind.Custom && what != CellKind.SelectedFrame)
				{
					if (primary != null)
						painter.FillBackground(r, primary, p.FillBrush);
					else
						painter.FillBackground(r, style, p.FillBrush);

					painter.DrawBorder(r, style);
				}
				else
				{
					if (what == CellKind.Custom && Calendar.HasCustomizedElementPostDrawing())
					{
						Calendar.CustomPostDrawElement(CustomDrawElements.TimetableCell,
							style, r, "", painter.Target, 0, interval, start, start + tts.CellTime, null, resource);
					}
				}

				// A fully selected cell closes its frame at the start when it is the first visible
				// cell or the second before it is unselected, and likewise at the end.
				if (what == CellKind.SelectedFrame &&
					Calendar.Selection.Style == SelectionStyle.FocusFrame && !negative)
				{
					bool openTop;
					if (i == 0)
						openTop = true;
					else
						openTop = !sel.Contains(cellFrom - TimeSpanFactory.FromSeconds(1));

					bool openBottom;
					if (i == RealVisibleRowCount - 1)
						openBottom = true;
					else
						openBottom = !sel.Contains(cellTo + TimeSpanFactory.FromSeconds(1));

					Rectangle rr = r;
					rr.Width -= 1;
					rr.Height -= 1;
					rr.Inflate(-1, -1);
					DrawNegativeSelection(painter, rr, openTop, openBottom);
				}
			}
		}

		/// <summary>
		/// Draws the two frame sides that run along the time axis. An edge flag set to true draws
		/// the cap line across that end. A flag set to false extends the sides by one pixel so they
		/// meet the neighbouring cell's frame.
		/// </summary>
		void DrawNegativeSelection(
			Painter painter, Rectangle bounds,
			bool openTop, bool openBottom)
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			Pen pen = Calendar.Selection.Pen;

			if (tts.IsVertical)
			{
				painter.Target.DrawLine(pen,
					new Point(bounds.Left, bounds.Top - (openTop ? 0 : 1)),
					new Point(bounds.Left, bounds.Bottom + (openBottom ? 0 : 1)));
				painter.Target.DrawLine(pen,
					new Point(bounds.Right, bounds.Top - (openTop ? 0 : 1)),
					new Point(bounds.Right, bounds.Bottom + (openBottom ? 0 : 1)));
				if (openTop)
				{
					painter.Target.DrawLine(pen,
						new Point(bounds.Left, bounds.Top),
						new Point(bounds.Right, bounds.Top));
				}

				if (openBottom)
				{
					painter.Target.DrawLine(pen,
						new Point(bounds.Left, bounds.Bottom),
						new Point(bounds.Right, bounds.Bottom));
				}
			}
			else
			{
				// In horizontal views the cell start lies on the left, or on the right in
				// right-to-left views, so the flags are swapped to match the edges.
				if (Calendar.IsRightToLeft)
				{
					bool b = openTop;
					openTop = openBottom;
					openBottom = b;
				}

				painter.Target.DrawLine(pen,
					new Point(bounds.Left - (openTop ? 0 : 1), bounds.Top),
					new Point(bounds.Right + (openBottom ? 0 : 1), bounds.Top));
				painter.Target.DrawLine(pen,
					new Point(bounds.Left - (openTop ? 0 : 1), bounds.Bottom),
					new Point(bounds.Right + (openBottom ? 0 : 1), bounds.Bottom));
				if (openTop)
				{
					painter.Target.DrawLine(pen,
						new Point(bounds.Left, bounds.Top),
						new Point(bounds.Left, bounds.Bottom));
				}

				if (openBottom)
				{
					painter.Target.DrawLine(pen,
						new Point(bounds.Right, bounds.Top),
						new Point(bounds.Right, bounds.Bottom));
				}
			}
		}

		public override Rectangle GetElementBounds(CalendarElement element, int value)
		{
			// Answers only for this column's own index; requests for other columns go to the base
			// class.
			if (index == value)
			{
				if (element == CalendarElement.TimetableColumnHeader)
					return ToRootBounds(this, mainHeader);
				else if (element == CalendarElement.TimetableDayHeader)
					return ToRootBounds(this, wholeDayHeader);
				else if (element == CalendarElement.TimetableInfoHeader)
					return ToRootBounds(this, infoHeader);
			}

			return base.GetElementBounds(element, value);
		}

		public override Rectangle GetElementBounds(CalendarElement element, int value, 
			int value2, int value3, int value4)
		{
			// The extra values are ignored and the lookup uses the element and column index alone.
			return GetElementBounds(element, value);
		}

		public override void HitTest(
			System.Drawing.Point point,
			HitTestContext e)
		{
			TimetableSettings tts = Calendar.TimetableSettings;
			// The resource is recorded before any test, so every result below carries it.
			Calendar.SetCurrentResource(e, resource);
			Rectangle contents = ContentsBounds;

			int size = SegmentSize;

			int scroll;
			if (tts.IsVertical)
				scroll = ScrollPosition.Y;
			else
				scroll = ScrollPosition.X;

			List<ScheduledItemEntry> elements = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), resource);

			// Items are tested first and their bounds are converted to root coordinates. If an
			// item stops the test, the headers are skipped.
			if (e.TestItems && itemLayout != null)
			{
				itemLayout.HitTestItems(point, e, elements, segments, tts.ShowPadding == State.Enabled);

				if (e.Item != null)
				{
					e.ItemBounds = ToRootBounds(this, e.ItemBounds);
					e.ItemBoundsNoBands = ToRootBounds(this, e.ItemBoundsNoBands);
				}
			}

			if (!e.ShouldStop)
			{
				if (mainHeader.Contains(point))
				{
					// The 5 pixels at each cross-axis edge of the header act as a column sizer.
					// Example: a header spanning X 100–200 reports ColumnSizer for 100–105 and
					// 195–200.
					if (tts.IsVertical)
					{
						if (mainHeader.Left <= point.X &&
							point.X <= mainHeader.Left + 5 ||
							mainHeader.Right - 5 <= point.X &&
							point.X <= mainHeader.Right)
						{
							e.Result |= HitTestResult.ColumnSizer;
						}
						else
							e.Result |= HitTestResult.ColumnHeader;
					}
					else
					{
						if (mainHeader.Top <= point.Y &&
							point.Y <= mainHeader.Top + 5 ||
							mainHeader.Bottom - 5 <= point.Y &&
							point.Y <= mainHeader.Bottom)
						{
							e.Result |= HitTestResult.ColumnSizer;
						}
						else
							e.Result |= HitTestResult.ColumnHeader;
					}

					Rectangle rc = mainHeader;
					e.Date = interval;
					e.EndDate = e.Date + tts.CellTime;
					e.Bounds = ToRootBounds(this, rc);

					if (resource != null &&
						tts.ReverseGrouping == State.Disabled)
						e.Text = Calendar.GetResourceText(resource);
					else
						e.Text = interval.Date.ToString(tts.HeaderDateFormat, Calendar.GetCulture()).Trim();

					e.ShouldStop = true;

					return;
				}

				if (wholeDayHeader.Width > 0 &&
					wholeDayHeader.Height > 0 &&
					wholeDayHeader.Contains(point))
				{
					e.Result |= HitTestResult.AllDayCell;
					e.Bounds = ToRootBounds(this, wholeDayHeader);
					e.Date = interval;
					e.EndDate = e.Date + tts.CellTime;
					e.ShouldStop = true;
					if (e.TestItems)
					{
						if (tts.EnableDayItems == State.Enabled &&
							allDayItemLayout != null)
						{
							allDayItemLayout.HitTestItems(point, e, elements, wholeDayLayout, true);
						}
						if (e.Item != null)
						{
							e.ItemBounds = ToRootBounds(this, e.ItemBounds);
							e.ItemBoundsNoBands = ToRootBounds(this, e.ItemBoundsNoBands);
						}

						// Reminder and data-image hits leave their bounds in column coordinates,
						// so they are converted here.
						if ((e.Result & HitTestResult.Reminder) != 0 ||
							(e.Result & HitTestResult.DataImage) != 0)
						{
							e.Bounds = ToRootBounds(this, e.Bounds);
						}
					}

					return;
				}

				if (infoHeader.Width > 0 &&
					infoHeader.Height > 0 &&
					infoHeader.Contains(point))
				{
					e.Result |= HitTestResult.InfoDataCell;
					e.Bounds = ToRootBounds(this, infoHeader);
					e.Date = interval;
					e.EndDate = e.Date + tts.CellTime;
					e.ShouldStop = true;
					return;
				}
			}

			// The cell test also runs after an item hit that set ShouldStop. In that case an
			// already set e.Date is kept.
			if (!contents.Contains(point))
				return;

			int headerAreaSize = 0;

			// Example: vertical, contents.Y 50, size 20, point.Y 95, scroll 3. This gives cell
			// index 5 with a 5-pixel offset into the cell, which adds a quarter of CellTime to the
			// exact time.
			int cellIndex;
			if (tts.IsVertical)
			{
				cellIndex = ((point.Y - contents.Y) / size) + scroll;
				headerAreaSize = (point.Y - contents.Y) % size;
			}
			else if (Calendar.IsRightToLeft)
			{
				cellIndex = ((contents.Right - point.X) / size) + scroll;
				headerAreaSize = (contents.Right - point.X) % size;
			}
			else
			{
				cellIndex = ((point.X - contents.Left) / size) + scroll;
				headerAreaSize = (point.X - contents.Left) % size;
			}

			// if the view is not divisible by CellTime both the starting and the ending time 
			// could be greater than 24h, so ceil instead of floor
			int segmentCount = (int)Math.Ceiling(
				(tts.RealEndTime - tts.StartTime) * 60f / tts.CellTime.TotalSeconds);

			// Points beyond the last segment are clamped to it, and the computed times are clamped
			// to the real end.
			if (cellIndex >= segmentCount)
				cellIndex = segmentCount - 1;

			TimeSpan realEndTime = TimeSpanFactory.FromMinutes(tts.RealEndTime);
			TimeSpan start = TimeSpanFactory.FromMinutes(tts.StartTime) +
				new TimeSpan(tts.CellTime.Ticks * cellIndex);
			TimeSpan exact = start;
			exact += new TimeSpan((long)((double)headerAreaSize
				/ (double)size * tts.CellTime.Ticks));

			if (start > realEndTime)
				start = realEndTime;
			if (exact > realEndTime)
				exact = realEndTime;

			// The reported area covers the whole hit cell, placed with the same rules PaintPart
			// uses.
			Rectangle areaRect;
			if (tts.IsVertical)
				areaRect = new Rectangle(contents.X, contents.Y + (cellIndex - scroll) * size, contents.Width, size);
			else if (Calendar.IsRightToLeft)
				areaRect = new Rectangle(contents.Right - (cellIndex - scroll + 1) * size, contents.Y, size, contents.Height);
			else
				areaRect = new Rectangle(contents.X + (cellIndex - scroll) * size, contents.Y, size, contents.Height);

			if (e.Date == DateTime.MinValue)
			{
				e.Date = interval.Date;
				e.Date += start;
			}

			e.EndDate = e.Date + tts.CellTime;

			e.ExactDate = interval.Date;
			e.ExactDate += exact;

			e.Result |= HitTestResult.Cell;
			e.Bounds = ToRootBounds(this, areaRect);
			e.ShouldStop = true;

			// Index is the absolute cell index, with scrolling included.
			e.Index = cellIndex;
		}

		public override void CollectItems(ItemCollection coll)
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			List<ScheduledItemEntry> elements = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), resource);

			// The timetable layout adds its visuals first; all-day items are added only when day
			// items are enabled.
			if (itemLayout != null)
				itemLayout.CollectItems(elements, segments, tts.ShowPadding == State.Enabled, coll);

			if (tts.EnableDayItems == State.Enabled &&
				allDayItemLayout != null)
			{
				allDayItemLayout.CollectItems(elements, wholeDayLayout, true, coll);
			}

			base.CollectItems(coll);
		}

		public override Rectangle FindItemBounds(Scheduling.Item item)
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			List<ScheduledItemEntry> elements = Calendar.GetTimetableItems(GetStartTime(), GetEndTime(), resource);

			Rectangle r = Rectangle.Empty;
			// The timetable spans are searched before the all-day span; a match is returned in
			// root coordinates.
			if (itemLayout != null && itemLayout.FindItemBounds(item, elements, segments, tts.ShowPadding == State.Enabled, ref r))
			{
				return ToRootBounds(this, r);
			}

			r = Rectangle.Empty;
			if (tts.EnableDayItems == State.Enabled &&
				allDayItemLayout != null && allDayItemLayout.FindItemBounds(item, elements, wholeDayLayout, true, ref r))
			{
				return ToRootBounds(this, r);
			}

			return base.FindItemBounds(item);
		}

		public override void Accept(ElementVisitor p)
		{
			// The column is visited as a day header.
			p.VisitDayHeader(this);
		}

		public override void Visit()
		{
			// The spans are rebuilt before the base visit. They get real on-screen bounds only
			// when UpdateLayout runs RecreateItemBounds.
			RecreateDatasets();
			base.Visit();
		}

		void RecreateDatasets()
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			segments = new List<CellItem>();

			// Example: StartTime 480, RealEndTime 1440, CellTime 45 minutes gives 960·60/2700 =
			// 21.3, rounded up to 22 spans. The last span then runs past the real end.
			int segCount = (int)Math.Ceiling(
				(tts.RealEndTime - tts.StartTime) * 60f / tts.CellTime.TotalSeconds);
			DateTime bd = GetStartTime();
			DateTime ed = bd.Add(tts.CellTime);
			for (int i = 0; i < segCount; i++)
			{
				segments.Add(new ViewSpan(bd, ed));
				bd = ed;
				ed = bd.Add(tts.CellTime);
			}

			wholeDayLayout = new List<CellItem>();

			DateTime wdBd = interval;
			DateTime wdEd = wdBd + TimeSpanFactory.OneDay;
			// When the view wraps midnight, the whole-day span is shifted by the start time.
			// Example: StartTime 1200 gives 20:00 to 20:00 the next day.
			if (tts.StartTime >= tts.EndTime)
			{
				wdBd += TimeSpanFactory.FromMinutes(tts.StartTime);
				wdEd += TimeSpanFactory.FromMinutes(tts.StartTime);
			}
			// The span takes the header rectangle as it is now; RecreateItemBounds later replaces
			// it.
			wholeDayLayout.Add(new ViewSpan(wdBd, wdEd, wholeDayHeader));
		}

		void RecreateItemBounds()
		{
			TimetableSettings tts = Calendar.TimetableSettings;
			ItemSettings items = Calendar.ItemSettings;

			int calCount;
			int scroll;
			if (tts.IsVertical)
			{
				calCount = contents.Height / SegmentSize;
				scroll = ScrollPosition.Y;
			}
			else
			{
				calCount = contents.Width / SegmentSize;
				scroll = ScrollPosition.X;
			}

			for (int i = 0; i < segments.Count; i++)
			{
				Rectangle r = new Rectangle(contents.X, contents.Y, 0, 0);

				// Spans outside the visible window get a zero-size rectangle at the contents
				// origin. Example: scroll 4 and calCount 10 place spans 4–13, with span 6 two
				// cells from the start edge.
				if (i >= scroll && i < scroll + calCount)
				{
					if (tts.IsHorizontal)
					{
						if (Calendar.IsRightToLeft)
							r.X = contents.Right - (i - scroll + 1) * SegmentSize;
						else
							r.X = contents.Left + (i - scroll) * SegmentSize;
						r.Width = SegmentSize;

						r.Y = contents.Top;
						r.Height = contents.Height;

						// ItemOffset trims the start of each span's cross axis.
						r.Y += tts.ItemOffset;
						r.Height -= tts.ItemOffset;
					}
					else
					{
						r.X = contents.Left;
						r.Width = contents.Width;

						r.Y = contents.Top + (i - scroll) * SegmentSize;
						r.Height = SegmentSize;

						r.X += tts.ItemOffset;
						r.Width -= tts.ItemOffset;
					}
				}

				segments[i].Bounds = r;
			}

			// The all-day span is the header inset by the item padding.
			Rectangle rcWD = items.InsetByPadding(wholeDayHeader);
			wholeDayLayout[0].Bounds = rcWD;
		}

		public override void UpdateLayout()
		{
			Rectangle bounds = ClientBounds;

			TimetableSettings tts = Calendar.TimetableSettings;

			// A zero-size column clears every rectangle and returns, leaving span bounds and item
			// layouts as they were.
			if (bounds.Width == 0 && bounds.Height == 0)
			{
				mainHeader =
				wholeDayHeader =
				infoHeader =
				contents = Rectangle.Empty;

				return;
			}

			// The Graphics object is used only to measure font height and is disposed near the
			// end.
			Graphics gr = Calendar.CreateGraphics();
			Style style = tts.Style;
			Font fnt = style.HeaderFont;
			if (Calendar.IsGrouped)
				fnt = style.Font;

			mainHeader = Rectangle.Empty;

			int itemSize;
			if (Calendar.IsGrouped)
				itemSize = tts.SubHeaderSize;
			else
				itemSize = tts.MainHeaderSize;

			// With no configured size, the header is the font height plus 4, rounded up. Example:
			// 15.2 gives 20.
			if (itemSize == 0 && fnt != null)
				itemSize = (int)Math.Ceiling(fnt.GetHeight(gr) + 4.0d);

			if (itemSize > 0)
			{
				if (tts.IsVertical)
				{
					if (itemSize > bounds.Height)
						itemSize = bounds.Height;

					mainHeader = new Rectangle(bounds.X, bounds.Y, bounds.Width, itemSize);
					bounds.Y += itemSize;
					bounds.Height -= itemSize;
				}
				else
				{
					if (itemSize > bounds.Width)
						itemSize = bounds.Width;

					if (Calendar.IsRightToLeft)
					{
						mainHeader = new Rectangle(bounds.Right - itemSize, bounds.Y, itemSize, bounds.Height);
						bounds.Width -= itemSize;
					}
					else
					{
						mainHeader = new Rectangle(bounds.X, bounds.Y, itemSize, bounds.Height);
						bounds.X += itemSize;
						bounds.Width -= itemSize;
					}
				}
			}

			wholeDayHeader = Rectangle.Empty;

			if (tts.ShowDayHeader == State.Enabled)
			{
				ItemSettings items = Calendar.ItemSettings;

				// Example: 2 rows, item size 20, spacing 2, padding 3 gives 2·22 − 2 + 6 = 48,
				// then raised to DayHeaderMinSize if smaller.
				itemSize = wholdDaysCount * (items.Size + items.Spacing) -
				items.Spacing + items.Padding * 2;
				if (itemSize < tts.DayHeaderMinSize)
					itemSize = tts.DayHeaderMinSize;

				// The value returned here is a cell size in pixels, measured for the space left
				// after the all-day header.
				int vcount = CalculateSegmentSize(bounds.Width - itemSize, bounds.Height - itemSize);

				// With zoom, pixels beyond the cells that are needed go to the all-day header.
				// Example: 600 pixels, cell size 20, 24 segments gives 30 available, so the header
				// grows by 120.
				if (tts.UseZoom == State.Enabled && vcount != 0)
				{
					int segCount = (int)Math.Ceiling(
						(tts.RealEndTime - tts.StartTime) * 60f / tts.CellTime.TotalSeconds);

					int avail;
					if (tts.IsVertical)
						avail = (bounds.Height - itemSize) / vcount;
					else
						avail = (bounds.Width - itemSize) / vcount;

					if (avail > segCount)
						itemSize += (avail - segCount) * vcount;
				}

				// The leftover after dividing the rest (minus the info header) by the cell size is
				// added to the all-day header, so the contents hold whole cells. Example: (600 −
				// 48) mod 20 = 12.
				int crum = 0;
				if (vcount != 0)
				{
					int info = 0;
					if (tts.ShowInfoHeader == State.Enabled)
						info = tts.InfoHeaderSize;

					if (tts.IsVertical)
						crum = (bounds.Height - itemSize - info) % vcount;
					else
						crum = (bounds.Width - itemSize - info) % vcount;
				}

				itemSize += crum;

				if (tts.IsVertical)
				{
					if (itemSize > bounds.Height)
						itemSize = bounds.Height;

					wholeDayHeader = new Rectangle(bounds.X, bounds.Y, bounds.Width, itemSize);
					bounds.Y += itemSize;
					bounds.Height -= itemSize;
				}
				else
				{
					if (itemSize > bounds.Width)
						itemSize = bounds.Width;

					if (Calendar.IsRightToLeft)
					{
						wholeDayHeader = new Rectangle(bounds.Right - itemSize, bounds.Y, itemSize, bounds.Height);
						bounds.Width -= itemSize;
					}
					else
					{
						wholeDayHeader = new Rectangle(bounds.X, bounds.Y, itemSize, bounds.Height);
						bounds.X += itemSize;
						bounds.Width -= itemSize;
					}
				}
			}

			infoHeader = Rectangle.Empty;

			if (tts.ShowInfoHeader == State.Enabled)
			{
				itemSize = tts.InfoHeaderSize;

				if (tts.IsVertical)
				{
					if (itemSize > bounds.Height)
						itemSize = bounds.Height;

					infoHeader = new Rectangle(bounds.X, bounds.Y, bounds.Width, itemSize);
					bounds.Y += itemSize;
					bounds.Height -= itemSize;
				}
				else
				{
					if (itemSize > bounds.Width)
						itemSize = bounds.Width;

					if (Calendar.IsRightToLeft)
					{
						infoHeader = new Rectangle(bounds.Right - itemSize, bounds.Y, itemSize, bounds.Height);
						bounds.Width -= itemSize;
					}
					else
					{
						infoHeader = new Rectangle(bounds.X, bounds.Y, itemSize, bounds.Height);
						bounds.X += itemSize;
						bounds.Width -= itemSize;
					}
				}
			}

			contents = bounds;

			// The first visible column's headers reach one pixel back, covering the edge before
			// them.
			if (firstVisible)
			{
				if (tts.IsVertical)
				{
					mainHeader.X -= 1;
					mainHeader.Width += 1;
					wholeDayHeader.X -= 1;
					wholeDayHeader.Width += 1;
					infoHeader.X -= 1;
					infoHeader.Width += 1;
				}
				else
				{
					mainHeader.Y -= 1;
					mainHeader.Height += 1;
					wholeDayHeader.Y -= 1;
					wholeDayHeader.Height += 1;
					infoHeader.Y -= 1;
					infoHeader.Height += 1;
				}
			}

			gr.Dispose();

			RecreateItemBounds();

			// Item layouts are rebuilt on every layout pass. The all-day layout uses the
			// orientation opposite to the timetable's.
			itemLayout = new TimetableItemLayout(Calendar, tts.Orientation);

			Orientation orientation =
				tts.IsHorizontal ? Orientation.Vertical : Orientation.Horizontal;

			allDayItemLayout = new AllDayItemLayout(Calendar, orientation);
		}

		public override DateTime GetStartTime()
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			// StartTime is in minutes from midnight of the column date.
			return interval + TimeSpanFactory.FromMinutes(tts.StartTime);
		}

		public override DateTime GetDisplayStart()
		{
			// The display range is one cell shorter at each end than the column's time range.
			return GetStartTime() + Calendar.TimetableSettings.CellTime;
		}

		public override DateTime GetDisplayEnd()
		{
			return GetEndTime() - Calendar.TimetableSettings.CellTime;
		}

		public override DateTime GetEndTime()
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			// RealEndTime is in minutes and can exceed one day, so the end may fall on the next
			// date.
			return interval + TimeSpanFactory.FromMinutes(tts.RealEndTime);
		}

		public override bool ContainsDate(DateTime date)
		{
			// Seconds and smaller units are dropped, and both ends of the range are inclusive.
			DateTime dt = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);

			return (GetStartTime() <= dt && dt <= GetEndTime());
		}

		public override Resource GetFirstResource()
		{
			return Resource;
		}

		public override Resource GetLastResource()
		{
			return Resource;
		}

		public override DateTime GetRangeStart()
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			TimeSpan res;
			// The start of the first visible cell is StartTime plus one CellTime for each scrolled
			// cell.
			if (tts.IsVertical)
				res = new TimeSpan(tts.CellTime.Ticks * ScrollPosition.Y);
			else
				res = new TimeSpan(tts.CellTime.Ticks * ScrollPosition.X);

			return interval + TimeSpanFactory.FromMinutes(tts.StartTime) + res;
		}

		public override DateTime GetRangeEnd()
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			int count;
			TimeSpan res;
			// The end is the time after the last whole visible cell. Example: start 08:00,
			// 30-minute cells, scroll 2, 10 visible gives 14:00.
			if (tts.IsVertical)
			{
				count = contents.Height / SegmentSize;
				res = new TimeSpan(tts.CellTime.Ticks * (ScrollPosition.Y + count));
			}
			else
			{
				count = contents.Width / SegmentSize;
				res = new TimeSpan(tts.CellTime.Ticks * (ScrollPosition.X + count));
			}

			return interval + TimeSpanFactory.FromMinutes(tts.StartTime) + res;
		}

		public override bool CanDropItem(
			DateTime date,
			Resource res,
			Scheduling.Item item)
		{
			// A date already inside the visible range returns false at once without scrolling.
			if (GetRangeStart() <= date && date < GetRangeEnd()) return false;

			TimetableSettings tts = Calendar.TimetableSettings;

			TimeSpan start = TimeSpanFactory.FromMinutes(tts.StartTime);
			TimeSpan when = date - interval;

			// Dates earlier in the day than the start time belong to a view that wraps midnight,
			// so one day is added.
			if (when < start)
				when += TimeSpanFactory.OneDay;

			// Example: StartTime 08:00, date 10:45, 30-minute cells gives pos 5. With scroll 0 and
			// 4 visible rows, the new position is 2, so cell 5 becomes the last visible cell. A
			// position at or after pos scrolls so that cell 5 comes first.
			int pos = (int)((when.Ticks - start.Ticks) / tts.CellTime.Ticks);
			int newPos;

			if (tts.IsVertical)
			{
				newPos = ScrollPosition.Y;
				if (newPos < pos)
					newPos = pos - VisibleRowCount + 1;
				else
					newPos = pos;

				ScrollPosition = new Point(ScrollPosition.X, newPos);
			}
			else
			{
				newPos = ScrollPosition.X;
				if (newPos < pos)
					newPos = pos - VisibleColumnCount + 1;
				else
					newPos = pos;

				ScrollPosition = new Point(newPos, ScrollPosition.Y);
			}

			return base.CanDropItem(date, res, item);
		}

		public override void OnScroll(int count, int position)
		{
			base.OnScroll(count, position);

			// From here on SegmentSize is the contents length divided by this count, for example
			// 600 / 24 = 25.
			visibleSegmentCount = count;
		}

		public override Rectangle HeaderBounds
		{
			get { return mainHeader; }
		}

		public override Rectangle ContentsBounds
		{
			get { return contents; }
		}

		public int SegmentSize
		{
			get
			{
				TimetableSettings tts = Calendar.TimetableSettings;

				// Before OnScroll supplies a count, the value GetVisibleCellCount returns for the
				// contents length is used as the size.
				if (visibleSegmentCount == -1)
				{
					if (tts.IsVertical)
						return tts.GetVisibleCellCount(contents.Height);

					return tts.GetVisibleCellCount(contents.Width);
				}

				if (tts.IsVertical)
					return contents.Height / visibleSegmentCount;

				return contents.Width / visibleSegmentCount;
			}
		}

		/// <summary>
		/// Applies the same rule as SegmentSize to a given width and height, since UpdateLayout
		/// needs it before contents is set.
		/// </summary>
		int CalculateSegmentSize(int width, int height)
		{
			TimetableSettings tts = Calendar.TimetableSettings;

			int c;
			if (tts.IsVertical)
				c = height;
			else
				c = width;

			if (visibleSegmentCount == -1)
				return tts.GetVisibleCellCount(c);

			return c / visibleSegmentCount;
		}

		/// <summary>
		/// Rows follow the time axis in vertical views; in horizontal views the roles of rows and
		/// columns swap.
		/// </summary>
		public override int VisibleRowCount
		{
			get
			{
				if (Calendar.TimetableSettings.IsVertical)
					return RealVisibleRowCount;

				return RealVisibleColumnCount;
			}
		}

		int RealVisibleRowCount
		{
			get
			{
				if (visibleSegmentCount != -1)
					return visibleSegmentCount;

				if (Calendar.TimetableSettings.IsVertical)
					return contents.Height / Calendar.TimetableSettings.GetVisibleCellCount(contents.Height);

				return contents.Width / Calendar.TimetableSettings.GetVisibleCellCount(contents.Width);
			}
		}

		public override int VisibleColumnCount
		{
			get
			{
				if (Calendar.TimetableSettings.IsVertical)
					return RealVisibleColumnCount;

				return RealVisibleRowCount;
			}
		}

		int RealVisibleColumnCount
		{
			// A column always spans one cell across the time axis.
			get { return 1; }
		}

		public Point ScrollPosition
		{
			// The scroll position is stored on the parent, so columns under the same parent share
			// it and setting it scrolls them all.
			get { return Parent.ScrollPosition; }
			set { Parent.ScrollPosition = value; }
		}

		public Resource Resource
		{
			get { return resource; }
		}

		public bool FirstVisible
		{
			get { return firstVisible; }
			set { firstVisible = value; }
		}

		public int WholeDaysCount
		{
			get { return wholdDaysCount; }
			set { wholdDaysCount = value; }
		}

		bool IsWorkDay
		{
			get
			{
				// A day is a work day unless it is one of the calendar's two weekend days.
				DayOfWeek dow = interval.DayOfWeek;
				return
					dow != Calendar.FirstWeekendDay &&
					dow != Calendar.SecondWeekendDay;
			}
		}
	}
}
