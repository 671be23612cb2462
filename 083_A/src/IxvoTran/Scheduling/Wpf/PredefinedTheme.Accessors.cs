using System.Windows;
using System.Windows.Media;

#nullable disable warnings

namespace IxvoTran.Scheduling.Wpf
{
    internal sealed partial class PredefinedTheme : CalendarTheme
    {
        /// <summary>
        /// The constructor is private, so instances are only made inside this class by the theme
        /// builders.
        /// </summary>
        PredefinedTheme()
        {
        }

        static Brush CreateSolidBrush(Color clr)
        {
            // The brush is frozen so that it cannot be changed later. A frozen brush can be shared
            // by every style that uses it and read from any thread.
            var brush = new SolidColorBrush(clr);
            brush.Freeze();

            return brush;
        }

        /// <summary>
        /// Spreads the stops evenly from 0 to 1: the stop at index i gets offset i / (count - 1).
        /// For example, three colours get offsets 0, 0.5 and 1.0. Every element must be a boxed
        /// Color, or the cast throws InvalidCastException. An empty array reaches colors[0] and
        /// throws IndexOutOfRangeException.
        /// </summary>
        static Brush CreateEvenlySpacedGradientBrush(Point start, Point end, params object[] colors)
        {
            var gsc = new GradientStopCollection();
            // A single colour would make the divisor count - 1 equal zero, so that case skips the
            // loop and gets one stop.
            if (colors.Length > 1)
            {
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
                // A lone stop at offset 0 paints the whole area in that one colour.
                gsc.Add(new GradientStop
                {
                    Color = (Color)colors[0],
                    Offset = 0.0
                });
            }

            // The brush is frozen only after all its stops have been added, because a frozen
            // collection cannot be extended.
            var lgb = ControlExtensions.CreateLinearBrush(gsc, start, end);
            lgb.Freeze();

            return lgb;
        }

        /// <summary>
        /// Reads the arguments as alternating colour and offset pairs, for example (red, 0.0, blue,
        /// 0.3, white, 1.0). Each colour must be a boxed Color and each offset a boxed double. An
        /// int literal such as 1 fails to unbox and throws InvalidCastException, so offsets need to
        /// be written as 1.0.
        /// </summary>
        static Brush CreateOffsetGradientBrush(Point start, Point end, params object[] colorsAndOffsets)
        {
            var gsc = new GradientStopCollection();
            // With more than one argument the count must be even. Otherwise the final i + 1 reads
            // past the end and throws IndexOutOfRangeException.
            if (colorsAndOffsets.Length > 1)
            {
                // Offsets are used exactly as given. They are neither sorted nor clamped, so
                // callers supply them in order within the range 0 to 1.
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
                // A single argument is taken as a colour with no offset and placed at 0, which
                // gives a solid fill.
                gsc.Add(new GradientStop
                {
                    Color = (Color)colorsAndOffsets[0],
                    Offset = 0.0
                });
            }

            var lgb = ControlExtensions.CreateLinearBrush(gsc, start, end);
            lgb.Freeze();

            return lgb;
        }

        /// <summary>
        /// Gets a predefined theme named 'Standard'.
        /// </summary>
        public static CalendarTheme Standard
        {
            // Builds the theme on first request and returns the stored instance on later calls.
            get
            {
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
                if (modernLightTheme == null)
                    CreateModernLight();

                return modernLightTheme;
            }
        }

        /// <summary>
        /// Each override below returns one stored style field. These getters do not build anything,
        /// so the values are whatever the theme's builder assigned, and a field it never set comes
        /// back null.
        /// </summary>
        public override Style Month
        {
            get { return this.month; }
        }

        public override Style MonthDaySettings
        {
            get { return this.Style01; }
        }

        public override Style MonthDaySettingsStyle
        {
            get { return this.Style02; }
        }

        public override Style MonthDaySettingsHeaderStyle
        {
            get { return this.Style03; }
        }

        public override Style MonthStyle
        {
            get { return this.Style04; }
        }

        public override Style MonthHeaderStyle
        {
            get { return this.Style05; }
        }

        public override Style MonthSubHeaderStyle
        {
            get { return this.Style06; }
        }

        public override Style MonthPaddingDaysStyle
        {
            get { return this.Style07; }
        }

        public override Style MonthPaddingDaysHeaderStyle
        {
            get { return this.Style08; }
        }

        public override Style MonthSelectedElementsStyle
        {
            get { return this.Style09; }
        }

        public override Style MonthSelectedElementsHeaderStyle
        {
            get { return this.Style10; }
        }

        public override Style MonthRange
        {
            get { return this.Style11; }
        }

        public override Style MonthRangeStyle
        {
            get { return this.Style12; }
        }

        public override Style MonthRangeHeaderStyle
        {
            get { return this.Style13; }
        }

        public override Style WeekRange
        {
            get { return this.Style14; }
        }

        public override Style WeekRangeCellSettings
        {
            get { return this.Style15; }
        }

        public override Style WeekRangeCellSettingsStyle
        {
            get { return this.Style16; }
        }

        public override Style WeekRangeCellSettingsHeaderStyle
        {
            get { return this.Style17; }
        }

        public override Style WeekRangeStyle
        {
            get { return this.Style18; }
        }

        public override Style WeekRangeHeaderStyle
        {
            get { return this.Style19; }
        }

        public override Style WeekRangeSubHeaderStyle
        {
            get { return this.Style20; }
        }

        public override Style WeekRangeWeekHeaderStyle
        {
            get { return this.Style21; }
        }

        public override Style WeekRangeSelectedElementsStyle
        {
            get { return this.Style22; }
        }

        public override Style WeekRangeSelectedElementsHeaderStyle
        {
            get { return this.Style23; }
        }

        public override Style ListView
        {
            get { return this.Style24; }
        }

        public override Style ListViewCellSettings
        {
            get { return this.Style25; }
        }

        public override Style ListViewCellSettingsStyle
        {
            get { return this.Style26; }
        }

        public override Style ListViewCellSettingsHeaderStyle
        {
            get { return this.Style27; }
        }

        public override Style ListViewStyle
        {
            get { return this.Style28; }
        }

        public override Style ListViewHeaderStyle
        {
            get { return this.Style29; }
        }

        public override Style ListViewSubHeaderStyle
        {
            get { return this.Style30; }
        }

        public override Style ListViewGroupHeaderStyle
        {
            get { return this.Style31; }
        }

        public override Style ListViewSelectedElementsStyle
        {
            get { return this.Style32; }
        }

        public override Style ListViewSelectedElementsHeaderStyle
        {
            get { return this.Style33; }
        }

        public override Style Timetable
        {
            get { return this.Style34; }
        }

        public override Style TimetableCellStyle
        {
            get { return this.Style35; }
        }

        public override Style TimetableStyle
        {
            get { return this.Style36; }
        }

        public override Style TimetableHeaderStyle
        {
            get { return this.Style37; }
        }

        public override Style TimetableSubHeaderStyle
        {
            get { return this.Style38; }
        }

        public override Style TimetableWorkTimeCellStyle
        {
            get { return this.Style39; }
        }

        public override Style TimetableTimelineStyle
        {
            get { return this.Style40; }
        }

        public override Style TimetableSelectedElementsStyle
        {
            get { return this.Style41; }
        }

        public override Style Item
        {
            get { return this.Style42; }
        }

        public override Style ItemStyle
        {
            get { return this.Style43; }
        }

        public override Style ItemSelectedItemStyle
        {
            get { return this.Style44; }
        }

        public override Style ItemPointedItemStyle
        {
            get { return this.Style45; }
        }

        public override Style ItemPointedSelectedItemStyle
        {
            get { return this.Style46; }
        }

        public override Style ResourceView
        {
            get { return this.Style47; }
        }

        public override Style ResourceViewCalendarStyle
        {
            get { return this.Style48; }
        }

        public override Style ResourceViewHeaderStyle
        {
            get { return this.Style49; }
        }

        public override Style ResourceViewCellStyle
        {
            get { return this.Style50; }
        }

        public override Style ResourceViewWeekendStyle
        {
            get { return this.Style51; }
        }

        public override Style ResourceViewSelectedElementsStyle
        {
            get { return this.Style52; }
        }

        public override Style ResourceViewTopTimelineSettings
        {
            get { return this.Style53; }
        }

        public override Style ResourceViewTopTimelineSettingsStyle
        {
            get { return this.Style54; }
        }

        public override Style ResourceViewMiddleTimelineSettings
        {
            get { return this.Style55; }
        }

        public override Style ResourceViewMiddleTimelineSettingsStyle
        {
            get { return this.Style56; }
        }

        public override Style ResourceViewBottomTimelineSettings
        {
            get { return this.Style57; }
        }

        public override Style ResourceViewBottomTimelineSettingsStyle
        {
            get { return this.Style58; }
        }
    }
}
