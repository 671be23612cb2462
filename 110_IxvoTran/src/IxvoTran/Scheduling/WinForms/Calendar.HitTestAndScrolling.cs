using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.WinForms
{
	#region Calendar Control

	/// <summary>
	/// Implements a Calendar control.
	/// </summary>
	public partial class Calendar : System.Windows.Forms.Control, ISupportInitialize
	{
		internal bool IsDateBlocked(System.DateTime date)
		{
			bool
				blocked = false;
			int
				priority = int.MinValue;

			foreach (DateStyle style in dateStyles)
			{
				// A style applies if its priority is at least the best seen so far. On equal
				// priority the later match wins, so header date styles beat day-of-week styles,
				// which beat date styles. With no match the date is not blocked. Only the date
				// part is compared.
				if (style.Priority >= priority &&
					style.From <= date.Date &&
					style.To >= date.Date)
				{
					priority = style.Priority;
					blocked = !style.AllowItems;
				}
			}

			System.DayOfWeek
				dayOfWeek = date.DayOfWeek;

			foreach (DayOfWeekStyle style in dayOfWeekStyles)
			{
				if (style.Priority >= priority &&
					style.DayOfWeek == dayOfWeek)
				{
					priority = style.Priority;
					blocked = !style.AllowItems;
				}
			}

			foreach (DateStyle style in headerDateStyles)
			{
				if (style.Priority >= priority &&
					style.From <= date.Date &&
					style.To >= date.Date)
				{
					priority = style.Priority;
					blocked = !style.AllowItems;
				}
			}

			return blocked;
		}

		internal bool IsRangeBlocked(System.DateTime start, System.DateTime end)
		{
			System.DateTime
				day = start.Date;
			bool
				blocked = false;
			// The end is exclusive at midnight. Mon 09:00 to Wed 00:00 checks Mon and Tue, while
			// Mon 09:00 to Wed 10:00 also checks Wed. The range is blocked if any day in it is
			// blocked.
			for (; day < (end == end.Date ? end.Date : end.Date.AddDays(1)); day = day.AddDays(1))
				blocked |= IsDateBlocked(day);
			return blocked;
		}

		private void SetSelectionRange(System.DateTime start, System.DateTime end)
		{
			if (!IsDateSelectable(start) || !IsDateSelectable(end))
				return;

			DateTime
				firstDate = gridHost.GetStartTime();

			DateTime
				lastDate = gridHost.GetEndTime();

			TimeSpan
				duration = end - start;

			// Shift the range inside the displayable span, keeping its duration.
			if (start < firstDate)
			{
				start = firstDate;
				end = start + duration;
			}

			if (end > lastDate)
			{
				end = lastDate;
				start = end - duration;
			}

			resizeEndDate = start;
			lastClickDate = end;

			// Without Shift the anchor moves to the new range. With Shift the old anchor is kept,
			// and the anchor range is applied first so the selection extends from it.
			if (!IsShiftDown)
			{
				anchorDate = start;
				resizeStartDate = end;
			}

			CalendarTool
				tool;

			if (calendarView == CalendarView.Timetable)
				tool = new TimetableSelectionTool(this, true);
			else if (calendarView == CalendarView.ResourceView)
				tool = new CalendarDragSelector(this, true);
			else
				tool = new SelectionDragTool(this, true);

			if (IsShiftDown)
				tool.UpdateDrag(new HitTestArgs(anchorDate, resizeStartDate, anchorDate, false, Point.Empty, selection.Resource, selection.ResourcePath, -1));

			tool.UpdateDrag(new HitTestArgs(resizeEndDate, lastClickDate, resizeEndDate, false, Point.Empty, selection.Resource, selection.ResourcePath, -1));
			tool.Complete(Point.Empty);
		}

		private void MoveSelection(System.TimeSpan offset)
		{
			// Offsets under one second truncate to 0 and are ignored.
			if ((int)offset.TotalSeconds == 0)
				return;

			if (selection.IsEmpty)
				return;

			SetSelectionRange(resizeEndDate + offset, lastClickDate + offset);
		}

		/// <summary>
		/// Gets first visible resource.
		/// </summary>
		/// <returns>First visible resource.</returns>
		public Resource GetFirstVisibleResource()
		{
			return gridHost.GetFirstResource();
		}

		/// <summary>
		/// Gets last visible resource.
		/// </summary>
		/// <returns>Last visible resource.</returns>
		public Resource GetLastVisibleResource()
		{
			return gridHost.GetLastResource();
		}

		/// <summary>
		/// Gets first visible date.
		/// </summary>
		/// <returns>First visible date.</returns>
		public System.DateTime GetFirstVisibleDate()
		{
			return gridHost.GetRangeStart();
		}

		/// <summary>
		/// Gets last visible date.
		/// </summary>
		/// <returns>Last visible date.</returns>
		public System.DateTime GetLastVisibleDate()
		{
			return gridHost.GetRangeEnd();
		}

		/// <summary>
		/// Gets the first available date.
		/// </summary>
		/// <returns>First displayable date.</returns>
		public System.DateTime GetFirstDate()
		{
			return gridHost.GetStartTime();
		}

		/// <summary>
		/// Gets the last available date.
		/// </summary>
		/// <returns>Last displayable date.</returns>
		public System.DateTime GetLastDate()
		{
			return gridHost.GetEndTime();
		}

		/// <summary>
		/// Gets the displayable date at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>Date at the point.</returns>
		public System.DateTime GetDateAt(int x, int y)
		{
			return GetDateAt(new Point(x, y));
		}

		/// <summary>
		/// Gets the displayable date at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>Date at the point.</returns>
		public System.DateTime GetDateAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext(false);
			gridHost.HitTest(point, hitTest);
			return hitTest.Date;
		}

		/// <summary>
		/// Gets the displayable date at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <param name="bounds">Bounds of the date on screen.</param>
		/// <returns>Date at the point.</returns>
		public System.DateTime GetDateAt(int x, int y, ref Rectangle bounds)
		{
			return GetDateAt(new Point(x, y), ref bounds);
		}

		/// <summary>
		/// Gets the displayable date at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <param name="bounds">Bounds of the date on screen.</param>
		/// <returns>Date at the point.</returns>
		public System.DateTime GetDateAt(Point point, ref Rectangle bounds)
		{
			HitTestContext
				hitTest = new HitTestContext(false);
			gridHost.HitTest(point, hitTest);
			bounds = hitTest.Bounds;
			return hitTest.Date;
		}

		public System.DateTime SnapInResourceView(System.DateTime date)
		{
			System.Globalization.Calendar
				calendar = GetCalendar();

			// How many of each unit make the next larger one, used only to choose the snap origin.
			// A month counts as 4 weeks here, and Year has no larger unit.
			Dictionary<TimeUnit, int>
				unitsInNext = new Dictionary<TimeUnit, int>();
			unitsInNext[TimeUnit.Second] = 60;
			unitsInNext[TimeUnit.Minute] = 60;
			unitsInNext[TimeUnit.Hour] = 24;
			unitsInNext[TimeUnit.Day] = 7;
			unitsInNext[TimeUnit.Week] = 4;
			unitsInNext[TimeUnit.Month] = 12;
			unitsInNext[TimeUnit.Year] = 1;

			var
				snapUnit = resourceViewSettings.SnapUnit;
			int
				snapCount = resourceViewSettings.SnapUnitCount;

			// Find the coarsest unit that lines up with the snap step, so snap points repeat from
			// a fixed origin. Each pass divides the count by how many of the current unit make the
			// next one, until the count is 1 or less or Year is reached. For 90 minutes: 90/60 =
			// 1.5 (Hour), then 1.5/24 ≈ 0.06 (Day), so snapping counts from midnight. This relies
			// on TimeUnit values running from Second to Year in order, so that ++ steps to the
			// next larger unit.
			TimeUnit
				baseUnit = snapUnit;
			float
				baseCount = snapCount;
			for (; baseCount > 1; baseUnit++)
			{
				if (baseUnit == TimeUnit.Year)
					break;
				baseCount /= unitsInNext[baseUnit];
			}

			System.DateTime
				origin = DateTime.MinValue;
			if (baseUnit == TimeUnit.Year)
			{
				int
					year = calendar.GetYear(date);
				// A multi-year step starts at a year divisible by the rounded-up count. With 5
				// years, 2023 gets the origin 2020.
				if (baseCount > 1f)
					origin = calendar.ToDateTime(year - year % (int)Math.Ceiling(baseCount), 1, 1, 0, 0, 0, 0);
				else
					origin = calendar.ToDateTime(year, 1, 1, 0, 0, 0, 0);
			}
			else if (baseUnit == TimeUnit.Month)
			{
				origin = calendar.ToDateTime(calendar.GetYear(date), calendar.GetMonth(date), 1, 0, 0, 0, 0);
			}
			else
			{
				long
					unitTicks = GetUnitTicks(baseUnit);
				// Units from a second up to a week have a fixed length, so the origin is the date
				// floored to a whole unit counted from DateTime.MinValue.
				origin = new DateTime(date.Ticks - date.Ticks % unitTicks);
			}

			System.DateTime
				previous, next;
			// Calendar steps for years and months are not fixed tick counts, so walk forward from
			// the origin in steps of snapCount. With 3 months, the origin is 1 January and the
			// candidates are quarter starts. When date equals the origin, the loop never runs and
			// the origin is returned.
			if (snapUnit == TimeUnit.Year)
			{
				previous = DateTime.MinValue;
				next = origin;
				for (; next < date; next = calendar.AddYears(next, snapCount))
					previous = next;

				if (next.Ticks - date.Ticks > date.Ticks - previous.Ticks)
					return previous;
				return next;
			}
			else if (snapUnit == TimeUnit.Month)
			{
				previous = DateTime.MinValue;
				next = origin;

				for (; next < date; next = calendar.AddMonths(next, snapCount))
					previous = next;

				if (next.Ticks - date.Ticks > date.Ticks - previous.Ticks)
					return previous;
				return next;
			}

			long
				stepTicks = GetUnitTicks(snapUnit) * snapCount;

			long
				offset = date.Ticks - origin.Ticks;

			// Floor the offset from the origin to a whole number of steps. Example with a
			// 90-minute step and origin at midnight: 10:50 is 650 minutes in, 650 % 90 = 20, so
			// lower is 10:30 and upper is 12:00.
			offset -= offset % stepTicks;

			System.DateTime
				lower = origin.AddTicks(offset);

			System.DateTime
				upper = lower.AddTicks(stepTicks);

			// Return the nearer boundary. Only a strictly closer lower bound wins, so an exact
			// midpoint snaps to upper. For 10:50 the distances are 80 and 20 minutes, so 10:30 is
			// returned.
			if (upper.Ticks - date.Ticks > date.Ticks - lower.Ticks)
				return lower;

			return upper;
		}

		/// <summary>
		/// Only fixed-length units have a tick size. Month, Year and any other unit give 0, and
		/// SnapInResourceView uses this only for units below Month.
		/// </summary>
		static long GetUnitTicks(TimeUnit unit)
		{
			switch (unit)
			{
				case TimeUnit.Second: return TimeSpan.TicksPerSecond;
				case TimeUnit.Minute: return TimeSpan.TicksPerSecond * 60;
				case TimeUnit.Hour: return TimeSpan.TicksPerSecond * 60 * 60;
				case TimeUnit.Day: return TimeSpan.TicksPerSecond * 60 * 60 * 24;
				case TimeUnit.Week: return TimeSpan.TicksPerSecond * 60 * 60 * 24 * 7;
			}
			return 0;
		}

		/// <summary>
		/// Gets the exact date and time at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>A date and time at the point.</returns>
		public System.DateTime GetExactDateAt(int x, int y)
		{
			return GetExactDateAt(new Point(x, y));
		}

		/// <summary>
		/// Gets the exact date and time at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>A date and time at the point.</returns>
		public System.DateTime GetExactDateAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext(false);
			gridHost.HitTest(point, hitTest);
			return hitTest.ExactDate;
		}

		/// <summary>
		/// Gets the contact at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>Contact at the point.</returns>
		public Contact GetContactAt(int x, int y)
		{
			return GetContactAt(new Point(x, y));
		}

		/// <summary>
		/// Gets the contact at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>Contact at the point.</returns>
		public Contact GetContactAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			return hitTest.Resource as Contact;
		}

		/// <summary>
		/// Gets the resource at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>Resource at the point.</returns>
		public Resource GetResourceAt(int x, int y)
		{
			return GetResourceAt(new Point(x, y));
		}

		/// <summary>
		/// Gets the resource at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>Resource at the point.</returns>
		public Resource GetResourceAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			return hitTest.Resource;
		}

		/// <summary>
		/// Gets the resource path at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>Resource at the point.</returns>
		public Resource[] GetResourcesAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			// Null when the point is not over a resource path.
			return hitTest.ResourcePath != null ? hitTest.ResourcePath.Resources : null;
		}

		internal ResourceCollection2 GetResourcePathAt(int x, int y)
		{
			return GetResourcePathAt(new Point(x, y));
		}

		internal ResourceCollection2 GetResourcePathAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			return hitTest.ResourcePath;
		}

		/// <summary>
		/// Gets the location at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>Location at the point.</returns>
		public Location GetLocationAt(int x, int y)
		{
			return GetLocationAt(new Point(x, y));
		}

		/// <summary>
		/// Gets the location at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>Location at the point.</returns>
		public Location GetLocationAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			return hitTest.Resource as Location;
		}

		/// <summary>
		/// Gets the task at the given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>Task at the point.</returns>
		public Task GetTaskAt(int x, int y)
		{
			return GetTaskAt(new Point(x, y));
		}

		/// <summary>
		/// Gets the task at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>Task at the point.</returns>
		public Task GetTaskAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			return hitTest.Resource as Task;
		}

		internal System.Globalization.DateTimeFormatInfo GetDateTimeFormat()
		{
			if (dateTimeFormatInfo != null)
				return dateTimeFormatInfo;

			return culture.DateTimeFormat;
		}

		internal System.Globalization.Calendar GetCalendar()
		{
			// Calendar precedence: explicit override, then the format's calendar, then the
			// culture's.
			if (calendarOverride != null)
				return calendarOverride;

			if (dateTimeFormatInfo != null &&
				dateTimeFormatInfo.Calendar != null)
				return dateTimeFormatInfo.Calendar;

			return culture.DateTimeFormat.Calendar;
		}

		internal int GetWeekOfYear2(System.DateTime date)
		{
			System.Globalization.DateTimeFormatInfo
				format = GetDateTimeFormat();

			System.Globalization.Calendar
				calendar = GetCalendar();

			return calendar.GetWeekOfYear(date, format.CalendarWeekRule, format.FirstDayOfWeek);
		}

		internal int GetMonthsInYear2(int year)
		{
			System.Globalization.Calendar
				calendar = GetCalendar();

			return calendar.GetMonthsInYear(year);
		}

		/// <summary>
		/// Ensures that a particular item is visible.
		/// </summary>
		/// <param name="item">Item to be made visible.</param>
		public void EnsureVisible(Item item)
		{
			Resource
				resource = null;
			// The item's first contact, resource, location or task, depending on grouping. The
			// result may stay null.
			switch (RealGroupType)
			{
				case GroupType.GroupByContacts:
					if (item.Contacts.Count > 0)
						resource = item.Contacts[0];
					break;
				case GroupType.GroupByResources:
					if (contactType != null)
					{
						IList<Resource>
							typed = ScheduleHelpers.ToTypedList<Resource>(item.Resources, contactType);

						if (typed.Count > 0)
							resource = typed[0];
					}
					else if (item.Resources.Count > 0)
					{
						resource = item.Resources[0];
					}
					break;
				case GroupType.GroupByLocations:
					resource = item.Location;
					break;
				case GroupType.GroupByTasks:
					resource = item.Task;
					break;
			}

			// The scroll bars are synced to gridHost.ScrollPosition only when CanDropItem returns
			// true.
			if (gridHost.CanDropItem(item.StartTime, resource, item))
			{
				scrollBars.SetScrollPositions(gridHost.ScrollPosition.X, gridHost.ScrollPosition.Y, false);
			}
		}

		void ScrollToDate(DateTime date)
		{
			if (gridHost.CanDropAt(date))
			{
				scrollBars.SetScrollPositions(gridHost.ScrollPosition.X, gridHost.ScrollPosition.Y, false);
			}
		}

		/// <summary>
		/// Ensures that a particular date is visible.
		/// </summary>
		/// <param name="date">Date to be made visible.</param>
		public void EnsureVisible(DateTime date)
		{
			Resource
				resource = null;
			// In these views, when grouped, prefer the selected resource. Otherwise use the first
			// member of the grouping collection.
			if ((calendarView == CalendarView.Timetable ||
				calendarView == CalendarView.WeekRange ||
				calendarView == CalendarView.ResourceView ||
				calendarView == CalendarView.List) &&
				IsGroupByType(RealGroupType))
				resource = selection.Resource;

			if (resource == null)
			{
				switch (RealGroupType)
				{
					case GroupType.GroupByContacts:
						if (contacts.Count > 0)
							resource = contacts[0];
						break;
					case GroupType.GroupByResources:
						if (contactType != null)
						{
							IList<Resource>
								typed = ScheduleHelpers.ToTypedList<Resource>(resources, contactType);
							if (typed.Count > 0)
								resource = typed[0];
						}
						else if (resources.Count > 0)
							resource = resources[0];
						break;
					case GroupType.GroupByLocations:
						if (locations.Count > 0)
							resource = locations[0];
						break;
					case GroupType.GroupByTasks:
						if (tasks.Count > 0)
							resource = tasks[0];
						break;
				}
			}

			EnsureVisible(date, resource);
		}

		/// <summary>
		/// Ensures that a particular date and
		/// a resource in ResourceView is visible.
		/// </summary>
		/// <param name="date">Date to be made visible.</param>
		/// <param name="resource">Resource to be made visible.</param>
		public void EnsureVisible(DateTime date, Resource resource)
		{
			if (gridHost.CanDropItem(date, resource, null))
			{
				scrollBars.SetScrollPositions(gridHost.ScrollPosition.X, gridHost.ScrollPosition.Y, false);
			}
		}

		/// <summary>
		/// Focuses the view to a specific date range.
		/// If hidden days are skipped use <see cref="TimeScaleSettings.SkipEmpty"/>
		/// at the time when the method is called.</summary>
		/// <param name="start">The first visible day.</param>
		/// <param name="end">The last visible day, including the time of day.</param>
		/// <param name="adjustResolution">True if the method should adjust the timeline resolution.</param>
		public void SetViewport(DateTime start, DateTime end, bool adjustResolution)
		{
			// Runs only when HiddenDays is None or All. Any other mix of hidden days returns
			// without changing the view.
			if (resourceViewSettings.HiddenDays != DaysOfWeek.None)
				if (resourceViewSettings.HiddenDays != DaysOfWeek.All)
					return;
			// BeginInit/EndInit bracket the range, date and scale changes so they are applied
			// together.
			BeginInit();
			// Passing 25 divides the timeline cell width into 25 columns for the resolution fit.
			// Passing 0 skips ApplyTimelineScale and only sets TimelineScale.
			SetViewportRange(start, end, adjustResolution ? 25 : 0);
			EndInit();
		}

		internal void SetViewportRange(DateTime start, DateTime end, int columns)
		{
			// Accept the ends in either order.
			if (start > end)
			{
				DateTime
					temp = start;
				start = end;
				end = temp;
			}

			// Widen the control's date span to cover the requested range. It is never narrowed.
			if (currentDate > start)
				currentDate = start;

			if (endDate < end)
				endDate = end;

			ResourceViewSettings
				settings = resourceViewSettings;

			TimeSpan
				visibleStart = settings.VisibleStartTime;

			TimeSpan
				visibleEnd = settings.VisibleEndTime;

			System.Globalization.Calendar
				calendar = GetCalendar();

			// Move the range ends into the visible hours. A start before the visible start moves
			// to it. An end before the visible start drops to midnight of its day, and one after
			// the visible end moves back to it.
			if (visibleStart != IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultStartTime ||
				visibleEnd != IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultEndTime)
			{
				if (start.TimeOfDay < visibleStart)
					start = start.Date.Add(visibleStart);

				TimeSpan
					endTime = end.TimeOfDay;
				if (endTime < visibleStart)
					end = end.Date;

				if (visibleEnd.Ticks != 0L && endTime > visibleEnd)
					end = end.Date.Add(visibleEnd);
			}

			TimeSpan
				duration = TimeSpan.Zero;

			bool
				limited = visibleStart != IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultStartTime ||
				visibleEnd != IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultEndTime;

			// With limited visible hours, duration counts only the hours shown, not wall-clock
			// time. Example with hours 08:00–17:00, start Mon 10:00 and end Wed 12:00: Monday adds
			// 7h, Wednesday adds 4h, and the whole Tuesday adds 9h, for 20h in total.
			if (limited)
			{
				// A visible end of zero means the end of the day, so that visibleEnd -
				// visibleStart stays positive.
				if (visibleEnd.Ticks == 0L)
					visibleEnd = TimeSpan.FromDays(1.0);

				System.DateTime
					first = start;

				if (first.TimeOfDay < visibleStart)
				{
					first = first.Date;
				}
				else
				{
					if (first.TimeOfDay <= visibleEnd)
					{
						duration += (first.Date.Add(visibleEnd) < end ? visibleEnd : end.TimeOfDay) - first.TimeOfDay;
					}

					first = calendar.AddDays(first.Date, 1);
				}

				System.DateTime
					last = end;

				if (first < last)
				{
					if (last.TimeOfDay > visibleEnd)
					{
						last = calendar.AddDays(last.Date, 1);
					}
					else
					{
						if (last.TimeOfDay >= visibleStart)
						{
							duration += last.TimeOfDay - visibleStart;
						}

						last = last.Date;
					}
				}

				if (first < last)
				{
					duration += TimeSpan.FromTicks((long)(
						(visibleEnd.Ticks - visibleStart.Ticks) *
						(last - first).TotalDays));
				}
			}
			else
				duration = end - start;

			if (columns != 0)
			{
				Rectangle
					cellBounds = GetElementBounds(CalendarElement.ResourceViewCell, -1);

				double
					columnWidth = (double)cellBounds.Width / columns;

				TimelineHelper.ApplyTimelineScale(this, duration, columnWidth);

				// When limited but settings.IsHiding is false, the scale is applied again using
				// the full wall-clock span end - start, with the cell bounds read again after the
				// first scale.
				if (limited && !settings.IsHiding)
				{
					duration = end - start;

					cellBounds = GetElementBounds(CalendarElement.ResourceViewCell, -1);

					columnWidth = (double)cellBounds.Width / columns;

					TimelineHelper.ApplyTimelineScale(this, duration, columnWidth);
				}
			}

			TimeSpan
				unitSpan = TimelineHelper.GetUnitTimeSpan(resourceViewSettings.BottomTimelineSettings.Unit, resourceViewSettings.BottomTimelineSettings.UnitCount);

			// At least one unit, so a very short range does not push the scale past its upper
			// clamp through a near-zero divisor.
			UpdateTimelineScale(Math.Max(1, (double)duration.Ticks / unitSpan.Ticks));

			ScrollToDate(start);
		}

		void UpdateTimelineScale(double units)
		{
			Rectangle
				bounds = GetElementBounds(CalendarElement.ResourceViewCell, -1);

			double
				labelWidth = TimelineHelper.MeasureTimelineLabelWidth(this, false);

			// The scale is a percentage so that one unit spans one label width. Example: a 1000 px
			// cell, 20 units and a 40 px label give 1000/20/40*100 = 125. The result is clamped to
			// 10–1000.
			int
				scale = (int)Math.Floor(bounds.Width / units / labelWidth * 100);

			if (scale < 10)
				scale = 10;

			if (scale > 1000)
				scale = 1000;

			resourceViewSettings.TimelineScale = scale;
		}

		/// <summary>
		/// Resets the drag operation if one is in progress.
		/// </summary>
		public void ResetDrag()
		{
			if (activeDrag != null)
			{
				activeDrag.Cancel();
				activeDrag = null;
				dragMoved = false;

				StopCapture();
			}

			// The suspend and resume flags are cleared even when no drag is active.
			dragSuspendedFlag = false;

			dragResumeFlag = false;
		}

		/// <summary>
		/// Suspends current drag operation if one is in progress.
		/// </summary>
		public void SuspendDrag()
		{
			// Capture is released but activeDrag is kept, so ResumeDrag can continue the same
			// operation.
			dragResumeFlag = true;
			StopCapture();
		}

		/// <summary>
		/// Resumes previously suspended drag operation.
		/// </summary>
		public void ResumeDrag()
		{
			dragResumeFlag = false;
			StartCapture();
		}

		/// <summary>
		/// Retrieves relative position of calendar element w/in the control.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="index">Index of the element.
		/// Some features like Cells and Items are present multiple times in the UI.
		/// </param>
		/// <returns>Element's position.</returns>
		public Rectangle GetElementBounds(CalendarElement element, int index)
		{
			// Navigation buttons and scroll bars belong to the scroll bar host. Every other
			// element comes from the grid.
			if (element == CalendarElement.NavigationButtonLeft ||
				element == CalendarElement.NavigationButtonLeftFast ||
				element == CalendarElement.NavigationButtonRight ||
				element == CalendarElement.NavigationButtonRightFast ||
				element == CalendarElement.HorizontalScrollBar ||
				element == CalendarElement.VerticalScrollBar)
				return scrollBars.GetElementBounds(element);

			return gridHost.GetElementBounds(element, index);
		}

		/// <summary>
		/// Retrives relative position of an item w/in the control.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>The item's position.</returns>
		public Rectangle GetItemBounds(Item item)
		{
			ItemVisualCache
				cache = GetOrCreateItemCache(item);

			// Cached bounds are reused while valid. Fresh bounds are written back when a cache
			// exists.
			if (cache != null)
				if (cache.IsBoundsValid)
					return cache.Bounds;

			Rectangle
				bounds = gridHost.FindItemBounds(item);
			if (cache != null)
				cache.Bounds = bounds;

			return bounds;
		}

		/// <summary>
		/// Returns all visible items.
		/// </summary>
		/// <returns>List of items.</returns>
		public ItemCollection GetVisibleItems()
		{
			ItemCollection
				items = new ItemCollection(true);
			gridHost.CollectItems(items);
			return items;
		}

		/// <summary>
		/// Retrieves the item visible at a given point.
		/// </summary>
		/// <param name="x">x-coordinate of the point.</param>
		/// <param name="y">y-coordinate of the point.</param>
		/// <returns>The item if any.</returns>
		public Item GetItemAt(int x, int y)
		{
			return GetItemAt(new Point(x, y));
		}

		/// <summary>
		/// Retrieves the item visible at a given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>The item if any.</returns>
		public Item GetItemAt(Point point)
		{
			HitTestContext
				hitTest = new HitTestContext();
			gridHost.HitTest(point, hitTest);
			return hitTest.Item;
		}

		/// <summary>
		/// Expands the given row in ResourceView.
		/// </summary>
		/// <param name="resource">Resource column where the row is placed.</param>
		public void ExpandResourceRow(Resource resource)
		{
			ExpandResourceRow(new Resource[1] { resource });
		}

		/// <summary>
		/// Collapses the given row in ResourceView.
		/// </summary>
		/// <param name="resource">Resource column where the row is placed.</param>
		public void CollapseResourceRow(Resource resource)
		{
			CollapseResourceRow(new Resource[1] { resource });
		}

		/// <summary>
		/// Determines if a particular row is expanded.
		/// </summary>
		/// <param name="resource">Resource column where the row is placed.</param>
		/// <returns>True if the row is expanded.</returns>
		public bool IsResourceRowExpanded(Resource resource)
		{
			return IsResourceRowExpanded(new Resource[1] { resource });
		}

		/// <summary>
		/// Expands the given row in ResourceView.
		/// </summary>
		/// <param name="resources">Path of the resources column where the row is placed.</param>
		public void ExpandResourceRow(Resource[] resources)
		{
			// Rows exist only in ResourceView with a ResourceView2 grid. Otherwise nothing
			// changes.
			if (this.calendarView != CalendarView.ResourceView)
				return;
			ResourceView2
				view = gridHost as ResourceView2;
			if (view == null)
				return;
			ResourceRow cell = view.FindRowByResources(resources);
			// Refresh only when the expanded state actually changes. A missing row is ignored.
			if (cell != null)
				if (!cell.Expanded)
				{
					cell.Expanded = true;
					RefreshView(UpdateType.Layout, CellTypeFlags.ResourceRows);
				}
		}

		/// <summary>
		/// Collapses the given row in ResourceView.
		/// </summary>
		/// <param name="resources">Resource column where the row is placed.</param>
		public void CollapseResourceRow(Resource[] resources)
		{
			if (this.calendarView != CalendarView.ResourceView)
				return;
			ResourceView2
				view = gridHost as ResourceView2;
			if (view == null)
				return;
			ResourceRow cell = view.FindRowByResources(resources);
			if (cell != null)
				if (cell.Expanded)
				{
					cell.Expanded = false;
					RefreshView(UpdateType.Layout, CellTypeFlags.ResourceRows);
				}
		}

		/// <summary>
		/// Determines if a particular row is expanded.
		/// </summary>
		/// <param name="resources">Path of the resources column where the row is placed.</param>
		/// <returns>True if the row is expanded.</returns>
		public bool IsResourceRowExpanded(Resource[] resources)
		{
			if (this.calendarView != CalendarView.ResourceView)
				return false;
			ResourceView2
				view = gridHost as ResourceView2;
			if (view == null)
				return false;
			ResourceRow cell = view.FindRowByResources(resources);
			return cell == null ? false : cell.Expanded;
		}

		/// <summary>
		/// Compacts item lanes in ListView mode only.
		/// </summary>
		public void CompactItemLanes()
		{
			CompactItemLanes(activeSchedule.Items);
		}

		/// <summary>
		/// Compacts item lanes in ListView mode only.
		/// </summary>
		/// <param name="items">Items whose lanes must be compacted.</param>
		public void CompactItemLanes(ICollection<Item> items)
		{
			List<Item>
				laidOut = new List<Item>();

			foreach (Item item in items)
			{
				if (!item.AffectsLayout)
					continue;

				if (item.RecurrenceState == RecurrenceState.Master)
				{
					foreach (RecurrenceException
						exception in item.Recurrence.Exceptions)
						if (exception.Item.ViewData != null)
							laidOut.Add(exception.Item);
				}
				else if (item.ViewData != null)
					laidOut.Add(item);
			}

			Dictionary<Item, int>
				lanes = new Dictionary<Item, int>();

			foreach (Item item in laidOut)
			{
				lanes[item] = GetItemListLane(item);
			}

			List<Item>
				ordered = new List<Item>(laidOut);
			ordered.Sort(new ItemListLaneComparer(this, true));

			int
				maxLane = -1;
			foreach (Item item in laidOut)
				maxLane = Math.Max(maxLane, lanes[item]);
			// No laid-out item has a lane, so there is nothing to compact and no refresh is made.
			if (maxLane < 0)
				return;

			List<DateRangeList>
				laneRanges = new List<DateRangeList>();

			for (int lane = 0; lane < maxLane + 1; lane++)
			{
				laneRanges.Add(new DateRangeList());
			}

			foreach (Item item in laidOut)
			{
				int
					lane = lanes[item];
				laneRanges[lane].AddRange(item.StartTime, item.EndTime);
			}

			// Lane changes are bracketed in one modification batch, followed by a single full
			// refresh.
			BeginItemModification();

			foreach (Item item in ordered)
			{
				int
					lane = lanes[item];
				if (lane > 0)
				{
					int
						target = lane - 1;
					// Walk down from the lane just below and stop at the first lane that overlaps
					// the item. target++ then gives the lowest lane reachable without crossing an
					// occupied one. Example: the item is in lane 3, lane 2 is free and lane 1
					// overlaps, so target is 2.
					for (; target >= 0; target--)
					{
						if (laneRanges[target].Overlaps(item.StartTime, item.EndTime))
							break;
					}

					target++;

					if (target < lane)
					{
						ApplyItemListLane(item, target, false);
						RaiseItemListLaneChanged(item, lane);
						// Move the item's range between lane lists, so later items see the lane it
						// has vacated and the one it now fills.
						laneRanges[lane].RemoveRange(item.StartTime, item.EndTime);
						laneRanges[target].AddRange(item.StartTime, item.EndTime);
					}
				}
			}

			EndItemModification();

			RefreshView(UpdateType.Full, CellTypeFlags.All);
		}

		/// <summary>
		/// Gets the item position in list mode.
		/// </summary>
		/// <param name="item">The item prop.</param>
		/// <returns></returns>
		public int GetItemListLane(Item item)
		{
			return GetItemViewData(item).ListLane;
		}

		/// <summary>
		/// Sets the item position in list mode.
		/// </summary>
		/// <param name="item">The item prop.</param>
		/// <param name="lane">The lane prop.</param>
		public void SetItemListLane(Item item, int lane)
		{
			BeginItemModification();

			ApplyItemListLane(item, lane, true);
			EndItemModification();
		}

		void ApplyItemListLane(Item item, int lane, bool refresh)
		{
			GetItemViewData(item).ListLane = lane;
			AssignForcePriorities(new Item[] { item });
			if (refresh)
			{
				// While updates are deferred, only the union of the changed item ranges is kept
				// for a later notification, and no refresh happens now.
				if (deferLaneUpdates)
				{
					if (!_pendingStart.HasValue)
						_pendingStart = item.StartTime;
					else
						_pendingStart = ScheduleHelpers.MinDate(_pendingStart.Value, item.StartTime);
					if (!_pendingEnd.HasValue)
						_pendingEnd = item.EndTime;
					else
						_pendingEnd = ScheduleHelpers.MaxDate(_pendingEnd.Value, item.EndTime);
				}
				else
				{
					NotifyDateRangeChanged(item.StartTime, item.EndTime);
					// List view needs only a layout pass. Other views are fully rebuilt.
					if (calendarView == CalendarView.List)
					{
						RefreshView(UpdateType.Layout, CellTypeFlags.All);
					}
					else
					{
						RefreshView(UpdateType.Full, CellTypeFlags.All);
					}
				}
			}
		}

		internal void AssignForcePriorities(System.Collections.ICollection items)
		{
			List<Item> allItems = null;

			HashSet<Item>
				grouped = GetGroupedItems();
			if (grouped != null)
			{
				allItems = new List<Item>(grouped);
			}
			else
			{
				allItems = new List<Item>(activeSchedule.Items);
			}

			int
				priority = 0;
			foreach (Item item in allItems)
			{
				priority = Math.Max(priority, GetItemViewData(item).ForcePriority);
			}

			// Give the passed items priorities above every existing one, in enumeration order.
			// Example: with a current maximum of 7, two items get 8 and 9, so they sort last
			// before renumbering.
			foreach (Item item in items)
			{
				priority++;
				GetItemViewData(item).ForcePriority = priority;
			}

			// Renumber all items 0..n-1 in comparer order, so priorities stay dense and do not
			// keep growing with each call.
			allItems.Sort(new ItemOrderComparer(this));

			for (int index = 0; index < allItems.Count; index++)
			{
				GetItemViewData(allItems[index]).ForcePriority = index;
			}
		}

		/// <summary>
		/// Returns the list lane at the given point.
		/// </summary>
		/// <param name="point">Coordinates of the point.</param>
		/// <returns>List lane</returns>
		public int GetListLaneAt(Point point)
		{
			if (listViewSettings.Orientation == Orientation.Vertical)
			{
				Rectangle
					cell = GetElementBounds(CalendarElement.Cell, 0);
				if (listViewSettings.CellSettings.HeaderPosition == Position.Top)
				{
					cell.Y += listViewSettings.CellSettings.HeaderSize;
					cell.Height -= listViewSettings.CellSettings.HeaderSize;
				}

				int
					top = itemSettings.RealPaddingTop;
				int
					bottom = itemSettings.RealPaddingBottom;
				cell.Y += top;
				cell.Height -= top + bottom;

				int
					size = itemSettings.Size + itemSettings.Spacing;
				if (size == 0)
					return 0;

				// Lane = offset from the content top divided by the item pitch, plus the scrolled
				// lanes. Example with size 20, spacing 4 and a point 50 px down: 50/24 = 2, plus
				// ItemScroll. Integer division truncates toward zero, so offsets up to one pitch
				// above the top also give lane 0.
				int
					item_pos = (point.Y - cell.Y);
				return item_pos / size + ItemScroll;
			}
			else
			{
				Rectangle
					cell = GetElementBounds(CalendarElement.Cell, 0);
				// The header sits on the leading side: the left in left-to-right layout and the
				// right in right-to-left layout. Either way, the content start moves past it.
				if (listViewSettings.CellSettings.HeaderPosition == Position.Left &&
					RightToLeft == RightToLeft.No)
				{
					cell.X += listViewSettings.CellSettings.HeaderSize;
					cell.Width -= listViewSettings.CellSettings.HeaderSize;
				}

				if (listViewSettings.CellSettings.HeaderPosition == Position.Right &&
					RightToLeft == RightToLeft.Yes)
				{
					cell.X += listViewSettings.CellSettings.HeaderSize;
					cell.Width -= listViewSettings.CellSettings.HeaderSize;
				}

				int
					paddings = itemSettings.Padding;
				cell.X += paddings;
				cell.Width -= 2 * paddings;

				int
					size = itemSettings.Size + itemSettings.Spacing;
				if (size == 0)
					return 0;

				int
					item_pos = (point.X - cell.X);
				return item_pos / size + ItemScroll;
			}
		}

		/// <summary>
		/// Enables the user to edit the given item's text in place.
		/// </summary>
		/// <param name="item">Item to edit.</param>
		public void StartInplaceEdit(Item item)
		{
			ShowItemEditor(item, false);
		}

		Rectangle GetViewBounds()
		{
			return scrollBars.GetViewportBounds();
		}

		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			// Page numbering restarts at 1 for every print run.
			pageIndex = 1;

			PrepareDocumentPrint(sender as PrintDocument);
		}

		internal void PrepareDocumentPrint(PrintDocument document)
		{
			document.DefaultPageSettings.Margins = printOptions.PageMargins;

			Rectangle
				pageBounds = document.DefaultPageSettings.Bounds;

			Margins
				margins = document.DefaultPageSettings.Margins;

			int
				pageWidth = pageBounds.Width - (margins.Left + margins.Right);
			int
				pageHeight = pageBounds.Height - (margins.Top + margins.Bottom);

			if (printOptions.ApproximateScreen)
			{
				Graphics
					measureGraphics = document.PrinterSettings.CreateMeasurementGraphics();

				RectangleF
					viewBounds = ConvertToPrinterUnits(measureGraphics,
					gridHost.Bounds);
				RectangleF
					contentBounds = ConvertToPrinterUnits(measureGraphics,
					gridHost.ContentsBounds);
				measureGraphics.Dispose();

				// Row and column sizes are taken from the visible part. The full print size
				// extrapolates them over all rows and columns, then adds the non-grid margins.
				float
					rowHeight = contentBounds.Height / gridHost.VisibleRowCount;
				float
					columnWidth = contentBounds.Width / gridHost.VisibleColumnCount;

				float
					extraWidth = viewBounds.Width - contentBounds.Width;
				float
					extraHeight = viewBounds.Height - contentBounds.Height;

				float
					totalWidth = extraWidth + gridHost.ColumnCount * columnWidth;
				float
					totalHeight = extraHeight + gridHost.RowCount * rowHeight;

				printArea = new RectangleF(0, 0, totalWidth, totalHeight);

				printScale = printOptions.Scale;

				if (printOptions.FitToPage)
				{
					// Fit the whole layout to the printable area, keeping one unit spare on each
					// axis. Example: 2000 wide on an 801 page gives 2.5, and 500 high on a 1001
					// page gives 0.5, so printScale is 0.4. Content smaller than the page gives a
					// scale above 1.
					float
						scaleX = totalWidth / (pageWidth - 1);
					float
						scaleY = totalHeight / (pageHeight - 1);

					float
						maxScale = Math.Max(scaleX, scaleY);

					printScale = 1 / (float)maxScale;
				}

				printOffsetX = printArea.X;

				printHeight = printArea.Y;

				Rectangle
					layoutBounds = new Rectangle((int)printArea.X, (int)printArea.Y,
											 (int)printArea.Width, (int)printArea.Height);

				// Printing uses a separate layout, so the on-screen grid is left untouched. Its
				// rows are expanded to match the screen.
				previewLayout = ElementFactory.Create(calendarView, this, Rectangle.Empty, currentDate);
				previewLayout.OnScroll(gridHost.RowCount,
					gridHost.ColumnCount);

				if (calendarView == CalendarView.ResourceView)
				{
					for (int
						index = 0; index < gridHost.Children.Count; index++)
					{
						// Rows are matched by index, so both layouts must list resource rows in
						// the same order.
						ResourceRow
							source = gridHost.Children[index] as ResourceRow;
						ResourceRow
							target = previewLayout.Children[index] as ResourceRow;
						if (target != null && source != null)
						{
							CopyExpandedState(target, source);
						}
					}
				}

				previewLayout.Bounds = layoutBounds;
			}
			else
			{
				printArea = new RectangleF(0, 0, pageWidth, pageHeight);

				printScale = printOptions.Scale;

				printOffsetX = printArea.X;

				printHeight = printArea.Y;

				Rectangle
					layoutBounds = new Rectangle((int)printArea.X, (int)printArea.Y,
											 (int)printArea.Width, (int)printArea.Height);

				previewLayout = ElementFactory.Create(calendarView, this, Rectangle.Empty, currentDate);

				if (calendarView == CalendarView.ResourceView)
				{
					for (int
						index = 0; index < gridHost.Children.Count; index++)
					{
						ResourceRow
							source = gridHost.Children[index] as ResourceRow;
						ResourceRow
							target = previewLayout.Children[index] as ResourceRow;
						if (target != null && source != null)
						{
							CopyExpandedState(target, source);
						}
					}
				}

				previewLayout.Bounds = layoutBounds;
			}
		}

		void CopyExpandedState(ResourceRow target, ResourceRow source)
		{
			target.Expanded = source.Expanded;
			for (int index = 0; index < target.Children.Count; index++)
			{
				// Copy recursively and stop at the shorter child list.
				if (index >= source.Children.Count)
					break;

				ResourceRow
					targetChild = target.Children[index] as ResourceRow;
				ResourceRow
					sourceChild = source.Children[index] as ResourceRow;
				CopyExpandedState(targetChild, sourceChild);
			}
		}

		private void OnEndPrint(object sender, PrintEventArgs e)
		{
			// The print layout is released after each print run.
			previewLayout = null;
		}

		private static RectangleF TransformRectangle(Graphics graphics, Rectangle rect, CoordinateSpace destination, CoordinateSpace source)
		{
			PointF[] p =
				new PointF[2];

			p[0].X = rect.Left;
			p[0].Y = rect.Top;
			p[1].X = rect.Right;
			p[1].Y = rect.Bottom;

			// Only the two corners are transformed, so the result is the axis-aligned box between
			// them.
			graphics.TransformPoints(destination, source, p);
			return RectangleF.FromLTRB(p[0].X, p[0].Y, p[1].X, p[1].Y);
		}

		private static RectangleF TransformRectangleF(Graphics graphics, RectangleF rect, CoordinateSpace destination, CoordinateSpace source)
		{
			PointF[] p =
				new PointF[2];

			p[0].X = rect.Left;
			p[0].Y = rect.Top;
			p[1].X = rect.Right;
			p[1].Y = rect.Bottom;

			graphics.TransformPoints(destination, source, p);
			return RectangleF.FromLTRB(p[0].X, p[0].Y, p[1].X, p[1].Y);
		}
	}

	#endregion
}
