using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Scheduling;
using Xunit;

public class RecurrenceTests
{
    static DateTime D(int y, int m, int d, int h = 9) { return new DateTime(y, m, d, h, 0, 0); }

    static List<Item> Expand(Recurrence r, DateTime start, DateTime from, DateTime to)
    {
        TestItem master = new TestItem { StartTime = start, EndTime = start.AddHours(1) };
        r.StartDate = start.Date;
        master.Recurrence = r;
        return r.GenerateItems(from, to).ToList();
    }

    static DateTime[] Starts(List<Item> items) { return items.Select(i => i.StartTime).ToArray(); }

    [Fact]
    public void PatternsExpandIntoOccurrencesUpToTheirEnd()
    {
        DateTime from = D(2024, 1, 1, 0), to = D(2034, 1, 1, 0);

        // Every workday, three times from a Friday: the weekend is skipped.
        Assert.Equal(new[] { D(2026, 1, 2), D(2026, 1, 5), D(2026, 1, 6) }, Starts(Expand(new Recurrence
        {
            Pattern = RecurrencePattern.Daily, DailyRecurrence = DailyRecurrence.EveryWorkday,
            RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 3
        }, D(2026, 1, 2), from, to)));

        // Mondays and Wednesdays until an end date.
        Assert.Equal(new[] { D(2026, 1, 5), D(2026, 1, 7), D(2026, 1, 12), D(2026, 1, 14) }, Starts(Expand(new Recurrence
        {
            Pattern = RecurrencePattern.Weekly, Weeks = 1, DaysOfWeek = DaysOfWeek.Monday | DaysOfWeek.Wednesday,
            RecurrenceEnd = RecurrenceEnd.EndDate, EndDate = new DateTime(2026, 1, 15)
        }, D(2026, 1, 5), from, to)));

        // The last Friday of every month.
        Assert.Equal(new[] { D(2026, 1, 30, 8), D(2026, 2, 27, 8), D(2026, 3, 27, 8) }, Starts(Expand(new Recurrence
        {
            Pattern = RecurrencePattern.Monthly, MonthlyRecurrence = MonthlyRecurrence.ByDayType,
            Occurrence = Occurrence.Last, Day = DayOfWeekType.Friday, Months = 1,
            RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 3
        }, D(2026, 1, 1, 8), from, to)));

        // February 29th falls on the 28th in the years without it.
        Assert.Equal(new[] { D(2024, 2, 29, 8), D(2025, 2, 28, 8), D(2026, 2, 28, 8) }, Starts(Expand(new Recurrence
        {
            Pattern = RecurrencePattern.Yearly, YearlyRecurrence = YearlyRecurrence.SpecificDate,
            MonthOfYear = 2, DayOfMonth = 29, RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 3
        }, D(2024, 1, 1, 8), from, to)));
    }

    [Fact]
    public void OccurrencesBeforeTheRangeCountTowardsTheEndAndKeepTheirIndex()
    {
        List<Item> items = Expand(new Recurrence
        {
            Pattern = RecurrencePattern.Daily, Days = 1,
            RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 5
        }, D(2026, 1, 5), D(2026, 1, 7, 0), D(2026, 2, 1, 0));

        Assert.Equal(new[] { D(2026, 1, 7), D(2026, 1, 8), D(2026, 1, 9) }, Starts(items));
        Assert.Equal(new[] { 2, 3, 4 }, items.Select(i => i.OccurrenceIndex).ToArray());
        Assert.All(items, i => Assert.Equal(RecurrenceState.Occurrence, i.RecurrenceState));
    }

    [Fact]
    public void MovingAnIntervalSeriesShiftsItOnce()
    {
        Recurrence r = new Recurrence
        {
            Pattern = RecurrencePattern.ByTimeInterval, Interval = TimeSpan.FromHours(6),
            RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 3
        };
        List<Item> items = Expand(r, D(2026, 1, 5, 0), D(2026, 1, 1, 0), D(2026, 2, 1, 0));
        Item master = items[0].Recurrence.Master;

        // As a drag does: the master is put an hour later and handed its old start.
        master.StartTime = D(2026, 1, 5, 1);
        master.EndTime = D(2026, 1, 5, 2);
        r.MoveSeriesStart(master, D(2026, 1, 5, 0));

        Assert.Equal(D(2026, 1, 5, 1), master.StartTime);
        Assert.Equal(new[] { D(2026, 1, 5, 1), D(2026, 1, 5, 7), D(2026, 1, 5, 13) },
            Starts(r.GenerateItems(D(2026, 1, 1, 0), D(2026, 2, 1, 0)).ToList()));
    }
}
