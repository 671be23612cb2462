/*
 * Fills the shared lightTheme instance with WPF Style objects that make up one complete visual
 * theme. A few frozen brushes, one font family and four font sizes are built first, and every
 * later style reuses those same objects. The styles then follow in groups: month, month range,
 * week range, list view, timetable, resource view with its three timelines, and items. Each group
 * starts with a settings style (MonthSettings, CellSettings, TimelineSettings and so on), followed
 * by the CalendarStyle objects for its headers, cells and selected elements. The code runs
 * straight through with no branches, and each style is stored in a lightTheme field as soon as it
 * is complete.
 */
using System;

using System.Windows;
using System.Windows.Media;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;


using SD = System.Diagnostics;

namespace IxvoTran.Scheduling.Wpf
{
    using TextAlignment = System.Windows.TextAlignment;

    internal sealed partial class PredefinedTheme : CalendarTheme
    {
        /// <summary>
        /// Builds every style of this theme once and stores it on the shared lightTheme instance.
        /// Each Style is sealed before it is stored, so later code can read these styles but cannot
        /// add or change setters on them.
        /// </summary>
        private static void CreateLight()
        {
            // lightTheme is created first because every block below assigns one of its members. Any
            // style set before this line would have no instance to go on.
            lightTheme = new PredefinedTheme();

            // shared
            var defaultFont = new FontFamily(StringLookup.beu(11176));
            // blackFont is RGB 116,116,116 and grayFont is 168,168,168, both fully opaque (alpha
            // 255), so grayFont is the lighter of the two. Nearly every text style below takes
            // blackFont. grayFont appears only in the two padding-day styles, so text for days
            // outside the shown month comes out paler. Editing either colour here recolours every
            // style that was handed this brush object.
            var blackFont = new SolidColorBrush(Color.FromArgb(255, 116, 116, 116));
            var grayFont = new SolidColorBrush(Color.FromArgb(255, 168, 168, 168));

            // blackLines is RGB 64,64,64, darker than blackFont's 116. Despite its name, it is
            // used below as the foreground of the selected-element styles and as the fill brush of
            // two item styles. grayLines (212,212,212) is the BorderBrush of every CalendarStyle
            // in this method except the four item styles at the end, which use transparent.
            var blackLines = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
            var grayLines = new SolidColorBrush(Color.FromArgb(255, 212, 212, 212));

            // Alpha 0 makes the colour invisible whatever its red, green and blue parts are, so
            // this brush paints nothing. It is set wherever a background, fill or border should
            // let whatever is beneath show through, while the property still gets an explicit
            // style value.
            var transparent = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            // Alpha 10 out of 255 gives red at about 3.9 percent opacity (10 / 255 ≈ 0.039), a
            // faint tint over what lies behind it. Every selected-elements style below uses it as
            // its Background: month, week range, list view, timetable and resource view. No header
            // style uses it.
            var afterWork = new SolidColorBrush(Color.FromArgb(10, 255, 0, 0));
            // silverLines (182,182,182) lies between grayFont's 168 and grayLines' 212. It is used
            // only as the LineBrush of the resource-view header styles and the three timeline
            // styles. The timetable timeline uses grayLines for its LineBrush instead.
            var silverLines = new SolidColorBrush(Color.FromArgb(255, 182, 182, 182));

            // Colors.Red is a Color value, not a brush, so it is wrapped in a new SolidColorBrush
            // here. This one todayMarker instance is then passed to every TodayBrush and NowBrush
            // setter in the cell settings, the timetable settings and the three timeline settings.
            var todayMarker = new SolidColorBrush(Colors.Red);

            // Freeze makes each brush unmodifiable and lets WPF read it from any thread. One brush
            // object is placed into dozens of styles, and freezing means no code can change a
            // colour through one style and thereby alter the others. Freeze throws
            // InvalidOperationException when CanFreeze is false. A SolidColorBrush built from a
            // constant colour, with no animation or binding, can always be frozen.
            blackFont.Freeze();
            grayFont.Freeze();
            blackLines.Freeze();
            grayLines.Freeze();
            transparent.Freeze();
            afterWork.Freeze();
            silverLines.Freeze();
            todayMarker.Freeze();

            // By value the order is MiddleFont 12, SmallestFont 13, MediumFont 16, LargeFont 18. A
            // style using SmallestFont therefore draws slightly larger text than one using
            // MiddleFont. Day and cell headers take SmallestFont while the cells beneath them take
            // MiddleFont. LargeFont is used by one style only, monthRangeWeekStyle. These are
            // declared double, so every FontSize setter receives a double.
            double MiddleFont = 12.0;
            double SmallestFont = 13.0;
            double MediumFont = 16.0;
            double LargeFont = 18.0;

            // MonthSettings
            var monthSettings = new Style(typeof(MonthSettings));
            // The two flags are merged with a bitwise OR into one MonthHeaderStyles value, and the
            // setter stores that single combined value. This relies on the enum members using
            // separate bits. If they shared a bit, the OR would not keep both choices apart.
            monthSettings.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
            monthSettings.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
            // Width, format and rotation for the week header are still given values further down,
            // even though this style is None. WPF resolves each property on its own, so if a local
            // value later overrides WeekHeaderStyle, those other style values still apply to it.
            monthSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
            // Padding days fill the first and last grid rows with days from the neighbouring
            // months. They get their own grey styles (monthPaddingDaysStyle and monthPaddingDaysHeaderStyle) further down.
            monthSettings.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
            // The pair 28 and 24 recurs as this theme's main and sub header sizes. Week range
            // TimePeriodHeaderHeight and DayNamesHeaderHeight are 28 and 24. Month range
            // HeaderHeight is 28. List view GroupHeaderSize and HeaderSize are both 28. Timetable
            // MainHeaderSize and SubHeaderSize are 28 and 24. Changing one view alone makes its
            // headers a different height from the others.
            monthSettings.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28));
            monthSettings.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24));
            // A width of 24 is also used for WeekRangeSettings.WeekNumbersHeaderWidth, so the
            // month and week-range views reserve the same width whenever their week-number column
            // is shown.
            monthSettings.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
            // The format is fetched from StringLookup.beu once, while this method runs, and stored
            // as the setter value; it is not looked up again when a month is drawn. Key 9250 is
            // also passed for MonthRangeSettings.TitleFormat, so both titles receive whatever the
            // lookup returns for that key.
            monthSettings.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, StringLookup.beu(9250)));
            monthSettings.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            // Key 9279 is also passed for WeekRangeSettings.WeekHeaderFormat, so the month and
            // week-range week headers take the result of the same lookup. Changing the key in one
            // place only makes the two week headers format differently.
            monthSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, StringLookup.beu(9279)));
            monthSettings.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
            // Both counts are the int literal 0. Style.Seal checks every setter value against its
            // property, so the literal type matters. If a property is declared as int, writing 0.0
            // would be rejected, and if it is declared as double, writing 0 would be.
            monthSettings.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
            monthSettings.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
            // This value comes from the MonthCellLayout enum. Together with the per-cell
            // CellSettings style further down, it decides how each day of the month grid is laid
            // out.
            monthSettings.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
            // After Seal, any further Setters.Add on this style throws InvalidOperationException.
            // Seal also tests each setter value with its property's IsValidValue. A value of the
            // wrong type, such as an int 28 given to a double property, therefore throws
            // ArgumentException right here, when the theme is built, rather than later when a
            // control first uses the style.
            monthSettings.Seal();

            // Every field in this method is assigned only after its style has been sealed. No
            // field is ever left pointing at a style whose setters could still be added to.
            lightTheme.month = monthSettings;

            // This style is stored as lightTheme.monthStyle. It draws a full 1-pixel grayLines
            // border on all four sides, has zero outer and inner margins and a white background,
            // and places MiddleFont text at the top. It is the only month-level CalendarStyle here
            // with a border on every edge.
            var headerStyle = new Style(typeof(CalendarStyle));
            headerStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            headerStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            headerStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            headerStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            headerStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            headerStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            headerStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            // The month frame aligns its text to the top. The header styles that follow
            // (monthHeaderStyle, monthSubHeaderStyle) centre it vertically instead.
            headerStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            headerStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            headerStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            headerStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            headerStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            headerStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            // Brushes.White is one of WPF's predefined brushes, which are already frozen. It can
            // be shared between styles like the local brushes without a Freeze call of its own.
            headerStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            headerStyle.Seal();

            lightTheme.monthStyle = headerStyle;

            // This style is stored as lightTheme.monthHeaderStyle. It uses MediumFont 16, the
            // larger title size, and has no border (thickness 0). Its Background is transparent
            // while its FillBrush is white, so the two brush properties carry different colours
            // here.
            var controlHeaderStyle = new Style(typeof(CalendarStyle));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            // Margin is 0 but ContentMargin is 2, which leaves 2 units of space on every side
            // between the header's edge and its text without moving the header itself.
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            // A zero BorderThickness draws nothing, so the grayLines BorderBrush set next is
            // visible only if the thickness is raised above 0, for example by a local value.
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            controlHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            controlHeaderStyle.Seal();

            lightTheme.monthHeaderStyle = controlHeaderStyle;

            // This style is stored as lightTheme.monthSubHeaderStyle and uses SmallestFont 13.
            // Thickness takes left, top, right, bottom in that order, so (1,1,0,0) draws only the
            // left and top edges, in grayLines.
            var subHeaderStyle = new Style(typeof(CalendarStyle));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 0.0)));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            subHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            subHeaderStyle.Seal();

            lightTheme.monthSubHeaderStyle = subHeaderStyle;

            // month cell settings
            var monthCellSettings = new Style(typeof(CellSettings));
            // FirstDayOfMonthFormat and FirstDayOfYearFormat are both given the result of key
            // 9227, and GeneralFormat gets key 9242. All three values are strings fixed when this
            // method runs.
            monthCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(9227)));
            monthCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(9227)));
            monthCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(9242)));
            monthCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            // HeaderSize 20 is the same in all three CellSettings styles (month, week range and
            // list view), and it equals ItemSettings.HeaderSize further down.
            monthCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
            monthCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            // ShowToday is false, yet TodayBrush and TodayFillBrush are still set: the red
            // todayMarker outline and a transparent fill. Because WPF resolves each property
            // separately, these brushes take effect if ShowToday is later switched on by a local
            // value.
            monthCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            monthCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayMarker));
            monthCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
            monthCellSettings.Seal();

            lightTheme.monthDaySettings = monthCellSettings;

            // This style is stored as lightTheme.monthDaySettingsStyle, the style for an ordinary
            // day cell. It is the template for the padding-day and selected-day styles below,
            // which copy its geometry.
            var dayStyle = new Style(typeof(CalendarStyle));
            dayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            dayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            dayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            dayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            dayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            dayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            dayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            dayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            dayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            // Thickness order is left, top, right, bottom, so the right and bottom margins are -1.
            // That equals the 1-pixel border set two setters later. Each day cell therefore
            // reaches one pixel into its right and bottom neighbours, and the borders where they
            // touch can fall on one line instead of forming a 2-pixel seam.
            dayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            dayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            dayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            dayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            dayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            dayStyle.Seal();

            lightTheme.monthDaySettingsStyle = dayStyle;

            // This style is stored as lightTheme.monthDaySettingsHeaderStyle. Its uniform -1
            // margin lets it reach one pixel past every edge. Its border (1,1,1,0) has no bottom
            // edge, so nothing is drawn between the day header and the day cell body below it by
            // this style.
            var dayHeaderStyle = new Style(typeof(CalendarStyle));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1.0)));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            dayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            dayHeaderStyle.Seal();

            lightTheme.monthDaySettingsHeaderStyle = dayHeaderStyle;

            // This style is stored as lightTheme.monthPaddingDaysStyle. It matches dayStyle setter
            // for setter except that Foreground is grayFont instead of blackFont. Keep the two in
            // step whenever a layout value such as a margin or border changes, or padding days
            // will no longer line up with ordinary days.
            var paddingDayStyle = new Style(typeof(CalendarStyle));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // grayFont (168) is used here and in the padding-day header style only. It is the one
            // visual difference that sets neighbouring-month days apart from in-month days.
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, grayFont));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            paddingDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            paddingDayStyle.Seal();

            lightTheme.monthPaddingDaysStyle = paddingDayStyle;

            // This style is stored as lightTheme.monthPaddingDaysHeaderStyle. It matches
            // dayHeaderStyle exactly except for the grayFont foreground, including the -1 margin
            // on every side and the open bottom border.
            var paddingDayHeaderStyle = new Style(typeof(CalendarStyle));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, grayFont));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1.0)));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            paddingDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            paddingDayHeaderStyle.Seal();

            lightTheme.monthPaddingDaysHeaderStyle = paddingDayHeaderStyle;

            // This style is stored as lightTheme.monthSelectedElementsStyle. Its margins, borders
            // and alignment are the same as dayStyle. It differs in two setters: Foreground is
            // blackLines (64, darker than blackFont's 116) and Background is the faint red
            // afterWork tint.
            var markedDayStyle = new Style(typeof(CalendarStyle));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            // The afterWork background lies over whatever is drawn beneath the cell. At about 3.9
            // percent opacity it only tints the day rather than hiding it.
            markedDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, afterWork));
            markedDayStyle.Seal();

            lightTheme.monthSelectedElementsStyle = markedDayStyle;

            // This style is stored as lightTheme.monthSelectedElementsHeaderStyle. It matches
            // dayHeaderStyle except that Foreground is blackLines. Its Background stays
            // transparent, unlike the tinted body style above it.
            var markedDayHeaderStyle = new Style(typeof(CalendarStyle));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1.0)));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            markedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            markedDayHeaderStyle.Seal();

            lightTheme.monthSelectedElementsHeaderStyle = markedDayHeaderStyle;

            // month range
            var monthRangeSettings = new Style(typeof(MonthRangeSettings));
            // HeaderHeight 28 matches MonthSettings.MainHeaderHeight, so a month range header is
            // as tall as a single month's header.
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28));
            // As with the month header flags, the two MonthRangeHeaderStyles values are OR-ed into
            // one value, and the setter stores that single value.
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
            // A uniform -1 spacing means neighbouring months overlap by one pixel on each side.
            // This matches the 1-pixel border that monthStyle draws around each month.
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1.0)));
            // MonthsPerRow 2 with NumberOfMonths 4 gives 4 / 2 = 2 rows, which equals VisibleRows
            // 2 below. ScrollInterval is also 4, equal to NumberOfMonths. Changing NumberOfMonths
            // alone means these equalities no longer hold.
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, StringLookup.beu(9250)));
            // Key 9446 is also WeekRangeSettings.TitleSeparator, so both range views are given the
            // same separator string.
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, StringLookup.beu(9446)));
            monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
            monthRangeSettings.Seal();

            lightTheme.monthRange = monthRangeSettings;

            // This style is stored as lightTheme.monthRangeStyle. It has no border (thickness 0),
            // zero margins, a white background and top-aligned MiddleFont text.
            var monthRangeHeaderStyle = new Style(typeof(CalendarStyle));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            monthRangeHeaderStyle.Seal();

            lightTheme.monthRangeStyle = monthRangeHeaderStyle;

            // This style is stored as lightTheme.monthRangeHeaderStyle. It is the only style here
            // that uses LargeFont 18. Its border (1,1,1,0) is open at the bottom.
            var monthRangeWeekStyle = new Style(typeof(CalendarStyle));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, LargeFont));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            // Background and FillBrush are both transparent, so the month range header paints no
            // colour of its own, only its grayLines border and text.
            monthRangeWeekStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
            monthRangeWeekStyle.Seal();

            lightTheme.monthRangeHeaderStyle = monthRangeWeekStyle;

            // week range
            var weekRangeOptions = new Style(typeof(WeekRangeSettings));
            // The 28 and 24 header heights repeat the month view's MainHeaderHeight and
            // SubHeaderHeight values.
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            // EvenMonthsBrush and OddMonthsBrush (set a few setters below) are the same
            // transparent brush. Months therefore show no alternating shading until at least one
            // of the two is given a visible colour.
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, transparent));
            // With GroupWeekends true, the separator from key 9450 is the string placed between
            // the grouped weekend day names in the title.
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, StringLookup.beu(9450)));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, transparent));
            // ReferenceHeaderHeight is 0 here, so this header takes no height in this theme.
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, StringLookup.beu(9452)));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, StringLookup.beu(9446)));
            // WeekPerRow with VisibleColumns 1 and VisibleRows 5 shows five one-week rows in a
            // single column.
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
            // This property takes a MonthWeekHeaderStyle value, the same enum as
            // MonthSettings.WeekHeaderStyle. Here it is None, so the width, format and rotation
            // set just after apply only if it is overridden.
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, StringLookup.beu(9279)));
            weekRangeOptions.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
            weekRangeOptions.Seal();

            lightTheme.weekRange = weekRangeOptions;

            // This style is stored as lightTheme.weekRangeStyle. Its border (1,0,0,0) draws only
            // the left edge. The text is centred vertically, unlike the top-aligned month and
            // month range frames.
            var weekRangeHeaderStyle = new Style(typeof(CalendarStyle));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 0.0)));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            weekRangeHeaderStyle.Seal();

            lightTheme.weekRangeStyle = weekRangeHeaderStyle;

            // This style is stored as lightTheme.weekRangeHeaderStyle. It uses MediumFont 16 with
            // a top and right border (0,1,1,0), and both Background and FillBrush are white.
            var weekRangeTitleStyle = new Style(typeof(CalendarStyle));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            weekRangeTitleStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            weekRangeTitleStyle.Seal();

            lightTheme.weekRangeHeaderStyle = weekRangeTitleStyle;

            // This style is stored as lightTheme.weekRangeSubHeaderStyle. Its -1 top margin pulls
            // the day-name row up by one pixel. That is the same width as the 1-pixel top border
            // it draws, so it can sit on the bottom edge of the row above.
            var weekRangeDayNameStyle = new Style(typeof(CalendarStyle));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, -1.0, 0.0, 0.0)));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeDayNameStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            weekRangeDayNameStyle.Seal();

            lightTheme.weekRangeSubHeaderStyle = weekRangeDayNameStyle;

            // This style is stored as lightTheme.weekRangeWeekHeaderStyle. Its border (0,0,0,1)
            // draws only the bottom edge.
            var weekRangeWeekHeaderStyle = new Style(typeof(CalendarStyle));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            weekRangeWeekHeaderStyle.Seal();

            lightTheme.weekRangeWeekHeaderStyle = weekRangeWeekHeaderStyle;

            // week range cell settings
            var weekRangeCellSettings = new Style(typeof(CellSettings));
            // These nine setters are the same, value for value, in the month, week-range and
            // list-view CellSettings styles. Change them together to keep the three views' cell
            // headers consistent.
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(9227)));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(9227)));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(9242)));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayMarker));
            weekRangeCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
            weekRangeCellSettings.Seal();

            lightTheme.weekRangeCellSettings = weekRangeCellSettings;

            // This style is stored as lightTheme.weekRangeCellSettingsStyle. Unlike the month day
            // cell, it centres text vertically. It uses a -1 top margin and a border on top, right
            // and bottom but not left (0,1,1,1).
            var weekRangeDayStyle = new Style(typeof(CalendarStyle));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, -1.0, 0.0, 0.0)));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 1.0)));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            weekRangeDayStyle.Seal();

            lightTheme.weekRangeCellSettingsStyle = weekRangeDayStyle;

            // This style is stored as lightTheme.weekRangeCellSettingsHeaderStyle. It has zero
            // border and zero margin, so the cell header lies flat inside the day cell's own
            // border.
            var weekRangeDayHeaderStyle = new Style(typeof(CalendarStyle));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            weekRangeDayHeaderStyle.Seal();

            lightTheme.weekRangeCellSettingsHeaderStyle = weekRangeDayHeaderStyle;

            // This style is stored as lightTheme.weekRangeSelectedElementsStyle. It matches
            // weekRangeDayStyle except for two setters: Foreground is blackLines and Background is
            // the afterWork tint.
            var weekRangeMarkedDayStyle = new Style(typeof(CalendarStyle));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, -1.0, 0.0, 0.0)));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 1.0)));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeMarkedDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, afterWork));
            weekRangeMarkedDayStyle.Seal();

            lightTheme.weekRangeSelectedElementsStyle = weekRangeMarkedDayStyle;

            // This style is stored as lightTheme.weekRangeSelectedElementsHeaderStyle. It matches
            // weekRangeDayHeaderStyle except that Foreground is blackLines.
            var weekRangeMarkedDayHeaderStyle = new Style(typeof(CalendarStyle));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            weekRangeMarkedDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            weekRangeMarkedDayHeaderStyle.Seal();

            lightTheme.weekRangeSelectedElementsHeaderStyle = weekRangeMarkedDayHeaderStyle;

            // list view settings
            var listViewSettings = new Style(typeof(ListViewSettings));
            // With CellUnits Day, NumberOfCells 14 and VisibleCells 7 (set below), half of the 14
            // day cells are visible at a time. ScrollStep 1 moves by one.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
            // A Setter whose value is null gives the property an explicit null. That differs from
            // having no setter, which would leave the property's default value. EvenWeeksBrush and
            // OddWeeksBrush are both null here.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
            // Header and HeaderPerCell are combined with a bitwise OR into one
            // ListViewHeaderStyles value, just as the month and month-range header flags are.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
            // SnapUnit Second with SnapUnitCount 1 is still stored even though EnableSnapping is
            // false above, so these values apply only if snapping is turned on.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
            // TotalLaneCount is the int 0, so a different lane count has to be supplied by a local
            // value.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
            // The title format is a single string fetched with key 9423 when this method runs. No
            // other view here uses that key.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, StringLookup.beu(9423)));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
            // HeaderSize 28 is equal to GroupHeaderSize 28 above, so both list-view header bands
            // have the same size.
            listViewSettings.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28));
            listViewSettings.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
            listViewSettings.Seal();

            lightTheme.listView = listViewSettings;

            // This style is stored as lightTheme.listViewStyle. Its border (1,1,0,0) draws left
            // and top edges only, and its background is white.
            var listViewHeaderStyle = new Style(typeof(CalendarStyle));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 0.0)));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            listViewHeaderStyle.Seal();

            lightTheme.listViewStyle = listViewHeaderStyle;

            // This style is stored as lightTheme.listViewHeaderStyle. It uses MediumFont 16, draws
            // only a right border (0,0,1,0), and both Background and FillBrush are white.
            var listViewGroupHeaderStyle = new Style(typeof(CalendarStyle));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 1.0, 0.0)));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            listViewGroupHeaderStyle.Seal();

            lightTheme.listViewHeaderStyle = listViewGroupHeaderStyle;

            // This style is stored as lightTheme.listViewSubHeaderStyle. It uses SmallestFont with
            // a 2-unit content margin and a top and right border (0,1,1,0).
            var listViewItemHeaderStyle = new Style(typeof(CalendarStyle));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            listViewItemHeaderStyle.Seal();

            lightTheme.listViewSubHeaderStyle = listViewItemHeaderStyle;

            // This style is stored as lightTheme.listViewGroupHeaderStyle. It has the same top and
            // right border as the style above, but uses MediumFont and zero content margin.
            var listViewItemHeaderPerCellStyle = new Style(typeof(CalendarStyle));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewItemHeaderPerCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            listViewItemHeaderPerCellStyle.Seal();

            lightTheme.listViewGroupHeaderStyle = listViewItemHeaderPerCellStyle;

            // list view cell settings
            var listViewCellSettings = new Style(typeof(CellSettings));
            // This is the third copy of the same nine CellSettings values used for the month and
            // week range. Keep all three copies identical when changing cell header formats or
            // sizes.
            listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(9227)));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(9227)));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(9242)));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayMarker));
            listViewCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
            listViewCellSettings.Seal();

            lightTheme.listViewCellSettings = listViewCellSettings;

            // This style is stored as lightTheme.listViewCellSettingsStyle. Its margin is 0 on
            // every side, unlike the month and week-range cells with their -1 offsets. Its border
            // is top and right (0,1,1,0).
            var listViewCellStyle = new Style(typeof(CalendarStyle));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            listViewCellStyle.Seal();

            lightTheme.listViewCellSettingsStyle = listViewCellStyle;

            // This style is stored as lightTheme.listViewCellSettingsHeaderStyle. Its zero border
            // and zero margin leave the header inside the cell's own border.
            var listViewCellHeaderStyle = new Style(typeof(CalendarStyle));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            listViewCellHeaderStyle.Seal();

            lightTheme.listViewCellSettingsHeaderStyle = listViewCellHeaderStyle;

            // This style is stored as lightTheme.listViewSelectedElementsStyle. It matches
            // listViewCellStyle except for two setters: Foreground is blackLines and Background is
            // afterWork.
            var listViewMarkedCellStyle = new Style(typeof(CalendarStyle));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewMarkedCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, afterWork));
            listViewMarkedCellStyle.Seal();

            lightTheme.listViewSelectedElementsStyle = listViewMarkedCellStyle;

            var listViewMarkedCellHeaderStyle = new Style(typeof(CalendarStyle));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // This header keeps blackFont, which makes it identical, setter for setter, to
            // listViewCellHeaderStyle. The month and week-range selected-header styles switch to
            // blackLines instead.
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            listViewMarkedCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
            listViewMarkedCellHeaderStyle.Seal();

            lightTheme.listViewSelectedElementsHeaderStyle = listViewMarkedCellHeaderStyle;

            // timetable settings
            var timetableSettings = new Style(typeof(TimetableSettings));
            // Both collisions and day items are enabled for the timetable.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
            // StartTime 0 and EndTime 1440 are int literals that set the two ends of the
            // timetable's span. Seal checks that each literal matches its property's type.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 1440));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
            // GeneralFormat uses key 9484 and HeaderDateFormat uses key 9666. Both lookups run
            // once, here, and no other view uses those keys.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, StringLookup.beu(9484)));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, StringLookup.beu(9666)));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty, Brushes.White));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
            // MaxAllDayItems 4, MinColumnSize 20 and MinItemSize 15 are plain ints.
            // ResourceViewSettings.MinItemSize is also 15.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty, 20));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
            // MinuteFormat LeadingZero, TwelveHourFormat true and ShowAM false are three separate
            // settings that together shape how times are written in the timetable.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
            // NowBrush is the shared red todayMarker and NowFillBrush is transparent, the same
            // pairing used in CellSettings and in each TimelineSettings style.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, todayMarker));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, transparent));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
            // SecondTimelineOffset is 1, but SecondTimelinePosition is Alignment.None, so the
            // offset matters only if a position other than None is set.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
            // ShowCurrentTime is false, so the Now brushes above have an effect only after it is
            // switched on.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty, false));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
            // ShowWorkTime is true, and the working period comes from WorkTimeStart and
            // WorkTimeEnd below.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
            // TimeSpan.FromHours(17.0) is 17:00 and TimeSpan.FromHours(8.0), set next, is 08:00.
            // The working period is therefore 17 - 8 = 9 hours long. Both are TimeSpan values, not
            // the plain ints used for StartTime and EndTime.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17.0)));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8.0)));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
            // CellSize 30, DayHeaderMinSize 20, InfoHeaderSize 20 and TimelineSize 75 are ints.
            // MainHeaderSize 28 and SubHeaderSize 24 repeat the header pair used by the month and
            // week-range views.
            timetableSettings.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
            timetableSettings.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75));
            timetableSettings.Seal();

            lightTheme.timetable = timetableSettings;

            // This style is stored as lightTheme.timetableStyle. It has a full 1-pixel border, a
            // 2-unit content margin, and top-aligned MiddleFont text on white.
            var timetableHeaderStyle = new Style(typeof(CalendarStyle));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timetableHeaderStyle.Seal();

            lightTheme.timetableStyle = timetableHeaderStyle;

            // This style is stored as lightTheme.timetableHeaderStyle. It pairs a full 1-pixel
            // border with -1 right and bottom margins, the same overlap scheme as the month day
            // cells. Background and FillBrush are both white.
            var timetableTitleStyle = new Style(typeof(CalendarStyle));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timetableTitleStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            timetableTitleStyle.Seal();

            lightTheme.timetableHeaderStyle = timetableTitleStyle;

            // This style is stored as lightTheme.timetableSubHeaderStyle. It has the same margin
            // and border geometry as the title style above, but uses SmallestFont and sets no
            // FillBrush.
            var timetablePerDayHeaderStyle = new Style(typeof(CalendarStyle));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, SmallestFont));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetablePerDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timetablePerDayHeaderStyle.Seal();

            lightTheme.timetableSubHeaderStyle = timetablePerDayHeaderStyle;

            // This style is stored as lightTheme.timetableTimelineStyle. It has no border and uses
            // grayLines as its LineBrush, whereas the resource-view timelines use silverLines.
            var timetableTimelineStyle = new Style(typeof(CalendarStyle));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, grayLines));
            timetableTimelineStyle.Seal();

            lightTheme.timetableTimelineStyle = timetableTimelineStyle;

            // This style is stored as lightTheme.timetableWorkTimeCellStyle. Its setter values are
            // identical to those of timetableCellStyle below, though listed in a different order,
            // so the two fields hold styles with equal values.
            var timetableCornerStyle = new Style(typeof(CalendarStyle));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetableCornerStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timetableCornerStyle.Seal();

            lightTheme.timetableWorkTimeCellStyle = timetableCornerStyle;

            // This style is stored as lightTheme.timetableCellStyle. It has a full 1-pixel border
            // with -1 right and bottom margins, zero content margin, and a white background.
            var timetableCellStyle = new Style(typeof(CalendarStyle));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetableCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timetableCellStyle.Seal();

            lightTheme.timetableCellStyle = timetableCellStyle;

            // This style is stored as lightTheme.timetableSelectedElementsStyle. It has no border
            // and a -1 margin on the right only (0,0,-1,0). Its blackLines foreground sits over
            // the afterWork tint.
            var timetableNoWorkTimeStyle = new Style(typeof(CalendarStyle));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, 0.0)));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timetableNoWorkTimeStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, afterWork));
            timetableNoWorkTimeStyle.Seal();

            lightTheme.timetableSelectedElementsStyle = timetableNoWorkTimeStyle;

            // resource view settings
            var resourceViewSettings = new Style(typeof(ResourceViewSettings));
            // The resource view has snapping enabled, in units of one day with a count of 1.
            // Snapping is disabled in both the list view and the timetable settings.
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
            // GridStyle uses the LineStyle enum; Dotted is set only here.
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
            // Three timelines. Below, resourceViewTopTimelineSettings, resourceViewMiddleTimelineSettings and resourceViewBottomTimelineSettings set them to units of one year,
            // one month and one day.
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
            // Lanes view style with LaneSize 26, TickSize 28, CellSize 64, MinItemSize 15,
            // RowHeaderSize 100 and VisibleRows 1. All are int literals that Seal checks against
            // their property types.
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
            resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
            resourceViewSettings.Seal();

            lightTheme.resourceView = resourceViewSettings;

            // This style is stored as lightTheme.resourceViewCalendarStyle. It has no border and a
            // white Background and FillBrush, and it uses silverLines as LineBrush.
            var resourceViewHeaderStyle = new Style(typeof(CalendarStyle));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, silverLines));
            resourceViewHeaderStyle.Seal();

            lightTheme.resourceViewCalendarStyle = resourceViewHeaderStyle;

            // This style is stored as lightTheme.resourceViewHeaderStyle. It uses MediumFont with
            // a white background and fill, and silverLines for its lines.
            var resourceViewManualHeaderStyle = new Style(typeof(CalendarStyle));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            // ContentMargin is (16,2,2,2), so the content is inset 16 units from the left and 2
            // from the other three sides.
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16.0, 2.0, 2.0, 2.0)));
            // Border (1,0,0,1) draws only the left and bottom edges. The two styles that follow
            // use the same pattern.
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            resourceViewManualHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, silverLines));
            resourceViewManualHeaderStyle.Seal();

            lightTheme.resourceViewHeaderStyle = resourceViewManualHeaderStyle;

            // This style is stored as lightTheme.resourceViewCellStyle. It has a left and bottom
            // border with top-aligned MiddleFont text on white.
            var resourceViewColumnHeaderStyle = new Style(typeof(CalendarStyle));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            resourceViewColumnHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            resourceViewColumnHeaderStyle.Seal();

            lightTheme.resourceViewCellStyle = resourceViewColumnHeaderStyle;

            // This style is stored as lightTheme.resourceViewWeekendStyle. Its setters are
            // identical, value for value, to resourceViewCellStyle above, so changing one without
            // the other makes the two differ.
            var resourceViewGroupHeaderStyle = new Style(typeof(CalendarStyle));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            resourceViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            resourceViewGroupHeaderStyle.Seal();

            lightTheme.resourceViewWeekendStyle = resourceViewGroupHeaderStyle;

            // This style is stored as lightTheme.resourceViewSelectedElementsStyle. It has no
            // border, a blackLines foreground and the afterWork tint as background.
            var resourceViewGroupTimelineStyle = new Style(typeof(CalendarStyle));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            resourceViewGroupTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, afterWork));
            resourceViewGroupTimelineStyle.Seal();

            lightTheme.resourceViewSelectedElementsStyle = resourceViewGroupTimelineStyle;

            // timeline settings
            var timelineSettings = new Style(typeof(TimelineSettings));
            // This is the top timeline of the three that ResourceViewSettings.Timelines asks for.
            // Its format comes from key 9630, it counts in units of one year, and its size is 28.
            timelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, StringLookup.beu(9630)));
            timelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayMarker));
            timelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
            // ShowCurrentTime is false in all three timeline settings, so their Now brushes take
            // effect only if it is switched on.
            timelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            timelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
            timelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
            timelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
            timelineSettings.Seal();

            lightTheme.resourceViewTopTimelineSettings = timelineSettings;

            // This style is stored as lightTheme.resourceViewTopTimelineSettingsStyle. Its -1
            // bottom margin and its left, right and bottom border (1,0,1,1) let it overlap the
            // timeline beneath it by one pixel. ContentMargin is 3 on every side.
            var timelineDateStyle = new Style(typeof(CalendarStyle));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, -1.0)));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 1.0, 1.0)));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timelineDateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, silverLines));
            timelineDateStyle.Seal();

            lightTheme.resourceViewTopTimelineSettingsStyle = timelineDateStyle;

            // Although declared next to CalendarStyle objects, this is a TimelineSettings style.
            // It is stored as resourceViewMiddleTimelineSettings, counts in units of one month,
            // and takes its format from key 8945.
            var timelineWeekStyle = new Style(typeof(TimelineSettings));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.FormatProperty, StringLookup.beu(8945)));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayMarker));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
            timelineWeekStyle.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
            timelineWeekStyle.Seal();

            lightTheme.resourceViewMiddleTimelineSettings = timelineWeekStyle;

            // This style is stored as lightTheme.resourceViewMiddleTimelineSettingsStyle. Its
            // values are identical to the top timeline's style, including the -1 bottom margin.
            var timelineMonthStyle = new Style(typeof(CalendarStyle));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, -1.0)));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 1.0, 1.0)));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timelineMonthStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, silverLines));
            timelineMonthStyle.Seal();

            lightTheme.resourceViewMiddleTimelineSettingsStyle = timelineMonthStyle;

            // This TimelineSettings style is stored as resourceViewBottomTimelineSettings. It
            // counts in units of one day, with format key 8911 and size 28.
            var timelineDayStyle = new Style(typeof(TimelineSettings));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.FormatProperty, StringLookup.beu(8911)));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayMarker));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
            timelineDayStyle.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
            timelineDayStyle.Seal();

            lightTheme.resourceViewBottomTimelineSettings = timelineDayStyle;

            // This style is stored as lightTheme.resourceViewBottomTimelineSettingsStyle. Its
            // margin is 0, while the top and middle timeline styles use -1 at the bottom. The last
            // timeline therefore does not reach into whatever lies below it.
            var timelineDayOfMonthStyle = new Style(typeof(CalendarStyle));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MediumFont));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 1.0, 1.0)));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grayLines));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            timelineDayOfMonthStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, silverLines));
            timelineDayOfMonthStyle.Seal();

            lightTheme.resourceViewBottomTimelineSettingsStyle = timelineDayOfMonthStyle;

            // item style
            var itemSettings = new Style(typeof(ItemSettings));
            // The item settings are mostly boolean switches. Continuation arrows, the more-items
            // cue and all three icon kinds are on; capping, clock scaling, item effects, extended
            // styles and styled text are off.
            itemSettings.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
            itemSettings.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty, false));
            itemSettings.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
            // HeaderSize 20 and Size 19 are ints. HeaderSize 20 equals the CellSettings HeaderSize
            // used for the day cell headers.
            itemSettings.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
            // MoveBandSize is 5 while ResizeBandSize is 0, so this theme gives items a band of
            // size 5 for moving and none for resizing.
            itemSettings.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
            itemSettings.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
            // Padding takes a Thickness, here 2 on every side, unlike the plain int sizes around
            // it.
            itemSettings.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2.0)));
            itemSettings.Setters.Add(new Setter(ItemSettings.SizeProperty, 19));
            itemSettings.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
            itemSettings.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
            itemSettings.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty, false));
            itemSettings.Seal();

            lightTheme.item = itemSettings;

            // This style is stored as lightTheme.itemStyle. It is the base look for items:
            // left-aligned MiddleFont text over a green background.
            var continueItem = new Style(typeof(CalendarStyle));
            continueItem.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            continueItem.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            continueItem.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            continueItem.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            continueItem.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            continueItem.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            continueItem.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            continueItem.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            continueItem.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            continueItem.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            continueItem.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            // Border (1,1,0,1) has no right edge. With BorderBrush and the top, right and bottom
            // edge brushes all transparent and LeftBorderBrush white, the only visible edge is a
            // white 1-pixel line on the left.
            continueItem.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 1.0)));
            continueItem.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            continueItem.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            continueItem.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            continueItem.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
            continueItem.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
            // This brush is created inline for this one setter rather than taken from the shared
            // frozen set. Hex bd,f0,7c is RGB 189,240,124, and the same colour is built again,
            // separately, for itemPointedItemStyle.
            continueItem.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 0xbd, 0xf0, 0x7c))));
            // FillBrush is blackFont and LineBrush is transparent. The selected variants below
            // switch Foreground and FillBrush to the darker blackLines.
            continueItem.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blackFont));
            continueItem.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
            continueItem.Seal();

            lightTheme.itemStyle = continueItem;

            // This style is stored as lightTheme.itemSelectedItemStyle. Its background d1,ff,97 is
            // RGB 209,255,151, lighter than the base 189,240,124, and both Foreground and
            // FillBrush are blackLines.
            var onTimeBeginItem = new Style(typeof(CalendarStyle));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 1.0)));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 0xd1, 0xff, 0x97))));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blackLines));
            onTimeBeginItem.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
            onTimeBeginItem.Seal();

            lightTheme.itemSelectedItemStyle = onTimeBeginItem;

            // This style is stored as lightTheme.itemPointedItemStyle. It matches itemStyle in
            // every setter except BorderThickness, which is 0. That leaves the white
            // LeftBorderBrush with no width to draw in.
            var negativeItem1 = new Style(typeof(CalendarStyle));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackFont));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 0xbd, 0xf0, 0x7c))));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blackFont));
            negativeItem1.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
            negativeItem1.Seal();

            lightTheme.itemPointedItemStyle = negativeItem1;

            // This style is stored as lightTheme.itemPointedSelectedItemStyle. It matches
            // itemSelectedItemStyle except for a BorderThickness of 0, so it keeps the lighter
            // 209,255,151 background and the blackLines text and fill.
            var negativeItem = new Style(typeof(CalendarStyle));
            negativeItem.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, defaultFont));
            negativeItem.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, MiddleFont));
            negativeItem.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            negativeItem.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            negativeItem.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            negativeItem.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, blackLines));
            negativeItem.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            negativeItem.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            negativeItem.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            negativeItem.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
            negativeItem.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
            negativeItem.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
            negativeItem.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            negativeItem.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            negativeItem.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            negativeItem.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
            negativeItem.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
            negativeItem.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 0xd1, 0xff, 0x97))));
            negativeItem.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blackLines));
            negativeItem.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
            negativeItem.Seal();

            // This is the final assignment. Once it runs, every lightTheme field written by this
            // method holds a sealed style.
            lightTheme.itemPointedSelectedItemStyle = negativeItem;
        }
    }
}
