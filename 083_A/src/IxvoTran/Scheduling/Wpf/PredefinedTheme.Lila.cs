/*
 * Builds the lilaTheme instance of PredefinedTheme in one static method, CreateLila, which creates
 * a fresh theme object and then fills its style slots one after another with sealed WPF Style
 * objects. A few shared values come first: a frozen drop shadow, and orange brushes for the today
 * and now markers. Later styles reference these shared values instead of building new ones. The
 * slots are filled group by group: month view, month range, week range, list view, timetable, item
 * appearance and resource view. Each group pairs a settings Style with CalendarStyle styles for
 * parts such as its body, headers, cells and selection. Every style is sealed before it is stored,
 * so no slot holds a style that can still be edited.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
	// Supplies predefined theme styles.
	internal sealed partial class PredefinedTheme : CalendarTheme
	{
		/// <summary>
		/// Builds every style of the lilaTheme theme and stores each one on the shared instance. It
		/// must run before anything reads lilaTheme or its style slots, because each slot is filled
		/// only here.
		/// </summary>
		private static void CreateLila()
		{
			// Assigning the new instance first is what lets every later line write into
			// lilaTheme's slots. Calling CreateLila a second time replaces the whole object. Code
			// that kept the previous instance then still sees the old styles, while lilaTheme
			// points at the new one.
			lilaTheme = new PredefinedTheme();

			// One drop shadow is shared by four item styles further down (itemStyle to itemPointedSelectedItemStyle), so
			// changing it here changes all of them at once.
			var ds = new DropShadowEffect();
			// ShadowDepth 2 offsets the shadow by two device-independent units, and BlurRadius 7
			// widens its soft edge. Both values are read by every item style that later sets its
			// Effect to ds.
			ds.ShadowDepth = 2;
			ds.BlurRadius = 7;
			// The shadow colour is opaque (alpha 0xff), with components 0xc8, 0xc8, 0xd2, that is
			// 200, 200 and 210 in decimal. Blue is therefore slightly above red and green.
			ds.Color = Color.FromArgb(0xff, 0xc8, 0xc8, 0xd2);
			// Freeze makes the effect read-only, and any later attempt to set a property on ds
			// throws InvalidOperationException. That is why every change to the shadow has to be
			// made before this call. A frozen effect can also be referenced from several sealed
			// styles at the same time.
			ds.Freeze();
				
			// c holds the orange base colour. Color is a struct, so each Color.FromArgb call below
			// copies c's R, G and B into a new value and sets only a new alpha. Later changes to c
			// would not reach brushes that were already built.
			Color c = Colors.Orange;
			// ch is the solid marker brush passed to the three CellSettings styles (cell, ces,
			// bcs) as TodayBrush and to TimetableSettings as NowBrush. Swapping this one brush
			// changes the marker colour in all four places.
			var ch = Brushes.Orange;
			// fg runs from fully transparent orange (alpha 0x00) to orange at alpha 0x82, which is
			// 130 of 255 or about 51 percent, with 90 as the third argument. It is the fill
			// partner of ch: TodayFillBrush in the cell settings and NowFillBrush in the
			// timetable.
			var fg = ControlExtensions.CreateTwoColorBrush(
				Color.FromArgb(0x00, c.R, c.G, c.B),
				Color.FromArgb(0x82, c.R, c.G, c.B),
				90);
			// nh and ng form the marker pair for the three TimelineSettings styles tl1, tl2 and
			// tl3. nh is also Brushes.Orange, like ch, so both pairs start from the same named
			// brush.
			var nh = Brushes.Orange;
			// ng uses the same two colours as fg, transparent orange and orange at alpha 0x82. It
			// differs only in the third argument, 0 instead of 90. The timeline marker and the
			// cell today marker therefore share one colour pair.
			var ng = ControlExtensions.CreateTwoColorBrush(
				Color.FromArgb(0x00, c.R, c.G, c.B),
				Color.FromArgb(0x82, c.R, c.G, c.B),
				0);
				
			// MonthSettings
			var ms = new Style(typeof(MonthSettings));
			// Title and MonthButtons are combined with a bitwise OR into one MonthHeaderStyles
			// flags value, so both header parts are requested together. Removing either operand
			// leaves that flag unset.
			ms.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty,
				MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			ms.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty,
				true));
			ms.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty,
				MonthWeekHeaderStyle.None));
			ms.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty,
				true));
			// Style.Seal checks each setter's value against the type of its dependency property
			// and throws when the boxed value does not fit. A literal here must therefore keep the
			// type its property declares. Int literals such as 30 and 16 go to size properties,
			// while the FontSize setters below need double literals such as 8.0.
			ms.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty,
				30));
			ms.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty,
				16));
			ms.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty,
				16));
			// TitleFormat comes from a numbered LocalizedStrings lookup, so the text depends on
			// the string table rather than on this method. MonthRangeSettings.TitleFormatProperty
			// further down reads the same entry, 16312.
			ms.Setters.Add(new Setter(MonthSettings.TitleFormatProperty,
				LocalizedStrings.GetString(16312)));
			// DayOfWeekFormat.Abbreviated is chosen again for WeekRangeSettings further down, so
			// both views are set to the same day-name form.
			ms.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty,
				DayOfWeekFormat.Abbreviated));
			// WeekHeaderFormat uses entry 15482, which WeekRangeSettings.WeekHeaderFormatProperty
			// also reads.
			ms.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty,
				LocalizedStrings.GetString(15482)));
			ms.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty,
				false));
			// LeadingWeekCount and TrailingWeekCount are both 0, while ShowPaddingDays above is
			// true. These are independent properties, so changing one of them does not reset the
			// others.
			ms.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty,
				0));
			ms.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty,
				0));
			ms.Setters.Add(new Setter(MonthSettings.CellLayoutProperty,
				MonthCellLayout.Grid));
			// Seal makes the Setters collection read-only, and any further ms.Setters.Add throws
			// InvalidOperationException. All setters for a style must therefore be added before
			// its Seal call, a pattern every style in this method follows.
			ms.Seal();
			lilaTheme.month = ms;

			// CalendarStyle
			var s04 = new Style(typeof(CalendarStyle));
			// FontFamily is built from LocalizedStrings entry 15485 in every CalendarStyle of this
			// method. Changing that one entry in the string table changes the typeface of the
			// whole theme. Each style still constructs its own FontFamily object from it.
			s04.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			// Body styles use 8.0 and header styles use 11.0 or 12.0. The .0 keeps each boxed
			// value a double, as the FontSize setters require.
			s04.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			s04.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s04.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s04.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s04.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			s04.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s04.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s04.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			// Thickness(1) sets left, top, right and bottom to the same value. This body style
			// gets a one-unit margin outside a one-unit border.
			s04.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1)));
			s04.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s04.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			s04.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			// The opaque background 255, 255, 240, 255 recurs in monthRangeStyle, weekRangeStyle,
			// listViewStyle, timetableStyle and resourceViewCalendarStyle, each time through its
			// own CreateSolidBrush call. A theme-wide change of this tint needs the same edit in
			// all six places.
			s04.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			s04.Seal();
			// The slot numbers do not follow the creation order. For example, s04 is stored before
			// monthDaySettings to monthDaySettingsHeaderStyle are set.
			lilaTheme.monthStyle = s04;
			
			// s05, stored as monthHeaderStyle, uses 12.0 bold black text over a three-stop
			// gradient of White, MediumOrchid and Violet. Its one-unit Purple border is set
			// through new SolidColorBrush instances, not the shared Brushes values.
			var s05 = new Style(typeof(CalendarStyle));
			s05.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s05.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				12.0));
			s05.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s05.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s05.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			s05.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			s05.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s05.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s05.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			s05.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			s05.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s05.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s05.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			// Background and FillBrush each call CreateEvenlySpacedGradientBrush separately with
			// the same three colours. Editing one colour list therefore leaves the other
			// unchanged. Both point pairs keep x at 0.5 and go from y = 0 to y = 1, a vertical
			// axis.
			s05.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			s05.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			// Sealing follows the last setter, FillBrush. A new setter for this header must go
			// above the Seal call.
			s05.Seal();
			lilaTheme.monthHeaderStyle = s05;
			
			// s06 differs from s05 in four ways: size 11.0, normal weight, no FillBrush setter,
			// and a border of Thickness(1, 0, 1, 1). Thickness takes left, top, right and bottom
			// in that order, so only the top edge has zero width.
			var s06 = new Style(typeof(CalendarStyle));
			s06.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s06.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			s06.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s06.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s06.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s06.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			s06.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s06.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s06.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1, 0, 1, 1)));
			s06.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			s06.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s06.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s06.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s06.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			// The background uses the same vertical White, MediumOrchid and Violet gradient as
			// s05, but s06 sets no FillBrush.
			s06.Seal();
			lilaTheme.monthSubHeaderStyle = s06;

			// CellSettings
			var cell = new Style(typeof(CellSettings));
			// All three formats in this style use LocalizedStrings entry 15427. The same entry
			// fills all three formats in ces as well.
			cell.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
				LocalizedStrings.GetString(15427)));
			cell.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
				LocalizedStrings.GetString(15427)));
			cell.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
				LocalizedStrings.GetString(15427)));
			cell.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
				Position.Top));
			// HeaderSize is 0 for the month cells. ces and bcs further down both use 20 for the
			// same property.
			cell.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
				0));
			cell.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,
				false));
			cell.Setters.Add(new Setter(CellSettings.ShowTodayProperty,
				true));
			// TodayBrush and TodayFillBrush take the shared ch and fg objects instead of new
			// brushes. Every CellSettings style in this theme therefore marks today with the same
			// two brush instances.
			cell.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
				ch));
			cell.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,
				fg));
			cell.Seal();
			// These cell settings go into the month's day-settings slot. The slot decides where the
			// control applies them.
			lilaTheme.monthDaySettings = cell;

			// s02 fills monthDaySettingsStyle. It has left-aligned 8.0 black text and zero border
			// thickness, so its Purple border brush has no width. Its background is fully
			// transparent because Color.FromArgb(0, 0, 0, 0) has alpha 0.
			var s02 = new Style(typeof(CalendarStyle));
			s02.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s02.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			s02.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s02.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s02.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s02.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			s02.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			s02.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s02.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s02.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s02.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s02.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			s02.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			s02.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			// The transparent background comes from a fresh SolidColorBrush, so this style does
			// not share a brush object with s03, s07 or s08, which build the same colour.
			s02.Seal();
			lilaTheme.monthDaySettingsStyle = s02;

			// s03 keeps the transparent background and zero border of s02 but switches to size
			// 11.0 with centred text. Its Purple foreground and border brush come from the shared
			// Brushes.Purple, whereas s02 creates new SolidColorBrush instances.
			var s03 = new Style(typeof(CalendarStyle));
			s03.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s03.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			s03.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s03.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s03.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s03.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Purple));
			s03.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s03.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s03.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			s03.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			s03.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s03.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s03.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s03.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s03.Seal();
			lilaTheme.monthDaySettingsHeaderStyle = s03;

			// cc is MediumOrchid and serves as the middle stop of the gradients in
			// monthSelectedElementsHeaderStyle, weekRangeSelectedElementsHeaderStyle and
			// listViewSelectedElementsHeaderStyle. Their first and last stops copy cc's R, G and B
			// with alpha 0. Changing cc here retints all three headers at once.
			Color cc = Colors.MediumOrchid;

			// s09 follows the s02 layout, with left-aligned 8.0 text and no border width, but has
			// an opaque background of 255, 240, 180, 240. weekRangeSelectedElementsStyle and
			// listViewSelectedElementsStyle use the same colour for their selected elements.
			var s09 = new Style(typeof(CalendarStyle));
			s09.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s09.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			s09.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s09.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s09.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s09.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			s09.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			s09.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s09.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s09.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s09.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s09.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			s09.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			s09.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 240, 180, 240))));
			s09.Seal();
			lilaTheme.monthSelectedElementsStyle = s09;

			// s10 is the selected-element header: 11.0 centred black text with zero border
			// thickness and the cc-based gradient as its only colour.
			var s10 = new Style(typeof(CalendarStyle));
			s10.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s10.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			s10.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s10.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s10.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s10.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			s10.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s10.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s10.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			s10.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			s10.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s10.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s10.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			// The stops run transparent, cc, transparent, so the middle stop is the only opaque
			// one. The point pair is the same vertical axis used by the other header gradients.
			s10.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(0, cc.R, cc.G, cc.B), cc, Color.FromArgb(0, cc.R, cc.G, cc.B) })));
			s10.Seal();
			lilaTheme.monthSelectedElementsHeaderStyle = s10;

			// s07, the padding-day style, repeats the s02 setters value for value. It is still its
			// own Style, so editing one of them leaves the other as it is.
			var s07 = new Style(typeof(CalendarStyle));
			s07.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s07.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			s07.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s07.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s07.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s07.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			s07.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			s07.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s07.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s07.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s07.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s07.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			s07.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			s07.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s07.Seal();
			lilaTheme.monthPaddingDaysStyle = s07;

			// s08 sets a foreground of 255, 200, 160, 200, a light tone in place of the black used
			// by the other month header styles. Its background is transparent and its border has
			// zero width.
			var s08 = new Style(typeof(CalendarStyle));
			s08.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s08.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			s08.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s08.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s08.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s08.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 200, 160, 200))));
			s08.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			s08.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s08.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			s08.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			s08.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s08.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s08.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s08.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			s08.Seal();
			// This assignment completes the month group. The month range settings and styles
			// follow.
			lilaTheme.monthPaddingDaysHeaderStyle = s08;
			
			// MonthRangeSettings
			var mrs = new Style(typeof(MonthRangeSettings));
			mrs.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty,
				24));
			// Title and Buttons are OR-ed into one MonthRangeHeaderStyles value, matching the
			// Title | MonthButtons choice made for the single month.
			mrs.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty,
				MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// MonthSpacing (0, 0, 1, 1) gives only the right and bottom values, one unit each;
			// left and top stay 0.
			mrs.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty,
				new Thickness(0, 0, 1, 1)));
			// MonthsPerRow 2 and VisibleRows 2 give 2 × 2 = 4 positions, which equals
			// NumberOfMonths 4 and ScrollInterval 4. Changing one value alone breaks that match.
			// For example, 3 per row with 2 rows gives 6 positions for 4 months.
			mrs.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty,
				2));
			mrs.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty,
				4));
			mrs.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty,
				4));
			mrs.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty,
				LocalizedStrings.GetString(16312)));
			// TitleSeparator reads entry 15393. WeekRangeSettings.TitleSeparatorProperty further
			// down reads the same entry.
			mrs.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty,
				LocalizedStrings.GetString(15393)));
			mrs.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty,
				2));
			mrs.Seal();
			lilaTheme.monthRange = mrs;

			// mrs1 copies the month body style s04 except for three values: margin 0, border
			// thickness 0 and ContentMargin (1, 1, 0, 0). Its Purple border brush therefore has no
			// width.
			var mrs1 = new Style(typeof(CalendarStyle));
			mrs1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			mrs1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			mrs1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			mrs1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			mrs1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			mrs1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			mrs1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			mrs1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			mrs1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			mrs1.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			mrs1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(1, 1, 0, 0)));
			mrs1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			mrs1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			mrs1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			mrs1.Seal();
			lilaTheme.monthRangeStyle = mrs1;
			
			// mrs2 repeats the s05 header colours, size 12.0 bold and both gradients. Its margin
			// is (1, 1, 1, 0), with no bottom value, where s05 uses 0.
			var mrs2 = new Style(typeof(CalendarStyle));
			mrs2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			mrs2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				12.0));
			mrs2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			mrs2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			mrs2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			mrs2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			mrs2.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1, 1, 1, 0)));
			mrs2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			mrs2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			mrs2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			mrs2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			mrs2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			mrs2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			mrs2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			mrs2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			mrs2.Seal();
			lilaTheme.monthRangeHeaderStyle = mrs2;
			
			// WeekRangeSettings
			var wrs = new Style(typeof(WeekRangeSettings));
			// TimePeriodHeaderHeight 30 and DayNamesHeaderHeight 20 are int literals, set
			// alongside ReferenceHeaderHeight 0 further down.
			wrs.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty,
				30));
			wrs.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty,
				20));
			wrs.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty,
				DayOfWeekFormat.Abbreviated));
			// EvenMonthsBrush is an opaque 255, 255, 200, 255, while OddMonthsBrush is set to null
			// below, so this style supplies a brush for even months only. The same colour returns
			// in the list view's EvenWeeksBrush, in timetableCellStyle and in
			// resourceViewCellStyle.
			wrs.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty,
				new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			wrs.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty,
				true));
			// GroupWeekendsTitleSeparator reads entry 15390, a different entry from the 15393 used
			// for TitleSeparator below.
			wrs.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty,
				LocalizedStrings.GetString(15390)));
			// A Setter with a null value is accepted. The style then applies null to the property,
			// which is not the same as leaving the setter out.
			wrs.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty,
				null));
			wrs.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty,
				0));
			wrs.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty,
				true));
			wrs.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty,
				LocalizedStrings.GetString(15598)));
			wrs.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty,
				LocalizedStrings.GetString(15393)));
			// WeekPerRow with VisibleColumns 1 and VisibleRows 5 asks for a single column of five
			// visible rows, 1 × 5 = 5.
			wrs.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty,
				WeekRangeViewStyle.WeekPerRow));
			wrs.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty,
				1));
			wrs.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty,
				5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value, the same enum the month
			// settings use for WeekHeaderStyle, and both are set to None.
			wrs.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty,
				MonthWeekHeaderStyle.None));
			wrs.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty,
				16));
			wrs.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty,
				LocalizedStrings.GetString(15482)));
			wrs.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty,
				false));
			wrs.Seal();
			lilaTheme.weekRange = wrs;
			
			// wrs1 is the week-range body style. Its ContentMargin of (0, 0, -1, 0) has the only
			// negative value among the ContentMargin setters in this method.
			var wrs1 = new Style(typeof(CalendarStyle));
			wrs1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			wrs1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			wrs1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			wrs1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			wrs1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			wrs1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			wrs1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			wrs1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			wrs1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			wrs1.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1)));
			wrs1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0, 0, -1, 0)));
			wrs1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			wrs1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			wrs1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			wrs1.Seal();
			lilaTheme.weekRangeStyle = wrs1;
						
			// wrs2 follows the s05 header recipe, with 12.0 bold and both gradients, but has a
			// margin of (0, 0, 0, -1). The resource view captions tc1 and tc2 use the same
			// negative bottom margin.
			var wrs2 = new Style(typeof(CalendarStyle));
			wrs2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			wrs2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				12.0));
			wrs2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			wrs2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			wrs2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			wrs2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			wrs2.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, -1)));
			wrs2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			wrs2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			wrs2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			wrs2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			wrs2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			wrs2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			wrs2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			wrs2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			wrs2.Seal();
			lilaTheme.weekRangeHeaderStyle = wrs2;
			
			// wrs3 and wrs4 match in every setter: 11.0 bold, a bottom margin of 2, a one-unit
			// Purple border and the vertical gradient. They are still separate Style objects, so
			// the sub-header and the week header can later be changed apart.
			var wrs3 = new Style(typeof(CalendarStyle));
			wrs3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			wrs3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			wrs3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			wrs3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			wrs3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			wrs3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			wrs3.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 2)));
			wrs3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			wrs3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			wrs3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			wrs3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			wrs3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			wrs3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			wrs3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			wrs3.Seal();
			// This is the week-range sub-header slot. wrs4 below is built from the same values and
			// goes into weekRangeWeekHeaderStyle.
			lilaTheme.weekRangeSubHeaderStyle = wrs3;

			var wrs4 = new Style(typeof(CalendarStyle));
			wrs4.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			wrs4.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			wrs4.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			wrs4.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			wrs4.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			wrs4.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			wrs4.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 2)));
			wrs4.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			wrs4.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			wrs4.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			wrs4.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			wrs4.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			wrs4.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			wrs4.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			wrs4.Seal();
			lilaTheme.weekRangeWeekHeaderStyle = wrs4;
			
			// CellSettings
			var ces = new Style(typeof(CellSettings));
			// ces has the same setters as cell, in the same order. Only the HeaderSize value
			// differs, 20 instead of 0.
			ces.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
				LocalizedStrings.GetString(15427)));
			ces.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
				LocalizedStrings.GetString(15427)));
			ces.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
				LocalizedStrings.GetString(15427)));
			ces.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
				Position.Top));
			ces.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
				20));
			ces.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,
				false));
			ces.Setters.Add(new Setter(CellSettings.ShowTodayProperty,
				true));
			ces.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
				ch));
			ces.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,
				fg));
			ces.Seal();
			// This is the second of three CellSettings slots. Each CellSettings slot receives its
			// own Style, even where the values match.
			lilaTheme.weekRangeCellSettings = ces;
			
			// ts is the week-range cell style. It has left-aligned 8.0 text, a margin of (0, 0, 1,
			// 1), a one-unit Violet border instead of Purple, and a transparent background.
			var ts = new Style(typeof(CalendarStyle));
			ts.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			ts.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			ts.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			ts.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			ts.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ts.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ts.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 1, 1)));
			ts.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ts.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ts.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Violet)));
			ts.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			ts.Seal();
			lilaTheme.weekRangeCellSettingsStyle = ts;
			
			// ts2 and s23 share one layout: text aligned top and right, ContentMargin (0, 2, 2,
			// 0), and only a bottom border from Thickness(0, 0, 0, 1). They differ in the
			// background gradient. ts2 uses opaque explicit colours with 255, 255, 255 at both
			// ends, while s23 fades cc in from transparent.
			var ts2 = new Style(typeof(CalendarStyle));
			ts2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ts2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			ts2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			ts2.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 0)));
			ts2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0, 2, 2, 0)));
			ts2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0, 0, 0, 1)));
			ts2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Violet));
			ts2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ts2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Top));
			ts2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Right));
			// The stops are written as explicit ARGB values instead of named colours.
			// listViewCellSettingsHeaderStyle (bs6) uses the same three values.
			ts2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 238, 130, 238), Color.FromArgb(255, 255, 255, 255) })));
			ts2.Seal();
			lilaTheme.weekRangeCellSettingsHeaderStyle = ts2;

			// s22 is built like ts, with a margin of (0, 0, 1, 1) and a one-unit border. It
			// differs in its Purple border and in the opaque selected colour 255, 240, 180, 240 in
			// place of the transparent background.
			var s22 = new Style(typeof(CalendarStyle));
			s22.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s22.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			s22.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s22.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s22.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s22.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			s22.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			s22.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			s22.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			s22.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 1, 1)));
			s22.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			s22.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			s22.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			s22.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 240, 180, 240))));
			s22.Seal();
			lilaTheme.weekRangeSelectedElementsStyle = s22;

			var s23 = new Style(typeof(CalendarStyle));
			s23.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			s23.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			s23.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			s23.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			s23.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			s23.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			s23.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 0)));
			s23.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0, 2, 2, 0)));
			s23.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0, 0, 0, 1)));
			s23.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Violet));
			s23.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			s23.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Top));
			s23.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Right));
			s23.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(0, cc.R, cc.G, cc.B), cc, Color.FromArgb(0, cc.R, cc.G, cc.B) })));
			s23.Seal();
			// This slot ends the week-range group. The list view settings come next.
			lilaTheme.weekRangeSelectedElementsHeaderStyle = s23;
			
			// ListViewSettings
			var cs1 = new Style(typeof(ListViewSettings));
			// With CellUnits Day, NumberOfCells 14 and VisibleCells 7 further down, seven of the
			// fourteen cells are visible at once, which is half.
			cs1.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty,
				TimeUnit.Day));
			cs1.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty,
				false));
			cs1.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty,
				false));
			// EvenWeeksBrush uses the same opaque colour as EvenMonthsBrush in the week range,
			// written here in hex (0xc8 is 200). OddWeeksBrush is null again further down.
			cs1.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty,
				new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xc8, 0xff))));
			cs1.Setters.Add(new Setter(ListViewSettings.FreeDragProperty,
				false));
			cs1.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty,
				20));
			// Header and HeaderPerCell are OR-ed, so the single flags value carries both header
			// kinds.
			cs1.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty,
				ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			cs1.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty,
				Orientation.Horizontal));
			cs1.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty,
				14));
			cs1.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty,
				null));
			cs1.Setters.Add(new Setter(ListViewSettings.OrientationProperty,
				Orientation.Horizontal));
			cs1.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty,
				false));
			// RotateGroupHeaderTexts is true while RotateHeaderTexts just above is false. The two
			// rotation flags are independent.
			cs1.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty,
				true));
			cs1.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty,
				1));
			cs1.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty,
				false));
			cs1.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty,
				false));
			cs1.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty,
				TimeUnit.Second));
			cs1.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty,
				1));
			cs1.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty,
				0));
			cs1.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty,
				LocalizedStrings.GetString(15640)));
			cs1.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty,
				7));
			// HeaderSize 36 is stored next to GroupHeaderSize 20 above, while ShowGroupHeader is
			// false.
			cs1.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty,
				36));		
			cs1.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty,
				1));
			cs1.Seal();
			lilaTheme.listView = cs1;

			// bs1 is the list-view body style. Its margin of 0.5 on every side is half its
			// one-unit Purple border, and Thickness(0.5, 0.5, 0.5, 0.5) is the same value as
			// Thickness(0.5).
			var bs1 = new Style(typeof(CalendarStyle));
			bs1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			bs1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs1.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0.5, 0.5, 0.5, 0.5)));
			bs1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0, 0, 0, 0)));
			bs1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Purple));
			bs1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			bs1.Seal();
			lilaTheme.listViewStyle = bs1;

			// bs2 repeats the s05 header pair, with 12.0 bold and both gradients, but has
			// ContentMargin 0.5 instead of 0.
			var bs2 = new Style(typeof(CalendarStyle));
			bs2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				12.0));
			bs2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			bs2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs2.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0.5)));
			bs2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			bs2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			bs2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			bs2.Seal();
			lilaTheme.listViewHeaderStyle = bs2;

			// ps4 has a solid background of 186, 85, 211. That is 0xba, 0x55, 0xd3 written in
			// decimal, the same colour as the timetable InfoHeaderBrush and
			// timetableSubHeaderStyle.
			var ps4 = new Style(typeof(CalendarStyle));
			ps4.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ps4.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ps4.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ps4.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ps4.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			ps4.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			ps4.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			ps4.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0.5)));
			ps4.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ps4.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			ps4.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ps4.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ps4.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ps4.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
			ps4.Seal();
			lilaTheme.listViewSubHeaderStyle = ps4;

			// bs3 has the same setters as ps4 except for the background, where it takes the
			// vertical three-stop gradient instead of the solid colour.
			var bs3 = new Style(typeof(CalendarStyle));
			bs3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			bs3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs3.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0.5)));
			bs3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			bs3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			bs3.Seal();
			lilaTheme.listViewGroupHeaderStyle = bs3;
			
			// CellSettings
			var bcs = new Style(typeof(CellSettings));
			// FirstDayOfMonthFormat entry 14997 is the one value that sets bcs apart from ces. The
			// other two formats stay at 15427.
			bcs.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
				LocalizedStrings.GetString(14997)));
			bcs.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
				LocalizedStrings.GetString(15427)));
			bcs.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
				LocalizedStrings.GetString(15427)));
			bcs.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
				Position.Top));
			bcs.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
				20));
			bcs.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,
				false));
			bcs.Setters.Add(new Setter(CellSettings.ShowTodayProperty,
				true));
			bcs.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
				ch));
			bcs.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,
				fg));
			bcs.Seal();
			lilaTheme.listViewCellSettings = bcs;
				
			// bs5 is the list-view cell style: left-aligned text, a margin of 0.5 all round, a
			// one-unit Violet border and a transparent background.
			var bs5 = new Style(typeof(CalendarStyle));
			bs5.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs5.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs5.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs5.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs5.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs5.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs5.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			bs5.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs5.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs5.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0.5, 0.5, 0.5, 0.5)));
			bs5.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs5.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs5.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Violet)));
			bs5.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			bs5.Seal();
			lilaTheme.listViewCellSettingsStyle = bs5;
			
			// bs6 keeps only a bottom border, through Thickness(0, 0, 0, 1), with centred content
			// and ContentMargin 0. ts2 has the same gradient but aligns its content top and right
			// with ContentMargin (0, 2, 2, 0).
			var bs6 = new Style(typeof(CalendarStyle));
			bs6.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs6.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			bs6.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs6.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs6.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs6.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			bs6.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 0)));
			bs6.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs6.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0, 0, 0, 1)));
			bs6.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Violet));
			bs6.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs6.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs6.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs6.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 238, 130, 238), Color.FromArgb(255, 255, 255, 255) })));
			bs6.Seal();
			lilaTheme.listViewCellSettingsHeaderStyle = bs6;
			
			// bs7 is bs5 with a Purple border instead of Violet and the opaque selected background
			// 255, 240, 180, 240 instead of transparent.
			var bs7 = new Style(typeof(CalendarStyle));
			bs7.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs7.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs7.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs7.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs7.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs7.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs7.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			bs7.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs7.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs7.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0.5, 0.5, 0.5, 0.5)));
			bs7.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs7.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs7.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			bs7.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 240, 180, 240))));
			bs7.Seal();
			lilaTheme.listViewSelectedElementsStyle = bs7;

			// bs8 is bs6 with the transparent, cc, transparent gradient. Its tint is tied to the
			// cc variable defined once above.
			var bs8 = new Style(typeof(CalendarStyle));
			bs8.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs8.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			bs8.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs8.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs8.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs8.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			bs8.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 0)));
			bs8.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs8.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0, 0, 0, 1)));
			bs8.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Violet));
			bs8.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs8.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs8.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs8.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(0, cc.R, cc.G, cc.B), cc, Color.FromArgb(0, cc.R, cc.G, cc.B) })));
			bs8.Seal();
			lilaTheme.listViewSelectedElementsHeaderStyle = bs8;
			
			// TimetableSettings
			var ts1 = new Style(typeof(TimetableSettings));
			// Collisions and all-day items are enabled here, while snapping is off. The timetable
			// is also given its own SnapUnit Second and SnapUnitCount 1 below.
			ts1.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty,
				false));
			// EndTime is written as 24 * 60, a constant expression equal to the int 1440, and
			// StartTime is set to 0 further down. Both are plain int values, whereas the work time
			// bounds below are TimeSpan values.
			ts1.Setters.Add(new Setter(TimetableSettings.EndTimeProperty,
				24 * 60));
			ts1.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty,
				ItemAction.None));
			ts1.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty,
				LocalizedStrings.GetString(15236)));
			ts1.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty,
				LocalizedStrings.GetString(14442)));
			// 0xba, 0x55, 0xd3 is MediumOrchid again, used for hour cells and below for timetableSubHeaderStyle
			// and the header column.
			ts1.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty,
				new SolidColorBrush(Color.FromArgb(0xff, 0xba, 0x55, 0xd3))));
			ts1.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty,
				0));
			ts1.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty,
				4));
			ts1.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty,
				20));
			// MinItemSize 15 is the same value the resource view later sets for
			// ResourceViewSettings.MinItemSizeProperty.
			ts1.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty,
				15));
			ts1.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty,
				MinuteFormat.LeadingZero));
			// NowBrush and NowFillBrush take the same ch and fg pair used for the today marker in
			// the CellSettings styles. ShowCurrentTime is set to false further down.
			ts1.Setters.Add(new Setter(TimetableSettings.NowBrushProperty,
				ch));
			ts1.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty,
				fg));
			ts1.Setters.Add(new Setter(TimetableSettings.OrientationProperty,
				Orientation.Vertical));
			ts1.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty,
				false));
			// RotateHeaderTexts and RotateTimelineTexts are both true here. The list view sets its
			// own RotateHeaderTexts to false.
			ts1.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty,
				1));
			ts1.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty,
				1));
			ts1.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty,
				Alignment.None));
			ts1.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowAMProperty,
				false));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty,
				false));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty,
				false));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty,
				false));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty,
				true));
			ts1.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty,
				TimeUnit.Second));
			ts1.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty,
				1));
			ts1.Setters.Add(new Setter(TimetableSettings.StartTimeProperty,
				0));
			ts1.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty,
				true));
			// WorkTimeEnd is 17 hours and WorkTimeStart 8 hours, as TimeSpan values, so the span
			// between them is 17 − 8 = 9 hours. The end setter comes before the start setter, but
			// each targets a different property, so swapping them changes nothing.
			ts1.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty,
				TimeSpan.FromHours(17)));
			ts1.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty,
				TimeSpan.FromHours(8)));
			// CellSize 25 is set next to the header sizes: DayHeaderMinSize 20, InfoHeaderSize 20,
			// MainHeaderSize 24 and SubHeaderSize 24. TimelineSize 45 is the largest of these.
			ts1.Setters.Add(new Setter(TimetableSettings.CellSizeProperty,
				25));
			ts1.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty,
				4));
			ts1.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty,
				20));
			ts1.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty,
				20));
			ts1.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty,
				24));
			ts1.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty,
				24));
			ts1.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty,
				45));
			ts1.Seal();
			lilaTheme.timetable = ts1;
			
			// ts3 is the timetable body style. It has 8.0 centred text, a one-unit Violet border
			// and the pale 255, 255, 240, 255 background shared with the other body styles.
			var ts3 = new Style(typeof(CalendarStyle));
			ts3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			ts3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			ts3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			ts3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ts3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ts3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ts3.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			ts3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ts3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ts3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Violet));
			ts3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			ts3.Seal();
			lilaTheme.timetableStyle = ts3;
			
			// ts4 follows the s05 header recipe, with bold text, a one-unit Purple border and both
			// gradients, but uses size 11.0 instead of 12.0.
			var ts4 = new Style(typeof(CalendarStyle));
			ts4.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts4.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ts4.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts4.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts4.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			ts4.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			ts4.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			ts4.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ts4.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ts4.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			ts4.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ts4.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ts4.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ts4.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			ts4.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			ts4.Seal();
			lilaTheme.timetableHeaderStyle = ts4;
			
			// ts5 has zero border thickness, ContentMargin 2 and a solid 0xba, 0x55, 0xd3
			// background. That background matches the InfoHeaderBrush set in the timetable
			// settings.
			var ts5 = new Style(typeof(CalendarStyle));
			ts5.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts5.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ts5.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts5.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts5.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			ts5.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			ts5.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			ts5.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(2)));
			ts5.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			ts5.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			ts5.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ts5.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ts5.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ts5.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0xff, 0xba, 0x55, 0xd3))));
			ts5.Seal();
			lilaTheme.timetableSubHeaderStyle = ts5;
			
			// ts6 is the only timetable style whose gradient points go across, from (0, 0.5) to
			// (1, 0.5), and it adds a Purple LineBrush. resourceViewCalendarStyle and
			// resourceViewHeaderStyle use the same horizontal points.
			var ts6 = new Style(typeof(CalendarStyle));
			ts6.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts6.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ts6.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts6.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts6.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			ts6.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			ts6.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			ts6.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(2)));
			ts6.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ts6.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			ts6.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ts6.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ts6.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ts6.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0, 0.5), new Point(1, 0.5),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			ts6.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			ts6.Seal();
			lilaTheme.timetableTimelineStyle = ts6;

			// bs9, the work-time cell style, is the only CalendarStyle in this method with a White
			// foreground. It pairs that foreground with a transparent background and a one-unit
			// Violet border.
			var bs9 = new Style(typeof(CalendarStyle));
			bs9.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs9.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			bs9.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs9.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs9.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs9.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.White)));
			bs9.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 0)));
			bs9.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs9.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs9.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Violet)));
			bs9.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs9.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs9.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs9.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			bs9.Seal();
			lilaTheme.timetableWorkTimeCellStyle = bs9;

			// bs10 gives timetableCellStyle the opaque 255, 255, 200, 255 tint, the same colour as
			// resourceViewCellStyle (bs11) and the week-range EvenMonthsBrush.
			var bs10 = new Style(typeof(CalendarStyle));
			bs10.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs10.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs10.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs10.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs10.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs10.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs10.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			bs10.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs10.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs10.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, 0)));
			bs10.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs10.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs10.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Violet)));
			bs10.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			bs10.Seal();
			lilaTheme.timetableCellStyle = bs10;

			// Header Column CalendarStyle
			var ts8 = new Style(typeof(CalendarStyle));
			// ts8 is stored as timetableSelectedElementsStyle. It has left-aligned 8.0 text and a
			// one-unit Purple border, and its background colour is derived below.
			ts8.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ts8.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			ts8.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ts8.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ts8.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			ts8.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			ts8.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			ts8.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ts8.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ts8.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			ts8.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ts8.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ts8.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			// semi-transparent theme color
			Color lb = Color.FromArgb(0xff, 0xba, 0x55, 0xd3);
			// The background keeps lb's R, G and B but sets alpha to 120, about 47 percent of 255,
			// so what lies behind shows through. resourceViewSelectedElementsStyle builds the same
			// colour the same way.
			ts8.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(120, lb.R, lb.G, lb.B))));
			ts8.Seal();
			lilaTheme.timetableSelectedElementsStyle = ts8;
				
			// ItemSettings
			var items = new Style(typeof(ItemSettings));
			// ItemSettings holds only flags, sizes and a padding Thickness. All item colours come
			// from the four CalendarStyle slots that follow.
			items.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty,
				false));
			items.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty,
				true));		
			items.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty,
				false));
			items.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty,
				20));
			// MoveBandSize and ResizeBandSize are both 5, and Size 18 and HeaderSize 20 are set
			// elsewhere in this style. All are int literals, as Seal requires for the declared
			// property types.
			items.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty,
				5));
			items.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty,
				5));
			items.Setters.Add(new Setter(ItemSettings.PaddingProperty,
				new Thickness(2)));
			items.Setters.Add(new Setter(ItemSettings.SizeProperty,
				18));
			items.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty,
				false));
			items.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty,
				true));
			items.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty,
				true));
			items.Seal();
			lilaTheme.item = items;
			
			// ms1 is the plain item style. It sets the general BorderBrush and each of the four
			// side border brushes to SteelBlue, so all sides match. To recolour one side, change
			// only its own Left, Top, Right or Bottom setter.
			var ms1 = new Style(typeof(CalendarStyle));
			ms1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ms1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ms1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ms1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ms1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			ms1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			ms1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ms1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ms1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ms1.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1)));
			ms1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ms1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ms1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.SteelBlue));
			ms1.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
				Brushes.SteelBlue));
			ms1.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,
				Brushes.SteelBlue));
			ms1.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,
				Brushes.SteelBlue));
			ms1.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
				Brushes.SteelBlue));
			// The background stops are opaque explicit colours. FillBrush is the shared
			// Brushes.LightSteelBlue, which is frozen and can be referenced by several sealed
			// styles.
			ms1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 100, 149, 237), Color.FromArgb(255, 176, 196, 222) })));
			ms1.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				Brushes.LightSteelBlue));
			// lc captures SteelBlue for this line brush. Color is a value type and
			// CreateTwoColorBrush is called at once, so the later reassignments of lc for ms2, ms3
			// and ms4 do not change this brush.
			Color lc = Colors.SteelBlue;
			// The line brush goes from lc at full alpha to lc at alpha 0 with 0 as the third
			// argument. That is the reverse alpha order of fg and ng, which start transparent.
			ms1.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				ControlExtensions.CreateTwoColorBrush(
					Color.FromArgb(0xff, lc.R, lc.G, lc.B),
					Color.FromArgb(0x00, lc.R, lc.G, lc.B),
					0)));
			// Effect receives the frozen ds instance. Because ds was frozen at the top, one effect
			// object can serve all four item styles.
			ms1.Setters.Add(new Setter(CalendarStyle.EffectProperty,
				ds));
			ms1.Seal();
			lilaTheme.itemStyle = ms1;

			// ms2 is ms1 with CornflowerBlue borders, different background stops and a
			// CornflowerBlue line brush. Font, alignment, margins and the LightSteelBlue fill stay
			// as in ms1.
			var ms2 = new Style(typeof(CalendarStyle));
			ms2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ms2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ms2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ms2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ms2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			ms2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			ms2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ms2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ms2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ms2.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1)));
			ms2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ms2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ms2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.CornflowerBlue));
			ms2.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms2.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms2.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms2.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 176, 196, 222), Color.FromArgb(255, 175, 238, 238) })));
			ms2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				Brushes.LightSteelBlue));
			// lc is reassigned just before the call that reads it. The ms1 line brush keeps the
			// SteelBlue copy it received.
			lc = Colors.CornflowerBlue;
			ms2.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				ControlExtensions.CreateTwoColorBrush(
					Color.FromArgb(0xff, lc.R, lc.G, lc.B),
					Color.FromArgb(0x00, lc.R, lc.G, lc.B),
					0)));
			ms2.Setters.Add(new Setter(CalendarStyle.EffectProperty,
				ds));
			ms2.Seal();
			lilaTheme.itemSelectedItemStyle = ms2;
				
			// ms3 returns to SteelBlue borders like ms1 but uses explicit colours for its
			// background, fill and line. The fill colour 0xc1, 0xd7, 0xf4 is 193, 215, 244, the
			// last stop of its own background gradient.
			var ms3 = new Style(typeof(CalendarStyle));
			ms3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ms3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ms3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ms3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ms3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			ms3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			ms3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ms3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ms3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ms3.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1)));
			ms3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ms3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ms3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.SteelBlue));
			ms3.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
				Brushes.SteelBlue));
			ms3.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,
				Brushes.SteelBlue));
			ms3.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,
				Brushes.SteelBlue));
			ms3.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
				Brushes.SteelBlue));
			ms3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 110, 163, 255), Color.FromArgb(255, 193, 215, 244) })));
			// ms3 uses CreateSolidBrush here in place of the Brushes.LightSteelBlue fill of ms1
			// and ms2. ms4 calls it again with the same colour.
			ms3.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateSolidBrush(Color.FromArgb(0xff, 0xc1, 0xd7, 0xf4))));
			// These explicit colours set itemPointedItemStyle and itemPointedSelectedItemStyle apart from the named-colour ones
			// (itemStyle and itemSelectedItemStyle).
			lc = Color.FromArgb(0xff, 0x4d, 0x8f, 0xc6);
			ms3.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				ControlExtensions.CreateTwoColorBrush(
					Color.FromArgb(0xff, lc.R, lc.G, lc.B),
					Color.FromArgb(0x00, lc.R, lc.G, lc.B),
					0)));
			ms3.Setters.Add(new Setter(CalendarStyle.EffectProperty,
				ds));
			ms3.Seal();
			lilaTheme.itemPointedItemStyle = ms3;

			// ms4 combines the CornflowerBlue borders of ms2 with the explicit fill colour of ms3.
			// In its background, 193, 215, 244 moves to the middle stop.
			var ms4 = new Style(typeof(CalendarStyle));
			ms4.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			ms4.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			ms4.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			ms4.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			ms4.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			ms4.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			ms4.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			ms4.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			ms4.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			ms4.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(1)));
			ms4.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			ms4.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			ms4.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.CornflowerBlue));
			ms4.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms4.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms4.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms4.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
				Brushes.CornflowerBlue));
			ms4.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Color.FromArgb(255, 255, 255, 255), Color.FromArgb(255, 193, 215, 244), Color.FromArgb(255, 192, 255, 255) })));
			ms4.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateSolidBrush(Color.FromArgb(0xff, 0xc1, 0xd7, 0xf4))));
			// The fourth value of lc is 0x6e, 0x9c, 0xff, that is 110, 156, 255, and the LineBrush
			// below reads it right after the assignment.
			lc = Color.FromArgb(0xff, 0x6e, 0x9c, 0xff);
			ms4.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				ControlExtensions.CreateTwoColorBrush(
					Color.FromArgb(0xff, lc.R, lc.G, lc.B),
					Color.FromArgb(0x00, lc.R, lc.G, lc.B),
					0)));
			// This is the fourth and last use of ds, so all item styles carry the same shadow
			// settings.
			ms4.Setters.Add(new Setter(CalendarStyle.EffectProperty,
				ds));
			ms4.Seal();
			lilaTheme.itemPointedSelectedItemStyle = ms4;
				
			// ResourceViewSettings
			var rs = new Style(typeof(ResourceViewSettings));
			// The resource view enables snapping with SnapUnit Day and SnapUnitCount 1. The
			// timetable and list view styles both set EnableSnapping to false.
			rs.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty,
				true));
			rs.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty,
				true));
			rs.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty,
				ItemAction.None));
			// GridStyle is LineStyle.Solid and GroupRowHeader is true. ExpandActiveItemOn above
			// uses ItemAction.None, as the timetable does.
			rs.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty,
				LineStyle.Solid));
			rs.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty,
				true));
			rs.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty,
				1));
			rs.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty,
				TimeUnit.Day));
			// The resource view has two timelines (year, then month or day, in resourceViewTopTimelineSettings to
			// resourceViewBottomTimelineSettingsStyle), with lanes of 26 units, 50-unit cells and an 80-unit row header.
			rs.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty,
				2));
			rs.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty,
				ResourceViewStyle.Lanes));
			// TickSize 7 stands next to CellSize, LaneSize, MinItemSize and RowHeaderSize, and
			// VisibleRows 1 is the last setter before sealing.
			rs.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty,
				7));
			rs.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty,
				50));
			rs.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty,
				26));
			rs.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty,
				15));
			rs.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty,
				80));
			rs.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty,
				1));
			rs.Seal();
			lilaTheme.resourceView = rs;

			// bs12 puts the horizontal three-stop gradient in FillBrush and adds a Purple
			// LineBrush. Its Background stays the solid pale tint of the other body styles.
			var bs12 = new Style(typeof(CalendarStyle));
			bs12.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs12.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs12.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs12.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs12.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs12.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				Brushes.Black));
			bs12.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs12.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs12.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs12.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs12.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs12.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs12.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				Brushes.Violet));
			bs12.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateSolidBrush(Color.FromArgb(255, 255, 240, 255))));
			bs12.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0, 0.5), new Point(1, 0.5),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			bs12.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			bs12.Seal();
			lilaTheme.resourceViewCalendarStyle = bs12;

			// bs13 uses the horizontal gradient as its Background, unlike the vertical header
			// gradients of the other groups. It also has ContentMargin 2 and a Purple LineBrush.
			var bs13 = new Style(typeof(CalendarStyle));
			bs13.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs13.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			bs13.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs13.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs13.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs13.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs13.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs13.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(2)));
			bs13.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			bs13.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			bs13.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			bs13.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs13.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs13.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0, 0.5), new Point(1, 0.5),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			bs13.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			bs13.Seal();
			lilaTheme.resourceViewHeaderStyle = bs13;

			// bs11 draws only the left and bottom border edges through Thickness(1, 0, 0, 1) and
			// uses the opaque cell tint. bs14 below keeps the same border on a transparent
			// background.
			var bs11 = new Style(typeof(CalendarStyle));
			bs11.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs11.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs11.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs11.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs11.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs11.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs11.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			bs11.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs11.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs11.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs11.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs11.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1, 0, 0, 1)));
			bs11.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Violet)));
			bs11.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(255, 255, 200, 255))));
			bs11.Seal();
			lilaTheme.resourceViewCellStyle = bs11;

			// bs14, stored as the weekend style, matches bs11 setter for setter except for the
			// background. There it uses transparent instead of the 255, 255, 200, 255 tint.
			var bs14 = new Style(typeof(CalendarStyle));
			bs14.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs14.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs14.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs14.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs14.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs14.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs14.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			bs14.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs14.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs14.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs14.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs14.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1, 0, 0, 1)));
			bs14.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Violet)));
			bs14.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
			bs14.Seal();
			lilaTheme.resourceViewWeekendStyle = bs14;

			// bs15 has zero border thickness, so its Purple border brush has no width. It uses the
			// alpha-120 form of lb, the same selection colour as ts8.
			var bs15 = new Style(typeof(CalendarStyle));
			bs15.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			bs15.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				8.0));
			bs15.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			bs15.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			bs15.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Normal));
			bs15.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			bs15.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Left));
			bs15.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			bs15.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Center));
			bs15.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			bs15.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(0)));
			bs15.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(0)));
			bs15.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			// lb is set to the same opaque value it already holds. The next setter then lowers its
			// alpha to 120.
			lb = Color.FromArgb(0xff, 0xba, 0x55, 0xd3);
			bs15.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				new SolidColorBrush(Color.FromArgb(120, lb.R, lb.G, lb.B))));
			bs15.Seal();
			lilaTheme.resourceViewSelectedElementsStyle = bs15;

			// TimelineSettings
			var tl1 = new Style(typeof(TimelineSettings));
			// Three timeline levels share the now brushes nh and ng and a size of 24: year
			// (resourceViewTopTimelineSettings), month (resourceViewMiddleTimelineSettings) and day (resourceViewBottomTimelineSettings). Each is followed by its own caption
			// style.
			tl1.Setters.Add(new Setter(TimelineSettings.FormatProperty,
				LocalizedStrings.GetString(14819)));
			// The marker brushes come from the shared nh and ng, so all three timeline levels use
			// the same two brush objects. ShowCurrentTime is true for each level.
			tl1.Setters.Add(new Setter(TimelineSettings.NowBrushProperty,
				nh));
			tl1.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty,
				ng));
			tl1.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,
				true));
			// Size 24, Unit Year and UnitCount 1 define the top level. tl2 and tl3 keep Size,
			// UnitCount and the brushes and change only the Format entry and the Unit.
			tl1.Setters.Add(new Setter(TimelineSettings.SizeProperty,
				24));
			tl1.Setters.Add(new Setter(TimelineSettings.UnitProperty,
				TimeUnit.Year));
			tl1.Setters.Add(new Setter(TimelineSettings.UnitCountProperty,
				1));
			tl1.Seal();
			lilaTheme.resourceViewTopTimelineSettings = tl1;

			// tc1 is the caption style for the top timeline: 11.0 bold, ContentMargin 3 and
			// horizontally left-aligned content. It also has a bottom margin of -1 and the
			// vertical gradient as both Background and FillBrush.
			var tc1 = new Style(typeof(CalendarStyle));
			tc1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			tc1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			tc1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			tc1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			tc1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			tc1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			tc1.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, -1)));
			tc1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(3)));
			tc1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			tc1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			tc1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			tc1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			tc1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Left));
			tc1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			tc1.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			tc1.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				Brushes.Purple));
			tc1.Seal();
			lilaTheme.resourceViewTopTimelineSettingsStyle = tc1;

			// tl2 is the middle level, with Unit Month and format entry 14805 in place of the year
			// settings of tl1.
			var tl2 = new Style(typeof(TimelineSettings));
			tl2.Setters.Add(new Setter(TimelineSettings.FormatProperty,
				LocalizedStrings.GetString(14805)));
			tl2.Setters.Add(new Setter(TimelineSettings.NowBrushProperty,
				nh));
			tl2.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty,
				ng));
			tl2.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,
				true));
			tl2.Setters.Add(new Setter(TimelineSettings.SizeProperty,
				24));
			tl2.Setters.Add(new Setter(TimelineSettings.UnitProperty,
				TimeUnit.Month));
			tl2.Setters.Add(new Setter(TimelineSettings.UnitCountProperty,
				1));
			tl2.Seal();
			lilaTheme.resourceViewMiddleTimelineSettings = tl2;

			// tc2 repeats tc1 setter for setter. The two stay separate objects, so the top and
			// middle captions can be changed apart.
			var tc2 = new Style(typeof(CalendarStyle));
			tc2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			tc2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			tc2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			tc2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			tc2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			tc2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			tc2.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0, 0, 0, -1)));
			tc2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(3)));
			tc2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			tc2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			tc2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			tc2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			tc2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Left));
			tc2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			tc2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			tc2.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				Brushes.Purple));
			tc2.Seal();
			lilaTheme.resourceViewMiddleTimelineSettingsStyle = tc2;

			// tl3 is the day level, with Unit Day and format entry 13920.
			var tl3 = new Style(typeof(TimelineSettings));
			tl3.Setters.Add(new Setter(TimelineSettings.FormatProperty,
				LocalizedStrings.GetString(13920)));
			tl3.Setters.Add(new Setter(TimelineSettings.NowBrushProperty,
				nh));
			tl3.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty,
				ng));
			tl3.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,
				true));
			tl3.Setters.Add(new Setter(TimelineSettings.SizeProperty,
				24));
			tl3.Setters.Add(new Setter(TimelineSettings.UnitProperty,
				TimeUnit.Day));
			tl3.Setters.Add(new Setter(TimelineSettings.UnitCountProperty,
				1));
			tl3.Seal();
			lilaTheme.resourceViewBottomTimelineSettings = tl3;

			// tc3 matches tc1 and tc2 except for its margin, 0 instead of (0, 0, 0, -1).
			var tc3 = new Style(typeof(CalendarStyle));
			tc3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
				new FontFamily(LocalizedStrings.GetString(15485))));
			tc3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
				11.0));
			tc3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
				FontStretches.Normal));
			tc3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
				FontStyles.Normal));
			tc3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
				FontWeights.Bold));
			tc3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
				new SolidColorBrush(Colors.Black)));
			tc3.Setters.Add(new Setter(CalendarStyle.MarginProperty,
				new Thickness(0)));
			tc3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
				new Thickness(3)));
			tc3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
				new Thickness(1)));
			tc3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
				new SolidColorBrush(Colors.Purple)));
			tc3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
				System.Windows.TextAlignment.Center));
			tc3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
				VerticalAlignment.Center));
			tc3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
				HorizontalAlignment.Left));
			tc3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			tc3.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
				CreateEvenlySpacedGradientBrush(new Point(0.5, 0), new Point(0.5, 1),
				new object[] { Colors.White, Colors.MediumOrchid, Colors.Violet })));
			tc3.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,
				Brushes.Purple));
			tc3.Seal();
			// This is the last slot filled. A new slot added after it has to be created and sealed
			// before assignment, like every other style in this method.
			lilaTheme.resourceViewBottomTimelineSettingsStyle = tc3;
		}
	}
}
