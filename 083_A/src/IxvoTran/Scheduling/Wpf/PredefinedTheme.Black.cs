/*
 * Builds the dark variant of the predefined calendar theme in a single static pass. CreateBlack
 * first makes one shared font, a palette of frozen solid brushes and four font sizes. It then
 * walks through the views in turn (month, month range, week range, list, timetable, resource view
 * and items), giving each a Style for its settings type plus a group of CalendarStyle styles for
 * its parts, filled with setters that read the shared palette and sealed once complete. Everything
 * is written through the static blackTheme field, so that field is assigned first, and no Style
 * accepts setters after its Seal call.
 */
#nullable disable
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Defines the default appearance of the calendar views.
	/// </summary>
	internal sealed partial class PredefinedTheme : CalendarTheme
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its effect is to leave the static blackTheme
		/// holding a new PredefinedTheme whose style fields are all newly created and sealed. A
		/// second call builds another full set of brushes and styles rather than reusing the first,
		/// so code that kept a Style from an earlier call still holds that older object. The only
		/// ordering the body depends on is data flow: the palette, the font and the sizes must
		/// exist before the setters that reference them, and each Style must receive all its
		/// setters before its own Seal call.
		/// </summary>
		private static void CreateBlack()
		{
			// Assigned before anything else because every later statement writes its Style through
			// blackTheme. Moving this line further down would send those writes to whatever
			// instance the field held before, or raise a NullReferenceException while the field is
			// still null.
			blackTheme = new PredefinedTheme();
			
			// A single FontFamily instance is passed to the FontFamily setter of every
			// CalendarStyle built below, so changing the face name here restyles all views at
			// once. Giving one part a different face means replacing controlFont in that one
			// style's setter with its own FontFamily, leaving the others on the shared instance.
			FontFamily controlFont = new FontFamily("Verdana");
			
			// padd, grid and paddOpt are opaque light grays whose red, green and blue channels are
			// equal: 201, 212 and 190 (0xc9, 0xd4, 0xbe). They supply text and border colors
			// against the dark surfaces. padd is the general foreground and outer border color,
			// grid (the lightest) draws most cell and header lines, and paddOpt (the dimmest)
			// stands in for padd in the list view, the timetable frame and the middle and bottom
			// resource timelines.
			var padd = new SolidColorBrush(Color.FromArgb(0xff, 0xc9, 0xc9, 0xc9));
			var grid = new SolidColorBrush(Color.FromArgb(0xff, 0xd4, 0xd4, 0xd4));
			var paddOpt = new SolidColorBrush(Color.FromArgb(0xff, 0xbe, 0xbe, 0xbe));

			// background and fill are the two dark surfaces, gray levels 26 and 40. Main view
			// areas and cells mostly take background, while header bands, sub headers and
			// timelines take the slightly lighter fill; the fourteen-level difference between the
			// two is what sets headers apart from the body in this theme, so moving fill toward
			// background narrows that difference.
			var background = new SolidColorBrush(Color.FromArgb(0xff, 0x1a, 0x1a, 0x1a));
			var fill = new SolidColorBrush(Color.FromArgb(0xff, 0x28, 0x28, 0x28));

			// Warm accents for items, written with decimal channels. selectionBrush (242, 184, 75)
			// is the border, fill and line color of a normal item; hoverBrush (242, 207, 99) is a
			// normal item's background and the resource view's selection fill; snappedItemBrush
			// (255, 242, 140), the lightest of the three, is the background of selected and
			// pointed items. Decimal and hex literals produce the same byte, so 242 here is the
			// same value as the 0xf2 used by the inline selection brushes further down.
			var selectionBrush = new SolidColorBrush(Color.FromArgb(0xff, 242, 184, 75));
			var hoverBrush = new SolidColorBrush(Color.FromArgb(0xff, 242, 207, 99));
			var snappedItemBrush = new SolidColorBrush(Color.FromArgb(0xff, 255, 242, 140));
			// Alpha 0 makes this brush paint nothing whatever its color channels hold. It is set
			// explicitly wherever a part should let what lies behind it show, instead of leaving
			// the setter out, which would leave the property at whatever default value it was
			// registered with.
			var transparent = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
			// Colors.Red is a predefined opaque color. The brush made from it is the only red in
			// the theme and is reused as the today brush of all three cell settings styles and as
			// the now brush of the timetable and of each of the three resource view timelines.
			var todayBrush = new SolidColorBrush(Colors.Red);
			// Freezing makes each palette brush read-only: it can then be shared by many setters
			// and read from threads other than the one that created it, and WPF stops tracking it
			// for change notifications. Any attempt to change a frozen brush throws
			// InvalidOperationException, so a color change has to be made in the constructor call
			// above rather than by mutating the brush later. Brushes built inline inside
			// individual setters are separate objects and are not affected by these calls.
			padd.Freeze();
			grid.Freeze();
			paddOpt.Freeze();
			background.Freeze();
			fill.Freeze();
			selectionBrush.Freeze();
			hoverBrush.Freeze();
			snappedItemBrush.Freeze();
			grid.Freeze();
			transparent.Freeze();
			todayBrush.Freeze();

			// Font sizes are held in double locals so that each FontSize setter boxes a double.
			// Writing a bare literal such as 12 in the setter would box an int instead, and WPF
			// checks setter values against the property's registered type, where a boxed int is
			// not a valid value for a double property. The sizes run 12 for body text and cells
			// and 13 for sub headers, cell headers and selected-cell headers.
			double smallSize = 12.0;
			double primaryPlusOne = 13.0;
			// normalSize (16) is used by main headers, the list view group header and the
			// timelines; normalPlusOne (18) appears in one setter only, the month range header,
			// which makes that title the largest text in the theme.
			double normalSize = 16.0;
			double normalPlusOne = 18.0;

			// Settings for the month view, targeting MonthSettings rather than CalendarStyle:
			// these setters choose structure and formats, while the CalendarStyle styles that
			// follow choose fonts, brushes, borders and spacing. The header value combines two
			// enum members with a bitwise OR into one value that carries both bits, so adding or
			// removing a member changes which header elements are requested.
			blackTheme.month = new Style(typeof(MonthSettings));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// Heights and widths here are int literals and are boxed as int, so the MonthSettings
			// properties they target must be int-typed for the setters to be accepted. The 28 and
			// 24 pair recurs as the main and sub header sizes of the week range and timetable
			// settings, so keeping header bands the same height across views means editing those
			// values together.
			blackTheme.month.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
			// A .NET custom date format: MMMM is the full month name and yyyy the four-digit year,
			// separated by one space; the month name follows whatever culture the formatting call
			// uses. The month range title and the top resource timeline use the same string.
			blackTheme.month.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "MMMM yyyy"));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// This one-character week header format is the same string the week range settings
			// give their WeekHeaderFormat, so week headers in the two views read alike; changing
			// one without the other makes them differ.
			blackTheme.month.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "w"));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			// Seal locks the style: its setters can no longer be added, removed or changed, and
			// calling Setters.Add after this point throws InvalidOperationException. Every Style
			// in the method ends with the same call, so any new setter for a style has to be
			// placed before that style's Seal line.
			blackTheme.month.Seal();

			// Main CalendarStyle of the month view. Like every CalendarStyle in the method it sets
			// the shared font with normal stretch, style and weight; what varies from one
			// CalendarStyle to the next is size, brushes, borders, margins and alignment. Here the
			// month area draws size 12 padd text on the darkest surface, with fill as its fill
			// brush and a uniform one-unit padd border.
			blackTheme.monthStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			// TextAlignment places text inside the element, while VerticalAlignment and
			// HorizontalAlignment place the element within its slot. Every CalendarStyle in the
			// theme uses Left for HorizontalAlignment, and all but the four item styles center
			// their text; VerticalAlignment is Center in every header style and either Top or
			// Center elsewhere.
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			// Margin and ContentMargin are both zero for the month area. Header and cell styles
			// use a ContentMargin of 2, the resource timelines 3, and the resource view header the
			// uneven (16, 2, 2, 2), so this is the most compact setting in the group.
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.monthStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.monthStyle.Seal();

			// Main header band of the month view: size 16 padd text on fill, with a transparent
			// fill brush and a ContentMargin of 2 on every side.
			blackTheme.monthHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			// Thickness arguments run left, top, right, bottom, so (1, 1, 1, 0) gives the header a
			// border on three sides and none at the bottom, where the band meets the content below
			// it.
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			// FillBrush is set to the transparent brush rather than omitted, so the header carries
			// an explicit value for it instead of the property default; the month sub header and
			// the month range header do the same.
			blackTheme.monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			blackTheme.monthHeaderStyle.Seal();

			// Month sub header row: size 13 padd text on fill with a transparent fill brush. It
			// differs from the main header in its smaller text, its grid border brush instead of
			// padd, and the sides its border covers.
			blackTheme.monthSubHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			// Only the left and top edges get a border here. When boxes drawn this way sit side by
			// side, each shared edge is drawn once, by the box to its right or below it, instead
			// of once by each neighbor; the outermost right and bottom edges are left to whatever
			// surrounds the row.
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.monthSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			blackTheme.monthSubHeaderStyle.Seal();

			// Settings for individual month day cells, targeting CellSettings: a header of size 20
			// at the top of each cell, not rotated, and today highlighting off. The week range and
			// list view cell settings further down repeat these nine setters with the same values
			// but as separate Style objects, so editing one leaves the other two unchanged.
			blackTheme.monthDaySettings = new Style(typeof(CellSettings));
			// The three format values are fetched from StringLookup.beu by numeric key.
			// Month-start and year-start cells are given the same key and so receive the same
			// value, while general cells use a second key; all three cell settings styles in the
			// theme use these same two keys.
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			// HeaderSize 20 equals the item header size and the timetable's day header minimum and
			// info header sizes set later, so cell headers and item headers share one height
			// unless these values are changed separately.
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// ShowToday is false, yet TodayBrush (red) and TodayFillBrush (transparent) still
			// receive values, so both brushes are already defined in the style if ShowToday is
			// later set to true.
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			blackTheme.monthDaySettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			blackTheme.monthDaySettings.Seal();

			// Style for ordinary day cells: size 12 padd text, top-aligned, with a one-unit padd
			// border and ContentMargin 2. The background is the transparent brush, so the month
			// area's own background shows through each cell.
			blackTheme.monthDaySettingsStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			// The negative right and bottom margin equals the one-unit border width, so each cell
			// reaches exactly one unit past its slot on those two sides. The padding-day and
			// selected-element styles use the same (0, 0, -1, -1) margin, which keeps a cell the
			// same size whichever state it is drawn in; changing the border width here without
			// changing this margin breaks that one-to-one match.
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.monthDaySettingsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.monthDaySettingsStyle.Seal();

			// Header strip inside each day cell, whose height comes from HeaderSize in the cell
			// settings: size 13 padd text, vertically centered, on a transparent background. Its
			// border thickness is 0, so it adds no lines of its own to the cell.
			blackTheme.monthDaySettingsHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			// A margin of -1 on every side extends the header one unit beyond its slot in all four
			// directions, the same amount as the one-unit border of the day cell style.
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthDaySettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.monthDaySettingsHeaderStyle.Seal();

			// Style for padding days, which the month settings turn on with ShowPaddingDays: the
			// same size, alignment, margin and ContentMargin as ordinary day cells, but with muted
			// text, a transparent border brush and a transparent background.
			blackTheme.monthPaddingDaysStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The muted gray-green foreground (139, 147, 134) is built inline rather than taken
			// from the palette, and the padding-day header repeats the same literal channels; the
			// two are separate brush objects, so changing the color means editing both lines.
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 139, 147, 134))));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			// BorderThickness is -1 on every side, the same value the selected-element styles of
			// the month, week range, list and timetable views use; combined with the transparent
			// border brush, this style gives its border no visible color.
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.monthPaddingDaysStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.monthPaddingDaysStyle.Seal();

			// Header of a padding-day cell: like the ordinary day header in size 13, -1 margin and
			// ContentMargin 2, but carrying the padding cells' muted foreground, transparent
			// border brush and -1 border thickness.
			blackTheme.monthPaddingDaysHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 139, 147, 134))));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthPaddingDaysHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.monthPaddingDaysHeaderStyle.Seal();

			// Selected day cells. Text, border brush and line brush share one dark gray, 0x40 or
			// 64 on each channel, which contrasts with the light warm selection colors rather than
			// with the dark theme surfaces. Margin, ContentMargin and top alignment match the
			// ordinary day cell, so a selected cell occupies the same box as an unselected one.
			blackTheme.monthSelectedElementsStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			// Alpha 0x78 is 120 of 255, about 47 percent opacity, so whatever lies beneath a
			// selected cell stays partly visible through the warm 242, 207, 99 tint. The month,
			// week range, list, timetable and resource view selection styles all use this
			// translucent color, each built inline as its own brush.
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			// The fill brush is the same 242, 207, 99 color at full opacity, equal in value to
			// hoverBrush but constructed inline, so changing hoverBrush does not change it.
			blackTheme.monthSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.monthSelectedElementsStyle.Seal();

			// Header of a selected day cell: size 13 text in a pale blue-gray, a grid border brush
			// with -1 thickness and -1 margin, and a transparent background, so anything drawn
			// behind it, such as the cell's selection tint, is not covered.
			blackTheme.monthSelectedElementsHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The blue-gray 176, 195, 207 (0xb0, 0xc3, 0xcf) is the only color in the theme whose
			// strongest channel is blue; it is repeated inline for all three selected-cell header
			// styles and for the resource view's weekend text and border.
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.monthSelectedElementsHeaderStyle.Seal();

			// Settings for the month range view. NumberOfMonths 4 with MonthsPerRow 2 makes two
			// rows, exactly the VisibleRows value of 2, so the visible rows hold all four months;
			// ScrollInterval is also 4, equal to the number of months.
			blackTheme.monthRange = new Style(typeof(MonthRangeSettings));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// MonthSpacing is a Thickness of -1 on every side, negative by the same one unit as
			// the borders of the month styles.
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1)));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			// The title reuses the month view's full-month-and-year format, and TitleSeparator is
			// a hyphen with one space on each side for joining two formatted values.
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, "MMMM yyyy"));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, " - "));
			blackTheme.monthRange.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			blackTheme.monthRange.Seal();

			// Main style of the month range: unlike the single-month area it paints fill as both
			// background and fill brush, and its border thickness is 0, so it draws no frame of
			// its own around the months it contains.
			blackTheme.monthRangeStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.monthRangeStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.monthRangeStyle.Seal();

			// Header of the month range view, the one place size 18 (normalPlusOne) text is used.
			// ContentMargin is 0 instead of the 2 used by the month header, and its three-sided
			// border without a bottom edge is drawn in grid rather than padd.
			blackTheme.monthRangeHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalPlusOne));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			blackTheme.monthRangeHeaderStyle.Seal();

			// Settings for the week range view: WeekPerRow view style with five visible rows and
			// one visible column, abbreviated day names shown, and weekends grouped.
			// TimePeriodHeaderHeight 28 and DayNamesHeaderHeight 24 match the month view's main
			// and sub header heights.
			blackTheme.weekRange = new Style(typeof(WeekRangeSettings));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// Even-month and odd-month brushes are both transparent, so both kinds of month
			// receive the same brush; shading alternate months differently requires giving these
			// two setters different brushes.
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, transparent));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			// With GroupWeekends true, the separator for grouped titles is an ampersand with one
			// space on each side.
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, " & "));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, transparent));
			// ReferenceHeaderHeight 0 gives that header no height at all, while the two other
			// header heights of this view are 28 and 24.
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// d MMMM yyyy is the day of month without a leading zero, the full month name and the
			// four-digit year; the TitleSeparator that follows is the same hyphen separator the
			// month range uses.
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, "d MMMM yyyy"));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, " - "));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value, the enum the month view uses
			// for WeekHeaderStyle, and both are None; the week numbers width of 24, the week
			// header format and RotateWeekHeaderTexts false also mirror the month settings.
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, "w"));
			blackTheme.weekRange.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			blackTheme.weekRange.Seal();

			// Main week range style: size 12 padd text centered vertically, where the month area
			// uses Top, with background as background and fill as fill brush, and ContentMargin 0.
			blackTheme.weekRangeStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness (1, 0, 0, 0) draws a grid line on the left edge only; the header, sub
			// header and cell styles of this view draw the top, right and bottom lines.
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 0)));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.weekRangeStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.weekRangeStyle.Seal();

			// Week range header band: size 16 padd text on fill, with fill also as fill brush,
			// ContentMargin 2 and a grid border on the top and right (0, 1, 1, 0). Its missing
			// left side is the one side the main week range style draws.
			blackTheme.weekRangeHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.weekRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.weekRangeHeaderStyle.Seal();

			// Week range sub header: size 13 padd text on fill, fill brush fill, ContentMargin 2,
			// and a grid border on the top and right like the header band.
			blackTheme.weekRangeSubHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			// Margin (0, -1, 0, 0) moves the top edge up by one unit, the width of the top border;
			// the week range cell style uses the same shift, so sub header and cells move together
			// and stay aligned with each other.
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.weekRangeSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.weekRangeSubHeaderStyle.Seal();

			// Style for the week number header of the week range: size 13 text on fill, zero
			// margin and ContentMargin, and a single grid line along the bottom (0, 0, 0, 1). The
			// settings above set the week header position to None.
			blackTheme.weekRangeWeekHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.weekRangeWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.weekRangeWeekHeaderStyle.Seal();

			// Cell settings for the week range, a value-for-value copy of the month day cell
			// settings: same StringLookup keys, 20-unit top header, no rotation, and today
			// highlighting off with red and transparent today brushes.
			blackTheme.weekRangeCellSettings = new Style(typeof(CellSettings));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			blackTheme.weekRangeCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			blackTheme.weekRangeCellSettings.Seal();

			// Week range day cells: size 12 padd text, vertically centered, on a transparent
			// background, with ContentMargin 2 and the same upward one-unit shift as the sub
			// header.
			blackTheme.weekRangeCellSettingsStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			// The border covers top, right and bottom (0, 1, 1, 1) but not the left; the main week
			// range style draws a left line, so between them every side of the grid has a line.
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.weekRangeCellSettingsStyle.Seal();

			// Week range cell header: size 13 padd text on a transparent background with border
			// thickness 0; unlike the month cell header it uses a margin of 0 instead of -1.
			blackTheme.weekRangeCellSettingsHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.weekRangeCellSettingsHeaderStyle.Seal();

			// Selected elements in the week range use the same values as the month view's
			// selection style: dark gray text, border and line, the translucent warm background,
			// the opaque fill, -1 border thickness and the (0, 0, -1, -1) margin. Each brush is
			// built inline again, so the two views do not share brush objects.
			blackTheme.weekRangeSelectedElementsStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.weekRangeSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.weekRangeSelectedElementsStyle.Seal();

			// Selected cell header of the week range, identical in values to the month's:
			// blue-gray text, grid border brush, -1 margin and border thickness, and a transparent
			// background.
			blackTheme.weekRangeSelectedElementsHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.weekRangeSelectedElementsHeaderStyle.Seal();

			// Settings for the list view: cells measured in days, laid out horizontally with
			// horizontally oriented items, GroupHeaderSize and HeaderSize of 28, a scroll step of
			// 1 and no navigation buttons. Snapping and virtual item space are off and free drag
			// is on.
			blackTheme.listView = new Style(typeof(ListViewSettings));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			// Both week brushes are null rather than the transparent brush the week range uses for
			// its month brushes, so these setters explicitly store null as the value of the two
			// properties.
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
			// HeaderStyles combines Header and HeaderPerCell with a bitwise OR, so both flags are
			// set in the one value.
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			// NumberOfCells 14 with VisibleCells 7 leaves half of the cells outside the visible
			// range at any time, and ScrollStep 1 is the step size for moving through them.
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// SnapUnit Second with SnapUnitCount 1 is set although EnableSnapping is false, so the
			// snap interval is already defined should snapping be switched on; the timetable
			// settings use the same pair.
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// A lone d, when used directly as a .NET DateTime format string, selects the culture's
			// short date pattern rather than the day number; the bottom resource timeline uses the
			// same string.
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, "d"));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28));
			blackTheme.listView.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			blackTheme.listView.Seal();

			// Main list view style: paddOpt replaces padd for text and border, background is used
			// as both background and fill brush, and the border covers left and top only (1, 1, 0,
			// 0).
			blackTheme.listViewStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.listViewStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.listViewStyle.Seal();

			// List view header: size 16 paddOpt text on fill, a grid line on the right edge only
			// (0, 0, 1, 0), and ContentMargin 0.
			blackTheme.listViewHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			// Brushes.White is a predefined WPF brush that is already frozen, so it is used in
			// setters without a Freeze call. It is the only white fill brush among the header
			// styles; the other header styles that set a fill brush use fill or transparent.
			blackTheme.listViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			blackTheme.listViewHeaderStyle.Seal();

			// List view sub header: size 13 padd text on fill, ContentMargin 2, top and right
			// border in grid; it sets no FillBrush, so that property gets no value from this
			// style.
			blackTheme.listViewSubHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.listViewSubHeaderStyle.Seal();

			// Group header of the list view, configured above by GroupHeaderSize 28 and
			// RotateGroupHeaderTexts true: size 16 paddOpt text on fill, with a top and right
			// border drawn in paddOpt instead of grid.
			blackTheme.listViewGroupHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.listViewGroupHeaderStyle.Seal();

			// List view cell settings, the third identical copy of the cell settings used by the
			// month and week range views, with the same two StringLookup keys and the same today
			// brushes.
			blackTheme.listViewCellSettings = new Style(typeof(CellSettings));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			blackTheme.listViewCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			blackTheme.listViewCellSettings.Seal();

			// List view cells: size 12 padd text centered vertically on a transparent background,
			// a border on top and right in padd, and margin 0; unlike the month and week range
			// cells they have neither a bottom border nor a negative margin.
			blackTheme.listViewCellSettingsStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.listViewCellSettingsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.listViewCellSettingsStyle.Seal();

			// List view cell header: size 13 padd text on a transparent background with no border
			// and zero margin, the same values as the week range cell header.
			blackTheme.listViewCellSettingsHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewCellSettingsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.listViewCellSettingsHeaderStyle.Seal();

			// List view selection style: the same values as the month and week range selection
			// styles, again with every brush built inline.
			blackTheme.listViewSelectedElementsStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.listViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.listViewSelectedElementsStyle.Seal();

			// List view selected cell header, the third copy of the selected-header values:
			// blue-gray text, -1 margin and border thickness, grid border brush and transparent
			// background.
			blackTheme.listViewSelectedElementsHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.listViewSelectedElementsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.listViewSelectedElementsHeaderStyle.Seal();

			// Settings for the timetable view: vertical orientation, collisions and day items
			// enabled, snapping off, day headers shown with whole-day selection on header click,
			// and the info header hidden. The sizes near the end (cell 30, timeline 75, headers 28
			// and 24, day header minimum and info header 20) are int literals like the other
			// numeric settings values.
			blackTheme.timetable = new Style(typeof(TimetableSettings));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// 24 * 60 is folded by the compiler to the int 1440, the number of minutes in a day;
			// with StartTime 0 set further down, the two values span that whole count.
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 24 * 60));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// h:mm is a .NET custom time format: the hour on a 12-hour clock without a leading
			// zero, a colon, then two-digit minutes, consistent with TwelveHourFormat true set
			// further down.
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, "h:mm"));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, "dddd dd MMM"));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty, Brushes.White));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			// MinItemSize 15 is the same value the resource view settings use, so the two views
			// share one minimum item size unless edited separately.
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty, 20));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// The now brushes reuse the red todayBrush and the transparent brush, while
			// ShowCurrentTime is false further down, so the brushes are defined even though the
			// current-time display is configured off.
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, todayBrush));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, transparent));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty, false));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// Work time is given as TimeSpan values of 17 and 8 hours, a different type from the
			// int StartTime and EndTime, so the two pairs cannot share literals: each setter must
			// box the type its property is registered with. Setters for distinct properties in a
			// Style apply independently, so listing WorkTimeEnd before WorkTimeStart has no effect
			// on the result.
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28));
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			// TimelineSize 75 is the largest size in the timetable settings; the other sizes lie
			// between ColumnBandSize 0 and CellSize 30.
			blackTheme.timetable.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75));
			blackTheme.timetable.Seal();

			// Main timetable style: size 12 text, border brush and line brush all in paddOpt,
			// background as both background and fill brush, a uniform one-unit border and
			// ContentMargin 2.
			blackTheme.timetableStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.timetableStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.timetableStyle.Seal();

			// Timetable header: size 16 paddOpt text on fill with fill brush fill, a full paddOpt
			// border, and the (0, 0, -1, -1) margin that day cells use, so each header box reaches
			// one unit right and down just like the cells.
			blackTheme.timetableHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.timetableHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.timetableHeaderStyle.Seal();

			// Timetable sub header: size 13 padd text on fill, the same overlap margin, and a grid
			// border on the left and bottom only (1, 0, 0, 1); it sets no FillBrush.
			blackTheme.timetableSubHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableSubHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.timetableSubHeaderStyle.Seal();

			// Style for the timetable's timeline: size 16 paddOpt text on fill, a full grid border
			// with zero margin, and paddOpt as line brush; besides the main timetable style it is
			// the only timetable part whose line brush is paddOpt.
			blackTheme.timetableTimelineStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.timetableTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.timetableTimelineStyle.Seal();

			// Work-time cells and the ordinary timetable cells below carry the same font, text
			// brush, margins, border, alignment, background and fill brush; the one difference is
			// that work-time cells also set a padd LineBrush. Because both use the background
			// brush for their surfaces, working hours and other hours get the same surface color
			// in this theme.
			blackTheme.timetableWorkTimeCellStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.timetableWorkTimeCellStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			blackTheme.timetableWorkTimeCellStyle.Seal();

			// Ordinary timetable cells: the (0, 0, -1, -1) margin against a one-unit grid border
			// is the same overlap arrangement as the month day cells, with ContentMargin 0 instead
			// of 2.
			blackTheme.timetableCellStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.timetableCellStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.timetableCellStyle.Seal();

			// Timetable selection style, with the same values as the other views' selection
			// styles; no separate selected-header style is built for the timetable.
			blackTheme.timetableSelectedElementsStyle = new Style(typeof(CalendarStyle));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.timetableSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.timetableSelectedElementsStyle.Seal();

			// Settings for the resource view: Lanes view style, snapping on with a one-day snap
			// unit, expandable rows, grouped row headers, dotted grid lines and no item expansion
			// action. It is the only view settings style here with EnableSnapping true.
			blackTheme.resourceView = new Style(typeof(ResourceViewSettings));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
			// Timelines 3 matches the three TimelineSettings styles built further down, one each
			// for the top, middle and bottom timeline with Year, Month and Day units.
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			// Tick 28, cell 64, lane 26, minimum item 15, row header 100 and one visible row are
			// all int literals, boxed as int in their setters.
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
			blackTheme.resourceView.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			blackTheme.resourceView.Seal();

			// Main resource view style: size 12 padd text, top-aligned, background as background
			// and fill brush, padd line brush, and border thickness and margins all 0.
			blackTheme.resourceViewCalendarStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.resourceViewCalendarStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			blackTheme.resourceViewCalendarStyle.Seal();

			// Resource view header: size 16 padd text on fill, fill brush fill, padd line brush,
			// and a grid border on the left and bottom (1, 0, 0, 1), the same two sides the
			// resource cells draw.
			blackTheme.resourceViewHeaderStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			// ContentMargin (16, 2, 2, 2) leaves 16 units on the left and 2 on the other sides; it
			// is both the only uneven and the widest content margin in the theme.
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16, 2, 2, 2)));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.resourceViewHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			blackTheme.resourceViewHeaderStyle.Seal();

			// Ordinary resource cells: size 12 padd text, top-aligned, on background, with a grid
			// border on left and bottom and no margins; unlike the weekend style it sets no
			// FillBrush.
			blackTheme.resourceViewCellStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.resourceViewCellStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.resourceViewCellStyle.Seal();

			// Weekend cells of the resource view keep the layout of ordinary cells and change
			// their colors: blue-gray text and border brush and a dark-gray background, and they
			// also set the shared fill as fill brush.
			blackTheme.resourceViewWeekendStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			// The 0x40 background (64 per channel) is lighter than background (26) and fill (40),
			// making weekend cells the brightest dark surface in the resource view; it is the same
			// gray the selection styles use for their text.
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.resourceViewWeekendStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.resourceViewWeekendStyle.Seal();

			// Resource view selection style: dark gray text, zero margins and border thickness,
			// grid border brush and no LineBrush, whereas the other views' selection styles use a
			// -1 border thickness and a (0, 0, -1, -1) margin.
			blackTheme.resourceViewSelectedElementsStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			// FillBrush here is the shared, frozen hoverBrush, and the translucent background set
			// next is hoverBrush's color 242, 207, 99 at alpha 120, so the selection's fill and
			// background share one hue.
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, hoverBrush));
			blackTheme.resourceViewSelectedElementsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.resourceViewSelectedElementsStyle.Seal();

			// Top resource timeline: Year unit with count 1, the full-month-and-year format, Size
			// 28, and current time display off with the red now brush still set.
			blackTheme.resourceViewTopTimelineSettings = new Style(typeof(TimelineSettings));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM yyyy"));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			blackTheme.resourceViewTopTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			blackTheme.resourceViewTopTimelineSettings.Seal();

			// Style for the top timeline: size 16 padd text on fill, paddOpt line brush,
			// ContentMargin 3 and a padd border on left, right and bottom (1, 0, 1, 1).
			blackTheme.resourceViewTopTimelineSettingsStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			// Margin (0, 0, 0, -1) extends the element one unit downward, the width of its bottom
			// border; the middle timeline uses the same margin, while the bottom timeline, with a
			// full border, uses 0.
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.resourceViewTopTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.resourceViewTopTimelineSettingsStyle.Seal();

			// Middle resource timeline: Month unit with count 1 and the MMMM format, the full
			// month name without a year, otherwise configured like the top timeline.
			blackTheme.resourceViewMiddleTimelineSettings = new Style(typeof(TimelineSettings));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM"));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			blackTheme.resourceViewMiddleTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			blackTheme.resourceViewMiddleTimelineSettings.Seal();

			// Middle timeline style: the same layout as the top timeline style, but paddOpt
			// instead of padd for both text and border.
			blackTheme.resourceViewMiddleTimelineSettingsStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.resourceViewMiddleTimelineSettingsStyle.Seal();

			// Bottom resource timeline: Day unit with count 1 and the single-character format d,
			// with the same size and now-brush settings as the other two timelines.
			blackTheme.resourceViewBottomTimelineSettings = new Style(typeof(TimelineSettings));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, "d"));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			blackTheme.resourceViewBottomTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			blackTheme.resourceViewBottomTimelineSettings.Seal();

			// Bottom timeline style: paddOpt text, border and line brush, ContentMargin 3, a full
			// one-unit border and a margin of 0.
			blackTheme.resourceViewBottomTimelineSettingsStyle = new Style(typeof(CalendarStyle));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.resourceViewBottomTimelineSettingsStyle.Seal();

			// Settings shared by calendar items: default rendering on, items visible, continuation
			// arrows, more-items cue and recurrence, recurrence-exception and reminder icons
			// shown; item effect, clock scaling, incomplete-segment caps, extended styles and
			// styled text off.
			blackTheme.item = new Style(typeof(ItemSettings));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty, false));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			// HeaderSize 20 matches the cell settings' header size, Size 19 is one less than that
			// header, MoveBandSize is 5 and ResizeBandSize 0, and Padding is a Thickness of 2 on
			// each side.
			blackTheme.item.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.SizeProperty, 19));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
			blackTheme.item.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty, false));
			blackTheme.item.Seal();

			// Style for an item in its normal state: size 12 text, left-aligned, in the background
			// color (26), so the text is dark on the light hoverBrush background.
			blackTheme.itemStyle = new Style(typeof(CalendarStyle));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness (1, 0, 1, 1) leaves the top edge without width; BorderBrush and all four
			// per-side brushes are selectionBrush, so every side has the same color whichever
			// brush the control reads for it.
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, selectionBrush));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, selectionBrush));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, selectionBrush));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, selectionBrush));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, selectionBrush));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, hoverBrush));
			// Fill and line brushes are selectionBrush as well, making it the single accent color
			// of a normal item apart from the hoverBrush background.
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selectionBrush));
			blackTheme.itemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, selectionBrush));
			blackTheme.itemStyle.Seal();

			// Selected item: same font and alignment as a normal item, on snappedItemBrush, with
			// selectionBrush as fill and white as line brush.
			blackTheme.itemSelectedItemStyle = new Style(typeof(CalendarStyle));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness (1, 1, 0, 1) gives left, top and bottom a width, but of the per-side
			// brushes only the left is white and the rest transparent, so the left edge is the
			// only side with both width and a visible color.
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selectionBrush));
			blackTheme.itemSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.White));
			blackTheme.itemSelectedItemStyle.Seal();

			// Pointed item: background snappedItemBrush like the selected item, but padd as fill
			// brush and a transparent line brush.
			blackTheme.itemPointedItemStyle = new Style(typeof(CalendarStyle));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Border thickness is 0 on every side, so the white LeftBorderBrush and the
			// transparent side brushes set below have no width to draw with in this style.
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, padd));
			blackTheme.itemPointedItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
			blackTheme.itemPointedItemStyle.Seal();

			// Item that is both pointed and selected: text in fill (40) instead of background
			// (26), fill brush fill, snappedItemBrush background and a transparent line brush.
			blackTheme.itemPointedSelectedItemStyle = new Style(typeof(CalendarStyle));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, fill));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness (1, 0, 1, 1) gives left, right and bottom a width; BorderBrush and
			// LeftBorderBrush are white while the top, right and bottom brushes are transparent.
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.White));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.itemPointedSelectedItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
			// Final Seal: after it every Style field assigned in the method is sealed, and
			// blackTheme holds the finished theme.
			blackTheme.itemPointedSelectedItemStyle.Seal();
		}
	}
}
