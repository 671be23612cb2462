using System;

namespace IxvoTran.Scheduling
{

    /// <summary>
    /// Specifies the options that determine the visibility of On/Off buttons for switching between months in the month header.
    /// </summary>
    [Flags]
    public enum MonthHeaderStyles
    {
        /// <summary>
        /// Indicates the value of the style has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The month header does not have any on/off buttons.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Indicates that the month header is displayed on a single line as a title in a center.
        /// </summary>
        Title = 0x01,

        /// <summary>
        /// Indicates that next/previous months buttons are visible in the end of the header.
        /// </summary>
        MonthButtons = 0x10,

        /// <summary>
        /// Indicates that next/previous years buttons are visible in the end of the header.
        /// </summary>
        YearButtons = 0x20,

        /// <summary>
        /// Indicates that calculations for each day of the visible month will be done first and their values will be displayed in the subheader.
        /// </summary>
        SubheaderPerDay = 0x100
    }

    /// <summary>
    /// Represents an orientation of an element in a view - horizontal or vertical.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Indicates the value of the property has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// An element placed in the view is horizontal.
        /// </summary>
        Horizontal = 0,

        /// <summary>
        /// An element placed in the view is vertical.
        /// </summary>
        Vertical = 1
    }

    /// <summary>
    /// Determines the position of an element.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// Indicates the value of the position has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// An element is placed in the center of the area where it is put.
        /// </summary>
        None = 0,

        /// <summary>
        /// An element is placed in the left side of the area where it is put.
        /// </summary>
        Left = 1,

        /// <summary>
        /// An element is placed in the top side of the area where it is put.
        /// </summary>
        Top = 2,

        /// <summary>
        /// An element is placed in the right side of the area where it is put.
        /// </summary>
        Right = 3,

        /// <summary>
        /// An element is placed in the bottom side of the area where it is put.
        /// </summary>
        Bottom = 4
    }

    /// <summary>
    /// Specifies how the default length of items is determined in the resource-based views.
    /// </summary>
    public enum ResourceLengthMethod
    {
        /// <summary>
        /// Indicates the value of the method has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The length of items is always recalculated based on their <see cref="TimeScale"/> duration.
        /// </summary>
        Exact = 0,

        /// <summary>
        /// The length of items is calculated based on their <see cref="TimeScale"/> and adjusted with the <see cref="ResourceView.MinimumLength"/> when needed to fill the view or lane.
        /// </summary>
        MinimumFixed = 1,

        /// <summary>
        /// The length of items is calculated based on their <see cref="TimeScale"/> but is never smaller than the <see cref="ResourceView.MinimumLength"/>.
        /// </summary>
        MinimumAuto = 2
    }

    /// <summary>
    /// Specifies if the borders or the full length of scheduled items are resized when the user drags an item edge.
    /// </summary>
    public enum ResourceResizeMethod
    {
        /// <summary>
        /// Indicates the value of the method has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Only the bounds of the scheduled item are changed while its duration is kept.
        /// </summary>
        ItemBounds = 0,

        /// <summary>
        /// Only the scheduled item duration is changed while its bounds are kept.
        /// </summary>
        DurationBounds = 1
    }

    /// <summary>
    /// Specifies the style how resources and their associated items are displayed in a resource-based view.
    /// </summary>
    public enum ResourceViewStyle
    {
        /// <summary>
        /// Indicates the value of the style has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Items associated with all the resources are displayed at once.
        /// </summary>
        General = 0,

        /// <summary>
        /// Each resource is placed in its own lane and its items are displayed only inside that lane.
        /// </summary>
        Lanes = 1,
#if XAMARIN

        /// <summary>
        /// Items are displayed as in the timetable view (the Xamarin.Forms resource view's header is always shown).
        /// </summary>
        Timetable = 2,
#endif
    }

    /// <summary>
    /// Determines whether the property is enabled.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Indicates the property value has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The property is disabled.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// The property is enabled.
        /// </summary>
        Enabled = 1
    }

    /// <summary>
    /// Determines the appearance of the graphical elements of the scheduling control.
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// The control is displayed with its default standard light gray theme.
        /// </summary>
        Standard = 0,

        /// <summary>
        /// All the elements of the control will have colors that indicate dark mode appearance.
        /// </summary>
        Dark = 1,

        /// <summary>
        /// All the elements of the control will have colors that indicate light mode appearance.
        /// </summary>
        Light = 2,

        /// <summary>
        /// All the elements will have colors specified in the custom theme.
        /// </summary>
        Custom = 3
    }

    /// <summary>
    /// Specifies a unit of a time span.
    /// </summary>
    public enum TimeUnit
    {
        /// <summary>
        /// Indicates the value of the unit has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Indicates a one-second time interval.
        /// </summary>
        Second = 0,

        /// <summary>
        /// Indicates a one-minute time interval.
        /// </summary>
        Minute = 1,

        /// <summary>
        /// Indicates a one-hour time interval.
        /// </summary>
        Hour = 2,

        /// <summary>
        /// Indicates a one-day time interval.
        /// </summary>
        Day = 3,

        /// <summary>
        /// Indicates a one-week time interval.
        /// </summary>
        Week = 4,

        /// <summary>
        /// Indicates a one-month time interval.
        /// </summary>
        Month = 5,

        /// <summary>
        /// Indicates a one-year time interval.
        /// </summary>
        Year = 6,
    }

    /// <summary>
    /// Indicates where the visualization of the view range header appears.
    /// </summary>    
    public enum VisualizationPosition
    {
        /// <summary>
        /// Indicates the visualization is displayed in the left part of the cell or the day header.
        /// </summary> 
        Left,

        /// <summary>
        /// Indicates the visualization is displayed in the right part of the cell or the day header.
        /// </summary>
        Right,

        /// <summary>
        /// Indicates the visualization is displayed in the top part of the cell or the day header.
        /// </summary>
        Top,

        /// <summary>
        /// Indicates the visualization is displayed in the bottom part of the cell or the day header.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Determines if the week range header in a view will be visible and the contents of the header.
    /// </summary>
    [Flags]
    public enum WeekRangeHeaderStyle
    {
        /// <summary>
        /// Indicates the value of the property has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// No header is displayed.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// An empty header with the month name and year of the first displayed week.
        /// </summary>
        Title = 0x01,

        /// <summary>
        /// A numeric representation of the value of the <see cref="WeekRangeReferenceWeek"/> property.
        /// </summary>
        Reference = 0x02,
    }

    /// <summary>
    /// Represents the arrangement of weeks in the week range view.
    /// </summary>
    /// <remarks> The view can display a single week, repeated vertically until the desired height is reached or displaying multiple weeks one after another.
    /// </remarks>
    public enum WeekRangeViewStyle
    {
        /// <summary>
        /// Indicates the value of the property has not been specified.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The style that draws the weeks one after another.
        /// </summary>
        /// <remarks> The first week is drawn from the start of the view, the second week is draw after it and so on
        ///until the end of the view is reached.
        /// </remarks>
        WeekPerRow = 0x00,

        /// <summary>
        /// The style that draws only one week in the view.
        /// </summary>
        /// <remarks>The week is being repeated if the view's height allows to display
        ///multiple week rows in it.
        /// </remarks>
        SingleWeek = 0x01
    }
}
