/*
 * Builds the light predefined theme by filling one PredefinedTheme instance with sealed WPF Style
 * objects. Shared resources come first: one font family and a small set of solid brushes. Each
 * later block then builds one style, adds its Setters, seals it and stores it in a field of
 * _light. Settings styles target MonthSettings, CellSettings, MonthRangeSettings,
 * WeekRangeSettings, ListViewSettings, TimetableSettings, ResourceViewSettings, TimelineSettings
 * and ItemSettings, and carry sizes, flags and date formats. CalendarStyle styles carry the font,
 * alignment, margin, border and brush values for one visual part of a view. Most of the brush
 * instances and the font family are shared by reference across many styles, so editing one
 * declaration changes every style that uses it.
 */
namespace IxvoTran.Scheduling.Silverlight
{
   using System;
   using System.Windows.Media;
   using System.Windows;
  using System.Windows.Controls;

    internal sealed partial class PredefinedTheme: Theme
    {
        /// <summary>
        /// Rebuilds the light theme from scratch on every call. It creates a new PredefinedTheme,
        /// assigns it to _light, and then writes every style field of that new instance, so a
        /// second call replaces the earlier instance rather than updating it. The method takes no
        /// arguments and returns nothing; its whole result is the populated _light. The steps run
        /// in a fixed order: shared font and brushes first, because the setters below reference
        /// them, then one self-contained block per style. Each block finishes with Seal and the
        /// field assignment before the next block begins.
        /// </summary>
        private static void InitializeTheme_Light()
        {
            // The instance has to exist before any block runs, because every block ends by writing
            // one of its fields. If this line moved lower, the earlier blocks would write into
            // whatever _light held before: a previous instance, or null, which would throw a
            // NullReferenceException on the first field assignment.
            _light = new PredefinedTheme();
			// This single FontFamily instance is passed to the FontFamily setter of every
			// CalendarStyle below, so changing the theme's typeface needs only this constructor
			// argument changed. The remaining font setters (size, stretch, style, weight) are
			// written out again in each block and are not shared.
			FontFamily fontFamily1 = new FontFamily("Segoe UI");
			// Color.FromArgb takes alpha, red, green and blue in that order. Alpha 255 makes the
			// brush opaque, and equal channels of 116 give a neutral gray. This brush is the
			// Foreground of most CalendarStyle blocks and the FillBrush of the two non-selected
			// item styles, so retinting it changes the default text color across every view.
			SolidColorBrush borderBrush0 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)116, 
 (byte)116, 
 (byte)116));
			// Opaque gray with all channels at 168, which is lighter than the 116 default text
			// gray. It is the Foreground of exactly two styles, the padding-day body and the
			// padding-day header. That is what makes padding days read lighter than regular day
			// cells, whose text uses the 116 brush.
			SolidColorBrush borderBrush1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)168, 
 (byte)168, 
 (byte)168));
			// Opaque gray with all channels at 64, the darkest gray in the palette. Most
			// selected-element styles and both selected item styles use it as Foreground, and the
			// two selected item styles also use it as FillBrush. Selection therefore shows darker
			// text than the 116 default.
			SolidColorBrush borderBrush2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)64, 
 (byte)64, 
 (byte)64));
			// Opaque gray with all channels at 212, the lightest of the opaque grays here. Every
			// BorderBrush setter in the view-part CalendarStyles uses this brush; only the four
			// item styles use the transparent background0 instead. It is also the LineBrush of the
			// timetable timeline style.
			SolidColorBrush borderBrush3 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)212, 
 (byte)212, 
 (byte)212));
			// Alpha 0 makes this brush fully transparent, whatever its color channels hold. It is
			// used wherever a part should paint nothing. That covers many Background setters, the
			// month-range header FillBrush, every TodayFillBrush and NowFillBrush, the week-range
			// even and odd month brushes, and in the item styles the BorderBrush, the top, right
			// and bottom border brushes and the LineBrush.
			SolidColorBrush background0 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)0, 
 (byte)0, 
 (byte)0, 
 (byte)0));
			// Alpha 10 of 255 is about 3.9 percent opacity (10 / 255 ≈ 0.039), over a color whose
			// only nonzero channel is red. It therefore only faintly tints what lies beneath it.
			// It is the Background of each selected-elements body style (month, week range, list
			// view, timetable and resource view), so the cell underneath stays visible through a
			// selection.
			SolidColorBrush background1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)10, 
 (byte)255, 
 (byte)0, 
 (byte)0));
			// Opaque gray with all channels at 182, which falls between the 168 and 212 grays. It
			// is used only as LineBrush, in the resource-view calendar style, the resource-view
			// header style and the three resource-view timeline styles.
			SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)182, 
 (byte)182, 
 (byte)182));
			// Wraps ExtendedColors.Red in a brush that is built once and shared. It is the
			// TodayBrush of the three CellSettings styles, the NowBrush of the timetable settings
			// and the NowBrush of the three resource-view timelines. In each of those places the
			// matching fill brush is the transparent background0.
			SolidColorBrush foreground0 = new System.Windows.Media.SolidColorBrush(ExtendedColors.Red);
			// Month-view layout settings. The block holds flags, sizes and formats and no colors;
			// the CalendarStyles that color the month's body, headers and cells follow as separate
			// blocks. The sealed result is stored in month.
			System.Windows.Style staticResource133 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.MonthSettings));
			// The | operator merges two MonthHeaderStyles values into one setter value, so both
			// title and month buttons are requested at once. To drop one, remove it from this
			// expression. To add another, OR it in here, because a second setter for the same
			// property would be a duplicate within one style.
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.HeaderStylesProperty, IxvoTran.Scheduling.MonthHeaderStyles.Title | IxvoTran.Scheduling.MonthHeaderStyles.MonthButtons));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.ShowDayOfWeekProperty, true));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.WeekHeaderStyleProperty, IxvoTran.Scheduling.MonthWeekHeaderStyle.None));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// These sizes are written as int literals, while font sizes below are written as
			// doubles. A Setter keeps the boxed value with its own runtime type, so an edit here
			// has to keep the type the property declares. The 28 main and 24 sub header pair comes
			// back in the week-range and timetable settings.
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.MainHeaderHeightProperty, 28));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.SubHeaderHeightProperty, 24));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
			// As a .NET custom date pattern, MMMM is the full month name and yyyy the four-digit
			// year, separated by one space. The month-range title reuses the same string.
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.TitleFormatProperty, "MMMM yyyy"));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.DayOfWeekFormatProperty, IxvoTran.Scheduling.DayOfWeekFormat.Abbreviated));
			// The leading % is the .NET marker that makes a one-character pattern be read as a
			// custom specifier instead of a standard format string. The week-range settings set
			// the identical string.
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.WeekHeaderFormatProperty, "%w"));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// Both counts are 0, so no extra weeks are requested before or after the month, while
			// ShowPaddingDays above is true.
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.LeadingWeekCountProperty, 0));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.TrailingWeekCountProperty, 0));
			staticResource133.Setters.Add(new System.Windows.Setter(MonthSettings.CellLayoutProperty, IxvoTran.Scheduling.MonthCellLayout.Grid));
			// Seal makes the Style read-only, and any later change to its Setters throws
			// InvalidOperationException. Sealing before the assignment means the month field never
			// holds a style that is still being filled. Every block in this method repeats the
			// same order: build, seal, assign.
			staticResource133.Seal();
			_light.month = staticResource133;
			// Month body style: size 12 text in the 116 gray, aligned to the top, a full 1-unit
			// frame in the 212 gray, zero margins and a white background. Many of the
			// CalendarStyles below start from these values and change a few setters.
			System.Windows.Style staticResource134 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			// 12d is already a double, and the cast keeps the boxed value a Double. Across the
			// CalendarStyles most bodies use 12, sub headers and cell headers 13, and main headers
			// 16. The month-range header at 18 is the one larger size.
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			// A Thickness built from one argument sets all four sides, so both Margin and
			// ContentMargin here are 0 all round and nothing is inset.
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			// A uniform thickness of 1 with the 212 gray draws a complete frame around the month
			// body. The month-range body below sets 0 instead, so it has no frame.
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource134.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource134.Seal();
			_light.monthStyle = staticResource134;
			// Month main header style: size 16, vertically centred, no border (thickness 0) and
			// content inset 2 on every side. Its Background is transparent while its FillBrush is
			// white.
			System.Windows.Style staticResource135 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			// FillBrush is set separately from Background. In this block Background is the
			// transparent background0 and FillBrush is white, so the two properties do not hold
			// the same brush.
			staticResource135.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			staticResource135.Seal();
			_light.monthHeaderStyle = staticResource135;
			// Month sub header style: size 13, vertically centred, white background and content
			// inset 2. It draws only a left and a top border.
			System.Windows.Style staticResource136 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			// The four-argument Thickness is left, top, right, bottom. With 1, 1, 0, 0 only the
			// left and top edges are drawn, so a row of these cells has one shared line between
			// neighbours rather than two, each cell supplying its own left edge.
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 0d, 0d)));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource136.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource136.Seal();
			_light.monthSubHeaderStyle = staticResource136;
			// Day-cell settings for the month view. Three CellSettings blocks are built in this
			// method, for month, week range and list view, and they carry the same nine values, so
			// a format change meant for all three views has to be made in each.
			System.Windows.Style staticResource137 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CellSettings));
			// MMM d is the abbreviated month name followed by the day without a leading zero. It
			// serves for both the first day of a month and the first day of a year, so those two
			// cases render alike.
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfMonthFormatProperty, "MMM d"));
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfYearFormatProperty, "MMM d"));
			// As a .NET date format, a lone "d" would be the standard short-date pattern. The
			// trailing space makes the string a custom pattern, where d is the day of the month
			// without a leading zero, followed by a space.
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.GeneralFormatProperty, "d "));
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.HeaderPositionProperty, IxvoTran.Scheduling.Position.Top));
			// HeaderSize 20 with HeaderPosition Top reserves 20 units for each cell's header along
			// its top edge. The three CellSettings blocks and the ItemSettings block all use 20.
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.HeaderSizeProperty, 20));
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.RotateHeaderProperty, false));
			// ShowToday is false here, yet TodayBrush and TodayFillBrush still get values: the
			// shared foreground0 brush and the transparent background0.
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.ShowTodayProperty, false));
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.TodayBrushProperty, foreground0));
			staticResource137.Setters.Add(new System.Windows.Setter(CellSettings.TodayFillBrushProperty, background0));
			staticResource137.Seal();
			_light.monthDaySettings = staticResource137;
			// Day-cell body style for the month: size 12, top-aligned text in the 116 gray, a
			// 1-unit frame on all sides, and transparent background. Its margin is negative on the
			// right and bottom.
			System.Windows.Style staticResource138 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			// Margin 0, 0, -1, -1 pushes the right and bottom edges 1 unit past the cell's slot,
			// which equals the 1-unit border width. Traced for two neighbours: the first cell's
			// right line reaches the column where the second cell's left line starts, so the two
			// lines can fall on the same pixel column rather than doubling.
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource138.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource138.Seal();
			_light.monthDaySettingsStyle = staticResource138;
			// Header strip of each month day cell: size 13, centred vertically, content inset 2,
			// transparent background. The border is open at the bottom.
			System.Windows.Style staticResource139 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			// Margin -1 on every side widens the header by 1 unit all round. Paired with
			// BorderThickness 1, 1, 1, 0 below, the header draws left, top and right lines and
			// leaves its bottom open.
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(-1d)));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 1d, 0d)));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource139.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource139.Seal();
			_light.monthDaySettingsHeaderStyle = staticResource139;
			// Padding-day body style. Its values match the day-cell body above except that
			// Foreground is the lighter 168 gray. An edit to the day-cell geometry has to be
			// repeated here to keep the two kinds of cells aligned.
			System.Windows.Style staticResource140 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush1));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource140.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource140.Seal();
			_light.monthPaddingDaysStyle = staticResource140;
			// Padding-day header style. It matches the day-cell header above except for the
			// lighter 168 gray Foreground.
			System.Windows.Style staticResource141 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush1));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(-1d)));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 1d, 0d)));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource141.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource141.Seal();
			_light.monthPaddingDaysHeaderStyle = staticResource141;
			// Body style for selected month cells. It matches the day-cell body except for the
			// darker 64 gray text and the faint red background1. Because the margins and border
			// match, a selected cell keeps the same footprint as an unselected one.
			System.Windows.Style staticResource142 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			// background1 is nearly transparent at alpha 10, so the selection tints the cell
			// without hiding its content or the grid lines beneath.
			staticResource142.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background1));
			staticResource142.Seal();
			_light.monthSelectedElementsStyle = staticResource142;
			// Header style for selected month cells. It matches the day-cell header except for the
			// 64 gray Foreground; its background stays transparent rather than taking the
			// selection tint.
			System.Windows.Style staticResource143 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(-1d)));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 1d, 0d)));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource143.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource143.Seal();
			_light.monthSelectedElementsHeaderStyle = staticResource143;
			// Month-range layout settings. NumberOfMonths 4 at MonthsPerRow 2 fills 4 / 2 = 2
			// rows, the same count VisibleRows is given. ScrollInterval is also 4, equal to
			// NumberOfMonths.
			System.Windows.Style staticResource146 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.MonthRangeSettings));
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.HeaderHeightProperty, 28));
			// Two MonthRangeHeaderStyles flags are OR-ed together, so both the title and the
			// buttons are requested in one value.
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.HeaderStylesProperty, IxvoTran.Scheduling.MonthRangeHeaderStyles.Title | IxvoTran.Scheduling.MonthRangeHeaderStyles.Buttons));
			// MonthSpacing uses the same -1 on every side that several cell margins use, so
			// neighbouring months are pulled 1 unit toward each other instead of being separated.
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.MonthSpacingProperty, new System.Windows.Thickness(-1d)));
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.TitleFormatProperty, "MMMM yyyy"));
			// The separator is " - " with a space on each side. The same string is used for the
			// week-range title separator below.
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.TitleSeparatorProperty, " - "));
			staticResource146.Setters.Add(new System.Windows.Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			staticResource146.Seal();
			_light.monthRange = staticResource146;
			// Month-range body style: size 12, top-aligned, white background. Unlike the
			// single-month body it has border thickness 0, so it draws no frame.
			System.Windows.Style staticResource147 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource147.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource147.Seal();
			_light.monthRangeStyle = staticResource147;
			// Month-range header style. It uses size 18, the largest font in the theme, and draws
			// left, top and right lines. Both its Background and its FillBrush are the transparent
			// background0, whereas the single-month header has a white FillBrush.
			System.Windows.Style staticResource148 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)18d));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 1d, 0d)));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource148.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, background0));
			staticResource148.Seal();
			_light.monthRangeHeaderStyle = staticResource148;
			// Week-range layout settings. The 28 and 24 header heights repeat the month view's
			// main and sub header heights. VisibleColumns 1 by VisibleRows 5 gives a grid of 1 × 5
			// = 5 visible cells under the WeekPerRow view style.
			System.Windows.Style staticResource149 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.WeekRangeSettings));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.DayOfWeekFormatProperty, IxvoTran.Scheduling.DayOfWeekFormat.Abbreviated));
			// Even and odd months both get the transparent background0, so alternating months are
			// not told apart by color in this theme.
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.EvenMonthsBrushProperty, background0));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			// GroupWeekends is true, and "/" is the string placed between the grouped titles.
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, "/"));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.OddMonthsBrushProperty, background0));
			// ReferenceHeaderHeight 0 gives that header no height.
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// dd MMM is the two-digit day followed by the abbreviated month name. The title
			// separator that follows matches the month range's " - ".
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.TitleFormatProperty, "dd MMM"));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.TitleSeparatorProperty, " - "));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.ViewStyleProperty, IxvoTran.Scheduling.WeekRangeViewStyle.WeekPerRow));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value, None, which is the same enum
			// and value the month settings use for WeekHeaderStyle.
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.WeekHeaderPositionProperty, IxvoTran.Scheduling.MonthWeekHeaderStyle.None));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.WeekHeaderFormatProperty, "%w"));
			staticResource149.Setters.Add(new System.Windows.Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			staticResource149.Seal();
			_light.weekRange = staticResource149;
			// Week-range body style: size 12, vertically centred (the month body is top-aligned),
			// white background, and only a left border line.
			System.Windows.Style staticResource150 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			// Only the left edge is 1 wide, so the body frame is a single vertical line on its
			// left side.
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 0d, 0d)));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource150.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource150.Seal();
			_light.weekRangeStyle = staticResource150;
			// Week-range main header style: size 16, top and right lines only, content inset 2.
			// Both Background and FillBrush are white.
			System.Windows.Style staticResource151 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 0d)));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource151.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			staticResource151.Seal();
			_light.weekRangeHeaderStyle = staticResource151;
			// Week-range sub header style: size 13, top and right lines, white background. Its
			// margin shifts it up by 1 unit.
			System.Windows.Style staticResource152 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			// A top margin of -1 moves the strip up by the 1-unit width of the header line above
			// it, so its own top line can land on that line instead of beside it.
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, -1d, 0d, 0d)));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 0d)));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource152.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource152.Seal();
			_light.weekRangeSubHeaderStyle = staticResource152;
			// Week header style: size 13, no border, zero margins, white background. Of the
			// week-range headers it is the only one that draws no lines.
			System.Windows.Style staticResource153 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource153.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource153.Seal();
			_light.weekRangeWeekHeaderStyle = staticResource153;
			// Week-range day-cell settings, with the same nine values as the month CellSettings
			// block, including ShowToday false with the shared today brushes.
			System.Windows.Style staticResource154 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CellSettings));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfMonthFormatProperty, "MMM d"));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfYearFormatProperty, "MMM d"));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.GeneralFormatProperty, "d "));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.HeaderPositionProperty, IxvoTran.Scheduling.Position.Top));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.HeaderSizeProperty, 20));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.RotateHeaderProperty, false));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.ShowTodayProperty, false));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.TodayBrushProperty, foreground0));
			staticResource154.Setters.Add(new System.Windows.Setter(CellSettings.TodayFillBrushProperty, background0));
			staticResource154.Seal();
			_light.weekRangeCellSettings = staticResource154;
			// Week-range cell body: size 12, vertically centred, transparent background. It draws
			// top, right and bottom lines but no left one, and the -1 top margin lifts the cell by
			// one line width.
			System.Windows.Style staticResource155 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, -1d, 0d, 0d)));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			// Thickness 0, 1, 1, 1 is left 0, top 1, right 1, bottom 1. With the -1 top margin,
			// each cell's top line is drawn 1 unit higher, where the previous cell's bottom line
			// sits, and stacked cells can share that line.
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 1d)));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource155.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource155.Seal();
			_light.weekRangeCellSettingsStyle = staticResource155;
			// Week-range cell header: size 13, no border, zero margin, content inset 2,
			// transparent background.
			System.Windows.Style staticResource156 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource156.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource156.Seal();
			_light.weekRangeCellSettingsHeaderStyle = staticResource156;
			// Selected-cell body for the week range. It matches the cell body except for the 64
			// gray text and the faint red background1.
			System.Windows.Style staticResource157 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, -1d, 0d, 0d)));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 1d)));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource157.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background1));
			staticResource157.Seal();
			_light.weekRangeSelectedElementsStyle = staticResource157;
			// Selected-cell header for the week range. It matches the cell header except for the
			// 64 gray Foreground.
			System.Windows.Style staticResource158 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource158.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource158.Seal();
			_light.weekRangeSelectedElementsHeaderStyle = staticResource158;
			// List-view layout settings. NumberOfCells 14 is twice VisibleCells 7 (2 × 7 = 14).
			// The header flags combine Header with HeaderPerCell, and both orientations are
			// Horizontal.
			System.Windows.Style staticResource159 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.ListViewSettings));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.CellUnitsProperty, IxvoTran.Scheduling.TimeUnit.Day));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.EnableSnappingProperty, false));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			// A Setter whose value is null sets the property explicitly to null rather than
			// leaving it at its default. Both the even-week and odd-week brushes are set this way
			// here.
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.EvenWeeksBrushProperty, null));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.FreeDragProperty, true));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
			// Two ListViewHeaderStyles flags are merged with |, requesting both the overall header
			// and a header per cell in one value.
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.HeaderStylesProperty, IxvoTran.Scheduling.ListViewHeaderStyles.Header | IxvoTran.Scheduling.ListViewHeaderStyles.HeaderPerCell));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.ItemOrientationProperty, System.Windows.Controls.Orientation.Horizontal));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.NumberOfCellsProperty, 14));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.OddWeeksBrushProperty, null));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.OrientationProperty, System.Windows.Controls.Orientation.Horizontal));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			// Group header texts are rotated while the ordinary header texts above are not, so the
			// two kinds of headers are laid out differently.
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.ScrollStepProperty, 1));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.ShowGroupHeaderProperty, true));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// SnapUnit Second with a count of 1 is stored, but EnableSnapping was set to false
			// above in the same style.
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.SnapUnitProperty, IxvoTran.Scheduling.TimeUnit.Second));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.SnapUnitCountProperty, 1));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// dd dddd is the two-digit day followed by the full weekday name.
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.TitleFormatProperty, "dd dddd"));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.VisibleCellsProperty, 7));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.HeaderSizeProperty, 28));
			staticResource159.Setters.Add(new System.Windows.Setter(ListViewSettings.VisibleColumnsProperty, 1));
			staticResource159.Seal();
			_light.listView = staticResource159;
			// List-view body style: size 12, vertically centred, white background, with left and
			// top lines only (1, 1, 0, 0).
			System.Windows.Style staticResource160 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 0d, 0d)));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource160.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource160.Seal();
			_light.listViewStyle = staticResource160;
			// List-view main header style: size 16, no content inset, and only a right line (0, 0,
			// 1, 0). Both Background and FillBrush are white.
			System.Windows.Style staticResource161 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 0d, 1d, 0d)));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource161.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			staticResource161.Seal();
			_light.listViewHeaderStyle = staticResource161;
			// List-view sub header style: size 13, content inset 2, top and right lines, white
			// background.
			System.Windows.Style staticResource162 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 0d)));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource162.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource162.Seal();
			_light.listViewSubHeaderStyle = staticResource162;
			// Group header style: size 16, top and right lines, no content inset, white
			// background. Unlike the main header, this block sets no FillBrush.
			System.Windows.Style staticResource163 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 0d)));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource163.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource163.Seal();
			_light.listViewGroupHeaderStyle = staticResource163;
			// List-view day-cell settings, the third block with the same nine CellSettings values.
			System.Windows.Style staticResource164 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CellSettings));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfMonthFormatProperty, "MMM d"));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfYearFormatProperty, "MMM d"));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.GeneralFormatProperty, "d "));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.HeaderPositionProperty, IxvoTran.Scheduling.Position.Top));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.HeaderSizeProperty, 20));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.RotateHeaderProperty, false));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.ShowTodayProperty, false));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.TodayBrushProperty, foreground0));
			staticResource164.Setters.Add(new System.Windows.Setter(CellSettings.TodayFillBrushProperty, background0));
			staticResource164.Seal();
			_light.listViewCellSettings = staticResource164;
			// List-view cell body: size 12, zero margin, content inset 2, top and right lines,
			// transparent background. Unlike the week-range cells it has no negative margin and no
			// bottom line.
			System.Windows.Style staticResource165 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 0d)));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource165.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource165.Seal();
			_light.listViewCellSettingsStyle = staticResource165;
			// List-view cell header: size 13, no border, transparent background.
			System.Windows.Style staticResource166 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource166.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource166.Seal();
			_light.listViewCellSettingsHeaderStyle = staticResource166;
			// Selected-cell body for the list view. It matches the cell body except for the 64
			// gray text and the faint red background1.
			System.Windows.Style staticResource167 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d, 1d, 1d, 0d)));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource167.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background1));
			staticResource167.Seal();
			_light.listViewSelectedElementsStyle = staticResource167;
			// Selected-cell header for the list view. Every value matches the plain cell header,
			// including the 116 gray Foreground. In the month and week-range selected headers the
			// Foreground is the 64 gray instead.
			System.Windows.Style staticResource168 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource168.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background0));
			staticResource168.Seal();
			_light.listViewSelectedElementsHeaderStyle = staticResource168;
			// Timetable layout settings, the largest settings block. It fixes the cell length,
			// work hours, time formats, header and timeline sizes, and display flags. Orientation
			// is Vertical, and both header and timeline texts are rotated.
			System.Windows.Style staticResource169 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.TimetableSettings));
			// TimeSpan.FromMinutes(30) makes each cell 30 minutes long. The work-time bounds
			// further down are TimeSpans too, so their span can be measured in these cells.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.CellTimeProperty, System.TimeSpan.FromMinutes((double)30d)));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.EnableCollisionsProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.EnableDayItemsProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.EnableSnappingProperty, false));
			// EndTime 1440 and StartTime 0 further down are int literals rather than TimeSpan
			// values, unlike CellTime and the work-time bounds. Any edit must keep them as ints.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.EndTimeProperty, 1440));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ExpandActiveItemOnProperty, IxvoTran.Scheduling.ItemAction.None));
			// h:mm tt is the hour from 1 to 12 without a leading zero, two-digit minutes and the
			// AM/PM designator. This agrees with TwelveHourFormat true set later in the block.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.GeneralFormatProperty, "h:mm tt"));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.GroupHoursProperty, true));
			// dd, dddd is the two-digit day, a comma and a space, then the full weekday name.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.HeaderDateFormatProperty, "dd, dddd"));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.InfoHeaderBrushProperty, Brushes.White));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ItemOffsetProperty, 0));
			// MaxAllDayItems 4 caps that count at 4. MinColumnSize 20 and MinItemSize 15 are lower
			// bounds on size, and the resource view uses the same 15 for its MinItemSize.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.MinColumnSizeProperty, 20));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.MinItemSizeProperty, 15));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.MinuteFormatProperty, IxvoTran.Scheduling.MinuteFormat.LeadingZero));
			// The now marker uses the shared foreground0 brush with the transparent background0 as
			// fill, but ShowCurrentTime is set to false later in this same block.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.NowBrushProperty, foreground0));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.NowFillBrushProperty, background0));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.OrientationProperty, System.Windows.Controls.Orientation.Vertical));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ReverseGroupingProperty, false));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ScrollStepProperty, 1));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			// SecondTimelinePosition is None while SecondTimelineOffset is still given the value
			// 1.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.SecondTimelinePositionProperty, IxvoTran.Scheduling.Alignment.None));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowAMProperty, false));
			// ShowCurrentTime false and ShowInfoHeader false leave those two parts off, even
			// though their brushes and sizes are set in this same style.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowDayHeaderProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowInfoHeaderProperty, false));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowItemSpansProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowMoreItemsCueProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowPaddingProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowWorkTimeProperty, true));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.SnapUnitProperty, IxvoTran.Scheduling.TimeUnit.Second));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.SnapUnitCountProperty, 1));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.StartTimeProperty, 0));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// The work hours run from FromHours(8) to FromHours(17), a span of 17 − 8 = 9 hours.
			// At the 30-minute CellTime that is 9 × 60 / 30 = 18 cells. End is added before Start
			// here, and each is a separate setter.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.WorkTimeEndProperty, System.TimeSpan.FromHours((double)17d)));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.WorkTimeStartProperty, System.TimeSpan.FromHours((double)8d)));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			// CellSize 30 sits alongside header sizes of 28 and 24, which match the month and
			// week-range header heights, and TimelineSize 75, the widest fixed size in this block.
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.CellSizeProperty, 30));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.MainHeaderSizeProperty, 28));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			staticResource169.Setters.Add(new System.Windows.Setter(TimetableSettings.TimelineSizeProperty, 75));
			staticResource169.Seal();
			_light.timetable = staticResource169;
			// Timetable body style: size 12, top-aligned, a full 1-unit frame, content inset 2,
			// white background.
			System.Windows.Style staticResource170 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource170.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource170.Seal();
			_light.timetableStyle = staticResource170;
			// Timetable main header style: size 16, a 1-unit frame written with four explicit
			// sides, and margin -1 on the right and bottom. Both Background and FillBrush are
			// white.
			System.Windows.Style staticResource171 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			// As with the month day cells, the -1 right and bottom margin extends each header by
			// one line width, so neighbouring headers' lines can coincide.
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 1d, 1d)));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource171.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			staticResource171.Seal();
			_light.timetableHeaderStyle = staticResource171;
			// Timetable sub header style. Its geometry matches the main header (same margin and
			// frame); only the size 13 and the absence of a FillBrush differ.
			System.Windows.Style staticResource172 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)13d));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 1d, 1d)));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource172.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource172.Seal();
			_light.timetableSubHeaderStyle = staticResource172;
			// Timetable timeline style: size 16, no border, white background. LineBrush is the 212
			// gray, and this is the only style whose LineBrush is the border gray rather than the
			// 182 gray or transparent.
			System.Windows.Style staticResource173 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2d)));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource173.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, borderBrush3));
			staticResource173.Seal();
			_light.timetableTimelineStyle = staticResource173;
			// Work-time cell style: size 12, a 1-unit frame, margin -1 right and bottom, no
			// content inset, white background. Value for value it matches the plain timetable cell
			// style that follows, so work-time and other cells look the same in this theme.
			System.Windows.Style staticResource174 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource174.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource174.Seal();
			// Stored as timetableWorkTimeCellStyle. It is separate from timetableCellStyle even
			// though both carry the same values.
			_light.timetableWorkTimeCellStyle = staticResource174;
			System.Windows.Style staticResource175 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, -1d)));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d)));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource175.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource175.Seal();
			// Plain timetable cell style. Its setters are added in a different order than the
			// work-time cell's, but each property gets the same value.
			_light.timetableCellStyle = staticResource175;
			// Selected timetable elements: 64 gray text, the faint red background1 and no border.
			// The margin is -1 on the right only, with bottom 0, unlike the cells' -1 on both
			// right and bottom.
			System.Windows.Style staticResource176 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, -1d, 0d)));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource176.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background1));
			staticResource176.Seal();
			_light.timetableSelectedElementsStyle = staticResource176;
			// Resource-view layout settings. Unlike the list view and timetable, snapping is on
			// here, with a unit of one day. Rows are expandable, the grid style is Dotted and the
			// view style is Lanes.
			System.Windows.Style staticResource177 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.ResourceViewSettings));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.EnableSnappingProperty, true));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.ExpandActiveItemOnProperty, IxvoTran.Scheduling.ItemAction.None));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.GridStyleProperty, IxvoTran.Scheduling.LineStyle.Dotted));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.SnapUnitProperty, IxvoTran.Scheduling.TimeUnit.Day));
			// Timelines 3 fits the three TimelineSettings blocks built below: top with unit Year,
			// middle with Month, and bottom with Day, each with a UnitCount of 1.
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.TimelinesProperty, 3));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.ViewStyleProperty, IxvoTran.Scheduling.ResourceViewStyle.Lanes));
			// TickSize 28 repeats the 28 used for header heights elsewhere. CellSize 64, LaneSize
			// 26 and RowHeaderSize 100 follow, and RowHeaderSize 100 is the largest size value in
			// the theme.
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.TickSizeProperty, 28));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.CellSizeProperty, 64));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.LaneSizeProperty, 26));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
			staticResource177.Setters.Add(new System.Windows.Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			staticResource177.Seal();
			_light.resourceView = staticResource177;
			// Resource-view calendar style: size 12, top-aligned, no border. Background and
			// FillBrush are white and LineBrush is the 182 gray.
			System.Windows.Style staticResource178 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			staticResource178.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, brush));
			staticResource178.Seal();
			_light.resourceViewCalendarStyle = staticResource178;
			// Resource-view header style: size 16, left and bottom lines, white background and
			// fill, 182 gray LineBrush.
			System.Windows.Style staticResource179 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			// ContentMargin 16, 2, 2, 2 insets the content 16 units on the left and 2 on the top,
			// right and bottom. It is the only uneven content margin in the theme.
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(16d, 2d, 2d, 2d)));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 0d, 1d)));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			staticResource179.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, brush));
			staticResource179.Seal();
			_light.resourceViewHeaderStyle = staticResource179;
			// Resource-view cell style: size 12, top-aligned, left and bottom lines, no insets,
			// white background.
			System.Windows.Style staticResource180 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 0d, 1d)));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource180.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource180.Seal();
			_light.resourceViewCellStyle = staticResource180;
			// Weekend cell style. Its values match the resource-view cell style exactly, so
			// weekend cells are not set apart in this theme.
			System.Windows.Style staticResource181 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 0d, 1d)));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource181.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource181.Seal();
			_light.resourceViewWeekendStyle = staticResource181;
			// Selected elements in the resource view: 64 gray text, the faint red background1, no
			// border and no insets.
			System.Windows.Style staticResource182 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Top));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource182.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, background1));
			staticResource182.Seal();
			_light.resourceViewSelectedElementsStyle = staticResource182;
			// Top timeline: one Year per unit with the yyyy four-digit year format, 28 units high.
			// ShowCurrentTime is false even though the now brushes are set.
			System.Windows.Style staticResource183 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.TimelineSettings));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.FormatProperty, "yyyy"));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.NowBrushProperty, foreground0));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.NowFillBrushProperty, background0));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.SizeProperty, 28));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitProperty, IxvoTran.Scheduling.TimeUnit.Year));
			staticResource183.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitCountProperty, 1));
			staticResource183.Seal();
			_light.resourceViewTopTimelineSettings = staticResource183;
			// Top timeline style: size 16, content inset 3, left, right and bottom lines with no
			// top. The -1 bottom margin overlaps the timeline below by one line width. LineBrush
			// is the 182 gray.
			System.Windows.Style staticResource184 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, 0d, -1d)));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(3d)));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 1d, 1d)));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource184.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, brush));
			staticResource184.Seal();
			_light.resourceViewTopTimelineSettingsStyle = staticResource184;
			// Middle timeline: one Month per unit, formatted with MMMM, the full month name. Its
			// other values match the top timeline.
			System.Windows.Style staticResource185 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.TimelineSettings));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.FormatProperty, "MMMM"));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.NowBrushProperty, foreground0));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.NowFillBrushProperty, background0));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.SizeProperty, 28));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitProperty, IxvoTran.Scheduling.TimeUnit.Month));
			staticResource185.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitCountProperty, 1));
			staticResource185.Seal();
			_light.resourceViewMiddleTimelineSettings = staticResource185;
			// Middle timeline style, identical in every value to the top timeline style, including
			// the -1 bottom margin.
			System.Windows.Style staticResource186 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d, 0d, 0d, -1d)));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(3d)));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 1d, 1d)));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource186.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, brush));
			staticResource186.Seal();
			_light.resourceViewMiddleTimelineSettingsStyle = staticResource186;
			// Bottom timeline: one Day per unit. d ddd is the day without a leading zero, a space,
			// then the abbreviated weekday name.
			System.Windows.Style staticResource187 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.TimelineSettings));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.FormatProperty, "d ddd"));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.NowBrushProperty, foreground0));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.NowFillBrushProperty, background0));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.SizeProperty, 28));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitProperty, IxvoTran.Scheduling.TimeUnit.Day));
			staticResource187.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitCountProperty, 1));
			staticResource187.Seal();
			_light.resourceViewBottomTimelineSettings = staticResource187;
			// Bottom timeline style. Its only difference from the top and middle styles is a
			// margin of 0 instead of -1 at the bottom, so this last timeline does not extend into
			// what lies below it.
			System.Windows.Style staticResource188 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)16d));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(3d)));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 0d, 1d, 1d)));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, borderBrush3));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			staticResource188.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, brush));
			staticResource188.Seal();
			_light.resourceViewBottomTimelineSettingsStyle = staticResource188;
			// Item settings, holding flags and sizes only. The four CalendarStyles that follow
			// color items in their normal, selected, pointed and pointed-selected states.
			System.Windows.Style staticResource189 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.ItemSettings));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.EnableDefaultRenderingProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ItemsVisibleProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ScaleClocksProperty, false));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ShowItemEffectProperty, false));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.HeaderSizeProperty, 20));
			// MoveBandSize 5 and ResizeBandSize 0 give the move band a size of 5 and the resize
			// band none.
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.MoveBandSizeProperty, 5));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ResizeBandSizeProperty, 0));
			// Padding 2 on every side and Size 19 sit next to the HeaderSize of 20 set above.
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.PaddingProperty, new System.Windows.Thickness(2d)));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.SizeProperty, 19));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ShowMoreItemsCueProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.ShowReminderIconsProperty, true));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.UseExtendedStylesProperty, false));
			staticResource189.Setters.Add(new System.Windows.Setter(ItemSettings.UseStyledTextProperty, false));
			staticResource189.Seal();
			_light.item = staticResource189;
			// Normal item style. Its text is left-aligned, while every view-part CalendarStyle
			// above is centred. It draws left, top and bottom lines with the per-side brushes,
			// fills with the 116 gray, and uses its own opaque background brush.
			System.Windows.Style staticResource190 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			// 1, 1, 0, 1 gives lines on the left, top and bottom and none on the right.
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 0d, 1d)));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, background0));
			// Each side has its own brush. Only the left one is visible (white); the overall
			// BorderBrush and the top, right and bottom brushes are the transparent background0.
			// Even with thickness 1 on the top and bottom, only the left line shows.
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, background0));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, background0));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, background0));
			// The item background is opaque (alpha 255) with red 189, green 240 and blue 124. The
			// brush is created inline, so each item style gets its own instance instead of sharing
			// one, even where two styles use the same color.
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)189, 
 (byte)240, 
 (byte)124))));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, borderBrush0));
			staticResource190.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, background0));
			staticResource190.Seal();
			_light.itemStyle = staticResource190;
			// Selected item style. Text and FillBrush switch to the 64 gray. The background
			// channels rise from 189, 240, 124 to 209, 255, 151, increases of 20, 15 and 27, so
			// the selected background is brighter than the normal one.
			System.Windows.Style staticResource191 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1d, 1d, 0d, 1d)));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, background0));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, background0));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, background0));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, background0));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)209, 
 (byte)255, 
 (byte)151))));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, borderBrush2));
			staticResource191.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, background0));
			staticResource191.Seal();
			_light.itemSelectedItemStyle = staticResource191;
			// Pointed item style. It matches the normal item style except that BorderThickness is
			// 0, so the per-side brushes have nothing to draw.
			System.Windows.Style staticResource192 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush0));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, background0));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, background0));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, background0));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, background0));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)189, 
 (byte)240, 
 (byte)124))));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, borderBrush0));
			staticResource192.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, background0));
			staticResource192.Seal();
			_light.itemPointedItemStyle = staticResource192;
			// Pointed-and-selected item style. It matches the selected item style except for
			// BorderThickness 0, the same change that separates the pointed style from the normal
			// one.
			System.Windows.Style staticResource193 = new System.Windows.Style(typeof(IxvoTran.Scheduling.Silverlight.CalendarStyle));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily1));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, (double)12d));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, borderBrush2));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new System.Windows.Thickness(0d)));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0d)));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0d)));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, background0));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, background0));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, background0));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, background0));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, 
 (byte)209, 
 (byte)255, 
 (byte)151))));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, borderBrush2));
			staticResource193.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, background0));
			staticResource193.Seal();
			// This is the final assignment. When the method returns, every style field that this
			// initializer writes on _light holds a sealed style.
			_light.itemPointedSelectedItemStyle = staticResource193;
        }
    }
}
