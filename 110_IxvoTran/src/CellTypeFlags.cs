using System;

/// <summary>
/// Identifies kinds of view elements (and parts of the view) that a refresh concerns. Each
/// visitor (FlagVisitor, LayoutVisitor) tests one flag per element class; All selects every
/// element.
/// </summary>
[Flags]
internal enum CellTypeFlags
{
    None = 0,
    /// <summary>Day cells (CalendarCell).</summary>
    AllDayArea = 0x1,
    /// <summary>Overlay cells (DayOverlayItem).</summary>
    ForwardArrow = 0x2,
    /// <summary>Single months (MonthView).</summary>
    HeaderArea = 0x4,
    /// <summary>Week rows of a month (WeekRangeView2).</summary>
    TimeRuler = 0x8,
    /// <summary>Week range views (WeekRangeView).</summary>
    TimeFrame = 0x10,
    /// <summary>Month range views (MonthRangeView).</summary>
    TimeTable = 0x20,
    /// <summary>List view sections (ListViewSection).</summary>
    List = 0x40,
    /// <summary>Timetable views (TimetableView).</summary>
    Timetable = 0x80,
    /// <summary>Timetable day columns (TimetableDayColumn).</summary>
    TimetableGridHeader = 0x100,
    /// <summary>Resource views (ResourceView2).</summary>
    ResourceView = 0x200,
    /// <summary>Rows of a resource view (ResourceRow).</summary>
    ResourceTimeRuler = 0x400,
    /// <summary>Groups of a list view (ListViewGroup).</summary>
    TimeSlotColumn = 0x800,
    Item = 0x1000,
    ItemPositions = 0x2000,
    ListLanes = 0x4000,
    ListView = 0x8000,
    ListViewHeader = 0x10000,
    MonthRange = 0x20000,
    NumElements = 0x40000,
    ResourceRows = 0x80000,
    ScrollPosition = 0x100000,
    TimetableCells = 0x200000,
    Visuals = 0x400000,
    WeekRange = 0x800000,
    /// <summary>The timelines belong to the resource view, which is rebuilt for them.</summary>
    Timeline = ResourceView,
    All = 0x7FFFFFFF
}
