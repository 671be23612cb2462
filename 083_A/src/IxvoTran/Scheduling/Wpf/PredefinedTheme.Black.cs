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
		/// Builds every style of this theme and stores them on one shared instance. Each style is
		/// sealed as soon as its setters are in place, so all setters for a style must be added
		/// before its Seal call. Once sealed, a Style cannot take more setters.
		/// </summary>
		private static void CreateBlack()
		{
			// The instance is created first because every later step writes a style onto it.
			blackTheme = new PredefinedTheme();
			
			// One font family object is shared by all text styles below, so the whole theme
			// changes font from this single place.
			FontFamily controlFont = new FontFamily("Verdana");
			
			// The colours are given as alpha, red, green, blue bytes. An alpha of 0xff makes a
			// colour fully opaque.
			var padd = new SolidColorBrush(Color.FromArgb(0xff, 0xc9, 0xc9, 0xc9));
			var grid = new SolidColorBrush(Color.FromArgb(0xff, 0xd4, 0xd4, 0xd4));
			var paddOpt = new SolidColorBrush(Color.FromArgb(0xff, 0xbe, 0xbe, 0xbe));

			// These two near-black shades form the dark base of the theme. background is the
			// darker outer colour and fill is the slightly lighter one used for headers and cells.
			var background = new SolidColorBrush(Color.FromArgb(0xff, 0x1a, 0x1a, 0x1a));
			var fill = new SolidColorBrush(Color.FromArgb(0xff, 0x28, 0x28, 0x28));

			// The selection, hover and snapped-item colours are light, so item styles that use
			// them pair them with a dark foreground to keep text readable.
			var selectionBrush = new SolidColorBrush(Color.FromArgb(0xff, 242, 184, 75));
			var hoverBrush = new SolidColorBrush(Color.FromArgb(0xff, 242, 207, 99));
			var snappedItemBrush = new SolidColorBrush(Color.FromArgb(0xff, 255, 242, 140));
			// An alpha of zero makes this brush draw nothing whatever its colour bytes are. Styles
			// use it to blank out a background, border or fill without leaving the property unset.
			var transparent = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
			var todayBrush = new SolidColorBrush(Colors.Red);
			// Freezing makes each brush read-only, so the same instance can be shared by many
			// sealed styles and used from any thread. No later code can change the colour of a
			// frozen brush in place.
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

			// These font sizes are in device-independent units of 1/96 inch. The names give the
			// steps that the styles reuse: 12, 13, 16 and 18.
			double smallSize = 12.0;
			double primaryPlusOne = 13.0;
			double normalSize = 16.0;
			double normalPlusOne = 18.0;

			// Month view layout. The header heights, 28 for the title and 24 for the day-of-week
			// row, are the same values the week-range and timetable styles use, so the views line
			// up when they are switched.
			blackTheme.month = new Style(typeof(MonthSettings));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// The main header holds the title and month buttons that are enabled above.
			blackTheme.month.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24));
			// This width is still set while the week header style is None, so it applies as soon
			// as week numbers are turned on.
			blackTheme.month.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
			// A custom date format, so "MMMM yyyy" gives the full month name and a four-digit
			// year, for example "March 2024".
			blackTheme.month.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "MMMM yyyy"));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "w"));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// With leading and trailing week counts at zero, the grid adds no whole extra weeks
			// before or after the month. The padding days filling partial weeks are controlled
			// separately above.
			blackTheme.month.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
			blackTheme.month.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			blackTheme.month.Seal();

			// Base look with small text, a one-pixel padd border on every side, the darkest
			// background and the lighter fill.
			blackTheme.Style04 = new Style(typeof(CalendarStyle));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			// A zero margin with a full one-pixel border means neighbouring elements that use this
			// style each draw their own edge.
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style04.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style04.Seal();

			// Header style with normal-size text. Thickness takes left, top, right and bottom, so
			// (1,1,1,0) leaves the bottom edge undrawn and the element below supplies that line.
			blackTheme.Style05 = new Style(typeof(CalendarStyle));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			// A content margin of 2 keeps the text two units inside the border.
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			// A transparent fill lets the fill-coloured background show through.
			blackTheme.Style05.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			blackTheme.Style05.Seal();

			// Like the style above but with 13-unit text and the grid brush. Only the left and top
			// edges are drawn, so a grid of these cells shows each shared line once.
			blackTheme.Style06 = new Style(typeof(CalendarStyle));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style06.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			blackTheme.Style06.Seal();

			// Cell header settings: the header sits at the top and is 20 units tall. The three
			// format strings come from the string table.
			blackTheme.Style01 = new Style(typeof(CellSettings));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// The today highlight is off, but its brushes are still set, so turning it on shows a
			// red outline with no fill.
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			blackTheme.Style01.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			blackTheme.Style01.Seal();

			// Cell style. The margin of (0,0,-1,-1) pulls each cell one unit into its right and
			// bottom neighbours, so their one-pixel borders overlap. Adjacent cells then show one
			// line between them instead of two.
			blackTheme.Style02 = new Style(typeof(CalendarStyle));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			// A transparent background lets the container's fill show through the cells.
			blackTheme.Style02.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style02.Seal();

			// A margin of -1 on every side lets this element overlap its surroundings by one unit.
			// With no border of its own, it sits over the lines drawn by its neighbours.
			blackTheme.Style03 = new Style(typeof(CalendarStyle));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style03.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style03.Seal();

			// Variant with a muted grey-green foreground. Its border brush is transparent, so no
			// border line is visible whatever thickness is set.
			blackTheme.Style07 = new Style(typeof(CalendarStyle));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 139, 147, 134))));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.Style07.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style07.Seal();

			// This is the 13-unit counterpart of the style above and uses the same muted
			// foreground and invisible border.
			blackTheme.Style08 = new Style(typeof(CalendarStyle));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 139, 147, 134))));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style08.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style08.Seal();

			// Highlight style. Its background uses alpha 0x78, which is 120 of 255 or about 47%
			// opacity, over the same yellow that the fill uses at full opacity. A highlighted cell
			// therefore tints whatever is behind it, while filled parts show the solid colour.
			blackTheme.Style09 = new Style(typeof(CalendarStyle));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The dark 0x40 grey text contrasts with the light yellow behind it.
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.Style09.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.Style09.Seal();

			// Text in a light blue-grey on a transparent background. The margin of -1 on every
			// side lets it overlap its neighbours by one unit.
			blackTheme.Style10 = new Style(typeof(CalendarStyle));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style10.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style10.Seal();

			// Month-range view: 4 months laid out 2 per row, giving 2 visible rows. ScrollInterval
			// equals NumberOfMonths, so one scroll replaces the whole page of months with the next
			// four.
			blackTheme.Style11 = new Style(typeof(MonthRangeSettings));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// The negative spacing overlaps adjacent months by one unit, so their touching borders
			// show as a single line.
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1)));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, "MMMM yyyy"));
			// The separator joins the first and last month titles, for example "January 2024 -
			// April 2024".
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, " - "));
			blackTheme.Style11.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			blackTheme.Style11.Seal();

			// Outer frame style with no border and fill used for both the background and the fill
			// brush. The element blends into the headers drawn over it.
			blackTheme.Style12 = new Style(typeof(CalendarStyle));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style12.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style12.Seal();

			// Title header with the largest text size, 18. The bottom edge is left open so the
			// day-name row below supplies it.
			blackTheme.Style13 = new Style(typeof(CalendarStyle));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalPlusOne));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style13.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			blackTheme.Style13.Seal();

			// Week-range view. With WeekPerRow, VisibleRows of 5 shows five weeks at a time in a
			// single column.
			blackTheme.Style14 = new Style(typeof(WeekRangeSettings));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, transparent));
			// Weekend days are merged into one cell whose title joins both day names with " & ".
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, " & "));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, transparent));
			// A reference header height of zero hides that header row.
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// A title format of "d MMMM yyyy" gives a day number, full month name and four-digit
			// year, for example "5 March 2024".
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, "d MMMM yyyy"));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, " - "));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// Week number headers are hidden. Their width and format are kept so enabling them
			// needs no other change.
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, "w"));
			blackTheme.Style14.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			blackTheme.Style14.Seal();

			// Frame style for this view. Only the left edge is drawn, in the grid brush.
			blackTheme.Style18 = new Style(typeof(CalendarStyle));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 0)));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style18.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style18.Seal();

			// Header style with normal-size text. Borders on the top and right give each header
			// its own right-hand divider.
			blackTheme.Style19 = new Style(typeof(CalendarStyle));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style19.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style19.Seal();

			// The top margin of -1 pulls this row up one unit onto the line above, so the two top
			// borders coincide.
			blackTheme.Style20 = new Style(typeof(CalendarStyle));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style20.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style20.Seal();

			// Only the bottom edge is drawn. It separates this row from the content beneath it.
			blackTheme.Style21 = new Style(typeof(CalendarStyle));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style21.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style21.Seal();

			// The cell header settings for this view repeat the month-view values, so both views
			// label their cells the same way.
			blackTheme.Style15 = new Style(typeof(CellSettings));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			blackTheme.Style15.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			blackTheme.Style15.Seal();

			// Cell style. A -1 top margin together with top, right and bottom borders lets stacked
			// cells share a single horizontal line.
			blackTheme.Style16 = new Style(typeof(CalendarStyle));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style16.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style16.Seal();

			// A style with no border and a transparent background. Only the text is visible.
			blackTheme.Style17 = new Style(typeof(CalendarStyle));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style17.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style17.Seal();

			// Highlight style with the same colours as the month-view one: a 47% translucent
			// yellow background and a solid yellow fill.
			blackTheme.Style22 = new Style(typeof(CalendarStyle));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.Style22.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.Style22.Seal();

			// Light blue-grey text with a -1 overlap on every side, matching the month-view
			// counterpart.
			blackTheme.Style23 = new Style(typeof(CalendarStyle));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style23.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style23.Seal();

			// List view. It has 14 cells of one day each, of which 7 are visible at once, so the
			// data covers two visible pages.
			blackTheme.Style24 = new Style(typeof(ListViewSettings));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			// A null brush for both even and odd weeks means no alternating week colour is
			// painted.
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			// Group header text is rotated while the cell header text is not. In a horizontal list
			// the group header runs along the side.
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// Snapping is off. The snap unit of one second only takes effect if snapping is turned
			// on.
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			// A total lane count of zero leaves the number of lanes unlimited by this setting.
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// A format string of "d" is the short date pattern of the current culture, so the
			// title follows regional settings.
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, "d"));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28));
			blackTheme.Style24.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			blackTheme.Style24.Seal();

			// List-view frame in the optional padding colour, with borders on the top and left
			// only.
			blackTheme.Style28 = new Style(typeof(CalendarStyle));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style28.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.Style28.Seal();

			// The fill here is white while the background is the dark fill colour. Only parts that
			// paint with FillBrush show white.
			blackTheme.Style29 = new Style(typeof(CalendarStyle));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style29.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			blackTheme.Style29.Seal();

			// List header style with a top and right border. Neighbouring headers share the
			// vertical divider line.
			blackTheme.Style30 = new Style(typeof(CalendarStyle));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style30.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style30.Seal();

			blackTheme.Style31 = new Style(typeof(CalendarStyle));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style31.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style31.Seal();

			// The cell header settings for this view repeat the month-view values.
			blackTheme.Style25 = new Style(typeof(CellSettings));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			blackTheme.Style25.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			blackTheme.Style25.Seal();

			// Cell style. Borders on the top and right let a row of cells share its vertical
			// dividers.
			blackTheme.Style26 = new Style(typeof(CalendarStyle));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style26.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style26.Seal();

			blackTheme.Style27 = new Style(typeof(CalendarStyle));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style27.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style27.Seal();

			// Highlight style with the same translucent and solid yellow pair as the other views.
			blackTheme.Style32 = new Style(typeof(CalendarStyle));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.Style32.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.Style32.Seal();

			// Light blue-grey text with a -1 overlap on every side, as in the other views.
			blackTheme.Style33 = new Style(typeof(CalendarStyle));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style33.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			blackTheme.Style33.Seal();

			// Timetable view. Start and end times are given in minutes from midnight: 0 to 24 * 60
			// = 1440, so the full day is shown.
			blackTheme.Style34 = new Style(typeof(TimetableSettings));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// The end time of 1440 is the end of the day, not a time inside it.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 24 * 60));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, "h:mm"));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, "dddd dd MMM"));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty, Brushes.White));
			// An item offset of zero places items against the start of their column.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			// At most 4 all-day items are shown in the header. Any further items are signalled by
			// the more-items cue that is enabled below.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty, 20));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, todayBrush));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, transparent));
			// A vertical orientation runs time downward, with days as columns.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			// The second timeline has no position, so its offset of 1 has no visible effect until
			// a position is set.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty, false));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			// The twelve-hour format is combined with ShowAM set to false, so hours appear without
			// an AM or PM marker. With "h:mm" the minutes have two digits, for example "2:05".
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// Work time runs from 8:00 to 17:00, and that span is shaded because ShowWorkTime is
			// on. The start must stay before the end.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			// Each time cell is 30 units tall, and the time ruler is 75 units wide to fit the
			// grouped hour and minute labels.
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			blackTheme.Style34.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75));
			blackTheme.Style34.Seal();

			// Timetable frame in the optional padding colour, with a full border and lines in the
			// same colour.
			blackTheme.Style36 = new Style(typeof(CalendarStyle));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style36.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.Style36.Seal();

			// Header style with normal-size text. Its -1 right and bottom margin merges its border
			// with those of its neighbours.
			blackTheme.Style37 = new Style(typeof(CalendarStyle));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style37.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style37.Seal();

			// Day header style. Left and bottom edges only, in the grid brush.
			blackTheme.Style38 = new Style(typeof(CalendarStyle));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style38.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style38.Seal();

			// Style with a full grid border and lines in the optional padding colour.
			blackTheme.Style40 = new Style(typeof(CalendarStyle));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style40.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.Style40.Seal();

			// Cell style on the darkest background, with light padd lines. The -1 right and bottom
			// margin makes neighbouring cells share their borders.
			blackTheme.Style39 = new Style(typeof(CalendarStyle));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.Style39.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			blackTheme.Style39.Seal();

			// The same cell layout without a line brush.
			blackTheme.Style35 = new Style(typeof(CalendarStyle));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style35.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.Style35.Seal();

			// Highlight style with the same translucent and solid yellow pair as the other views.
			blackTheme.Style41 = new Style(typeof(CalendarStyle));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.Style41.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			blackTheme.Style41.Seal();

			// Resource view in lanes. Snapping moves items in steps of one day.
			blackTheme.Style47 = new Style(typeof(ResourceViewSettings));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
			// Three timelines are stacked, defined by the three timeline settings below: years,
			// then months, then days.
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			// Each timeline tick row is 28 units tall and each cell is 64 units wide. The row
			// header column is 100 units wide to fit resource names.
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
			// Only one row is visible at a time.
			blackTheme.Style47.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			blackTheme.Style47.Seal();

			// Resource-view frame on the darkest colour with no border.
			blackTheme.Style48 = new Style(typeof(CalendarStyle));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			blackTheme.Style48.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			blackTheme.Style48.Seal();

			// Row header style. The left content margin of 16 leaves room before the text, while
			// the other sides keep 2.
			blackTheme.Style49 = new Style(typeof(CalendarStyle));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16, 2, 2, 2)));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style49.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			blackTheme.Style49.Seal();

			// The left and bottom borders outline each resource row against the grid.
			blackTheme.Style50 = new Style(typeof(CalendarStyle));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style50.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			blackTheme.Style50.Seal();

			// Light blue-grey text and border on a dark grey background. Its fill uses the shared
			// fill colour.
			blackTheme.Style51 = new Style(typeof(CalendarStyle));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style51.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style51.Seal();

			// Highlight style. The fill is the solid hover colour and the background is the 47%
			// translucent yellow.
			blackTheme.Style52 = new Style(typeof(CalendarStyle));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, hoverBrush));
			blackTheme.Style52.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			blackTheme.Style52.Seal();

			// Top timeline: one unit per year. The format "MMMM yyyy" labels each segment with the
			// month and year at which it starts.
			blackTheme.Style53 = new Style(typeof(TimelineSettings));
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM yyyy"));
			// The current-time marker is off, but its brushes are still set, so turning it on
			// draws a red line with no fill.
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			blackTheme.Style53.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			blackTheme.Style53.Seal();

			// Timeline style. The -1 bottom margin pulls each timeline band onto the one below, so
			// their borders coincide.
			blackTheme.Style54 = new Style(typeof(CalendarStyle));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style54.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.Style54.Seal();

			// Middle timeline: one unit per month, labelled with the full month name.
			blackTheme.Style55 = new Style(typeof(TimelineSettings));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM"));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			blackTheme.Style55.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			blackTheme.Style55.Seal();

			blackTheme.Style56 = new Style(typeof(CalendarStyle));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style56.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.Style56.Seal();

			// Bottom timeline: one unit per day. The "d" format is the short date pattern of the
			// current culture.
			blackTheme.Style57 = new Style(typeof(TimelineSettings));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.FormatProperty, "d"));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			blackTheme.Style57.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			blackTheme.Style57.Seal();

			// Style with a full border in the optional padding colour and a larger content margin
			// of 3.
			blackTheme.Style58 = new Style(typeof(CalendarStyle));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style58.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			blackTheme.Style58.Seal();

			// Item settings shared by all views. Items are 19 units tall, with a 20-unit header
			// and 2 units of padding inside.
			blackTheme.Style42 = new Style(typeof(ItemSettings));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty, true));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty, false));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			// Dragging starts in a 5-unit band along the item. A resize band of zero leaves no
			// edge zone reserved for resizing.
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.SizeProperty, 19));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			// With extended styles off, items use only the basic item styles below.
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
			blackTheme.Style42.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty, false));
			blackTheme.Style42.Seal();

			// Item style on the light selection and hover colours. Its foreground is the darkest
			// theme colour so the text stays readable. Every edge brush is set to the selection
			// colour, so any side that is drawn matches.
			blackTheme.Style43 = new Style(typeof(CalendarStyle));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Text in items is aligned left, unlike the centred text used in headers.
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Only the top edge is left undrawn. The left, right and bottom edges form the
			// outline.
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, selectionBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, selectionBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, selectionBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, selectionBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, selectionBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, hoverBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selectionBrush));
			blackTheme.Style43.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, selectionBrush));
			blackTheme.Style43.Seal();

			// Item style with only a white left edge visible, because the top, right and bottom
			// brushes are transparent. Its background is the pale snapped-item colour.
			blackTheme.Style44 = new Style(typeof(CalendarStyle));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// The right edge has zero thickness, and the transparent brushes hide the top and
			// bottom.
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selectionBrush));
			blackTheme.Style44.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.White));
			blackTheme.Style44.Seal();

			// Borderless item style. The white left brush has no effect while the thickness is
			// zero on every side.
			blackTheme.Style45 = new Style(typeof(CalendarStyle));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			// The fill uses the light padd grey, and the line brush is transparent so no inner
			// lines show.
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, padd));
			blackTheme.Style45.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
			blackTheme.Style45.Seal();

			// Item style with the darker fill colour used as text and fill. The visible edge is
			// the white left side, while the other edge brushes are transparent.
			blackTheme.Style46 = new Style(typeof(CalendarStyle));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, fill));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.White));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			blackTheme.Style46.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
			blackTheme.Style46.Seal();
		}
	}
}
