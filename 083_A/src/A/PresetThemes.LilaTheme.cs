/*
 * Fills the lila preset of PresetThemes: a purple, violet and orchid calendar look with orange
 * brushes on the Today and Now properties and blue item boxes, built into one static instance
 * field by field. The month, month-range, week-range, list-view, timetable, item and resource-view
 * parts each get a settings Style aimed at their own settings type. CalendarStyle looks for their
 * body, headers, cells and selections follow it. A few values made once near the top (a shadow,
 * two orange fills, an orange brush) are handed by reference to several setters. Most other
 * brushes are created inside the setter that needs them. lilaTheme is replaced before any style
 * exists, so code that reads it while this method runs sees a new instance whose later fields
 * still hold what that instance started with.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows;
using IxvoTran.Scheduling.Wpf;
using IxvoTran.Common.Wpf;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Documents;

namespace A
{
	internal sealed partial class PresetThemes : CalendarTheme
	{
		/// <summary>
		/// Builds the whole theme in one pass: each block creates a Style, adds setters, seals it
		/// and stores it in one field of lilaTheme. Shared colours and brushes are computed near the top
		/// and reused by blocks far below, so those declarations must stay above their first use.
		/// </summary>
		static void CreateLilaTheme()
		{
			// Created before anything else because every later step writes a sealed style into it.
			// A write placed above this line would land on whatever lilaTheme held before, and each run
			// of this method replaces lilaTheme with a fresh instance.
			lilaTheme = new PresetThemes();
			// The shadow is set up through plain property writes, which are allowed only while d
			// is still unfrozen. Any new property assignment for it has to go between this
			// constructor and the Freeze call below. As written, it is offset by 2 and blurred
			// over a radius of 7. Its colour is an opaque pale grey with slightly more blue, 200,
			// 200, 210.
			DropShadowEffect d = new DropShadowEffect();
			d.ShadowDepth = 2;
			d.BlurRadius = 7;
			d.Color = Color.FromArgb(255, 200, 200, 210);
			// Frozen before any setter takes it, because this one effect instance is shared by the
			// itemStyle, itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle blocks further down. A frozen Freezable is read-only, so no
			// consumer can change the shadow for the other three, and it can be used from any
			// thread.
			d.Freeze();
			// Colors.Orange is a Color struct, so lightActive is a separate copy whose R, G and B
			// feed both gradients below. Changing it retints todayFillBrush and todayActiveFill
			// but not todayBrush, which takes Brushes.Orange on its own and would have to be
			// changed separately.
			var lightActive = Colors.Orange;
			// Both entries share lightActive's RGB and differ only in alpha, 0 and 130, so the
			// strongest end is about 51 percent opaque (130 / 255). This single brush object goes
			// to the TodayFillBrush setters of the monthDaySettings, weekRangeCellSettings and
			// listViewCellSettings blocks and to the timetable's NowFillBrush.
			var todayFillBrush = Utilities.CreateGradient(Color.FromArgb(0, lightActive.R, lightActive.G, lightActive.B), Color.FromArgb(130, lightActive.R, lightActive.G, lightActive.B), 90);
			// Brushes.Orange returns a shared brush instance. Every setter given todayBrush holds
			// that same object: the three CellSettings TodayBrush setters, the timetable's
			// NowBrush and the three TimelineSettings NowBrush setters.
			var todayBrush = Brushes.Orange;
			// The arguments match todayFillBrush except the last one, 0 instead of 90. Only the
			// three TimelineSettings blocks at the end take this brush, as their NowFillBrush. The
			// cell settings and the timetable keep todayFillBrush.
			var todayActiveFill = Utilities.CreateGradient(Color.FromArgb(0, lightActive.R, lightActive.G, lightActive.B), Color.FromArgb(130, lightActive.R, lightActive.G, lightActive.B), 0);
			// The first settings Style. Its target type is MonthSettings rather than
			// CalendarStyle, so its setters carry layout, header and format choices for the month
			// view rather than fonts and brushes.
			Style s = new Style(typeof(MonthSettings));
			// The two enum members are combined with a bitwise OR, so one value carries both Title
			// and MonthButtons. Removing one operand drops only that part.
			s.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			s.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			s.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			s.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// Heights and widths here are integer literals and box as int. The font sizes in the
			// CalendarStyle blocks are written as 8.0, 11.0 or 12.0 so they box as double. A
			// Setter value must suit the type its property was registered with, so a literal's
			// form should follow the property it targets.
			s.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 30));
			s.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 16));
			s.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 16));
			// Under .NET custom date formatting, MMMM is the full month name and yyy is the year
			// padded to at least three digits, so a four-digit year comes out whole.
			// MonthRangeSettings uses the same string for its title.
			s.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "MMMM yyy"));
			s.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// WeekRangeSettings receives the same "Wk d" string further down, so the month and
			// week-range views keep one week header format only if both literals are edited
			// together.
			s.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "Wk d"));
			s.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// Leading and trailing week counts are both 0. Padding days are switched on separately
			// through ShowPaddingDays above.
			s.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			s.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
			s.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			// Seal locks the Style, and a further Setters.Add on s after this call throws
			// InvalidOperationException. That is why each later block starts from a new Style
			// instead of extending this one.
			s.Seal();
			// The field keeps this sealed instance. Pointing s at the next Style on the following
			// line does not change what month refers to.
			lilaTheme.month = s;
			// The first CalendarStyle block. The CalendarStyle blocks below repeat the same list
			// of properties: font family, size, stretch, style and weight, foreground, the three
			// alignments, margin, content margin, border thickness, border brush and background.
			// Most of them differ only in values. A few add FillBrush, LineBrush, Effect or
			// per-edge border brushes.
			s = new Style(typeof(CalendarStyle));
			// A new FontFamily is built in each CalendarStyle block from the same name literal.
			// Changing the typeface means editing that literal in every one of them.
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			// The .0 makes the boxed value a double. A bare 8 would box as an int, which the
			// property system treats as a different type from double.
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// Brushes.Black is a shared instance. Other blocks write new
			// SolidColorBrush(Colors.Black) and get a fresh brush each time. Both paint the same
			// colour, but a search for one spelling misses the other.
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Margin 1 on every side with a zero content margin, inside a 1-unit Purple border on
			// every edge.
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			// The RGB 255, 240, 255 is passed to CreateSolidBrush in the monthStyle, monthRangeStyle, weekRangeStyle, listViewStyle, timetableStyle and resourceViewCalendarStyle blocks. Each
			// copy is a separate literal, so a palette change has to touch all six.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			s.Seal();
			lilaTheme.monthStyle = s;
			// Month header look: 12-point bold, with Background and FillBrush both given white,
			// MediumOrchid and Violet. The monthRangeHeaderStyle, weekRangeHeaderStyle,
			// listViewHeaderStyle and timetableHeaderStyle blocks each copy this block with one
			// value changed.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// SB is called twice with identical arguments, once here for Background and once on
			// the next line for FillBrush. Recolouring this header means editing both calls.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.monthHeaderStyle = s;
			// Month sub-header look: 11-point normal weight on the same three-colour background as
			// the header. Unlike the header, it has no FillBrush setter.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Thickness takes left, top, right and bottom in that order. This border therefore has
			// side and bottom edges of 1 and no top edge.
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.monthSubHeaderStyle = s;
			// The first of three CellSettings blocks. All three formats here are "MMMM", which
			// under .NET custom formatting is the full month name.
			s = new Style(typeof(CellSettings));
			s.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			// HeaderSize is 0 here and 20 in the weekRangeCellSettings and listViewCellSettings blocks. Apart from that, and listViewCellSettings's "d"
			// first-day format, the three CellSettings blocks match.
			s.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 0));
			s.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// ShowToday is on and gets todayBrush and todayFillBrush from the top of the method.
			// These are the same objects the other two CellSettings blocks receive.
			s.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			s.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			s.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, todayFillBrush));
			s.Seal();
			lilaTheme.monthDaySettings = s;
			// Month day-cell look: 8-point text aligned left, border width 0 and a fully
			// transparent background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// With a thickness of 0, the Purple border brush has no edge to paint. It would show
			// only if the thickness were raised.
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			// Color.FromArgb(0, 0, 0, 0) has alpha 0, so this is a fully transparent brush rather
			// than null. The same transparent literal recurs in the later cell, padding and
			// weekend blocks.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.monthDaySettingsStyle = s;
			// Header look for the month's day cells: 11-point normal weight, Purple text, no
			// border width and a transparent background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.monthDaySettingsHeaderStyle = s;
			// Month selected-cell look. It follows the same setter order as monthDaySettingsStyle,
			// so the two can be compared line by line.
			s = new Style(typeof(CalendarStyle));
			// Declared here but not read by this block. Only the monthSelectedElementsHeaderStyle, weekRangeSelectedElementsHeaderStyle and listViewSelectedElementsHeaderStyle backgrounds use it,
			// so it must stay above them.
			var activeColor = Colors.MediumOrchid;
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			// The same 240, 180, 240 literal appears again in the weekRangeSelectedElementsStyle and listViewSelectedElementsStyle backgrounds.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 180, 240))));
			s.Seal();
			lilaTheme.monthSelectedElementsStyle = s;
			// Header look for selected month cells. Compared with monthDaySettingsHeaderStyle, it
			// changes the foreground from Purple to Black and swaps the transparent background for
			// the activeColor gradient.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The three entries share activeColor's RGB with alpha 0, 255 and 0, so only the
			// middle entry is opaque. The weekRangeSelectedElementsHeaderStyle and listViewSelectedElementsHeaderStyle blocks pass the same array.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(0, activeColor.R, activeColor.G, activeColor.B), activeColor, Color.FromArgb(0, activeColor.R, activeColor.G, activeColor.B) })));
			s.Seal();
			lilaTheme.monthSelectedElementsHeaderStyle = s;
			// Identical to the monthDaySettingsStyle block. monthSelectedElementsStyle differs from both only in its opaque 240, 180, 240
			// background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.monthPaddingDaysStyle = s;
			// Differs from the monthDaySettingsHeaderStyle block only in foreground, 200, 160, 200 instead of Purple.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 200, 160, 200))));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.monthPaddingDaysHeaderStyle = s;
			// Month-range layout. MonthsPerRow 2 times VisibleRows 2 gives 4, the same number as
			// NumberOfMonths and ScrollInterval. These four values agree only as long as they are
			// changed together.
			s = new Style(typeof(MonthRangeSettings));
			s.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 24));
			// These flags come from MonthRangeHeaderStyles, a different enum from the month view's
			// MonthHeaderStyles, and the button member here is named Buttons rather than
			// MonthButtons.
			s.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// Spacing of 1 on the right and bottom only, zero on the left and top.
			s.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(0, 0, 1, 1)));
			s.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			s.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			s.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			s.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, "MMMM yyy"));
			// The two-dot TitleSeparator is repeated in WeekRangeSettings.
			s.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, ".."));
			s.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			s.Seal();
			lilaTheme.monthRange = s;
			// Month-range body look: 8-point centred text, margin 0, no border width and the same
			// pale 255, 240, 255 background as monthStyle.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			// Content margin of 1 on the left and top only.
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(1, 1, 0, 0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			s.Seal();
			lilaTheme.monthRangeStyle = s;
			// Same as the monthHeaderStyle block except the margin: 1 on left, top and right and 0 at the
			// bottom.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1, 1, 1, 0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.monthRangeHeaderStyle = s;
			// Week-range layout: WeekPerRow with 1 visible column and 5 visible rows, weekends
			// grouped, and abbreviated day-of-week names.
			s = new Style(typeof(WeekRangeSettings));
			// Header heights 30 and 20 are ints, like the month settings' header heights.
			s.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 30));
			s.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 20));
			s.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// The same 255, 200, 255 literal also serves as the list view's EvenWeeksBrush and as
			// the timetableCellStyle and resourceViewCellStyle backgrounds.
			s.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			s.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			// The separator includes a space on each side of the bar, and those spaces are part of
			// the literal.
			s.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, " | "));
			// A Setter may carry null. Odd months get null here while even months get a brush on
			// the line above. ListViewSettings pairs its EvenWeeksBrush and OddWeeksBrush the same
			// way.
			s.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, null));
			s.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			s.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// dd is the two-digit day of the month, MMM the abbreviated month name and yyy the
			// year padded to at least three digits.
			s.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, "dd MMM yyy"));
			s.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, ".."));
			s.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			s.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			s.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value. This is the same enum, and
			// the same None, that the month view uses for WeekHeaderStyle.
			s.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			// The week-number header width of 16 matches the month settings.
			s.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 16));
			s.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, "Wk d"));
			s.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			s.Seal();
			lilaTheme.weekRange = s;
			// Week-range body look. It matches monthStyle setter for setter except for the content
			// margin on the right.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			// A content margin of -1 on the right only. Thickness accepts the negative value as
			// written.
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, -1, 0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			s.Seal();
			lilaTheme.weekRangeStyle = s;
			// Same as the monthHeaderStyle block except the 0, 0, 0, -1 margin.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			// A -1 bottom margin paired with the 1-unit border two lines below. The resourceViewTopTimelineSettingsStyle and resourceViewMiddleTimelineSettingsStyle
			// blocks repeat the same pair.
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.weekRangeHeaderStyle = s;
			// Week-range sub-header look: 11-point bold on the three-colour background, with a
			// 1-unit Purple border.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			// A margin of 2 at the bottom only. The weekRangeWeekHeaderStyle block repeats it.
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 2)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.weekRangeSubHeaderStyle = s;
			// Identical setter for setter to the weekRangeSubHeaderStyle block, so a change meant for both must be made
			// twice.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 2)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.weekRangeWeekHeaderStyle = s;
			// Week-range cell settings. The formats and today brushes match the month's
			// CellSettings, and the header here gets 20 units at the top.
			s = new Style(typeof(CellSettings));
			s.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			s.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			s.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			s.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			s.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			s.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, todayFillBrush));
			s.Seal();
			lilaTheme.weekRangeCellSettings = s;
			// Week-range cell look: 8-point left-aligned text, a 1-unit border in Violet rather
			// than Purple, and a transparent background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Margin of 1 on the right and bottom only. The weekRangeSelectedElementsStyle block repeats it.
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 1, 1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			// A new Violet brush is created here, while the header block below takes the shared
			// Brushes.Violet. Both give the same colour.
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Violet)));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.weekRangeCellSettingsStyle = s;
			// Header look for week-range cells: 11-point normal weight with only a bottom Violet
			// edge.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			// Content margin of 2 at the top and right, matching the Top and Right alignments set
			// a few lines below.
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 2, 2, 0)));
			// Only a bottom border. The weekRangeSelectedElementsHeaderStyle, listViewCellSettingsHeaderStyle and listViewSelectedElementsHeaderStyle blocks use the same edge.
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Violet));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			// This header is pinned to the top and right instead of centred like most other
			// headers in the method.
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Right));
			// 238, 130, 238 is the RGB of Colors.Violet and 255, 255, 255 is white, written out as
			// literals. The same array recurs in the listViewCellSettingsHeaderStyle block.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 238, 130, 238), Color.FromArgb(255, 255, 255, 255) })));
			s.Seal();
			lilaTheme.weekRangeCellSettingsHeaderStyle = s;
			// Same as the weekRangeCellSettingsStyle block except a Purple border and an opaque 240, 180, 240 background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 1, 1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 180, 240))));
			s.Seal();
			lilaTheme.weekRangeSelectedElementsStyle = s;
			// Same as the weekRangeCellSettingsHeaderStyle block except the background, which uses the activeColor array instead
			// of the white and Violet stops.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 2, 2, 0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Violet));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Right));
			// The same activeColor array as the month's selected header, built again here from the
			// activeColor local declared above.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(0, activeColor.R, activeColor.G, activeColor.B), activeColor, Color.FromArgb(0, activeColor.R, activeColor.G, activeColor.B) })));
			s.Seal();
			lilaTheme.weekRangeSelectedElementsHeaderStyle = s;
			// List-view layout: day-sized cells, 14 in total with 7 visible at once, Horizontal
			// for both orientations, and one visible column.
			s = new Style(typeof(ListViewSettings));
			s.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
			// Snapping is off, yet SnapUnit and SnapUnitCount still get values further down,
			// Second and 1.
			s.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			s.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			// The even-weeks tint is the same 255, 200, 255 as the week range's even months,
			// written as a separate literal.
			s.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			s.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, false));
			s.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 20));
			// Header and HeaderPerCell are OR-ed together, so the list view gets both header kinds
			// in one value.
			s.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			s.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			s.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			s.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			s.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			s.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			s.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			s.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			// The group header is hidden here, though GroupHeaderSize 20 and
			// RotateGroupHeaderTexts true are still set above.
			s.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, false));
			s.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			s.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
			s.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			s.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// Inside a longer custom format, d is the day of the month without a leading zero,
			// unlike a lone "d", which selects the short-date pattern. MMMM is the full month name
			// and yyyy the four-digit year.
			s.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, "MMMM yyyy d"));
			s.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			// A header size of 36 is larger than the 20 used for group headers and cell headers.
			s.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 36));
			s.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			s.Seal();
			lilaTheme.listView = s;
			// List-view body look: 8-point centred text and a 1-unit Purple border on the pale
			// 255, 240, 255 background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// A margin of half a unit on each side. Thickness holds doubles, so fractional values
			// pass through as written.
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.5, 0.5, 0.5, 0.5)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0, 0, 0, 0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Purple));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			s.Seal();
			lilaTheme.listViewStyle = s;
			// Same as the monthHeaderStyle block except a content margin of 0.5 on every side.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 12.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.5)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.listViewHeaderStyle = s;
			// List-view sub-header: 11-point normal text on solid MediumOrchid, with the same
			// half-unit content margin as the list-view header.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.5)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// 186, 85, 211 is the RGB of Colors.MediumOrchid written as a literal, so it does not
			// follow activeColor. The same literal appears in SelectedDayBrush, in the timetableSubHeaderStyle
			// background and in itemColor.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
			s.Seal();
			lilaTheme.listViewSubHeaderStyle = s;
			// Same as the listViewSubHeaderStyle block except the background, which uses the three-entry array instead
			// of a solid colour.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0.5)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.listViewGroupHeaderStyle = s;
			// The third CellSettings block. It shares the same today brush instances as the other
			// two.
			s = new Style(typeof(CellSettings));
			// Used alone as a .NET format string, "d" is the standard short-date pattern, not the
			// day of the month. The other two formats here stay "MMMM", and the resourceViewBottomTimelineSettings timeline block
			// also uses a lone "d".
			s.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "d"));
			s.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "MMMM"));
			s.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			s.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			s.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			s.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			s.Setters.Add(new Setter(CellSettings.TodayBrushProperty, todayBrush));
			s.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, todayFillBrush));
			s.Seal();
			lilaTheme.listViewCellSettings = s;
			// List-view cell look: left-aligned 8-point text, half-unit margins, a Violet border
			// and a transparent background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.5, 0.5, 0.5, 0.5)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Violet)));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.listViewCellSettingsStyle = s;
			// Header look for list-view cells. It reuses the white, Violet, white array from
			// weekRangeCellSettingsHeaderStyle, but keeps content margin 0 and centres text both
			// ways instead of pinning it to the top right.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Violet));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The same literal array as in weekRangeCellSettingsHeaderStyle, written out again.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 238, 130, 238), Color.FromArgb(255, 255, 255, 255) })));
			s.Seal();
			lilaTheme.listViewCellSettingsHeaderStyle = s;
			// Same as the listViewCellSettingsStyle block except a Purple border and an opaque 240, 180, 240 background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0.5, 0.5, 0.5, 0.5)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 180, 240))));
			s.Seal();
			lilaTheme.listViewSelectedElementsStyle = s;
			// Same as the listViewCellSettingsHeaderStyle block except the background, which uses the activeColor array.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, 0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Violet));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Built a third time from activeColor, so a change to activeColor reaches all three
			// selected-header backgrounds.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(0, activeColor.R, activeColor.G, activeColor.B), activeColor, Color.FromArgb(0, activeColor.R, activeColor.G, activeColor.B) })));
			s.Seal();
			lilaTheme.listViewSelectedElementsHeaderStyle = s;
			// Timetable layout, the longest settings block. Setters for different properties do
			// not depend on each other's order, so related pairs such as StartTime and EndTime, or
			// WorkTimeStart and WorkTimeEnd, can sit far apart.
			s = new Style(typeof(TimetableSettings));
			s.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// EndTime is 1440 here and StartTime near the end of the block is 0. The range set by
			// the pair is therefore 1440 in whatever unit these properties use.
			s.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 1440));
			s.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// H is the hour on a 24-hour clock without a leading zero, and mm is the minute in two
			// digits.
			s.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, "H:mm"));
			s.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, "G ddd MMM -yy"));
			// A new opaque brush from the 186, 85, 211 literal, separate from the one the
			// timetable sub-header creates.
			s.Setters.Add(new Setter(TimetableSettings.SelectedDayBrushProperty, new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
			s.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			s.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			s.Setters.Add(new Setter(TimetableSettings.InnerHoursSpacingProperty, 20));
			s.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			s.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// NowBrush and NowFillBrush reuse todayBrush and todayFillBrush, so the timetable
			// shares these brush objects with the three cell settings.
			s.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, todayBrush));
			s.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, todayFillBrush));
			s.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			s.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			// Both header texts and timeline texts are rotated, while the list view leaves its
			// header texts unrotated.
			s.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			s.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			s.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, IxvoTran.Alignment.None));
			s.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			s.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			s.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.ShowDayPeriodProperty, false));
			s.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			s.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			s.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
			s.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			s.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			s.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// TimeSpan.FromHours gives 17:00 here and 08:00 on the next line, a nine-hour span.
			// End is listed before Start, and that order has no effect for Style setters.
			s.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			s.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			// The remaining sizes are ints: cells 25, column band 4, day header minimum 20,
			// grouped-hour header 20, main and sub headers 24 each, timeline 45.
			s.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 25));
			s.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 4));
			s.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			s.Setters.Add(new Setter(TimetableSettings.GroupHourHeaderSizeProperty, 20));
			s.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 24));
			s.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			s.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 45));
			s.Seal();
			lilaTheme.timetable = s;
			// Timetable body look: 8-point centred text, margin and content margin 0, and a 1-unit
			// border from Brushes.Violet on the pale 255, 240, 255 background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Violet));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			s.Seal();
			lilaTheme.timetableStyle = s;
			// Same as the monthHeaderStyle block except the font size, 11 instead of 12.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Seal();
			lilaTheme.timetableHeaderStyle = s;
			// Timetable sub-header: 11-point normal weight on solid MediumOrchid, content margin 2
			// and no border width.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
			s.Seal();
			lilaTheme.timetableSubHeaderStyle = s;
			// Timetable timeline look: 11-point bold, content margin 2, a 1-unit Purple border,
			// and a Purple LineBrush next to the background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// These points vary in X from 0 to 1 at Y 0.5, unlike the Y-varying pairs elsewhere.
			// The resourceViewCalendarStyle fill and the resourceViewHeaderStyle background use the same pair.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0, 0.5), new Point(1, 0.5), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			// A new Purple brush for LineBrush. The resource-view calendar and header styles
			// create their own in the same way.
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Seal();
			lilaTheme.timetableTimelineStyle = s;
			// Work-time cell look: a transparent background with a 1-unit Violet border. It is the
			// only CalendarStyle block in the method with a white foreground.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.White)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Violet)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.timetableWorkTimeCellStyle = s;
			// Timetable cell look: left-aligned 8-point text, a Violet border and an opaque 255,
			// 200, 255 background.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Violet)));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			s.Seal();
			lilaTheme.timetableCellStyle = s;
			// Selected-slot look for the timetable: left-aligned 8-point text and a 1-unit Purple
			// border, unlike the Violet border of the plain cells.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			// Declared in the middle of this block because only this setter and the
			// resourceViewSelectedElementsStyle background read it.
			var itemColor = Color.FromArgb(255, 186, 85, 211);
			// Alpha 120 out of 255 is about 47 percent opacity, so whatever is drawn beneath the
			// selection tint still shows through.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(120, itemColor.R, itemColor.G, itemColor.B))));
			s.Seal();
			lilaTheme.timetableSelectedElementsStyle = s;
			// Item behaviour: moving, copy and paste are allowed. Continuation arrows and
			// recurrence, exception and reminder icons are on. The item effect and the more-items
			// cue are off. Extended and printing styles are both enabled.
			s = new Style(typeof(ItemSettings));
			s.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			s.Setters.Add(new Setter(ItemSettings.AllowMoveProperty, true));
			s.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			s.Setters.Add(new Setter(ItemSettings.CanCopyAndPasteProperty, true));
			s.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			s.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			s.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			// Move and resize bands are both 5.
			s.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			s.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 5));
			s.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
			// Items get a size of 18, a header size of 20 and a uniform padding of 2.
			s.Setters.Add(new Setter(ItemSettings.SizeProperty, 18));
			s.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, false));
			s.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			s.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			s.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			s.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, true));
			s.Setters.Add(new Setter(ItemSettings.UsePrintingStylesProperty, true));
			s.Seal();
			lilaTheme.item = s;
			// The itemStyle and itemPointedItemStyle blocks use SteelBlue outlines, and the itemSelectedItemStyle and itemPointedSelectedItemStyle blocks use
			// CornflowerBlue. Within each pair, only the background entries, fill brush and line
			// colour differ.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			// The general BorderBrush and the four per-edge brushes all get the same SteelBlue, so
			// changing the outline means editing five setters. The selected variants repeat the
			// pattern with CornflowerBlue.
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.SteelBlue));
			// The second and third entries are the RGB values of Colors.CornflowerBlue (100, 149,
			// 237) and Colors.LightSteelBlue (176, 196, 222), written as literals. The first entry
			// is opaque white.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 100, 149, 237), Color.FromArgb(255, 176, 196, 222) })));
			// FillBrush is the shared Brushes.LightSteelBlue, the same colour as the last
			// background entry.
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.LightSteelBlue));
			// ccolor starts as SteelBlue, matching the border brushes above. The line gradient
			// goes from its opaque form to the same RGB at alpha 0.
			var ccolor = Colors.SteelBlue;
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Utilities.CreateGradient(Color.FromArgb(255, ccolor.R, ccolor.G, ccolor.B), Color.FromArgb(0, ccolor.R, ccolor.G, ccolor.B), 0)));
			// This is the same frozen shadow instance as in the itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle blocks, so editing d
			// changes all four.
			s.Setters.Add(new Setter(CalendarStyle.EffectProperty, d));
			s.Seal();
			lilaTheme.itemStyle = s;
			// Selected item look, the CornflowerBlue counterpart of itemStyle, with the same font,
			// margins and border thickness.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.CornflowerBlue));
			// The entries are white, Colors.LightSteelBlue (176, 196, 222) and
			// Colors.PaleTurquoise (175, 238, 238), written as literals.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 176, 196, 222), Color.FromArgb(255, 175, 238, 238) })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.LightSteelBlue));
			// chcolor follows the ccolor pattern. CornflowerBlue matches this block's borders, and
			// the line brush fades from opaque to alpha 0.
			var chcolor = Colors.CornflowerBlue;
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Utilities.CreateGradient(Color.FromArgb(255, chcolor.R, chcolor.G, chcolor.B), Color.FromArgb(0, chcolor.R, chcolor.G, chcolor.B), 0)));
			s.Setters.Add(new Setter(CalendarStyle.EffectProperty, d));
			s.Seal();
			lilaTheme.itemSelectedItemStyle = s;
			// Pointed item look. The borders stay SteelBlue as in itemStyle, while the background,
			// FillBrush and line colour change.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.SteelBlue));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 110, 163, 255), Color.FromArgb(255, 193, 215, 244) })));
			// 193, 215, 244 is also the last background entry on the line above, and
			// itemPointedSelectedItemStyle uses the same colour for its fill.
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateSolidBrush(Color.FromArgb(255, 193, 215, 244))));
			// Reassigning ccolor leaves the itemStyle block as it was. Color is a struct and that block's
			// setter already received the value computed from SteelBlue, so only the itemPointedItemStyle line below
			// reads the new colour.
			ccolor = Color.FromArgb(255, 77, 143, 198);
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Utilities.CreateGradient(Color.FromArgb(255, ccolor.R, ccolor.G, ccolor.B), Color.FromArgb(0, ccolor.R, ccolor.G, ccolor.B), 0)));
			s.Setters.Add(new Setter(CalendarStyle.EffectProperty, d));
			s.Seal();
			lilaTheme.itemPointedItemStyle = s;
			// Pointed and selected item look: CornflowerBlue borders as in itemSelectedItemStyle,
			// with the same fill colour as the pointed style.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.CornflowerBlue));
			s.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.CornflowerBlue));
			// The white first entry stays. 193, 215, 244 moves to the middle, and 192, 255, 255
			// ends the array.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 193, 215, 244), Color.FromArgb(255, 192, 255, 255) })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, CreateSolidBrush(Color.FromArgb(255, 193, 215, 244))));
			// As with ccolor, the itemSelectedItemStyle block keeps the line brush built from CornflowerBlue, and
			// only the itemPointedSelectedItemStyle line below uses this value.
			chcolor = Color.FromArgb(255, 110, 156, 255);
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Utilities.CreateGradient(Color.FromArgb(255, chcolor.R, chcolor.G, chcolor.B), Color.FromArgb(0, chcolor.R, chcolor.G, chcolor.B), 0)));
			s.Setters.Add(new Setter(CalendarStyle.EffectProperty, d));
			s.Seal();
			lilaTheme.itemPointedSelectedItemStyle = s;
			// Resource-view layout: a lanes view with dotted grid lines and expandable, grouped
			// rows. Snapping is on with a unit of one Day, whereas the list view and timetable
			// turn snapping off and name Second.
			s = new Style(typeof(ResourceViewSettings));
			s.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			s.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			s.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			s.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
			s.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			s.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			s.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
			s.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 2));
			s.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			s.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 7));
			// Sizes: cells 50, lanes 26, row headers 80, and a minimum item size of 15, the same
			// as the timetable's. Ticks are 7, with one visible row.
			s.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 50));
			s.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			s.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			s.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 80));
			s.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			s.Seal();
			lilaTheme.resourceView = s;
			// Resource-view body look. It matches timetableStyle setter for setter, then adds the
			// FillBrush and LineBrush below.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Brushes.Black));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Brushes.Violet));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			// Background goes through CreateSolidBrush, while FillBrush uses the X-varying pair. The Purple
			// LineBrush matches the timetableTimelineStyle and resourceViewHeaderStyle blocks.
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0, 0.5), new Point(1, 0.5), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Seal();
			lilaTheme.resourceViewCalendarStyle = s;
			// Differs from the timetableTimelineStyle block only in normal rather than bold weight.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The X-varying pair, as in timetableTimelineStyle. The monthHeaderStyle family uses
			// the Y-varying pair instead.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0, 0.5), new Point(1, 0.5), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Seal();
			lilaTheme.resourceViewHeaderStyle = s;
			// Resource-view cell look. It matches timetableCellStyle except for the border, which
			// here has only left and bottom edges.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// Left and bottom borders only. The resourceViewWeekendStyle block repeats this.
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Violet)));
			// Same 255, 200, 255 background as the timetableCellStyle block.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			s.Seal();
			lilaTheme.resourceViewCellStyle = s;
			// Same as the resourceViewCellStyle block except its background, which is transparent.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Violet)));
			// Transparent, like the month padding-day background, so the weekend cells use their
			// border alone to show against the grid.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s.Seal();
			lilaTheme.resourceViewWeekendStyle = s;
			// Differs from the timetableSelectedElementsStyle block only in border thickness, 0 instead of 1.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
			// No border width, so the Purple brush on the next line has nothing to paint.
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			// Assigns the same value itemColor already held. The timetableSelectedElementsStyle background above already has
			// its own brush, so this feeds only the setter below.
			itemColor = Color.FromArgb(255, 186, 85, 211);
			// The same alpha-120 tint as the timetable selection, built as a separate brush.
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(120, itemColor.R, itemColor.G, itemColor.B))));
			s.Seal();
			lilaTheme.resourceViewSelectedElementsStyle = s;
			// Top timeline: one Year per unit, labelled with MMM, which is the abbreviated month
			// name under .NET custom formatting.
			s = new Style(typeof(TimelineSettings));
			s.Setters.Add(new Setter(TimelineSettings.FormatProperty, "MMM"));
			s.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			// NowFillBrush takes todayActiveFill rather than the todayFillBrush used by the cells
			// and the timetable. All three timeline settings blocks share this one brush.
			s.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, todayActiveFill));
			s.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			// All three timelines are 24 units in size and count one unit at a time.
			s.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			s.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
			s.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			s.Seal();
			lilaTheme.resourceViewTopTimelineSettings = s;
			// Look for the top timeline: 11-point bold, left-aligned, with a Purple border and a
			// LineBrush from Brushes.Purple.
			s = new Style(typeof(CalendarStyle));
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			// Same -1 bottom margin and 1-unit border as the weekRangeHeaderStyle block, plus a content margin of 3
			// on every side. HorizontalAlignment Left below sets this group of blocks apart from
			// the centred ones.
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			// Brushes.Purple is the shared instance here, while the timetable timeline and
			// resource-view LineBrush setters create new SolidColorBrush objects from
			// Colors.Purple.
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Purple));
			s.Seal();
			lilaTheme.resourceViewTopTimelineSettingsStyle = s;
			// Middle timeline: one Month per unit, labelled with yyyy, the four-digit year.
			s = new Style(typeof(TimelineSettings));
			s.Setters.Add(new Setter(TimelineSettings.FormatProperty, "yyyy"));
			s.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			s.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, todayActiveFill));
			s.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			s.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			s.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
			s.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			s.Seal();
			lilaTheme.resourceViewMiddleTimelineSettings = s;
			// Identical to the resourceViewTopTimelineSettingsStyle block setter for setter.
			s = new Style(typeof(CalendarStyle));
			// The middle timeline's look, with the same Purple LineBrush instance as the top one.
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Purple));
			s.Seal();
			lilaTheme.resourceViewMiddleTimelineSettingsStyle = s;
			// Bottom timeline: one Day per unit, with the same Now brushes and size as the other
			// two timelines.
			s = new Style(typeof(TimelineSettings));
			// As at the listViewCellSettings cell settings, a lone "d" passed to DateTime formatting is the
			// short-date pattern, not the day number.
			s.Setters.Add(new Setter(TimelineSettings.FormatProperty, "d"));
			s.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, todayBrush));
			s.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, todayActiveFill));
			s.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			s.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			s.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
			s.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			s.Seal();
			lilaTheme.resourceViewBottomTimelineSettings = s;
			// Same as the resourceViewTopTimelineSettingsStyle and resourceViewMiddleTimelineSettingsStyle blocks except for a zero margin in place of the -1 bottom
			// offset.
			s = new Style(typeof(CalendarStyle));
			// The bottom timeline's look. It keeps the content margin of 3 and the left alignment
			// of the other two timeline styles.
			s.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, new FontFamily("Palatino Linotype")));
			s.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 11.0));
			s.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			s.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Bold));
			s.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Colors.Black)));
			s.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
			s.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
			s.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
			s.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, new SolidColorBrush(Colors.Purple)));
			s.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			s.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			s.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, SB(new Point(0.5, 0), new Point(0.5, 1), new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Purple));
			s.Seal();
			// The last field written. From here on, the fields assigned in this method each hold a
			// sealed Style on the new lilaTheme.
			lilaTheme.resourceViewBottomTimelineSettingsStyle = s;
		}
	}
}
