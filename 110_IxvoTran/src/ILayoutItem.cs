using System;

/// <summary>
/// An entry the item layouts place into cells (see ScheduledItemEntry): its times, whether it is
/// shown, takes part in the layout or is drawn on top, and the lane it was given.
/// </summary>
internal interface ILayoutItem : IComparable<ILayoutItem>
{
    DateTime StartTime { get; }
    DateTime EndTime { get; }
    bool IsVisible { get; }
    bool IsAllDayEvent { get; }
    bool IsAffectedByLayout { get; }
    bool AffectsLayout { get; }
    bool AlwaysOnTop { get; }
    bool IsSelected { get; }
    int Position { get; }
}
