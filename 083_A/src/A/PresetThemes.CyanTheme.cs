/*
 * Builds the cyan preset theme for the scheduling control in one static method that fills a new
 * PresetThemes instance, held in the static field cyanTheme, with sealed WPF Style objects. It
 * first sets up shared locals: four font sizes, one FontFamily, a palette of brushes and the "now"
 * gradients. It then works view by view through month, month range, week range, list, timetable,
 * item and resource view. Each view gets a settings Style typed to its settings class, followed by
 * CalendarStyle styles for its body, headers, cells and selection. The only state shared across
 * blocks is cyanTheme and these locals. Most brush values are the same objects passed by reference
 * into many setters.
 */
using IxvoTran.Scheduling.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace A
{
	internal sealed partial class PresetThemes : CalendarTheme
	{
		/// <summary>
		/// Builds every default style, seals it and stores it on a new PresetThemes held in cyanTheme. cyanTheme is
		/// replaced at the start of each call, so calling this again discards the styles built
		/// earlier and builds a fresh set. Most blocks below follow one pattern: create a Style,
		/// add setters, Seal it, then store it on cyanTheme before the local variable is reused for the
		/// next style.
		/// </summary>
		private static void CreateCyanTheme()
		{
			// This must stay first. Every block below ends by storing its style on cyanTheme, and a null
			// cyanTheme would throw NullReferenceException at the first of those stores.
			cyanTheme = new PresetThemes();
			// The four font sizes used throughout. In WPF units of 1/96 inch they are 12 → 9 pt,
			// 13 → 9.75 pt, 16 → 12 pt and 18 → 13.5 pt. titleFontSize (18) is used by one style only, the
			// one stored in cyanTheme.monthRangeHeaderStyle.
			double normalFontSize = 12.0;
			// headerFontSize (13) is the size of the smaller header rows. These are the teal
			// sub-headers, the day-name header rows with a bottom line, the padding-day header and
			// the cyan selected-header styles of the month, week-range, list and timetable views.
			double headerFontSize = 13.0;
			// largeFontSize (16) is used by every blue header block except the one stored in
			// monthRangeHeaderStyle. That covers the header and group-header styles, the timetable
			// header and timeline styles, and the three resource-view timeline styles.
			double largeFontSize = 16.0;
			double titleFontSize = 18.0;
			// Every CalendarStyle block below sets its FontFamily setter to this one object, so
			// the font of the whole theme changes here and nowhere else. The argument is produced
			// by LZJ.J from the id 22653. No value is written out in this file.
			FontFamily fontFamily = new FontFamily(LZJ.J(22653));
			// Palette shared by all styles. backgroundBrush is near-white (250,250,250) and is the usual
			// background and fill. textBrush is dark grey (33,33,33) and is the usual text colour.
			// blueBrush is blue (0,0,205) and is used with white text (whiteBrush) for the strong header
			// blocks.
			Brush backgroundBrush = CreateSolidBrush(Color.FromRgb(250, 250, 250));
			// textBrush is used only as a Foreground. It colours the body, grid-cell and
			// day-header text of every view that does not use teal, grey, white or near-black
			// text.
			Brush textBrush = CreateSolidBrush(Color.FromRgb(33, 33, 33));
			// blueBrush serves as Background and FillBrush of the blue header blocks. It is a
			// LineBrush only in the styles stored in resourceViewTopTimelineSettingsStyle and
			// resourceViewMiddleTimelineSettingsStyle.
			Brush blueBrush = CreateSolidBrush(Color.FromRgb(0, 0, 205));
			// whiteBrush is used only as a Foreground. It sets the text on the blue headers, and
			// the text of the styles stored in itemStyle and itemPointedItemStyle.
			Brush whiteBrush = CreateSolidBrush(Color.FromRgb(255, 255, 255));
			// darkMagentaBrush (139,0,139) is used only as the background and fill of the style stored in
			// cyanTheme.itemStyle. magentaBrush (255,0,255) is used only for the borders and lines of the styles
			// stored in cyanTheme.itemPointedItemStyle and cyanTheme.itemPointedSelectedItemStyle.
			Brush darkMagentaBrush = CreateSolidBrush(Color.FromRgb(139, 0, 139));
			// cyanBrush (0,255,255) is the cyan used for highlighted blocks. Lines 36, 968 and 1214
			// also depend on it: line 36 takes the same object, and lines 968 and 1214 cast it to
			// SolidColorBrush and read its colour.
			Brush cyanBrush = CreateSolidBrush(Color.FromRgb(0, 255, 255));
			// nearBlackBrush (26,26,26) is the text colour for the cyan blocks. tealBrush (0,128,128) is the
			// teal text colour of the 13-size blocks and the border colour of the styles stored in
			// cyanTheme.itemStyle and cyanTheme.itemSelectedItemStyle.
			Brush nearBlackBrush = CreateSolidBrush(Color.FromRgb(26, 26, 26));
			Brush tealBrush = CreateSolidBrush(Color.FromRgb(0, 128, 128));
			Brush magentaBrush = CreateSolidBrush(Color.FromRgb(255, 0, 255));
			// lightGrayBrush (211,211,211) is the light grey used for nearly every border and line. Every
			// style holds this same object, so any change made to it reaches all of them at once.
			// darkGrayBrush (169,169,169) is a mid grey used only as text colour in the styles stored in
			// cyanTheme.monthPaddingDaysStyle and cyanTheme.monthPaddingDaysHeaderStyle.
			Brush lightGrayBrush = CreateSolidBrush(Color.FromRgb(211, 211, 211));
			Brush darkGrayBrush = CreateSolidBrush(Color.FromRgb(169, 169, 169));
			// This Color repeats cyanBrush's RGB by value rather than reading it from cyanBrush. If the
			// colour on line 28 is changed, this line must be changed with it, or the "now"
			// brushes will drift from the cyan blocks.
			Color cyanColor = Color.FromRgb(0, 255, 255);
			// Both gradient stops carry cyanColor's RGB. Only the alpha changes, from 0 (fully
			// transparent) to 130 of 255, which is about 51% opaque. So the fill fades in cyan
			// without shifting hue. The third argument, 0.0, is passed to Utilities.CreateGradient
			// unchanged, and this file does not show how it is used.
			Brush timetableNowFillBrush = Utilities.CreateGradient(Color.FromArgb(0, cyanColor.R, cyanColor.G, cyanColor.B), Color.FromArgb(130, cyanColor.R, cyanColor.G, cyanColor.B), 0.0);
			// This is the same object as cyanBrush, not a copy, because brushes are reference types.
			Brush nowBrush = cyanBrush;
			// Built with the same arguments as timetableNowFillBrush on line 35, but it is a separate
			// object. The timetable style uses the first object and the three timeline styles use
			// this one.
			Brush timelineNowFillBrush = Utilities.CreateGradient(Color.FromArgb(0, cyanColor.R, cyanColor.G, cyanColor.B), Color.FromArgb(130, cyanColor.R, cyanColor.G, cyanColor.B), 0.0);
			// Month view settings, stored in cyanTheme.month.
			Style style = new Style(typeof(MonthSettings));
			// The two enum values are combined with a bitwise OR, so the month header is given
			// both the Title and the MonthButtons flags. Another flag would be added with a
			// further OR.
			style.Setters.Add(new System.Windows.Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.ShowDayOfWeekProperty, true));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// The main header height of 24 equals the value set for
			// MonthRangeSettings.HeaderHeight, WeekRangeSettings.TimePeriodHeaderHeight, the
			// timetable main and sub header sizes and each TimelineSettings.Size. Changing one of
			// them does not change the others.
			style.Setters.Add(new System.Windows.Setter(MonthSettings.MainHeaderHeightProperty, 24));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.SubHeaderHeightProperty, 16));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 16));
			// TitleFormat takes the text for id 22789 through LZJ.J. The month-range settings use
			// the same id for their TitleFormat.
			style.Setters.Add(new System.Windows.Setter(MonthSettings.TitleFormatProperty, LZJ.J(22789)));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// The week header format id 22689 is also used by the week-range settings.
			// WeekHeaderStyle is None here, and the week-range settings set WeekHeaderPosition to
			// the same MonthWeekHeaderStyle.None.
			style.Setters.Add(new System.Windows.Setter(MonthSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// With leading and trailing week counts both 0, no extra week rows are requested
			// before or after the month. Padding days are still shown, because ShowPaddingDays is
			// true above.
			style.Setters.Add(new System.Windows.Setter(MonthSettings.LeadingWeekCountProperty, 0));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.TrailingWeekCountProperty, 0));
			style.Setters.Add(new System.Windows.Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			// Sealing locks the Style. Any later Setters.Add on it throws
			// InvalidOperationException, so every setter of a block has to be added before this
			// call.
			style.Seal();
			// The field keeps a reference to this Style object. Assigning a new Style to the local
			// `style` in the next block does not touch what is stored here.
			cyanTheme.month = style;
			// Stored in cyanTheme.monthStyle: 12-size dark text on near-white, with a 1-unit margin all round and
			// no border. The content margin of 0,0,1,1 pulls the content in by one unit on the
			// right and bottom only.
			style = new Style(typeof(CalendarStyle));
			// Each CalendarStyle block sets the same full list of properties itself and none uses
			// BasedOn. A value meant to change across the theme, such as FontWeight, has to be
			// changed in every block that sets it.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// A Thickness with one argument applies it to all four sides. The four-argument form
			// used on the next line is ordered left, top, right, bottom.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0, 0.0, 1.0, 1.0)));
			// The border thickness is 0 on all sides, yet BorderBrush and all four side brushes
			// are still set. If a thickness is later added here, the light grey brushes take
			// effect without further edits.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// Background and FillBrush are the same backgroundBrush object. A style that needs a
			// different fill from its background must be given a separate brush.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.monthStyle = style;
			// Stored in cyanTheme.monthHeaderStyle: 16-size white text on blue, with no margin, no content margin and
			// no border. The same look is used for the styles stored in cyanTheme.weekRangeHeaderStyle, cyanTheme.listViewHeaderStyle, cyanTheme.listViewGroupHeaderStyle and
			// cyanTheme.resourceViewHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			// This header uses largeFontSize with the white-on-blue pair. Its no-margin, no-border
			// setup is repeated in the later blue header blocks.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			// Margin and ContentMargin are both 0 here, unlike the 1-unit margin and 0,0,1,1
			// content margin of the style stored in monthStyle.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// Background and fill both use blueBrush, so the whole block is blue. The grey border
			// brushes have no visible effect here because the border thickness on line 90 is 0.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.monthHeaderStyle = style;
			// Stored in cyanTheme.monthSubHeaderStyle: 13-size teal text on near-white with no border. Foreground is added
			// last here. The order of setters does not matter because each setter targets a
			// different property.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			// headerFontSize (13) is used with teal text. The same pair returns in the sub-header
			// styles of the week-range, list and timetable views.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, tealBrush));
			style.Seal();
			cyanTheme.monthSubHeaderStyle = style;
			// Cell settings stored in cyanTheme.monthDaySettings. The block at line 350 (cyanTheme.weekRangeCellSettings) has identical values
			// but builds a separate Style object. The block at line 569 (cyanTheme.listViewCellSettings) differs only in
			// the first-day-of-month format.
			style = new Style(typeof(CellSettings));
			// All three format properties read id 22705. A change to one of these ids affects only
			// this CellSettings style, since the week-range and list blocks call LZJ.J on their
			// own.
			style.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			// The cell header sits at the top and is 20 high. That matches
			// WeekRangeSettings.DayNamesHeaderHeight and TimetableSettings.DayHeaderMinSize, which
			// are also 20.
			style.Setters.Add(new System.Windows.Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style.Setters.Add(new System.Windows.Setter(CellSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new System.Windows.Setter(CellSettings.RotateHeaderProperty, false));
			// ShowToday is true, and RotateHeader false keeps the header text horizontal.
			style.Setters.Add(new System.Windows.Setter(CellSettings.ShowTodayProperty, true));
			style.Seal();
			// This is the first of three CellSettings styles. The week-range and list blocks each
			// build a new one rather than reusing this object.
			cyanTheme.monthDaySettings = style;
			// Stored in cyanTheme.monthDaySettingsStyle: 12-size grid cell with a 1-unit border on every side.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Thickness order is left, top, right, bottom, so the -1 applies only to the right and
			// bottom. Together with the 1-unit border two lines below, it gives the overlap that
			// the later grid-cell comments refer to.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// A uniform border of 1 is drawn on every side with lightGrayBrush, the same object
			// that every side-brush setter of this block uses.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.monthDaySettingsStyle = style;
			// Stored in cyanTheme.monthDaySettingsHeaderStyle: 13-size header row with only a bottom line.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Thickness(0.0, 0.0, 0.0, 0.0) is the same value as Thickness(0.0). Both forms appear
			// in this method.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// Only the bottom side has thickness (0,0,0,1), so of the four side brushes only
			// BottomBorderBrush can show.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.monthDaySettingsHeaderStyle = style;
			// Stored in cyanTheme.monthPaddingDaysStyle: the same overlapping 1-unit grid cell as cyanTheme.monthDaySettingsStyle, but with mid-grey
			// text and transparent lines and fill.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// darkGrayBrush (169,169,169) makes padding-day text lighter than the textBrush used
			// by ordinary day cells.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, darkGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The same -1 right and bottom margin and 1-unit border as a normal day cell, so
			// padding days line up with the grid.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			// Brushes.Transparent is a shared, frozen brush from WPF, not a palette local, so it
			// cannot be modified. The Background stays backgroundBrush, so only line and fill are
			// hidden.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, Brushes.Transparent));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.Transparent));
			style.Seal();
			cyanTheme.monthPaddingDaysStyle = style;
			// Stored in cyanTheme.monthPaddingDaysHeaderStyle: mid-grey 13-size header with a bottom line and a 2-unit bottom
			// margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The header over padding days uses the same grey text as the padding cells
			// themselves.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, darkGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Unlike the other day-header rows, which have no margin, this one adds 2 units below
			// its bottom border line.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 2.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, Brushes.Transparent));
			// As with the padding cells, FillBrush is transparent while Background remains
			// near-white.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, Brushes.Transparent));
			style.Seal();
			cyanTheme.monthPaddingDaysHeaderStyle = style;
			// Stored in cyanTheme.monthSelectedElementsStyle: cyan grid cell with the same -1 right and bottom overlap as cyanTheme.monthDaySettingsStyle,
			// and near-black text.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The text is nearBlackBrush rather than textBrush. The two are slightly different
			// dark greys, (26,26,26) against (33,33,33).
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			// The border brushes stay light grey even though the body is cyan, so a selected cell
			// keeps grey outlines matching its neighbours.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// Background, line and fill are all the cyanBrush object, so every part of the block is
			// the same cyan.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Seal();
			cyanTheme.monthSelectedElementsStyle = style;
			// Stored in cyanTheme.monthSelectedElementsHeaderStyle: cyan 13-size header with only a bottom border.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			// The selected header uses headerFontSize with near-black text, like the other cyan
			// header styles.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// The bottom border line is light grey under a cyan body, because BorderThickness is
			// 0,0,0,1 and BottomBorderBrush is lightGrayBrush.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Seal();
			cyanTheme.monthSelectedElementsHeaderStyle = style;
			// Month-range settings, stored in cyanTheme.monthRange.
			style = new Style(typeof(MonthRangeSettings));
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.HeaderHeightProperty, 24));
			// Title and Buttons are combined with a bitwise OR, the same way as the month header
			// flags above.
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(0.0)));
			// Two months per row and two visible rows give 2 × 2 = 4 month slots. That equals
			// NumberOfMonths and ScrollInterval, both 4, as set here.
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			// ScrollInterval is 4, the same number as NumberOfMonths.
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.TitleFormatProperty, LZJ.J(22789)));
			// The title separator id 22710 is also used for WeekRangeSettings.TitleSeparator.
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
			style.Setters.Add(new System.Windows.Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			style.Seal();
			cyanTheme.monthRange = style;
			// Stored in cyanTheme.monthRangeStyle: the same as cyanTheme.monthStyle except that the content margin is 0 on every
			// side.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			// A content margin of 0 is the one difference from the style stored in monthStyle,
			// which uses 0,0,1,1.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.monthRangeStyle = style;
			// Stored in cyanTheme.monthRangeHeaderStyle: white text on blue at size 18, the largest in the method, with a
			// 1-unit margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			// This is the only setter that uses titleFontSize (18).
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, titleFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The 1-unit margin on all sides matches the style stored in monthRangeStyle. The
			// header stored in monthHeaderStyle has no margin.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// Background and fill are blue while LineBrush stays light grey. The border is 0, and
			// this file does not show where LineBrush is drawn.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.monthRangeHeaderStyle = style;
			// Week-range settings, stored in cyanTheme.weekRange.
			style = new Style(typeof(WeekRangeSettings));
			// The time-period header is 24 high and the day-names header 20. ReferenceHeaderHeight
			// is set to 0 a few lines below.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 24));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 20));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// Weekend grouping is on. GroupWeekendsTitleSeparator takes the text for id 22717.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, LZJ.J(22717)));
			// A Setter whose value is null gives the property an explicit null from the style.
			// That replaces any default the property's metadata holds.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.OddMonthsBrushProperty, null));
			// ReferenceHeaderHeight is 0, while the other two header heights in this style are 24
			// and 20.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.TitleFormatProperty, LZJ.J(22720)));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
			// With WeekPerRow, one visible column and five visible rows, five weeks are requested
			// on screen at once.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// The property is set with a MonthWeekHeaderStyle value, the enum the month settings
			// use for WeekHeaderStyle.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			// The week-number header width of 16 equals the MonthSettings value.
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 16));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
			style.Setters.Add(new System.Windows.Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			style.Seal();
			cyanTheme.weekRange = style;
			// Cell settings stored in cyanTheme.weekRangeCellSettings. The values are the same as cyanTheme.monthDaySettings at line 124, but
			// this is a separate Style object.
			style = new Style(typeof(CellSettings));
			style.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.HeaderPositionProperty, Position.Top));
			// The same header size of 20 as the month CellSettings.
			style.Setters.Add(new System.Windows.Setter(CellSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new System.Windows.Setter(CellSettings.RotateHeaderProperty, false));
			style.Setters.Add(new System.Windows.Setter(CellSettings.ShowTodayProperty, true));
			style.Seal();
			cyanTheme.weekRangeCellSettings = style;
			// Stored in cyanTheme.weekRangeCellSettingsStyle: the same values as cyanTheme.monthDaySettingsStyle, the 12-size grid cell with the -1 right
			// and bottom overlap.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The same -1 right and bottom margin as the month day cells, with a full 1-unit
			// border.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.weekRangeCellSettingsStyle = style;
			// Stored in cyanTheme.weekRangeCellSettingsHeaderStyle: the same values as cyanTheme.monthDaySettingsHeaderStyle, a 13-size row with only a bottom border.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// A zero margin with only a bottom border, the same as the month day-header row.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.weekRangeCellSettingsHeaderStyle = style;
			// Stored in cyanTheme.weekRangeStyle: like cyanTheme.monthStyle but with no outer margin. It keeps the 0,0,1,1 content
			// margin and has no border.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Margin 0 with content margin 0,0,1,1, so the content is inset by one unit on the
			// right and bottom only.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0, 0.0, 1.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.weekRangeStyle = style;
			// Stored in cyanTheme.weekRangeHeaderStyle: 16-size white on blue, like cyanTheme.monthHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			// A white-on-blue header at largeFontSize. Its values are the same as the month
			// header's.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.weekRangeHeaderStyle = style;
			// Stored in cyanTheme.weekRangeSubHeaderStyle. The block at line 475 (cyanTheme.weekRangeWeekHeaderStyle) sets exactly the same values into a
			// separate Style object. Changing one does not change the other.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Teal text on the near-white background with no border.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.weekRangeSubHeaderStyle = style;
			// Builds the style stored in weekRangeWeekHeaderStyle: 13-size teal text on
			// near-white, with margin, content margin and border all 0.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The teal foreground matches the style stored in weekRangeSubHeaderStyle.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			// After this store, the week-range header styles are complete. The blocks that follow
			// build the week-range selection styles.
			cyanTheme.weekRangeWeekHeaderStyle = style;
			// Stored in cyanTheme.weekRangeSelectedElementsStyle: cyan grid cell with the -1 right and bottom overlap, like cyanTheme.monthSelectedElementsStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The -1 right and bottom overlap and 1-unit border, as for the other selected grid
			// cells.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// Background, line and fill all use the shared cyanBrush object.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Seal();
			cyanTheme.weekRangeSelectedElementsStyle = style;
			// Stored in cyanTheme.weekRangeSelectedElementsHeaderStyle: cyan 13-size header with only a bottom border, like cyanTheme.monthSelectedElementsHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Near-black text over cyan for the selected week-range header row.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Seal();
			cyanTheme.weekRangeSelectedElementsHeaderStyle = style;
			// List view settings, stored in cyanTheme.listView.
			style = new Style(typeof(ListViewSettings));
			// Each list cell covers one Day unit.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			// Snapping is off, but SnapUnit (Second) and SnapUnitCount (1) are still set further
			// down.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.EnableSnappingProperty, false));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.FreeDragProperty, false));
			// GroupHeaderSize is 0 and ShowGroupHeader is false further down, so both values leave
			// the group header without space.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.GroupHeaderSizeProperty, 0));
			// Header and HeaderPerCell are combined with a bitwise OR, so both header kinds are
			// requested.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			// ItemOrientation and Orientation are both Horizontal.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			// NumberOfCells is 14 and VisibleCells 7, so 14 / 7 = 2 widths of visible cells.
			// ScrollStep is 1.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.NumberOfCellsProperty, 14));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.OddWeeksBrushProperty, null));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			// RotateGroupHeaderTexts is true while RotateHeaderTexts is false. The group header
			// itself is switched off in this style.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.ScrollStepProperty, 1));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.ShowGroupHeaderProperty, false));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.SnapUnitCountProperty, 1));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// The list title format takes the text for id 22821 through LZJ.J.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.TitleFormatProperty, LZJ.J(22821)));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.VisibleCellsProperty, 7));
			// The list header size is 36, larger than the 24 used for the other main headers in
			// this theme.
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.HeaderSizeProperty, 36));
			style.Setters.Add(new System.Windows.Setter(ListViewSettings.VisibleColumnsProperty, 1));
			style.Seal();
			cyanTheme.listView = style;
			// Cell settings stored in cyanTheme.listViewCellSettings. The first-day-of-month format uses id 22844, while
			// the other two formats keep 22705 as in cyanTheme.monthDaySettings and cyanTheme.weekRangeCellSettings.
			style = new Style(typeof(CellSettings));
			// Only FirstDayOfMonthFormat differs from the month and week-range CellSettings. Every
			// other value here matches those styles.
			style.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22844)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			style.Setters.Add(new System.Windows.Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style.Setters.Add(new System.Windows.Setter(CellSettings.HeaderSizeProperty, 20));
			style.Setters.Add(new System.Windows.Setter(CellSettings.RotateHeaderProperty, false));
			style.Setters.Add(new System.Windows.Setter(CellSettings.ShowTodayProperty, true));
			style.Seal();
			cyanTheme.listViewCellSettings = style;
			// Stored in cyanTheme.listViewCellSettingsStyle: a 1-unit border on all sides, with only the right margin at -1.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The -1 is on the right side only (0,0,-1,0). List cells overlap only their right
			// neighbour, while month and week-range cells also overlap downward.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// A full 1-unit border on every side, with light grey brushes.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.listViewCellSettingsStyle = style;
			// Stored in cyanTheme.listViewCellSettingsHeaderStyle: 13-size row with only a bottom border, like cyanTheme.monthDaySettingsHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// The cell header row keeps only a bottom line (0,0,0,1).
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.listViewCellSettingsHeaderStyle = style;
			// Stored in cyanTheme.listViewStyle: a full 1-unit border with no outer margin, so neighbouring borders
			// do not overlap. The content is inset one unit on the right and bottom.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// With no outer margin and a full border, neighbouring borders do not overlap. Content
			// is inset by the 0,0,1,1 content margin.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0, 0.0, 1.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.listViewStyle = style;
			// Stored in cyanTheme.listViewHeaderStyle: 16-size white on blue, like cyanTheme.monthHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// The list header uses the same blue Background and FillBrush as the month header.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.listViewHeaderStyle = style;
			// Stored in cyanTheme.listViewSubHeaderStyle: 13-size teal text on near-white with no border, like cyanTheme.monthSubHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The list sub-header uses teal text, like the month sub-header.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.listViewSubHeaderStyle = style;
			// Stored in cyanTheme.listViewGroupHeaderStyle: 16-size white on blue, like cyanTheme.monthHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// The group header gets the same blue look, even though ShowGroupHeader is false in
			// the list settings.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.listViewGroupHeaderStyle = style;
			// Stored in cyanTheme.listViewSelectedElementsStyle: cyan grid cell with the -1 right and bottom overlap, like cyanTheme.monthSelectedElementsStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The same -1 right and bottom overlap as the month selection. The list cell style
			// itself uses -1 on the right only.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Seal();
			cyanTheme.listViewSelectedElementsStyle = style;
			// Stored in cyanTheme.listViewSelectedElementsHeaderStyle: cyan 13-size header with only a bottom border, like cyanTheme.monthSelectedElementsHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// The cyan header uses the shared cyanBrush for background, line and fill.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Seal();
			cyanTheme.listViewSelectedElementsHeaderStyle = style;
			// Timetable settings, stored in cyanTheme.timetable.
			style = new Style(typeof(TimetableSettings));
			// Collisions and day items are enabled, while snapping is turned off on the next
			// lines.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.EnableCollisionsProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.EnableDayItemsProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.EnableSnappingProperty, false));
			// EndTime is set here and StartTime (0) near the end of this block. Check both lines
			// when changing the time range.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.EndTimeProperty, 1440));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// GeneralFormat uses id 22748 and HeaderDateFormat uses id 22859. These ids are used
			// only in this style.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.GeneralFormatProperty, LZJ.J(22748)));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.GroupHoursProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.HeaderDateFormatProperty, LZJ.J(22859)));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ItemOffsetProperty, 0));
			// MaxAllDayItems is 4.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.NJ, 20));
			// MinItemSize 15 equals ResourceViewSettings.MinItemSize.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.MinItemSizeProperty, 15));
			// Minutes are formatted with MinuteFormat.LeadingZero.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// NowBrush is the cyanBrush object itself, while NowFillBrush is the brush built from
			// alpha 0 to 130 on line 35. Both follow the cyan of line 28 only if line 34 is kept
			// equal to it.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.NowBrushProperty, nowBrush));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.NowFillBrushProperty, timetableNowFillBrush));
			// The timetable runs vertically, while the list view is set to Horizontal.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ReverseGroupingProperty, false));
			// Both header and timeline texts are rotated.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ScrollStepProperty, 1));
			// SecondTimelineOffset is 1, and the position set on the next lines is
			// IxvoTran.Alignment.None.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			// Alignment is written fully qualified, as IxvoTran.Alignment, instead of relying on
			// the using directives.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.SecondTimelinePositionProperty, IxvoTran.Alignment.None));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowAMProperty, false));
			// ShowCurrentTime is false here, yet NowBrush and NowFillBrush are set above. The
			// three TimelineSettings styles set ShowCurrentTime to true.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowDayHeaderProperty, false));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.BJ, false));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowItemSpansProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.GJ, false));
			// Padding and work time are both shown. The work-time hours are set a few lines below.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowPaddingProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ShowWorkTimeProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.SnapUnitCountProperty, 1));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.StartTimeProperty, 0));
			// TwelveHourFormat is true, while ShowAM is false above.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// FromHours(17.0) is 17:00 and FromHours(8.0) is 08:00, a 9-hour work span. These are
			// TimeSpan values, unlike the plain numbers used for StartTime and EndTime.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17.0)));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8.0)));
			// CellSize is 25 here. The resource view sets its CellSize to 50.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.CellSizeProperty, 25));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.AJ, 20));
			// Main and sub header sizes are both 24, and TimelineSize is 45.
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.MainHeaderSizeProperty, 24));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			style.Setters.Add(new System.Windows.Setter(TimetableSettings.TimelineSizeProperty, 45));
			style.Seal();
			// This completes the timetable settings. The CalendarStyle blocks that follow build
			// the timetable look.
			cyanTheme.timetable = style;
			// Stored in cyanTheme.timetableCellStyle: a full 1-unit border with no margin and no overlap. The style
			// stored in cyanTheme.timetableWorkTimeCellStyle at line 904 has the same values.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// A zero margin with a full 1-unit border, so these cells do not overlap their
			// neighbours.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.timetableCellStyle = style;
			// Stored in cyanTheme.timetableStyle: a full 1-unit border with a 2-unit content margin, so the content
			// sits 2 units in from every edge.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			// A 2-unit content margin on every side, with a full 1-unit border.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.timetableStyle = style;
			// Stored in cyanTheme.timetableHeaderStyle: 16-size white on blue with a 2-unit content margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			// The blue header gets the same 2-unit content margin as the timetable body style,
			// with no border.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.timetableHeaderStyle = style;
			// Stored in cyanTheme.timetableSubHeaderStyle: 13-size teal with a 2-unit content margin and no border.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, headerFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			// A teal sub-header with a 2-unit content margin and no border.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.timetableSubHeaderStyle = style;
			// Stored in cyanTheme.timetableWorkTimeCellStyle: the same values as cyanTheme.timetableCellStyle, but a separate Style object.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// A full 1-unit border and zero margins, as in the style stored in timetableCellStyle.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.timetableWorkTimeCellStyle = style;
			// Stored in cyanTheme.timetableTimelineStyle: 16-size white on blue with a 2-unit content margin, like cyanTheme.timetableHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			// The timeline column is white on blue with a 2-unit content margin, matching the
			// timetable header.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(2.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.timetableTimelineStyle = style;
			// Stored in cyanTheme.timetableSelectedElementsStyle: grid cell with the -1 right and bottom overlap and a translucent
			// cyan body.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Near-black text is drawn over the translucent cyan.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The same -1 right and bottom overlap and full border as the other selected grid
			// cells.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0, 0.0, -1.0, -1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// The explicit cast throws InvalidCastException if cyanBrush is not a SolidColorBrush.
			// Line 28 must therefore keep producing a solid brush. Reading the colour back from
			// cyanBrush lets the tint follow line 28 without repeating its RGB.
			SolidColorBrush timetableSelectionCyan = (SolidColorBrush)cyanBrush;
			// Alpha 150 of 255 is about 59% opaque, with cyanBrush's RGB. Background, line and fill
			// each get their own new brush object with the same colour.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(150, timetableSelectionCyan.Color.R, timetableSelectionCyan.Color.G, timetableSelectionCyan.Color.B))));
			// With cyanBrush's colour 0,255,255, FromArgb(150, 0, 255, 255) gives ARGB
			// 150,0,255,255, cyan at reduced opacity.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(150, timetableSelectionCyan.Color.R, timetableSelectionCyan.Color.G, timetableSelectionCyan.Color.B))));
			// Each of the three setters gets its own new SolidColorBrush. Changing one of them
			// later does not change the other two.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(150, timetableSelectionCyan.Color.R, timetableSelectionCyan.Color.G, timetableSelectionCyan.Color.B))));
			style.Seal();
			cyanTheme.timetableSelectedElementsStyle = style;
			// Item settings, stored in cyanTheme.item.
			style = new Style(typeof(ItemSettings));
			// CapIncompleteSegments is false.
			style.Setters.Add(new System.Windows.Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.W, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.HeaderSizeProperty, 20));
			// MoveBandSize is 5 and ResizeBandSize 0.
			style.Setters.Add(new System.Windows.Setter(ItemSettings.MoveBandSizeProperty, 5));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ResizeBandSizeProperty, 0));
			// The four-argument Thickness(2.0, 2.0, 2.0, 2.0) is equal to Thickness(2.0).
			style.Setters.Add(new System.Windows.Setter(ItemSettings.PaddingProperty, new Thickness(2.0, 2.0, 2.0, 2.0)));
			// Item Size is 18 and HeaderSize is 20.
			style.Setters.Add(new System.Windows.Setter(ItemSettings.SizeProperty, 18));
			// Both the item effect and the more-items cue are off, while continuation arrows are
			// on.
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ShowItemEffectProperty, false));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ItemsVisibleProperty, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.V, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ShowMoreItemsCueProperty, false));
			// Recurrence, recurrence-exception and reminder icons are all shown.
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.ShowReminderIconsProperty, true));
			// UseExtendedStyles is true.
			style.Setters.Add(new System.Windows.Setter(ItemSettings.UseExtendedStylesProperty, true));
			style.Setters.Add(new System.Windows.Setter(ItemSettings.J, true));
			style.Seal();
			cyanTheme.item = style;
			// Stored in cyanTheme.itemStyle: white text on the 139,0,139 background with teal (tealBrush) borders
			// and line. This is the only use of darkMagentaBrush.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Items keep a 1-unit margin on every side instead of the -1 overlap used by grid
			// cells.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			// Teal border brushes on all four sides, with a 1-unit border.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, tealBrush));
			// The FillBrush setter comes before LineBrush here, which is the reverse of most
			// blocks.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, darkMagentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, darkMagentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, tealBrush));
			style.Seal();
			cyanTheme.itemStyle = style;
			// Stored in cyanTheme.itemSelectedItemStyle: near-black text on cyan with teal borders and line, and a 1-unit
			// margin all round.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Near-black text on cyan marks the selected item.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, tealBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, tealBrush));
			// Background and fill are the shared cyanBrush object, the same one behind the month,
			// week-range and list selections.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, tealBrush));
			style.Seal();
			cyanTheme.itemSelectedItemStyle = style;
			// Stored in cyanTheme.itemPointedItemStyle: white text on cyan with 255,0,255 borders and line. The style
			// stored in cyanTheme.itemPointedSelectedItemStyle at line 1063 uses the same colours but near-black text.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// White text on cyan for the item under the pointer.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			// All four sides, BorderBrush and LineBrush use magentaBrush.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, magentaBrush));
			style.Seal();
			cyanTheme.itemPointedItemStyle = style;
			// Stored in cyanTheme.itemPointedSelectedItemStyle: like cyanTheme.itemPointedItemStyle but with nearBlackBrush text.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// nearBlackBrush text, the one value that differs from the style stored in
			// itemPointedItemStyle.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, magentaBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, cyanBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, magentaBrush));
			style.Seal();
			cyanTheme.itemPointedSelectedItemStyle = style;
			// Resource view settings, stored in cyanTheme.resourceView.
			style = new Style(typeof(ResourceViewSettings));
			// Snapping is enabled here, unlike the list and timetable settings, with SnapUnit
			// Second and SnapUnitCount 1.
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.EnableSnappingProperty, true));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.P, LineStyle.Dotted));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Second));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.TimelinesProperty, 2));
			// ViewStyle is Lanes and LaneSize is 26, set two lines below.
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.TickSizeProperty, 7));
			// CellSize is 50, twice the timetable's 25.
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.CellSizeProperty, 50));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.LaneSizeProperty, 26));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			// The row header is 80 wide and one row is visible.
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.RowHeaderSizeProperty, 80));
			style.Setters.Add(new System.Windows.Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			style.Seal();
			cyanTheme.resourceView = style;
			// Stored in cyanTheme.resourceViewCalendarStyle: a full 1-unit border with no margin and no content margin.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// A full 1-unit border, with no margin and no content margin.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.resourceViewCalendarStyle = style;
			// Stored in cyanTheme.resourceViewHeaderStyle: 16-size white on blue, like cyanTheme.monthHeaderStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.resourceViewHeaderStyle = style;
			// Stored in cyanTheme.resourceViewCellStyle: left and bottom borders only (1,0,0,1). The style stored in cyanTheme.resourceViewWeekendStyle
			// at line 1173 has the same values as a separate object.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// Thickness(1.0, 0.0, 0.0, 1.0) draws only the left and bottom sides.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.resourceViewCellStyle = style;
			// Builds the style stored in resourceViewWeekendStyle. To give weekend cells their own
			// look, change the setters in this block. The cell style stored just above is not
			// affected.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, textBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1.0, 0.0, 0.0, 1.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			style.Seal();
			cyanTheme.resourceViewWeekendStyle = style;
			// Stored in cyanTheme.resourceViewSelectedElementsStyle: no border and a translucent cyan body, like cyanTheme.timetableSelectedElementsStyle without the -1
			// overlap and the border.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, normalFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, nearBlackBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			// Zero border thickness, so the light grey border brushes set below do not show.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			// Same cast and rule as line 968: cyanBrush must stay a SolidColorBrush, or this throws
			// InvalidCastException.
			SolidColorBrush resourceViewSelectionCyan = (SolidColorBrush)cyanBrush;
			// As in the timetable selection, FromArgb(150, R, G, B) with cyan's 0,255,255 gives
			// 150,0,255,255. A new brush is made for each of the three setters.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(150, resourceViewSelectionCyan.Color.R, resourceViewSelectionCyan.Color.G, resourceViewSelectionCyan.Color.B))));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(150, resourceViewSelectionCyan.Color.R, resourceViewSelectionCyan.Color.G, resourceViewSelectionCyan.Color.B))));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(150, resourceViewSelectionCyan.Color.R, resourceViewSelectionCyan.Color.G, resourceViewSelectionCyan.Color.B))));
			style.Seal();
			cyanTheme.resourceViewSelectedElementsStyle = style;
			// Timeline settings with a unit of one year, stored in cyanTheme.resourceViewTopTimelineSettings. The blocks at lines 1253
			// and 1286 repeat this with month and day units and their own format ids.
			style = new Style(typeof(TimelineSettings));
			// Format ids differ by level: 20798 for the year timeline, 22780 for the month
			// timeline and 14052 for the day timeline.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.FormatProperty, LZJ.J(20798)));
			// All three timeline styles share the cyanBrush object and the timelineNowFillBrush object,
			// so a change to either object shows in all three.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.NowBrushProperty, nowBrush));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.NowFillBrushProperty, timelineNowFillBrush));
			// ShowCurrentTime is true for each timeline level, while the timetable settings set it
			// to false.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			// The timeline size of 24 is also used by the month and day levels.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.SizeProperty, 24));
			// Unit Year with UnitCount 1. The month and day levels below keep UnitCount 1 and
			// change only the unit.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitCountProperty, 1));
			style.Seal();
			cyanTheme.resourceViewTopTimelineSettings = style;
			// Stored in cyanTheme.resourceViewTopTimelineSettingsStyle: 16-size white on blue, aligned left, with a 3-unit content margin
			// and no border. Line, fill and background are all blue.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			// HorizontalAlignment is Left while TextAlignment stays Center.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			// A 3-unit content margin on all sides, the largest content margin in this method.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			// LineBrush is blue here, matching the background.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.resourceViewTopTimelineSettingsStyle = style;
			// Timeline settings with a unit of one month, stored in cyanTheme.resourceViewMiddleTimelineSettings.
			style = new Style(typeof(TimelineSettings));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.FormatProperty, LZJ.J(22780)));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.NowBrushProperty, nowBrush));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.NowFillBrushProperty, timelineNowFillBrush));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.SizeProperty, 24));
			// Unit Month with UnitCount 1.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitCountProperty, 1));
			style.Seal();
			cyanTheme.resourceViewMiddleTimelineSettings = style;
			// Stored in cyanTheme.resourceViewMiddleTimelineSettingsStyle: the same values as cyanTheme.resourceViewTopTimelineSettingsStyle.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, blueBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			cyanTheme.resourceViewMiddleTimelineSettingsStyle = style;
			// Timeline settings with a unit of one day, stored in cyanTheme.resourceViewBottomTimelineSettings.
			style = new Style(typeof(TimelineSettings));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.FormatProperty, LZJ.J(14052)));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.NowBrushProperty, nowBrush));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.NowFillBrushProperty, timelineNowFillBrush));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.SizeProperty, 24));
			// Unit Day with UnitCount 1.
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			style.Setters.Add(new System.Windows.Setter(TimelineSettings.UnitCountProperty, 1));
			style.Seal();
			cyanTheme.resourceViewBottomTimelineSettings = style;
			// Stored in cyanTheme.resourceViewBottomTimelineSettingsStyle: like cyanTheme.resourceViewTopTimelineSettingsStyle and cyanTheme.resourceViewMiddleTimelineSettingsStyle except that the line brush is the grey lightGrayBrush
			// rather than blue.
			style = new Style(typeof(CalendarStyle));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ForegroundProperty, whiteBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.MarginProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.ContentMarginProperty, new Thickness(3.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0.0)));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LeftBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.TopBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.RightBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BottomBorderBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.BackgroundProperty, blueBrush));
			// This LineBrush is lightGrayBrush, while the two timeline styles above use blueBrush.
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.LineBrushProperty, lightGrayBrush));
			style.Setters.Add(new System.Windows.Setter(CalendarStyle.FillBrushProperty, blueBrush));
			style.Seal();
			// cyanTheme was assigned at the start, so an exception thrown by any step before this
			// line leaves it pointing at an instance that is only partly filled. Fields not yet
			// assigned keep their default values.
			cyanTheme.resourceViewBottomTimelineSettingsStyle = style;
		}
	}
}
