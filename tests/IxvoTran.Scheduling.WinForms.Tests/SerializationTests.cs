using System;
using System.IO;
using System.Xml;
using IxvoTran.Scheduling;
using Xunit;

public class SerializationTests
{
    static Schedule CreateSchedule()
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
        return schedule;
    }

    static void AssertSameSeries(Schedule loaded)
    {
        Recurrence r = Assert.IsType<TestItem>(Assert.Single(loaded.Items)).Recurrence;
        Assert.Equal(RecurrencePattern.Weekly, r.Pattern);
        Assert.Equal(DaysOfWeek.Tuesday | DaysOfWeek.Friday, r.DaysOfWeek);
        Assert.Equal(7, r.GenerateItems(new DateTime(2026, 1, 1), new DateTime(2027, 1, 1)).Count);
    }

    [Fact]
    public void ScheduleRoundTripsThroughXmlJsonAndBinary()
    {
        XmlDocument document = new XmlDocument();
        CreateSchedule().SaveToXml(document);
        Schedule fromXml = new Schedule();
        fromXml.LoadFromXml(document);
        AssertSameSeries(fromXml);

        Schedule fromJson = new Schedule();
        fromJson.LoadFromJson(CreateSchedule().SaveToJson());
        AssertSameSeries(fromJson);

        MemoryStream stream = new MemoryStream();
        CreateSchedule().SaveToStream(stream);
        stream.Position = 0;
        Schedule fromBinary = new Schedule();
        fromBinary.LoadFromStream(stream);
        AssertSameSeries(fromBinary);
    }

    // A stream that hands out at most two bytes a read, as buffered or chunked streams may.
    class ChunkedStream : MemoryStream
    {
        public ChunkedStream(byte[] data) : base(data) { }
        public override int Read(byte[] buffer, int offset, int count)
        {
            return base.Read(buffer, offset, Math.Min(count, 2));
        }
    }

    // A tag that no SerializeTag handler writes goes out by the default rules, and the element
    // handed back is the one left in the document.
    [Fact]
    public void WriteTagReturnsTheElementInTheDocument()
    {
        XmlDocument document = new XmlDocument();
        XmlElement parent = document.CreateElement("item");
        document.AppendChild(parent);
        XmlElement tag = new XmlSerializationContext(new Schedule(), document).WriteTag(new TestItem(), "blue", "Tag", parent);
        Assert.Same(parent, tag.ParentNode);
        Assert.Equal("blue", tag.InnerText);
    }

    // A plain string tag is written by WriteObject as a JSON string, not an object.
    [Fact]
    public void JsonReadTagReadsAStringTag()
    {
        JsonSerializationContext context = new JsonSerializationContext(new Schedule(), Schedule.CurrentVersion);
        TestItem item = new TestItem();
        Assert.Equal("blue", context.ReadTag(item, context.WriteTag(item, "blue", "Tag"), "Tag"));
    }

    [Fact]
    public void StreamToBase64EncodesAStreamReadInChunks()
    {
        byte[] data = { 1, 2, 3, 4, 5, 6, 7 };
        Assert.Equal(Convert.ToBase64String(data), InvariantValues.StreamToBase64(new ChunkedStream(data)));
    }
}
