/*
 * Supplies scheduler themes: a set of static preset theme instances, plus overrides that hand out
 * one stored Style for each calendar, week, list, timetable, item and resource view slot of
 * SchedulerThemeBase. The private helpers turn colors into brushes. A solid brush wraps one color.
 * The two gradient helpers first build a GradientStopCollection and then pass it, with a start and
 * end point, to ElementExtensions.CreateLinearGradientBrush. One spaces the stops evenly; the
 * other takes explicit offsets.
 */
using System.Windows;
using System.Windows.Media;

namespace App.MultiCalendarCells
{
    internal sealed partial class SchedulerThemes : SchedulerThemeBase
    {
        /// <summary>
        /// Wraps a single color in a new SolidColorBrush, so each call yields its own brush object.
        /// </summary>
        private static Brush CreateSolidBrush(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            return brush;
        }

        /// <summary>
        /// Builds a linear gradient whose stops are spread evenly from 0 to 1 in the order the
        /// colors are given. Every element of colors must be a boxed Color, and at least one must
        /// be passed, since an empty array reaches colors[0] and throws.
        /// </summary>
        private static Brush CreateGradientBrush(Point startPoint, Point endPoint, params object[] colors)
        {
            GradientStopCollection stops = new GradientStopCollection();
            // The step 1.0 / (Length - 1) divides by zero when there is only one color, so that
            // case goes to the single-stop branch instead.
            if (colors.Length > 1)
            {
                var index = 0;
                foreach (Color color in colors)
                {
                    // Offset is index times the even step; for three colors the step is 1.0 / 2,
                    // giving stops at 0.0, 0.5 and 1.0. Each element is unboxed by the foreach
                    // cast, so a non-Color value throws InvalidCastException.
                    stops.Add(new GradientStop { Color = color, Offset = index * (1.0 / (colors.Length - 1)) });
                    index++;
                }
            }
            else
            {
                // A lone color becomes one stop at offset 0.0, which fills the whole brush with
                // that color.
                stops.Add(new GradientStop { Color = (Color)colors[0], Offset = 0.0 });
            }
            // The finished stop list and both points are handed to the extension method, which
            // produces the returned brush.
            LinearGradientBrush lBrush = ElementExtensions.CreateLinearGradientBrush(stops, startPoint, endPoint);
            return lBrush;
        }

        /// <summary>
        /// Takes a flat list of alternating color and offset pairs, so (Red, 0.0, Blue, 0.3, Green,
        /// 1.0) yields three stops at 0.0, 0.3 and 1.0. Offsets must be boxed doubles, because the
        /// (double) unboxing cast throws on an int such as 1.
        /// </summary>
        private static Brush CreateOffsetGradientBrush(Point startPoint, Point endPoint, params object[] colorsAndOffsets)
        {
            GradientStopCollection stops = new GradientStopCollection();
            if (colorsAndOffsets.Length > 1)
            {
                // The index steps by two, so an odd count above one reads past the end at index +
                // 1 and throws.
                for (var index = 0; index < colorsAndOffsets.Length; index += 2)
                {
                    stops.Add(new GradientStop { Color = (Color)colorsAndOffsets[index], Offset = (double)colorsAndOffsets[index + 1] });
                }
            }
            else
            {
                // A single-element array is read as a color alone, with its offset fixed at 0.0.
                stops.Add(new GradientStop { Color = (Color)colorsAndOffsets[0], Offset = 0.0 });
            }
            LinearGradientBrush lBrush = ElementExtensions.CreateLinearGradientBrush(stops, startPoint, endPoint);
            return lBrush;
        }

        /// <summary>
        /// Each preset property returns the same stored instance on every call, so callers share
        /// one theme object rather than receiving copies.
        /// </summary>
        public static SchedulerThemeBase Standard { get { return sharedInstance1; } }
        public static SchedulerThemeBase Windows2003 { get { return sharedInstance2; } }
        public static SchedulerThemeBase Lila { get { return lilaTheme; } }
        public static SchedulerThemeBase Silver { get { return sharedInstance4; } }
        public static SchedulerThemeBase Vista { get { return sharedInstance5; } }
        public static SchedulerThemeBase Light { get { return lightTheme; } }

        /// <summary>
        /// These overrides only return stored Style fields, so reading a slot does no building
        /// work, and every caller of the same theme gets the same Style object.
        /// </summary>
        public override Style Month { get { return elementStyle1; } }
        public override Style MonthDaySettings { get { return elementStyle2; } }
        public override Style MonthDaySettingsStyle { get { return elementStyle3; } }
        public override Style MonthDaySettingsHeaderStyle { get { return elementStyle4; } }
        public override Style MonthStyle { get { return elementStyle5; } }
        public override Style MonthHeaderStyle { get { return elementStyle6; } }
        public override Style MonthSubHeaderStyle { get { return elementStyle7; } }
        public override Style MonthPaddingDaysStyle { get { return elementStyle8; } }
        public override Style MonthPaddingDaysHeaderStyle { get { return elementStyle9; } }
        public override Style MonthSelectedElementsStyle { get { return elementStyle10; } }
        public override Style MonthSelectedElementsHeaderStyle { get { return elementStyle11; } }
        public override Style MonthRange { get { return elementStyle12; } }
        public override Style MonthRangeStyle { get { return elementStyle13; } }
        public override Style MonthRangeHeaderStyle { get { return elementStyle14; } }
        public override Style WeekRange { get { return elementStyle15; } }
        public override Style WeekRangeCellSettings { get { return elementStyle16; } }
        public override Style WeekRangeCellSettingsStyle { get { return elementStyle17; } }
        public override Style WeekRangeCellSettingsHeaderStyle { get { return elementStyle18; } }
        public override Style WeekRangeStyle { get { return elementStyle19; } }
        public override Style WeekRangeHeaderStyle { get { return elementStyle20; } }
        public override Style WeekRangeSubHeaderStyle { get { return elementStyle21; } }
        public override Style WeekRangeWeekHeaderStyle { get { return elementStyle22; } }
        public override Style WeekRangeSelectedElementsStyle { get { return elementStyle23; } }
        public override Style WeekRangeSelectedElementsHeaderStyle { get { return elementStyle24; } }
        public override Style ListView { get { return elementStyle25; } }
        public override Style ListViewCellSettings { get { return elementStyle26; } }
        public override Style ListViewCellSettingsStyle { get { return elementStyle27; } }
        public override Style ListViewCellSettingsHeaderStyle { get { return elementStyle28; } }
        public override Style ListViewStyle { get { return elementStyle29; } }
        public override Style ListViewHeaderStyle { get { return elementStyle30; } }
        public override Style ListViewSubHeaderStyle { get { return elementStyle31; } }
        public override Style ListViewGroupHeaderStyle { get { return elementStyle32; } }
        public override Style ListViewSelectedElementsStyle { get { return elementStyle33; } }
        public override Style ListViewSelectedElementsHeaderStyle { get { return elementStyle34; } }
        /// <summary>
        /// Timetable slots follow the same pattern, with one stored Style per cell, header,
        /// work-time, timeline and selection role.
        /// </summary>
        public override Style Timetable { get { return elementStyle35; } }
        public override Style TimetableCellStyle { get { return elementStyle36; } }
        public override Style TimetableStyle { get { return elementStyle37; } }
        public override Style TimetableHeaderStyle { get { return elementStyle38; } }
        public override Style TimetableSubHeaderStyle { get { return elementStyle39; } }
        public override Style TimetableWorkTimeCellStyle { get { return elementStyle40; } }
        public override Style TimetableTimelineStyle { get { return elementStyle41; } }
        public override Style TimetableSelectedElementsStyle { get { return elementStyle42; } }
        public override Style Item { get { return elementStyle43; } }
        public override Style ItemStyle { get { return elementStyle44; } }
        public override Style ItemSelectedItemStyle { get { return elementStyle45; } }
        public override Style ItemPointedItemStyle { get { return elementStyle46; } }
        public override Style ItemPointedSelectedItemStyle { get { return elementStyle47; } }
        /// <summary>
        /// Resource view slots come last. The top, middle and bottom timelines each have a settings
        /// entry and a style entry, backed by separate fields.
        /// </summary>
        public override Style ResourceView { get { return elementStyle48; } }
        public override Style ResourceViewCalendarStyle { get { return elementStyle49; } }
        public override Style ResourceViewHeaderStyle { get { return elementStyle50; } }
        public override Style ResourceViewCellStyle { get { return elementStyle51; } }
        public override Style ResourceViewWeekendStyle { get { return elementStyle52; } }
        public override Style ResourceViewSelectedElementsStyle { get { return elementStyle53; } }
        public override Style ResourceViewTopTimelineSettings { get { return elementStyle54; } }
        public override Style ResourceViewTopTimelineSettingsStyle { get { return elementStyle55; } }
        public override Style ResourceViewMiddleTimelineSettings { get { return elementStyle56; } }
        public override Style ResourceViewMiddleTimelineSettingsStyle { get { return elementStyle57; } }
        public override Style ResourceViewBottomTimelineSettings { get { return elementStyle58; } }
        public override Style ResourceViewBottomTimelineSettingsStyle { get { return elementStyle59; } }
    }
}
