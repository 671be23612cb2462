/*
 * Builds the preset glass look for the scheduling controls in one static method. The method
 * creates a new PresetThemes, which derives from CalendarTheme, and fills its slots with sealed
 * WPF Style objects. Each view gets one settings Style (month, month range, week range, list view,
 * timetable, resource view and its three timelines, items), plus CalendarStyle objects for its
 * background, headers, cells and selection; three CellSettings blocks set the cell formats and
 * today brushes. A few locals made at the top (a frozen drop shadow and orange today and now
 * brushes) are passed by reference into several setters, and a reused lineColor local is
 * reassigned before each item style's LineBrush. Every block creates a Style, adds setters, seals
 * it and only then stores it, so no stored style can take further setters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    sealed partial class PresetThemes : CalendarTheme
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its only output is the static glassTheme field,
        /// which it points at a fresh instance before any slot is written, so a second call builds
        /// an entirely new set of styles and brushes instead of editing the previous ones. The
        /// blocks below depend on each other only through the locals declared at the top and the
        /// lineColor sequence near the end. Inside each block, Seal must stay after the last
        /// Setters.Add, because WPF throws InvalidOperationException when the setter collection of
        /// a sealed Style is changed.
        /// </summary>
        private static void CreateGlassTheme()
        {
            // glassTheme must exist before any slot is assigned, because every block below writes into it.
            glassTheme = new PresetThemes();

            // Only depth, blur and colour are set. Direction and Opacity keep the WPF defaults of
            // 315 degrees and 1, so the shadow is offset toward the lower right and drawn at the
            // full strength of its colour.
            DropShadowEffect shadow = new DropShadowEffect();
            // ShadowDepth 2 and BlurRadius 7 replace the WPF defaults of 5 and 5. The shadow sits
            // closer to the element than the default would, and its edge is spread over a wider
            // blur.
            shadow.ShadowDepth = 2;
            shadow.BlurRadius = 7;
            // Color.FromArgb takes alpha first, then red, green and blue. Here 0xff is full alpha,
            // and the three channels differ only in blue: 0xaa, 0xaa and 0xb4, which are 170, 170
            // and 180 in decimal.
            shadow.Color = Color.FromArgb(0xff, 0xaa, 0xaa, 0xb4);
            // Freeze makes the effect read-only so that the single instance can be referenced from
            // several styles and used from any thread. After this call, setting any property on
            // shadow throws InvalidOperationException, so every change to the shadow's depth, blur
            // or colour has to be placed above this line.
            shadow.Freeze();
            // Only the R, G and B channels of todayColor are used. The two fill brushes below
            // rebuild it with their own alpha values. Changing this colour therefore changes both
            // fills but not todayBrush or nowBrush, which name Brushes.Orange directly and would
            // keep the orange outline.
            Color todayColor = Colors.Orange;
            // Brushes.Orange is one of WPF's predefined, already frozen brushes, so it can be
            // shared without a Freeze call. The same object goes to TodayBrush in all three
            // CellSettings blocks and to the timetable's NowBrush.
            Brush todayBrush = Brushes.Orange;
            // The two colours passed to Utilities.CreateGradient differ only in alpha. For Orange
            // (R 255, G 165, B 0) the first is (0, 255, 165, 0) and the second (130, 255, 165, 0);
            // 130 of 255 is about 51 percent. The last argument is 90 here and 0 for nowFillBrush,
            // and that is the only difference between the two fill brushes.
            Brush todayFillBrush = Utilities.CreateGradient(Color.FromArgb((byte)0, todayColor.R, todayColor.G, todayColor.B), Color.FromArgb((byte)130, todayColor.R, todayColor.G, todayColor.B), 90);
            // nowBrush and todayBrush refer to the same predefined object. The three
            // TimelineSettings blocks at the end use nowBrush, while TimetableSettings.NowBrush is
            // given todayBrush; both give the same orange.
            Brush nowBrush = Brushes.Orange;
            // Built from todayColor, not from a separate colour, with 0 instead of 90 as
            // CreateGradient's last argument. It is used only by the three TimelineSettings
            // blocks; TimetableSettings.NowFillBrush receives todayFillBrush instead.
            Brush nowFillBrush = Utilities.CreateGradient(Color.FromArgb((byte)0, todayColor.R, todayColor.G, todayColor.B), Color.FromArgb((byte)130, todayColor.R, todayColor.G, todayColor.B), 0);
            // A single variable is reused for every block. Each block assigns a new Style to it
            // before adding setters, so no setter ever lands on a style that is already stored in
            // glassTheme.
            Style style;

            // Layout and text settings for the month view; this block holds no brushes. The
            // CalendarStyle blocks stored in the month slots, from monthStyle to
            // monthSelectedElementsHeaderStyle, follow it and set the fonts and colours.
            style = new Style(typeof(MonthSettings));
            // The MonthHeaderStyles flags are combined with bitwise OR. To add another header
            // part, OR one more flag into this value rather than adding a second setter for the
            // same property.
            style.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
            style.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
            // WeekHeaderStyle is None. The other week-header setters below still receive values:
            // format "{0}", width 16 and no rotation.
            style.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
            style.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
            // The value 24 is an int literal. When a Style is sealed, WPF checks each Setter value
            // against the type of its dependency property, so using a literal of a different type
            // (24.0 for an int property, or 24 for a double one) makes Seal throw.
            style.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 24));
            // SubHeaderHeight is 16 and MainHeaderHeight is 24. monthSubHeaderStyle uses 11-point
            // text and monthHeaderStyle uses 12-point bold text.
            style.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 16));
            style.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 16));
            // This title pattern matches monthRange's TitleFormat, but it is a separate literal,
            // so editing one leaves the other as it is.
            style.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "{MMMM yyyy}"));
            // The same Abbreviated value is given to WeekRangeSettings.DayOfWeekFormat, so both
            // views use one day-name style.
            style.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            style.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "{0}"));
            style.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
            // LeadingWeekCount and TrailingWeekCount are both 0 while ShowPaddingDays is true. The
            // look for padding days is set separately, in monthPaddingDaysStyle and
            // monthPaddingDaysHeaderStyle.
            style.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
            style.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
            // CellLayout is set only here. The week range and the list view choose their
            // arrangement through their ViewStyle and Orientation setters.
            style.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
            // Seal comes after the last setter and before the assignment, so glassTheme.month
            // never holds a style whose setters can still be changed.
            style.Seal();
            glassTheme.month = style;

            // Month-view style in slot monthStyle: small 8-point black text on a light-grey vertical
            // gradient with no border.
            style = new Style(typeof(CalendarStyle));
            // The FontFamily is created from a name. WPF falls back to another font when no font
            // of that name is installed, so a missing font changes the look without causing an
            // error. Each block creates its own FontFamily, so changing the typeface for the whole
            // theme means editing every block.
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, 
                new FontFamily("Arial")));
            // FontSize is written as a double (8.0), unlike the int layout sizes in the settings
            // blocks. The literal's type must match the property's type when the style is sealed,
            // so the ".0" has to stay.
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // Brushes.Black is a shared, frozen WPF brush. Several blocks below write the same
            // colour as new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)). That draws the same
            // black, but each such call creates a separate object that starts out unfrozen.
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            // TextAlignment, VerticalAlignment and HorizontalAlignment are separate properties,
            // and this block centres all three. The day-content blocks further down switch
            // TextAlignment to Left but keep HorizontalAlignment at Center.
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            // A right ContentMargin of -1 is a negative inset. The other day-background blocks use
            // 0, (0,1,0,0) or 0.5 for ContentMargin.
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0, 0, -1, 0)));
            // With BorderThickness 0, the grey BorderBrush set next has no width. It is still
            // stored in the style and takes effect only if a thickness is given.
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 128, 128, 128))));
            // EB receives two points and an object array in which a Color and a double offset
            // alternate. Here the offsets are 0.0, 0.5 and 1.0, with (186,186,188) at both ends
            // and the lighter (204,204,204) in the middle. The same three pairs recur in
            // monthRangeStyle, weekRangeStyle and listViewStyle, and with other points in two
            // resource-view blocks.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 186, 186, 188), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 186, 186, 188), 1.0
                })));
            style.Seal();
            glassTheme.monthStyle = style;

            // Main month header: 12-point bold white text with a 1-unit dark border.
            // weekRangeHeaderStyle and timetableHeaderStyle repeat every setter and EB argument of
            // this block, and monthRangeHeaderStyle differs only in its margin. They are separate
            // objects, so a colour change has to be made in each of them.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            // FontWeights.Bold appears only in the main headers of the month, month-range,
            // week-range and timetable views, the timetable timeline and the three resource-view
            // timeline styles. Every other block sets FontWeights.Normal.
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // A uniform 1-unit border. The (39,44,63) border colour set next is shared by most of
            // the dark header blocks in this method and by the resource view's LineBrush values.
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // The four offsets are 0.0, 0.49, 0.51 and 1.0. The two middle colours, (82,92,107)
            // and (46,58,78), are only 0.02 apart, on either side of the midpoint. The first and
            // last colours are the lightest and the darkest-but-one respectively.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            // FillBrush gets an EB call with exactly the same arguments as Background. It is a
            // separate call, so the two setters hold two distinct objects, and changing only one
            // of them makes the fill and the background differ.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Seal();
            glassTheme.monthHeaderStyle = style;

            // Month sub-header: 11-point normal white text on a flat grey. It has the same border
            // as the main header and a top margin of 1.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            // Thickness(0, 1, 0, 0) gives 1 unit at the top and 0 on the other three sides. WPF
            // Thickness values are ordered left, top, right, bottom.
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0, 1, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // The flat (94,94,94) grey is also used by weekRangeSubHeaderStyle,
            // weekRangeWeekHeaderStyle and listViewSubHeaderStyle, each through its own
            // SolidColorBrush.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 94, 94, 94))));
            style.Seal();
            glassTheme.monthSubHeaderStyle = style;

            // Cell settings for the month days. The three format properties all get "{MMMM d}", so
            // the first day of a month, the first day of a year and any other day share one
            // pattern. To set one apart, change its own literal here.
            style = new Style(typeof(CellSettings));
            style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
                "{MMMM d}"));
            // Position.Top is also the header position in weekRangeCellSettings and
            // listViewCellSettings.
            style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
                Position.Top));
            // Header size 20 is an integer. It is the same in the three CellSettings blocks, monthDaySettings,
            // weekRangeCellSettings and listViewCellSettings.
            style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
                20));
            style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,
                false));
            // ShowToday is true, and the two today brushes are the shared locals from the top of
            // the method. The other two CellSettings blocks receive exactly the same two objects,
            // so the today marking looks the same in all three views.
            style.Setters.Add(new Setter(CellSettings.ShowTodayProperty,
                true));
            style.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
                todayBrush));
            // This is the todayFillBrush built with 90 as CreateGradient's last argument, not
            // nowFillBrush.
            style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,
                todayFillBrush));
            style.Seal();
            glassTheme.monthDaySettings = style;

            // Content style for month day cells: left-aligned 8-point black text. Both the border
            // brush and the background are Color.FromArgb(0, 0, 0, 0), which is fully transparent.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            // TextAlignment Left and HorizontalAlignment Center are set together here. They are
            // independent properties, so changing one does not change the other.
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // Margin (0, 0, 1, 1) leaves 1 unit on the right and bottom and none on the left and
            // top. monthPaddingDaysStyle and monthSelectedElementsStyle use the same margin.
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 1, 1)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            // Alpha 0 makes this black fully transparent. Combined with the zero BorderThickness
            // above, no border is drawn either way.
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Seal();
            glassTheme.monthDaySettingsStyle = style;

            // Header of each month day cell: 11-point white text with a 1-unit border on the
            // bottom only. weekRangeCellSettingsHeaderStyle and listViewCellSettingsHeaderStyle
            // pass the same EB arguments.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.White));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0, 0, 0, 0)));
            // Thickness(0, 0, 0, 1) is read as left, top, right, bottom, so only the bottom edge
            // gets a 1-unit border, drawn in the (89,95,103) brush set next.
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // Offsets 0.0, 0.4, 0.6 and 1.0. The darkest colour (85,85,85) sits at 0.6 and a
            // lighter one (133,133,133) at 1.0, so the stops do not darken steadily toward the
            // end.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 161, 161, 161), 0.0,
                    Color.FromArgb(255, 144, 144, 144), 0.4,
                    Color.FromArgb(255, 85, 85, 85), 0.6,
                    Color.FromArgb(255, 133, 133, 133), 1.0
                })));
            style.Seal();
            glassTheme.monthDaySettingsHeaderStyle = style;

            // Same layout as monthDaySettingsStyle: left-aligned 8-point black text with a one-unit right and bottom
            // gap. The border brush is purple, but the border thickness is 0, so no border is
            // drawn.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 1, 1)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Colors.Purple)));
            // The background is fully transparent, as in monthDaySettingsStyle. Between these two
            // content styles only BorderBrush differs, and with zero thickness that difference
            // does not show.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Seal();
            glassTheme.monthPaddingDaysStyle = style;

            // A bottom margin of 2 on top of a 1-unit bottom border leaves 3 units below this
            // header. Its gradient uses the same four offsets as monthDaySettingsHeaderStyle, in a lighter grey.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.White));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 2)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 129, 135, 153))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // Each channel of each stop is 32 higher than in monthDaySettingsHeaderStyle: 161
            // becomes 193, 144 becomes 176, 85 becomes 117 and 133 becomes 165. The offsets are
            // the same, so only the shade changes.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 193, 193, 193), 0.0,
                    Color.FromArgb(255, 176, 176, 176), 0.4,
                    Color.FromArgb(255, 117, 117, 117), 0.6,
                    Color.FromArgb(255, 165, 165, 165), 1.0
                })));
            style.Seal();
            glassTheme.monthPaddingDaysHeaderStyle = style;

            // Month selection style: centred 8-point black text with the (0, 0, 1, 1) margin of
            // the day-content blocks. A border brush is set, but the border thickness is zero.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 1, 1)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            // Both colours have alpha 48 of 255, about 19 percent, and differ only in their
            // channels (0 against 50). The week-range, list-view, timetable and resource-view
            // selection blocks repeat this pair.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(48, 0, 0, 0), 0.0,
                    Color.FromArgb(48, 50, 50, 50), 1.0
                })));
            style.Seal();
            glassTheme.monthSelectedElementsStyle = style;

            // Header for selected month cells: 11-point white text with a bottom-only border, like
            // monthDaySettingsHeaderStyle, but in green.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // The four green colours have alpha 222 of 255, about 87 percent. The same colours
            // appear at alpha 222 in the week-range and list-view selected headers, and at alpha
            // 255 in itemSelectedItemStyle's Background.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(222, 143, 196, 132), 0.0,
                    Color.FromArgb(222, 84, 181, 100), 0.4,
                    Color.FromArgb(222, 14, 116, 0), 0.6,
                    Color.FromArgb(222, 57, 213, 18), 1.0
                })));
            style.Seal();
            glassTheme.monthSelectedElementsHeaderStyle = style;

            // Month-range layout: MonthsPerRow 2 times VisibleRows 2 gives 4, the value given to
            // both NumberOfMonths and ScrollInterval. If the grid shape changes, these two counts
            // have to be updated as well to keep that match.
            style = new Style(typeof(MonthRangeSettings));
            style.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty,
                24));
            style.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty,
                MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
            // Thickness(1, 1, 1, 1) is the same value as new Thickness(1): 1 unit on every side.
            style.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty,
                new Thickness(1, 1, 1, 1)));
            style.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty,
                2));
            // NumberOfMonths and ScrollInterval are both 4, which keeps them equal to the 2 by 2
            // arrangement set around them.
            style.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
            style.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
            style.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty,
                "{MMMM yyyy}"));
            // The separator literal includes a space on each side.
            // WeekRangeSettings.TitleSeparator uses the same " - ".
            style.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty,
                " - "));
            style.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty,
                2));
            style.Seal();
            glassTheme.monthRange = style;

            // Month-range version of the light-grey day style monthStyle. The difference is that the
            // content is moved down one unit by ContentMargin, while the right margin stays at 0.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0, 1, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 128, 128, 128))));
            // EB receives exactly the same points and colour/offset pairs as in monthStyle.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 186, 186, 188), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 186, 186, 188), 1.0
                })));
            style.Seal();
            glassTheme.monthRangeStyle = style;

            // Month-range header: every setter matches monthHeaderStyle except Margin.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            // The margin is 1 on the left, top and right and 0 at the bottom. monthHeaderStyle
            // uses 0 on all four sides.
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(1, 1, 1, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            // As in monthHeaderStyle, FillBrush repeats Background's EB arguments in a separate
            // call, producing a distinct object.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Seal();
            glassTheme.monthRangeHeaderStyle = style;

            // Week-range layout settings. Their header heights are 32 for the time-period header
            // and 18 for the day-name header, and the reference header height is 0.
            style = new Style(typeof(WeekRangeSettings));
            style.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty,	
                32));
            style.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 
                18));
            style.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty,
                DayOfWeekFormat.Abbreviated));
            // EvenMonthsBrush and OddMonthsBrush are both fully transparent (alpha 0), so the two
            // kinds of month get the same tint. The list view's week brushes are set to null
            // instead.
            style.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            // GroupWeekends is true. Its title separator is the three-character string " & ", with
            // a space on each side.
            style.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty,
                true));
            style.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty,
                " & "));
            style.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty,
                0));
            style.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty,
                true));
            style.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty,
                " - "));
            // ViewStyle WeekPerRow comes with VisibleColumns 1 and VisibleRows 5, set in the next
            // two setters.
            style.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty,
                WeekRangeViewStyle.WeekPerRow));
            style.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty,
                1));
            style.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 
                5));
            // The value passed here is a MonthWeekHeaderStyle. It is the same enum that
            // MonthSettings uses for WeekHeaderStyle, and it is given here to a property named
            // WeekHeaderPosition.
            style.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty,
                MonthWeekHeaderStyle.None));
            // The width of 16 and the "{0}" format match the month view's week-header settings.
            style.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty,
                16));
            style.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty,
                "{0}"));
            style.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty,
                false));
            style.Seal();
            glassTheme.weekRange = style;

            // Week-range day style in slot weekRangeStyle. It matches monthStyle except for the ContentMargin, which
            // is 0 here.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 128, 128, 128))));
            // Same EB points and pairs as monthStyle and monthRangeStyle.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 186, 186, 188), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 186, 186, 188), 1.0
                })));
            style.Seal();
            glassTheme.weekRangeStyle = style;

            // Week-range main header. It uses the same dark glass gradient and border colour as
            // monthHeaderStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            // FillBrush repeats Background's arguments in a separate EB call, as in the other
            // main-header blocks.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Seal();
            glassTheme.weekRangeHeaderStyle = style;

            // weekRangeSubHeaderStyle and weekRangeWeekHeaderStyle are identical: 11-point white on flat grey with a top margin of 1. They
            // are separate Style instances, so one can be changed without affecting the other.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, 
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0, 1, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // This is the same flat (94,94,94) grey as monthSubHeaderStyle.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 94, 94, 94))));
            style.Seal();
            glassTheme.weekRangeSubHeaderStyle = style;

            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, 
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0, 1, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 94, 94, 94))));
            style.Seal();
            glassTheme.weekRangeWeekHeaderStyle = style;

            // Week-range cell settings. They are the same as monthDaySettings and use the same today brushes.
            style = new Style(typeof(CellSettings));
            style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
                Position.Top));
            style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
                20));
            style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,
                false));
            style.Setters.Add(new Setter(CellSettings.ShowTodayProperty,
                true));
            style.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
                todayBrush));
            style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,
                todayFillBrush));
            style.Seal();
            glassTheme.weekRangeCellSettings = style;

            // Like monthDaySettingsStyle, but with no margin, so cells in this view have no gap between them.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            // Both the border brush and the background are fully transparent, as in
            // monthDaySettingsStyle.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Seal();
            glassTheme.weekRangeCellSettingsStyle = style;

            // Header of each week-range cell: the same four grey stops and bottom-only border as
            // monthDaySettingsHeaderStyle, with different content spacing and alignment.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.White));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            // new Thickness(3) sets all four sides to 3, so the header text is inset by 3 units on
            // every side.
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(3)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            // HorizontalAlignment is Right while TextAlignment stays Center.
            // weekRangeSelectedElementsHeaderStyle uses the same pairing.
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Right));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 161, 161, 161), 0.0,
                    Color.FromArgb(255, 144, 144, 144), 0.4,
                    Color.FromArgb(255, 85, 85, 85), 0.6,
                    Color.FromArgb(255, 133, 133, 133), 1.0
                })));
            style.Seal();
            glassTheme.weekRangeCellSettingsHeaderStyle = style;

            // Same faint alpha-48 tint as monthSelectedElementsStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            // The two alpha-48 colours are as in the other selection blocks. This block's margin
            // is 0, where the month selection block uses (0, 0, 1, 1).
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(48, 0, 0, 0), 0.0,
                    Color.FromArgb(48, 50, 50, 50), 1.0
                })));
            style.Seal();
            glassTheme.weekRangeSelectedElementsStyle = style;

            // Green gradient header with the same right alignment and 3-unit content margin as weekRangeCellSettingsHeaderStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(3)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Right));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(222, 143, 196, 132), 0.0,
                    Color.FromArgb(222, 84, 181, 100), 0.4,
                    Color.FromArgb(222, 14, 116, 0), 0.6,
                    Color.FromArgb(222, 57, 213, 18), 1.0
                })));
            style.Seal();
            glassTheme.weekRangeSelectedElementsHeaderStyle = style;

            // List-view settings. NumberOfCells 14 and VisibleCells 7 give twice as many cells as
            // are visible. CellUnits is Day and ScrollStep is 1.
            style = new Style(typeof(ListViewSettings));
            style.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty,
                TimeUnit.Day));
            style.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty,
                false));
            style.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty,
                false));
            // EvenWeeksBrush and OddWeeksBrush are given null, not a transparent brush as the week
            // range's month brushes are. A Setter accepts null for a reference-type property.
            style.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty,
                null));
            style.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, 
                false));
            style.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty,
                24));
            // The two ListViewHeaderStyles flags are combined with bitwise OR, in the same way as
            // the month and month-range header flags.
            style.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty,
                ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
            style.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty,
                Orientation.Horizontal));
            // 14 is twice the VisibleCells value of 7 set further down. Changing one without the
            // other changes that ratio.
            style.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty,
                14));
            style.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty,
                null));
            style.Setters.Add(new Setter(ListViewSettings.OrientationProperty, 
                Orientation.Horizontal));
            style.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty,
                false));
            style.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, 
                true));
            style.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 
                1));
            style.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, 
                false));
            style.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, 
                false));
            // The snap unit is Second with a count of 1, while EnableSnapping above is false. The
            // timetable and resource-view blocks use the same unit and count, and only the
            // resource view turns snapping on.
            style.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty,
                TimeUnit.Second));
            style.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 
                1));
            style.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty,
                0));
            style.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 
                7));
            // HeaderSize 36 is larger than GroupHeaderSize 24, and ShowGroupHeader above is false.
            style.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 
                36));
            style.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 
                1));
            style.Seal();
            glassTheme.listView = style;

            // List-view cell background: the same three colour/offset pairs as monthStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0)));
            // Thickness(0.5, 0.5, 0.5, 0.5) equals new Thickness(0.5). This is the only fractional
            // ContentMargin among the day-background blocks.
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0.5, 0.5, 0.5, 0.5)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 128, 128, 128))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 186, 186, 188), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 186, 186, 188), 1.0
                })));
            style.Seal();
            glassTheme.listViewStyle = style;

            // listViewHeaderStyle and listViewSubHeaderStyle both keep a 1-unit border with a 0.5 content margin. listViewHeaderStyle uses the glass
            // gradient, listViewSubHeaderStyle a flat grey.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0.5)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Seal();
            glassTheme.listViewHeaderStyle = style;

            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0.5)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                new SolidColorBrush(Color.FromArgb(255, 94, 94, 94))));
            style.Seal();
            glassTheme.listViewSubHeaderStyle = style;

            // List-view group header: 11-point white text with a 1-unit border and 0.5 content
            // margin, like listViewHeaderStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0.5)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // These EB points are (0, 0.5) and (1, 0.5), so they differ in X. The header blocks
            // above pass points that differ in Y. The four colour/offset pairs are the dark header
            // ones.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Seal();
            glassTheme.listViewGroupHeaderStyle = style;

            // List-view cell settings. They are the same as monthDaySettings and weekRangeCellSettings.
            style = new Style(typeof(CellSettings));
            style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
                "{MMMM d}"));
            style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
                Position.Top));
            style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
                20));
            style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,
                false));
            style.Setters.Add(new Setter(CellSettings.ShowTodayProperty,
                true));
            style.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
                todayBrush));
            style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,
                todayFillBrush));
            style.Seal();
            glassTheme.listViewCellSettings = style;

            // Content style for list-view cells: left-aligned 8-point black text with a
            // transparent border and background.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // Margin 0.5 on every side. monthDaySettingsStyle uses (0, 0, 1, 1) and
            // weekRangeCellSettingsStyle uses 0.
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0.5, 0.5, 0.5, 0.5)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Seal();
            glassTheme.listViewCellSettingsStyle = style;

            // List-view header with only a bottom border, like monthDaySettingsHeaderStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.White));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 161, 161, 161), 0.0,
                    Color.FromArgb(255, 144, 144, 144), 0.4,
                    Color.FromArgb(255, 85, 85, 85), 0.6,
                    Color.FromArgb(255, 133, 133, 133), 1.0
                })));
            style.Seal();
            glassTheme.listViewCellSettingsHeaderStyle = style;

            // List-view selection style: the alpha-48 pair again. It also has a 0.5 margin and a
            // ContentMargin of 2, while the other selection blocks use 0 for ContentMargin.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0.5, 0.5, 0.5, 0.5)));
            // new Thickness(2) insets the content by 2 units on every side.
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(2)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(48, 0, 0, 0), 0.0,
                    Color.FromArgb(48, 50, 50, 50), 1.0
                })));
            style.Seal();
            glassTheme.listViewSelectedElementsStyle = style;

            // List-view green header, with the same gradient as monthSelectedElementsHeaderStyle and weekRangeSelectedElementsHeaderStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(222, 143, 196, 132), 0.0,
                    Color.FromArgb(222, 84, 181, 100), 0.4,
                    Color.FromArgb(222, 14, 116, 0), 0.6,
                    Color.FromArgb(222, 57, 213, 18), 1.0
                })));
            style.Seal();
            glassTheme.listViewSelectedElementsHeaderStyle = style;
            
            // Timetable settings. StartTime 0 and EndTime 24 * 60 are int values, while
            // WorkTimeStart and WorkTimeEnd further down are TimeSpan values of 8 and 17 hours.
            // Each literal has to keep the type of its property, or Seal throws.
            style = new Style(typeof(TimetableSettings));
            style.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty,
                true));
            style.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, 
                false));
            // 24 * 60 is a constant int expression that the compiler folds to 1440 and that is
            // stored boxed as an int.
            style.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 
                24 * 60));
            style.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty,
                ItemAction.None));
            style.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty,
                "{t}"));
            style.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty,
                "{dddd, MMMM d, yyyy}"));
            // HighlightColor receives a SolidColorBrush, not a Color. Its colour (186, 85, 211)
            // equals WPF's named Colors.MediumOrchid. ShowHighlight is false further down.
            style.Setters.Add(new Setter(TimetableSettings.HighlightColorProperty,
                new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
            style.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty,
                0));
            // MaxAllDayItems 4 and MaxDisplayedItemsPerDay 20 are separate limits, each with its
            // own setter.
            style.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty,
                4));
            style.Setters.Add(new Setter(TimetableSettings.MaxDisplayedItemsPerDayProperty,
                20));
            // A MinItemSize of 15 is also used by ResourceViewSettings.
            style.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty,
                15));
            style.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, 
                MinuteFormat.LeadingZero));
            // NowBrush and NowFillBrush here take todayBrush and todayFillBrush, not nowBrush and
            // nowFillBrush. The two fills differ only in CreateGradient's last argument (90 here,
            // 0 in nowFillBrush). ShowCurrentTime is false in this block.
            style.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, 
                todayBrush));
            style.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty,
                todayFillBrush));
            style.Setters.Add(new Setter(TimetableSettings.OrientationProperty, 
                Orientation.Vertical));
            style.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, 
                false));
            style.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty,
                true));
            style.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 
                1));
            // SecondTimelineOffset is 1, while SecondTimelinePosition below is None.
            style.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty,
                1));
            style.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty,
                IxvoTran.Alignment.None));
            style.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, 
                false));
            style.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.ShowHighlightProperty,
                false));
            style.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty,
                true));
            style.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty,
                false));
            style.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty,
                false));
            style.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, 
                true));
            style.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, 
                TimeUnit.Second));
            style.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty,
                1));
            style.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 
                0));
            // TwelveHourFormat true is set together with ShowAM true and MinuteFormat.LeadingZero
            // above.
            style.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, 
                true));
            // TimeSpan.FromHours(17) minus TimeSpan.FromHours(8) is a span of 9 hours. Both values
            // are TimeSpans, not the int values used for StartTime and EndTime.
            style.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, 
                TimeSpan.FromHours(17)));
            style.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty,
                TimeSpan.FromHours(8)));
            // CellSize is 25 here. ResourceViewSettings uses 50, twice this value.
            style.Setters.Add(new Setter(TimetableSettings.CellSizeProperty,
                25));
            style.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty,
                4));
            style.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty,
                20));
            style.Setters.Add(new Setter(TimetableSettings.HighlightSizeProperty, 
                20));
            style.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 
                24));
            style.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty,
                24));
            style.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty,
                45));
            style.Seal();
            glassTheme.timetable = style;

            // Timetable background: 8-point centred black text with no border.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 128, 128, 128))));
            // The points differ in X. The stops run from 153 to 204 and back to 153, a range of 51
            // per channel; monthStyle's range is 186 to 204, or 18.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 153, 153, 153), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 153, 153, 153), 1.0
                })));
            style.Seal();
            glassTheme.timetableStyle = style;

            // Timetable main header: the same setters and EB arguments as monthHeaderStyle,
            // including the duplicate FillBrush call.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Seal();
            glassTheme.timetableHeaderStyle = style;

            // Timetable sub-header: no border and a ContentMargin of 2.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(2)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // Three stops with points that differ in X: (94,98,107) at both ends and (124,130,140)
            // in the middle.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 94, 98, 107), 0.0,
                    Color.FromArgb(255,124, 130, 140), 0.5,
                    Color.FromArgb(255, 94, 98, 107), 1.0
                })));
            style.Seal();
            glassTheme.timetableSubHeaderStyle = style;

            // Timetable timeline: bold 11-point white text with a 1-unit dark border and
            // ContentMargin 2.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(2)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // The same four dark colour/offset pairs as the main headers, but with points that
            // differ in X.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            // The white LineBrush here is the only LineBrush setter among the timetable blocks.
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                new SolidColorBrush(Colors.White)));
            style.Seal();
            glassTheme.timetableTimelineStyle = style;

            // Style for work-time cells: 11-point white text with a 1-unit border in
            // (120,124,142).
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 120, 124, 142))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            // The background is black at alpha 18 of 255, about 7 percent. timetableCellStyle next
            // has the same border colour but a fully transparent background.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                new SolidColorBrush(Color.FromArgb(18, 0, 0, 0))));
            style.Seal();
            glassTheme.timetableWorkTimeCellStyle = style;

            // Ordinary timetable cell: left-aligned 8-point black text with a 1-unit (120,124,142)
            // border and a transparent background.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 120, 124, 142))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            style.Seal();
            glassTheme.timetableCellStyle = style;

            // Same faint alpha-48 tint as monthSelectedElementsStyle, weekRangeSelectedElementsStyle and listViewSelectedElementsStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(48, 0, 0, 0), 0.0,
                    Color.FromArgb(48, 50, 50, 50), 1.0
                })));
            style.Seal();
            glassTheme.timetableSelectedElementsStyle = style;
            
            // Resource-view settings. Snapping is enabled here, with the same Second unit and
            // count of 1 that the timetable and list view set with snapping off.
            style = new Style(typeof(ResourceViewSettings));
            style.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty,
                true));
            style.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, 
                true));
            style.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, 
                ItemAction.None));
            style.Setters.Add(new Setter(ResourceViewSettings.HighlightStyleProperty, 
                LineStyle.Dotted));
            style.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty,
                true));
            style.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 
                1));
            style.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, 
                TimeUnit.Second));
            style.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 
                2));
            style.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, 
                ResourceViewStyle.Lanes));
            style.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 
                7));
            // CellSize 50 is twice the timetable's 25. LaneSize 26, RowHeaderSize 80 and
            // VisibleRows 1 follow.
            style.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 
                50));
            style.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 
                26));
            style.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 
                15));
            style.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 
                80));
            style.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 
                1));
            style.Seal();
            glassTheme.resourceView = style;

            // Resource-view calendar area: 8-point centred black text with no border.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 128, 128, 128))));
            // Background uses monthStyle's three grey pairs, but with points that differ in X.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 186, 186, 188), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 186, 186, 188), 1.0
                })));
            // FillBrush has points that differ in Y and uses the dark four-stop pairs, so fill and
            // background here do not share arguments.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            // The LineBrush uses the (39,44,63) header border colour. The header and three
            // timeline blocks that follow use it too.
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Seal();
            glassTheme.resourceViewCalendarStyle = style;

            // Resource-view header: 11-point normal white text with a 1-unit dark border.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // Background and FillBrush use the same four colour/offset pairs. Background's points
            // differ in X and FillBrush's in Y.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255,82, 92, 107), 0.49,
                    Color.FromArgb(255,46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Seal();
            glassTheme.resourceViewHeaderStyle = style;

            // resourceViewCellStyle and resourceViewWeekendStyle are the same except for the gradient colours. Border (1,0,0,1) draws only
            // the left and bottom edges, so neighbouring cells do not double their lines.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(1, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 120, 124, 142))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 186, 186, 188), 0.0,
                    Color.FromArgb(255, 204, 204, 204), 0.5,
                    Color.FromArgb(255, 186, 186, 188), 1.0
                })));
            style.Seal();
            glassTheme.resourceViewCellStyle = style;

            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 0, 0, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(1, 0, 0, 1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 120, 124, 142))));
            // Each channel is 16 higher than in resourceViewCellStyle: 186 becomes 202, 204
            // becomes 220 and 188 becomes 204. The points and offsets do not change.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
                EB(
                // start and end points
                new Point(0, 0.5), new Point(1, 0.5),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 202, 202, 204), 0.0,
                    Color.FromArgb(255, 220, 220, 220), 0.5,
                    Color.FromArgb(255, 202, 202, 204), 1.0
                })));
            style.Seal();
            glassTheme.resourceViewWeekendStyle = style;

            // Resource-view selection style, with the same alpha-48 pair as the other selection
            // blocks.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                Brushes.Black));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 89, 95, 103))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(48, 0, 0, 0), 0.0,
                    Color.FromArgb(48, 50, 50, 50), 1.0
                })));
            style.Seal();
            glassTheme.resourceViewSelectedElementsStyle = style;
            
            // Top timeline settings: unit Year, unit count 1, size 24, and the current time shown
            // with nowBrush and nowFillBrush. The middle and bottom blocks differ only in Format
            // and Unit.
            style = new Style(typeof(TimelineSettings));
            style.Setters.Add(new Setter(TimelineSettings.FormatProperty,
                "{dddd}"));
            style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, 
                nowBrush));
            style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, 
                nowFillBrush));
            style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,
                true));
            style.Setters.Add(new Setter(TimelineSettings.SizeProperty, 
                24));
            // The three timelines step through Year, Month and Day from top to bottom, each with a
            // UnitCount of 1.
            style.Setters.Add(new Setter(TimelineSettings.UnitProperty,
                TimeUnit.Year));
            style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 
                1));
            style.Seal();
            glassTheme.resourceViewTopTimelineSettings = style;

            // Top timeline appearance: bold 11-point white text, left-aligned, with a
            // ContentMargin of 3 and a 1-unit dark border.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            // The bottom margin of -1 is a negative value. The bottom timeline's style sets this
            // margin back to 0.
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, -1)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(3)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            // HorizontalAlignment is Left while TextAlignment is Center, in all three timeline
            // styles.
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Seal();
            glassTheme.resourceViewTopTimelineSettingsStyle = style;

            // Middle timeline settings: unit Month, with the format "{dddd d}".
            style = new Style(typeof(TimelineSettings));
            style.Setters.Add(new Setter(TimelineSettings.FormatProperty,
                "{dddd d}"));
            style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, 
                nowBrush));
            style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, 
                nowFillBrush));
            style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,
                true));
            style.Setters.Add(new Setter(TimelineSettings.SizeProperty, 
                24));
            style.Setters.Add(new Setter(TimelineSettings.UnitProperty,
                TimeUnit.Month));
            style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 
                1));
            style.Seal();
            glassTheme.resourceViewMiddleTimelineSettings = style;

            // Same as resourceViewTopTimelineSettingsStyle, including the -1 bottom overlap.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, -1)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(3)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Seal();
            glassTheme.resourceViewMiddleTimelineSettingsStyle = style;

            // Bottom timeline settings: unit Day.
            style = new Style(typeof(TimelineSettings));
            // The "{t}" pattern is also the timetable's GeneralFormat.
            style.Setters.Add(new Setter(TimelineSettings.FormatProperty,
                "{t}"));
            style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, 
                nowBrush));
            style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, 
                nowFillBrush));
            style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, 
                true));
            style.Setters.Add(new Setter(TimelineSettings.SizeProperty, 
                24));
            style.Setters.Add(new Setter(TimelineSettings.UnitProperty, 
                TimeUnit.Day));
            style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 
                1));
            style.Seal();
            glassTheme.resourceViewBottomTimelineSettings = style;

            // Same as resourceViewTopTimelineSettingsStyle and resourceViewMiddleTimelineSettingsStyle, but with margin 0, so it does not overlap the line below.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(3)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Left));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 176, 182, 189), 0.0,
                    Color.FromArgb(255, 82, 92, 107), 0.49,
                    Color.FromArgb(255, 46, 58, 78), 0.51,
                    Color.FromArgb(255, 87, 87, 87), 1.0
                })));
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 44, 63))));
            style.Seal();
            glassTheme.resourceViewBottomTimelineSettingsStyle = style;

            // Item settings. The move and resize bands are both 5, the item size is 18, and the
            // header size is 20, the same as the CellSettings header size.
            style = new Style(typeof(ItemSettings));
            style.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty,
                false));
            style.Setters.Add(new Setter(ItemSettings.DeselectOnClickProperty, 
                true));
            style.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty,
                true));
            style.Setters.Add(new Setter(ItemSettings.ShowBorderEffectProperty, 
                true));
            style.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, 
                true));
            // ShowItemEffect is false and ShowBorderEffect is true. The four item styles below
            // still set Effect and ForegroundEffect to the shared shadow.
            style.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, 
                false));
            style.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty,
                20));
            style.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty,
                5));
            style.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty,
                5));
            // new Thickness(2) gives a padding of 2 units on every side.
            style.Setters.Add(new Setter(ItemSettings.PaddingProperty,
                new Thickness(2)));
            style.Setters.Add(new Setter(ItemSettings.SizeProperty,
                18));
            style.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty,
                false));
            style.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, 
                true));
            style.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, 
                true));
            style.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, 
                true));
            style.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, 
                true));
            style.Setters.Add(new Setter(ItemSettings.ShowItemIconsProperty,
                true));
            style.Seal();
            glassTheme.item = style;

            // Default item style: 11-point centred white text with a 1-unit border. Its Background
            // pairs have alpha 222.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            // The same (3,59,105) colour goes to BorderBrush and to each of the four side brushes
            // as five separate SolidColorBrush objects, and lineColor repeats it once more. To
            // change the border colour, edit all six places.
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 3, 59, 105))));
            style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 3, 59, 105))));
            style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 3, 59, 105))));
            style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 3, 59, 105))));
            style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 3, 59, 105))));
            // Offsets 0.0, 0.4, 0.6 and 1.0, all with alpha 222 of 255, about 87 percent.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(222, 220, 227, 233), 0.0,
                    Color.FromArgb(222, 85, 118, 143), 0.4,
                    Color.FromArgb(222, 1, 59, 99), 0.6,
                    Color.FromArgb(222, 9, 182, 220), 1.0
                })));
            // Solid fill, not built by CreateSolidBrush as in the later item styles.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 17, 109, 143))));
            // lineColor repeats the border colour. CreateGradient receives it first at alpha 255
            // and then at alpha 0, with 0 as the last argument. The today and now fills use the
            // opposite order, alpha 0 and then 130.
            Color lineColor = Color.FromArgb(255, 3, 59, 105);
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                Utilities.CreateGradient(
                Color.FromArgb(255, lineColor.R, lineColor.G, lineColor.B),
                Color.FromArgb(0, lineColor.R, lineColor.G, lineColor.B), 0)));
            // The frozen shadow instance is shared here and in itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle.
            style.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
            // ForegroundEffect receives the same frozen shadow object as Effect.
            style.Setters.Add(new Setter(CalendarStyle.ForegroundEffectProperty, shadow));
            style.Seal();
            glassTheme.itemStyle = style;

            // Green item style. It is built the same way as itemStyle, with an opaque gradient (alpha
            // 255).
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            // The border colour (14,116,0) equals the stop at offset 0.6 in this block's
            // Background and in the green selected-header blocks.
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 14, 116, 0))));
            style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 14, 116, 0))));
            style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 14, 116, 0))));
            style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 14, 116, 0))));
            style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 14, 116, 0))));
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 143, 196, 132), 0.0,
                    Color.FromArgb(255, 84, 181, 100), 0.4,
                    Color.FromArgb(255, 14, 116, 0), 0.6,
                    Color.FromArgb(255, 57, 213, 18), 1.0
                })));
            // The solid fill (21,166,7) is a plain SolidColorBrush, as in itemStyle.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 21, 166, 7))));
            // lineColor must be reassigned before this LineBrush. Otherwise it would keep itemStyle's
            // blue.
            lineColor = Color.FromArgb(255, 14, 116, 0);
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                Utilities.CreateGradient(
                Color.FromArgb(255, lineColor.R, lineColor.G, lineColor.B),
                Color.FromArgb(0, lineColor.R, lineColor.G, lineColor.B), 0)));
            style.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundEffectProperty, shadow));
            style.Seal();
            glassTheme.itemSelectedItemStyle = style;

            // Lighter blue item style. Its gradient alpha is 223, one more than itemStyle's 222.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, 
                new Thickness(1)));
            // Each border channel is 25 above itemStyle's (3,59,105): 28, 84 and 130.
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 28, 84, 130))));
            style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 28, 84, 130))));
            style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 28, 84, 130))));
            style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 28, 84, 130))));
            style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 28, 84, 130))));
            // Each stop is itemStyle's stop plus 25 per channel. For example, (85,118,143) becomes
            // (110,143,168). The exception is the first stop's blue: 233 + 25 would be 258, past
            // the byte maximum, and the value used is 255.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(223, 245, 252, 255), 0.0,
                    Color.FromArgb(223, 110, 143, 168), 0.4,
                    Color.FromArgb(223, 26, 84, 124), 0.6,
                    Color.FromArgb(223, 34, 207, 245), 1.0
                })));
            // The fill comes from CreateSolidBrush with one colour, not from a plain SolidColorBrush as in itemStyle
            // and itemSelectedItemStyle.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                CreateSolidBrush(Color.FromArgb(255, 42, 134, 168))));
            // This lineColor matches the border colour above, so LineBrush follows the same +25
            // shift.
            lineColor = Color.FromArgb(255, 28, 84, 130);
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                Utilities.CreateGradient(
                Color.FromArgb(255, lineColor.R, lineColor.G, lineColor.B),
                Color.FromArgb(0, lineColor.R, lineColor.G, lineColor.B), 0)));
            style.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundEffectProperty, shadow));
            style.Seal();
            glassTheme.itemPointedItemStyle = style;

            // Lighter green item style, paired with itemPointedItemStyle in the same way that itemSelectedItemStyle is paired with itemStyle.
            style = new Style(typeof(CalendarStyle));
            style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Arial")));
            style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
            style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, 
                TextAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, 
                VerticalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, 
                HorizontalAlignment.Center));
            style.Setters.Add(new Setter(CalendarStyle.MarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, 
                new Thickness(0)));
            style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            // The border (39,141,25) is itemSelectedItemStyle's (14,116,0) plus 25 on each
            // channel.
            style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 141, 25))));
            style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 141, 25))));
            style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 141, 25))));
            style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 141, 25))));
            style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, 
                new SolidColorBrush(Color.FromArgb(255, 39, 141, 25))));
            // Each channel of every stop is 25 above itemSelectedItemStyle's stop. For example,
            // (14,116,0) becomes (39,141,25) and (57,213,18) becomes (82,238,43). The alpha stays
            // at 255.
            style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, 
                EB(
                // start and end points
                new Point(0.5, 0), new Point(0.5, 1),
                // gradient stops
                new object[] {
                    Color.FromArgb(255, 168, 221, 157), 0.0,
                    Color.FromArgb(255, 109, 206, 125), 0.4,
                    Color.FromArgb(255, 39, 141, 25), 0.6,
                    Color.FromArgb(255, 82, 238, 43), 1.0
                })));
            // The fill (46,191,32) is itemSelectedItemStyle's (21,166,7) plus 25 per channel. It
            // is passed through CreateSolidBrush, as in itemPointedItemStyle.
            style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, 
                CreateSolidBrush(Color.FromArgb(255, 46, 191, 32))));
            // This is the last reassignment of lineColor, and itemPointedSelectedItemStyle's LineBrush uses this colour.
            lineColor = Color.FromArgb(255, 39, 141, 25);
            style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, 
                Utilities.CreateGradient(
                Color.FromArgb(255, lineColor.R, lineColor.G, lineColor.B),
                Color.FromArgb(0, lineColor.R, lineColor.G, lineColor.B), 0)));
            // This adds the last two of the eight setters that reference the shared shadow.
            style.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
            style.Setters.Add(new Setter(CalendarStyle.ForegroundEffectProperty, shadow));
            style.Seal();
            glassTheme.itemPointedSelectedItemStyle = style;
        }
    }
}
