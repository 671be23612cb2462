/*
 * Lays out and paints a horizontal resource schedule: up to three stacked timeline bands above a
 * content area holding one row element per resource. Visit rebuilds the rows and the start and end
 * times. UpdateLayout splits the client area into the bands and contentBounds, then UpdateColumns
 * turns that width into scroll columns of one ScrollStep each, and OnRepaintRequested places the
 * rows for the current scroll position. PaintChildren paints the rows and then each band through
 * DrawTimeline, whose bands share the currentTimeMarker field. The scroll position maps to dates
 * through GetScrolledStart and GetRangeStart/End, which GetDateAt, hit testing and the drop
 * methods use, so layout must run before painting or hit testing reads the band fields.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using IxvoTran.Scheduling.WinForms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Row container for the horizontal resource view; all band and content rectangles are kept in
	/// this element's local coordinates and converted with ToRootBounds only when handed to
	/// callers.
	/// </summary>
	class ResourceView2 : ViewElementBase
	{
		/// <summary>
		/// Area left after the timeline bands, set by UpdateLayout; row placement, column counts,
		/// visible row counts and the scrolled end all derive from it.
		/// </summary>
		private Rectangle contentBounds;
		/// <summary>
		/// Band rectangles stay Empty when the settings show fewer timelines, so the Contains and
		/// size checks on them simply fail.
		/// </summary>
		private Rectangle bottomTimelineBounds;
		private Rectangle middleTimelineBounds;
		private Rectangle topTimelineBounds;

		/// <summary>
		/// Top-level ResourceRow children, replaced wholesale on every Visit.
		/// </summary>
		ElementList rows;
		/// <summary>
		/// Last scroll values seen by OnScroll, replayed onto each row Visit creates so new rows
		/// start at the view's scroll state.
		/// </summary>
		int scrollHorizontal;
		int scrollVertical;
		/// <summary>
		/// Both counts are in ScrollStep units, computed by UpdateColumns and never below 1.
		/// </summary>
		int visibleColumns;
		int totalColumns;

		/// <summary>
		/// Cached by Visit: the start is rounded down and the end up to the bottom timeline unit.
		/// </summary>
		DateTime startTime;
		DateTime endTime;

		/// <summary>
		/// Reset to Empty at the start of each paint; the first band that draws the current-time
		/// marker stores its rectangle here and later bands reuse its X and Width so the marker
		/// lines up across bands.
		/// </summary>
		Rectangle currentTimeMarker;

		/// <summary>
		/// The resource rows by their row index.
		/// </summary>
		Dictionary<int, ResourceRow> rowsByIndex = null;
		#region IxvoTran.FX
		/// <summary>
		/// The scroll fields are set to -1 before Visit so the rows it creates receive those
		/// starting values through OnScroll.
		/// </summary>
		public ResourceView2(Calendar calendar, ViewElement parent, Rectangle bounds) : base(calendar, parent)
		{ 
			scrollHorizontal = -1;
			scrollVertical = -1;
			Visit();
			Bounds = bounds;
		} 
		#endregion

		/// <summary>
		/// Paints background and border, then the rows through the base call, then the top, middle
		/// and bottom bands, so the bands are drawn over any row content that overlaps them.
		/// </summary>
		public override void PaintChildren(RenderContext context)
		{ 
			#region IxvoTran.FX
			ResourceViewSettings settings = Calendar.ResourceViewSettings;
			Rectangle bounds = ClientBounds;
			Style s = settings.Style;
			Painter fx = new Painter(context.Target, Calendar.ImageList);
			fx.FillBackground(bounds, s, context.FillBrush);
			fx.DrawBorder(bounds, s);

			bounds = ScheduleHelpers.ClampRectangleToCenter(bounds, -s.BorderLeftWidth, - s.BorderTopWidth, -s.BorderRightWidth, -s.BorderBottomWidth);

			// Cleared before any band draws so the marker position is recomputed for this paint
			// rather than reused from the previous one.
			currentTimeMarker = Rectangle.Empty;
			base.PaintChildren(context); 

			// The top band is drawn unconditionally; unlike the other two it offers no
			// CustomDrawElement hook and only raises the after-draw notification. The trailing
			// argument 0, 1 or 2 tells listeners which band is meant.
			if (settings.Timelines >= 3 && topTimelineBounds.Width > 0 && topTimelineBounds.Height > 0)
			{ 
				Style st = settings.TopTimelineSettings.Style;
				fx.FillHeaderBackground(topTimelineBounds, st, context.FillBrush);
				DrawTopTimeline(context, fx); 
				fx.DrawHeaderBorder(topTimelineBounds, st);

				if (Calendar.HasDrawListeners())
				{
					Calendar.RaiseCustomDrawElement(CustomDrawElements.ResourceViewTimeline, s, topTimelineBounds, "", fx.Target, 0, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}

			} // if top visible 

			if (settings.Timelines >= 2 && middleTimelineBounds.Width > 0 && middleTimelineBounds.Height > 0)
			{
				Style st = settings.MiddleTimelineSettings.Style;
				bool custom = false;

				// A drawing listener that returns true replaces the default fill, text and border
				// of this band; the after-draw notification is raised either way.
				if (Calendar.HasDrawingListeners())
				{
					custom = Calendar.CustomDrawElement(CustomDrawElements.ResourceViewTimeline, s, middleTimelineBounds, "", fx.Target, 1, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}
				if (!custom)
				{
					fx.FillHeaderBackground(middleTimelineBounds, st, context.FillBrush);
					DrawMiddleTimeline(context, fx); 
					fx.DrawHeaderBorder(middleTimelineBounds, st);
				}

				if (Calendar.HasDrawListeners())
				{
					Calendar.RaiseCustomDrawElement(CustomDrawElements.ResourceViewTimeline, s, middleTimelineBounds, "", fx.Target, 1, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}

			} // if middle visible 

			if (settings.Timelines >= 1 && bottomTimelineBounds.Width > 0 && bottomTimelineBounds.Height > 0)
			{
				Style st = settings.BottomTimelineSettings.Style;
				bool custom = false;

				if (Calendar.HasDrawingListeners())
				{
					custom = Calendar.CustomDrawElement(CustomDrawElements.ResourceViewTimeline, s, bottomTimelineBounds, "", fx.Target, 2, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}
				if (!custom)
				{
					fx.FillHeaderBackground(bottomTimelineBounds, st, context.FillBrush);
					DrawBottomTimeline(context, fx); 
					fx.DrawHeaderBorder(bottomTimelineBounds, st);
				
					// draw 3D look
					int prh = st.HeaderBorderBottomWidth;
					int pth = prh;
					if (pth == 0) pth = 1;
					fx.DrawLine(bottomTimelineBounds.Left + prh, bottomTimelineBounds.Bottom - pth, bottomTimelineBounds.Right - prh - 1, bottomTimelineBounds.Bottom - pth, st); 
				}

				if (Calendar.HasDrawListeners())
				{
					Calendar.RaiseCustomDrawElement(CustomDrawElements.ResourceViewTimeline, s, bottomTimelineBounds, "", fx.Target, 2, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
				}

			} // if bottom visible 

			#endregion
		} 
		/// <summary>
		/// Resolves the three timeline bands to root coordinates; any other element is left to the
		/// base view.
		/// </summary>
		public override Rectangle GetElementBounds(CalendarElement element, int index)
		{
			if (element == CalendarElement.ResourceViewBottomTimeline)
			{
				return ViewElementBase.ToRootBounds(this, bottomTimelineBounds);
			}
			else if (element == CalendarElement.ResourceViewMiddleTimeline)
			{
				return ViewElementBase.ToRootBounds(this, middleTimelineBounds);
			}
			else if (element == CalendarElement.ResourceViewTopTimeline)
			{
				return ViewElementBase.ToRootBounds(this, topTimelineBounds);
			}

			return base.GetElementBounds(element, index);
		}

		/// <summary>
		/// Level 0 is where the timeline bands live, so it is routed to the band lookup above;
		/// deeper levels go to the base with all indices.
		/// </summary>
		public override Rectangle GetElementBounds(CalendarElement element, int index, int column, int level, int row)
		{
			if (level == 0)
			{
				return GetElementBounds(element, index); 
			}

			return base.GetElementBounds(element, index, column, level, row);
		}

		/// <summary>
		/// Draws one band in two passes: the first walks unit-aligned cells from the aligned start
		/// to the visible end, drawing tick lines, sub-ticks and the current-time marker and
		/// collecting cell rectangles; the second draws each cell's text, optionally spanning
		/// several cells. A final step draws the partial cell that precedes the first aligned tick.
		/// </summary>
		private void DrawTimeline(RenderContext context, Painter painter, TimelineSettings timeline, TimelineKind kind, Rectangle area, bool fitLeadingText, bool showSubTicks, int subTickSize)
		{ 
			#region IxvoTran.FX
			// An empty band has nothing to draw and would make the width ratios meaningless.
			if (area.Width <= 0 || area.Height <= 0) return;

			ResourceViewSettings settings = Calendar.ResourceViewSettings;
			TimelineSettings bts = settings.BottomTimelineSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();
			Style style = timeline.Style;

			DateTime paStart = GetRangeStart();
			DateTime paEnd = GetRangeEnd();

			// The row header strip sits at the band's left, so only realWidth maps to time.
			int rowHeaderWidth = 0;
			if (settings.RealGroupRowHeader)
			{
				rowHeaderWidth = settings.RowHeaderSize;
			}

			int realWidth = area.Width - rowHeaderWidth;

			// Every x position is area.Left + rowHeaderWidth + visibleTicks(paStart, t) /
			// totalTicks * realWidth; for example realWidth 600 with a 10 hour range puts a tick
			// 2.5 hours in at 150 px.
			long totalTicks = TimelineHelper.GetVisibleTicks(paStart, paEnd, settings, cal);

			// align the start to the timeline unit
			DateTime paBase = TimelineHelper.RoundUpToUnit(paStart, timeline.Unit, timeline.UnitCount, cal);
			
			// move to the next visible time
			paBase = TimelineHelper.NextVisibleTime(paBase, settings, bts.Unit, bts.UnitCount, cal);
			// The loop below starts from the first unit boundary at or after the range start,
			// which is why the partial cell before it needs its own step at the end.
			DateTime tickStart = paBase;

			// Ensures the current-time marker is drawn at most once per band, even when the
			// leading partial cell is considered later.
			bool currentInDrawn = false;

			// Parallel lists filled only for cells that get a rectangle, so the same index refers
			// to the same cell in the text pass.
			List<Rectangle> tickRects = new List<Rectangle>();
			List<DateTime> tickStarts = new List<DateTime>();
			List<DateTime> tickEnds = new List<DateTime>();

			// draw ticks and text
			while (tickStart < paEnd)
			{
				// Cells past the view's end time are dropped unless padding dates are shown.
				if (tickStart >= GetEndTime() && settings.ShowPaddingDates != State.Enabled) 
					break;

				// tickEnd is the next unit boundary moved to visible time; tick2 is the start plus
				// only the visible ticks inside the unit, so the marker position ignores hidden
				// time.
				DateTime tickEnd = TimelineHelper.AddTimeUnits(tickStart, timeline.Unit, timeline.UnitCount, cal);
				DateTime tick2 = tickStart.AddTicks(TimelineHelper.GetVisibleTicks(tickStart, tickEnd, settings, cal));
				tickEnd = TimelineHelper.NextVisibleTime(tickEnd, settings, timeline.Unit, timeline.UnitCount, cal);

				int left = area.Left + rowHeaderWidth;
				if (totalTicks != 0)
				{
					left += (int)((float)TimelineHelper.GetVisibleTicks(paStart, tickStart, settings, cal) / 
						(float)totalTicks * realWidth);
				}
				int top = area.Top;

				int right = area.Left + rowHeaderWidth;
				if (totalTicks != 0)
				{
					right += (int)((float)TimelineHelper.GetVisibleTicks(paStart, tickEnd, settings, cal) / 
						(float)totalTicks * realWidth);
				}
				int bottom = area.Bottom;
				
				// The last cell may reach past the range end; it is clipped to the band.
				if (right > area.Right)
					right = area.Right;

				// Mirrors the cell inside the band for right-to-left layout: with area Left 0,
				// Right 800, a cell from 100 to 250 becomes 550 to 700.
				if (Calendar.IsRightToLeft)
				{
					int t = area.Right - (left - area.Left);
					left = area.Right - (right - area.Left);
					right = t;
				}

				// Cells that round to zero width are skipped but time still advances, and they are
				// kept out of the lists so the indices stay aligned.
				if (left == right)
				{
					tickStart = tickEnd;
					continue;
				}

				Rectangle rect = Rectangle.FromLTRB(left, top, right, bottom);
				tickRects.Add(rect);

				// draw tick lines
				if (timeline.ShowTicks == State.Enabled)
				{
					// Tick length is capped at the band height minus one so the line starts inside
					// the band.
					int ts = timeline.TickSize;
					if (ts > area.Height - 1)
						ts = area.Height - 1;

					if (Calendar.IsRightToLeft)
						painter.DrawLine(right, bottom - ts - 1, right, bottom - 1, style);
					else
						painter.DrawLine(left, bottom - ts - 1, left, bottom - 1, style);
				}

				// draw subticks
				if (showSubTicks)
				{
					// Sub-ticks are spaced about five pixels apart: a 50 px cell gives stc = 9
					// lines at steps of 5 px; a cell narrower than 10 px gives none.
					int cnt = 5;
					int stc = (right - left) / cnt - 1;
					float step = (float)(right - left) / (float)(stc + 1);
					int stt = subTickSize;
					if (stt > area.Height - 1) stt = area.Height - 1;
					float pos = step;
					for (int i = 0; i < stc; i++)
					{
						if (Calendar.IsRightToLeft)
							painter.DrawLine(right - (int)pos, bottom - stt - 1, right - (int)pos, bottom - 1, style);
						else
							painter.DrawLine(left + (int)pos, bottom - stt - 1, left + (int)pos, bottom - 1, style);
						pos += step;
					}
				}

				// draw the current time marker
				if (!currentInDrawn && timeline.ShowCurrentTime == State.Enabled)
				{
					// The marker range is the cell clipped to the visible range, ending at tick2
					// so hidden time is excluded.
					DateTime now = Calendar.CurrentTime;
					DateTime ctstart = tickStart;
					if (ctstart < paStart)
						ctstart = paStart;
					DateTime ctend = tick2;
					if (ctend > paEnd) 
						ctend = paEnd;
					if (ctstart <= now && now < ctend)
					{
						// Fraction of the cell elapsed times its width; a 120 px cell covering 60
						// minutes with now 15 minutes in gives start 30.
						int start = (int)(((float)(now.Ticks - ctstart.Ticks) / (float)(ctend.Ticks - ctstart.Ticks)) * rect.Width);
						if (Calendar.IsRightToLeft)
							start = rect.Width - start;

						Rectangle ctRectangle = Rectangle.Empty;
						// The marker is a 15 px strip ending at the current time in left-to-right
						// layout; in right-to-left it is shifted to start there instead.
						ctRectangle.X = rect.X + start - 15;
						ctRectangle.Y = rect.Y;
						ctRectangle.Width = 15;
						ctRectangle.Height = rect.Height;

						if (Calendar.IsRightToLeft)
							ctRectangle.X += ctRectangle.Width;

						// The extended marker spans the whole client height instead of only the
						// band.
						if (timeline.ExtendedCurrentTimeMarker == State.Enabled)
						{
							Rectangle bounds = this.ClientBounds;
							ctRectangle.Y = bounds.Y;
							ctRectangle.Height = bounds.Height;
						}
						
						Rectangle nower = ctRectangle;
						// Shrunk by one pixel, then trimmed so it never extends beyond the band
						// horizontally.
						nower.Inflate(-1, -1);

						if (nower.X < area.X)
						{
							int diff = area.X - nower.X;
							nower.X += diff;
							nower.Width -= diff;
						}

						if (nower.Right > area.Right)
						{
							nower.Width = area.Right - nower.Left;
						}

						// The first band to draw the marker fixes its horizontal position; later
						// bands copy it so all bands show one aligned marker.
						if (currentTimeMarker.IsEmpty)
							currentTimeMarker = nower;
						else
						{
							nower.X = currentTimeMarker.X;
							nower.Width = currentTimeMarker.Width;
						}

						// The gradient is painted only when the context supplies no fill brush and
						// the colour is not transparent; alpha runs from 0 to 125 toward the
						// current-time edge, hence the 180 degree angle in right-to-left.
						if (context.FillBrush == null &&
							timeline.NowFillColor != Color.Transparent)
						{ 
							float angle = 0;
							if (Calendar.IsRightToLeft)
								angle = 180;
							LinearGradientBrush lgb = new LinearGradientBrush(
								nower, 
								Color.FromArgb(0, timeline.NowFillColor), 
								Color.FromArgb(125, timeline.NowFillColor), 
								angle); 
							painter.Target.FillRectangle(lgb, nower);
							lgb.Dispose();
						}

						// The solid line sits on the edge that corresponds to the current time.
						Pen pen = new Pen(timeline.NowColor);
						if (Calendar.IsRightToLeft)
							painter.Target.DrawLine(pen, new Point(nower.Left, nower.Top), new Point(nower.Left, nower.Bottom));
						else
							painter.Target.DrawLine(pen, new Point(nower.Right - 1, nower.Top), new Point(nower.Right - 1, nower.Bottom));

						pen.Dispose();

						currentInDrawn = true;
					}
				}

				tickStarts.Add(tickStart);
				tickEnds.Add(tickEnd);
					
				tickStart = tickEnd;
			}

			// How many cells one text covers: an explicit SpanCellCount wins; with SpanCellCount 0
			// a TimelineScale below 100 widens it, for example scale 30 gives ceil(3.33) = 4
			// cells, and 100 or more keeps 1.
			int boxSpan = 1;
			if (timeline.SpanTexts == State.Enabled)
			{
				if (timeline.SpanCellCount == 0)
				{
					if (settings.TimelineScale < 100)
						boxSpan = (int)Math.Ceiling(100.0 / settings.TimelineScale);
				}
				else
				{
					boxSpan = timeline.SpanCellCount;
				}
			}

			// finally the tick texts
			for (int i = 0; i < tickRects.Count; i++)
			{
				Rectangle curRect = tickRects[i];
				DateTime curTick = tickStarts[i];
				
				// The formatted text goes through CustomizeElementText, whose result is what is
				// drawn and passed to listeners.
				string tickText = curTick.ToString(timeline.Format, Calendar.GetDateTimeFormat()).Trim();
				tickText = Calendar.CustomizeElementText(CalendarTextElements.ResourceViewTimeline, tickText, (int)kind, curTick, TimeSpan.Zero, tickEnds[i] - curTick);

				bool custom = false;
				if (Calendar.HasDrawingListeners())
				{
					custom = Calendar.CustomDrawElement(CustomDrawElements.ResourceViewTimelineCell, style, curRect, tickText, painter.Target, (int)kind, curTick, TimeSpan.Zero, tickEnds[i] - curTick);
				}
				// Only every boxSpan-th cell draws text, across a rectangle unioned with the
				// following cells up to the end of the list; a custom drawing listener still sees
				// each cell on its own.
				if (!custom && i % boxSpan == 0)
				{
					Rectangle spanRect = curRect;
					for (int j = i + 1; j < i + boxSpan; j++)
					{
						if (j >= tickRects.Count)
							break;

						spanRect = Rectangle.Union(spanRect, tickRects[j]);
					}
					painter.DrawHeaderText(tickText, spanRect, style);
				}

				// The after-draw notification fires for every cell, including those whose text was
				// covered by a span.
				if (Calendar.HasDrawListeners())
				{
					Calendar.RaiseCustomDrawElement(CustomDrawElements.ResourceViewTimelineCell, style, curRect, tickText, painter.Target, (int)kind, curTick, TimeSpan.Zero, tickEnds[i] - curTick);
				}
			}

			// draw time span
			if (paBase > paStart)
			{
				// tickBegin is one unit before the aligned start, moved back to visible time, so
				// the label shows the start of that unit.
				DateTime tickBegin = TimelineHelper.SubtractTimeUnits(paBase, timeline.Unit, timeline.UnitCount, cal);
				tickBegin = TimelineHelper.PreviousVisibleTime(tickBegin, settings, timeline.Unit, timeline.UnitCount, cal);

				string tickText = tickBegin.ToString(timeline.Format, Calendar.GetDateTimeFormat()).Trim();
				tickText = Calendar.CustomizeElementText(CalendarTextElements.ResourceViewTimeline, tickText, (int)kind, tickBegin, TimeSpan.Zero, paBase - tickBegin);
				
				Rectangle boundsRect;

				// The upper bands keep the leading label readable: the cell ends at the aligned
				// start and its left edge moves further left when the text needs more room than
				// the visible part.
				if (fitLeadingText == true)
				{
					int left = area.Left + rowHeaderWidth;
					int top = area.Top;
					int right = area.Left + rowHeaderWidth;
					if (totalTicks != 0)
					{
						right += (int)((float)TimelineHelper.GetVisibleTicks(paStart, paBase, settings, cal) / 
							(float)totalTicks * realWidth);
					}
					int bottom = area.Bottom;

					// calculate text bounds
					Font font = style.HeaderFont;					
					// A temporary Graphics is created only to measure the header font text; the
					// extra 5 px is padding.
					Graphics g = Calendar.CreateGraphics();
					int widthText = (int)g.MeasureString(tickText, font).Width + 5;
					g.Dispose();

					if (right > area.Right)
						right = area.Right;

					// The left edge is pushed left to fit the text, possibly outside the band; the
					// clip below hides what falls beyond the time area.
					if (right - left < widthText)
						left = right - widthText;

					if (Calendar.IsRightToLeft)
					{
						int t = area.Right - (left - area.Left);
						left = area.Right - (right - area.Left);
						right = t;
					}

					boundsRect = Rectangle.FromLTRB(left, top, right, bottom);
				}
				else
				{
					// The bottom band places the partial cell at tickBegin's position on the same
					// scale instead of fitting the text.
					int left = area.Left + rowHeaderWidth;
					if (totalTicks != 0)
					{
						left += (int)((float)TimelineHelper.GetVisibleTicks(paStart, tickBegin, settings, cal) / 
							(float)totalTicks * realWidth);
					}

					int top = area.Top;

					int right = area.Left + rowHeaderWidth;
					if (totalTicks != 0)
					{
						right += (int)((float)TimelineHelper.GetVisibleTicks(paStart, paBase, settings, cal) / 
							(float)totalTicks * realWidth);
					}
					int bottom = area.Bottom;

					if (Calendar.IsRightToLeft)
					{
						int t = area.Right - (left - area.Left);
						left = area.Right - (right - area.Left);
						right = t;
					}

					boundsRect = Rectangle.FromLTRB(left, top, right, bottom);
				}

				// The clip begins at the row header edge, so text of the partial cell cannot spill
				// over the row header strip.
				Rectangle clipRect;

				if (Calendar.IsRightToLeft)
				{
					clipRect = new Rectangle(boundsRect.X, boundsRect.Y, area.Right - rowHeaderWidth - boundsRect.X, boundsRect.Height);
				}
				else
				{
					int ulx = area.Left + rowHeaderWidth;
					clipRect = new Rectangle(ulx, boundsRect.Y, boundsRect.Right - ulx, boundsRect.Height);
				}

				bool custom = false;
				if (Calendar.HasDrawingListeners())
				{
					custom = Calendar.CustomDrawElement(CustomDrawElements.ResourceViewTimelineCell, style, boundsRect, tickText, painter.Target, (int)kind, tickBegin, TimeSpan.Zero, paBase - tickBegin);
				}
				if (!custom)
				{
					// The leading cell may hold the current time when no full cell did; its range
					// runs from the range start to the aligned start.
					if (!currentInDrawn && timeline.ShowCurrentTime == State.Enabled)
					{
						DateTime now = Calendar.CurrentTime;
						DateTime ctstart = paStart;
						DateTime ctend = paEnd;
						if (ctend > paBase)
							ctend = paBase;
						if (ctstart <= now && now < ctend)
						{
							Rectangle ret = Rectangle.Intersect(boundsRect, clipRect);
							if (ret.Width != 0)
							{
								// The position uses visible ticks within the clipped rectangle
								// ret, so hidden time does not shift the marker.
								int start = (int)((float)TimelineHelper.GetVisibleTicks(ctstart, now, settings, cal) / 
									(float)TimelineHelper.GetVisibleTicks(ctstart, ctend, settings, cal) * ret.Width);
								if (Calendar.IsRightToLeft)
									start = ret.Width - start;

								Rectangle ctRectangle = Rectangle.Empty;
								ctRectangle.X = ret.X + start - 15;
								ctRectangle.Y = ret.Y;
								ctRectangle.Width = 15;
								ctRectangle.Height = ret.Height;

								if (Calendar.IsRightToLeft)
									ctRectangle.X += ctRectangle.Width;

								if (timeline.ExtendedCurrentTimeMarker == State.Enabled)
								{
									Rectangle bounds = this.ClientBounds;
									ctRectangle.Y = bounds.Y;
									ctRectangle.Height = bounds.Height;
								}

								Rectangle nower = ctRectangle;
								nower.Inflate(-1, -1);

								if (nower.X < area.X)
								{
									int diff = area.X - nower.X;
									nower.X += diff;
									nower.Width -= diff;
								}

								if (nower.Right > area.Right)
								{
									nower.Width = area.Right - nower.Left;
								}
								
								if (currentTimeMarker.IsEmpty)
									currentTimeMarker = nower;
								else
								{
									// When a marker was already placed, ctRectangle is re-widened
									// by one pixel on each side so the gradient brush matches the
									// shared marker before its inflate.
									nower.X = currentTimeMarker.X;
									nower.Width = currentTimeMarker.Width;

									ctRectangle.X = nower.X - 1;
									ctRectangle.Width = nower.Width + 2;
								}

								if (context.FillBrush == null &&
									timeline.NowFillColor != Color.Transparent)
								{ 
									float angle = 0;
									if (Calendar.IsRightToLeft)
										angle = 180;
									LinearGradientBrush lgb = new LinearGradientBrush(
										ctRectangle, 
										Color.FromArgb(0, timeline.NowFillColor), 
										Color.FromArgb(125, timeline.NowFillColor), 
										angle); 
									painter.Target.FillRectangle(lgb, nower);
									lgb.Dispose();
								}

								Pen pen = new Pen(timeline.NowColor);
								if (Calendar.IsRightToLeft)
									painter.Target.DrawLine(pen, new Point(nower.Left, nower.Top), new Point(nower.Left, nower.Bottom));
								else
									painter.Target.DrawLine(pen, new Point(nower.Right - 1, nower.Top), new Point(nower.Right - 1, nower.Bottom));
								
								pen.Dispose();
							}
						}
					}

					// draw subticks
					if (showSubTicks)
					{
						int rectLeft = boundsRect.Left;
						int rectRight = boundsRect.Right;
						int rectBottom = boundsRect.Bottom;
						int cnt = 5;
						int stc = (rectRight - rectLeft) / cnt - 1;
						float step = (float)(rectRight - rectLeft) / (float)(stc + 1);
						int stt = subTickSize;
						if (stt > boundsRect.Height - 1) stt = boundsRect.Height - 1;
						float pos = step;
						for (int i = 0; i < stc; i++)
						{
							if (Calendar.IsRightToLeft)
								painter.DrawLine(rectRight - (int)pos, rectBottom - stt - 1, rectRight - (int)pos, rectBottom - 1, style);
							else
								painter.DrawLine(rectLeft + (int)pos, rectBottom - stt - 1, rectLeft + (int)pos, rectBottom - 1, style);
							pos += step;
						}
					}

					// The text is clipped to the intersection of the existing clip and clipRect;
					// the original clip is restored before both regions are disposed.
					System.Drawing.Region oldRegion = new Region(clipRect);
					Region regWindow = painter.Target.Clip;
					oldRegion.Intersect(regWindow);
					painter.Target.Clip = oldRegion;

					painter.DrawHeaderText(tickText, boundsRect, style);
					
					painter.Target.Clip = regWindow;
					oldRegion.Dispose();
					regWindow.Dispose();
				}

				if (Calendar.HasDrawListeners())
				{
					Calendar.RaiseCustomDrawElement(CustomDrawElements.ResourceViewTimelineCell, style, boundsRect, tickText, painter.Target, (int)kind, tickBegin, TimeSpan.Zero, paBase - tickBegin);
				}
			}
			#endregion
		}  


		/// <summary>
		/// The bottom band places its leading cell without text fitting and is the only band that
		/// may draw sub-ticks.
		/// </summary>
		private void DrawBottomTimeline(RenderContext context, Painter painter)
		{
			ResourceViewSettings vs = Calendar.ResourceViewSettings;
			TimelineSettings ts = vs.BottomTimelineSettings;

			DrawTimeline(context, painter, ts, TimelineKind.Bottom, bottomTimelineBounds, false, vs.ShowSubTicks == State.Enabled, vs.SubTickSize);
		}

		/// <summary>
		/// Upper bands fit their leading label and never draw sub-ticks.
		/// </summary>
		private void DrawMiddleTimeline(RenderContext context, Painter painter)
		{
			TimelineSettings ts = Calendar.ResourceViewSettings.MiddleTimelineSettings;
			DrawTimeline(context, painter, ts, TimelineKind.Middle, middleTimelineBounds, true, false, 0);
		}

		private void DrawTopTimeline(RenderContext context, Painter painter)
		{
			TimelineSettings ts = Calendar.ResourceViewSettings.TopTimelineSettings;
			DrawTimeline(context, painter, ts, TimelineKind.Top, topTimelineBounds, true, false, 0);
		}
		
		#region IxvoTran.FX
		/// <summary>
		/// The point is in local coordinates like the band rectangles; bands are tested top,
		/// middle, bottom, and a hit converts the point to band-relative coordinates for GetDateAt
		/// and stops the base hit test.
		/// </summary>
		public override void HitTest(Point point, HitTestContext context)
		{
			if (topTimelineBounds.Contains(point))
			{
				context.ShouldStop = true;
				context.Result |= HitTestResult.ResourceViewTopTimeline;
				context.Bounds = ViewElementBase.ToRootBounds(this, topTimelineBounds);

				Point p = new Point(point.X - topTimelineBounds.X, point.Y - topTimelineBounds.Y);
				context.Date = GetDateAt(p);
			}
			else if (middleTimelineBounds.Contains(point))
			{
				context.ShouldStop = true;
				context.Result |= HitTestResult.ResourceViewMiddleTimeline;
				context.Bounds = ViewElementBase.ToRootBounds(this, middleTimelineBounds);

				Point p = new Point(point.X - middleTimelineBounds.X, point.Y - middleTimelineBounds.Y);
				context.Date = GetDateAt(p);
			}
			else if (bottomTimelineBounds.Contains(point))
			{
				context.ShouldStop = true;
				context.Result |= HitTestResult.ResourceViewBottomTimeline;
				context.Bounds = ViewElementBase.ToRootBounds(this, bottomTimelineBounds);

				Point p = new Point(point.X - bottomTimelineBounds.X, point.Y - bottomTimelineBounds.Y);
				context.Date = GetDateAt(p);
			}

			if (!context.ShouldStop) { base.HitTest(point, context); }
		}
		#endregion
		#region IxvoTran.FX
		/// <summary>
		/// Expects a point relative to the timeline band, as HitTest supplies. The label width is
		/// taken as the pixels per bottom unit, so the offset is posInHeader * unitTicks /
		/// labelWidth; with a 60 px label, a 1 hour unit and position 90, the result is 1.5 hours
		/// after the scrolled start, snapped through ComputeVisibleStart.
		/// </summary>
		public DateTime GetDateAt(Point point)
		{
			ResourceViewSettings ps = Calendar.ResourceViewSettings;
			TimelineSettings ts = ps.BottomTimelineSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();

			DateTime paStart = GetScrolledStart();

			float totalWidth = TimelineHelper.GetTimelineLabelWidth(Calendar);
			DateTime bsStart = GetStartTime();
			DateTime bsBase = TimelineHelper.AddTimeUnits(bsStart, ts.Unit, ts.UnitCount, cal);

			long bsBaseTicks = bsBase.Ticks - bsStart.Ticks;

			int posInHeader = 0;
			// In right-to-left the position is measured from the bottom band's right edge.
			if (Calendar.IsRightToLeft)
			{
				posInHeader = (bottomTimelineBounds.Right - point.X);
			}
			else
			{
				posInHeader = point.X;
			}
			
			// exclude the row header width
			if (ps.RealGroupRowHeader)
			{
				posInHeader -= ps.RowHeaderSize;
			}

			long searchTicks = (long)((float)posInHeader * (float)bsBaseTicks / totalWidth);

			return TimelineHelper.ComputeVisibleStart(paStart + new TimeSpan(searchTicks), ps, GetStartTime(), cal);
		}
		#endregion
		#region IxvoTran.FX
		/// <summary>
		/// Zero-sized elements are never visible, which is how OnRepaintRequested marks rows
		/// scrolled out in lanes mode.
		/// </summary>
		public override bool IsChildVisible(ViewElement element)
		{
			if (element.Bounds.Width == 0 && element.Bounds.Height == 0) return false;
			ResourceViewSettings vs = Calendar.ResourceViewSettings;
			if (vs.ViewStyle == ResourceViewStyle.Lanes)
			{
				// Visible lanes run from the scroll position over the full lanes that fit plus one
				// for a partial lane: LaneSize 20 and height 110 give first + 6.
				int first_r = ScrollPosition.Y;
				int last_r = first_r + contentBounds.Height / vs.LaneSize;
				if (contentBounds.Height % vs.LaneSize > 0) last_r++;

				  // row of 1st and last rows of current resource
				int r = 0;
				{
					// The element's first lane is the sum of RowCount of the rows before it; it
					// counts as visible when its first or last lane falls in the visible span or
					// it covers the whole span.
					int index = rows.IndexOf(element);
					for (int i = 0; i < index; i++)
					{
						ResourceRow cgroup = rows[i] as ResourceRow;
						r += cgroup.RowCount;
					}
				}
				int sr = r;
				int er = r + element.RowCount - 1;

				if (sr >= first_r && sr <= last_r ||
					er >= first_r && er <= last_r ||
					sr <= first_r && er >= last_r) return true;
			}
			else
			{
				// Without lanes each row is one scroll unit, so visibility is a plain index range
				// check.
				int index = rows.IndexOf(element);
				int top = ScrollPosition.Y;
				int bottom = ScrollPosition.Y + this.VisibleRowCount - 1;
				if (index >= top && index <= bottom)
				{
					return true;
				}
				return false;
			}

			return false;
		}
		#endregion

		public override void Accept(ElementVisitor visitor)
		{
			visitor.VisitResourceView(this);
		} 

		/// <summary>
		/// Stacks the bands from the top inside the border and gives the remainder to
		/// contentBounds. A band size of 0 means font height plus 4, for example a 15.2 px font
		/// gives 20; each size is clamped to the remaining height, and HeaderSpacing follows the
		/// top and middle bands only.
		/// </summary>
		public override void UpdateLayout()
		{
			#region IxvoTran.FX
			Rectangle bounds = ClientBounds;
			ResourceViewSettings pas = Calendar.ResourceViewSettings; 

			// An empty client area clears the bands and leaves contentBounds and the column counts
			// as they were.
			if (bounds.Width == 0 && bounds.Height == 0)
			{ 
				bottomTimelineBounds = Rectangle.Empty;
				middleTimelineBounds = Rectangle.Empty;
				topTimelineBounds = Rectangle.Empty;
				return;
			}

			Graphics g = Calendar.CreateGraphics();
			Style s = pas.Style;
			System.Drawing.Font f = s.HeaderFont;
			bounds = ScheduleHelpers.ClampRectangleToCenter(bounds, -s.BorderLeftWidth, -s.BorderTopWidth, -s.BorderRightWidth, -s.BorderBottomWidth);

			bottomTimelineBounds = Rectangle.Empty;
			middleTimelineBounds = Rectangle.Empty;
			topTimelineBounds = Rectangle.Empty;

			if (pas.Timelines >= 3)
			{
				int size = pas.TopTimelineSettings.Size;

				if (size == 0)
				{ 
					System.Drawing.Font f2 = pas.TopTimelineSettings.Style.HeaderFont;
					// A band style without a header font falls back to the view style's header
					// font.
					if (f2 == null) f2 = f;

					size = (int)Math.Ceiling(f2.GetHeight(g)) + 4;
 				}

				if (size > bounds.Height)
					size = bounds.Height;
				if (size < 0)
					size = 0;

				topTimelineBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, size);

				bounds.Y += size + pas.HeaderSpacing;
				bounds.Height -= size + pas.HeaderSpacing;
			}

			if (pas.Timelines >= 2)
			{
				int size = pas.MiddleTimelineSettings.Size;

				if (size == 0)
				{
					System.Drawing.Font f2 = pas.MiddleTimelineSettings.Style.HeaderFont;
					if (f2 == null) f2 = f;

					size = (int)Math.Ceiling(f2.GetHeight(g)) + 4;
				}

				if (size > bounds.Height)
					size = bounds.Height;
				if (size < 0)
					size = 0;

				middleTimelineBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, size);

				bounds.Y += size + pas.HeaderSpacing;
				bounds.Height -= size + pas.HeaderSpacing;
			}

			if (pas.Timelines >= 1)
			{
				int size = pas.BottomTimelineSettings.Size;

				if (size == 0)
				{
					System.Drawing.Font f2 = pas.BottomTimelineSettings.Style.HeaderFont;
					if (f2 == null) f2 = f;

					size = (int)Math.Ceiling(f2.GetHeight(g)) + 4;
				}

				if (size > bounds.Height)
					size = bounds.Height;
				if (size < 0)
					size = 0;

				bottomTimelineBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, size);

				bounds.Y += size;
				bounds.Height -= size;
			}

			contentBounds = bounds;
			
			g.Dispose();
			// UpdateColumns runs after contentBounds is assigned because the column math reads its
			// width.
			RequestRepaint();
			UpdateColumns();
			#endregion
		}


		/// <summary>
		/// Expresses the visible width and the whole date range in ScrollStep columns. With a 600
		/// px time width, a 60 px label per 1 hour unit and a 30 minute step, 10 hours fit, giving
		/// 20 visible columns; a 24 hour visible range gives 48 total.
		/// </summary>
		private void UpdateColumns()
		{ 
			#region IxvoTran.FX
			visibleColumns = 1;
			totalColumns = 1;

			ResourceViewSettings settings = Calendar.ResourceViewSettings;
			TimelineSettings bts = settings.BottomTimelineSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();

			DateTime bsStart = GetStartTime();
			DateTime paEnd = GetEndTime();

			float totalWidth = TimelineHelper.GetTimelineLabelWidth(Calendar);
			DateTime bsBase = TimelineHelper.AddTimeUnits(bsStart, bts.Unit, bts.UnitCount, cal);

			long bsBaseTicks = bsBase.Ticks - bsStart.Ticks;

			// exclude the row header width
			int realWidth = contentBounds.Width;
			if (settings.RealGroupRowHeader)
			{
				realWidth -= settings.RowHeaderSize;
			}

			long ticksInVisibleRectangle = (long)((double)realWidth / (double)totalWidth * bsBaseTicks);

			long paTicks = TimelineHelper.GetVisibleTicks(bsStart, paEnd, settings, cal);

			long smallStep = settings.ScrollStep.Ticks;

			// Total columns round up so a partial last step is still reachable; visible columns
			// round down so only whole steps count as visible.
			float count = (float)Math.Ceiling((double)paTicks / smallStep);
			float visibleCount = (float)Math.Floor((double)ticksInVisibleRectangle / smallStep);

			visibleColumns = (int)visibleCount;
			totalColumns = (int)count;

			if (visibleColumns < 1)
			{
				visibleColumns = 1;
			}
			if (totalColumns < 1)
			{
				totalColumns = 1;
			}
			#endregion
		}
		
		#region IxvoTran.FX
		/// <summary>
		/// Assigns each row its bounds for the current vertical scroll before the base repaint.
		/// </summary>
		protected override void OnRepaintRequested(bool skipLaneUpdate)
		{
			ResourceViewSettings vs = Calendar.ResourceViewSettings;
			Rectangle bounds = contentBounds;

			if (vs.ViewStyle == ResourceViewStyle.Lanes)
			{
				// In lanes mode y starts above the content by the scrolled lanes, and each row is
				// LaneSize times its RowCount tall.
				int y = bounds.Y - ScrollPosition.Y * vs.LaneSize;
				int row = 0;

				for (int i = 0; i < rows.Count; i++)
				{
					ResourceRow r = rows[i] as ResourceRow;

					// Lane counts are recomputed unless the caller asks to skip that step.
					if (!skipLaneUpdate)
					{
						r.ComputeLaneCount();
					}

					Rectangle g = Rectangle.Empty;

					g.X = bounds.X;
					g.Y = y;
					g.Width = bounds.Width;
					g.Height = vs.LaneSize * r.RowCount;
					y += g.Height;

					// Rows above the content collapse to zero height at its top, rows reaching
					// past the bottom are cut, and a zero height also zeroes the width so
					// IsChildVisible treats the row as hidden.
					if (g.Bottom <= contentBounds.Top)
					{
						g.Y = contentBounds.Top;
						g.Height = 0;
					}
					else if (g.Bottom > contentBounds.Bottom)
					{
						g.Height = (System.Math.Max(0, contentBounds.Bottom - g.Y));
					}
				    
					if (g.Height == 0)
						g.Width = 0;

					// FirstVisible marks the row whose lane range contains the first scrolled
					// lane.
					r.FirstVisible = (row <= ScrollPosition.Y && ScrollPosition.Y < row + r.RowCount);
					r.Bounds = g;
					row += r.RowCount;
				}

			}
			else
			{
				// Content height is shared by the visible rows, but never below MinRowSize.
				float rowHeight = this.VisibleRowCount > 0 ? (float)bounds.Height / (float)this.VisibleRowCount : vs.MinRowSize;
				if (rowHeight < vs.MinRowSize)
					rowHeight = vs.MinRowSize;

				for (int i = 0; i < rows.Count; i++)
				{
					ResourceRow r = rows[i] as ResourceRow;

					Rectangle g = Rectangle.Empty;
					int index = i - this.ScrollPosition.Y;

					g.X = bounds.X;
					// Both edges are rounded from exact positions so heights add up without gaps:
					// a 100 px area with 3 rows gives edges 0, 33, 67, 100 and heights 33, 34, 33.
					// Rows before the scroll position get negative indexes and land above the
					// content.
					g.Y = (int)Math.Round(bounds.Y + index * rowHeight);
					g.Width = bounds.Width;
					g.Height = (int)Math.Round(bounds.Y + ((index + 1) * rowHeight)) - g.Y;

					r.FirstVisible = (i == ScrollPosition.Y);
					r.Bounds = g;
				}
			}

			base.OnRepaintRequested(skipLaneUpdate);
		}
		#endregion

		#region IxvoTran.FX
		/// <summary>
		/// Rebuilds the rows from the level-0 groups, recomputes the start and end times, and
		/// re-indexes all rows; it runs from the constructor and whenever the view is revisited.
		/// </summary>
		public override void Visit()
		{
			var vs = Calendar.ResourceViewSettings;
			var resList = new ElementList();
			
			System.Collections.ICollection resources = Calendar.GetGroupsByLevel(0);
			if (resources != null)
			{
				ViewElement last = null;
				ResourceCollection2 rm = new ResourceCollection2();
				foreach (Resource resource in resources)
				{
					resList.Add(last = new ResourceRow(Calendar, this, Rectangle.Empty, rm.WithResource(resource), 0));
					last.OnScroll(scrollHorizontal, scrollVertical);
				}
			}
			
			// Expanded states carry over by position only when the row count is unchanged;
			// otherwise new rows keep their defaults.
			if (rows != null && rows.Count == resList.Count)
			{
				for (int i = 0; i < rows.Count; i++)
				{
					(resList[i] as ResourceRow).Expanded = (rows[i] as ResourceRow).Expanded;
				}
			}

			rows = resList;

			var ts = vs.BottomTimelineSettings;
			var cal = Calendar.GetCalendar();

			// Rounding up and stepping back one unit when that passed StartDate rounds the start
			// down to a bottom unit boundary.
			startTime = vs.StartDate;
			startTime = TimelineHelper.RoundUpToUnit(startTime, ts.Unit, ts.UnitCount, cal);
			if (startTime > vs.StartDate)
				startTime = TimelineHelper.SubtractTimeUnits(startTime, ts.Unit, ts.UnitCount, cal);

			endTime = vs.EndDate;
			endTime = TimelineHelper.RoundUpToUnit(endTime, ts.Unit, ts.UnitCount, cal);

			// With hiding, the end moves forward unit by unit past hidden time; if the iteration
			// cap is reached the rounded end is kept instead.
			if (vs.IsHiding)
			{
				int iter = 0;
				var endDate = endTime;
				while (TimelineHelper.IsHiddenTime(endDate, vs, cal))
				{
					if (iter == 60*24*7 /* days of timetable are zero*/)
						break;

					endDate = TimelineHelper.AddTimeUnits(endDate, ts.Unit, ts.UnitCount, cal);
					iter++;
				}

				if (iter < 60 * 24 * 7)
					endTime = endDate;
			}

			// The base visit runs after rows is replaced, and the index map is rebuilt afterwards,
			// with the row and column counters threaded through every row's AssignRowIndices.
			base.Visit();
			rowsByIndex = new Dictionary<int, ResourceRow>();
			int r = 0;
			int c = 0;

			foreach (var curr in rows)
			{
				((ResourceRow)curr).AssignRowIndices(ref r, ref c, rowsByIndex);
			}
		}
		#endregion
		public override DateTime GetStartTime()
		{
			return startTime;
		}

		public override DateTime GetEndTime()
		{
			return endTime;
		}

		#region IxvoTran.FX
		/// <summary>
		/// Each horizontal scroll column is one ScrollStep: a 30 minute step at X 4 starts 2 hours
		/// after the start time.
		/// </summary>
		private DateTime GetScrolledStart()
		{
			DateTime b = GetStartTime();
			ResourceViewSettings vs = Calendar.ResourceViewSettings;
			return b + new TimeSpan(vs.ScrollStep.Ticks * ScrollPosition.X);
		}
		#endregion
		#region IxvoTran.FX
		/// <summary>
		/// In lanes mode the vertical scroll position is a lane index looked up in the index map;
		/// otherwise it indexes the top-level rows directly.
		/// </summary>
		public override Resource GetFirstResource()
		{
			ResourceViewSettings vs = Calendar.ResourceViewSettings;

			if (vs.ViewStyle == ResourceViewStyle.Lanes)
			{
				int first_r = ScrollPosition.Y;
				return GetRowByIndex(first_r).GetFirstResource();
			}
			else
			{
				int top = ScrollPosition.Y;
				return rows[top].GetFirstResource();
			}
		}
		#endregion
		#region IxvoTran.FX
		public override Resource GetLastResource()
		{
			ResourceViewSettings vs = Calendar.ResourceViewSettings;

			if (vs.ViewStyle == ResourceViewStyle.Lanes)
			{
				int last_r = ScrollPosition.Y +	contentBounds.Height / vs.LaneSize - 1; 
				if (contentBounds.Height % vs.LaneSize > 0) last_r++;
				// The index counts lanes, so it is clamped to the last lane and then walked
				// over the leaf rows, each spanning RowCount lanes, to the row holding that lane.
				if (last_r >= this.RowCount) last_r = this.RowCount - 1;
				int leaf = 0;
				while (GetRowByIndex(leaf + 1) != null && last_r >= GetRowByIndex(leaf).RowCount)
					last_r -= GetRowByIndex(leaf++).RowCount;

				return GetRowByIndex(leaf).GetLastResource();
			}
			else
			{
				// The last visible row is clamped to the last existing row when fewer rows remain
				// than fit.
				int bottom = ScrollPosition.Y + this.VisibleRowCount - 1;
				if (bottom >= rows.Count)
				{
					bottom = rows.Count - 1;
				}

				return rows[bottom].GetLastResource();
			}
		}

		#endregion 
		#region IxvoTran.FX
		/// <summary>
		/// The scrolled start is passed through ComputeVisibleStart so the range start follows the
		/// hidden time settings.
		/// </summary>
		public override DateTime GetRangeStart()
		{
			DateTime t = GetScrolledStart();
			System.Globalization.Calendar cal = Calendar.GetCalendar();
			return TimelineHelper.ComputeVisibleStart(t, Calendar.ResourceViewSettings, GetStartTime(), cal);
		}
		#endregion
		#region IxvoTran.FX
		/// <summary>
		/// Uses the same pixels-per-unit scale as GetDateAt to turn the content width, minus any
		/// row header, into a tick span after the scrolled start.
		/// </summary>
		private DateTime GetScrolledEnd()
		{
			ResourceViewSettings vs = Calendar.ResourceViewSettings;

			TimelineSettings ts = vs.BottomTimelineSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();

			DateTime bsStart = GetStartTime();
			DateTime bsBase = TimelineHelper.AddTimeUnits(bsStart, ts.Unit, ts.UnitCount, cal);

			int width = contentBounds.Width;
			if (vs.RealGroupRowHeader)
				width -= vs.RowHeaderSize;

			float totalWidth = TimelineHelper.GetTimelineLabelWidth(Calendar);
			long bsBaseTicks = bsBase.Ticks - bsStart.Ticks;
			long ticksInVisibleRectangle = (long)(width / totalWidth * bsBaseTicks);

			return GetScrolledStart() + new TimeSpan(ticksInVisibleRectangle);
		}
		#endregion
		#region IxvoTran.FX
		public override DateTime GetRangeEnd()
		{
			DateTime t = GetScrolledEnd();
			System.Globalization.Calendar cal = Calendar.GetCalendar();
			var resSettings = Calendar.ResourceViewSettings;
			var calendarStart = GetStartTime();
			return TimelineHelper.ComputeVisibleStart(t, resSettings, calendarStart, cal);
		}
		#endregion
		#region IxvoTran.FX
		/// <summary>
		/// Scrolls so the drop date and target resource come into view. With no item and a date
		/// already inside the visible range it returns false without scrolling.
		/// </summary>
		public override bool CanDropItem(DateTime date, Resource resource, Item item)
		{
			if (item == null && (GetRangeStart() <= date && date <= GetRangeEnd())) return false;

			ResourceViewSettings vs = Calendar.ResourceViewSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();
			DateTime cc = GetStartTime();
			long smallStep = vs.ScrollStep.Ticks;

			date = TimelineHelper.ComputeVisibleEnd(date, vs, cc, cal);
			// The column is the whole number of ScrollSteps from the start; only columns strictly
			// between 0 and totalColumns are handled here, and the column is capped so a full page
			// of columns stays visible.
			float x = (float)Math.Floor((float)(date.Ticks - cc.Ticks) / smallStep);

			if (0f < x && x < totalColumns)
			{
				if (x > totalColumns - visibleColumns)
					x = totalColumns - visibleColumns;

				// The target row is the sum of RowCount of the rows before the resource, matched
				// by reference; in lanes mode the item's row inside that resource is added.
				int index = 0;
				for (int i = 0; i < rows.Count; i++)
				{
					ResourceRow current = rows[i] as ResourceRow;

					// find the first row of the annotated resource, if ViewStyle = Lanes
					if ((object)current.Resource == (object)resource)
					{
						if (vs.ViewStyle != ResourceViewStyle.Lanes) break;

						index += current.FindItemRow(item);
						break;
					}
					else
					{
						index += current.RowCount;
					}
				}

				// Clamped so the scroll never passes the last full page of rows and never goes
				// below 0.
				if (index > this.RowCount - this.VisibleRowCount)
					index = this.RowCount - this.VisibleRowCount;
				if (index < 0)
					index = 0;

				this.ScrollPosition = new Point((int)x, index);

				return true;
			}
			else
			{
				return base.CanDropItem(date, resource, item);
			}
		}
		#endregion
		#region IxvoTran.FX
		/// <summary>
		/// Like CanDropItem but only scrolls horizontally, rounds to the nearest column and accepts
		/// column 0.
		/// </summary>
		public override bool CanDropAt(DateTime date)
		{

			ResourceViewSettings vs = Calendar.ResourceViewSettings;
			System.Globalization.Calendar cal = Calendar.GetCalendar();
			DateTime cc = GetStartTime();
			long smallStep = vs.ScrollStep.Ticks;

			date = TimelineHelper.ComputeVisibleEnd(date, vs, cc, cal);
			float x = (float)Math.Round((float)(date.Ticks - cc.Ticks) / smallStep);

			if (0f <= x && x < totalColumns)
			{
				if (x > totalColumns - visibleColumns)
					x = totalColumns - visibleColumns;

				ScrollPosition = new Point((int)x, ScrollPosition.Y);

				return true;
			}
			else
			{
				return base.CanDropAt(date);
			}
		}
		#endregion 

		/// <summary>
		/// Stored so rows created by a later Visit start at the same scroll values.
		/// </summary>
		public override void OnScroll(int horizontal, int vertical)
		{
			scrollHorizontal = horizontal;
			scrollVertical = vertical;
			
			base.OnScroll(horizontal, vertical);
		}

		/// <summary>
		/// Gets the row at the specified index.
		/// </summary>
		/// <param name="index">The index of the row to get.</param>
		public ResourceRow GetRowByIndex(int index)
		{
			// Returns null for indexes not in the map; the map exists only after Visit has run.
			ResourceRow rg = null; 
			if (rowsByIndex.TryGetValue(index, out rg)) return rg;

			return null;
		}

		/// <summary>
		/// Returns the first match any top-level row reports, searching rows in order.
		/// </summary>
		public ResourceRow FindRowByResources(Resource[] resources)
		{ 
			foreach (var current in rows)
			{
				ResourceRow rg = null;
				if (((ResourceRow)current).FindByResources(resources, ref rg)) return rg;
			} 

			return null;
		}

		/// <summary>
		/// Union of the bands in use; the bottom band is always the base.
		/// </summary>
		public override Rectangle HeaderBounds
		{
			get 
			{
				Rectangle b = bottomTimelineBounds; 
				ResourceViewSettings settings = Calendar.ResourceViewSettings;

				if (settings.Timelines >= 2)
					b = Rectangle.Union(b, middleTimelineBounds);
				if (settings.Timelines >= 3)
					b = Rectangle.Union(b, topTimelineBounds);

				return b; 
			} 
		}

		public override Rectangle ContentsBounds
		{ 
			get 
			{
				#region IxvoTran.FX
				ResourceViewSettings vs = Calendar.ResourceViewSettings;
				Rectangle b = contentBounds;

				// With no rows the full content area is returned without removing the row header
				// strip.
				if (rows.Count == 0) return b;

				if (vs.RealGroupRowHeader)
				{
					// The row header strip is taken from the right in right-to-left layout and
					// from the left otherwise.
					if (Calendar.IsRightToLeft)
					{  
						b.Width -= vs.RowHeaderSize;
					}
					else
					{
						b.X += vs.RowHeaderSize;
						b.Width -= vs.RowHeaderSize;
					}
				}

				return b;
				#endregion
			} 
		} 

		/// <summary>
		/// Exposes the row list itself, not a copy.
		/// </summary>
		public override IList<ViewElement> Children
		{
			get
			{ 
				return rows;
			}
		}

		/// <summary>
		/// Gets the total row count. Row count is the number of rows accessible through this RowContainer.
		/// </summary>
		/// <value>The row count.</value>
		public override int RowCount
		{
			get
			{
				ResourceViewSettings vs = Calendar.ResourceViewSettings;

				// In lanes mode rows count in lanes, summed over every top-level row.
				if (vs.ViewStyle == ResourceViewStyle.Lanes)
				{
					int count = 0;

					// combined spans from all rows
					foreach (ResourceRow current in rows)
					{
						count += current.RowCount;
					}

					return count;
				}
				else
				{
					System.Collections.ICollection r = Calendar.GetGroupCollection();
					if (r != null) return r.Count;

					return 0;
				}
			}
		}
		/// <summary>
		/// Gets the date ranges column count.  Date ranges column count is the number of columns accessible through this DateRangeContainer.
		/// </summary>
		/// <value>The total date ranges count.</value>
		public override int ColumnCount
		{
			get
			{
				return totalColumns;
			} 
		}
		/// <summary>
		/// Gets the number of visible rows.
		/// </summary>
		/// <value>The number of visible rows.</value>
		public override int VisibleRowCount
		{
			get
			{
				// Lanes: as many whole lanes as fit. Otherwise the smallest of the VisibleRows
				// setting, the group count and the rows of MinRowSize that fit; for example 10, 6
				// groups and 200 px at 25 px give 6.
				ResourceViewSettings vs = Calendar.ResourceViewSettings;

				if (vs.ViewStyle == ResourceViewStyle.Lanes)
				{
					return Math.Max(0, contentBounds.Height / vs.LaneSize);
				}
				else
				{
					int rr = vs.VisibleRows;

					System.Collections.ICollection r = Calendar.GetGroupCollection();
					int rc = 0;
					if (r != null) rc = r.Count;

					rc = System.Math.Min(rc, contentBounds.Height / vs.MinRowSize);

					if (rr > rc) rr = rc;
					return rr;
				}
			}
		}

		/// <summary>
		/// Computed by UpdateColumns together with ColumnCount.
		/// </summary>
		public override int VisibleColumnCount
		{
			get { return visibleColumns; }
		}

		/// <summary>
		/// Gets the orientation of this view.
		/// </summary>
		/// <value>The orientation.</value>
		public override Orientation Orientation
		{
			get { return Orientation.Horizontal; }
		}
	}
}
