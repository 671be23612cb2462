/*
 * Supplies the shared plumbing of a sealed calendar theme: frozen brush factories, lazily built
 * named theme instances, and read-only overrides of the CalendarTheme style properties. Each
 * static property such as Standard or Dark checks its own static field and, when that field is
 * null, calls the matching Create method before returning the field, so a theme is built on first
 * read and reused afterwards. The brush helpers turn a list of colors, or of color and offset
 * pairs, into a GradientStopCollection. They pass it with the start and end points to
 * ControlExtensions.CreateLinearBrush and freeze the result. The Style overrides only return
 * per-instance fields for the month, week range, list, timetable, item and resource views.
 */
using System.Windows;
using System.Windows.Media;

#nullable disable warnings

namespace IxvoTran.Scheduling.Wpf
{
    internal sealed partial class PredefinedTheme : CalendarTheme
    {
        /// <summary>
        /// Without an access modifier this constructor is private, so only code inside this class
        /// can create a PredefinedTheme; outside callers reach instances through the static theme
        /// properties.
        /// </summary>
        PredefinedTheme()
        {
        }

        /// <summary>
        /// Wraps one color in a SolidColorBrush and freezes it before returning it typed as Brush.
        /// </summary>
        static Brush CreateSolidBrush(Color clr)
        {
            var brush = new SolidColorBrush(clr);
            // A frozen brush can no longer be changed and can be read from any thread, so one
            // instance can be shared by every style that uses it; setting its Color afterwards
            // throws InvalidOperationException.
            brush.Freeze();

            return brush;
        }

        /// <summary>
        /// Spreads the given colors evenly from offset 0 to offset 1 along the line from start to
        /// end. Every element of colors must be a boxed Color; anything else fails the unboxing
        /// cast with InvalidCastException.
        /// </summary>
        static Brush CreateEvenlySpacedGradientBrush(Point start, Point end, params object[] colors)
        {
            var gsc = new GradientStopCollection();
            // With a single color the step would be 1.0 / 0, which is infinity in double math, and
            // 0 times infinity is NaN, so that case takes the separate branch below.
            if (colors.Length > 1)
            {
                // i counts the stops added so far, so each offset is i times the step 1 / (count -
                // 1). Three colors give a step of 0.5 and offsets 0, 0.5 and 1; five colors give
                // 0, 0.25, 0.5, 0.75 and 1.
                var i = 0;
                foreach (var color in colors)
                {
                    gsc.Add(new GradientStop
                    {
                        Color = (Color)color,
                        Offset = i * (1.0 / (colors.Length - 1))
                    });

                    i++;
                }
            }
            else
            {
                // A lone color becomes one stop at offset 0, which paints the whole area in that
                // color. An empty array reaches colors[0] and throws IndexOutOfRangeException.
                gsc.Add(new GradientStop
                {
                    Color = (Color)colors[0],
                    Offset = 0.0
                });
            }

            var lgb = ControlExtensions.CreateLinearBrush(gsc, start, end);
            // Frozen for the same reason as the solid brush, so the shared gradient can no longer
            // change once a style holds it.
            lgb.Freeze();

            return lgb;
        }

        /// <summary>
        /// Reads colorsAndOffsets as alternating pairs of a Color and its offset. For example,
        /// (red, 0.0, white, 0.3, blue, 1.0) yields stops at 0, 0.3 and 1. Offsets must be boxed
        /// doubles, because an int literal such as 1 fails the unboxing cast with
        /// InvalidCastException.
        /// </summary>
        static Brush CreateOffsetGradientBrush(Point start, Point end, params object[] colorsAndOffsets)
        {
            var gsc = new GradientStopCollection();
            if (colorsAndOffsets.Length > 1)
            {
                // The loop steps by two, so an odd length above one leaves the last color without
                // an offset, and colorsAndOffsets[i + 1] then throws IndexOutOfRangeException.
                // Stops are added in argument order without sorting.
                for (int i = 0; i < colorsAndOffsets.Length; i += 2)
                {
                    gsc.Add(new GradientStop
                    {
                        Color = (Color)colorsAndOffsets[i],
                        Offset = (double)colorsAndOffsets[i + 1]
                    });
                }
            }
            else
            {
                // A single argument is taken as a color with an implied offset of 0. As in the
                // evenly spaced helper, an empty array throws at index 0.
                gsc.Add(new GradientStop
                {
                    Color = (Color)colorsAndOffsets[0],
                    Offset = 0.0
                });
            }

            var lgb = ControlExtensions.CreateLinearBrush(gsc, start, end);
            // Freezing makes this gradient read-only and shareable across threads, like the other
            // brushes built here.
            lgb.Freeze();

            return lgb;
        }

        /// <summary>
        /// Gets a predefined theme named 'Standard'.
        /// </summary>
        public static CalendarTheme Standard
        {
            get
            {
                // Only the first read reaches CreateStandard. Later reads return the stored
                // object, so every caller shares one Standard instance.
                if (standardTheme == null)
                    CreateStandard();

                return standardTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Windows2003'.
        /// </summary>
        public static CalendarTheme Windows2003
        {
            get
            {
                // The same lazy pattern holds for every named theme: the getter calls only its own
                // Create method, and each theme has its own static field.
                if (windows2003Theme == null)
                    CreateWindows2003();

                return windows2003Theme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Lila'.
        /// </summary>
        public static CalendarTheme Lila
        {
            // The builder must assign this same field, or every get runs it again.
            get
            {
                if (lilaTheme == null)
                    CreateLila();

                return lilaTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Silver'.
        /// </summary>
        public static CalendarTheme Silver
        {
            get
            {
                if (silverTheme == null)
                    CreateSilver();

                return silverTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Vista'.
        /// </summary>
        public static CalendarTheme Vista
        {
            get
            {
                // Nothing is cached until the Vista getter is read, so a theme that is never asked
                // for is never built.
                if (vistaTheme == null)
                    CreateVista();

                return vistaTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Light'.
        /// </summary>
        public static CalendarTheme Light
        {
            get
            {
                if (lightTheme == null)
                    CreateLight();

                return lightTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Dark'.
        /// </summary>
        public static CalendarTheme Dark
        {
            get
            {
                // The returned instance is the stored one itself, so a change made through it
                // would be seen by every later reader of Dark.
                if (darkTheme == null)
                    CreateDark();

                return darkTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Black'.
        /// </summary>
        public static CalendarTheme Black
        {
            get
            {
                if (blackTheme == null)
                    CreateBlack();

                return blackTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Vibrant'.
        /// </summary>
        public static CalendarTheme Vibrant
        {
            get
            {
                if (vibrantTheme == null)
                    CreateVibrant();

                return vibrantTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'Nord'.
        /// </summary>
        public static CalendarTheme Nord
        {
            get
            {
                if (nordTheme == null)
                    CreateNord();

                return nordTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'ModernDark'.
        /// </summary>
        public static CalendarTheme ModernDark
        {
            get
            {
                if (modernDarkTheme == null)
                    CreateModernDark();

                return modernDarkTheme;
            }
        }

        /// <summary>
        /// Gets a predefined theme named 'ModernLight'.
        /// </summary>
        public static CalendarTheme ModernLight
        {
            get
            {
                // ModernLight follows the same check-then-build step as the themes above it.
                if (modernLightTheme == null)
                    CreateModernLight();

                return modernLightTheme;
            }
        }

        /// <summary>
        /// From here on, each override is a plain instance read. It returns whatever Style its
        /// field holds, with no lazy creation, copy or fallback, so it depends on the theme's
        /// builder having assigned that field.
        /// </summary>
        public override Style Month
        {
            get { return this.month; }
        }

        public override Style MonthDaySettings
        {
            get { return this.monthDaySettings; }
        }

        /// <summary>
        /// MonthDaySettings and MonthDaySettingsStyle read two different fields, so they can return
        /// two different Style objects.
        /// </summary>
        public override Style MonthDaySettingsStyle
        {
            get { return this.monthDaySettingsStyle; }
        }

        public override Style MonthDaySettingsHeaderStyle
        {
            get { return this.monthDaySettingsHeaderStyle; }
        }

        public override Style MonthStyle
        {
            get { return this.monthStyle; }
        }

        public override Style MonthHeaderStyle
        {
            get { return this.monthHeaderStyle; }
        }

        public override Style MonthSubHeaderStyle
        {
            get { return this.monthSubHeaderStyle; }
        }

        public override Style MonthPaddingDaysStyle
        {
            get { return this.monthPaddingDaysStyle; }
        }

        public override Style MonthPaddingDaysHeaderStyle
        {
            get { return this.monthPaddingDaysHeaderStyle; }
        }

        public override Style MonthSelectedElementsStyle
        {
            get { return this.monthSelectedElementsStyle; }
        }

        public override Style MonthSelectedElementsHeaderStyle
        {
            get { return this.monthSelectedElementsHeaderStyle; }
        }

        /// <summary>
        /// The month range styles come from their own fields, separate from the month view fields
        /// above, so a theme can style the two views independently.
        /// </summary>
        public override Style MonthRange
        {
            get { return this.monthRange; }
        }

        public override Style MonthRangeStyle
        {
            get { return this.monthRangeStyle; }
        }

        public override Style MonthRangeHeaderStyle
        {
            get { return this.monthRangeHeaderStyle; }
        }

        /// <summary>
        /// The week range group adds a WeekRangeWeekHeaderStyle that the month groups do not have;
        /// it too reads its own field.
        /// </summary>
        public override Style WeekRange
        {
            get { return this.weekRange; }
        }

        public override Style WeekRangeCellSettings
        {
            get { return this.weekRangeCellSettings; }
        }

        public override Style WeekRangeCellSettingsStyle
        {
            get { return this.weekRangeCellSettingsStyle; }
        }

        public override Style WeekRangeCellSettingsHeaderStyle
        {
            get { return this.weekRangeCellSettingsHeaderStyle; }
        }

        public override Style WeekRangeStyle
        {
            get { return this.weekRangeStyle; }
        }

        public override Style WeekRangeHeaderStyle
        {
            get { return this.weekRangeHeaderStyle; }
        }

        public override Style WeekRangeSubHeaderStyle
        {
            get { return this.weekRangeSubHeaderStyle; }
        }

        public override Style WeekRangeWeekHeaderStyle
        {
            get { return this.weekRangeWeekHeaderStyle; }
        }

        public override Style WeekRangeSelectedElementsStyle
        {
            get { return this.weekRangeSelectedElementsStyle; }
        }

        public override Style WeekRangeSelectedElementsHeaderStyle
        {
            get { return this.weekRangeSelectedElementsHeaderStyle; }
        }

        /// <summary>
        /// ListView differs from the other groups by having a GroupHeaderStyle; each getter still
        /// reads one field of this instance.
        /// </summary>
        public override Style ListView
        {
            get { return this.listView; }
        }

        public override Style ListViewCellSettings
        {
            get { return this.listViewCellSettings; }
        }

        public override Style ListViewCellSettingsStyle
        {
            get { return this.listViewCellSettingsStyle; }
        }

        public override Style ListViewCellSettingsHeaderStyle
        {
            get { return this.listViewCellSettingsHeaderStyle; }
        }

        public override Style ListViewStyle
        {
            get { return this.listViewStyle; }
        }

        public override Style ListViewHeaderStyle
        {
            get { return this.listViewHeaderStyle; }
        }

        public override Style ListViewSubHeaderStyle
        {
            get { return this.listViewSubHeaderStyle; }
        }

        public override Style ListViewGroupHeaderStyle
        {
            get { return this.listViewGroupHeaderStyle; }
        }

        public override Style ListViewSelectedElementsStyle
        {
            get { return this.listViewSelectedElementsStyle; }
        }

        public override Style ListViewSelectedElementsHeaderStyle
        {
            get { return this.listViewSelectedElementsHeaderStyle; }
        }

        /// <summary>
        /// Timetable has separate cell and work-time cell styles. Each returns its own field, and
        /// nothing here falls back from one to the other.
        /// </summary>
        public override Style Timetable
        {
            get { return this.timetable; }
        }

        public override Style TimetableCellStyle
        {
            get { return this.timetableCellStyle; }
        }

        public override Style TimetableStyle
        {
            get { return this.timetableStyle; }
        }

        public override Style TimetableHeaderStyle
        {
            get { return this.timetableHeaderStyle; }
        }

        public override Style TimetableSubHeaderStyle
        {
            get { return this.timetableSubHeaderStyle; }
        }

        public override Style TimetableWorkTimeCellStyle
        {
            get { return this.timetableWorkTimeCellStyle; }
        }

        public override Style TimetableTimelineStyle
        {
            get { return this.timetableTimelineStyle; }
        }

        public override Style TimetableSelectedElementsStyle
        {
            get { return this.timetableSelectedElementsStyle; }
        }

        /// <summary>
        /// Item styles cover selected, pointed and pointed-selected states as separate fields. This
        /// class does nothing to combine them.
        /// </summary>
        public override Style Item
        {
            get { return this.item; }
        }

        public override Style ItemStyle
        {
            get { return this.itemStyle; }
        }

        public override Style ItemSelectedItemStyle
        {
            get { return this.itemSelectedItemStyle; }
        }

        public override Style ItemPointedItemStyle
        {
            get { return this.itemPointedItemStyle; }
        }

        public override Style ItemPointedSelectedItemStyle
        {
            get { return this.itemPointedSelectedItemStyle; }
        }

        /// <summary>
        /// The resource view group splits its timeline into top, middle and bottom parts, each with
        /// a Settings and a SettingsStyle field.
        /// </summary>
        public override Style ResourceView
        {
            get { return this.resourceView; }
        }

        public override Style ResourceViewCalendarStyle
        {
            get { return this.resourceViewCalendarStyle; }
        }

        public override Style ResourceViewHeaderStyle
        {
            get { return this.resourceViewHeaderStyle; }
        }

        public override Style ResourceViewCellStyle
        {
            get { return this.resourceViewCellStyle; }
        }

        public override Style ResourceViewWeekendStyle
        {
            get { return this.resourceViewWeekendStyle; }
        }

        public override Style ResourceViewSelectedElementsStyle
        {
            get { return this.resourceViewSelectedElementsStyle; }
        }

        public override Style ResourceViewTopTimelineSettings
        {
            get { return this.resourceViewTopTimelineSettings; }
        }

        public override Style ResourceViewTopTimelineSettingsStyle
        {
            get { return this.resourceViewTopTimelineSettingsStyle; }
        }

        public override Style ResourceViewMiddleTimelineSettings
        {
            get { return this.resourceViewMiddleTimelineSettings; }
        }

        public override Style ResourceViewMiddleTimelineSettingsStyle
        {
            get { return this.resourceViewMiddleTimelineSettingsStyle; }
        }

        public override Style ResourceViewBottomTimelineSettings
        {
            get { return this.resourceViewBottomTimelineSettings; }
        }

        /// <summary>
        /// The last override, like the rest, only hands out the stored Style of this theme
        /// instance.
        /// </summary>
        public override Style ResourceViewBottomTimelineSettingsStyle
        {
            get { return this.resourceViewBottomTimelineSettingsStyle; }
        }
    }
}
