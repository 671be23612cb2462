using System;
using System.Collections.Generic;
using Xunit;

public class ImportTests
{
    // The Google importer turns each event's RRULE line into a Recurrence through these values.
    [Fact]
    public void RecurrenceRuleIsParsedIntoItsParts()
    {
        Dictionary<string, object> rule = new RecurrenceParser().ParseRule("RRULE:FREQ=WEEKLY;INTERVAL=2;BYDAY=TU,FR;UNTIL=20260301T000000Z");
        Assert.Equal("WEEKLY", rule["freq"]);
        Assert.Equal(2, rule["interval"]);
        Assert.Equal(new[] { "TU", "FR" }, (string[])rule["byday"]);
        Assert.Equal(new DateTime(2026, 3, 1), rule["until"]);
        Assert.False(rule.ContainsKey("count"));
    }

    // An all-day event's rule ends on a date with no time.
    [Fact]
    public void DateOnlyUntilOfAnAllDayRuleIsParsed()
    {
        Dictionary<string, object> rule = new RecurrenceParser().ParseRule("RRULE:FREQ=DAILY;UNTIL=20260301");
        Assert.Equal(new DateTime(2026, 3, 1), rule["until"]);
    }
}
