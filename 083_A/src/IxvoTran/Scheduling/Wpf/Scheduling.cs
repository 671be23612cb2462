/*
 * Declares the enumerations and one small value type used across the calendar scheduling code,
 * split over three namespaces. View and layout options live in IxvoTran.Scheduling.Wpf, a general
 * Alignment lives in IxvoTran, and recurrence, reminder and task values live in
 * IxvoTran.Scheduling. Most of these are plain enums whose members are mutually exclusive choices,
 * while CalendarFeatures and DaysOfWeek are flags enums meant to be combined with bitwise OR.
 * Warning 1591 is switched off, so public members without XML documentation build without that
 * warning.
 */
using System;
using System.ComponentModel;

#pragma warning disable 1591

namespace IxvoTran.Scheduling.Wpf
{
    //
    // Summary:
    //     Specifies a unit of time.
    public enum TimeUnit
    {
        /// <summary>
        /// Members run from the shortest span to the longest, so comparing their numeric values
        /// compares unit size; for example, Hour (2) is less than Day (3).
        /// </summary>
        Second = 0,
        Minute = 1,
        Hour = 2,
        Day = 3,
        Week = 4,
        Month = 5,
        Year = 6
    }

    /// <summary>
    /// One bit per kind of layout part, so a mask selects the parts a layout visitor acts on.
    /// </summary>
    [Flags]
    internal enum CalendarFeatures
    {
        None = 0,
        CellLayout = 0x1,
        RowLayout = 0x2,
        ColumnLayout = 0x4,
        ItemLayout = 0x8,
        GroupLayout = 0x10,
        HeaderLayout = 0x20,
        TaskLayout = 0x40,
        TimetableLayout = 0x80,
        DayLayout = 0x100,
        MonthLayout = 0x200,
        WeekLayout = 0x400,
        ResourceLayout = 0x800,
        /// <summary>
        /// AllLayouts is the OR of the twelve single bits from 0x1 to 0x800, which gives 0xFFF, so
        /// ANDing it with any one feature bit yields a nonzero result.
        /// </summary>
        AllLayouts = 0xFFF
    }

    internal enum DisplayMode
    {
        Default = 0,
        Compact = 1,
        Expanded = 2
    }

    internal enum SortMode
    {
        Ascending = 0,
        Descending = 1,
        ByName = 2,
        ByDate = 3
    }

    internal enum ScaleMode
    {
        None = 0,
        Show = 1,
        SameTime = 2,
        AllDayOnly = 3
    }

    internal enum SelectionMode
    {
        Normal = 0,
        Extended = 1
    }

    internal enum DragMode
    {
        Start = 0,
        End = 1,
        ResizeEnd = 2
    }

    /// <summary>
    /// Values run from 0 to 21 with no bit pattern, so each value names one kind of change and
    /// values must not be OR-ed together.
    /// </summary>
    internal enum LayoutChangeKind
    {
        Full = 0,
        Reset = 1,
        Change = 2,
        Settings = 3,
        UpdateAll = 4,
        UpdateLayout = 5,
        UpdateItems = 6,
        UpdateLanes = 7,
        UpdateSelection = 8,
        UpdateVisuals = 9,
        UpdateOptions = 10,
        UpdateScroll = 11,
        HScroll = 12,
        DateRange = 13,
        AlignRows = 14,
        InvalidateItems = 15,
        ItemSelectorSize = 16,
        MoveItem = 17,
        RemoveItem = 18,
        ResetVirtualScreen = 19,
        RestorePosition = 20,
        Timelines = 21
    }

    /// <summary>
    /// A mutable struct with public fields: assignment copies both fields, so changing a copy
    /// leaves the original untouched, and default(CellIndex) is row 0, column 0.
    /// </summary>
    internal struct CellIndex
    {
        public int Row;
        public int Column;
    }

    public enum CalendarView
    {
        MonthRange = 0,
        SingleMonth = 1,
        WeekRange = 2,
        List = 3,
        Timetable = 4,
        ResourceView = 5
    }

    public enum DayOfWeekFormat
    {
        SingleLetter = 0,
        Abbreviated = 1,
        Full = 2
    }

    public enum MonthCellLayout
    {
        Linear = 0,
        Grid = 1
    }

    public enum MonthWeekHeaderStyle
    {
        None = 0,
        Left = 1,
        Right = 2
    }

    public enum MinuteFormat
    {
        /// <summary>
        /// These members have no explicit values, so the compiler numbers them 0, 1 and 2 in
        /// declaration order, and reordering them changes any stored numbers.
        /// </summary>
        NoLeadingZero,
        LeadingZero,
        Colons,
    }

    public enum WeekRangeViewStyle
    {
        WeekPerRow = 0,
        SingleWeek = 1
    }

    public enum ResourceViewStyle
    {
        General = 0,
        Lanes = 1,
        Timeline = 2
    }

    public enum GroupType
    {
        None = 0,
        GroupByContacts = 1,
        GroupByResources = 2,
        GroupByLocations = 3,
        GroupByTasks = 4,
        FilterByContacts = 5,
        FilterByLocations = 6,
        FilterByTasks = 7,
        FilterByResources = 8
    }

    /// <summary>
    /// 	Denotes a position.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// No position.
        /// </summary>
        None = 0,
        /// <summary>
        /// Denotes a left position.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Denotes a top position.
        /// </summary>
        Top = 2,
        /// <summary>
        /// Denotes a right position.
        /// </summary>
        Right = 3,
        /// <summary>
        /// Denotes a bottom position.
        /// </summary>
        Bottom = 4,
    }
    
    /// <summary>
    /// Hides the enum from IntelliSense in other assemblies, but it stays public and still compiles
    /// wherever it is referenced.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ResourceViewTimelineType
    {
        Top = 0,

        Middle = 1,

        Bottom = 2,
    }
}

namespace IxvoTran
{
    public enum Alignment
    {
        None = 0,
        Near = 1,
        Far = 2
    }
}

namespace IxvoTran.Scheduling
{
    //
    // Summary:
    //     Determines the format of calendar content.
    public enum ContentType
    {
        //
        // Summary:
        //     Content is stored in XML format.
        Xml = 0,
        //
        // Summary:
        //     Content is stored in JSON format.
        Json = 1
    }

    public enum DailyRecurrence
    {
        ByDayInterval = 0,
        EveryWorkday = 1,
        EveryWeekend = 2
    }

    /// <summary>
    /// AnyDay, Workday and Weekend take 0 to 2, so each named day equals its System.DayOfWeek value
    /// plus 3; for example, Monday is 1 + 3 = 4.
    /// </summary>
    public enum DayOfWeekType
    {
        AnyDay = 0,
        Workday = 1,
        Weekend = 2,
        Sunday = 3,
        Monday = 4,
        Tuesday = 5,
        Wednesday = 6,
        Thursday = 7,
        Friday = 8,
        Saturday = 9
    }

    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        /// <summary>
        /// Sunday takes the lowest bit, so the flag for a System.DayOfWeek value d is 1 &lt;&lt;
        /// (int)d; for example, Wednesday (3) gives 8, and All equals 127.
        /// </summary>
        All = Sunday|Monday|Tuesday|Wednesday|Thursday|Friday|Saturday
    }

    public enum MonthlyRecurrence
    {
        ByDayNumber = 0,
        ByDayType = 1
    }

    public enum Occurrence
    {
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3,
        /// <summary>
        /// First to Fourth are zero-based, so value plus one gives the ordinal; for example, Third
        /// (2) is the 3rd. Last is a separate case, not a fifth.
        /// </summary>
        Last = 4
    }

    public enum RecurrenceEnd
    {
        Never = 0,
        NumOccurrences = 1,
        EndDate = 2
    }

    public enum RecurrencePattern
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Yearly = 3,
        ByTimeInterval = 4
    }

    public enum RecurrenceState
    {
        None = 0,
        Occurrence = 1,
        Exception = 2,
        Master = 3
    }

    public enum ReminderType
    {
        Exact = 0,
        Leading = 1
    }

    /// <summary>
    /// A larger value means a higher priority, so priorities can be compared numerically.
    /// </summary>
    public enum TaskPriority
    {
        Low = 0,
        Normal = 1,
        High = 2
    }

    public enum TaskStatus
    {
        NotStarted = 0,
        InProgress = 1,
        Completed = 2,
        WaitingOther = 3,
        Deferred = 4
    }

    public enum YearlyRecurrence
    {
        SpecificDate = 0,
        ByDayType = 1
    }
}
