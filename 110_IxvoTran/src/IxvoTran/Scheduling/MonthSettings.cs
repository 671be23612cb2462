/*
 * Holds the month view's display settings, each stored either as an explicit override or as an
 * unset marker. Every getter returns the override when one is set, otherwise the value from the
 * owner calendar's theme, and with no owner a fixed default. Setters check ranges, ignore a value
 * equal to the stored one, and then call OnPropertyChanged with the view region the change
 * affects: Layout, Cells or HeaderArea. The two Style objects cascade from the theme's month
 * styles and are re-pointed when the owner raises ThemeChanged. Changes inside the nested day cell
 * settings are passed on through RaiseChanged.
 */
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides access to settings for month view.
    /// </summary>
    public sealed class MonthSettings : ViewSettings
    {
        /// <summary>
        /// Cell settings for normal days. The instance is created once in the constructor and never
        /// replaced, because DaySettings has only a getter, so the Changed subscription made there
        /// stays valid.
        /// </summary>
        private CellSettings daySettings;


        /// <summary>
        /// These four start at their type defaults and are set to Unspecified in the constructor;
        /// Unspecified is the marker that makes each getter fall back to the theme.
        /// </summary>
        MonthHeaderStyles headerStyle;
        State showDayOfWeek;
        Alignment weekHeaderAlignment;
        State showPaddingDays;

        /// <summary>
        /// Each int field starts at its own unset marker. That is the value its getter tests for
        /// and the value its setter lets through despite the range check. Most of them use -1.
        /// </summary>
        int daySpacing = -1;
        int contentsMargin = -1;
        int margin = -1;
        /// <summary>
        /// HeaderSpacing uses -2 as its marker because its setter accepts -1 as a real value.
        /// </summary>
        int headerSpacing = -2;
        int mainHeaderHeight = -1;
        int subHeaderHeight = -1;
        int weekNumbersHeaderWidth = -1;
        /// <summary>
        /// For both format strings, null is the unset marker.
        /// </summary>
        string titleFormat = null;
        DayOfWeekFormat dayOfWeekFormat = DayOfWeekFormat.Unspecified;
        string weekHeaderFormat = null;
        State rotateWeekHeaderTexts = State.Unspecified;
        int leadingWeekCount = -1;
        /// <summary>
        /// TrailingWeekCount uses -3 as its marker because -2 and -1 are valid stored values.
        /// </summary>
        int trailingWeekCount = -3;

        /// <summary>
        /// Both styles are never null after construction: the constructor creates them and both
        /// setters reject null.
        /// </summary>
        Style style;
        Style paddingDaysStyle;

        State hideTrailingWeeks = State.Unspecified;
        State showPaddingItems = State.Unspecified;

        State filterWeekends = State.Unspecified;

        /// <summary>
        /// Creates month view settings for the specified calendar.
        /// </summary>
        internal MonthSettings(Calendar owner)
            : base(owner)
        {
            // Changes inside the day cell settings are passed on to listeners of this object
            // through DayType_Changed.
            daySettings = new CellSettings(Owner, SettingsSet.Day);
            daySettings.Changed += DayType_Changed;

            headerStyle = MonthHeaderStyles.Unspecified;
            showDayOfWeek = State.Unspecified;
            weekHeaderAlignment = Alignment.Unspecified;
            showPaddingDays = State.Unspecified;

            // Without an owner there is no theme to cascade from. The styles are plain instances
            // and get no Changed handlers here; only a later Style or PaddingDaysStyle assignment
            // subscribes.
            if (Owner == null)
            {
                style = new Style();
                paddingDaysStyle = new Style();
            }
            else
            {
                // Each style is built from the theme's month style and is also subscribed, so
                // edits to it raise a Layout change.
                style = new Style(Owner.ThemeInternal().MonthSettings.Style);
                style.Changed += new EventHandler(Style_Changed);

                paddingDaysStyle = new Style(Owner.ThemeInternal().MonthSettings.PaddingDaysStyle);
                paddingDaysStyle.Changed += new EventHandler(Style_Changed);

                // This is only subscribed when an owner exists. The handler points the style
                // cascades at the new theme's styles.
                Owner.ThemeChanged += OwnerLayoutChanged;
            }
        }

        private void Style_Changed(object sender, EventArgs e)
        {
            // An edit inside either style, the padding days style included, is reported as a
            // Layout change.
            OnPropertyChanged(ViewElements.Layout);
        }

        private void OwnerLayoutChanged(object sender, EventArgs e)
        {
            // The current style objects stay in place; only their cascade source is switched to
            // the new theme's month styles.
            if (Owner != null)
            {
                style.SetCascadeStyle(Owner.ThemeInternal().MonthSettings.Style);
                paddingDaysStyle.SetCascadeStyle(Owner.ThemeInternal().MonthSettings.PaddingDaysStyle);
            }
        }

        private void DayType_Changed(object sender, ViewSettingsChangedEventArgs e)
        {
            // The change type from the day settings is passed on unchanged through RaiseChanged
            // rather than OnPropertyChanged.
            RaiseChanged(e.ChangeType);
        }

        /// <summary>
        /// Restores all month view settings to their unspecified values.
        /// </summary>
        internal void Reset()
        {
            // Values go through the public setters, so each one that actually changes raises its
            // own notification. Each marker passes its setter's range check because the checks
            // exempt it.
            ContentsMargin = -1;
            DayOfWeekFormat = DayOfWeekFormat.Unspecified;
            // Day cell settings are reset by calling Localize on them rather than by assigning
            // values here.
            daySettings.Localize();
            DaySpacing = -1;
            // -2, not -1, is HeaderSpacing's unset marker; assigning -1 would keep an explicit
            // value.
            HeaderSpacing = -2;
            HeaderStyle = MonthHeaderStyles.Unspecified;
            HideTrailingWeeks = State.Unspecified;
            LeadingWeekCount = -1;
            MainHeaderHeight = -1;
            Margin = -1;
            // The style objects are reset in place rather than replaced, so the Changed
            // subscriptions made for them stay attached.
            paddingDaysStyle.Reset();
            RotateWeekHeaderTexts = State.Unspecified;
            ShowDayOfWeek = State.Unspecified;
            ShowPaddingDays = State.Unspecified;
            ShowPaddingItems = State.Unspecified;
            style.Reset();
            SubHeaderHeight = -1;
            TitleFormat = null;
            // -3 is TrailingWeekCount's unset marker, since -2 and -1 are valid counts.
            TrailingWeekCount = -3;
            WeekHeaderFormat = null;
            WeekHeaderAlignment = Alignment.Unspecified;
            WeekNumbersHeaderWidth = -1;
            FilterWeekends = State.Unspecified;
        }

        /// <summary>
        /// Provides access to the cell settings for normal days.
        /// </summary>
        public CellSettings DaySettings
        {
            get { return daySettings; }
        }

        /// <summary>
        /// Gets or sets the style that specifies the appearance of the month view.
        /// </summary>
        public override Style Style
        {
            get { return style; }
            set
            {
                // A null style is rejected before anything is detached, so when this throws the
                // old style stays fully wired.
                if (value == null)
                {
                    object[] args = new object[] { "value" };
                    throw new ArgumentNullException("value",
                        String.Format(Resources.ExNullArgument, args));
                }

                // The old style is detached from the handler and from the theme so that later
                // edits to it no longer raise Layout changes here. A new delegate for the same
                // method removes the earlier subscription because delegates compare equal by
                // target and method.
                style.Changed -= new EventHandler(Style_Changed);
                style.SetCascadeStyle(null);
                style = value;
                // The new style inherits theme values only when there is an owner; the
                // subscription below is made either way.
                if (Owner != null)
                    style.SetCascadeStyle(Owner.ThemeInternal().MonthSettings.Style);
                style.Changed += new EventHandler(Style_Changed);

                // This setter has no equality check, so Layout is raised even when the same style
                // object is assigned again.
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the style that specifies the appearance of the padding days.
        /// </summary>
        public Style PaddingDaysStyle
        {
            get { return paddingDaysStyle; }
            set
            {
                if (value == null)
                {
                    object[] args = new object[] { "value" };
                    throw new ArgumentNullException("value",
                        String.Format(Resources.ExNullArgument, args));
                }

                // This follows the same detach and re-attach order as Style, against the theme's
                // padding days style.
                paddingDaysStyle.Changed -= new EventHandler(Style_Changed);
                paddingDaysStyle.SetCascadeStyle(null);
                paddingDaysStyle = value;
                if (Owner != null)
                    paddingDaysStyle.SetCascadeStyle(Owner.ThemeInternal().MonthSettings.PaddingDaysStyle);
                paddingDaysStyle.Changed += new EventHandler(Style_Changed);

                // Replacing the padding days style raises Cells, while later edits inside it go
                // through Style_Changed and raise Layout.
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        /// <summary>
        /// Gets or sets the style of the month view header.
        /// </summary>
        public MonthHeaderStyles HeaderStyle
        {
            get
            {
                // Example: with headerStyle still Unspecified and an owner present, the theme's
                // header style is returned; with no owner the result is Title combined with
                // MonthButtons.
                if (headerStyle != MonthHeaderStyles.Unspecified)
                    return headerStyle;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.HeaderStyle;

                return MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
            }
            set
            {
                // Assigning the current value returns early and raises nothing. Assigning
                // Unspecified clears the override so the getter falls back again. Every enum and
                // State setter here works the same way.
                if (headerStyle == value)
                    return;

                headerStyle = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the day of week should be shown in the header.
        /// </summary>
        public State ShowDayOfWeek
        {
            get
            {
                if (showDayOfWeek != State.Unspecified)
                    return showDayOfWeek;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.ShowDayOfWeek;

                return State.Enabled;
            }
            set
            {
                if (showDayOfWeek == value)
                    return;

                showDayOfWeek = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the text alignment of the month view week header.
        /// </summary>
        public Alignment WeekHeaderAlignment
        {
            get
            {
                if (weekHeaderAlignment != Alignment.Unspecified)
                    return weekHeaderAlignment;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.WeekHeaderAlignment;

                // With no owner the getter returns Alignment.None rather than the Unspecified
                // marker.
                return Alignment.None;
            }
            set
            {
                if (weekHeaderAlignment == value)
                    return;

                weekHeaderAlignment = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether padding days should be displayed.
        /// </summary>
        public State ShowPaddingDays
        {
            get
            {
                if (showPaddingDays != State.Unspecified)
                    return showPaddingDays;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.ShowPaddingDays;

                // Padding days are Enabled by default when there is neither override nor owner.
                // Setting this raises Cells rather than Layout.
                return State.Enabled;
            }
            set
            {
                if (showPaddingDays == value)
                    return;

                showPaddingDays = value;
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        /// <summary>
        /// Gets or sets the number of pixels between cell contents in month view.
        /// </summary>
        public int DaySpacing
        {
            get
            {
                // Example: daySpacing at -1 with an owner returns the theme's spacing; with no
                // owner it returns 1.
                if (daySpacing != -1)
                    return daySpacing;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.DaySpacing;

                return 1;
            }
            set
            {
                // -1 is let through as the unset marker and any other negative value throws.
                // Example: -5 throws with the arguments -5, the property name and the lower bound
                // 0, while 0 is stored.
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "DaySpacing", 0 };
                    throw new ArgumentOutOfRangeException("DaySpacing",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                // ContentsMargin, Margin, MainHeaderHeight, SubHeaderHeight and
                // WeekNumbersHeaderWidth use the same order: validate, compare, store, then notify
                // Layout.
                if (daySpacing == value)
                    return;

                daySpacing = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the number of pixels between cell edges and cell contents in month view.
        /// </summary>
        public int ContentsMargin
        {
            get
            {
                if (contentsMargin != -1)
                    return contentsMargin;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.ContentsMargin;

                return 0;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "ContentsMargin", 0 };
                    throw new ArgumentOutOfRangeException("ContentsMargin",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                if (contentsMargin == value)
                    return;

                contentsMargin = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the number of pixels between cell edges and cell borders in month view.
        /// </summary>
        public int Margin
        {
            get
            {
                if (margin != -1)
                    return margin;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.Margin;

                return 1;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "Margin", 0 };
                    throw new ArgumentOutOfRangeException("Margin",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                if (margin == value)
                    return;

                margin = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the height of the month view week header in pixels.
        /// </summary>
        public int HeaderSpacing
        {
            get
            {
                // Here -2 means unset, so a stored -1 is returned as it is instead of falling
                // back.
                if (headerSpacing != -2)
                    return headerSpacing;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.HeaderSpacing;

                return 0;
            }
            set
            {
                // The setter accepts -1 and above, plus the -2 marker. Example: -1 is stored,
                // while -3 throws with the lower bound -1 reported.
                if (value != -2 && value < -1)
                {
                    object[] args = new object[] { value, "HeaderSpacing", -1 };
                    throw new ArgumentOutOfRangeException("HeaderSpacing",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                if (headerSpacing == value)
                    return;

                headerSpacing = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the height of the month view header in pixels.
        /// </summary>
        public int MainHeaderHeight
        {
            get
            {
                if (mainHeaderHeight != -1)
                    return mainHeaderHeight;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.MainHeaderHeight;

                // The no-owner default header height is 30 pixels, against 16 for the sub header
                // below.
                return 30;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "MainHeaderHeight", 0 };
                    throw new ArgumentOutOfRangeException("MainHeaderHeight",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                if (mainHeaderHeight == value)
                    return;

                mainHeaderHeight = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the height of the column header in pixels.
        /// </summary>
        public int SubHeaderHeight
        {
            get
            {
                if (subHeaderHeight != -1)
                    return subHeaderHeight;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.SubHeaderHeight;

                return 16;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "SubHeaderHeight", 0 };
                    throw new ArgumentOutOfRangeException("SubHeaderHeight",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                if (subHeaderHeight == value)
                    return;

                subHeaderHeight = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the width of the column for week numbers in pixels.
        /// </summary>
        public int WeekNumbersHeaderWidth
        {
            get
            {
                if (weekNumbersHeaderWidth != -1)
                    return weekNumbersHeaderWidth;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.WeekNumbersHeaderWidth;

                // Without owner or override the week number column width is 0.
                return 0;
            }
            set
            {
                if (value != -1 && value < 0)
                {
                    object[] args = new object[] { value, "WeekNumbersHeaderWidth", 0 };
                    throw new ArgumentOutOfRangeException("WeekNumbersHeaderWidth",
                        String.Format(Resources.ExBelowLowBound, args));
                }

                if (weekNumbersHeaderWidth == value)
                    return;

                weekNumbersHeaderWidth = value;
                OnPropertyChanged(ViewElements.Layout);
            }
        }

        /// <summary>
        /// Gets or sets the format of title in the header of month view. 
        /// </summary>
        public string TitleFormat
        {
            get
            {
                if (titleFormat != null)
                    return titleFormat;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.TitleFormat;

                return "{0} {1}";
            }
            set
            {
                // The format is tried on the current time, so an invalid pattern makes
                // DateTime.ToString throw a FormatException before the field changes. Null skips
                // the check and clears the override.
                if (value != null)
                {
                    DateTime dt = DateTime.Now;
                    dt.ToString(value);
                }

                // Validation runs first, so this early return only avoids a duplicate
                // notification.
                if (titleFormat == value)
                    return;

                titleFormat = value;
                // Title format changes only affect the header area, so HeaderArea is raised
                // instead of Layout.
                OnPropertyChanged(ViewElements.HeaderArea);
            }
        }

        /// <summary>
        /// Gets or sets the format of day-of-week texts in month view. 
        /// </summary>
        public DayOfWeekFormat DayOfWeekFormat
        {
            get
            {
                if (dayOfWeekFormat != DayOfWeekFormat.Unspecified)
                    return dayOfWeekFormat;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.DayOfWeekFormat;

                return DayOfWeekFormat.Abbreviated;
            }
            set
            {
                if (dayOfWeekFormat == value)
                    return;

                dayOfWeekFormat = value;
                OnPropertyChanged(ViewElements.HeaderArea);
            }
        }

        /// <summary>
        /// Gets or sets the format of week-of-month texts in month view. 
        /// </summary>
        public string WeekHeaderFormat
        {
            get
            {
                if (weekHeaderFormat != null)
                    return weekHeaderFormat;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.WeekHeaderFormat;

                return "{0}";
            }
            set
            {
                // Unlike TitleFormat, this setter does not try the format; null clears the
                // override.
                if (weekHeaderFormat == value)
                    return;

                weekHeaderFormat = value;
                OnPropertyChanged(ViewElements.HeaderArea);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether week numbers should be rotated 90 degrees anti-clockwise.
        /// </summary>
        public State RotateWeekHeaderTexts
        {
            get
            {
                if (rotateWeekHeaderTexts != State.Unspecified)
                    return rotateWeekHeaderTexts;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.RotateWeekHeaderTexts;

                // Without owner or override the week header texts are not rotated.
                return State.Disabled;
            }
            set
            {
                if (rotateWeekHeaderTexts == value)
                    return;

                rotateWeekHeaderTexts = value;
                OnPropertyChanged(ViewElements.HeaderArea);
            }
        }

        /// <summary>
        /// Gets or sets the number of empty rows at the start of month grid, when grid is filtered by rows.
        /// </summary>
        public int LeadingWeekCount
        {
            get
            {
                if (leadingWeekCount != -1)
                    return leadingWeekCount;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.LeadingWeekCount;

                return 0;
            }
            set
            {
                // Valid values are 0 through 5, plus the -1 marker. Example: 6 throws with the
                // range 0 to 5 reported, while 5 is stored and raises a Cells change.
                if (value != -1 && (value < 0 || value > 5))
                {
                    object[] args = new object[] { value, "LeadingWeekCount", 0, 5 };
                    throw new ArgumentOutOfRangeException("LeadingWeekCount",
                        String.Format(Resources.ExOutOfRange, args));
                }

                if (leadingWeekCount == value)
                    return;

                leadingWeekCount = value;
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        /// <summary>
        /// Gets or sets the number of empty rows at the end of month grid, when grid is filtered by rows.
        /// </summary>
        public int TrailingWeekCount
        {
            get
            {
                // -3 means unset, so stored values of -2 and -1 are returned rather than falling
                // back.
                if (trailingWeekCount != -3)
                    return trailingWeekCount;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.TrailingWeekCount;

                return 0;
            }
            set
            {
                // Valid values are -2 through 5, plus the -3 marker. Example: -2 and 5 are stored;
                // -4 or 6 throws with the range -2 to 5 reported.
                if (value != -3 && (value < -2 || value > 5))
                {
                    object[] args = new object[] { value, "TrailingWeekCount", -2, 5 };
                    throw new ArgumentOutOfRangeException("TrailingWeekCount",
                        String.Format(Resources.ExOutOfRange, args));
                }

                if (trailingWeekCount == value)
                    return;

                trailingWeekCount = value;
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether empty grid rows at the end of month should be hidden.
        /// </summary>
        public State HideTrailingWeeks
        {
            get
            {
                if (hideTrailingWeeks != State.Unspecified)
                    return hideTrailingWeeks;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.HideTrailingWeeks;

                // HideTrailingWeeks, ShowPaddingItems and FilterWeekends all default to Disabled
                // when there is neither override nor owner.
                return State.Disabled;
            }
            set
            {
                if (hideTrailingWeeks == value)
                    return;

                hideTrailingWeeks = value;
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether padding items should be shown in month view.
        /// </summary>
        public State ShowPaddingItems
        {
            get
            {
                if (showPaddingItems != State.Unspecified)
                    return showPaddingItems;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.ShowPaddingItems;

                return State.Disabled;
            }
            set
            {
                if (showPaddingItems == value)
                    return;

                showPaddingItems = value;
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether weekend cell should be filtered.
        /// </summary>
        public State FilterWeekends
        {
            get
            {
                if (filterWeekends != State.Unspecified)
                    return filterWeekends;

                if (Owner != null)
                    return Owner.ThemeInternal().MonthSettings.FilterWeekends;

                return State.Disabled;
            }
            set
            {
                // Like the other grid content switches, FilterWeekends notifies Cells rather than
                // Layout.
                if (filterWeekends == value)
                    return;

                filterWeekends = value;
                OnPropertyChanged(ViewElements.Cells);
            }
        }

        internal override Orientation Orientaion
        {
            // Month settings always report a horizontal orientation; the value does not depend on
            // any setting.
            get { return Orientation.Horizontal; }
        }
    }
}
