using System;
using IxvoTran.Scheduling;

/// <summary>
/// A schedule item of the tests' own: the library's Appointment takes its id prefix from the
/// hidden string table, so the model's jobs that need no table run on this item.
/// </summary>
public class TestItem : Item
{
    readonly ContactCollection contacts = new ContactCollection();
    readonly ResourceCollection resources = new ResourceCollection();
    public override object Clone() { return MemberwiseClone(); }
    public override ContactCollection Contacts { get { return contacts; } }
    public override ResourceCollection Resources { get { return resources; } }
    public override bool Locked { get; set; }
    public override Location Location { get; set; }
    public override Task Task { get; set; }
    public override DateTime StartTime { get; set; }
    public override DateTime EndTime { get; set; }
    public override bool AllowChangeStart { get; set; }
    public override bool AllowChangeEnd { get; set; }
    public override bool AllowMove { get; set; }
    public override bool AllDayEvent { get; set; }
    public override string HeaderText { get; set; }
    public override string DescriptionText { get; set; }
    public override string Id { get; set; }
    public override Reminder Reminder { get; set; }
    public override bool Visible { get; set; } = true;
    public override object Tag { get; set; }
}
