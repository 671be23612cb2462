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
		private static void InitializeStyles()
		{
			// The instance is created first because every later step writes a style onto it.
			Preset07 = new PredefinedTheme();
			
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
			Preset07.month = new Style(typeof(MonthSettings));
			Preset07.month.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			Preset07.month.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			Preset07.month.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			Preset07.month.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// The main header holds the title and month buttons that are enabled above.
			Preset07.month.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28));
			Preset07.month.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24));
			// This width is still set while the week header style is None, so it applies as soon
			// as week numbers are turned on.
			Preset07.month.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
			// A custom date format, so "MMMM yyyy" gives the full month name and a four-digit
			// year, for example "March 2024".
			Preset07.month.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "MMMM yyyy"));
			Preset07.month.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			Preset07.month.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "w"));
			Preset07.month.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// With leading and trailing week counts at zero, the grid adds no whole extra weeks
			// before or after the month. The padding days filling partial weeks are controlled
			// separately above.
			Preset07.month.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			Preset07.month.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
			Preset07.month.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			Preset07.month.Seal();

			// Base look with small text, a one-pixel padd border on every side, the darkest
			// background and the lighter fill.
			Preset07.Style04 = new Style(typeof(CalendarStyle));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			// A zero margin with a full one-pixel border means neighbouring elements that use this
			// style each draw their own edge.
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style04.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style04.Seal();

			// Header style with normal-size text. Thickness takes left, top, right and bottom, so
			// (1,1,1,0) leaves the bottom edge undrawn and the element below supplies that line.
			Preset07.Style05 = new Style(typeof(CalendarStyle));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			// A content margin of 2 keeps the text two units inside the border.
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			// A transparent fill lets the fill-coloured background show through.
			Preset07.Style05.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			Preset07.Style05.Seal();

			// Like the style above but with 13-unit text and the grid brush. Only the left and top
			// edges are drawn, so a grid of these cells shows each shared line once.
			Preset07.Style06 = new Style(typeof(CalendarStyle));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style06.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			Preset07.Style06.Seal();

			// Cell header settings: the header sits at the top and is 20 units tall. The three
			// format strings come from the string table.
			Preset07.Style01 = new Style(typeof(CellSettings));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// The today highlight is off, but its brushes are still set, so turning it on shows a
			// red outline with no fill.
			Preset07.Style01.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			Preset07.Style01.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			Preset07.Style01.Seal();

			// Cell style. The margin of (0,0,-1,-1) pulls each cell one unit into its right and
			// bottom neighbours, so their one-pixel borders overlap. Adjacent cells then show one
			// line between them instead of two.
			Preset07.Style02 = new Style(typeof(CalendarStyle));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			// A transparent background lets the container's fill show through the cells.
			Preset07.Style02.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style02.Seal();

			// A margin of -1 on every side lets this element overlap its surroundings by one unit.
			// With no border of its own, it sits over the lines drawn by its neighbours.
			Preset07.Style03 = new Style(typeof(CalendarStyle));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style03.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style03.Seal();

			// Variant with a muted grey-green foreground. Its border brush is transparent, so no
			// border line is visible whatever thickness is set.
			Preset07.Style07 = new Style(typeof(CalendarStyle));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 139, 147, 134))));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			Preset07.Style07.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style07.Seal();

			// This is the 13-unit counterpart of the style above and uses the same muted
			// foreground and invisible border.
			Preset07.Style08 = new Style(typeof(CalendarStyle));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 139, 147, 134))));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style08.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style08.Seal();

			// Highlight style. Its background uses alpha 0x78, which is 120 of 255 or about 47%
			// opacity, over the same yellow that the fill uses at full opacity. A highlighted cell
			// therefore tints whatever is behind it, while filled parts show the solid colour.
			Preset07.Style09 = new Style(typeof(CalendarStyle));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// The dark 0x40 grey text contrasts with the light yellow behind it.
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			Preset07.Style09.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			Preset07.Style09.Seal();

			// Text in a light blue-grey on a transparent background. The margin of -1 on every
			// side lets it overlap its neighbours by one unit.
			Preset07.Style10 = new Style(typeof(CalendarStyle));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style10.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style10.Seal();

			// Month-range view: 4 months laid out 2 per row, giving 2 visible rows. ScrollInterval
			// equals NumberOfMonths, so one scroll replaces the whole page of months with the next
			// four.
			Preset07.Style11 = new Style(typeof(MonthRangeSettings));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// The negative spacing overlaps adjacent months by one unit, so their touching borders
			// show as a single line.
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1)));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, "MMMM yyyy"));
			// The separator joins the first and last month titles, for example "January 2024 -
			// April 2024".
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, " - "));
			Preset07.Style11.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			Preset07.Style11.Seal();

			// Outer frame style with no border and fill used for both the background and the fill
			// brush. The element blends into the headers drawn over it.
			Preset07.Style12 = new Style(typeof(CalendarStyle));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style12.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style12.Seal();

			// Title header with the largest text size, 18. The bottom edge is left open so the
			// day-name row below supplies it.
			Preset07.Style13 = new Style(typeof(CalendarStyle));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalPlusOne));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style13.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, transparent));
			Preset07.Style13.Seal();

			// Week-range view. With WeekPerRow, VisibleRows of 5 shows five weeks at a time in a
			// single column.
			Preset07.Style14 = new Style(typeof(WeekRangeSettings));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, transparent));
			// Weekend days are merged into one cell whose title joins both day names with " & ".
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, " & "));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, transparent));
			// A reference header height of zero hides that header row.
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// A title format of "d MMMM yyyy" gives a day number, full month name and four-digit
			// year, for example "5 March 2024".
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, "d MMMM yyyy"));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, " - "));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// Week number headers are hidden. Their width and format are kept so enabling them
			// needs no other change.
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, "w"));
			Preset07.Style14.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			Preset07.Style14.Seal();

			// Frame style for this view. Only the left edge is drawn, in the grid brush.
			Preset07.Style18 = new Style(typeof(CalendarStyle));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 0)));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style18.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style18.Seal();

			// Header style with normal-size text. Borders on the top and right give each header
			// its own right-hand divider.
			Preset07.Style19 = new Style(typeof(CalendarStyle));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style19.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style19.Seal();

			// The top margin of -1 pulls this row up one unit onto the line above, so the two top
			// borders coincide.
			Preset07.Style20 = new Style(typeof(CalendarStyle));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style20.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style20.Seal();

			// Only the bottom edge is drawn. It separates this row from the content beneath it.
			Preset07.Style21 = new Style(typeof(CalendarStyle));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style21.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style21.Seal();

			// The cell header settings for this view repeat the month-view values, so both views
			// label their cells the same way.
			Preset07.Style15 = new Style(typeof(CellSettings));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			Preset07.Style15.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			Preset07.Style15.Seal();

			// Cell style. A -1 top margin together with top, right and bottom borders lets stacked
			// cells share a single horizontal line.
			Preset07.Style16 = new Style(typeof(CalendarStyle));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style16.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style16.Seal();

			// A style with no border and a transparent background. Only the text is visible.
			Preset07.Style17 = new Style(typeof(CalendarStyle));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style17.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style17.Seal();

			// Highlight style with the same colours as the month-view one: a 47% translucent
			// yellow background and a solid yellow fill.
			Preset07.Style22 = new Style(typeof(CalendarStyle));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			Preset07.Style22.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			Preset07.Style22.Seal();

			// Light blue-grey text with a -1 overlap on every side, matching the month-view
			// counterpart.
			Preset07.Style23 = new Style(typeof(CalendarStyle));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style23.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style23.Seal();

			// List view. It has 14 cells of one day each, of which 7 are visible at once, so the
			// data covers two visible pages.
			Preset07.Style24 = new Style(typeof(ListViewSettings));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			// A null brush for both even and odd weeks means no alternating week colour is
			// painted.
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			// Group header text is rotated while the cell header text is not. In a horizontal list
			// the group header runs along the side.
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// Snapping is off. The snap unit of one second only takes effect if snapping is turned
			// on.
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			// A total lane count of zero leaves the number of lanes unlimited by this setting.
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// A format string of "d" is the short date pattern of the current culture, so the
			// title follows regional settings.
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, "d"));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28));
			Preset07.Style24.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			Preset07.Style24.Seal();

			// List-view frame in the optional padding colour, with borders on the top and left
			// only.
			Preset07.Style28 = new Style(typeof(CalendarStyle));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style28.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			Preset07.Style28.Seal();

			// The fill here is white while the background is the dark fill colour. Only parts that
			// paint with FillBrush show white.
			Preset07.Style29 = new Style(typeof(CalendarStyle));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style29.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
			Preset07.Style29.Seal();

			// List header style with a top and right border. Neighbouring headers share the
			// vertical divider line.
			Preset07.Style30 = new Style(typeof(CalendarStyle));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style30.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style30.Seal();

			Preset07.Style31 = new Style(typeof(CalendarStyle));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style31.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style31.Seal();

			// The cell header settings for this view repeat the month-view values.
			Preset07.Style25 = new Style(typeof(CellSettings));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, StringLookup.beu(16683)));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, StringLookup.beu(16683)));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, StringLookup.beu(16689)));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			Preset07.Style25.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));
			Preset07.Style25.Seal();

			// Cell style. Borders on the top and right let a row of cells share its vertical
			// dividers.
			Preset07.Style26 = new Style(typeof(CalendarStyle));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style26.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style26.Seal();

			Preset07.Style27 = new Style(typeof(CalendarStyle));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style27.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style27.Seal();

			// Highlight style with the same translucent and solid yellow pair as the other views.
			Preset07.Style32 = new Style(typeof(CalendarStyle));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			Preset07.Style32.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			Preset07.Style32.Seal();

			// Light blue-grey text with a -1 overlap on every side, as in the other views.
			Preset07.Style33 = new Style(typeof(CalendarStyle));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style33.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));
			Preset07.Style33.Seal();

			// Timetable view. Start and end times are given in minutes from midnight: 0 to 24 * 60
			// = 1440, so the full day is shown.
			Preset07.Style34 = new Style(typeof(TimetableSettings));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// The end time of 1440 is the end of the day, not a time inside it.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 24 * 60));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, "h:mm"));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, "dddd dd MMM"));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty, Brushes.White));
			// An item offset of zero places items against the start of their column.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			// At most 4 all-day items are shown in the header. Any further items are signalled by
			// the more-items cue that is enabled below.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty, 20));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, todayBrush));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, transparent));
			// A vertical orientation runs time downward, with days as columns.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			// The second timeline has no position, so its offset of 1 has no visible effect until
			// a position is set.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty, false));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			// The twelve-hour format is combined with ShowAM set to false, so hours appear without
			// an AM or PM marker. With "h:mm" the minutes have two digits, for example "2:05".
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// Work time runs from 8:00 to 17:00, and that span is shaded because ShowWorkTime is
			// on. The start must stay before the end.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			// Each time cell is 30 units tall, and the time ruler is 75 units wide to fit the
			// grouped hour and minute labels.
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			Preset07.Style34.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75));
			Preset07.Style34.Seal();

			// Timetable frame in the optional padding colour, with a full border and lines in the
			// same colour.
			Preset07.Style36 = new Style(typeof(CalendarStyle));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style36.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			Preset07.Style36.Seal();

			// Header style with normal-size text. Its -1 right and bottom margin merges its border
			// with those of its neighbours.
			Preset07.Style37 = new Style(typeof(CalendarStyle));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style37.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style37.Seal();

			// Day header style. Left and bottom edges only, in the grid brush.
			Preset07.Style38 = new Style(typeof(CalendarStyle));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, primaryPlusOne));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style38.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style38.Seal();

			// Style with a full grid border and lines in the optional padding colour.
			Preset07.Style40 = new Style(typeof(CalendarStyle));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style40.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			Preset07.Style40.Seal();

			// Cell style on the darkest background, with light padd lines. The -1 right and bottom
			// margin makes neighbouring cells share their borders.
			Preset07.Style39 = new Style(typeof(CalendarStyle));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			Preset07.Style39.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			Preset07.Style39.Seal();

			// The same cell layout without a line brush.
			Preset07.Style35 = new Style(typeof(CalendarStyle));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style35.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			Preset07.Style35.Seal();

			// Highlight style with the same translucent and solid yellow pair as the other views.
			Preset07.Style41 = new Style(typeof(CalendarStyle));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(-1)));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			Preset07.Style41.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xf2, 0xcf, 0x63))));
			Preset07.Style41.Seal();

			// Resource view in lanes. Snapping moves items in steps of one day.
			Preset07.Style47 = new Style(typeof(ResourceViewSettings));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
			// Three timelines are stacked, defined by the three timeline settings below: years,
			// then months, then days.
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			// Each timeline tick row is 28 units tall and each cell is 64 units wide. The row
			// header column is 100 units wide to fit resource names.
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
			// Only one row is visible at a time.
			Preset07.Style47.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			Preset07.Style47.Seal();

			// Resource-view frame on the darkest colour with no border.
			Preset07.Style48 = new Style(typeof(CalendarStyle));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, background));
			Preset07.Style48.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			Preset07.Style48.Seal();

			// Row header style. The left content margin of 16 leaves room before the text, while
			// the other sides keep 2.
			Preset07.Style49 = new Style(typeof(CalendarStyle));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16, 2, 2, 2)));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style49.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, padd));
			Preset07.Style49.Seal();

			// The left and bottom borders outline each resource row against the grid.
			Preset07.Style50 = new Style(typeof(CalendarStyle));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style50.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, background));
			Preset07.Style50.Seal();

			// Light blue-grey text and border on a dark grey background. Its fill uses the shared
			// fill colour.
			Preset07.Style51 = new Style(typeof(CalendarStyle));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(0xff, 0xb0, 0xc3, 0xcf))));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style51.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style51.Seal();

			// Highlight style. The fill is the solid hover colour and the background is the 47%
			// translucent yellow.
			Preset07.Style52 = new Style(typeof(CalendarStyle));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(0xff, 0x40, 0x40, 0x40))));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, grid));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, hoverBrush));
			Preset07.Style52.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x78, 0xf2, 0xcf, 0x63))));
			Preset07.Style52.Seal();

			// Top timeline: one unit per year. The format "MMMM yyyy" labels each segment with the
			// month and year at which it starts.
			Preset07.Style53 = new Style(typeof(TimelineSettings));
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM yyyy"));
			// The current-time marker is off, but its brushes are still set, so turning it on
			// draws a red line with no fill.
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			Preset07.Style53.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			Preset07.Style53.Seal();

			// Timeline style. The -1 bottom margin pulls each timeline band onto the one below, so
			// their borders coincide.
			Preset07.Style54 = new Style(typeof(CalendarStyle));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, padd));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, padd));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style54.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			Preset07.Style54.Seal();

			// Middle timeline: one unit per month, labelled with the full month name.
			Preset07.Style55 = new Style(typeof(TimelineSettings));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM"));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			Preset07.Style55.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			Preset07.Style55.Seal();

			Preset07.Style56 = new Style(typeof(CalendarStyle));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style56.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			Preset07.Style56.Seal();

			// Bottom timeline: one unit per day. The "d" format is the short date pattern of the
			// current culture.
			Preset07.Style57 = new Style(typeof(TimelineSettings));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.FormatProperty, "d"));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			Preset07.Style57.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			Preset07.Style57.Seal();

			// Style with a full border in the optional padding colour and a larger content margin
			// of 3.
			Preset07.Style58 = new Style(typeof(CalendarStyle));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalSize));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, paddOpt));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, paddOpt));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, fill));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style58.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, paddOpt));
			Preset07.Style58.Seal();

			// Item settings shared by all views. Items are 19 units tall, with a 20-unit header
			// and 2 units of padding inside.
			Preset07.Style42 = new Style(typeof(ItemSettings));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty, true));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty, false));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			// Dragging starts in a 5-unit band along the item. A resize band of zero leaves no
			// edge zone reserved for resizing.
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.SizeProperty, 19));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			// With extended styles off, items use only the basic item styles below.
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
			Preset07.Style42.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty, false));
			Preset07.Style42.Seal();

			// Item style on the light selection and hover colours. Its foreground is the darkest
			// theme colour so the text stays readable. Every edge brush is set to the selection
			// colour, so any side that is drawn matches.
			Preset07.Style43 = new Style(typeof(CalendarStyle));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Text in items is aligned left, unlike the centred text used in headers.
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Only the top edge is left undrawn. The left, right and bottom edges form the
			// outline.
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, selectionBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, selectionBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, selectionBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, selectionBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, selectionBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, hoverBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selectionBrush));
			Preset07.Style43.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, selectionBrush));
			Preset07.Style43.Seal();

			// Item style with only a white left edge visible, because the top, right and bottom
			// brushes are transparent. Its background is the pale snapped-item colour.
			Preset07.Style44 = new Style(typeof(CalendarStyle));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// The right edge has zero thickness, and the transparent brushes hide the top and
			// bottom.
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selectionBrush));
			Preset07.Style44.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.White));
			Preset07.Style44.Seal();

			// Borderless item style. The white left brush has no effect while the thickness is
			// zero on every side.
			Preset07.Style45 = new Style(typeof(CalendarStyle));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, background));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			// The fill uses the light padd grey, and the line brush is transparent so no inner
			// lines show.
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, padd));
			Preset07.Style45.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
			Preset07.Style45.Seal();

			// Item style with the darker fill colour used as text and fill. The visible edge is
			// the white left side, while the other edge brushes are transparent.
			Preset07.Style46 = new Style(typeof(CalendarStyle));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, controlFont));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallSize));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, fill));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Left));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.White));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, snappedItemBrush));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, fill));
			Preset07.Style46.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));
			Preset07.Style46.Seal();
		}
	}
}
