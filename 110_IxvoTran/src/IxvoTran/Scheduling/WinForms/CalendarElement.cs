namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Enumerates visual elements of a calendar.
    /// </summary>
    public enum CalendarElement
    {
        /// <summary>
        /// The header with resource or day of week names in a timetable.
        /// </summary>
        TimetableColumnHeader,

        /// <summary>
        /// The header of a group of columns in a timetable.
        /// </summary>
        TimetableGroupHeader,

        /// <summary>
        /// The header at the top of a timetable, with the day date.
        /// </summary>
        TimetableDayHeader,

        /// <summary>
        /// The header with reminders and shared items in a timetable.
        /// </summary>
        TimetableInfoHeader = 17,

        /// <summary>
        /// The timeline on the left edge of a timetable.
        /// </summary>
        TimetableTimeline = 3,

        /// <summary>
        /// The top timeline in a resource view.
        /// </summary>
        ResourceViewTopTimeline,

        /// <summary>
        /// The middle timeline in a resource view.
        /// </summary>
        ResourceViewMiddleTimeline,

        /// <summary>
        /// The bottom timeline in a resource view.
        /// </summary>
        ResourceViewBottomTimeline,

        /// <summary>
        /// The header that contains the resource names in a resource view.
        /// </summary>
        ResourceViewHeader = 18,

        /// <summary>
        /// The left/right header in a single month view that displays week numbers.
        /// </summary>
        MonthWeek = 7,

        /// <summary>
        /// The client area of a timetable.
        /// </summary>
        TimetableCell,

        /// <summary>
        /// The client area of a resource view.
        /// </summary>
        ResourceViewCell,

        /// <summary>
        /// The client area of a calendar.
        /// </summary>
        Cell,

        /// <summary>
        /// The button that navigates a calendar to the previous time period.
        /// </summary>
        NavigationButtonLeft,

        /// <summary>
        /// The button that navigates a calendar multiple time periods back.
        /// </summary>
        NavigationButtonLeftFast,

        /// <summary>
        /// The button that navigates a calendar to the next time period.
        /// </summary>
        NavigationButtonRight,

        /// <summary>
        /// The button that navigates a calendar multiple time periods forward.
        /// </summary>
        NavigationButtonRightFast,

        /// <summary>
        /// The vertical scrollbar of a timetable or resource view.
        /// </summary>
        VerticalScrollBar,

        /// <summary>
        /// The horizontal scrollbar of a timetable or resource view.
        /// </summary>
        HorizontalScrollBar
    }

    /// <summary>
    /// Enumerates calendar visual elements that support custom drawing.
    /// </summary>
    [Flags]
    public enum CustomDrawElements : long
    {
        /// <summary>
        /// No visual elements are custom drawn. This is the default value.
        /// </summary>
        None = 0,

        /// <summary>
        /// The month range header.
        /// </summary>
        MonthRangeHeader = 1,

        /// <summary>
        /// The main header of a single month calendar.
        /// </summary>
        MonthMainHeader = 2,

        /// <summary>
        /// The contents of a single month calendar.
        /// </summary>
        MonthContents = 0x80000000,

        /// <summary>
        /// The subheader of a single month calendar.
        /// </summary>
        MonthSubHeader = 4,

        /// <summary>
        /// A cell of the subheader of a single month calendar
        /// </summary>
        MonthSubHeaderCell = 8,

        /// <summary>
        /// A cell of the contents of a single month calendar.
        /// </summary>
        CellContents = 1024,

        /// <summary>
        /// The week header of a single month calendar.
        /// </summary>
        MonthWeekNumbersHeader = 16,

        /// <summary>
        /// A cell of the week header of a single month calendar.
        /// </summary>
        MonthWeekNumbersHeaderCell = 32,

        /// <summary>
        /// The header of a week range calendar.
        /// </summary>
        WeekRangeHeader = 64,

        /// <summary>
        /// The header of a week range calendar with resources.
        /// </summary>
        WeekRangeResourceHeader = 8388608,

        /// <summary>
        /// The subheader of a week range calendar.
        /// </summary>
        WeekRangeSubHeader = 128,

        /// <summary>
        /// A cell of the subheader of a week range calendar.
        /// </summary>
        WeekRangeSubHeaderCell = 256,

        /// <summary>
        /// A cell of the header of a week range calendar.
        /// </summary>
        CellHeader = 512,

        /// <summary>
        /// The header of a list calendar.
        /// </summary>
        ListViewHeader = 2048,

        /// <summary>
        /// The main header of a list calendar.
        /// </summary>
        ListViewMainHeader = 0x4000000000,

        /// <summary>
        /// The footer of a list calendar
        /// </summary>
        ListViewFooter = 0x8000000000,

        /// <summary>
        /// A cell in the header of a list calendar.
        /// </summary>
        ListViewHeaderCell = 4096,

        /// <summary>
        /// The subheader of a list calendar
        /// </summary>
        ListViewSubHeader = 0x100000000,

        /// <summary>
        /// A cell in the subheader of a list calendar.
        /// </summary>
        ListViewSubHeaderCell = 0x200000000,

        /// <summary>
        /// The group header of a timetable.
        /// </summary>
        TimetableGroupHeader = 8192,

        /// <summary>
        /// A cell of the group header of a timetable.
        /// </summary>
        TimetableGroupHeaderCell = 16384,

        /// <summary>
        /// The header with day or resource names of a timetable.
        /// </summary>
        TimetableColumnHeader = 32768,

        /// <summary>
        /// The header with reminders and shared items of a timetable.
        /// </summary>
        TimetableInfoHeader = 0x40000000,

        /// <summary>
        /// The whole day header of a timetable
        /// </summary>
        TimetableWholeDayHeader = 65536,

        /// <summary>
        /// The timeline at the left side of a timetable.
        /// </summary>
        TimetableTimeline = 131072,

        /// <summary>
        /// A cell of the timeline at the left side of a timetable.
        /// </summary>
        TimetableTimelineCell = 262144,

        /// <summary>
        /// Small time cells in the timeline of a timetable.
        /// </summary>
        TimetableTimelineHourCell = 524288,

        /// <summary>
        /// The calendar client area of a timetable.
        /// </summary>
        TimetableCell = 1048576,

        /// <summary>
        /// Date list calendar items.
        /// </summary>
        CalendarItem = 2097152,

        /// <summary>
        /// Timetable calendar items.
        /// </summary>
        TimetableItem = 4194304,

        /// <summary>
        /// The timeline of resource view.
        /// </summary>
        ResourceViewTimeline = 16777216,

        /// <summary>
        /// A cell in the timeline of a resource view.
        /// </summary>
        ResourceViewTimelineCell = 33554432,

        /// <summary>
        /// The resource header of a resource view.
        /// </summary>
        ResourceViewRowHeader = 67108864,

        /// <summary>
        /// Resource view calendar items.
        /// </summary>
        ResourceViewItem = 134217728,

        /// <summary>
        /// The client area of a resource view.
        /// </summary>
        ResourceViewCell = 268435456,

        /// <summary>
        /// A complete cell in the client area of a resource view.
        /// </summary>
        ResourceViewCellComplete = 536870912,

        /// <summary>
        /// The selection region of a resource view.
        /// </summary>
        ResourceViewSelection = 0x400000000,

        /// <summary>
        /// The `move` band of an item under the mouse.
        /// </summary>
        ItemMoveBand = 0x800000000,

        /// <summary>
        /// The `start resize` band of an item under the mouse.
        /// </summary>
        ItemStartResizeBand = 0x1000000000,

        /// <summary>
        /// The `end resize` band of an item under the mouse.
        /// </summary>
        ItemEndResizeBand = 0x2000000000,

        /// <summary>
        /// The header text of an item.
        /// </summary>
        ItemHeaderText = 0x10000000000,

        /// <summary>
        /// The description text of an item.
        /// </summary>
        ItemDescriptionText = 0x20000000000,

        /// <summary>
        /// All visual elements except the item bands are custom drawn.
        /// </summary>
        All = 0x3C7FFFFFFFF
    }


    /// <summary>
    /// Specifies the format of day of week names.
    /// </summary>
    public enum DayOfWeekFormat
    {
        /// <summary>
        /// Specifies that the value of the corresponding property determines the format.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Specifies that the name should be abbreviated to single letter.
        /// </summary>
        SingleLetter,

        /// <summary>
        /// Specifies that the name should be abbreviated.
        /// </summary>
        Abbreviated,

        /// <summary>
        /// Specifies the full name.
        /// </summary>
        Full
    }


    /// <summary>
    /// Specifies the type of a glass effect.
    /// </summary>
    public enum GlassEffectType
    {
        /// <summary>
        /// Vertical, single layer.
        /// </summary>
        Type1,

        /// <summary>
        /// Vertical, three layers.
        /// </summary>
        Type2,

        /// <summary>
        /// Horizontal, single layer.
        /// </summary>
        Type3,

        /// <summary>
        /// Horizontal, three layers.
        /// </summary>
        Type4
    }


    /// <summary>
    /// Identifies a number of predefined themes that control the visual appearance of the calendar.
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// Standard theme.
        /// </summary>
        Standard,

        /// <summary>
        /// Windows 2003 theme.
        /// </summary>
        Windows2003,

        /// <summary>
        /// Lila theme.
        /// </summary>
        Lila,

        /// <summary>
        /// Silver theme.
        /// </summary>
        Silver,

        /// <summary>
        /// Vista theme.
        /// </summary>
        Vista,

        /// <summary>
        /// Custom theme, specified using cell's Theme property.
        /// </summary>
        Custom,

        /// <summary>
        /// Light theme.
        /// </summary>
        Light,

        /// <summary>
        /// Dark theme.
        /// </summary>
        Dark,

        /// <summary>
        /// Black theme.
        /// </summary>
        Black
    }


    /// <summary>
    /// Identifies the view type.
    /// </summary>
    public enum CalendarView
    {
        /// <summary>
        /// Displays contiguous months.
        /// </summary>
        MonthRange,

        /// <summary>
        /// Displays a single month.
        /// </summary>
        SingleMonth,

        /// <summary>
        /// Displays a contiguous days of the week.
        /// </summary>
        WeekRange,

        /// <summary>
        /// Displays a list of the schedule items.
        /// </summary>
        List,

        /// <summary>
        /// Displays a timetable of the schedule items.
        /// </summary>
        Timetable,

        /// <summary>
        /// Displays a timetable where items are grouped by associated resource.
        /// </summary>
        ResourceView,
    }

    /// <summary>
    /// Identifies a view style of calendar items in a resource view.
    /// </summary>
    public enum ResourceViewStyle
    {
        /// <summary>
        /// Use the style specified in the calendar.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Display resources as rows and time intervals as columns.
        /// </summary>
        General,

        /// <summary>
        /// Display time intervals as rows and resources as columns, like a timetable.
        /// </summary>
        Lanes,

        /// <summary>
        /// Each lane of a resource row spans the row's whole height; rows are always expanded.
        /// </summary>
        Timeline,

        /// <summary>
        /// Rows always show their group row headers and can't be collapsed.
        /// </summary>
        Join
    };


    /// <summary>
    /// Identifies a view format for a month range header.
    /// </summary>
    [Flags]
    public enum MonthRangeHeaderStyles
    {
        /// <summary>
        /// Use the settings specified in the control.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Do not display a header.
        /// </summary>
        None = 0,

        /// <summary>
        /// Display the calendar title.
        /// </summary>
        Title = 1,

        /// <summary>
        /// Display month and year buttons.
        /// </summary>
        Buttons = 240,
    }


    /// <summary>
    /// Identifies a view format for a single month calendar header.
    /// </summary>
    [Flags]
    public enum MonthHeaderStyles
    {
        /// <summary>
        /// Use the settings specified in the control.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Header is not displayed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Display the calendar title.
        /// </summary>
        Title = 1,

        /// <summary>
        /// Display month buttons.
        /// </summary>
        MonthButtons = 16,

        /// <summary>
        /// Display year buttons.
        /// </summary>
        YearButtons = 32,

        /// <summary>
        /// Display subheader per day of week.
        /// </summary>
        SubheaderPerDay = 256,
    }


    /// <summary>
    /// Identifies a style of a list view header.
    /// </summary>
    [Flags]
    public enum ListViewHeaderStyles
    {
        /// <summary>
        /// Use the settings specified in the control.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Display no header.
        /// </summary>
        None = 0,

        /// <summary>
        /// Display the calendar title.
        /// </summary>
        Title = 1,

        /// <summary>
        /// Display a subheader left of each displayed day.
        /// </summary>
        SubheaderPerCell = 240,

        /// <summary>
        /// Display a global subheader above the schedule items.
        /// </summary>
        Subheader = 256,

        /// <summary>
        /// Display a main header above the subheader and the items.
        /// </summary>
        MainHeader = 512,

        /// <summary>
        /// Display a footer at the end of the calendar.
        /// </summary>
        Footer = 1024,
    };


    /// <summary>
    /// Identifies the appearance of the control.
    /// </summary>
    public enum ControlAppearance
    {
        /// <summary>
        /// Use the appearance property specified in the calendar.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Display the standard scrollbar appearance for the current system theme.
        /// </summary>
        System,

        /// <summary>
        /// Display a custom scrollbar appearance.
        /// </summary>
        Custom,
    };


    /// <summary>
    /// Identifies a style of a week header.
    /// </summary>
    [Flags]
    public enum WeekRangeHeaderStyle
    {
        /// <summary>
        /// Use the settings specified in the control.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Display no header.
        /// </summary>
        None = 0,

        /// <summary>
        /// Display the calendar title.
        /// </summary>
        Title = 1,

        /// <summary>
        /// Display a reference to higher level time units if possible.
        /// </summary>
        Reference = 2
    };


    /// <summary>
    /// Specifies the format of the minutes part in a time string.
    /// </summary>
    public enum MinuteFormat
    {
        /// <summary>
        /// Specifies that the value of the corresponding property determines the format.
        /// </summary>
        Unspecified = -1,
        /// <summary>
        /// Members after Unspecified = -1 number from zero, so NoLeadingZero is 0. A MinuteFormat
        /// field left at its default therefore holds NoLeadingZero, not Unspecified.
        /// </summary>
        NoLeadingZero,
        /// <summary>
        /// LeadingZero is 1. Hidden below is built from this value, so renumbering it changes
        /// Hidden as well.
        /// </summary>
        LeadingZero,
        /// <summary>
        /// Colons is 2. Hidden below is also built from this value.
        /// </summary>
        Colons,
        /// <summary>
        /// Hidden is Colons | LeadingZero, that is 2 | 1 = 3. The enum is not marked with Flags, so
        /// 3 is a member of its own rather than a set of both options. HasFlag(LeadingZero) and
        /// HasFlag(Colons) both return true for Hidden, so only an equality test tells Hidden apart
        /// from them. Unspecified, at -1, has every bit set and passes any HasFlag test.
        /// </summary>
        Hidden = Colons | LeadingZero,
    }

    /// <summary>
    /// Enumerates known preview strings.
    /// </summary>
    public enum PreviewTextKey
    {
        /// <summary>
        /// Values follow declaration order from 0, so Print is 0 and IncreaseSize is 20. Inserting
        /// or moving a member renumbers every member after it, which matters wherever these values
        /// are stored or compared as numbers.
        /// </summary>
        Print,
        /// <summary>
        /// Zoom is 1.
        /// </summary>
        Zoom,
        /// <summary>
        /// OnePage through SixPages take the values 2 to 6, so a member's value is not its page
        /// count. For example, OnePage is 2 and SixPages is 6.
        /// </summary>
        OnePage,
        TwoPages,
        ThreePages,
        FourPages,
        /// <summary>
        /// SixPages directly follows FourPages, so it takes the value 6.
        /// </summary>
        SixPages,
        /// <summary>
        /// FirstPage, PrevPage, NextPage and LastPage are 7 to 10, in that order.
        /// </summary>
        FirstPage,
        PrevPage,
        NextPage,
        LastPage,
        /// <summary>
        /// Scale is 11.
        /// </summary>
        Scale,
        /// <summary>
        /// Landscape is 12 and Portrait is 13.
        /// </summary>
        Landscape,
        Portrait,
        /// <summary>
        /// Auto is 14.
        /// </summary>
        Auto,
        /// <summary>
        /// OriginalSize, FitToPage, HalveSize and DoubleSize are 15 to 18.
        /// </summary>
        OriginalSize,
        FitToPage,
        HalveSize,
        DoubleSize,
        /// <summary>
        /// DecreaseSize is 19 and IncreaseSize is 20, the last value.
        /// </summary>
        DecreaseSize,
        IncreaseSize
    }


    /// <summary>
    /// Specifies how the length of resourced is determined.
    /// </summary>
    public enum ResourceLengthMethod
    {
        /// <summary>
        /// Use the setting from the underlying control.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// All resources will have the same exact length.
        /// </summary>
        Exact,

        /// <summary>
        /// All displayed resources will have length that is not less than the minimum length.
        /// </summary>
        MinimumFixed,

        /// <summary>
        /// Every displayed resource will have length that is not less than the minimum length. Different resources may have different lengths.
        /// </summary>
        MinimumAuto
    };


    /// <summary>
    /// Identifies which bounds of a drag&amp;drop item are used to determine in which resources to place the item.
    /// </summary>
    public enum ResourceResizeMethod
    {
        /// <summary>
        /// Use the setting from the underlying control.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The method uses the item's displayed length.
        /// </summary>
        ItemBounds,

        /// <summary>
        /// The method uses the item's duration.
        /// </summary>
        DurationBounds,
    };


    /// <summary>
    /// Identifies the visibility of the selection for a timetable item.
    /// </summary>
    public enum SelectionStyle
    {
        /// <summary>
        /// Use the setting specified by the timetable item.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Do not display the selection.
        /// </summary>
        None,

        /// <summary>
        /// Mark the first and last part of an item when it is selected.
        /// </summary>
        FocusFrame,
    };


    /// <summary>
    /// Specifies how the layout of the calendars in a single month view is determined.
    /// </summary>
    public enum MonthCellLayout
    {
        /// <summary>
        /// Use the setting specified by the calendar.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// All calendars are displayed in one row.
        /// </summary>
        Linear,

        /// <summary>
        /// All calendars are displayed starting from top left corner and going to the right and to the bottom.
        /// </summary>
        Grid
    };


    /// <summary>
    /// Identifies the orientation of a visual element.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Specifies that the orientation depends on another setting.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Specifies horizontal orientation.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Specifies vertical orientation.
        /// </summary>
        Vertical
    }

    /// <summary>
    /// Identifies a position of visual element.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// Use the the standard position.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// No position applicable.
        /// </summary>
        None = 0,

        /// <summary>
        /// Left position.
        /// </summary>
        Left = 1,

        /// <summary>
        /// Top position.
        /// </summary>
        Top = 2,

        /// <summary>
        /// Right position.
        /// </summary>
        Right = 3,

        /// <summary>
        /// Bottom position.
        /// </summary>
        Bottom = 4
    }

    /// <summary>
    /// Identifies the usage of  clocks in a calendar view.
    /// </summary>
    public enum ShowClocks
    {
        /// <summary>
        /// Use the settings specified in the calendar.
        /// </summary>
        Unspecified,

        /// <summary>
        /// Specifies that the clock is never shown.
        /// </summary>
        Never,

        /// <summary>
        /// Specifies that the clock is shown when the duration of the selection is unknown.
        /// </summary>
        Default,

        /// <summary>
        /// Specifies that the clock is always shown even when the duration of the selection is unknown.
        /// </summary>
        Always,
    }

    /// <summary>
    /// Identifies the style of the lines in a timetable.
    /// </summary>
    public enum LineStyle
    {
        /// <summary>
        /// Use the settings specified by the calendar.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// No lines are displayed.
        /// </summary>
        Invisible,

        /// <summary>
        /// Dotted lines are displayed.
        /// </summary>
        Dotted,

        /// <summary>
        /// Solid lines are displayed.
        /// </summary>
        Solid
    }

    /// <summary>
    /// Specifies whether a control is Enabled or Disabled.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Use the settings specified by the calendar.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Control is disabled.
        /// </summary>
        Disabled,

        /// <summary>
        /// Control is enabled.
        /// </summary>
        Enabled,
    };

    /// <summary>
    /// Indicates the display unit for the jump buttons on the month header.
    /// </summary>
    public enum TimeUnit
    {
        /// <summary>
        /// Use the settings specified by the timecontroller, if it exist
        /// </summary>
        Unspecified = -1,
        /// <summary>
        /// Members after Unspecified = -1 number from zero, so Second is 0. A TimeUnit field left
        /// at its default therefore holds Second, not Unspecified. Units are declared from shortest
        /// to longest, so comparing values with &lt; or &gt; orders them by length. This holds only
        /// while the declaration order is kept. Unspecified, at -1, sorts below every unit.
        /// </summary>
        Second,
        /// <summary>
        /// Minute is 1.
        /// </summary>
        Minute,
        /// <summary>
        /// Hour is 2.
        /// </summary>
        Hour,
        /// <summary>
        /// Day is 3.
        /// </summary>
        Day,
        /// <summary>
        /// Week is 4. It lies between Day and Month in both value and length.
        /// </summary>
        Week,
        /// <summary>
        /// Month is 5.
        /// </summary>
        Month,
        /// <summary>
        /// Year is 6, the largest value. Adding a longer unit after it keeps the length ordering,
        /// while inserting one elsewhere renumbers the members that follow.
        /// </summary>
        Year,
    }

}
