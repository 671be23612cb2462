/*
 * Builds the silver look for the calendar controls by filling one PredefinedTheme instance with
 * sealed WPF Style objects. CreateSilver first stores a new theme in silverTheme, then builds each
 * Style in turn, seals it and assigns it to one of the theme's fields. Styles targeting the
 * settings types (MonthSettings, CellSettings, MonthRangeSettings, WeekRangeSettings,
 * ListViewSettings, TimetableSettings, ResourceViewSettings, TimelineSettings, ItemSettings) carry
 * layout sizes, formats and behaviour switches. Styles targeting CalendarStyle carry fonts,
 * borders, alignment and brushes for each view's body, headers, cells, selections and items. A
 * frozen drop shadow and a few accent brushes are built once at the start and reused by several
 * styles further down. Every block keeps the same order: add all setters, call Seal, then assign,
 * because a sealed style accepts no new setters.
 */
using System;
using IxvoTran.Scheduling.Wpf;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace IxvoTran.Scheduling.Wpf
{
	internal sealed partial class PredefinedTheme : CalendarTheme
	{
		/// <summary>
		/// Runs straight through with no branches or loops, so each call builds a brand-new theme
		/// and brand-new Style objects and replaces whatever silverTheme held before. Because
		/// silverTheme is assigned before any style is built, an exception thrown by a setter or by
		/// Seal part way through leaves silverTheme pointing at a theme whose later fields were
		/// never filled. Nothing here reads the fields back; the method only writes them.
		/// </summary>
		private static void CreateSilver()
		{
			// silverTheme is created first so that each style below can be stored on it as soon as it
			// is sealed.
			silverTheme = new PredefinedTheme();

			// One DropShadowEffect is shared by the four item styles at the end of the method
			// (item, selected item, pointed item and pointed selected item), so every item state
			// casts the same shadow. ShadowDepth 2 sets how far the shadow is offset, BlurRadius 7
			// how soft its edge is, and the colour is fully opaque (alpha 255) with red 215, green
			// 215 and blue 225, a pale gray with a slight blue tint.
			DropShadowEffect shadow = new DropShadowEffect();
			shadow.ShadowDepth = 2;
			shadow.BlurRadius = 7;
			shadow.Color = Color.FromArgb(255, 215, 215, 225);
			// Freezing makes the effect unmodifiable, which lets the single instance be placed in
			// several sealed styles and read from any thread. Any property set on shadow after
			// this call would throw, so all of its values have to be set above this line.
			shadow.Freeze();

			// Only the R, G and B channels of accentColor are read below. Each fill brush rebuilds
			// the colour with its own alpha, so changing this one value recolours both fill
			// brushes. todayBrush and nowBrush are separate references to Brushes.Orange and would
			// not follow a change to accentColor.
			Color accentColor = Colors.Orange;
			Brush todayBrush = Brushes.Orange;
			// Built from two colours of the same hue: alpha 0, fully transparent, and alpha 130
			// out of 255, about 51 percent opaque, with 90 as the final argument. This one brush
			// object is reused by the month, week range and list view CellSettings styles and by
			// the timetable's NowFillBrush, so all four share it.
			Brush todayFillBrush = ControlExtensions.CreateTwoColorBrush(Color.FromArgb(0, accentColor.R, accentColor.G, accentColor.B), Color.FromArgb(130, accentColor.R, accentColor.G, accentColor.B), 90);
			Brush nowBrush = Brushes.Orange;
			// Uses the same two colours as todayFillBrush and differs only in its last argument, 0
			// instead of 90. nowBrush and nowFillBrush are read only by the three TimelineSettings
			// styles of the resource view near the end of the method.
			Brush nowFillBrush = ControlExtensions.CreateTwoColorBrush(Color.FromArgb(0, accentColor.R, accentColor.G, accentColor.B), Color.FromArgb(130, accentColor.R, accentColor.G, accentColor.B), 0);

			// Layout switches for the month view. The header flags are combined with a bitwise OR,
			// so the header carries both the title and the month buttons. Day-of-week names are
			// shown in single-letter form, padding days from neighbouring months are shown, and
			// the week header style is None.
			Style monthStyle = new Style(typeof(MonthSettings));
			monthStyle.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			monthStyle.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			monthStyle.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			monthStyle.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// Header heights and the week-numbers width are int literals, so the Setter boxes them
			// as Int32. WPF does not convert Setter values to the property type, so these
			// properties must be int-typed for the style to be accepted; a double written here
			// would be rejected rather than rounded. The main header is 22 high and the sub header
			// 17.
			monthStyle.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 22));
			monthStyle.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 17));
			monthStyle.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 17));
			// The title format string is the value returned by StringLookup.beu(1972). The month
			// range settings further down read the same lookup for their TitleFormat, so a month
			// title and a month range title are formatted alike.
			monthStyle.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, StringLookup.beu(1972)));
			monthStyle.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.SingleLetter));
			// The week header format comes from StringLookup.beu(1983), the same lookup the week
			// range settings use for their WeekHeaderFormat, so both views format week headers
			// from one string.
			monthStyle.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, StringLookup.beu(1983)));
			monthStyle.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// Leading and trailing week counts are both 0, so no extra weeks are requested before
			// or after the month's own weeks.
			monthStyle.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			monthStyle.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
			monthStyle.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			// After Seal the setter collection is read-only, and adding another setter to
			// monthStyle beyond this point would throw InvalidOperationException. That is why
			// every block in this method adds all of its setters first and seals last.
			monthStyle.Seal();
			silverTheme.month = monthStyle;

			// Body style for the month view: size 8.0 normal text in white, centred both
			// horizontally and vertically, a margin of 1 and a 1-wide gray border on all four
			// sides, and a diagonal two-colour background.
			Style style04 = new Style(typeof(CalendarStyle));
			// Every CalendarStyle in this method except the four that read beu(1098) takes its
			// family name from StringLookup.beu(1922). Each block builds its own FontFamily object
			// from that string rather than sharing one instance.
			style04.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			// Written as 8.0 so the value boxes as a double. Setter values are not converted, so a
			// plain 8 would box as Int32 and would only fit an int-typed property, not a
			// double-typed FontSize.
			style04.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style04.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style04.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style04.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// White foreground on a background that starts at pure white, so text drawn in this
			// style sits on a background of nearly the same colour.
			style04.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.White)));
			style04.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style04.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style04.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style04.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			style04.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness with one argument sets all four sides to that value, so this border is 1
			// wide on the left, top, right and bottom alike.
			style04.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style04.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Gray));
			// The start point (1,1) is the bottom-right corner and the end point (0,0) the
			// top-left corner of the unit box, so the gradient runs diagonally upward. Pure white
			// (255,255,255) is listed first and light blue-gray (230,230,240) second. The same
			// pair of points and colours is repeated for the month range, week range and list view
			// body styles.
			style04.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(1, 1), new Point(0, 0),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 230, 230, 240) })));
			style04.Seal();
			silverTheme.monthStyle = style04;

			// Header style for the month view: bold 11.0 text in dark gray 64,64,64, centred, no
			// margin or content margin, and a vertical gray gradient used as both Background and
			// FillBrush.
			Style style05 = new Style(typeof(CalendarStyle));
			style05.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style05.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style05.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style05.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style05.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style05.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style05.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style05.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness with four arguments is ordered left, top, right, bottom, so (0,0,1,1)
			// draws a 1-wide line only on the right and bottom edges. Neighbouring headers placed
			// side by side then show a single divider between them instead of a doubled one.
			style05.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style05.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style05.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style05.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style05.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The points (0.5,0) and (0.5,1) form a vertical line through the middle of the unit
			// box, from top centre to bottom centre. The first colour, 240,240,240, is the lighter
			// gray and the second, 192,192,192, the darker one.
			style05.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			// CreateEvenlySpacedGradientBrush is called a second time with the same arguments, so
			// FillBrush receives its own brush object with the same stops as Background rather
			// than a reference to it.
			style05.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style05.Seal();
			silverTheme.monthHeaderStyle = style05;

			// Sub header of the month view. It repeats the header's border, alignment and vertical
			// gradient, but uses normal weight and black text instead of bold dark gray, and sets
			// no FillBrush.
			Style style06 = new Style(typeof(CalendarStyle));
			style06.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style06.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style06.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style06.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style06.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style06.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style06.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style06.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style06.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style06.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style06.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style06.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style06.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style06.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style06.Seal();
			silverTheme.monthSubHeaderStyle = style06;

			// Cell settings for month day cells. All three formats read the same lookup,
			// beu(1930), so the first day of a month and the first day of a year are labelled like
			// any other day.
			Style style01 = new Style(typeof(CellSettings));
			style01.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(1930)));
			style01.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(1930)));
			style01.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(1930)));
			style01.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			// HeaderSize is 0 while HeaderPosition is Top and RotateHeader is false; the week
			// range and list view cell settings further down use 20 for the same property.
			style01.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 0));
			style01.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// Today is highlighted with the shared orange line brush and the half-transparent
			// orange fill brush built at the top of the method.
			style01.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			style01.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			style01.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, todayFillBrush));
			style01.Seal();
			silverTheme.monthDaySettings = style01;

			// Style for the month's day cells: size 8.0 black text aligned left, no margin and no
			// border width. Both the border brush and the background are alpha 0, fully
			// transparent, so whatever is drawn beneath the cell shows through.
			Style style02 = new Style(typeof(CalendarStyle));
			style02.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style02.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style02.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style02.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style02.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style02.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style02.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style02.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style02.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style02.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style02.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style02.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			// Color.FromArgb takes alpha first; with alpha 0 the red, green and blue zeros do not
			// matter, since the colour is fully transparent.
			style02.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style02.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style02.Seal();
			silverTheme.monthDaySettingsStyle = style02;

			// Day-number header inside each month cell: size 10.0, dark gray 64,64,64, centred, no
			// border width and a fully transparent background. The padding day header further down
			// differs from this style only in its foreground colour.
			Style style03 = new Style(typeof(CalendarStyle));
			style03.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style03.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style03.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style03.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style03.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style03.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style03.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style03.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style03.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style03.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			style03.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style03.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style03.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style03.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style03.Seal();
			silverTheme.monthDaySettingsHeaderStyle = style03;

			// Style for padding days, the days shown from neighbouring months. It repeats the
			// month day cell style value for value except for the border brush, which is Purple
			// here and transparent there; BorderThickness is 0 in both.
			Style style07 = new Style(typeof(CalendarStyle));
			style07.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style07.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style07.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style07.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style07.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style07.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style07.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style07.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style07.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style07.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style07.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style07.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style07.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			style07.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style07.Seal();
			silverTheme.monthPaddingDaysStyle = style07;

			// Header for padding days. It differs from the day-number header above only in its
			// foreground, 160,160,160 instead of 64,64,64, so padding-day numbers render lighter
			// than the month's own day numbers.
			Style style08 = new Style(typeof(CalendarStyle));
			style08.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style08.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style08.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style08.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style08.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style08.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 160, 160, 160))));
			style08.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style08.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style08.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style08.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			style08.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style08.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style08.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style08.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style08.Seal();
			silverTheme.monthPaddingDaysHeaderStyle = style08;

			// Selected elements in the month view: size 8.0 black text, centred, no border width
			// and an opaque light gray background of 220,220,220 that covers the cell content
			// beneath it.
			Style style09 = new Style(typeof(CalendarStyle));
			style09.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style09.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style09.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style09.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style09.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style09.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style09.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style09.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style09.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style09.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style09.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style09.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style09.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style09.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 220, 220, 220))));
			style09.Seal();
			silverTheme.monthSelectedElementsStyle = style09;

			// Header of selected month elements. Its background, 200,200,200, is one step darker
			// than the 220 used for the selected body, so a selected cell's header stays
			// distinguishable from the cell itself.
			Style style10 = new Style(typeof(CalendarStyle));
			style10.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style10.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style10.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style10.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style10.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style10.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style10.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style10.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style10.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style10.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style10.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style10.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style10.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style10.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 200, 200, 200))));
			style10.Seal();
			silverTheme.monthSelectedElementsHeaderStyle = style10;

			// Month range layout: two months per row and two visible rows give a 2 by 2 grid,
			// which matches NumberOfMonths 4. ScrollInterval is also 4, equal to the month count.
			// The header is 24 high and shows the title and the navigation buttons, combined as
			// flags with a bitwise OR.
			Style style11 = new Style(typeof(MonthRangeSettings));
			style11.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 24));
			style11.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// Spacing uses the left, top, right, bottom order, so each month gets 1 unit of space
			// only to its right and below it.
			style11.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(0, 0, 1, 1)));
			style11.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			style11.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			style11.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			style11.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, StringLookup.beu(1972)));
			// The title separator comes from StringLookup.beu(1933); the week range settings
			// further down use the same lookup for their TitleSeparator.
			style11.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, StringLookup.beu(1933)));
			style11.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			style11.Seal();
			silverTheme.monthRange = style11;

			// Body style for the month range. It repeats the month body style except for spacing:
			// margin 0 instead of 1, and a content margin of 1 only on the left and top instead of
			// 0.
			Style style12 = new Style(typeof(CalendarStyle));
			style12.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style12.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style12.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style12.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style12.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style12.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.White)));
			style12.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style12.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style12.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style12.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			// Content margin (1,1,0,0) is 1 on the left and top and 0 on the right and bottom.
			style12.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(1, 1, 0, 0)));
			style12.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style12.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Gray));
			style12.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(1, 1), new Point(0, 0),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 230, 230, 240) })));
			style12.Seal();
			silverTheme.monthRangeStyle = style12;

			// Header style for the month range. It repeats the month header style except for its
			// margin, (1,1,1,0), which leaves 1 unit on the left, top and right and nothing below,
			// so the header meets the content directly beneath it.
			Style style13 = new Style(typeof(CalendarStyle));
			style13.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style13.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style13.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style13.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style13.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style13.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style13.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1, 1, 1, 0)));
			style13.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style13.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style13.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style13.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style13.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style13.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style13.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style13.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style13.Seal();
			silverTheme.monthRangeHeaderStyle = style13;

			// Week range layout: WeekPerRow with 1 visible column and 5 visible rows, so five
			// weeks are listed one above the other. The time period header is 22 high, the
			// day-names header 18 high and the reference header 0, and day names are abbreviated.
			Style style14 = new Style(typeof(WeekRangeSettings));
			style14.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 22));
			style14.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 18));
			style14.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// Alternate months get different backgrounds: even months an opaque 225,225,225 gray,
			// odd months a fully transparent brush, so only every second month is tinted.
			style14.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, new SolidColorBrush(Color.FromArgb(255, 225, 225, 225))));
			// Weekends are grouped, and the text joining the grouped day titles comes from
			// StringLookup.beu(1937).
			style14.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			style14.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, StringLookup.beu(1937)));
			style14.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style14.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			style14.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// The week range title format comes from beu(1939), while its separator reuses
			// beu(1933) like the month range title.
			style14.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, StringLookup.beu(1939)));
			style14.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, StringLookup.beu(1933)));
			style14.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			style14.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			style14.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// This property takes a MonthWeekHeaderStyle value, the same enum type as the month
			// view's WeekHeaderStyle. The Setter value must be of the property's own type to be
			// accepted, so another enum with a member of the same name would not work here.
			style14.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			style14.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 16));
			style14.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, StringLookup.beu(1983)));
			style14.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			style14.Seal();
			silverTheme.weekRange = style14;

			// Body style for the week range. It repeats the month body style except that the
			// content margin is (0,0,1,1), 1 on the right and bottom only.
			Style style18 = new Style(typeof(CalendarStyle));
			style18.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style18.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style18.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style18.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style18.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style18.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.White)));
			style18.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style18.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style18.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style18.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			style18.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 1, 1)));
			style18.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style18.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Gray));
			style18.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(1, 1), new Point(0, 0),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 230, 230, 240) })));
			style18.Seal();
			silverTheme.weekRangeStyle = style18;

			// Header style for the week range: bold 11.0 dark gray text, a full 1-wide gray
			// border, and the vertical gray gradient as both Background and FillBrush.
			Style style19 = new Style(typeof(CalendarStyle));
			style19.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style19.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style19.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style19.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style19.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style19.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			// The bottom margin is -1, so the header extends one unit below its slot, which lets
			// its bottom border line up on top of the border of the row beneath it.
			style19.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			style19.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style19.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style19.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style19.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style19.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style19.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style19.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style19.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style19.Seal();
			silverTheme.weekRangeHeaderStyle = style19;

			// Sub header of the week range: normal weight black text, a full 1-wide gray border
			// and the vertical gray gradient as Background, with no FillBrush.
			Style style20 = new Style(typeof(CalendarStyle));
			style20.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style20.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style20.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style20.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style20.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style20.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style20.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style20.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style20.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style20.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style20.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style20.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style20.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style20.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style20.Seal();
			silverTheme.weekRangeSubHeaderStyle = style20;

			// Week header of the week range. Its values match the sub header style above one for
			// one, but it is a separate Style object stored in its own field, so either can be
			// changed without affecting the other.
			Style style21 = new Style(typeof(CalendarStyle));
			style21.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style21.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style21.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style21.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style21.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style21.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style21.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style21.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style21.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style21.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style21.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style21.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style21.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style21.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style21.Seal();
			silverTheme.weekRangeWeekHeaderStyle = style21;

			// Cell settings for the week range. The first day of a month uses its own format,
			// beu(1946), while the first day of a year and all other days use beu(1930). The
			// header is 20 high at the top of each cell, and today uses the shared orange brushes.
			Style style15 = new Style(typeof(CellSettings));
			style15.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(1946)));
			style15.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(1930)));
			style15.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(1930)));
			style15.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style15.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			style15.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			style15.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			style15.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			style15.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, todayFillBrush));
			style15.Seal();
			silverTheme.weekRangeCellSettings = style15;

			// Day cell style of the week range: size 8.0 black text aligned left, a full 1-wide
			// silver border and a fully transparent background.
			Style style16 = new Style(typeof(CalendarStyle));
			style16.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style16.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style16.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style16.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style16.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style16.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style16.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style16.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style16.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Right and bottom margins of -1 let each cell reach one unit past its slot on those
			// sides, so its 1-wide border lies over the border of the next cell and neighbours
			// share one line instead of two.
			style16.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			style16.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style16.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style16.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style16.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style16.Seal();
			silverTheme.weekRangeCellSettingsStyle = style16;

			// Header inside each week range cell: size 10.0, dark gray, placed at the top right of
			// the cell with 2 units of content margin on the right, no border width, and an opaque
			// 210,210,210 background.
			Style style17 = new Style(typeof(CalendarStyle));
			style17.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style17.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style17.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style17.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style17.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style17.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style17.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			// Content margin (0,0,2,0) keeps the right-aligned header text 2 units from the cell's
			// right edge; the other three sides are 0.
			style17.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 2, 0)));
			style17.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style17.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			style17.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style17.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style17.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Right));
			style17.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 210, 210, 210))));
			style17.Seal();
			silverTheme.weekRangeCellSettingsHeaderStyle = style17;

			// Selected elements in the week range: size 8.0 black text, a full 1-wide gray border
			// and an opaque 220,220,220 background. It uses the same -1 right and bottom margins
			// as the week range cell style, so a selected cell is laid out with the same overhang
			// as an unselected one.
			Style style22 = new Style(typeof(CalendarStyle));
			style22.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style22.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style22.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style22.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style22.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style22.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style22.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style22.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style22.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style22.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			style22.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style22.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style22.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style22.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 220, 220, 220))));
			style22.Seal();
			silverTheme.weekRangeSelectedElementsStyle = style22;

			// Header of selected week range elements. It keeps the cell header's layout (top
			// right, content margin 2 on the right), but has a 200,200,200 background instead of
			// 210 and a silver instead of purple border brush, still with no border width.
			Style style23 = new Style(typeof(CalendarStyle));
			style23.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style23.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style23.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style23.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style23.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style23.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style23.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			style23.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 2, 0)));
			style23.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style23.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style23.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style23.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			style23.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Right));
			style23.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 200, 200, 200))));
			style23.Seal();
			silverTheme.weekRangeSelectedElementsHeaderStyle = style23;

			// List view layout: cells are one day each, the list runs horizontally, 14 cells exist
			// and 7 are visible, so half the range is on screen at a time, and ScrollStep is 1.
			// The header combines the Header and HeaderPerCell flags and is 36 high.
			Style style24 = new Style(typeof(ListViewSettings));
			style24.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			// Snapping is disabled here although SnapUnit and SnapUnitCount are still set further
			// down (Second and 1); the snapping values take no part while EnableSnapping is false.
			style24.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			style24.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			style24.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, new SolidColorBrush(Color.FromArgb(255, 225, 225, 225))));
			style24.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, false));
			style24.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 24));
			style24.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			style24.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			style24.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			// null is a valid Setter value for a reference-type property. Odd weeks are left with
			// no brush at all while even weeks get an opaque 225,225,225 gray, which alternates
			// the week backgrounds.
			style24.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			style24.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			style24.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			style24.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			style24.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			// The group header is hidden, though its size (24) and text rotation (true) are set,
			// so turning ShowGroupHeader on later would use those values.
			style24.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, false));
			style24.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			style24.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			style24.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			style24.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// The list view title format is read from StringLookup.beu(1121); TotalLaneCount is 0
			// and VisibleColumns is 1.
			style24.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, StringLookup.beu(1121)));
			style24.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			style24.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 36));
			style24.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			style24.Seal();
			silverTheme.listView = style24;

			// Body style for the list view. It repeats the month body style except for black
			// instead of white text, so text here contrasts with the near-white diagonal gradient.
			Style style28 = new Style(typeof(CalendarStyle));
			style28.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style28.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style28.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style28.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style28.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style28.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style28.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style28.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style28.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style28.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			style28.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 0, 0)));
			style28.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style28.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Gray));
			style28.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(1, 1), new Point(0, 0),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 230, 230, 240) })));
			style28.Seal();
			silverTheme.listViewStyle = style28;

			// Header style for the list view: bold 10.0 dark gray text, a content margin of 1 on
			// the left and top, a border on the right and bottom only, and the vertical gray
			// gradient as both Background and FillBrush.
			Style style29 = new Style(typeof(CalendarStyle));
			style29.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style29.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style29.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style29.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style29.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style29.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style29.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style29.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(1, 1, 0, 0)));
			style29.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style29.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style29.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style29.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style29.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style29.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style29.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style29.Seal();
			silverTheme.listViewHeaderStyle = style29;

			// Sub header of the list view: normal weight black text with the same margins and
			// border as the header, on an opaque solid 211,211,211 background instead of a
			// gradient.
			Style style30 = new Style(typeof(CalendarStyle));
			style30.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style30.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style30.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style30.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style30.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style30.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style30.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style30.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(1, 1, 0, 0)));
			style30.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style30.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style30.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style30.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style30.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style30.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 211, 211, 211))));
			style30.Seal();
			silverTheme.listViewSubHeaderStyle = style30;

			// Group header of the list view. It matches the sub header style above in every value
			// except the background, which is the vertical gray gradient instead of the solid 211
			// gray.
			Style style31 = new Style(typeof(CalendarStyle));
			style31.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style31.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style31.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style31.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style31.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style31.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style31.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style31.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(1, 1, 0, 0)));
			style31.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style31.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style31.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style31.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style31.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style31.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style31.Seal();
			silverTheme.listViewGroupHeaderStyle = style31;

			// Cell settings for the list view. The first day of a month uses beu(1133), a
			// different lookup from the month view (beu(1930)) and the week range (beu(1946)),
			// while the other two formats use beu(1930). The header is 20 high at the top, and
			// today uses the shared orange brushes.
			Style style25 = new Style(typeof(CellSettings));
			style25.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(1133)));
			style25.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(1930)));
			style25.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(1930)));
			style25.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			style25.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			style25.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			style25.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			style25.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			style25.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, todayFillBrush));
			style25.Seal();
			silverTheme.listViewCellSettings = style25;

			// Cell style of the list view: size 8.0 black text aligned left, a silver border only
			// on the right and bottom, and a fully transparent background.
			Style style26 = new Style(typeof(CalendarStyle));
			style26.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style26.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style26.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style26.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style26.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style26.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style26.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style26.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style26.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style26.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			style26.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style26.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style26.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style26.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style26.Seal();
			silverTheme.listViewCellSettingsStyle = style26;

			// Header inside each list view cell: size 10.0 dark gray, centred, no border width and
			// an opaque 210,210,210 background. Unlike the week range cell header it is centred
			// rather than placed at the top right, and it has no content margin.
			Style style27 = new Style(typeof(CalendarStyle));
			style27.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style27.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style27.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style27.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style27.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style27.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style27.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			style27.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style27.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style27.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			style27.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style27.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style27.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style27.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 210, 210, 210))));
			style27.Seal();
			silverTheme.listViewCellSettingsHeaderStyle = style27;

			// Selected elements in the list view: size 8.0 black text, a full 1-wide gray border
			// and an opaque 220,220,220 background.
			Style style32 = new Style(typeof(CalendarStyle));
			style32.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style32.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style32.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style32.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style32.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style32.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style32.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style32.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style32.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The margin is -1 on the left and top, the opposite sides from the week range
			// selection (right and bottom), so the selection extends one unit up and to the left
			// over the right and bottom borders of the cells beside and above it.
			style32.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1, -1, 0, 0)));
			style32.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style32.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style32.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style32.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 220, 220, 220))));
			style32.Seal();
			silverTheme.listViewSelectedElementsStyle = style32;

			// Header of selected list view elements: 200,200,200 background, one step darker than
			// the 220 selection body, with a silver border brush and no border width.
			Style style33 = new Style(typeof(CalendarStyle));
			style33.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style33.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style33.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style33.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style33.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style33.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style33.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style33.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style33.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style33.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style33.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style33.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style33.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style33.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 200, 200, 200))));
			style33.Seal();
			silverTheme.listViewSelectedElementsHeaderStyle = style33;

			// Timetable behaviour and sizing. Items may collide, day items are enabled, snapping
			// is off, nothing expands on an item action, and up to 4 all-day items are allowed.
			// The general format comes from beu(1141) and the header date format from beu(1149).
			Style style34 = new Style(typeof(TimetableSettings));
			style34.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// 24 * 60 evaluates to 1440 and the StartTime further down, 0 * 60, to 0; written this
			// way they read as whole hours times 60, so if the properties count minutes the view
			// spans the full day from midnight to midnight.
			style34.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 24 * 60));
			style34.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			style34.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, StringLookup.beu(1141)));
			style34.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, StringLookup.beu(1149)));
			// The info header brush is opaque purple-toned 186,85,211, but ShowInfoHeader is false
			// further down, so this brush only takes effect if the info header is turned on.
			style34.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
			style34.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			style34.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			// MinColumnSize 20 and MinItemSize 15 set lower bounds on column and item size;
			// ItemOffset is 0.
			style34.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty, 20));
			style34.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			style34.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// The timetable's now brushes are the shared todayBrush and todayFillBrush, not
			// nowBrush and nowFillBrush, so the timetable uses the fill built with 90 as its last
			// argument.
			style34.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, todayBrush));
			style34.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, todayFillBrush));
			// Vertical orientation, with header texts and timeline texts rotated, and no reverse
			// grouping.
			style34.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			style34.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			style34.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			// A second timeline is configured with offset 1, but its position is Alignment.None.
			style34.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			style34.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
			style34.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, true));
			// ShowCurrentTime is false, so the now brushes set above are not used for a
			// current-time mark unless this is switched on.
			style34.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			style34.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty, false));
			style34.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty, false));
			style34.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			style34.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			style34.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			style34.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			style34.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0 * 60));
			// The twelve-hour format is on and ShowAM is true; minutes use a leading zero and are
			// also shown in hour headers.
			style34.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// TimeSpan.FromHours builds the work time as 08:00 to 17:00, a span of 9 hours;
			// ShowWorkTime is true, so this span is marked in the view.
			style34.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			style34.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			// Sizes: cells 25, column band 4, day header at least 20, info header 20, main and sub
			// headers 24 each, and the timeline 45 wide.
			style34.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 25));
			style34.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 4));
			style34.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			style34.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
			style34.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 24));
			style34.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			style34.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 45));
			style34.Seal();
			silverTheme.timetable = style34;

			// Body style for the timetable: size 8.0 black text, a full 1-wide silver border and
			// an opaque 240,240,240 background.
			Style style36 = new Style(typeof(CalendarStyle));
			style36.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style36.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style36.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style36.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style36.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style36.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style36.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style36.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style36.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style36.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style36.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style36.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style36.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Silver));
			style36.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
			style36.Seal();
			silverTheme.timetableStyle = style36;

			// Header style for the timetable: bold 10.0 dark gray text, a border on the right and
			// bottom only, and the vertical gray gradient as both Background and FillBrush.
			Style style37 = new Style(typeof(CalendarStyle));
			style37.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style37.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style37.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style37.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style37.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style37.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style37.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style37.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style37.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style37.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style37.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style37.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style37.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style37.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style37.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style37.Seal();
			silverTheme.timetableHeaderStyle = style37;

			// Sub header of the timetable: normal black 10.0 text with 2 units of content margin
			// on every side, no border width and a solid 211,211,211 background.
			Style style38 = new Style(typeof(CalendarStyle));
			style38.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style38.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style38.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style38.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style38.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style38.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style38.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style38.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			style38.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style38.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style38.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style38.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style38.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style38.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 211, 211, 211))));
			style38.Seal();
			silverTheme.timetableSubHeaderStyle = style38;

			// Timeline style of the timetable: bold 9.0 dark gray text with 2 units of content
			// margin, a border on the right and bottom, and a gray LineBrush.
			Style style40 = new Style(typeof(CalendarStyle));
			style40.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style40.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 9.0));
			style40.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style40.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style40.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style40.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style40.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style40.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			style40.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style40.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style40.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style40.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style40.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The points (0,0.5) and (1,0.5) form a horizontal line through the middle of the unit
			// box, so this gradient runs left to right, from 240 gray to 192 gray, unlike the
			// top-to-bottom header gradients.
			style40.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0, 0.5), new Point(1, 0.5),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style40.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Colors.Gray)));
			style40.Seal();
			silverTheme.timetableTimelineStyle = style40;

			// Work-time cell style: font from beu(1098), size 11.0 white text, a full 1-wide
			// silver border and a fully transparent background. The general cell style below
			// paints an opaque 240 gray instead, so the two kinds of cell differ in background.
			Style style39 = new Style(typeof(CalendarStyle));
			style39.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1098))));
			style39.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			style39.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style39.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style39.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style39.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.White)));
			style39.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			style39.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style39.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style39.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style39.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style39.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style39.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style39.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style39.Seal();
			silverTheme.timetableWorkTimeCellStyle = style39;

			// General cell style of the timetable: font from beu(1098), size 8.0 black text
			// aligned left, a full 1-wide silver border and an opaque 240,240,240 background.
			Style style35 = new Style(typeof(CalendarStyle));
			style35.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1098))));
			style35.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style35.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style35.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style35.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style35.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style35.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style35.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style35.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style35.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			style35.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style35.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style35.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style35.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
			style35.Seal();
			silverTheme.timetableCellStyle = style35;

			// Selected elements in the timetable: size 8.0 black text, a full 1-wide gray border
			// and a translucent gray background.
			Style style41 = new Style(typeof(CalendarStyle));
			style41.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style41.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style41.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style41.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style41.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style41.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style41.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style41.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style41.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style41.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style41.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style41.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style41.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			// Alpha 120 out of 255 is about 47 percent opaque, so the cells beneath a selection
			// stay visible. Color is a struct, so translucentGray is held by value; the resource
			// view selection style further down reads it again and wraps it in its own new brush.
			Color translucentGray = Color.FromArgb(120, 200, 200, 200);
			style41.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(translucentGray)));
			style41.Seal();
			silverTheme.timetableSelectedElementsStyle = style41;

			// Resource view behaviour and sizing: items in lanes, snapping on with a unit of one
			// day, a dotted grid, expandable rows with grouped row headers, nothing expanded on an
			// item action, and 2 timelines. Sizes are tick 7, cell 50, lane 26, minimum item 15,
			// row header 80, with 1 visible row.
			Style style47 = new Style(typeof(ResourceViewSettings));
			style47.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			style47.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			style47.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			style47.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
			style47.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			style47.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			style47.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
			style47.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 2));
			style47.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			style47.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 7));
			style47.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 50));
			style47.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			style47.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			style47.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 80));
			style47.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			style47.Seal();
			silverTheme.resourceView = style47;

			// Calendar style of the resource view: size 8.0 black text, a full 1-wide silver
			// border, an opaque 240 background, a left-to-right gray gradient as FillBrush and a
			// gray LineBrush.
			Style style48 = new Style(typeof(CalendarStyle));
			style48.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style48.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style48.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style48.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style48.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style48.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style48.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style48.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style48.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style48.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style48.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style48.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style48.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Silver));
			style48.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
			style48.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0, 0.5), new Point(1, 0.5),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style48.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Colors.Gray)));
			style48.Seal();
			silverTheme.resourceViewCalendarStyle = style48;

			// Header style of the resource view: size 9.0 normal dark gray text with 2 units of
			// content margin, a border on the right and bottom, a left-to-right gray gradient as
			// Background and a gray LineBrush.
			Style style49 = new Style(typeof(CalendarStyle));
			style49.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style49.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 9.0));
			style49.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style49.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style49.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style49.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style49.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style49.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			style49.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style49.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style49.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style49.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style49.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style49.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0, 0.5), new Point(1, 0.5),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style49.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Colors.Gray)));
			style49.Seal();
			silverTheme.resourceViewHeaderStyle = style49;

			// Cell style of the resource view: font from beu(1098), size 8.0 black text aligned
			// left, a silver border on the left and bottom only, (1,0,0,1) in left, top, right,
			// bottom order, and an opaque 240 background.
			Style style50 = new Style(typeof(CalendarStyle));
			style50.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1098))));
			style50.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style50.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style50.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style50.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style50.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style50.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style50.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style50.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style50.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style50.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style50.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			style50.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style50.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
			style50.Seal();
			silverTheme.resourceViewCellStyle = style50;

			// Weekend style of the resource view. It matches the cell style above in every value
			// except the background, which is fully transparent here, so weekend cells differ from
			// other cells only by not being filled.
			Style style51 = new Style(typeof(CalendarStyle));
			style51.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1098))));
			style51.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style51.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style51.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style51.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style51.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			style51.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			style51.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style51.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style51.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style51.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style51.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			style51.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Silver)));
			style51.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			style51.Seal();
			silverTheme.resourceViewWeekendStyle = style51;

			// Selected elements in the resource view: size 8.0 black text, no border width and the
			// same translucent gray as the timetable selection, wrapped in a new SolidColorBrush.
			Style style52 = new Style(typeof(CalendarStyle));
			style52.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style52.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			style52.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style52.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style52.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			style52.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			style52.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style52.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style52.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style52.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style52.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style52.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			style52.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style52.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(translucentGray)));
			style52.Seal();
			silverTheme.resourceViewSelectedElementsStyle = style52;

			// Top timeline of the resource view: one year per unit, 24 high, formatted with
			// beu(1104), and the current time shown with nowBrush and nowFillBrush.
			Style style53 = new Style(typeof(TimelineSettings));
			style53.Setters.Add(new Setter(TimelineSettings.FormatProperty, StringLookup.beu(1104)));
			style53.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			style53.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, nowFillBrush));
			style53.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			style53.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			style53.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			style53.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			style53.Seal();
			silverTheme.resourceViewTopTimelineSettings = style53;

			// Style for the top timeline: bold 10.0 dark gray text aligned left with 3 units of
			// content margin, a border on the right and bottom, the vertical gray gradient as
			// Background and FillBrush, and a gray LineBrush.
			Style style54 = new Style(typeof(CalendarStyle));
			style54.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style54.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style54.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style54.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style54.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style54.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style54.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style54.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			style54.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style54.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style54.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style54.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style54.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style54.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style54.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style54.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Gray));
			style54.Seal();
			silverTheme.resourceViewTopTimelineSettingsStyle = style54;

			// Middle timeline of the resource view: one month per unit, 24 high, formatted with
			// beu(1109), with the same current-time brushes as the top timeline.
			Style style55 = new Style(typeof(TimelineSettings));
			style55.Setters.Add(new Setter(TimelineSettings.FormatProperty, StringLookup.beu(1109)));
			style55.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			style55.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, nowFillBrush));
			style55.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			style55.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			style55.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			style55.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			style55.Seal();
			silverTheme.resourceViewMiddleTimelineSettings = style55;

			// Style for the middle timeline. Its values match the top timeline style one for one,
			// but it is a separate Style object in its own field, so the two can be changed
			// independently.
			Style style56 = new Style(typeof(CalendarStyle));
			style56.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style56.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style56.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style56.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style56.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style56.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style56.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style56.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			style56.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style56.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style56.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style56.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style56.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style56.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style56.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style56.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Gray));
			style56.Seal();
			silverTheme.resourceViewMiddleTimelineSettingsStyle = style56;

			// Bottom timeline of the resource view: one day per unit, 24 high, formatted with
			// beu(1114). With the year and month timelines above, the three levels step from year
			// to month to day, each 24 high, 72 in total if all three are shown.
			Style style57 = new Style(typeof(TimelineSettings));
			style57.Setters.Add(new Setter(TimelineSettings.FormatProperty, StringLookup.beu(1114)));
			style57.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			style57.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, nowFillBrush));
			style57.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			style57.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			style57.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			style57.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			style57.Seal();
			silverTheme.resourceViewBottomTimelineSettings = style57;

			// Style for the bottom timeline, again value for value the same as the top and middle
			// timeline styles but held as its own Style object.
			Style style58 = new Style(typeof(CalendarStyle));
			style58.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style58.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 10.0));
			style58.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style58.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style58.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style58.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style58.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style58.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			style58.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
			style58.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Gray)));
			style58.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style58.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style58.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			style58.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style58.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 240), Color.FromArgb(255, 192, 192, 192) })));
			style58.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Gray));
			style58.Seal();
			silverTheme.resourceViewBottomTimelineSettingsStyle = style58;

			// Item behaviour: default rendering with styled text and extended styles, visible
			// items, scaled clocks, continuation arrows, and recurrence, exception and reminder
			// icons. Incomplete segments are not capped, the item effect and the more-items cue
			// are off.
			Style style42 = new Style(typeof(ItemSettings));
			style42.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			style42.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			// Item sizes: header 20, item 18, move and resize bands 5 each, and 2 units of padding
			// on every side.
			style42.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			style42.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			style42.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 5));
			style42.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
			style42.Setters.Add(new Setter(ItemSettings.SizeProperty, 18));
			style42.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, false));
			style42.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, true));
			style42.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty, true));
			style42.Seal();
			silverTheme.item = style42;

			// Default item style: bold 9.0 dark gray text, centred, and a 1-wide border whose
			// sides differ, white on the left and top and gray on the right and bottom, so items
			// look lit from the top left. The background is a top-to-bottom gradient from
			// 230,230,240 to 190,190,200, and the fill is solid 190 gray.
			Style style43 = new Style(typeof(CalendarStyle));
			style43.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style43.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 9.0));
			style43.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style43.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style43.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style43.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style43.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style43.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style43.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style43.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style43.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style43.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style43.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Gray));
			// The per-side border brushes are set in addition to BorderBrush; the left and top
			// here are white and the right and bottom match BorderBrush.
			style43.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style43.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.White));
			style43.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.Gray));
			style43.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.Gray));
			style43.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 230, 230, 240), Color.FromArgb(255, 190, 190, 200) })));
			style43.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(255, 190, 190, 190))));
			// The line brush is built from the channels of Colors.Gray, first fully opaque (alpha
			// 255) and then fully transparent (alpha 0), with 0 as the last argument, so the line
			// fades out along the brush.
			style43.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ControlExtensions.CreateTwoColorBrush(Color.FromArgb(255, Colors.Gray.R, Colors.Gray.G, Colors.Gray.B), Color.FromArgb(0, Colors.Gray.R, Colors.Gray.G, Colors.Gray.B), 0)));
			// The frozen shadow from the top of the method; all four item styles below and above
			// reference this one instance.
			style43.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
			style43.Seal();
			silverTheme.itemStyle = style43;

			// Selected item style. It keeps the default item's font, borders, line brush and
			// shadow but uses a solid 240,240,240 background instead of the gradient and a 200
			// gray fill instead of 190.
			Style style44 = new Style(typeof(CalendarStyle));
			style44.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style44.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 9.0));
			style44.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style44.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style44.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style44.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style44.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style44.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style44.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style44.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style44.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style44.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style44.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Gray));
			style44.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style44.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.White));
			style44.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.Gray));
			style44.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.Gray));
			style44.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
			style44.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(255, 200, 200, 200))));
			style44.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ControlExtensions.CreateTwoColorBrush(Color.FromArgb(255, Colors.Gray.R, Colors.Gray.G, Colors.Gray.B), Color.FromArgb(0, Colors.Gray.R, Colors.Gray.G, Colors.Gray.B), 0)));
			style44.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
			style44.Seal();
			silverTheme.itemSelectedItemStyle = style44;

			// Pointed item style. Its gray borders use 144,144,144, lighter than Colors.Gray
			// (128,128,128) used by the default item, its background gradient runs from
			// 240,240,250 to 200,200,215, and its line brush fades the same 144 gray from opaque
			// to transparent.
			Style style45 = new Style(typeof(CalendarStyle));
			style45.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style45.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 9.0));
			style45.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style45.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style45.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style45.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style45.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style45.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style45.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style45.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style45.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style45.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style45.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 144, 144, 144))));
			style45.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style45.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.White));
			style45.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 144, 144, 144))));
			style45.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 144, 144, 144))));
			style45.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 240, 240, 250), Color.FromArgb(255, 200, 200, 215) })));
			// This fill goes through CreateSolidBrush instead of new SolidColorBrush as in the two
			// item styles above; the colour is 200 gray.
			style45.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateSolidBrush(Color.FromArgb(255, 200, 200, 200))));
			style45.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ControlExtensions.CreateTwoColorBrush(Color.FromArgb(255, 144, 144, 144), Color.FromArgb(0, 144, 144, 144), 0)));
			style45.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
			style45.Seal();
			silverTheme.itemPointedItemStyle = style45;

			// Pointed selected item style. It keeps the pointed item's 144 gray and white borders,
			// line brush and shadow, but paints a solid near-white 250,250,250 background and a
			// 210 gray fill.
			Style style46 = new Style(typeof(CalendarStyle));
			style46.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily(StringLookup.beu(1922))));
			style46.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 9.0));
			style46.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			style46.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			style46.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			style46.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
			style46.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			style46.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			style46.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			style46.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			style46.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			style46.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			style46.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 144, 144, 144))));
			style46.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			style46.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.White));
			style46.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 144, 144, 144))));
			style46.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 144, 144, 144))));
			style46.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 250, 250, 250))));
			style46.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateSolidBrush(Color.FromArgb(255, 210, 210, 210))));
			style46.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ControlExtensions.CreateTwoColorBrush(Color.FromArgb(255, 144, 144, 144), Color.FromArgb(0, 144, 144, 144), 0)));
			style46.Setters.Add(new Setter(CalendarStyle.EffectProperty, shadow));
			style46.Seal();
			// This is the last field assignment in the method; once it runs, every theme field
			// written here holds a sealed Style.
			silverTheme.itemPointedSelectedItemStyle = style46;
		}
	}
}
