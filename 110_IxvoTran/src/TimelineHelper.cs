/// <summary>
/// Static helpers for a calendar control's resource view: they measure timeline label widths, pick
/// the bottom, middle and top timeline units from a visible span, round and step dates by those
/// units, and convert between real time and a compressed axis with hidden weekdays and, for hour or
/// minute timelines, off-hours times removed. The label measurement and the hidden-time math read
/// the bottom timeline's format and unit, so their results depend on what ApplyTimelineScale last
/// wrote into the settings. Every hidden-time method first checks settings.IsHiding and returns its
/// input unchanged, false, or the plain tick difference when hiding is off. Full weeks are handled
/// arithmetically and only the partial week is walked day by day.
/// </summary>
internal static class TimelineHelper
{
    /// <summary>
    /// One sample date per month, each with a two-digit day, hour, minute and second, so that
    /// formatting all twelve finds the widest label the bottom timeline format can produce for the
    /// month name or number.
    /// </summary>
    private static System.DateTime[] sampleDates = new System.DateTime[] { new (2000, 1, 28, 23, 59, 59), new (2000, 2, 28, 23, 59, 59), new (2000, 3, 28, 23, 59, 59), new (2000, 4, 28, 23, 59, 59), new (2000, 5, 28, 23, 59, 59), new (2000, 6, 28, 23, 59, 59), new (2000, 7, 28, 23, 59, 59), new (2000, 8, 28, 23, 59, 59), new (2000, 9, 28, 23, 59, 59), new (2000, 10, 28, 23, 59, 59), new (2000, 11, 28, 23, 59, 59), new (2000, 12, 28, 23, 59, 59) };
    /// <summary>
    /// Returns the widest bottom timeline label after applying the view's TimelineScale percentage.
    /// </summary>
    public static float GetTimelineLabelWidth(IxvoTran.Scheduling.WinForms.Calendar calendar)
    {
        return MeasureTimelineLabelWidth(calendar, true);
    }

    /// <summary>
    /// Formats each sample date with the bottom timeline format and the calendar's culture,
    /// measures it, and keeps the widest. With scaled false the raw width plus padding is returned,
    /// which lets callers apply the scale themselves.
    /// </summary>
    public static float MeasureTimelineLabelWidth(IxvoTran.Scheduling.WinForms.Calendar calendar, bool scaled)
    {
        IxvoTran.Scheduling.WinForms.ResourceViewSettings settings = calendar.ResourceViewSettings;
        // The Graphics object is created here only for measuring and is disposed once all samples
        // have been measured.
        System.Drawing.Graphics graphics = calendar.CreateGraphics();
        // The bottom timeline's own header font wins; the view-wide header font is the fallback
        // when none is set.
        System.Drawing.Font font = settings.BottomTimelineSettings.Style.HeaderFont;
        if (font == null)
            font = settings.Style.HeaderFont;
        float width = 0f;
        foreach (System.DateTime date in sampleDates)
        {
            // Trim removes leading and trailing spaces that some formats produce, so they do not
            // add to the width.
            string text = date.ToString(settings.BottomTimelineSettings.Format, (System.IFormatProvider)calendar.GetCulture()).Trim();
            // Token expansion runs after date formatting, so any tokens it replaces count toward
            // the measured width.
            text = calendar.ExpandSpecialTokens(IxvoTran.Scheduling.WinForms.CalendarTextElements.ResourceViewTimeline, text, 2, date, System.TimeSpan.Zero, System.TimeSpan.Zero);
            // Only the maximum is kept, so a single long month name decides the width of every
            // label.
            width = System.Math.Max(graphics.MeasureString(text, font).Width, width);
        }

        // Adds 5 units of padding to the widest text, in the Graphics page units MeasureString
        // uses.
        width += 5f;
        graphics.Dispose();
        // TimelineScale is a percentage: a raw width of 45 at scale 150 gives 45 * 150 / 100 =
        // 67.5.
        if (scaled)
            return width * settings.TimelineScale / 100f;
        return width;
    }

    /// <summary>
    /// Picks units, unit counts and format strings for all three timeline rows from the span
    /// divided by scale. A larger scale shrinks the effective span and so moves the choice to finer
    /// units. The tests run from finest to coarsest, and the first that matches wins.
    /// </summary>
    public static void ApplyTimelineScale(IxvoTran.Scheduling.WinForms.Calendar calendar, System.TimeSpan span, double scale)
    {
        IxvoTran.Scheduling.WinForms.ResourceViewSettings settings = calendar.ResourceViewSettings;
        // Second resolution is used when the effective span is under 30 seconds; the rows above
        // show minutes and hours.
        if (span.TotalSeconds / scale < 30.0)
        {
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Second;
            // PickUnitCount returns the first candidate above the value. An effective span of 12
            // seconds gives a count of 15.
            settings.BottomTimelineSettings.UnitCount = PickUnitCount(span.TotalSeconds / scale, 1, 5, 10, 15, 20, 30);
            settings.BottomTimelineSettings.Format = StringResources.GetString(19966);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Minute;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(19960);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Hour;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = StringResources.GetString(19950);
        }
        else if (span.TotalMinutes / scale < 30.0)
        {
            // Minute resolution applies below 30 effective minutes, with hour and day rows above.
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Minute;
            settings.BottomTimelineSettings.UnitCount = PickUnitCount(span.TotalMinutes / scale, 1, 5, 10, 15, 20, 30);
            settings.BottomTimelineSettings.Format = StringResources.GetString(19960);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Hour;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(19950);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Day;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = StringResources.GetString(20227);
        }
        else if (span.TotalHours / scale < 12.0)
        {
            // Hour resolution applies below 12 effective hours. A 2-hour span at scale 1 fails the
            // second and minute tests (7200 and 120) and gives PickUnitCount(2, ...) = 3, so the
            // bottom row shows every 3 hours.
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Hour;
            settings.BottomTimelineSettings.UnitCount = PickUnitCount(span.TotalHours / scale, 1, 2, 3, 4, 6, 12);
            settings.BottomTimelineSettings.Format = StringResources.GetString(20272);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Day;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(20227);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Week;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = StringResources.GetString(20227);
        }
        else if (span.TotalDays / scale < 2.0)
        {
            // Day resolution applies below 2 effective days, with a count of 1 or 2, and month and
            // year rows above.
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Day;
            settings.BottomTimelineSettings.UnitCount = PickUnitCount(span.TotalDays / scale, 1, 2);
            settings.BottomTimelineSettings.Format = StringResources.GetString(20271);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Month;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(20268);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = StringResources.GetString(20264);
        }
        else if (span.TotalDays / scale < 7.0)
        {
            // Week resolution with a fixed count of 1 covers effective spans from 2 up to 7 days.
            // It reuses the day branch's bottom format and the same upper rows.
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Week;
            settings.BottomTimelineSettings.UnitCount = 1;
            settings.BottomTimelineSettings.Format = StringResources.GetString(20271);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Month;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(20268);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = StringResources.GetString(20264);
        }
        else if (span.TotalDays / scale < 365.0)
        {
            // Month resolution applies below 365 effective days, and the top row groups years by
            // fives.
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Month;
            // Months are approximated as 30 days. A 90-day span at scale 1 gives 3 months, so
            // PickUnitCount returns 4.
            settings.BottomTimelineSettings.UnitCount = PickUnitCount(span.TotalDays / 30.0 / scale, 1, 2, 3, 4, 6, 12);
            settings.BottomTimelineSettings.Format = StringResources.GetString(20268);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(20264);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 5;
            settings.TopTimelineSettings.Format = StringResources.GetString(20264);
        }
        else
        {
            // Effective spans of 365 days or more use years on the bottom row, 5-year groups in
            // the middle and 10-year groups on top.
            settings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.BottomTimelineSettings.UnitCount = 1;
            settings.BottomTimelineSettings.Format = StringResources.GetString(20264);
            settings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.MiddleTimelineSettings.UnitCount = 5;
            settings.MiddleTimelineSettings.Format = StringResources.GetString(20264);
            settings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 10;
            settings.TopTimelineSettings.Format = StringResources.GetString(20264);
        }
    }

    /// <summary>
    /// Returns the first candidate that is strictly greater than the value, so a value equal to a
    /// candidate moves on to the next one. For example, 5 gives 10 with candidates 1, 5, 10. If the
    /// value reaches the last candidate, the result is the last candidate. The candidates must be in
    /// ascending order.
    /// </summary>
    private static int PickUnitCount(double value, params int [] candidates)
    {
        // Every caller in this class passes at least two candidates; an empty list would fail when
        // the last element is indexed.
        foreach (int candidate in candidates)
            if (value < candidate)
                return candidate;
        return candidates[candidates.Length - 1];
    }

    /// <summary>
    /// Returns the first unit boundary at or after date; a date already on a boundary is returned
    /// unchanged. Tick-based units are aligned to multiples of the unit from DateTime.MinValue, not
    /// to the calendar's first day of the week. Months and years are aligned to multiples of count
    /// in the calendar's year and month numbering. count must be positive, because the month and
    /// year cases divide by it.
    /// </summary>
    public static System.DateTime RoundUpToUnit(System.DateTime date, IxvoTran.Scheduling.WinForms.TimeUnit unit, int count, System.Globalization.Calendar calendar)
    {
        long ticks = date.Ticks, unitTicks = 0;
        switch (unit)
        {
            // count is widened to long by the multiplication with the long tick constant, so large
            // counts do not overflow int.
            case IxvoTran.Scheduling.WinForms.TimeUnit.Second: unitTicks = count * System.TimeSpan.TicksPerSecond; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Minute: unitTicks = count * System.TimeSpan.TicksPerMinute; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Hour: unitTicks = count * System.TimeSpan.TicksPerHour; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Day: unitTicks = count * System.TimeSpan.TicksPerDay; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Week: unitTicks = count * System.TimeSpan.TicksPerDay * 7L; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Month:
                {
                    // Months are numbered from year 0 as year * 12 + month - 1 and grouped by
                    // count. For 15 Mar 2024 with count 3: 24290 / 3 = 8096, which maps back to 1
                    // Jan 2024.
                    int year = calendar.GetYear(date), month = calendar.GetMonth(date);
                    int units = (year * 12 + month - 1) / count;
                    // If date is not exactly the start of its group, rounding goes up one group.
                    // In the example, 8097 * 3 = 24291 becomes year 2024 and month 24291 % 12 + 1
                    // = 4, so the result is 1 Apr 2024.
                    if (date.Ticks != new System.DateTime(units * count / 12, units * count % 12 + 1, 1).Ticks)
                        units++;
                    int totalMonths = units * count;
                    return calendar.ToDateTime(totalMonths / 12, totalMonths % 12 + 1, 1, 0, 0, 0, 0);
                }

            case IxvoTran.Scheduling.WinForms.TimeUnit.Year:
                {
                    // Years are grouped by count the same way. With 1 Jun 2023 and count 5, 2023 /
                    // 5 = 404 gives 2020; the date is past 1 Jan 2020, so the group becomes 405
                    // and the result is 1 Jan 2025.
                    int nyear = calendar.GetYear(date) / count;
                    if (date.Ticks != new System.DateTime(nyear * count, 1, 1).Ticks)
                        nyear++;
                    return calendar.ToDateTime(nyear * count, 1, 1, 0, 0, 0, 0);
                }
        }

        // Units not handled above leave unitTicks at 0, as does a count of 0 for the tick-based
        // units, and the date comes back unchanged instead of dividing by zero.
        if (unitTicks == 0)
            return date;
        // This is a ceiling division. 10:07:30 with 5-minute units has a nonzero remainder, so
        // periods grows by one and the result is 10:10:00.
        long periods = ticks / unitTicks;
        if (ticks % unitTicks > 0)
            periods++;
        return new System.DateTime(periods * unitTicks);
    }

    /// <summary>
    /// Steps date backwards by count units through the culture calendar's Add methods, so months
    /// and years follow that calendar's lengths. Unknown units return date unchanged.
    /// </summary>
    public static System.DateTime SubtractTimeUnits(System.DateTime date, IxvoTran.Scheduling.WinForms.TimeUnit unit, int count, System.Globalization.Calendar calendar)
    {
        switch (unit)
        {
            case IxvoTran.Scheduling.WinForms.TimeUnit.Second: return calendar.AddSeconds(date, -count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Minute: return calendar.AddMinutes(date, -count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Hour: return calendar.AddHours(date, -count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Day: return calendar.AddDays(date, -count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Week: return calendar.AddWeeks(date, -count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Month: return calendar.AddMonths(date, -count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Year: return calendar.AddYears(date, -count);
            default: return date;
        }
    }

    /// <summary>
    /// Forward counterpart of SubtractTimeUnits using the same calendar methods; unknown units
    /// return date unchanged.
    /// </summary>
    public static System.DateTime AddTimeUnits(System.DateTime date, IxvoTran.Scheduling.WinForms.TimeUnit unit, int count, System.Globalization.Calendar calendar)
    {
        switch (unit)
        {
            case IxvoTran.Scheduling.WinForms.TimeUnit.Second: return calendar.AddSeconds(date, count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Minute: return calendar.AddMinutes(date, count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Hour: return calendar.AddHours(date, count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Day: return calendar.AddDays(date, count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Week: return calendar.AddWeeks(date, count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Month: return calendar.AddMonths(date, count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Year: return calendar.AddYears(date, count);
            default: return date;
        }
    }

    /// <summary>
    /// Computes the end used to draw an item, given a scale of ticks time per pixels width. Exact
    /// uses the item's own end. The two Minimum modes stretch short items to a minimum on-screen
    /// length and never shorten long ones.
    /// </summary>
    public static System.DateTime GetResourceItemEnd(IxvoTran.Scheduling.Item item, IxvoTran.Scheduling.WinForms.Calendar calendar, System.Drawing.Graphics graphics, float pixels, long ticks)
    {
        IxvoTran.Scheduling.WinForms.ResourceViewSettings settings = calendar.ResourceViewSettings;
        switch (settings.ResourceLengthMethod)
        {
            case IxvoTran.Scheduling.WinForms.ResourceLengthMethod.Exact: return item.EndTime;
            case IxvoTran.Scheduling.WinForms.ResourceLengthMethod.MinimumFixed:
                // ticks / pixels is the time one pixel covers. With one hour over 100 pixels a
                // pixel is 36 seconds, so a MinResourceLength of 20 gives at least 12 minutes.
                long fixedTicks = (long)(settings.MinResourceLength * (ticks / pixels));
                System.DateTime fixedEnd = item.StartTime + new System.TimeSpan(fixedTicks);
                if (item.EndTime > fixedEnd) return item.EndTime;
                return fixedEnd;

            case IxvoTran.Scheduling.WinForms.ResourceLengthMethod.MinimumAuto:
                // The item's style is combined with the calendar's item settings style before its
                // header font is read; the resource view's header font is the fallback.
                IxvoTran.Scheduling.Style style = new IxvoTran.Scheduling.Style(item.Style, calendar.ItemSettings.Style);
                System.Drawing.Font font = style.HeaderFont;
                if (font == null)
                    font = calendar.ResourceViewSettings.Style.HeaderFont;
                // The text width is truncated to whole units and padded by 5, then converted to
                // time with the same per-pixel ratio.
                long textTicks = (long)(((int)graphics.MeasureString(item.HeaderText, font).Width + 5) * (ticks / pixels));
                System.DateTime textEnd = item.StartTime + new System.TimeSpan(textTicks);
                if (item.EndTime > textEnd) return item.EndTime;
                return textEnd;

            default: return item.EndTime;
        }
    }

    /// <summary>
    /// Maps the calendar's System.DayOfWeek to the matching DaysOfWeek flag and tests it against
    /// the HiddenDays mask.
    /// </summary>
    public static bool IsHiddenDay(System.DateTime date, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, System.Globalization.Calendar calendar)
    {
        if (!settings.IsHiding)
            return false;
        System.DayOfWeek dayOfWeek = calendar.GetDayOfWeek(date);
        IxvoTran.Scheduling.DaysOfWeek day = IxvoTran.Scheduling.DaysOfWeek.None;
        switch (dayOfWeek)
        {
            case System.DayOfWeek.Monday: day = IxvoTran.Scheduling.DaysOfWeek.Monday; break;
            case System.DayOfWeek.Tuesday: day = IxvoTran.Scheduling.DaysOfWeek.Tuesday; break;
            case System.DayOfWeek.Wednesday: day = IxvoTran.Scheduling.DaysOfWeek.Wednesday; break;
            case System.DayOfWeek.Thursday: day = IxvoTran.Scheduling.DaysOfWeek.Thursday; break;
            case System.DayOfWeek.Friday: day = IxvoTran.Scheduling.DaysOfWeek.Friday; break;
            case System.DayOfWeek.Saturday: day = IxvoTran.Scheduling.DaysOfWeek.Saturday; break;
            case System.DayOfWeek.Sunday: day = IxvoTran.Scheduling.DaysOfWeek.Sunday; break;
        }
        // With HiddenDays = Saturday | Sunday, a Sunday shares a bit with the mask and is hidden;
        // a Monday is not.
        if (((int)day & (int)settings.HiddenDays) > 0)
            return true;
        return false;
    }

    /// <summary>
    /// A time is hidden when its day is hidden or its time of day falls outside the real visible
    /// window.
    /// </summary>
    public static bool IsHiddenTime(System.DateTime date, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, System.Globalization.Calendar calendar)
    {
        if (!settings.IsHiding)
            return false;
        if (IsHiddenDay(date, settings, calendar))
            return true;
        // Both window ends are inclusive: with a 08:00–17:00 window, 17:00 exactly is visible and
        // 17:00:01 is hidden.
        if (settings.RealVisibleStartTime <= date.TimeOfDay)
        {
            if (date.TimeOfDay <= settings.RealVisibleEndTime)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns how many ticks of the compressed axis the real interval from start to end covers. In
    /// day mode only hidden weekdays are removed; in hour or minute mode the off-hours part of each
    /// visible day is removed too.
    /// </summary>
    public static long GetVisibleTicks(System.DateTime start, System.DateTime end, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, System.Globalization.Calendar calendar)
    {
        if (!settings.IsHiding)
            return end.Ticks - start.Ticks;
        IxvoTran.Scheduling.WinForms.TimeUnit unit = settings.BottomTimelineSettings.Unit;
        System.TimeSpan hiddenTime = System.TimeSpan.Zero;
        // Counts the hidden weekdays one flag at a time, so hidden time per week starts as that
        // many whole days.
        int hiddenDays = 0;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Monday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Tuesday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Wednesday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Thursday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Friday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Saturday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Sunday) > 0)
            hiddenDays++;
        hiddenTime += TimeSpanFactory.FromDays(hiddenDays);
        // Only hour and minute timelines also drop each visible day's time before the visible
        // start and after the visible end, both measured from the class's default day bounds.
        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Hour || unit == IxvoTran.Scheduling.WinForms.TimeUnit.Minute)
        {
            for (int i = 0; i < 7 - hiddenDays; i++)
                hiddenTime += settings.RealVisibleStartTime - IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultStartTime + (IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultEndTime - settings.RealVisibleEndTime);
        }

        // Visible length of one whole week. With Saturday and Sunday hidden in day mode this is 5
        // days.
        long visibleWeekTicks = TimeSpanFactory.FromDays(7).Ticks - hiddenTime.Ticks;
        long totalTicks = (end - start).Ticks;
        // Each full 7-day block has every weekday exactly once, so full weeks are converted
        // arithmetically. A 15-day span gives 2 weeks, visibleEnd at start + 10 days, and 1 real
        // day left to walk.
        long weeks = totalTicks / TimeSpanFactory.FromDays(7L).Ticks;
        long remaining = totalTicks % TimeSpanFactory.FromDays(7L).Ticks;
        System.DateTime current = start + TimeSpanFactory.FromDays(weeks * 7L);
        System.DateTime visibleEnd = start + new System.TimeSpan(weeks * visibleWeekTicks);
        // The loop walks the leftover real ticks, consuming them in pieces while visibleEnd
        // advances only over parts counted as visible.
        while (remaining > 0)
        {
            // A hidden day is skipped to its next midnight, and that real time is consumed without
            // adding to visibleEnd.
            if (IsHiddenDay(current, settings, calendar))
            {
                System.TimeSpan restOfDay = TimeSpanFactory.FromDays(1) - current.TimeOfDay;
                current += restOfDay;
                remaining -= restOfDay.Ticks;
            }
            else
            {
                // Time before the visible window is skipped and consumed, but is not counted as
                // visible.
                if (current.TimeOfDay <= settings.RealVisibleStartTime)
                {
                    System.TimeSpan toVisibleStart = settings.RealVisibleStartTime - current.TimeOfDay;
                    current += toVisibleStart;
                    remaining -= toVisibleStart.Ticks;
                    // A negative remainder means end lies in this hidden morning, so nothing more
                    // is visible.
                    if (remaining < 0)
                        break;
                }

                // At or past the visible end, current moves forward by the length of the hidden
                // evening, which reaches midnight when current sits at the visible end.
                if (current.TimeOfDay >= settings.RealVisibleEndTime)
                {
                    System.TimeSpan afterVisibleEnd = TimeSpanFactory.FromDays(1) - settings.RealVisibleEndTime;
                    current += afterVisibleEnd;
                    remaining -= afterVisibleEnd.Ticks;
                }
                else if (current.TimeOfDay >= settings.RealVisibleStartTime && current.TimeOfDay <= settings.RealVisibleEndTime)
                {
                    // visibleLeft is how much of today's window remains from current.
                    long visibleLeft = (settings.RealVisibleEndTime - current.TimeOfDay).Ticks;
                    // If the window outlasts the remaining ticks, end falls inside it: the rest is
                    // visible and the walk ends.
                    if (visibleLeft > remaining)
                    {
                        current += new System.TimeSpan(remaining);
                        visibleEnd += new System.TimeSpan(remaining);
                        remaining = 0;
                        break;
                    }
                    else
                    {
                        // In day mode the whole rest of the day, including the evening, counts as
                        // visible, matching the week total that removed whole hidden days only.
                        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Day)
                        {
                            System.TimeSpan dayRest = TimeSpanFactory.OneDay - current.TimeOfDay;
                            remaining -= dayRest.Ticks;
                            visibleEnd += dayRest;
                        }
                        else if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Hour || unit == IxvoTran.Scheduling.WinForms.TimeUnit.Minute)
                        {
                            // In hour or minute mode only the rest of the window counts as
                            // visible.
                            remaining -= visibleLeft;
                            visibleEnd += new System.TimeSpan(visibleLeft);
                        }
                    }

                    // current stops at the window's end, so the next pass takes the evening
                    // branch.
                    current += new System.TimeSpan(visibleLeft);
                }
            }
        }

        // The result is a length relative to start, not a date.
        return visibleEnd.Ticks - start.Ticks;
    }

    /// <summary>
    /// Moves time forward in steps of count units until it leaves hidden time. Day steps test
    /// hidden days only; hour and minute steps also test the visible window. Other units, and a
    /// search that runs out of steps, return the input time.
    /// </summary>
    public static System.DateTime NextVisibleTime(System.DateTime time, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, IxvoTran.Scheduling.WinForms.TimeUnit unit, int count, System.Globalization.Calendar calendar)
    {
        if (!settings.IsHiding)
            return time;
        System.DateTime result = time;
        int steps = 0;
        // Seven day steps cover every weekday once with a count of 1; using them all up, as when
        // every day is hidden, falls back to time.
        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Day)
        {
            while (IsHiddenDay(result, settings, calendar))
            {
                if (steps == 7)
                    break;
                result = AddTimeUnits(result, unit, count, calendar);
                steps++;
            }

            if (steps < 7)
                return result;
        }
        else if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Hour || unit == IxvoTran.Scheduling.WinForms.TimeUnit.Minute)
        {
            // 10080 is the number of minutes in a week, which bounds the search for minute steps
            // of 1.
            while (IsHiddenTime(result, settings, calendar))
            {
                if (steps == 10080)
                    break;
                result = AddTimeUnits(result, unit, count, calendar);
                steps++;
            }

            if (steps < 10080)
                return result;
        }

        // Reached for units other than day, hour and minute, and for searches that used up their
        // step limit.
        return time;
    }

    /// <summary>
    /// Mirror of NextVisibleTime that steps backwards with SubtractTimeUnits, using the same step
    /// limits and the same fallback to the input time.
    /// </summary>
    public static System.DateTime PreviousVisibleTime(System.DateTime time, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, IxvoTran.Scheduling.WinForms.TimeUnit unit, int count, System.Globalization.Calendar calendar)
    {
        if (!settings.IsHiding)
            return time;
        System.DateTime result = time;
        int steps = 0;
        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Day)
        {
            while (IsHiddenDay(result, settings, calendar))
            {
                if (steps == 7)
                    break;
                result = SubtractTimeUnits(result, unit, count, calendar);
                steps++;
            }

            if (steps < 7)
                return result;
        }
        else if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Hour || unit == IxvoTran.Scheduling.WinForms.TimeUnit.Minute)
        {
            while (IsHiddenTime(result, settings, calendar))
            {
                if (steps == 10080)
                    break;
                result = SubtractTimeUnits(result, unit, count, calendar);
                steps++;
            }

            if (steps < 10080)
                return result;
        }

        return time;
    }

    /// <summary>
    /// Maps a real time to its position on the compressed axis that starts at origin, adding only
    /// the visible parts between them. ComputeVisibleStart does the opposite conversion.
    /// </summary>
    public static System.DateTime ComputeVisibleEnd(System.DateTime time, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, System.DateTime origin, System.Globalization.Calendar calendar)
    {
        if (!settings.IsHiding)
            return time;
        IxvoTran.Scheduling.WinForms.TimeUnit unit = settings.BottomTimelineSettings.Unit;
        System.TimeSpan hiddenTime = System.TimeSpan.Zero;
        int hiddenDays = 0;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Monday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Tuesday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Wednesday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Thursday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Friday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Saturday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Sunday) > 0)
            hiddenDays++;
        hiddenTime += TimeSpanFactory.FromDays(hiddenDays);
        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Hour || unit == IxvoTran.Scheduling.WinForms.TimeUnit.Minute)
        {
            for (int i = 0; i < 7 - hiddenDays; i++)
                hiddenTime += settings.RealVisibleStartTime - IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultStartTime + (IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultEndTime - settings.RealVisibleEndTime);
        }

        // Whole weeks between origin and time are converted arithmetically, using the same
        // hidden-time total as GetVisibleTicks.
        long visibleWeekTicks = TimeSpanFactory.FromDays(7).Ticks - hiddenTime.Ticks, weeks = (time - origin).Ticks / System.TimeSpan.FromDays(7).Ticks;
        System.DateTime result = origin + new System.TimeSpan(visibleWeekTicks * weeks);
        System.DateTime current = origin + System.TimeSpan.FromDays(weeks * 7);
        // The walk covers the partial week and stops once current reaches time.
        while (current < time)
        {
            if (IsHiddenDay(current, settings, calendar))
            {
                System.TimeSpan restOfDay = TimeSpanFactory.FromDays(1) - current.TimeOfDay;
                current += restOfDay;
            }
            else
            {
                if (current.TimeOfDay <= settings.RealVisibleStartTime)
                {
                    System.TimeSpan toVisibleStart = settings.RealVisibleStartTime - current.TimeOfDay;
                    current += toVisibleStart;
                }

                if (current.TimeOfDay >= settings.RealVisibleEndTime)
                {
                    System.TimeSpan afterVisibleEnd = TimeSpanFactory.FromDays(1) - settings.RealVisibleEndTime;
                    current += afterVisibleEnd;
                }
                else if (current.TimeOfDay >= settings.RealVisibleStartTime && current.TimeOfDay <= settings.RealVisibleEndTime)
                {
                    long visibleLeft = (settings.RealVisibleEndTime - current.TimeOfDay).Ticks;
                    // If time falls inside today's window, only the part up to time is added and
                    // the walk stops.
                    if (visibleLeft > (time - current).Ticks)
                    {
                        result += time - current;
                        current += time - current;
                        break;
                    }
                    else
                    {
                        current += new System.TimeSpan(visibleLeft);
                        // In day mode a visible day adds a whole day to the result; otherwise only
                        // the rest of the window is added.
                        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Day)
                        {
                            result += TimeSpanFactory.OneDay;
                            current += TimeSpanFactory.OneDay;
                        }
                        else
                        {
                            result += new System.TimeSpan(visibleLeft);
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Maps a position on the compressed axis, measured from origin, back to real time by skipping
    /// hidden days and, in hour or minute mode, off-hours. ComputeVisibleEnd does the opposite
    /// conversion.
    /// </summary>
    public static System.DateTime ComputeVisibleStart(System.DateTime time, IxvoTran.Scheduling.WinForms.ResourceViewSettings settings, System.DateTime origin, System.Globalization.Calendar calendar)
    {
        IxvoTran.Scheduling.WinForms.TimeUnit unit = settings.BottomTimelineSettings.Unit;
        if (!settings.IsHiding)
            return time;
        System.TimeSpan hiddenTime = System.TimeSpan.Zero;
        int hiddenDays = 0;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Monday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Tuesday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Wednesday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Thursday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Friday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Saturday) > 0)
            hiddenDays++;
        if (((int)settings.HiddenDays & (int)IxvoTran.Scheduling.DaysOfWeek.Sunday) > 0)
            hiddenDays++;
        hiddenTime += TimeSpanFactory.FromDays(hiddenDays);
        if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Hour || unit == IxvoTran.Scheduling.WinForms.TimeUnit.Minute)
        {
            for (int i = 0; i < 7 - hiddenDays; i++)
                hiddenTime += settings.RealVisibleStartTime - IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultStartTime + (IxvoTran.Scheduling.WinForms.ResourceViewSettings.DefaultEndTime - settings.RealVisibleEndTime);
        }

        long visibleWeekTicks = TimeSpanFactory.FromDays(7).Ticks - hiddenTime.Ticks;
        long totalTicks = (time - origin).Ticks;
        // Whole visible weeks are converted to whole real weeks. With 5 visible days per week, a
        // 12-day offset gives 2 weeks, real current at origin + 14 days, and 2 visible days left
        // to walk. If every day is hidden in day mode, visibleWeekTicks is zero and this division
        // throws.
        long weeks = totalTicks / visibleWeekTicks;
        long remaining = totalTicks % visibleWeekTicks;
        System.DateTime current = origin + TimeSpanFactory.FromDays(weeks * 7L);
        // Hidden stretches move current forward without consuming remaining, since remaining
        // counts visible ticks only.
        while (remaining > 0L)
        {
            if (IsHiddenDay(current, settings, calendar))
            {
                System.TimeSpan restOfDay = TimeSpanFactory.FromDays(1) - current.TimeOfDay;
                current += restOfDay;
            }
            else
            {
                if (current.TimeOfDay <= settings.RealVisibleStartTime)
                {
                    System.TimeSpan toVisibleStart = settings.RealVisibleStartTime - current.TimeOfDay;
                    current += toVisibleStart;
                }

                if (current.TimeOfDay >= settings.RealVisibleEndTime)
                {
                    System.TimeSpan afterVisibleEnd = TimeSpanFactory.FromDays(1) - settings.RealVisibleEndTime;
                    current += afterVisibleEnd;
                }
                else if (current.TimeOfDay >= settings.RealVisibleStartTime && current.TimeOfDay <= settings.RealVisibleEndTime)
                {
                    long visibleLeft = (settings.RealVisibleEndTime - current.TimeOfDay).Ticks;
                    // The target lies inside today's window, so current stops exactly there.
                    if (visibleLeft > remaining)
                    {
                        current += new System.TimeSpan(remaining);
                        remaining = 0;
                        break;
                    }

                    current += new System.TimeSpan(visibleLeft);
                    // Day mode consumes a whole day per visible day, matching how
                    // ComputeVisibleEnd adds whole days.
                    if (unit == IxvoTran.Scheduling.WinForms.TimeUnit.Day)
                        remaining -= TimeSpanFactory.OneDay.Ticks;
                    else
                        remaining -= visibleLeft;
                }
            }
        }

        return current;
    }

    /// <summary>
    /// Returns factor times one unit's length, for example half an hour for Hour and 0.5. Month,
    /// Year and any other unit give TimeSpan.Zero.
    /// </summary>
    public static System.TimeSpan GetScaledUnitSpan(IxvoTran.Scheduling.WinForms.TimeUnit unit, float factor)
    {
        long tu = 0;
        switch (unit)
        {
            case IxvoTran.Scheduling.WinForms.TimeUnit.Second: tu = TimeSpanFactory.FromSeconds(1).Ticks; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Minute: tu = TimeSpanFactory.FromMinutes(1).Ticks; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Hour: tu = TimeSpanFactory.FromHours(1).Ticks; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Day: tu = TimeSpanFactory.FromDays(1).Ticks; break;
            case IxvoTran.Scheduling.WinForms.TimeUnit.Week: tu = TimeSpanFactory.FromDays(7).Ticks; break;
        }

        // The product is computed in float, so large results are rounded to float precision before
        // truncation to ticks.
        return System.TimeSpan.FromTicks((long)(tu * factor));
    }

    /// <summary>
    /// Converts count units to a fixed-length span, using approximate month and year lengths.
    /// </summary>
    public static System.TimeSpan GetUnitTimeSpan(IxvoTran.Scheduling.WinForms.TimeUnit unit, int count)
    {
        switch (unit)
        {
            case IxvoTran.Scheduling.WinForms.TimeUnit.Second: return System.TimeSpan.FromSeconds(count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Minute: return System.TimeSpan.FromMinutes(count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Hour: return System.TimeSpan.FromHours(count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Day: return System.TimeSpan.FromDays(count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Week: return System.TimeSpan.FromDays(7 * count);
            // Months are taken as 30 days and years as 365, the same month approximation
            // ApplyTimelineScale uses.
            case IxvoTran.Scheduling.WinForms.TimeUnit.Month: return System.TimeSpan.FromDays(30 * count);
            case IxvoTran.Scheduling.WinForms.TimeUnit.Year: return System.TimeSpan.FromDays(365 * count);
            // Units not listed give one day regardless of count.
            default: return System.TimeSpan.FromDays(1);
        }
    }
}
