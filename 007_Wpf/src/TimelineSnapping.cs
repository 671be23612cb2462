/*
 * Snaps a date to ticks that split a timeline span into evenly spaced parts. Each public snapping
 * method returns the date unchanged for a screen count of zero or below and takes a single step
 * from the Unit and UnitCount helpers for a count of one. Otherwise it builds a start-to-end
 * partition with GenerateTicks and looks for the segment that holds the date. GetNearestTick and
 * GetSnappedTick share that search through FindTickInterval, while GetNextTick and GetPreviousTick
 * scan the partition themselves.
 */
using System;

using WpfTimelineSettings = IxvoTran.DataViews.Wpf.TimelineSettings;

static class TimelineSnapping
{
    public static DateTime GetNextTick(
        DateTime originalDate, WpfTimelineSettings timeline, int screenIndex, double availableWidth)
    {
        if (screenIndex <= 0)
            return originalDate;

        DateTime start = originalDate.Truncate(timeline.Unit, timeline.UnitCount).Align(timeline.Unit, timeline.UnitCount);
        DateTime end = start.Ceil(timeline.Unit, timeline.UnitCount);
        if (screenIndex == 1)
        {
            if (start == originalDate)
                return start.Advance(timeline.Unit, timeline.UnitCount);

            return start;
        }

        // Keeps start when the date lies in no segment.
        DateTime searchFor = start;
        DateTime[] partition =
            GenerateTicks(availableWidth, screenIndex, start, end);
        for (int d = 0; d < partition.Length - 1; d++)
        {
            // Segments are half-open, so a date exactly on a tick moves on to the following tick
            // instead of staying put.
            if (originalDate >= partition[d] && originalDate < partition[d + 1])
            {
                searchFor = partition[d + 1];
                break;
            }
        }

        if (searchFor != DateTime.MaxValue)
            return searchFor;

        return originalDate;
    }

    public static DateTime GetPreviousTick(
        DateTime originalDate, WpfTimelineSettings timeline, int screenIndex, double availableWidth)
    {
        if (screenIndex <= 0)
            return originalDate;

        DateTime start = originalDate.Floor(timeline.Unit, timeline.UnitCount);
        DateTime end = start.Ceil(timeline.Unit, timeline.UnitCount);
        if (screenIndex == 1)
        {
            // The MinValue check matters because AddTicks(-1) on DateTime.MinValue throws.
            // Stepping back one tick keeps a date that equals start from being returned as its own
            // previous tick.
            if (start == originalDate && originalDate > DateTime.MinValue)
                return originalDate.AddTicks(-1).Floor(timeline.Unit, timeline.UnitCount);

            return start;
        }

        DateTime searchFor = end;
        DateTime[] partition =
            GenerateTicks(availableWidth, screenIndex, start, end);
        for (int i = 0; i < partition.Length - 1; i++)
        {
            // Segments are closed and the first match wins, so a date lying on an interior tick
            // returns the tick before it.
            if (originalDate >= partition[i] && originalDate <= partition[i + 1])
            {
                searchFor = partition[i];
                break;
            }
        }

        return searchFor;
    }

    public static DateTime GetNearestTick(
        DateTime originalDate, WpfTimelineSettings timeline, int screenIndex, double availableWidth)
    {
        if (screenIndex <= 0)
            return originalDate;

        DateTime start = originalDate.Floor(timeline.Unit, timeline.UnitCount);
        DateTime end = start.Ceil(timeline.Unit, timeline.UnitCount);
        if (screenIndex == 1)
            return end;

        FindTickInterval(
            screenIndex, originalDate, end, start,
            out DateTime inner, out DateTime outer, availableWidth);

        TimeSpan left = originalDate - inner;
        TimeSpan right = outer - originalDate;

        // A tie goes to the earlier tick.
        if (left <= right)
            return inner;

        return outer;
    }

    /// <summary>
    /// Splits start..end into partition points spaced in pixel space, then maps them back to time.
    /// Example: size 100, partition 5, span 400 ticks gives pixPerTime 0.25 and a step of 25
    /// pixels, so the interior points fall at start+100, +200 and +300 ticks before SafeRound. With
    /// a partition of 1, end overwrites start.
    /// </summary>
    public static DateTime[] GenerateTicks(
        double size, int partition, DateTime start, DateTime end)
    {
        DateTime[] res = new DateTime[partition];
        res[0] = start;
        res[partition - 1] = end;

        double pixPerTime = size / (end - start).Ticks;

        double timeToAdd = size/(partition - 1);
        double partitionTime = timeToAdd;

        for (int i = 1; i < partition - 1; i++)
        {
            long timespan = (long)(partitionTime / pixPerTime);
            res[i] = (res[0] + TimeSpan.FromTicks(timespan)).SafeRound();
            partitionTime += timeToAdd;
        }

        return res;
    }

    public static void FindTickInterval(int screens, DateTime original,
        DateTime end, DateTime start, out DateTime inner, out DateTime outer,
        double width)
    {
        DateTime[] partition =
            GenerateTicks(width, screens, start, end);

        // These swapped defaults (inner=end, outer=start) remain when no segment contains the
        // date.
        inner = end;
        outer = start;
        for (int d = 0; d < partition.Length - 1; d++)
        {
            if (original >= partition[d] && original <= partition[d + 1])
            {
                inner = partition[d];
                outer = partition[d + 1];
                break;
            }
        }
    }

    public static DateTime GetSnappedTick(DateTime originalDate, DateTime lastUsed,
        bool greater, WpfTimelineSettings timeline, int screens, double width)
    {
        if (screens <= 0)
            return originalDate;

        DateTime start = originalDate.Floor(timeline.Unit, timeline.UnitCount);
        DateTime end = start.Ceil(timeline.Unit, timeline.UnitCount);
        if (screens == 1)
            return end;

        FindTickInterval(
            screens, originalDate, end, start,
            out DateTime inner, out DateTime outer, width);

        TimeSpan left = originalDate - inner;
        TimeSpan right = outer - originalDate;

        if (left <= right)
        {
            // With greater set, the nearer tick is kept only if it is not past lastUsed. Example:
            // inner 10, outer 20, original 12, lastUsed 8. Inner is nearer, but 10 > 8, so outer
            // 20 is returned.
            if (greater ? inner <= lastUsed : inner >= lastUsed)
                return inner;

            return outer;
        }

        if (greater ? outer <= lastUsed : outer >= lastUsed)
            return outer;

        return inner;
    }
}
