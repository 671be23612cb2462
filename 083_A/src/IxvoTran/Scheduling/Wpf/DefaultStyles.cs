/*
 * Builds the default WPF styles for the scheduling views and stores each one on a newly created
 * DefaultStyles instance. CreateDefaults first replaces the shared Instance. It then makes one
 * font family, four font sizes and a small set of brushes, and reuses those same objects wherever
 * a style needs a font or a brush. Each style is filled with Setter objects for one target type,
 * sealed, and only then assigned to its property on Instance. The styles come in groups for the
 * month, month range, week range, list, timetable, item and resource views, each a settings style
 * plus CalendarStyle styles for the areas it draws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
	internal sealed partial class DefaultStyles : LightDefaults
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its whole result is the state it leaves on
		/// Instance. A call creates a fresh DefaultStyles object and fresh brushes and styles, so a
		/// second call replaces the first set on Instance rather than updating it. The blocks run
		/// in a fixed sequence, but no block reads another block's style, so their order only
		/// decides the sequence in which Instance properties are filled. Inside a block, every Add
		/// has to come before Seal and the assignment after it.
		/// </summary>
		private static void CreateDefaults()
		{
			// Instance is replaced before the first style is built because every assignment below
			// goes through it. If this line were moved lower, the styles set before it would land
			// on whatever object Instance held before.
			Instance = new DefaultStyles();

			// Fonts used here
			var normalText = 12.0;
			// The sizes are written with a decimal point so that var infers double and each
			// FontSizeProperty setter receives a boxed double. Setter keeps the object it is
			// given, so writing 11 instead of 11.0 would hand the property a boxed int instead.
			var smallText = 11.0;
			var sectionText = 16.0;
			// mainText, the largest size at 18, is set on the month range header alone. The main
			// headers of the other views take sectionText at 16, while cell headers, sub-headers
			// and today headers take smallText at 11.
			var mainText = 18.0;
			// One FontFamily object is created here and passed to the FontFamilyProperty setter of
			// every CalendarStyle below. All of them reference this single instance, so a
			// different face needs a change on this line only.
			FontFamily font = new FontFamily("Microsoft Sans Serif");

			// Colors
			Brush black = CreateBrush(Color.FromRgb(60, 60, 60));
			// white and bluish are made from the same value, 255,255,255, through separate
			// CreateBrush calls, so they are two objects of one color. Today cells and selected or
			// chosen items use bluish, and their text shows in the same white as everything that
			// uses white.
			Brush white = CreateBrush(Color.FromRgb(255, 255, 255));
			// darkGray is 45,45,45, a shade darker than the brush named black, which holds
			// 60,60,60. Main headers and timeline bands fill with darkGray, so they come out
			// darker than the cell and calendar areas filled with black.
			Brush darkGray = CreateBrush(Color.FromRgb(45, 45, 45));
			// dayBackground, lime and the abgl color below all hold 0,122,204. dayBackground fills
			// ordinary items and lime draws their borders and line, so with these values an item's
			// outline matches its fill. Giving either brush another value is what would make the
			// outline stand apart from the fill.
			Brush dayBackground = CreateBrush(Color.FromRgb(0, 122, 204));
			// blue is 0,207,255. It fills today cells and selected, active and chosen items, and
			// it becomes nowBrush. It is also the source color that the timetable and resource
			// today styles re-create with alpha 150. Those styles cast it to SolidColorBrush, so
			// CreateBrush must return that type for blue.
			Brush blue = CreateBrush(Color.FromRgb(0, 207, 255));
			Brush bluish = CreateBrush(Color.FromRgb(255, 255, 255));
			Brush lime = CreateBrush(Color.FromRgb(0, 122, 204));
			// vltGray, at 181,181,181, is the lightest gray here. It outlines active and chosen
			// items and, under the name dkGray, colors the text of padding cells and padding
			// headers.
			Brush vltGray = CreateBrush(Color.FromRgb(181, 181, 181));
			// ltGray, at 74,74,74, draws nearly every border and grid line. It is only 14 steps
			// per channel lighter than the black fill at 60, so the lines show with low contrast
			// against it.
			Brush ltGray = CreateBrush(Color.FromRgb(74, 74, 74));
			// This copies the reference, not the brush: dkGray and vltGray are one object. The
			// padding text and the active and chosen item borders therefore always share one
			// color, and any style naming either points at the same brush.
			Brush dkGray = vltGray;
			// abgl is a Color struct rather than a brush. Its R, G and B bytes are read into both
			// gradient stops of each call below, so the two stops differ only in alpha.
			var abgl = Color.FromRgb(0, 122, 204);
			// The first stop has alpha 0, fully transparent, and the second has alpha 130, about
			// 51% opaque since 130/255 is roughly 0.51. The brush therefore runs from clear to a
			// half-strength version of the abgl color. nowFillBrush and dateBrush receive
			// identical colors and differ only in the last argument, 90 here and 0 for dateBrush;
			// BrushFactory decides how that number is used.
			Brush nowFillBrush = BrushFactory.LinearGradient(
				Color.FromArgb(0, abgl.R, abgl.G, abgl.B),
				Color.FromArgb(130, abgl.R, abgl.G, abgl.B), 90);
			// nowBrush is the blue object itself rather than a copy. It goes to the
			// NowBrushProperty of the timetable and of all three resource timelines, so those and
			// the today styles that use blue share one brush.
			Brush nowBrush = blue;
			// dateBrush goes to the NowFillBrushProperty of the three resource timelines, whereas
			// the timetable receives nowFillBrush. The two brushes share colors and differ only in
			// the final argument.
			Brush dateBrush = BrushFactory.LinearGradient(
				Color.FromArgb(0, abgl.R, abgl.G, abgl.B),
				Color.FromArgb(130, abgl.R, abgl.G, abgl.B), 0);

			// A Style holds setters for dependency properties of the given target type. This one
			// configures MonthSettings and carries sizes, flags and format strings rather than
			// brushes. HeaderStyles combines Title and MonthButtons with a bitwise OR into one
			// enum value, so another header part is added by OR-ing its flag into the same
			// expression.
			var monthSettings = new Style(typeof(MonthSettings));
			monthSettings.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty,
				(MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons)));
			monthSettings.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			monthSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty,
				MonthWeekHeaderStyle.None));
			// ShowPaddingDays is set to true. The look of those cells comes from
			// MonthPaddingCellStyle and MonthPaddingHeaderStyle, built further down with dkGray
			// text and transparent line and fill brushes.
			monthSettings.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// 24 and 16 are int literals, so these properties receive boxed int values, unlike the
			// double font sizes. 24 is also the height given to the month range header, the week
			// range period header, both timetable header sizes and each resource timeline.
			monthSettings.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 24));
			monthSettings.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 16));
			monthSettings.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 16));
			// In .NET custom date formatting, MMMM yields the full month name and yyyy a
			// four-digit year, so the title is the month name followed by the year. The month
			// range title and the middle resource timeline use the same pattern.
			monthSettings.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "MMMM yyyy"));
			// Abbreviated is the same DayOfWeekFormat the week range settings use, so both views
			// label weekdays alike as long as the two setters stay equal.
			monthSettings.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// A composite format with placeholders 0, 1 and 2. If it is passed to String.Format,
			// at least three arguments are needed, because an index without a matching argument
			// throws FormatException. The week range settings carry the identical string.
			monthSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "Month {0}, {1}/{2}"));
			monthSettings.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			monthSettings.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			monthSettings.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
#pragma warning disable CS0618
			// CS0618 is the C# warning for using a member marked Obsolete. Disabling it only
			// around this setter and restoring it right after keeps the warning active for any
			// other obsolete member used in the file. The setter still writes MonthCellLayout.Grid
			// explicitly, so the style does not fall back on the property's own default.
			monthSettings.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
#pragma warning restore CS0618
			// Seal locks the style: from here on, adding to or changing its setters throws
			// InvalidOperationException, so every setter has to be added above this call. Sealing
			// before the style is published also lets one instance be applied by many elements.
			monthSettings.Seal();
			// Assigning after Seal means Instance only receives finished styles from this method.
			// The same seal-then-assign order is repeated for every block below.
			Instance.MonthSettingsStyle = monthSettings;

			// The outer month area uses normalText, white text on the black fill with ltGray
			// lines, and a uniform margin of 1. It has no border width and a content margin of
			// (0,0,1,1). Thickness arguments run left, top, right, bottom, so that content margin
			// sets one unit on the right and bottom sides and nothing on the left or top.
			var monthCalendar = new Style(typeof(CalendarStyle));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 1, 1)));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			// BorderBrush and the four per-side brushes all get ltGray, so whichever of them the
			// drawing code consults yields the same color. The same five-brush pattern repeats in
			// every CalendarStyle below, usually with ltGray.
			monthCalendar.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			// Background and FillBrush receive the same black object, as in most styles here. The
			// padding cell and padding header are the only styles that give the two different
			// colors, pairing a black Background with a transparent fill.
			monthCalendar.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthCalendar.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			monthCalendar.Seal();
			Instance.MonthCalendarStyle = monthCalendar;

			// The month header uses sectionText (16) and a darkGray background and fill, with
			// margin and content margin both 0. Every other setter matches the month calendar, so
			// header and body share font family, weight, stretch and alignment.
			var monthHeader = new Style(typeof(CalendarStyle));
			monthHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			monthHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			monthHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			monthHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			monthHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			monthHeader.Seal();
			Instance.MonthHeaderStyle = monthHeader;

			// The sub-header is the only month-view style with lime text, set in smallText on
			// black. Its setters come in a different sequence from the neighbouring blocks, with
			// LineBrush before Background and Foreground last. That changes nothing, because no
			// property is set twice in the style.
			var monthSubHeader = new Style(typeof(CalendarStyle));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			monthSubHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lime));
			monthSubHeader.Seal();
			Instance.MonthSubHeaderStyle = monthSubHeader;

			// The cell settings give the first-day-of-month, first-day-of-year and general formats
			// the same d MMM pattern, so all three produce identical text. Because the pattern is
			// longer than one character, .NET reads d as the day of month without a leading zero,
			// not as the standard short-date format. MMM is the abbreviated month name.
			var monthCellSettings = new Style(typeof(CellSettings));
			monthCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "d MMM"));
			monthCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "d MMM"));
			monthCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "d MMM"));
			// HeaderSize 20 is an int, the same value as the item header size and the week range
			// day-names header height. RotateHeader is false and ShowToday is true, the same as in
			// the other two cell settings blocks.
			monthCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			monthCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			monthCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			monthCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			monthCellSettings.Seal();
			Instance.MonthCellSettingsStyle = monthCellSettings;

			// Ordinary month cells pair a border of 1 on every side with a margin of (0,0,-1,-1).
			// The negative right and bottom values equal the border width. When the margin is
			// applied as in WPF layout, each cell reaches one unit into its right and lower
			// neighbour, so two adjacent 1-unit borders draw as a single line instead of a 2-unit
			// one.
			var monthCell = new Style(typeof(CalendarStyle));
			monthCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			monthCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			monthCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			monthCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			monthCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			monthCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			monthCell.Seal();
			Instance.MonthCellStyle = monthCell;

			// Cell headers draw a bottom border only, since Thickness(0,0,0,1) is left, top,
			// right, bottom. With HeaderPosition Top in the cell settings, that line sits on the
			// header's edge toward the rest of the cell. Text is smallText on black.
			var monthCellHeader = new Style(typeof(CalendarStyle));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthCellHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			monthCellHeader.Seal();
			Instance.MonthCellHeaderStyle = monthCellHeader;

			// Padding cells keep the ordinary cell geometry, margin (0,0,-1,-1) and border 1, but
			// draw text in dkGray (181,181,181). LineBrush and FillBrush get Brushes.Transparent
			// while Background stays black.
			var monthPaddingCell = new Style(typeof(CalendarStyle));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, dkGray));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			// Brushes.Transparent is the shared WPF brush whose color has alpha zero. Setting it
			// rather than leaving the setter out puts an explicit value on the property, and a
			// style value takes priority over the property's default.
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Transparent));
			monthPaddingCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.Transparent));
			monthPaddingCell.Seal();
			Instance.MonthPaddingCellStyle = monthPaddingCell;

			// The padding header is the only cell header with a non-zero margin: (0,0,0,2) adds 2
			// units below its one-unit bottom border, while the regular and today cell headers use
			// a margin of 0. It shares the padding cell's dkGray text and transparent line and
			// fill.
			var monthPaddingHeader = new Style(typeof(CalendarStyle));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, dkGray));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 2)));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Transparent));
			monthPaddingHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.Transparent));
			monthPaddingHeader.Seal();
			Instance.MonthPaddingHeaderStyle = monthPaddingHeader;

			// Today's cell keeps the ordinary cell shape but sets Background, LineBrush and
			// FillBrush all to blue (0,207,255), with bluish text. bluish holds 255,255,255 like
			// white, so the blue brushes, not the text color, are what set today apart from other
			// cells.
			var monthTodayCell = new Style(typeof(CalendarStyle));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, blue));
			monthTodayCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			monthTodayCell.Seal();
			Instance.MonthTodayCellStyle = monthTodayCell;

			// Today's header copies the cell header shape, with smallText, zero margin and a
			// bottom border only, and switches the three fill brushes to blue. Only color
			// separates it from an ordinary cell header.
			var monthTodayHeader = new Style(typeof(CalendarStyle));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, blue));
			monthTodayHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			monthTodayHeader.Seal();
			Instance.MonthTodayHeaderStyle = monthTodayHeader;

			// The month range numbers agree with each other: MonthsPerRow 2 times VisibleRows 2
			// gives 4, the value of NumberOfMonths, and ScrollInterval is 4 as well. Changed the
			// same way, a layout of 3 per row and 2 rows would give 6 for NumberOfMonths and
			// ScrollInterval. HeaderStyles ORs Title and Buttons into one value.
			var monthRangeSettings = new Style(typeof(MonthRangeSettings));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 24));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty,
				(MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons)));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(0)));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, "MMMM yyyy"));
			// The separator is a hyphen with one space on each side, three characters in all. The
			// week range settings use the same string, and their weekend grouping uses ' / ' in
			// the same spaced form.
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, " - "));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			monthRangeSettings.Seal();
			Instance.MonthRangeSettingsStyle = monthRangeSettings;

			// The month range body copies the month calendar except for ContentMargin, which is 0
			// here instead of (0,0,1,1).
			var monthRangeCalendar = new Style(typeof(CalendarStyle));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthRangeCalendar.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			monthRangeCalendar.Seal();
			Instance.MonthRangeCalendarStyle = monthRangeCalendar;

			// Only this header uses mainText (18). Like the month header it fills with darkGray,
			// but it keeps a uniform margin of 1 where the month header has 0.
			var monthRangeHeader = new Style(typeof(CalendarStyle));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mainText));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			monthRangeHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			monthRangeHeader.Seal();
			Instance.MonthRangeHeaderStyle = monthRangeHeader;

			// The week range settings hold sizes for the period header (24) and the day-names
			// header (20), and weekday labels in Abbreviated form. Weekend grouping is on with ' /
			// ' as its separator, and the block also sets the title and week-header formats.
			// ReferenceHeaderHeight is 0, the only zero header height in this block.
			var weekRangeSettings = new Style(typeof(WeekRangeSettings));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 24));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 20));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, " / "));
			// null is given as an explicit setter value. A style setter outranks a property's
			// default in WPF value precedence, so this null replaces whatever default
			// OddMonthsBrush declares. The list view does the same for OddWeeksBrush.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, null));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// Placeholder 0 carries its own format after the colon. Argument 0 must therefore be a
			// value that understands the MMMM yyyy specifiers, such as a DateTime, and it prints
			// as month name and year. Argument 1 follows the literal word Week with default
			// formatting.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, "{0:MMMM yyyy} Week {1}"));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, " - "));
			// WeekPerRow together with VisibleColumns 1 and VisibleRows 5 fixes a visible grid of
			// one column and five rows.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value, the same enum and the same
			// None used for WeekHeaderStyle in the month settings. The width of 16 beside it also
			// matches the month settings.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 16));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, "Month {0}, {1}/{2}"));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			weekRangeSettings.Seal();
			Instance.WeekRangeSettingsStyle = weekRangeSettings;

			// Same values as the month cell settings, built as a separate Style object so that
			// either view can be changed without touching the other.
			var weekRangeCellSettings = new Style(typeof(CellSettings));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "d MMM"));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "d MMM"));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "d MMM"));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			weekRangeCellSettings.Seal();
			Instance.WeekRangeCellSettingsStyle = weekRangeCellSettings;

			// The week range cell repeats the month cell exactly, including the (0,0,-1,-1) margin
			// against a 1-unit border that lets neighbouring borders overlap.
			var weekRangeCell = new Style(typeof(CalendarStyle));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			weekRangeCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			weekRangeCell.Seal();
			Instance.WeekRangeCellStyle = weekRangeCell;

			// Repeats the month cell header: bottom border only, zero margin, smallText, white on
			// black.
			var weekRangeCellHeader = new Style(typeof(CalendarStyle));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			weekRangeCellHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			weekRangeCellHeader.Seal();
			Instance.WeekRangeCellHeaderStyle = weekRangeCellHeader;

			// Unlike the month calendar, the week range body has margin 0 and puts its spacing
			// into the content margin (0,0,1,1), which adds one unit on the right and bottom only.
			var weekRangeCalendar = new Style(typeof(CalendarStyle));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 1, 1)));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			weekRangeCalendar.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			weekRangeCalendar.Seal();
			Instance.WeekRangeCalendarStyle = weekRangeCalendar;

			// The week range main header uses sectionText on darkGray with no margin, content
			// margin or border width, the same values as the month header.
			var weekRangeHeader = new Style(typeof(CalendarStyle));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			weekRangeHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			weekRangeHeader.Seal();
			Instance.WeekRangeHeaderStyle = weekRangeHeader;

			// Day names use smallText in lime on black with no border width. The row's height is
			// not among these setters; the settings above give DayNamesHeaderHeight 20.
			var weekRangeDayNamesHeader = new Style(typeof(CalendarStyle));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lime));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			weekRangeDayNamesHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			weekRangeDayNamesHeader.Seal();
			Instance.WeekRangeDayNamesHeaderStyle = weekRangeDayNamesHeader;

			// The week numbers header carries the same values as the day-names header but is its
			// own Style instance, so the two can diverge without one edit affecting the other.
			var weekRangeWeekNumbersHeader = new Style(typeof(CalendarStyle));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lime));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			weekRangeWeekNumbersHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			weekRangeWeekNumbersHeader.Seal();
			Instance.WeekRangeWeekNumbersHeaderStyle = weekRangeWeekNumbersHeader;

			// Today's cell in the week range matches the month view's today cell: blue background,
			// line and fill, bluish text and the overlapping cell margin.
			var weekRangeTodayCell = new Style(typeof(CalendarStyle));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, blue));
			weekRangeTodayCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			weekRangeTodayCell.Seal();
			Instance.WeekRangeTodayCellStyle = weekRangeTodayCell;

			// Matches the month view's today header: smallText, a bottom border only and blue
			// brushes.
			var weekRangeTodayHeader = new Style(typeof(CalendarStyle));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, blue));
			weekRangeTodayHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			weekRangeTodayHeader.Seal();
			Instance.WeekRangeTodayHeaderStyle = weekRangeTodayHeader;

			// In the list view settings, NumberOfCells 14 is twice VisibleCells 7, with CellUnits
			// Day and a ScrollStep of 1. HeaderStyles ORs Header and HeaderPerCell into one value.
			// Both the item orientation and the view orientation are Horizontal.
			var listViewSettings = new Style(typeof(ListViewSettings));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 0));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// SnapUnit Second with a count of 1 is set although EnableSnapping is false here, so
			// the style carries a snap unit either way. The timetable uses the same pair, and the
			// resource view pairs it with snapping enabled.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// Same three-placeholder shape as the month week header format, with Week in place of
			// Month. A formatter needs at least three arguments for indexes 0 to 2.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, "Week {0}, {1}/{2}"));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			// HeaderSize 36 exceeds the 24 used for main header heights elsewhere in this method.
			// GroupHeaderSize and TotalLaneCount above are 0, and ShowGroupHeader is false.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 36));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			listViewSettings.Seal();
			Instance.ListViewSettingsStyle = listViewSettings;

			// The list view cell settings differ from the month and week range ones in a single
			// setter, the first-day-of-month format.
			var listViewCellSettings = new Style(typeof(CellSettings));
			// ddd adds the abbreviated weekday name in front of d MMM. In the list view, the
			// first-day-of-month text is therefore longer than the first-day-of-year and general
			// text, which stay d MMM.
			listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "ddd d MMM"));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "d MMM"));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "d MMM"));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			listViewCellSettings.Seal();
			Instance.ListViewCellSettingsStyle = listViewCellSettings;

			// List cells pull in only the right margin, (0,0,-1,0). Against a 1-unit border this
			// overlaps neighbours horizontally but not vertically, unlike the month and week range
			// cells, which also pull in the bottom edge.
			var listViewCell = new Style(typeof(CalendarStyle));
			listViewCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			listViewCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			listViewCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, 0)));
			listViewCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			listViewCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			listViewCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			listViewCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			listViewCell.Seal();
			Instance.ListViewCellStyle = listViewCell;

			// Same as the other cell headers: bottom-only border, zero margin, smallText on black.
			var listViewCellHeader = new Style(typeof(CalendarStyle));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			listViewCellHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			listViewCellHeader.Seal();
			Instance.ListViewCellHeaderStyle = listViewCellHeader;

			// The list view body is the only calendar-area style that combines a 1-unit border on
			// all sides with the (0,0,1,1) content margin. The month and week range bodies have a
			// border width of 0.
			var listViewCalendar = new Style(typeof(CalendarStyle));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 1, 1)));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			listViewCalendar.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			listViewCalendar.Seal();
			Instance.ListViewCalendarStyle = listViewCalendar;

			// The list view main header uses sectionText on darkGray, with no margin or border
			// width.
			var listViewHeader = new Style(typeof(CalendarStyle));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			listViewHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			listViewHeader.Seal();
			Instance.ListViewHeaderStyle = listViewHeader;

			// The list sub-header uses lime text in smallText on black, matching the month
			// sub-header's colors, size and zero margins.
			var listViewSubHeader = new Style(typeof(CalendarStyle));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lime));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			listViewSubHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			listViewSubHeader.Seal();
			Instance.ListViewSubHeaderStyle = listViewSubHeader;

			// Group headers get the same values as the list view's main header, sectionText on
			// darkGray. The settings above set ShowGroupHeader false and GroupHeaderSize 0, while
			// RotateGroupHeaderTexts is true.
			var listViewGroupHeader = new Style(typeof(CalendarStyle));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			listViewGroupHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			listViewGroupHeader.Seal();
			Instance.ListViewGroupHeaderStyle = listViewGroupHeader;

			// List view today cells use (0,0,-1,-1) and so pull in the bottom edge as well,
			// whereas ordinary list cells pull in only the right edge.
			var listViewTodayCell = new Style(typeof(CalendarStyle));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, blue));
			listViewTodayCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			listViewTodayCell.Seal();
			Instance.ListViewTodayCellStyle = listViewTodayCell;

			// Today header for the list view, identical in values to the month and week range
			// today headers.
			var listViewTodayHeader = new Style(typeof(CalendarStyle));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, blue));
			listViewTodayHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			listViewTodayHeader.Seal();
			Instance.ListViewTodayHeaderStyle = listViewTodayHeader;

			// In the timetable settings, collisions, day items, work time and item spans are
			// enabled and snapping is off. The visible day runs from StartTime to EndTime. Sizes
			// are ints: cells 25, timeline 45, header minimums 20 and header sizes 24.
			var timetableSettings = new Style(typeof(TimetableSettings));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// 24 * 60 is a constant expression that evaluates to the int 1440, and the cast keeps
			// it an int. With StartTime 0 set further down, the range spans 0 to 1440, the number
			// of minutes in 24 hours.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, (int)(24 * 60)));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// HH:mm is the .NET pattern for a two-digit 24-hour hour and two-digit minutes. Five
			// past nine in the evening formats as 21:05, and five past nine in the morning as
			// 09:05.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, "HH:mm"));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			// In C# source the doubled backslashes become single ones, so the format string holds
			// \d and \m. In .NET date formatting a backslash makes the next character literal, so
			// those two letters are copied as text instead of being read as day or minute
			// specifiers.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, "ddd\\day d MMM\\monthyyyy"));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			// MaxAllDayItems 4, MaxGroupNesting 20 and MinItemSize 15 are ints. The resource view
			// below uses the same MinItemSize of 15.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.MaxGroupNestingProperty, 20));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// The timetable's now brushes are the shared blue and the gradient nowFillBrush (last
			// argument 90), while the resource timelines use dateBrush (0) for their fill.
			// ShowCurrentTime is set to false further down in this block.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, nowBrush));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, nowFillBrush));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowDayNamesInHoursProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowNextDayHoursProperty, false));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// TimeSpan.FromHours gives offsets of 17:00 and 08:00 from midnight, a nine-hour span.
			// These are TimeSpan values while StartTime and EndTime are int. Comparing the two
			// pairs needs a conversion such as TotalMinutes, which for 17 hours is 1020.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			// CellSize 25, ColumnBandSize 0 and the header sizes below are ints. The resource
			// view's CellSize of 50 is twice this value.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 25));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			// The minimum sizes of 20 sit 4 units below the header sizes of 24 that follow.
			timetableSettings.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.MainHeaderMinSizeProperty, 20));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 24));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			timetableSettings.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 45));
			timetableSettings.Seal();
			Instance.TimetableSettingsStyle = timetableSettings;

			// The timetable body has a 1-unit border on every side and zero margin and content
			// margin, with white text on black and ltGray lines.
			var timetableCalendar = new Style(typeof(CalendarStyle));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			timetableCalendar.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			timetableCalendar.Seal();
			Instance.TimetableCalendarStyle = timetableCalendar;

			// Timetable cells add a content margin of 2 on every side inside a 1-unit border.
			// Unlike month cells they use margin 0, with no negative value to overlap neighbouring
			// borders.
			var timetableCell = new Style(typeof(CalendarStyle));
			timetableCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			timetableCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			timetableCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			timetableCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			timetableCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			timetableCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			timetableCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			timetableCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			timetableCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			timetableCell.Seal();
			Instance.TimetableCellStyle = timetableCell;

			// The main header uses sectionText on darkGray with a content margin of 2 and no
			// border width. The content margin is the one setter that differs from the week range
			// header.
			var timetableMainHeader = new Style(typeof(CalendarStyle));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			timetableMainHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			timetableMainHeader.Seal();
			Instance.TimetableMainHeaderStyle = timetableMainHeader;

			// The sub-header uses smallText with lime text on black and a content margin of 2, the
			// same colors as the month and list sub-headers.
			var timetableSubHeader = new Style(typeof(CalendarStyle));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallText));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lime));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			timetableSubHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			timetableSubHeader.Seal();
			Instance.TimetableSubHeaderStyle = timetableSubHeader;

			// The time line area uses normalText with a 1-unit border on all sides and no content
			// margin. Its width is not set here; TimelineSize 45 sits in the settings block.
			var timetableTimeline = new Style(typeof(CalendarStyle));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			timetableTimeline.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			timetableTimeline.Seal();
			Instance.TimetableTimelineStyle = timetableTimeline;

			// Day header values equal the main header's: sectionText on darkGray with content
			// margin 2. The settings above set ShowDayHeader false and DayHeaderMinSize 20.
			var timetableDayHeader = new Style(typeof(CalendarStyle));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			timetableDayHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			timetableDayHeader.Seal();
			Instance.TimetableDayHeaderStyle = timetableDayHeader;

			// The timetable's today style keeps the overlapping cell margin (0,0,-1,-1) with a
			// 1-unit border. It builds its three blue brushes with partial alpha instead of using
			// blue directly.
			var timetableToday = new Style(typeof(CalendarStyle));
			timetableToday.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			timetableToday.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			timetableToday.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timetableToday.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timetableToday.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timetableToday.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			timetableToday.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timetableToday.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timetableToday.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timetableToday.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
			timetableToday.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			timetableToday.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			timetableToday.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			timetableToday.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			timetableToday.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			timetableToday.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			timetableToday.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			// The cast only succeeds if CreateBrush returned a SolidColorBrush for blue; any other
			// Brush type throws InvalidCastException here. The color is read out rather than
			// reusing blue, so that a new alpha can be set while the red, green and blue bytes
			// stay 0, 207 and 255.
			SolidColorBrush brush = (SolidColorBrush)blue;
			// Each setter receives its own new SolidColorBrush of ARGB 150,0,207,255, about 59%
			// opaque since 150/255 is roughly 0.59. The three brushes are equal in value but are
			// separate objects, shared neither with blue nor with each other.
			timetableToday.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(
				Color.FromArgb(150, brush.Color.R, brush.Color.G, brush.Color.B))));
			timetableToday.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(
				Color.FromArgb(150, brush.Color.R, brush.Color.G, brush.Color.B))));
			timetableToday.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(
				Color.FromArgb(150, brush.Color.R, brush.Color.G, brush.Color.B))));
			timetableToday.Seal();
			Instance.TimetableTodayStyle = timetableToday;

			// The item settings hold sizes and visibility flags for items rather than colors.
			// Header 20, item Size 18 and MoveBandSize 5 are ints, ResizeBandSize is 0, and
			// Padding is a Thickness of 2 on each side.
			var itemDefaults = new Style(typeof(ItemSettings));
			itemDefaults.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			// Setter's constructor takes a DependencyProperty, so ItemSettings.MoveWhole has to be
			// one for this call to type-check, even without the Property suffix the other fields
			// carry.
			itemDefaults.Setters.Add(new Setter(ItemSettings.MoveWhole, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			itemDefaults.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
			itemDefaults.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
			itemDefaults.Setters.Add(new Setter(ItemSettings.SizeProperty, 18));
			// ShowItemEffect is false and UseItemEffect is true. They are separate properties,
			// each set once, so neither setter replaces the other.
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowTooltipProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, false));
			// Recurrence icons, recurrence exception icons, reminder icons, tooltips and
			// continuation arrows are all switched on here. The more-items cue and
			// incomplete-segment capping are off.
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, true));
			itemDefaults.Setters.Add(new Setter(ItemSettings.UseItemEffectProperty, true));
			itemDefaults.Seal();
			Instance.ItemSettingsStyle = itemDefaults;

			// The ordinary item look is white normalText on dayBackground with lime borders and
			// line, a uniform margin of 1 and a 1-unit border. lime and dayBackground hold the
			// same 0,122,204, so under these values the border does not contrast with the fill.
			var itemStyle = new Style(typeof(CalendarStyle));
			itemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			itemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			itemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			itemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			itemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			itemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			itemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			itemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			itemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			itemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			itemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			itemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			itemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lime));
			itemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, lime));
			itemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, lime));
			itemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, lime));
			itemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, lime));
			itemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, dayBackground));
			itemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, dayBackground));
			itemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lime));
			itemStyle.Seal();
			Instance.ItemStyle = itemStyle;

			// Selected items switch the fill to blue and the text to bluish while keeping the lime
			// border, margin and border width of the ordinary item style.
			var selectedItemStyle = new Style(typeof(CalendarStyle));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1.0)));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.0)));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lime));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, lime));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, lime));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, lime));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, lime));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			selectedItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lime));
			selectedItemStyle.Seal();
			Instance.SelectedItemStyle = selectedItemStyle;

			// Active items use a blue fill with vltGray (181,181,181) borders and line and white
			// text. Against the shared blue fill, the light gray outline is what separates them
			// from selected items, which keep lime.
			var activeItemStyle = new Style(typeof(CalendarStyle));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, vltGray));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, vltGray));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, vltGray));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, vltGray));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, vltGray));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			activeItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, vltGray));
			activeItemStyle.Seal();
			Instance.ActiveItemStyle = activeItemStyle;

			// The chosen item style differs from the active one only in Foreground, bluish instead
			// of white. Both hold 255,255,255, so the two produce the same values while remaining
			// separate objects that can be changed apart.
			var chosenItemStyle = new Style(typeof(CalendarStyle));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, vltGray));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, vltGray));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, vltGray));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, vltGray));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, vltGray));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, blue));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, blue));
			chosenItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, vltGray));
			chosenItemStyle.Seal();
			Instance.ChosenItemStyle = chosenItemStyle;

			// In the resource view settings, snapping is enabled, unlike the list view and
			// timetable, with the same one-second unit and count of 1. Rows are expandable and the
			// group row header is on, grid lines are dotted, and the view style is Lanes.
			var resourceViewSettings = new Style(typeof(ResourceViewSettings));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.GridLineStyleProperty, LineStyle.Dotted));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Second));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 2));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			// TickSize 7, LaneSize 26, RowHeaderSize 80 and VisibleRows 1 are ints. LaneSize 26
			// leaves 8 units beyond the item Size of 18 set in the item settings.
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 7));
			// CellSize 50 is twice the timetable cell size of 25. The two settings are
			// independent, so changing one leaves the other as it is.
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 50));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 80));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			resourceViewSettings.Seal();
			Instance.ResourceViewSettingsStyle = resourceViewSettings;

			// The resource body has a 1-unit border on every side with zero margins, the same
			// values as the timetable body.
			var resourceCalendar = new Style(typeof(CalendarStyle));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			resourceCalendar.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			resourceCalendar.Seal();
			Instance.ResourceViewCalendarStyle = resourceCalendar;

			// The resource header uses sectionText on darkGray, with no margins or border width.
			var resourceHeader = new Style(typeof(CalendarStyle));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			resourceHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			resourceHeader.Seal();
			Instance.ResourceViewHeaderStyle = resourceHeader;

			// Resource cells draw borders on the left and bottom only, Thickness(1,0,0,1), and use
			// margin 0. They have no negative margin like the month cells.
			var resourceCell = new Style(typeof(CalendarStyle));
			resourceCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			resourceCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			resourceCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			resourceCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceCell.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceCell.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceCell.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceCell.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			resourceCell.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			resourceCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			resourceCell.Seal();
			Instance.ResourceViewCellStyle = resourceCell;

			// Rows take exactly the values of resource cells, including the left-and-bottom
			// border.
			var resourceRow = new Style(typeof(CalendarStyle));
			resourceRow.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceRow.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			resourceRow.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceRow.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceRow.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceRow.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceRow.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceRow.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceRow.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceRow.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceRow.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			resourceRow.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			resourceRow.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceRow.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceRow.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceRow.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceRow.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceRow.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, black));
			resourceRow.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			resourceRow.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, black));
			resourceRow.Seal();
			Instance.ResourceViewRowStyle = resourceRow;

			// Unlike the timetable's today style, the resource today style has zero margin and
			// zero border width, so it has no overlapping margin. Its brushes follow the same
			// alpha-150 pattern.
			var resourceToday = new Style(typeof(CalendarStyle));
			resourceToday.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceToday.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, normalText));
			resourceToday.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceToday.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceToday.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceToday.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, bluish));
			resourceToday.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceToday.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceToday.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceToday.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceToday.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			resourceToday.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			resourceToday.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceToday.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceToday.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceToday.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceToday.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			// The local brush from the timetable block is reused and set to blue again. The cast
			// has the same requirement that blue be a SolidColorBrush.
			brush = (SolidColorBrush)blue;
			// As in the timetable block, three separate new brushes of ARGB 150,0,207,255 are
			// created, one for each setter.
			resourceToday.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(
				Color.FromArgb(150, brush.Color.R, brush.Color.G, brush.Color.B))));
			resourceToday.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(
				Color.FromArgb(150, brush.Color.R, brush.Color.G, brush.Color.B))));
			resourceToday.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(
				Color.FromArgb(150, brush.Color.R, brush.Color.G, brush.Color.B))));
			resourceToday.Seal();
			Instance.ResourceViewTodayStyle = resourceToday;

			// The top timeline counts one year per unit and formats labels with yyyy, the
			// four-digit year. ShowCurrentTime is true, NowBrush is the shared blue and
			// NowFillBrush is dateBrush. Its look comes from the CalendarStyle built next.
			var resourceTimelineTop = new Style(typeof(TimelineSettings));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.FormatProperty, "yyyy"));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, dateBrush));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			resourceTimelineTop.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			resourceTimelineTop.Seal();
			Instance.ResourceViewTopTimelineSettingsStyle = resourceTimelineTop;

			// The three timeline styles are the only ones here aligned Left and the only ones with
			// a content margin of 3. This top band paints background, fill and line in darkGray.
			var resourceTimelineTopStyle = new Style(typeof(CalendarStyle));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, darkGray));
			resourceTimelineTopStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			resourceTimelineTopStyle.Seal();
			Instance.ResourceViewTopTimelineStyle = resourceTimelineTopStyle;

			// The middle timeline steps one month per unit with the MMMM yyyy format, full month
			// name and four-digit year, matching the month view title.
			var resourceTimelineMiddle = new Style(typeof(TimelineSettings));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMMM yyyy"));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, dateBrush));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			resourceTimelineMiddle.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			resourceTimelineMiddle.Seal();
			Instance.ResourceViewMiddleTimelineSettingsStyle = resourceTimelineMiddle;

			// Same values as the top timeline style, including the darkGray line brush.
			var resourceTimelineMiddleStyle = new Style(typeof(CalendarStyle));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, darkGray));
			resourceTimelineMiddleStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			resourceTimelineMiddleStyle.Seal();
			Instance.ResourceViewMiddleTimelineStyle = resourceTimelineMiddleStyle;

			// The bottom timeline steps one day per unit. ddd MMM d prints the abbreviated
			// weekday, the abbreviated month and the day number without a leading zero.
			var resourceTimelineBottom = new Style(typeof(TimelineSettings));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.FormatProperty, "ddd MMM d"));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, dateBrush));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			resourceTimelineBottom.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			resourceTimelineBottom.Seal();
			Instance.ResourceViewBottomTimelineSettingsStyle = resourceTimelineBottom;

			// The bottom timeline's look is sectionText, left-aligned, with content margin 3 on
			// darkGray.
			var resourceTimelineBottomStyle = new Style(typeof(CalendarStyle));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, font));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sectionText));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, white));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, ltGray));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, ltGray));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, ltGray));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, ltGray));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, ltGray));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
			// The bottom band's line uses ltGray, the one setter where it differs from the top and
			// middle timeline styles, which draw the line in darkGray.
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, ltGray));
			resourceTimelineBottomStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
			resourceTimelineBottomStyle.Seal();
			// This is the last assignment. The method neither returns early nor catches
			// exceptions, so once CreateDefaults returns normally, every style property it sets on
			// Instance has been filled.
			Instance.ResourceViewBottomTimelineStyle = resourceTimelineBottomStyle;
		}
	}
}
