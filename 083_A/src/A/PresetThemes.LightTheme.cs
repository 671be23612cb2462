/*
 * Builds the light preset theme by filling a new PresetThemes instance with sealed WPF Style
 * objects, one per view part. One font family, four font sizes and eight frozen brushes are made
 * first and then shared by reference across the blocks. Each block creates a Style for a settings
 * type or for CalendarStyle, adds Setters for dependency properties, seals it and stores it in a
 * field of lightTheme. Calling the method again puts a new instance in lightTheme; the earlier
 * instance is not changed, only no longer referenced through that field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	internal sealed partial class PresetThemes :
		CalendarTheme
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its whole result is the state left in the static
		/// lightTheme field. The body has no branches, so each style field assigned below is
		/// written exactly once per call, in the order shown. The instance goes into lightTheme
		/// before any style is built. If a Setter constructor or a Seal call throws part way
		/// through, lightTheme keeps pointing at an instance whose remaining style fields were
		/// never assigned by this call.
		/// </summary>
		private static void CreateLightTheme()
		{
			// Assigned before anything else because every later statement writes through
			// lightTheme. The local variable style is reused for every block below, so each block
			// must store its sealed Style into a lightTheme field before the next block reassigns
			// the variable. Otherwise that reference would be lost.
			lightTheme = new PresetThemes();
			// A single FontFamily instance, built from the string that LZJ.J(22653) returns, is
			// handed to every FontFamily setter in the method. Changing the argument here changes
			// the typeface of every CalendarStyle block at once. A per-block typeface would need
			// its own FontFamily in that block.
			FontFamily fontFamily = new FontFamily(LZJ.J(22653));
			// Color.FromArgb takes alpha first, then red, green and blue. Alpha 255 with three
			// equal channels of 116 gives an opaque mid gray. This brush is the Foreground of most
			// CalendarStyle blocks below; the padding-day and most selected-element blocks use the
			// lighter or darker grays instead.
			SolidColorBrush textBrush = new SolidColorBrush(Color.FromArgb(255, 116, 116, 116));
			// Opaque gray at 168 of 255, lighter than textBrush. It is used only as the Foreground
			// of monthPaddingDaysStyle and monthPaddingDaysHeaderStyle, which sets those two
			// styles apart from the regular day styles that otherwise share their geometry.
			SolidColorBrush lightTextBrush = new SolidColorBrush(Color.FromArgb(255, 168, 168, 168));
			// Opaque gray at 64 of 255, the darkest of the three text grays. It is the Foreground
			// of most selected-element styles and of the two selected item styles. It is also
			// their FillBrush, so selection is marked by darker text on top of the tint or green
			// background.
			SolidColorBrush darkTextBrush = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));
			// Opaque gray at 212 of 255. It is the BorderBrush of every CalendarStyle block
			// outside the item styles, and the LineBrush of timetableTimelineStyle. Blocks whose
			// border thickness is zero still name it, so raising a thickness later shows this
			// color without touching the brush setter.
			SolidColorBrush borderBrush = new SolidColorBrush(Color.FromArgb(255, 212, 212, 212));
			// Alpha 0 means nothing visible is painted whatever the color channels hold. It fills
			// brush properties that must carry a value yet stay invisible: overlay backgrounds,
			// the today and now fill brushes, the odd and even month brushes of the week range,
			// and the item border sides other than the left.
			SolidColorBrush transparentBrush = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
			// Red at alpha 10 of 255, roughly 3.9 percent opacity, so it only faintly tints
			// whatever lies beneath. It is the Background of each of the five selected-element
			// styles: month, week range, list view, timetable and resource view.
			SolidColorBrush tintBrush = new SolidColorBrush(Color.FromArgb(10, 255, 0, 0));
			// Opaque gray at 182 of 255, between the border and text grays. It is used only as
			// LineBrush, in the resource view calendar, header and three timeline styles. The
			// timetable timeline uses borderBrush for the same property, so the two views draw
			// their lines in different grays.
			SolidColorBrush lineBrush = new SolidColorBrush(Color.FromArgb(255, 182, 182, 182));
			// Opaque red from the predefined Colors table. It is the only fully saturated color
			// among the shared brushes. It is used as TodayBrush in the three CellSettings blocks
			// and as NowBrush in the timetable and in the three resource view timelines.
			SolidColorBrush accentBrush = new SolidColorBrush(Colors.Red);

			// Freezing makes each brush unmodifiable: after Freeze, setting its Color throws
			// InvalidOperationException. These instances are referenced from many sealed styles at
			// once, so a change through one style cannot alter the others. Frozen Freezables can
			// also be used from threads other than the one that created them. The Brushes.White
			// values used below come from WPF already frozen.
			textBrush.Freeze();
			lightTextBrush.Freeze();
			darkTextBrush.Freeze();
			borderBrush.Freeze();
			transparentBrush.Freeze();
			tintBrush.Freeze();
			lineBrush.Freeze();
			accentBrush.Freeze();

			// Declared as double so the boxed values in the FontSize setters are doubles, matching
			// a double-typed font size property. smallFontSize (12) is the body and cell size and
			// mediumFontSize (13) the sub-header and cell-header size. largeFontSize (16) serves
			// main headers and timelines, and largestFontSize (18) is used only by
			// monthRangeHeaderStyle.
			double smallFontSize = 12.0,
				mediumFontSize = 13.0,
				largeFontSize = 16.0,
				largestFontSize = 18.0;

			// Behavioural settings for the month view, stored apart from the CalendarStyle blocks
			// that carry the visual properties. Every block in this method follows the same
			// sequence: construct with a target type, add Setters, Seal, assign. Sealing before
			// the assignment matters, because a sealed Style throws InvalidOperationException on
			// any later attempt to add or change a setter. The stored object therefore stays as
			// built here.
			Style style = new Style(typeof(MonthSettings));
			// The two flags are combined with bitwise OR, so the header carries both the Title and
			// the MonthButtons parts. Dropping one operand removes only that part.
			style.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			style.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			style.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			style.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// Header heights and widths are written as int literals, so they are boxed as Int32,
			// not double. When a style is sealed, WPF checks each setter value against the
			// registered type of its dependency property and throws ArgumentException on a
			// mismatch. Keep the literal type if a value here is edited.
			style.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28));
			style.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24));
			style.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
			// The title format comes from LZJ.J(22670). The same key is passed again for the month
			// range title further down, so the month and month range titles are built from one
			// lookup key.
			style.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, LZJ.J(22670)));
			style.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// The week header format key 22689 is also passed to
			// WeekRangeSettings.WeekHeaderFormatProperty. Here WeekHeaderStyle is None, so this
			// format is set even though no week header style is chosen in this block.
			style.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
			style.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// The cast does not change anything, since 0 is already an int literal; it only makes
			// the boxed type explicit. Leading and trailing week counts are both zero here.
			style.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, (int) 0));
			style.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, (int) 0));
			// Grid is one member of MonthCellLayout; it is the last setter in this block before
			// Seal.
			style.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			style.Seal();
			lightTheme.month = style;

			// Body style for the month view. It uses the small font, a uniform 1-unit border
			// (Thickness with one argument sets all four sides), no outer or content margin,
			// top-aligned text and an opaque white background. Both margins are zero here, unlike
			// the day cell styles below.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.monthStyle = style;

			// Month header style: the large font, no border at all, a content margin of 2 on every
			// side and vertically centered text. Background is transparent while FillBrush is
			// white. These are two separate properties, and this block gives them different
			// brushes.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			style.Seal();
			lightTheme.monthHeaderStyle = style;

			// Month sub-header style. The four-argument Thickness follows the WPF order left, top,
			// right, bottom, so (1, 1, 0, 0) gives a border only on the left and top sides, in
			// borderBrush. The background is opaque white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			// Right and bottom are zero here, while monthStyle has a border on all four sides.
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.monthSubHeaderStyle = style;

			// Cell settings for month days. FirstDayOfMonthFormat and FirstDayOfYearFormat both
			// get the key 22694, and GeneralFormat gets 22705. The same three keys appear in the
			// week range and list view CellSettings blocks. Each of those blocks builds its own
			// Style, so editing one does not carry over to the others.
			style = new Style(typeof(CellSettings));
			style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22694)));
			style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22694)));
			style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// ShowToday is false, yet TodayBrush (red) and TodayFillBrush (transparent) are still
			// set. Both values are therefore already in this style if ShowToday is switched on.
			style.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			style.Setters.Add(new Setter(CellSettings.TodayBrushProperty, accentBrush));
			style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.monthDaySettings = style;

			// Month day cell style. Margin (0, 0, -1, -1) is negative on the right and bottom
			// only, by the same amount as the 1-unit border drawn on all four sides. A content
			// margin of 2 insets the text. The background is transparent, so whatever lies behind
			// the cell shows through.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.monthDaySettingsStyle = style;

			// Header strip for each month day cell. Margin -1 applies to all four sides. The
			// border (1, 1, 1, 0) leaves out only the bottom side. Text uses the medium font and
			// is vertically centered, where the cell body is top-aligned.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.monthDaySettingsHeaderStyle = style;

			// Padding days reuse the exact geometry of monthDaySettingsStyle: the same margin,
			// content margin, border and transparent background. Only the Foreground differs,
			// lightTextBrush instead of textBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lightTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.monthPaddingDaysStyle = style;

			// Padding-day headers copy monthDaySettingsHeaderStyle setter for setter except the
			// Foreground, which is lightTextBrush. A layout change to day headers has to be made
			// in both blocks to keep them aligned.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lightTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.monthPaddingDaysHeaderStyle = style;

			// Selected month elements share the day cell geometry: margin (0, 0, -1, -1), border 1
			// and content margin 2. They use darkTextBrush for text and the faint red tintBrush as
			// background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, tintBrush));
			style.Seal();
			lightTheme.monthSelectedElementsStyle = style;

			// Header of a selected month element: dark text on a transparent background, with the
			// same -1 margin and (1, 1, 1, 0) border as the regular day header.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.monthSelectedElementsHeaderStyle = style;

			// Settings for the range of months shown together. MonthsPerRow 2 times VisibleRows 2
			// gives 4, the same value as NumberOfMonths and ScrollInterval. A change to the grid
			// shape touches these four values together.
			style = new Style(typeof(MonthRangeSettings));
			style.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28));
			style.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// One Thickness(-1.0) sets -1 on all four sides of the month spacing.
			style.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1.0)));
			style.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			style.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			style.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			style.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, LZJ.J(22670)));
			// The title separator key 22710 is shared with
			// WeekRangeSettings.TitleSeparatorProperty below.
			style.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
			style.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			style.Seal();
			lightTheme.monthRange = style;

			// Body of the month range. It matches monthStyle in font, text and background but has
			// a zero border, where monthStyle draws one on all four sides.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.monthRangeStyle = style;

			// Month range header: the only block using largestFontSize (18). The border (1, 1, 1,
			// 0) omits the bottom. Background and FillBrush are both transparent, whereas
			// monthHeaderStyle fills with white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largestFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.monthRangeHeaderStyle = style;

			// Settings for the week range view: one week per row, one visible column and five
			// visible rows. DayOfWeekFormat is Abbreviated here as in MonthSettings, so the day
			// names in both views share one format choice.
			style = new Style(typeof(WeekRangeSettings));
			style.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
			style.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
			style.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// EvenMonthsBrush and OddMonthsBrush both receive the fully transparent brush, so even
			// and odd months are painted with identical, invisible brushes. Any alternation
			// appears only if one of them is given a visible color.
			style.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			// GroupWeekends is true, and its title separator comes from key 22717, a different key
			// from the general TitleSeparator (22710).
			style.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, LZJ.J(22717)));
			style.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			style.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			style.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, LZJ.J(22720)));
			style.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
			style.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			style.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			style.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value, the same enum used for
			// MonthSettings.WeekHeaderStyle. Here it is None, matching the month view.
			style.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			style.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
			style.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
			style.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			style.Seal();
			lightTheme.weekRange = style;

			// Week range body: the small font, vertically centered text and a border only on the
			// left side, (1, 0, 0, 0). The white background is opaque.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.weekRangeStyle = style;

			// Week range header: the large font and a border on the top and right sides, (0, 1, 1,
			// 0). Background and FillBrush are both white, as in listViewHeaderStyle and
			// timetableHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			style.Seal();
			lightTheme.weekRangeHeaderStyle = style;

			// Week range sub-header. Its margin (0, -1, 0, 0) is negative on the top side only,
			// and its border covers top and right. It differs from weekRangeHeaderStyle in font
			// size and in that top margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, -1.0, 0.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.weekRangeSubHeaderStyle = style;

			// Week header in the week range: a single bottom border, (0, 0, 0, 1), and no content
			// margin. Text is centered in both directions with the medium font on white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.weekRangeWeekHeaderStyle = style;

			// Week range cell settings. The setter values are identical to monthDaySettings, but
			// this is a separate Style object stored in its own field.
			style = new Style(typeof(CellSettings));
			style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22694)));
			style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22694)));
			style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			style.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			style.Setters.Add(new Setter(CellSettings.TodayBrushProperty, accentBrush));
			style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.weekRangeCellSettings = style;

			// Week range cell body: margin -1 on the top only, and a border on top, right and
			// bottom, (0, 1, 1, 1), leaving the left side open. The background is transparent.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, -1.0, 0.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.weekRangeCellSettingsStyle = style;

			// Week range cell header: no margin and no border, only a content margin of 2 and the
			// medium font on a transparent background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.weekRangeCellSettingsHeaderStyle = style;

			// Selected week range cells repeat the cell body geometry: a top margin of -1 and the
			// (0, 1, 1, 1) border. They switch to darkTextBrush and the faint red tintBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, -1.0, 0.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, tintBrush));
			style.Seal();
			lightTheme.weekRangeSelectedElementsStyle = style;

			// Selected week range cell header: dark text, no border and a transparent background,
			// the same layout as weekRangeCellSettingsHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.weekRangeSelectedElementsHeaderStyle = style;

			// Settings for the list view. Cells are measured in days, NumberOfCells is 14 and
			// VisibleCells is 7, so the total is twice the visible count. The header flags Header
			// and HeaderPerCell are OR-ed, so both kinds of header are on. Group headers are
			// shown, and their text is rotated while header text is not.
			style = new Style(typeof(ListViewSettings));
			style.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			style.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			style.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			// A null value is stored explicitly, so EvenWeeksBrush, and OddWeeksBrush further
			// down, are set to null by this style rather than left unset by it.
			style.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
			style.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
			style.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
			style.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			style.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			style.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			style.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			style.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			style.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			style.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			style.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			style.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
			style.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// SnapUnit (Second) and SnapUnitCount (1) are set while EnableSnapping above is false.
			// The snap values therefore only matter once snapping is turned on.
			style.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			style.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			style.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			style.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, LZJ.J(22733)));
			style.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			style.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28));
			style.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			style.Seal();
			lightTheme.listView = style;

			// List view body: the small font, a border on the left and top sides only, (1, 1, 0,
			// 0), no margins and a white background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.listViewStyle = style;

			// List view header: the large font, a border on the right side only, (0, 0, 1, 0), and
			// no content margin. Background and FillBrush are both white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			style.Seal();
			lightTheme.listViewHeaderStyle = style;

			// List view sub-header: the medium font, a content margin of 2 and a border on the top
			// and right, (0, 1, 1, 0), on white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.listViewSubHeaderStyle = style;

			// Group header of the list view: the large font, no content margin and a top-and-right
			// border. Its size comes from GroupHeaderSize (28) in ListViewSettings, not from this
			// style.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.listViewGroupHeaderStyle = style;

			// The third CellSettings block, with the same setter values as the month and week
			// range ones and again its own Style instance.
			style = new Style(typeof(CellSettings));
			style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22694)));
			style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22694)));
			style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			style.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			style.Setters.Add(new Setter(CellSettings.TodayBrushProperty, accentBrush));
			style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.listViewCellSettings = style;

			// List view cell body: no margin, a content margin of 2, a top-and-right border and a
			// transparent background. It has no negative margins, unlike the month and week range
			// cells.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.listViewCellSettingsStyle = style;

			// List view cell header: no border and no margin, with the medium font on a
			// transparent background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.listViewCellSettingsHeaderStyle = style;

			// Selected list view cells: dark text on tintBrush, with the same top-and-right border
			// as the regular cell body.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 1.0, 1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, tintBrush));
			style.Seal();
			lightTheme.listViewSelectedElementsStyle = style;

			// Selected list view cell header. Its Foreground is textBrush, whereas the month and
			// week range selected headers use darkTextBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparentBrush));
			style.Seal();
			lightTheme.listViewSelectedElementsHeaderStyle = style;

			// Settings for the timetable view. Collisions and day items are enabled, snapping is
			// disabled, and the orientation is vertical. Header and timeline texts are rotated.
			// The values span layout sizes, time bounds, formatting switches and brushes.
			style = new Style(typeof(TimetableSettings));
			style.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			style.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 1440));
			style.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// GeneralFormat takes key 22748 and HeaderDateFormat key 22763; neither key is shared
			// with the other views in this method.
			style.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, LZJ.J(22748)));
			style.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, LZJ.J(22763)));
			style.Setters.Add(new Setter(TimetableSettings.FJ, Brushes.White));
			style.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			style.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			style.Setters.Add(new Setter(TimetableSettings.NJ, 20));
			style.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			style.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// NowBrush is red and NowFillBrush transparent, while ShowCurrentTime further down is
			// false. As with TodayBrush, the brushes are in place before the indicator is switched
			// on.
			style.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, accentBrush));
			style.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			style.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			style.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			style.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			style.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, IxvoTran.Alignment.None));
			style.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			style.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			style.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.BJ, false));
			style.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.GJ, true));
			style.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			style.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			style.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			style.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			// StartTime 0 pairs with the EndTime of 1440 set near the top of this block. Both are
			// int literals.
			style.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			// TwelveHourFormat is true while ShowAM above is false.
			style.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// TimeSpan.FromHours(17.0) is 17:00 and WorkTimeStart below is 08:00, so the work time
			// spans 17 - 8 = 9 hours. ShowWorkTime is true in this block.
			style.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17.0)));
			style.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8.0)));
			style.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			style.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30));
			style.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			style.Setters.Add(new Setter(TimetableSettings.AJ, 20));
			style.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28));
			style.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			// TimelineSize 75 is wider than CellSize 30. MainHeaderSize 28 and SubHeaderSize 24
			// match the month view header heights.
			style.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75));
			style.Seal();
			lightTheme.timetable = style;

			// Timetable body: the small font, a uniform 1-unit border, a content margin of 2,
			// top-aligned text and a white background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.timetableStyle = style;

			// Timetable header. The four-argument Thickness(1, 1, 1, 1) equals a uniform 1. Margin
			// (0, 0, -1, -1) is negative on the right and bottom. Background and FillBrush are
			// white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			style.Seal();
			lightTheme.timetableHeaderStyle = style;

			// Timetable sub-header: the same margin and border as the header, with the medium font
			// and no FillBrush setter.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.timetableSubHeaderStyle = style;

			// Timetable timeline: no border, the large font and white. Its LineBrush is
			// borderBrush (212), while the resource view timelines use lineBrush (182).
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			style.Seal();
			lightTheme.timetableTimelineStyle = style;

			// Cells inside work time. Margin (0, 0, -1, -1) with a 1-unit border on every side, no
			// content margin and a white background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.timetableWorkTimeCellStyle = style;

			// Regular timetable cells have the same setter values as timetableWorkTimeCellStyle,
			// listed in a different order. In this theme the two styles cannot be told apart by
			// these properties.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.timetableCellStyle = style;

			// Selected timetable elements: margin -1 on the right only, no border and no content
			// margin, dark text on tintBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, 0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, tintBrush));
			style.Seal();
			lightTheme.timetableSelectedElementsStyle = style;

			// Settings for the resource view. It uses lanes, snaps to one day and sets Timelines
			// to 3, matching the three TimelineSettings blocks below for the top, middle and
			// bottom rows. Rows can be expanded and the row header is grouped. Sizes: tick 28,
			// cell 64, lane 26, row header 100, minimum item 15.
			style = new Style(typeof(ResourceViewSettings));
			style.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			style.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			style.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			style.Setters.Add(new Setter(ResourceViewSettings.P, LineStyle.Dotted));
			style.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			style.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			style.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
			style.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
			style.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			style.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28));
			style.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64));
			style.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			style.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			style.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
			style.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			style.Seal();
			lightTheme.resourceView = style;

			// Resource view calendar body: no border, white Background and FillBrush, and
			// LineBrush set to lineBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineBrush));
			style.Seal();
			lightTheme.resourceViewCalendarStyle = style;

			// Resource view header. ContentMargin (16, 2, 2, 2) puts 16 on the left and 2 on the
			// other sides. The border is on the left and bottom, (1, 0, 0, 1).
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16.0, 2.0, 2.0, 2.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineBrush));
			style.Seal();
			lightTheme.resourceViewHeaderStyle = style;

			// Resource view cells: a left-and-bottom border, no margins, top-aligned text and
			// white.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.resourceViewCellStyle = style;

			// Weekend cells carry the same setter values as resourceViewCellStyle, including the
			// white background. Under this theme they match regular cells in every property set
			// here.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Seal();
			lightTheme.resourceViewWeekendStyle = style;

			// Selected resource view elements: no border, top-aligned dark text on tintBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, tintBrush));
			style.Seal();
			lightTheme.resourceViewSelectedElementsStyle = style;

			// Top timeline of the resource view: one unit per step with a unit of Year, format key
			// 20798, and a size of 28. The middle and bottom timelines step by Month and Day, so
			// the three rows go from coarse to fine.
			style = new Style(typeof(TimelineSettings));
			style.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(20798)));
			style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, accentBrush));
			style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			style.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			style.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			style.Seal();
			lightTheme.resourceViewTopTimelineSettings = style;

			// Top timeline style: margin -1 on the bottom only, a content margin of 3 and a border
			// on the left, right and bottom, (1, 0, 1, 1).
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineBrush));
			style.Seal();
			lightTheme.resourceViewTopTimelineSettingsStyle = style;

			// Middle timeline: Month unit with format key 22780. Apart from the unit and format,
			// its setter values match the top timeline.
			style = new Style(typeof(TimelineSettings));
			style.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(22780)));
			style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, accentBrush));
			style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			style.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			style.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			style.Seal();
			lightTheme.resourceViewMiddleTimelineSettings = style;

			// Same setter values as resourceViewTopTimelineSettingsStyle, including the -1 bottom
			// margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, -1.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineBrush));
			style.Seal();
			lightTheme.resourceViewMiddleTimelineSettingsStyle = style;

			// Bottom timeline: Day unit with format key 14052, the finest of the three.
			style = new Style(typeof(TimelineSettings));
			style.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(14052)));
			style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, accentBrush));
			style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			style.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			style.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			style.Seal();
			lightTheme.resourceViewBottomTimelineSettings = style;

			// Bottom timeline style: like the two above but with a zero margin, so it has no -1
			// bottom margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 1.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineBrush));
			style.Seal();
			lightTheme.resourceViewBottomTimelineSettingsStyle = style;

			// Settings shared by calendar items. Continuation arrows, the more-items cue and the
			// recurrence and reminder icons are on. MoveBandSize is 5 and ResizeBandSize 0.
			// Padding is 2 on each side, and item size and header size are 19 and 20.
			style = new Style(typeof(ItemSettings));
			style.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			style.Setters.Add(new Setter(ItemSettings.W, true));
			style.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			style.Setters.Add(new Setter(ItemSettings.V, false));
			style.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			style.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			style.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			style.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
			style.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2.0)));
			style.Setters.Add(new Setter(ItemSettings.SizeProperty, 19));
			style.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
			style.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			style.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			style.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			style.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
			style.Setters.Add(new Setter(ItemSettings.J, false));
			style.Seal();
			lightTheme.item = style;

			// Default item appearance. It uses left-aligned text, where the other CalendarStyle
			// blocks center their text. BorderBrush is transparent, and each side also gets its
			// own brush: white on the left, transparent elsewhere. With a thickness of (1, 1, 0,
			// 1), the left is the only side that has width and a visible brush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparentBrush));
			// A new opaque light green brush (189, 240, 124) created inline for this style.
			// itemPointedItemStyle builds its own brush of the same color rather than sharing this
			// one.
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 189, 240, 124))));
			// FillBrush uses the same gray as the item text, textBrush.
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.itemStyle = style;

			// Selected item: the same border arrangement as itemStyle, with darkTextBrush for text
			// and fill and a lighter green background.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 1.0, 0.0, 1.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparentBrush));
			// Opaque green (209, 255, 151), lighter than the unselected item's (189, 240, 124).
			// The same color is created again for itemPointedSelectedItemStyle.
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 209, 255, 151))));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.itemSelectedItemStyle = style;

			// Item under the pointer: the same setter values as itemStyle except BorderThickness
			// 0. The white left border brush is still set but has no width to draw on.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 189, 240, 124))));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, textBrush));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.itemPointedItemStyle = style;

			// Item that is both pointed at and selected: it matches itemSelectedItemStyle except
			// for a zero border thickness. It is the last style assigned to lightTheme in this
			// method.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparentBrush));
			style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 209, 255, 151))));
			style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkTextBrush));
			style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparentBrush));
			style.Seal();
			lightTheme.itemPointedSelectedItemStyle = style;
		}
	}
}
