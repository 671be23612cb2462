using System;

/// <summary>
/// What a hit test found at a point (HitTestContext.Result). The view elements set the flags of
/// the parts they hit; the calendar tests them. The element files name the same part in several
/// ways (a resize edge is ChangeStart in ItemProcessor, ItemStartResizeBand in the timetable
/// layout, ResizeStart in the resource view lanes and ItemStartSide in the calendar); each of those
/// names is kept here as an alias of the part's flag, and the names the calendar tests for a group
/// of parts (Item, Cell, MoreButton) combine their flags.
/// </summary>
[Flags]
internal enum HitTestResult : long
{
    Nowhere = 0,

    // Cells and headers of the views.
    CalendarChunk = 1L << 0,
    CellSlot = 1L << 1,
    Cell = CalendarChunk | CellSlot,
    AllDayCell = 1L << 2,
    TimetableCell = AllDayCell,
    prCell = 1L << 3,
    ResourceViewCell = prCell,
    Contents = 1L << 4,
    DayHeader = 0x4000,
    ColumnHeader = 1L << 5,
    ColumnSizer = 1L << 6,
    ColumnSplitter = ColumnSizer,
    GroupHeader = 1L << 7,
    GroupHeaderEdge = 1L << 8,
    InfoDataCell = 1L << 9,
    InfoHeader = InfoDataCell,
    ResourceViewTopTimeline = 1L << 10,
    TopTimeline = ResourceViewTopTimeline,
    ResourceViewMiddleTimeline = 1L << 11,
    MiddleTimeline = ResourceViewMiddleTimeline,
    ResourceViewBottomTimeline = 1L << 12,
    BottomTimeline = ResourceViewBottomTimeline,
    prHeaderArea = 1L << 13,
    RowHeader = prHeaderArea,
    prResizeRH = 1L << 15,
    RowHeaderSplitter = prResizeRH,
    prPartOfMultilevelHeader = 1L << 16,
    RowGroup = prPartOfMultilevelHeader,
    prExpandButton = 1L << 17,
    HeaderCaption = 1L << 18,
    HeaderZone = 1L << 19,
    HeaderSeparator = 1L << 20,
    ResourceHeader = 1L << 21,
    MonthHeader = 1L << 22,
    MonthWeek = 1L << 23,
    MonthWeekHeader = 1L << 24,
    NavigationLink = 1L << 25,
    MoreItemsBefore = 1L << 26,
    MoreItemsAfter = 1L << 27,
    MoreButton = MoreItemsBefore | MoreItemsAfter,
    ForwardArrow = 1L << 28,
    BackwardArrow = 1L << 29,

    // Parts of items.
    ItemMoveBand = 1L << 30,
    Move = ItemMoveBand,
    ItemSurface = 1L << 31,
    DurationBar = ItemSurface,
    Item = ItemMoveBand | ItemSurface,
    ItemNoAdjustFlag = 1L << 32,
    MoveNotAllowed = ItemNoAdjustFlag,
    AllowMove = ItemNoAdjustFlag,
    ItemStartResizeBand = 1L << 33,
    ChangeStart = ItemStartResizeBand,
    ResizeStart = ItemStartResizeBand,
    ItemStartSide = ItemStartResizeBand,
    ItemEndResizeBand = 1L << 34,
    ChangeEnd = ItemEndResizeBand,
    ResizeEnd = ItemEndResizeBand,
    ItemEndSide = ItemEndResizeBand,
    ItemHeader = 1L << 35,
    ItemIcon = 1L << 36,
    Reminder = 1L << 37,
    DataImage = 1L << 38
}
