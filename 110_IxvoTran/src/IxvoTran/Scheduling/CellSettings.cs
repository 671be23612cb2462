using System;
using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents the settings of a calendar cell that defines how the cell header is rendered.
    /// </summary>
    public sealed class CellSettings : ViewSettings
    {
        /// <summary>
        /// Initializes a new instance of the CellSettings class.
        /// </summary>
        /// <param name="calendar">The calendar instance to use.</param>
        /// <param name="parent">The parent settings to inherit from.</param>
        internal CellSettings(Calendar calendar, SettingsSet parent) : 
            base(calendar)
        {
            // Every getter falls back to the ancestor of this parent, so the parent must stay the
            // same settings set for the lifetime of this instance.
            this.parent = parent;

            // Sentinel values (-1, Unspecified, Empty, null) mean "not set here" and make each
            // getter inherit from the ancestor settings.
            margin = -1;
            headerPosition = Position.Unspecified;
            headerSize = -1;
            rotateHeader = State.Unspecified;
            showToday = State.Unspecified;
            todayColor = Colors.Empty;
            todayFillColor = Colors.Empty;
            firstDayOfMonthFormat = null;
            firstDayOfYearFormat = null;
            generalFormat = null;

            // Without a calendar there is no ancestor to cascade from or events to listen to, so a
            // standalone style is used and getters return fixed defaults.
            if (Owner == null)
            {
                style = new IxvoTran.Scheduling.Style();
            }
            else
            {
                // The new style cascades from the ancestor style, so unset style attributes show
                // the ancestor values.
                style = new Style(Owner.ThemeInternal().GetCellSettings(parent).Style);
                style.Changed += new EventHandler(StyleChanged);
                // Keeps the cascade source current when the calendar's settings views change,
                // since the ancestor style object can be replaced.
                calendar.ThemeChanged += new EventHandler(ParentSettingsViewsPropChanged);
            }
        }

        private void StyleChanged(object sender, EventArgs e)
        {
            // Any change of the style, whether own or cascaded, triggers a rebuild of the base
            // strings.
            Invalidate(VisualPropertiesFlags.BaseString);
        }

        private void ParentSettingsViewsPropChanged(object sender, EventArgs e)
        {
            if (Owner != null)
                style.SetCascadeStyle(Owner.ThemeInternal().GetCellSettings(parent).Style);
        }

        /// <summary>
        /// Resets every property to its "inherit" sentinel, so after this call all values come from
        /// the ancestor settings again.
        /// </summary>
        internal void Localize()
        {
            Margin = -1;
            HeaderPosition = Position.Unspecified;
            HeaderSize = -1;
            this.GeneralFormat = null;
            FirstDayOfMonthFormat = null;
            FirstDayOfYearFormat = null;
            RotateHeader = State.Unspecified;
            ShowToday = State.Unspecified;
            style.Reset();
            TodayColor = Colors.Empty;
            TodayFillColor = Colors.Empty;
        }

        /// <summary>
        /// Gets or sets the style of this instance.
        /// </summary>
        public override Style Style
        {
            get
            {
                return style;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Style", string.Format(Resources.ExNullArgument, "value"));

                // Detaches the old style before it is replaced, so it no longer raises redraws
                // here and no longer cascades from the ancestor.
                if (style != null)
                {
                    style.Changed -= new EventHandler(StyleChanged);
                    style.SetCascadeStyle(null);
                }

                style = value;

                // A style assigned while no calendar is present is left without a cascade source.
                if (Owner != null)
                    style.SetCascadeStyle(
                        Owner.ThemeInternal().GetCellSettings(parent).Style);

                style.Changed += new EventHandler(StyleChanged);
                Invalidate(VisualPropertiesFlags.BaseString);
            }
        }

        /// <summary>
        /// Gets or sets the size, in pixels, of the margin between header and view specific content.
        /// </summary>
        /// <remarks>To make the margin unrelevant to the current setting, assign -1 to this propery. When the
        /// control is first initialized, the value returned by this property is -1.</remarks>
        public int Margin
        {
            get
            {
                // Only -1 means "inherit"; 0 is a valid explicit margin.
                if (margin != -1)
                    return margin;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).Margin;
                else
                    return 0;
            }
            set
            {
                // Returning early on an equal value avoids a needless invalidation.
                if (margin == value)
                    return;

                // Accepts 0 and above, plus -1 as the "inherit" marker; for example -5 throws,
                // while -1 clears the local value.
                if (value < 0 && value != -1)
                    throw new ArgumentOutOfRangeException(
                        "Margin",
                        string.Format(Resources.ExBelowLowBound, value, "Margin", 0));

                margin = value;
                Invalidate(VisualPropertiesFlags.BaseString);
            }
        }

        /// <summary>
        /// Gets or sets the position of the header relative to other view specific content.
        /// </summary>
        /// <remarks>To make the header position unrelevant to the current setting, assign Position.Unspecified to 
        /// this propery. When the control is first initialized, the value returned by this property is 
        /// Position.Unspecified.
        /// </remarks>
        public Position HeaderPosition
        {
            get
            {
                if (headerPosition != Position.Unspecified)
                    return headerPosition;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).HeaderPosition;
                else 
                    return Position.Top;
            }
            set
            {
                if (headerPosition == value)
                    return;

                headerPosition = value;
                Invalidate(VisualPropertiesFlags.BaseString);
            }
        }

        /// <summary>
        /// Gets or sets the height, in pixels, of the calendar view header.
        /// </summary>
        /// <remarks>To make the header size unrelevant to the current setting, assign -1 to this propery. When the
        /// control is first initialized, the value returned by this property is -1.</remarks>
        public int HeaderSize
        {
            get
            {
                if (headerSize != -1)
                    return headerSize;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).HeaderSize;
                else
                    return 20;
            }
            // Follows the same rule as Margin: -1 inherits, 0 and above are explicit, and other
            // negative values throw.
            set
            {
                if (headerSize == value)
                    return;

                if (value < 0 && value != -1)
                    throw new ArgumentOutOfRangeException(
                        "HeaderSize",
                        string.Format(Resources.ExBelowLowBound, value, "HeaderSize", 0));

                headerSize = value;
                Invalidate(VisualPropertiesFlags.BaseString);
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to visualize the current date.
        /// </summary>
        /// <remarks>To make show today flag unrelevant to the current setting, assign State.Unspecified to
        /// this propery. When the control is first initialized, the value returned by this property is 
        /// State.Unspecified.</remarks>
        public State ShowToday
        {
            get
            {
                if (showToday != State.Unspecified)
                    return showToday;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).ShowToday;
                else 
                    return State.Disabled;
            }
            set
            {
                if (showToday == value)
                    return;

                showToday = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Gets or sets the color of the label for the cell corresponding to the current date.
        /// </summary>
        public Color TodayColor
        {
            // Colors.Empty marks "not set", so Empty itself can never be stored as an explicit
            // today color.
            get 
            {
                if (todayColor != Colors.Empty)
                    return todayColor;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).TodayColor;
                else
                    return Colors.Orange;
            }

            set
            {
                if (todayColor == value)
                    return;

                todayColor = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Gets or sets the colors of the cell corresponding to the current date.
        /// </summary>
        public Color TodayFillColor
        {
            get
            {
                if (todayFillColor != Colors.Empty)
                    return todayFillColor;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).TodayFillColor;
                else
                    return Colors.Orange;
            }

            set
            {
                if (todayFillColor == value)
                    return;

                todayFillColor = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Gets or sets a custom format of the cell header, exclusing the first day of
        /// month/year cells.
        /// </summary>
        /// <remarks>The following placeholders should be used in the format string:<BR></BR> 
        /// MS = month's short name; MF = month's full name; DS = day's short name; D = day's
        /// full name; DD = day of month as two-digit number; W = week number.</remarks>
        public string GeneralFormat
        {
            get
            {
                if (generalFormat != null)
                    return generalFormat;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).GeneralFormat;
                else
                    return "DS D";
            }
            // Calling ToString here validates the format string early: a format that DateTime
            // rejects throws from the setter instead of at render time. The result is discarded.
            set
            {
                // Null skips validation and restores inheritance from the ancestor settings.
                if (value != null)
                {
                    DateTime today = DateTime.Now;
                    today.ToString(value);
                }

                if (generalFormat == value)
                    return;

                generalFormat = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Gets or sets a custom format of the cell header for the first day of month cell, if such exists.
        /// </summary>
        /// <remarks>The following placeholders should be used in the format string:<BR></BR>
        /// MS = month's short name; MF = month's full name; DS = day's short name; D = day's
        /// full name; DD = day of month as two-digit number.</remarks>
        public string FirstDayOfMonthFormat
        {
            get
            {
                if (firstDayOfMonthFormat != null)
                    return firstDayOfMonthFormat;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).FirstDayOfMonthFormat;
                else
                    return "MS";
            }
            set
            {
                if (value != null)
                {
                    DateTime today = DateTime.Now;
                    today.ToString(value);
                }

                if (firstDayOfMonthFormat == value)
                    return;

                firstDayOfMonthFormat = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Gets or sets a custom format of the cell header for the first day of year cell, if such exists.
        /// </summary>
        /// <remarks>The following placeholders should be used in the format string:<BR></BR>
        /// YF = year as four-digit number; YR = year as two-digit number.</remarks>
        public string FirstDayOfYearFormat
        {
            get
            {
                if (firstDayOfYearFormat != null)
                    return firstDayOfYearFormat;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).FirstDayOfYearFormat;
                else
                    return "YR";
            }
            set
            {
                if (value != null)
                {
                    DateTime today = DateTime.Now;
                    today.ToString(value);
                }

                if (firstDayOfYearFormat == value)
                    return;

                firstDayOfYearFormat = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to rotate the cell headers 90 degrees.
        /// </summary>
        /// <remarks>
        /// To make the rotate header flag unrelevant to the current setting, assign State.Unspecified 
        /// to this propery. When the control is first initialized, the value returned by this property is 
        /// State.Unspecified.
        /// </remarks>
        public State RotateHeader
        {
            get
            {
                if (rotateHeader != State.Unspecified)
                    return rotateHeader;

                if (Owner != null)
                    return Owner.ThemeInternal().GetCellSettings(parent).RotateHeader;
                else
                    return State.Disabled;
            }
            set
            {
                if (rotateHeader == value)
                    return;

                rotateHeader = value;
                Invalidate(VisualPropertiesFlags.TextBased);
            }
        }

        /// <summary>
        /// Overrides Settings.Orientation.
        /// </summary>
        internal override Orientation Orientaion
        {
            // Cell settings never define their own orientation.
            get
            {
                return Orientation.Unspecified;
            }
        }

        SettingsSet parent;
        int margin;
        Position headerPosition;
        int headerSize;
        State showToday;
        Color todayColor;
        Color todayFillColor;
        string generalFormat;
        string firstDayOfMonthFormat;
        string firstDayOfYearFormat;
        State rotateHeader;
        IxvoTran.Scheduling.Style style;
    }
}
