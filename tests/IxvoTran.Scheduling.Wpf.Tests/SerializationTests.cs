using System;
using System.Xml;
using IxvoTran.Scheduling;
using Xunit;

public class SerializationTests
{
    // The WPF build saves JSON through 083's JsonSerializationContext over the shared Schedule.
    [Fact]
    public void ScheduleRoundTripsThroughJson()
    {
        if (!Schedule.IsClassRegistered(typeof(TestItem)))
            Schedule.RegisterItemClass(typeof(TestItem), "test", 1);
        Schedule schedule = new Schedule();
        TestItem item = new TestItem { StartTime = new DateTime(2026, 1, 5, 9, 0, 0), EndTime = new DateTime(2026, 1, 5, 10, 0, 0) };
        schedule.Items.Add(item);
        item.Recurrence = new Recurrence
        {
            Pattern = RecurrencePattern.Weekly, Weeks = 2, DaysOfWeek = DaysOfWeek.Tuesday | DaysOfWeek.Friday,
            StartDate = new DateTime(2026, 1, 5), RecurrenceEnd = RecurrenceEnd.NumOccurrences, NumOccurrences = 7
        };

        Schedule loaded = new Schedule();
        loaded.LoadFromJson(schedule.SaveToJson());

        // The base item saves its recurrence (an Appointment adds its own fields).
        TestItem copy = Assert.IsType<TestItem>(Assert.Single(loaded.Items));
        Assert.Equal(DaysOfWeek.Tuesday | DaysOfWeek.Friday, copy.Recurrence.DaysOfWeek);
        Assert.Equal(7, copy.Recurrence.GenerateItems(new DateTime(2026, 1, 1), new DateTime(2027, 1, 1)).Count);
    }

    // An older file names the recurrence pattern with a lower-case prefix; loading drops the prefix.
    [Fact]
    public void RecurrencePatternWithOldPrefixLoadsFromXml()
    {
        if (!Schedule.IsClassRegistered(typeof(TestItem)))
            Schedule.RegisterItemClass(typeof(TestItem), "test", 1);
        Schedule schedule = new Schedule();
        TestItem item = new TestItem { StartTime = new DateTime(2026, 1, 5, 9, 0, 0), EndTime = new DateTime(2026, 1, 5, 10, 0, 0) };
        schedule.Items.Add(item);
        item.Recurrence = new Recurrence { Pattern = RecurrencePattern.Weekly, Weeks = 1, DaysOfWeek = DaysOfWeek.Monday, StartDate = new DateTime(2026, 1, 5) };
        XmlDocument document = new XmlDocument();
        schedule.SaveToXml(document);
        document.SelectSingleNode("//pattern").InnerText = "rpWeekly";

        Schedule loaded = new Schedule();
        loaded.LoadFromXml(document);

        Assert.Equal(RecurrencePattern.Weekly, Assert.Single(loaded.Items).Recurrence.Pattern);
    }
}
