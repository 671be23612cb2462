using System;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Specifies how bars from multiple series are arranged.
    /// </summary>
    public enum BarLayout
    {
        /// <summary>
        /// Values are fixed explicitly, so code that stores or compares them as integers keeps
        /// working if members are reordered.
        /// </summary>
        SideBySide = 0,
        Stack = 1,
        Overlay = 2
    }

    /// <summary>
    /// Identifies the kind of text a style applies to.
    /// </summary>
    public enum TextStyleHint
    {
        /// <summary>
        /// The hint lets one style provider pick a font per kind of text without a separate
        /// property for each.
        /// </summary>
        Title = 0,
        Subtitle = 1,
        AxisLabels = 2,
        AxisTitle = 3,
        DataLabels = 4,
        Widget = 5,
        LegendTitle = 6
    }

    /// <summary>
    /// Specifies how date and time values are formatted.
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>
        /// CustomDateTime is zero, so a default-initialized field selects the custom format rather
        /// than None.
        /// </summary>
        CustomDateTime = 0,
        FullDateTime = 1,
        LongDate = 2,
        LongTime = 3,
        MonthDateTime = 4,
        None = 5,
        ShortDate = 6,
        ShortTime = 7,
        YearDateTime = 8
    }

    /// <summary>
    /// Specifies which grid lines are drawn.
    /// </summary>
    public enum GridType
    {
        /// <summary>
        /// Crossed is numerically Horizontal combined with Vertical, though the enum is not marked
        /// as flags.
        /// </summary>
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Crossed = 3
    }

    /// <summary>
    /// Notifies listeners that the value of a property has changed.
    /// </summary>
    public interface INotifyPropertyValueChanged
    {
        event EventHandler<PropertyEventArgs> PropertyValueChanged;
    }
}
