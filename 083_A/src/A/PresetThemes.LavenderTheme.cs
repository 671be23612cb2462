/*
 * Builds the lavender preset look for the scheduling calendar. A private static method of the
 * PresetThemes partial class stores a new PresetThemes in the static lavenderTheme field straight
 * away, then assigns one WPF Style per appearance slot, working through the month, month-range,
 * week-range, list, timetable, item and resource views in that order. A few values computed before
 * the first Style (a drop shadow, orange accent brushes and two fill brushes) are shared by many
 * later setters, while every other brush is created inline where it is used. Each Style targets
 * either a per-view settings type or CalendarStyle, gets its setters, is sealed, and only then
 * lands in its field; one local variable is reused for all of them. Because the field is assigned
 * before any slot is filled, code that reads lavenderTheme while the method is still running sees
 * a partly built theme.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using IxvoTran.Scheduling.Wpf;
using Alignment = IxvoTran.Alignment;
using Orientation = System.Windows.Controls.Orientation;

namespace A {

internal sealed partial class PresetThemes:CalendarTheme{private static void CreateLavenderTheme(){lavenderTheme=new PresetThemes();DropShadowEffect shadow=new DropShadowEffect();
// CreateLavenderTheme fills the single shared lavenderTheme instance with the built-in default look, one sealed Style per part.
// It builds a fresh PresetThemes every time it runs, so any earlier lavenderTheme is replaced rather than merged. The
// shadow below is frozen so that one instance can serve as the Effect of all four item styles (itemStyle,
// itemSelectedItemStyle, itemPointedItemStyle, itemPointedSelectedItemStyle). A frozen Freezable cannot be changed afterwards and can be read from any thread.
shadow.ShadowDepth=2;shadow.BlurRadius=7;shadow.Color=Color.FromArgb(255,215,215,225);shadow.Freeze();Color accent=Colors.Orange;Brush
accentBrush=Brushes.Orange;Color clearAccent=Color.FromArgb(0,accent.R,accent.G,accent.B);Color halfAccent=Color.FromArgb(130,accent.R,accent.G,accent.B);Brush accentFill=Utilities.CreateGradient(clearAccent
,halfAccent,90);Brush nowBrush=Brushes.Orange;LinearGradientBrush nowGradient=Utilities.CreateGradient(Color.FromArgb(0,accent.R,accent.G,accent.B),Color.FromArgb(130,accent.R,accent.G,accent.B),
0);Brush nowFill=nowGradient;Style style=new Style(typeof(MonthSettings));style.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty,MonthHeaderStyles.Title|MonthHeaderStyles.MonthButtons));
// MonthSettings keeps padding days and the day-of-week row on but sets WeekHeaderStyle to None.
// HeaderStyles, set just before, combines Title and MonthButtons with a bitwise OR, so both flags
// are set at once. The week-number width, format and rotation setters that follow still give those
// properties values while the week header is off.
style.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty,true));style.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty,MonthWeekHeaderStyle.None));style.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty,true));
// MainHeaderHeight is 30 and SubHeaderHeight 16, so when both header rows are present they take 46
// units together. WeekNumbersHeaderWidth is 16, the same width WeekRangeSettings gets further
// down.
style.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty,30));style.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty,16));style.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty,16));
// TitleFormat uses LZJ.J(22789), the same lookup MonthRangeSettings gets for its TitleFormat, so
// MonthSettings and MonthRangeSettings share one title format. DayOfWeekFormat Abbreviated is also
// shared with WeekRangeSettings.
style.Setters.Add(new Setter(MonthSettings.TitleFormatProperty,LZJ.J(22789)));style.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty,DayOfWeekFormat.Abbreviated));
// WeekHeaderFormat comes from LZJ.J(22689), which WeekRangeSettings reuses for its own
// WeekHeaderFormat. RotateWeekHeaderTexts is false in both.
style.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty,LZJ.J(22689)));style.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty,false));
// LeadingWeekCount and TrailingWeekCount are both 0. CellLayout Grid is the last setter before
// this MonthSettings style is sealed and stored in lavenderTheme.month.
style.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty,0));style.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty,0));style.Setters.Add(new Setter(MonthSettings.CellLayoutProperty,
MonthCellLayout.Grid));style.Seal();lavenderTheme.month=style;
// Every Style is sealed before the variable is reused for the next one. After Seal, adding a
// setter throws, so each default must be complete at the point it is sealed. The 8-point style
// stored in monthStyle is the first of several small-text styles that share the same font-family lookup,
// LZJ.J(22953).
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.SlateBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,
255,255,255),0d,Color.FromArgb(255,220,220,240),1d)));style.Seal();lavenderTheme.monthStyle=style;
// monthHeaderStyle and monthSubHeaderStyle differ only in font weight (Bold versus Normal), foreground colour, and monthHeaderStyle also
// setting FillBrush. Both use the same 220,220,240 to 160,170,220 gradient, so header parts look
// the same apart from the text.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,
240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb
(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.monthHeaderStyle=style;
// monthSubHeaderStyle builds its foreground as new SolidColorBrush(Colors.SlateBlue), the colour
// monthStyle takes from Brushes.SlateBlue. The Brushes property hands out one shared, frozen
// instance, while each new SolidColorBrush is a separate object held by this style alone; both
// show the same colour. No FillBrush setter is added here, so FillBrush keeps whatever value
// CalendarStyle has without this style.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.SlateBlue)));style.Setters.Add(new
 Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new
 Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors
.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new
 Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));
// The Seal call always comes before the field assignment, so each lavenderTheme slot only ever
// receives a locked Style. Reusing the style variable for the next part leaves this one untouched,
// because the field keeps its own reference to the sealed object.
style.Seal();lavenderTheme.monthSubHeaderStyle=style;
// monthDaySettings uses a HeaderSize of 0, which takes the per-cell header out of the month-view cells entirely.
// The month-range CellSettings in weekRangeCellSettings and listViewCellSettings use 20 instead. The three format properties all use
// the same LZJ.J(22705) string, so first-of-month, first-of-year and ordinary days are labelled
// alike.
style=new Style(typeof(CellSettings));style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,LZJ.J(22705)));
style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,LZJ.J(22705)));style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,LZJ.J(22705)));
// HeaderPosition Top is still given while HeaderSize is 0. ShowToday is true, and the today
// brushes come from Colors.Orange (255,165,0). accentBrush is Brushes.Orange itself, while
// accentFill runs from clearAccent, the orange at alpha 0, to halfAccent, the orange at alpha 130,
// about 51% of 255. The last argument given to Utilities.CreateGradient for accentFill is 90.
style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,Position.Top));style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,0));style.Setters.Add(new
 Setter(CellSettings.RotateHeaderProperty,false));style.Setters.Add(new Setter(CellSettings.ShowTodayProperty,true));style.Setters.Add(new Setter(CellSettings.TodayBrushProperty,
accentBrush));style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,accentFill));style.Seal();lavenderTheme.monthDaySettings=style;
// monthDaySettingsStyle and monthPaddingDaysStyle are identical apart from the foreground colour: DarkSlateBlue here, and the lighter
// 160,160,200 there. They likely separate ordinary cells from padding cells, but only the colour
// differs in this code.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new
 Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Left));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment
.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,200,200,240))));style.Setters.Add
(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.monthDaySettingsStyle=style;
// monthDaySettingsHeaderStyle and monthPaddingDaysHeaderStyle form the 11-point pair matching monthDaySettingsStyle and monthPaddingDaysStyle, again differing only in foreground colour.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));
// monthDaySettingsHeaderStyle is 11 points against the 8 points of monthDaySettingsStyle and
// centres its text. monthDaySettingsStyle uses TextAlignment.Left with centred horizontal
// alignment.
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
// Foreground here is the shared Brushes.DarkSlateBlue instance, whereas monthDaySettingsStyle made
// a new SolidColorBrush of the same DarkSlateBlue; the colour is identical either way.
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.DarkSlateBlue));
// Margin, ContentMargin and BorderThickness are all 0 and the background has alpha 0, so this
// header style adds no frame width or fill of its own. The 200,200,240 BorderBrush is kept
// alongside the zero thickness.
style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(
0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new
 SolidColorBrush(Color.FromArgb(255,200,200,240))));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(
new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.monthDaySettingsHeaderStyle
=style;
// monthPaddingDaysStyle's foreground 160,160,200 is lighter than DarkSlateBlue (72,61,139) in
// every channel. Everything else, including the TextAlignment.Left setting, equals
// monthDaySettingsStyle, so padding days differ from ordinary days only in text brightness.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new
 Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new
 Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(
new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Color.FromArgb(255,160,160,200))));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Left));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new
 Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters
.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,200,200,240))));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.monthPaddingDaysStyle=style;
// monthPaddingDaysHeaderStyle repeats monthDaySettingsHeaderStyle's 11-point centred layout with
// the same 160,160,200 text as monthPaddingDaysStyle. It builds that brush with new
// SolidColorBrush rather than taking one from Brushes.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Color.FromArgb(255,160,160,200))));style.Setters.Add(new
 Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new
 Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color
.FromArgb(255,200,200,240))));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));
// The background, Color.FromArgb(0,0,0,0), is transparent black. With alpha 0 the red, green and
// blue parts do not show, so it draws nothing, just like Colors.Transparent, whose colour channels
// are white.
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.monthPaddingDaysHeaderStyle=style;
// monthSelectedElementsStyle's gradient uses an alpha of 48 (about 19% of 255) at both stops. The part is drawn as a light
// darkening over the content below rather than an opaque fill.
style=new Style(typeof(CalendarStyle));
// monthSelectedElementsStyle is the 8-point member of the month selection pair; its 11-point
// partner, monthSelectedElementsHeaderStyle, comes next.
style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));
// FontStretch, FontStyle and FontWeight are set explicitly in every CalendarStyle of this theme,
// along with FontFamily and FontSize. None of these parts takes its font settings from elsewhere.
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
// Selection text switches to the shared Brushes.Black instead of the blue foregrounds of the
// unselected month styles. The 8-point selection styles of the week-range, list, timetable and
// resource views use Black too, while their 11-point header variants keep DarkSlateBlue.
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.Black));
// All three alignment setters are Center here. In the month group only the two day-cell bodies,
// monthDaySettingsStyle and monthPaddingDaysStyle, use TextAlignment.Left instead.
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new
 Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(
new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));
// The two EB colour stops are 0,0,0 paired with 0 and 50,50,50 paired with 1, both at the same
// alpha, so only the shade changes between the ends while the transparency stays even.
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(48,0,0,0),0d,Color.FromArgb(48,50,50,
50),1d)));style.Seal();lavenderTheme.monthSelectedElementsStyle=style;
// monthSelectedElementsHeaderStyle uses a solid blue at alpha 40, which is about 16% opacity. This gives a faint blue tint that
// lets cell content stay readable.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));
// monthSelectedElementsHeaderStyle is the 11-point partner and keeps DarkSlateBlue text instead of
// the black used by monthSelectedElementsStyle.
style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters
.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));
// The tint is a plain SolidColorBrush rather than an EB value, so the whole header gets one
// colour. The same Color.FromArgb(40,0,0,255) returns in every later selection style of this
// method.
style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(
40,0,0,255))));style.Seal();lavenderTheme.monthSelectedElementsHeaderStyle=style;
// MonthRangeSettings asks for 4 months laid out 2 per row across 2 visible rows, so 2 × 2 = 4
// matches NumberOfMonths exactly, and ScrollInterval is also 4. Changing MonthsPerRow or
// VisibleRows without NumberOfMonths breaks that match. HeaderHeight 24 is lower than
// MonthSettings' MainHeaderHeight of 30, MonthSpacing is 1 on every side, and TitleSeparator
// LZJ.J(22710) is the one WeekRangeSettings reuses.
style=new Style(typeof(MonthRangeSettings));style.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty,24));style.Setters
.Add(new Setter(MonthRangeSettings.HeaderStylesProperty,MonthRangeHeaderStyles.Title|MonthRangeHeaderStyles.Buttons));style.Setters.Add(new Setter(MonthRangeSettings
.MonthSpacingProperty,new Thickness(1)));style.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty,2));style.Setters.Add(new Setter(MonthRangeSettings
.NumberOfMonthsProperty,4));style.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty,4));style.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty,
LZJ.J(22789)));style.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty,LZJ.J(22710)));style.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty,
2));style.Seal();lavenderTheme.monthRange=style;
// monthRangeStyle sets the same values in the same order as monthStyle, but as a separate Style
// with its own brush objects. Either one can be edited without affecting the other.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));
// Font sizes are written as double literals (8d, 10d, 11d), while the heights and counts on the
// settings styles are plain int literals such as 30 or 24. Each Setter keeps the value as the type
// it was written in.
style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters
.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));
style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.SlateBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment
.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb
(255,255,255,255),0d,Color.FromArgb(255,220,220,240),1d)));style.Seal();lavenderTheme.monthRangeStyle=style;
// monthRangeHeaderStyle matches monthHeaderStyle in every setter except Margin, which is 1 on each
// side here instead of 0.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new
 Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.monthRangeHeaderStyle=style;
// WeekRangeSettings stacks a 32-unit TimePeriodHeaderHeight over a 24-unit DayNamesHeaderHeight,
// 56 in all, while ReferenceHeaderHeight 0 gives that header no height. EvenMonthsBrush is an
// opaque 210,210,240 and OddMonthsBrush has alpha 0, so only one of the two month groups is
// tinted. ViewStyle WeekPerRow with VisibleColumns 1 and VisibleRows 5 gives five rows in a single
// column. GroupWeekends is true with LZJ.J(22717) as its separator, and TitleFormat LZJ.J(22720)
// differs from the month views' format.
style=new Style(typeof
(WeekRangeSettings));style.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty,32));style.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty,
24));style.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty,DayOfWeekFormat.Abbreviated));style.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty,
new SolidColorBrush(Color.FromArgb(255,210,210,240))));style.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty,true));style.Setters.Add(new Setter(WeekRangeSettings
.GroupWeekendsTitleSeparatorProperty,LZJ.J(22717)));style.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty,new SolidColorBrush(Color.FromArgb(0,0,
0,0))));style.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty,0));style.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty,
true));style.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty,LZJ.J(22720)));style.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty,
LZJ.J(22710)));style.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty,WeekRangeViewStyle.WeekPerRow));style.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty,
1));style.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty,5));style.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty,MonthWeekHeaderStyle.None));
// WeekHeaderPositionProperty, on the line above, receives a MonthWeekHeaderStyle value, None, the
// same enum and value as MonthSettings.WeekHeaderStyle. The width 16, format LZJ.J(22689) and
// rotation false here also mirror MonthSettings.
style.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty,16));style.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty,
LZJ.J(22689)));style.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty,false));style.Seal();lavenderTheme.weekRange=style;
// weekRangeStyle repeats monthStyle apart from ContentMargin, which is (0,0,1,1) here instead of
// 0.
style=new Style(typeof(CalendarStyle));
style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.SlateBlue));
// In WPF's Thickness(left, top, right, bottom) order, (0,0,1,1) insets the content by one unit on
// the right and bottom only. listViewStyle uses the same value later.
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0,0,1,1)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,255,255,255),0d,Color.FromArgb(255,220,220,240),1d)));style.Seal();lavenderTheme.weekRangeStyle=style;
// weekRangeHeaderStyle is setter for setter the same as monthHeaderStyle, including a FillBrush
// built from the same two colours. listViewHeaderStyle repeats it once more.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle
.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle
.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));
style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,
240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb
(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.weekRangeHeaderStyle=style;
// weekRangeSubHeaderStyle is Bold with DarkSlateBlue text, unlike monthSubHeaderStyle, which is
// Normal weight in SlateBlue. Like that style, it adds no FillBrush.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle
.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle
.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle
.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters
.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters
.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush
(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.weekRangeSubHeaderStyle=style;
// weekRangeWeekHeaderStyle carries exactly the setters of weekRangeSubHeaderStyle, and
// listViewGroupHeaderStyle repeats them again. All three look alike, but each is its own Style, so
// editing one leaves the others as they are.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle
.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle
.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));
style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,
240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.weekRangeWeekHeaderStyle=style;
// weekRangeCellSettings and listViewCellSettings use LZJ.J(22899) for the first day of a month, unlike the other days. This lets the
// first of each month be labelled differently within a run of weeks.
style=new Style(typeof(CellSettings));style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,
LZJ.J(22899)));style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,LZJ.J(22705)));style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,
LZJ.J(22705)));style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,Position.Top));style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,
20));style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,false));style.Setters.Add(new Setter(CellSettings.ShowTodayProperty,true));style.Setters.Add(new
 Setter(CellSettings.TodayBrushProperty,accentBrush));style.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty,accentFill));style.Seal();lavenderTheme.weekRangeCellSettings=style;
// weekRangeCellSettingsStyle, weekRangeSelectedElementsStyle, listViewCellSettingsStyle and listViewSelectedElementsStyle use a Margin of (0,0,-1,-1) together with a BorderThickness of 1. Each cell
// extends one unit past its right and bottom edge, so when cells sit edge to edge, neighbouring
// borders overlap into a single line instead of forming a two-unit line.
style=new Style(typeof(CalendarStyle));
// weekRangeCellSettingsStyle is the 8-point cell body. Its DarkSlateBlue foreground and
// 200,200,240 border colour match the month day cells, but BorderThickness is 1 here instead of 0.
style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
// Text is centred here, unlike the left-aligned month day-cell bodies.
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush
(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0,0,-1,-1)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,200,200,
240))));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.weekRangeCellSettingsStyle=style;
// weekRangeCellSettingsHeaderStyle and weekRangeSelectedElementsHeaderStyle are the cell-header text styles. They align to the top-right, with a ContentMargin
// right inset of 2 that keeps the text off the cell's edge. weekRangeCellSettingsHeaderStyle is transparent, while weekRangeSelectedElementsHeaderStyle carries
// the same 40-alpha blue tint as weekRangeSelectedElementsStyle.
style=new Style(typeof(
CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.DarkSlateBlue));
// Thickness(0,0,0,0) is the same value as the Thickness(0) used elsewhere. ContentMargin (0,0,2,0)
// sets only the right side.
style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0,0,0,0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0,0,2,0)));
// BorderThickness stays 0, so unlike weekRangeCellSettingsStyle this header adds no border width
// of its own. It still keeps the same 200,200,240 BorderBrush.
style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color
.FromArgb(255,200,200,240))));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.VerticalAlignmentProperty,VerticalAlignment.Top));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Right));style.Setters
.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.weekRangeCellSettingsHeaderStyle=style;
// weekRangeSelectedElementsStyle reuses the cell body's geometry: 8 points, margin (0,0,-1,-1) and
// border 1. It swaps in Black text, a SteelBlue border and the 40-alpha blue fill, so a selected
// cell keeps the size and overlap of an ordinary one.
style=new Style(typeof(CalendarStyle));
// Text is 8 points here and 11 points in the header variant, the same split as in the other cell
// and cell-header pairs.
style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.Black));
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0,0,-1,-1)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,new SolidColorBrush(Color.FromArgb(40,0,0,255))));style.Seal();lavenderTheme.weekRangeSelectedElementsStyle=style;
// weekRangeSelectedElementsHeaderStyle differs from weekRangeCellSettingsHeaderStyle in three
// ways: the SteelBlue BorderBrush, a new DarkSlateBlue brush instead of the shared Brushes one,
// and the blue fill. Border thickness is 0 in both.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle
.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle
.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle
.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters
.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0,0,0,0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0,0,2,
0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes
.SteelBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Top));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Right));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,new SolidColorBrush(Color.FromArgb(40,0,0,255))));style.Seal();lavenderTheme.weekRangeSelectedElementsHeaderStyle=style;
// ListViewSettings describes 14 cells with a CellUnits of Day, 7 of them visible and a scroll step
// of 1, so the visible window moves one cell at a time across a range twice its width. Header and
// HeaderPerCell are combined with a bitwise OR. Both Orientation values resolve to
// System.Windows.Controls.Orientation through the alias at the top. EvenWeeksBrush and
// OddWeeksBrush are set to null explicitly; a Setter with a null value still applies null at style
// level instead of leaving the property unset.
style=new Style(typeof(ListViewSettings));style.Setters.Add(new Setter(ListViewSettings
.CellUnitsProperty,TimeUnit.Day));style.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty,false));style.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty,
false));style.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty,null));style.Setters.Add(new Setter(ListViewSettings.FreeDragProperty,false));style.Setters
.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty,24));style.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty,ListViewHeaderStyles.Header|
ListViewHeaderStyles.HeaderPerCell));style.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty,Orientation.Horizontal));style.Setters.Add(new Setter(ListViewSettings
.NumberOfCellsProperty,14));style.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty,null));style.Setters.Add(new Setter(ListViewSettings.OrientationProperty,
Orientation.Horizontal));style.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty,false));style.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty,
true));style.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty,1));style.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty,false));style.Setters
.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty,false));style.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty,TimeUnit.Second));
// SnapUnit Second with a count of 1 is given while EnableSnapping is false, the same pair
// TimetableSettings gets. TotalLaneCount is 0, HeaderSize 36 and VisibleColumns 1, and
// VisibleCells 7 is half of NumberOfCells 14.
style.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty,1));style.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty,0));style.Setters.Add
(new Setter(ListViewSettings.TitleFormatProperty,LZJ.J(22821)));style.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty,7));style.Setters.Add(new
 Setter(ListViewSettings.HeaderSizeProperty,36));style.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty,1));style.Seal();lavenderTheme.listView=style;
// listViewStyle has the same setters as weekRangeStyle, including the (0,0,1,1) ContentMargin.
style=new Style(typeof
(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes
.SlateBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0,0,1,1)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,255,255,255),0d,Color.FromArgb(255,
220,220,240),1d)));style.Seal();lavenderTheme.listViewStyle=style;
// listViewHeaderStyle is the third copy of the bold 11-point header that sets both Background and
// FillBrush; monthHeaderStyle and weekRangeHeaderStyle are the other two.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J
(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));
style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new
 Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,
EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.listViewHeaderStyle=style;
// listViewSubHeaderStyle uses a solid 160,170,220 background, which matches only the end colour of the header gradient
// used by listViewGroupHeaderStyle. It is therefore a flat variant of the same palette.
style=new Style(typeof(
CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new
 SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle
.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));
// With a 1-unit LightSteelBlue border and Bold DarkSlateBlue text, listViewSubHeaderStyle matches
// listViewHeaderStyle in everything except the flat background and the lack of a FillBrush setter.
style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(255,160,170,220))));style.Seal
();lavenderTheme.listViewSubHeaderStyle=style;
// listViewGroupHeaderStyle keeps the EB background of listViewHeaderStyle but has no FillBrush
// setter. It is a copy of weekRangeSubHeaderStyle.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(
new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new
 Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(
new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new
 Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new
 Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.listViewGroupHeaderStyle=style;
// listViewCellSettings has exactly the values of weekRangeCellSettings, including LZJ.J(22899) for
// the first day of a month and HeaderSize 20.
style=new Style(typeof(CellSettings));
style.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty,LZJ.J(22899)));style.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty,
LZJ.J(22705)));style.Setters.Add(new Setter(CellSettings.GeneralFormatProperty,LZJ.J(22705)));style.Setters.Add(new Setter(CellSettings.HeaderPositionProperty,
Position.Top));style.Setters.Add(new Setter(CellSettings.HeaderSizeProperty,20));style.Setters.Add(new Setter(CellSettings.RotateHeaderProperty,false));style.Setters
.Add(new Setter(CellSettings.ShowTodayProperty,true));style.Setters.Add(new Setter(CellSettings.TodayBrushProperty,accentBrush));style.Setters.Add(new Setter(CellSettings
.TodayFillBrushProperty,accentFill));style.Seal();lavenderTheme.listViewCellSettings=style;
// listViewCellSettingsStyle, listViewCellSettingsHeaderStyle, listViewSelectedElementsStyle and
// listViewSelectedElementsHeaderStyle each repeat the matching week-range style value for value.
// The list and week-range views therefore draw cells, cell headers and selections alike, while
// remaining separate Style objects.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J
(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));
style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0,0,-1,-1)));style.Setters.Add
(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));
// The cell background has alpha 0, so the cells themselves add no fill over whatever lies beneath
// them.
style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,200,200,240))));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.listViewCellSettingsStyle=style;
// As in weekRangeCellSettingsHeaderStyle, the header text sits at the top right, and this style
// uses the shared Brushes.DarkSlateBlue.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle
.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle
.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle
.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.DarkSlateBlue));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0,0,0,0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0,0,2,0)));style.Setters.Add(new Setter
(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(
255,200,200,240))));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Top));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Right));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.listViewCellSettingsHeaderStyle=style;
// The selected body again uses margin (0,0,-1,-1) with a 1-unit SteelBlue border, the same margin
// as the unselected list cell.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle
.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle
.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle
.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.Black));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness
(0,0,-1,-1)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
new SolidColorBrush(Color.FromArgb(40,0,0,255))));style.Seal();lavenderTheme.listViewSelectedElementsStyle=style;
// The selected cell header keeps the top-right placement and the right-side inset of 2, and adds
// the 40-alpha blue fill.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0,0,0,0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0,0,2,0)));style.Setters.Add(new
 Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));style.Setters
.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment
.Top));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Right));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
new SolidColorBrush(Color.FromArgb(40,0,0,255))));style.Seal();lavenderTheme.listViewSelectedElementsHeaderStyle=style;
// TimetableSettings turns on collisions and day items and leaves snapping off. SnapUnit Second
// with count 1 is still set later in this style, as in the list view.
style=new Style(typeof(TimetableSettings));style.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty,
true));style.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty,true));style.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty,false));
// EndTime is 1440 and StartTime, set near the end of this style, is 0, so the two are 1440 apart.
// ExpandActiveItemOn None matches ResourceViewSettings.
style.Setters.Add(new Setter(TimetableSettings.EndTimeProperty,1440));style.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty,ItemAction.None));
// GeneralFormat LZJ.J(22748) and HeaderDateFormat LZJ.J(22859) are lookups used nowhere else in
// this method. GroupHours is true.
style.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty,LZJ.J(22748)));style.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty,true));
// The FJ setter receives an opaque 186,85,211 brush, a colour used nowhere else here.
// MaxAllDayItems is 4, the NJ setter gets 20, and MinItemSize is 15, the same minimum
// ResourceViewSettings uses. NowBrush and NowFillBrush reuse accentBrush and accentFill, the
// objects behind the CellSettings today markers, not the separate nowBrush and nowFill given to
// the TimelineSettings.
style.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty,LZJ.J(22859)));style.Setters.Add(new Setter(TimetableSettings.FJ,new SolidColorBrush
(Color.FromArgb(255,186,85,211))));style.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty,0));style.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty,
4));style.Setters.Add(new Setter(TimetableSettings.NJ,20));style.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty,15));style.Setters.Add(new Setter(
TimetableSettings.MinuteFormatProperty,MinuteFormat.LeadingZero));style.Setters.Add(new Setter(TimetableSettings.NowBrushProperty,accentBrush));style.Setters.Add(new
 Setter(TimetableSettings.NowFillBrushProperty,accentFill));style.Setters.Add(new Setter(TimetableSettings.OrientationProperty,Orientation.Vertical));style.Setters.Add(
new Setter(TimetableSettings.ReverseGroupingProperty,false));style.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty,true));style.Setters.Add(
new Setter(TimetableSettings.RotateTimelineTextsProperty,true));style.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty,1));style.Setters.Add(new
 Setter(TimetableSettings.SecondTimelineOffsetProperty,1));style.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty,Alignment.None));
// SecondTimelinePosition, just above, takes IxvoTran.Alignment through the alias at the top, not a
// WPF alignment type, with the value None and a SecondTimelineOffset of 1.
// SelectWholeDayOnHeaderClick and ShowAM are both true.
style.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty,true));style.Setters.Add(new Setter(TimetableSettings.ShowAMProperty,true));
// ShowCurrentTime is false here while NowBrush is still set. WorkTimeStart and WorkTimeEnd are
// TimeSpan.FromHours(8) and TimeSpan.FromHours(17), 9 hours apart, and TwelveHourFormat is true.
// The style ends with CellSize 25, ColumnBandSize 4, DayHeaderMinSize 20, the AJ setter at 20,
// main and sub header sizes of 24 each, and TimelineSize 45. The BJ setter gets false.
style.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty,false));style.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty,true));style.Setters
.Add(new Setter(TimetableSettings.BJ,false));style.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty,true));style.Setters.Add(new Setter(TimetableSettings
.ShowMinutesInHourHeadersProperty,true));style.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty,false));style.Setters.Add(new Setter(TimetableSettings
.ShowPaddingProperty,true));style.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty,true));style.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty,
TimeUnit.Second));style.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty,1));style.Setters.Add(new Setter(TimetableSettings.StartTimeProperty,
0));style.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty,true));style.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty,System.TimeSpan
.FromHours(17)));style.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty,System.TimeSpan.FromHours(8)));style.Setters.Add(new Setter(TimetableSettings
.CellSizeProperty,25));style.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty,4));style.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty,
20));style.Setters.Add(new Setter(TimetableSettings.AJ,20));style.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty,24));style.Setters.Add(new Setter(
TimetableSettings.SubHeaderSizeProperty,24));style.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty,45));style.Seal();lavenderTheme.timetable=style;
// timetableStyle has monthStyle's 8-point SlateBlue text, but a 1-unit border and a flat
// 220,220,240 background in place of the EB background.
style=new Style(typeof(
CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes
.SlateBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(255,220,220,240))));style.Seal();lavenderTheme.timetableStyle=style;
// timetableHeaderStyle matches the other bold headers that carry a FillBrush, except that
// BorderThickness is 0 here instead of 1.
style=new Style(typeof(
CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush
(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,
160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color
.FromArgb(255,160,170,220),1d)));style.Seal();lavenderTheme.timetableHeaderStyle=style;
// timetableSubHeaderStyle adds a 2-unit ContentMargin on every side, has no border width, and uses
// the flat 160,170,220 colour also seen in listViewSubHeaderStyle.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily
(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));
style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(2)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush
(Color.FromArgb(255,160,170,220))));style.Seal();lavenderTheme.timetableSubHeaderStyle=style;
// In timetableTimelineStyle, the gradient points run from (0,0.5) to (1,0.5), across the width instead of down the
// height as in the header styles. This suits the timeline column.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new
 FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,10d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(2)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));
// timetableTimelineStyle uses 10 points, between the 8-point cells and the 11-point headers. It
// puts its text at the top right with a ContentMargin of 2 and adds a SteelBlue LineBrush.
// resourceViewHeaderStyle later pairs the same placement with the same horizontal EB background.
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Top));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Right));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,EB(new Point(0,0.5),new Point(1,0.5),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new
 Setter(CalendarStyle.LineBrushProperty,Brushes.SteelBlue));style.Seal();lavenderTheme.timetableTimelineStyle=style;
// timetableWorkTimeCellStyle is the only style with a different font-family lookup, LZJ.J(22810). It also has white text
// on a transparent background, so it relies on whatever is drawn beneath it for contrast.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22810))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.White)));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0,0,0,0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.LightSteelBlue));style.Setters.Add(new Setter
(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));
// A 1-unit LightSteelBlue border still frames each work-time cell, while its background stays
// fully transparent.
style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.timetableWorkTimeCellStyle=style;
// timetableCellStyle fills cells with an opaque 210,210,240, the colour of
// WeekRangeSettings.EvenMonthsBrush. It draws a 1-unit LightSteelBlue border on all four sides,
// unlike the left-and-bottom border of resourceViewCellStyle.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness
(0,0,0,0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,
new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.LightSteelBlue));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
new SolidColorBrush(Color.FromArgb(255,210,210,240))));style.Seal();lavenderTheme.timetableCellStyle=style;
// timetableSelectedElementsStyle sets only a bottom Margin of -1. This overlaps borders vertically while leaving horizontal
// neighbours apart.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.Black));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0,0,0,-1)));style.Setters.Add
(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));
// The 40-alpha blue fill and SteelBlue border match the other selection styles; only the margin
// differs.
style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush
(Color.FromArgb(40,0,0,255))));style.Seal();lavenderTheme.timetableSelectedElementsStyle=style;
// ItemSettings sets CapIncompleteSegments false, ItemsVisible true and ShowContinuationArrows
// true. The W and V setters that follow both receive true, and ShowItemEffect is false.
style=new Style(typeof(ItemSettings));style.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty,false));
style.Setters.Add(new Setter(ItemSettings.W,true));style.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty,true));style.Setters.Add(new Setter(ItemSettings
.V,true));style.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty,true));style.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty,false));
// HeaderSize 20, Size 18 and a Padding of 2 on each side set the item geometry, and the move and
// resize bands are both 5 units. ShowMoreItemsCue is false, while the recurrence,
// recurrence-exception and reminder icons are all on.
style.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty,20));style.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty,5));style.Setters.Add(new Setter(
ItemSettings.ResizeBandSizeProperty,5));style.Setters.Add(new Setter(ItemSettings.PaddingProperty,new Thickness(2)));style.Setters.Add(new Setter(ItemSettings.SizeProperty,
18));style.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty,false));style.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty,
true));style.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty,true));style.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty,true));
// UseExtendedStyles is true and the J setter receives true before the ItemSettings style is sealed
// into lavenderTheme.item.
style.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty,true));style.Setters.Add(new Setter(ItemSettings.J,true));style.Seal();lavenderTheme.item=style;
// itemStyle, itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle are the four appointment item looks. Each one sets all four side border
// brushes to the same colour as BorderBrush, so no side differs unless a caller overrides one.
// Each also shares the single frozen shadow.
style=new Style(typeof(
CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,
11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new
 SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));
// itemStyle uses 11-point DarkSlateBlue text centred both ways, zero margins, and a 1-unit border
// of 130,140,255.
style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));
style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color
.FromArgb(255,130,140,255))));style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,130,140,255))));
// Both Background stops have alpha 222, about 87% of 255, so items let a little of what lies
// beneath show through, while FillBrush 170,180,255 is fully opaque. LineBrush comes from
// Utilities.CreateGradient with the border colour at alpha 255 and the same colour at alpha 0.
style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,130,140,255))));style.Setters.Add(new Setter(CalendarStyle
.RightBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,130,140,255))));style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,new
 SolidColorBrush(Color.FromArgb(255,130,140,255))));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),
Color.FromArgb(222,220,220,240),0d,Color.FromArgb(222,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,new SolidColorBrush
(Color.FromArgb(255,170,180,255))));style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,Utilities.CreateGradient(Color.FromArgb(255,130,140,255),Color.FromArgb(0,
130,140,255),0)));style.Setters.Add(new Setter(CalendarStyle.EffectProperty,shadow));style.Seal();lavenderTheme.itemStyle=style;
// itemSelectedItemStyle is the orange counterpart to itemStyle. It uses a brown 128,64,0 foreground on an orange gradient,
// and its border and fill are built from the 255,96,0 and 255,128,32 values.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle
.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle
.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle
.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Color.FromArgb(255,128,64,0))));
// itemSelectedItemStyle keeps itemStyle's layout: 11 points, centred text, zero margins and a
// 1-unit border.
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,255,96,
0))));style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,255,96,0))));style.Setters.Add(new Setter(CalendarStyle
.TopBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,255,96,0))));style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,new SolidColorBrush
(Color.FromArgb(255,255,96,0))));style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,255,96,0))));
// Unlike itemStyle, both Background stops are fully opaque (alpha 255): 254,141,75 paired with 0
// and 255,198,130 paired with 1. LineBrush again fades the border colour, 255,96,0, from alpha 255
// to 0. Effect is the same frozen shadow object, with depth 2 and blur radius 7.
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,254,141,75),0d,Color.FromArgb(255,255,
198,130),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,new SolidColorBrush(Color.FromArgb(255,255,128,32))));style.Setters.Add(new Setter
(CalendarStyle.LineBrushProperty,Utilities.CreateGradient(Color.FromArgb(255,255,96,0),Color.FromArgb(0,255,96,0),0)));style.Setters.Add(new Setter(CalendarStyle.EffectProperty,
shadow));style.Seal();lavenderTheme.itemSelectedItemStyle=style;
// itemPointedItemStyle and itemPointedSelectedItemStyle wrap their fill colour with CreateSolidBrush instead of creating a SolidColorBrush directly, as itemStyle
// and itemSelectedItemStyle do. Their background alpha is 223 rather than itemStyle's 222.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters
.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(
new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(
new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new
 Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(
new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,90,110,200))));style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,
new SolidColorBrush(Color.FromArgb(255,90,110,200))));style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,new SolidColorBrush(Color.FromArgb(
255,90,110,200))));style.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,90,110,200))));style.Setters.Add(
new Setter(CalendarStyle.BottomBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,90,110,200))));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,
EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(223,210,210,240),0d,Color.FromArgb(223,150,160,220),1d)));style.Setters.Add(new Setter(CalendarStyle
.FillBrushProperty,CreateSolidBrush(Color.FromArgb(255,170,180,255))));style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,Utilities.CreateGradient(Color.FromArgb(255,90,110,200),
Color.FromArgb(0,90,110,200),0)));style.Setters.Add(new Setter(CalendarStyle.EffectProperty,shadow));style.Seal();lavenderTheme.itemPointedItemStyle=style;
// itemPointedSelectedItemStyle is the pointed form of itemSelectedItemStyle. It keeps the 128,64,0
// text and the 255,128,32 fill colour but uses a 240,80,0 border and an opaque 250,130,70 to
// 250,180,120 background. In the same way, itemPointedItemStyle kept itemStyle's 170,180,255 fill
// colour, so the pointed variants change border and background but not fill.
style=new Style(typeof(CalendarStyle));
style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));
// LineBrush fades 240,80,0 from alpha 255 to 0, just as each of the other item styles fades its
// own border colour.
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles
.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
new SolidColorBrush(Color.FromArgb(255,128,64,0))));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,
HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
new SolidColorBrush(Color.FromArgb(255,240,80,0))));style.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty,new SolidColorBrush(Color.FromArgb
(255,240,80,0))));style.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,240,80,0))));style.Setters.Add(new
 Setter(CalendarStyle.RightBorderBrushProperty,new SolidColorBrush(Color.FromArgb(255,240,80,0))));style.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty,
new SolidColorBrush(Color.FromArgb(255,240,80,0))));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),
Color.FromArgb(255,250,130,70),0d,Color.FromArgb(255,250,180,120),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,CreateSolidBrush(Color.FromArgb(255,
255,128,32))));style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,Utilities.CreateGradient(Color.FromArgb(255,240,80,0),Color.FromArgb(0,240,80,0),0)));style.Setters.Add
(new Setter(CalendarStyle.EffectProperty,shadow));style.Seal();lavenderTheme.itemPointedSelectedItemStyle=style;
// ResourceViewSettings is the only settings style here with snapping enabled, in steps of one Day;
// the list view and timetable leave it off. The P setter receives LineStyle.Dotted. Timelines is 2
// and ViewStyle is Lanes. The sizes are TickSize 7, CellSize 50, LaneSize 26, MinItemSize 15 and
// RowHeaderSize 80, with one visible row.
style=new Style(typeof(ResourceViewSettings));style.Setters.Add(new Setter(ResourceViewSettings
.EnableSnappingProperty,true));style.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty,true));style.Setters.Add(new Setter(ResourceViewSettings
.ExpandActiveItemOnProperty,ItemAction.None));style.Setters.Add(new Setter(ResourceViewSettings.P,LineStyle.Dotted));style.Setters.Add(new Setter(ResourceViewSettings
.GroupRowHeaderProperty,true));style.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty,1));style.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty,
TimeUnit.Day));style.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty,2));style.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty,ResourceViewStyle
.Lanes));style.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty,7));style.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty,50));style.Setters
.Add(new Setter(ResourceViewSettings.LaneSizeProperty,26));style.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty,15));style.Setters.Add(new
 Setter(ResourceViewSettings.RowHeaderSizeProperty,80));style.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty,1));style.Seal();lavenderTheme.resourceView=style;
// resourceViewCalendarStyle equals timetableStyle in text, border and flat 220,220,240 background,
// and adds a FillBrush and a SteelBlue LineBrush.
style=new
 Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle
.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,
FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,
Brushes.SlateBlue));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));
// The FillBrush EB call uses the points (0,0.5) and (1,0.5), as timetableTimelineStyle and
// resourceViewHeaderStyle do, rather than the (0.5,0) and (0.5,1) pair of the header styles.
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(255,220,220,240))));style.Setters.Add(new Setter(CalendarStyle
.FillBrushProperty,EB(new Point(0,0.5),new Point(1,0.5),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new
 Setter(CalendarStyle.LineBrushProperty,Brushes.SteelBlue));style.Seal();lavenderTheme.resourceViewCalendarStyle=style;
// resourceViewHeaderStyle's BorderThickness of (1,0,1,1) omits only the top edge, so it can sit directly under another
// part without drawing a double line there.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,10d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(2)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1,0,1,1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));
// resourceViewHeaderStyle shares timetableTimelineStyle's 10-point size, top-right placement,
// 2-unit ContentMargin, horizontal EB background and SteelBlue LineBrush, but with Normal weight
// instead of Bold.
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Top));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Right));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,EB(new Point(0,0.5),new Point(1,0.5),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new
 Setter(CalendarStyle.LineBrushProperty,Brushes.SteelBlue));style.Seal();lavenderTheme.resourceViewHeaderStyle=style;
// resourceViewCellStyle and resourceViewWeekendStyle draw only the left and bottom borders. When cells are placed in a row or grid, each
// neighbour supplies the missing right and top edge.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle
.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add
(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1,0,0,1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.LightSteelBlue));style.Setters.Add(
new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(255,210,210,240))));style.Seal();lavenderTheme.resourceViewCellStyle=style;
// resourceViewWeekendStyle repeats resourceViewCellStyle setter for setter, except the background,
// which is transparent here instead of the opaque 210,210,240.
style=new Style(typeof(CalendarStyle));
style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));
style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush
(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(1,0,0,1)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.LightSteelBlue));style.Setters.Add(
new Setter(CalendarStyle.BackgroundProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.resourceViewWeekendStyle=style;
// resourceViewSelectedElementsStyle has BorderThickness 0, unlike the 1-unit left and bottom
// borders of the resource cell styles. It adds no border width, only black text and the 40-alpha
// blue tint.
style=new Style(typeof(CalendarStyle));style.Setters
.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,8d));style.Setters
.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Normal));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,Brushes.Black));
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,Brushes.SteelBlue));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,new SolidColorBrush(Color.FromArgb(40,0,0,255))));style.Seal();lavenderTheme.resourceViewSelectedElementsStyle=style;
// The three TimelineSettings in resourceViewTopTimelineSettings, resourceViewMiddleTimelineSettings and resourceViewBottomTimelineSettings differ only in the format string and in the unit:
// one year, one month or one day. Each has a unit count of 1. Together they form the stacked ruler
// for the timeline view.
style=new Style(typeof(TimelineSettings));style.Setters.Add(new Setter
(TimelineSettings.FormatProperty,LZJ.J(20798)));style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty,nowBrush));style.Setters.Add(new Setter(TimelineSettings
.NowFillBrushProperty,nowFill));style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,true));style.Setters.Add(new Setter(TimelineSettings.SizeProperty,
24));style.Setters.Add(new Setter(TimelineSettings.UnitProperty,TimeUnit.Year));style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty,1));style.Seal();lavenderTheme.resourceViewTopTimelineSettings
=style;
// resourceViewTopTimelineSettingsStyle, resourceViewMiddleTimelineSettingsStyle and resourceViewBottomTimelineSettingsStyle are the timeline header styles. A Margin of -1 at the bottom overlaps the row
// below by one unit. resourceViewTopTimelineSettingsStyle and resourceViewMiddleTimelineSettingsStyle use a transparent LineBrush, while resourceViewBottomTimelineSettingsStyle draws SteelBlue lines.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter
(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle
.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle
.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0,0,0,-1)));style.Setters
.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(3)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));
// The timeline header styles use Bold 11-point DarkSlateBlue text, left-aligned with a
// ContentMargin of 3 on each side. This sets them apart from the centred headers of the other
// views.
style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,
TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.HorizontalAlignmentProperty,HorizontalAlignment.Left));style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),
Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,EB(new Point(0.5,0),new
 Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,new SolidColorBrush
(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.resourceViewTopTimelineSettingsStyle=style;
// resourceViewMiddleTimelineSettings is the middle ruler with a month unit, between resourceViewTopTimelineSettings's year unit and resourceViewBottomTimelineSettings's day unit.
style=new Style(typeof(TimelineSettings));style.Setters.Add(new Setter(TimelineSettings.FormatProperty,LZJ.J(22780)));
// All three TimelineSettings use nowBrush and nowFill rather than the accent brushes. nowBrush is
// also Brushes.Orange, and nowFill runs between the same two oranges as accentFill, at alpha 0 and
// alpha 130, but with 0 instead of 90 as the last Utilities.CreateGradient argument.
// ShowCurrentTime is true here, while TimetableSettings sets it to false.
style.Setters.Add(new Setter(TimelineSettings.NowBrushProperty,nowBrush));style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty,nowFill));style.Setters.Add(new Setter
(TimelineSettings.ShowCurrentTimeProperty,true));style.Setters.Add(new Setter(TimelineSettings.SizeProperty,24));style.Setters.Add(new Setter(TimelineSettings
.UnitProperty,TimeUnit.Month));style.Setters.Add(new Setter(TimelineSettings.UnitCountProperty,1));style.Seal();lavenderTheme.resourceViewMiddleTimelineSettings=style;
// resourceViewMiddleTimelineSettingsStyle is a copy of resourceViewTopTimelineSettingsStyle, with
// the same bottom overlap and the same transparent LineBrush.
style=new Style(typeof(CalendarStyle));style.Setters
.Add(new Setter(CalendarStyle.FontFamilyProperty,new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters
.Add(new Setter(CalendarStyle.FontStretchProperty,FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));
style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush
(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle.MarginProperty,new Thickness(0,0,0,-1)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,
new Thickness(3)));style.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,
new SolidColorBrush(Colors.LightSteelBlue)));style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle
.VerticalAlignmentProperty,VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Left));
style.Setters.Add(new Setter(CalendarStyle.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,
160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.FillBrushProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color
.FromArgb(255,160,170,220),1d)));style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,new SolidColorBrush(Color.FromArgb(0,0,0,0))));style.Seal();lavenderTheme.resourceViewMiddleTimelineSettingsStyle
=style;
// resourceViewBottomTimelineSettings is the finest ruler, with a unit count of 1 and a unit of one day.
style=new Style(typeof(TimelineSettings));style.Setters.Add(new Setter(TimelineSettings.FormatProperty,LZJ.J(14052)));style.Setters.Add(new Setter(TimelineSettings
.NowBrushProperty,nowBrush));style.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty,nowFill));style.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty,
true));style.Setters.Add(new Setter(TimelineSettings.SizeProperty,24));style.Setters.Add(new Setter(TimelineSettings.UnitProperty,TimeUnit.Day));style.Setters.Add(
new Setter(TimelineSettings.UnitCountProperty,1));style.Seal();lavenderTheme.resourceViewBottomTimelineSettings=style;
// resourceViewBottomTimelineSettingsStyle differs from resourceViewTopTimelineSettingsStyle and resourceViewMiddleTimelineSettingsStyle in having no bottom overlap and in its visible SteelBlue LineBrush. It
// is the last style set, and CreateLavenderTheme ends without any further processing of lavenderTheme.
style=new Style(typeof(CalendarStyle));style.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
new FontFamily(LZJ.J(22953))));style.Setters.Add(new Setter(CalendarStyle.FontSizeProperty,11d));style.Setters.Add(new Setter(CalendarStyle.FontStretchProperty,
FontStretches.Normal));style.Setters.Add(new Setter(CalendarStyle.FontStyleProperty,FontStyles.Normal));style.Setters.Add(new Setter(CalendarStyle.FontWeightProperty,
FontWeights.Bold));style.Setters.Add(new Setter(CalendarStyle.ForegroundProperty,new SolidColorBrush(Colors.DarkSlateBlue)));style.Setters.Add(new Setter(CalendarStyle
.MarginProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty,new Thickness(3)));style.Setters.Add(new Setter(CalendarStyle
.BorderThicknessProperty,new Thickness(0)));style.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty,new SolidColorBrush(Colors.LightSteelBlue)));
// Left alignment and the 3-unit ContentMargin match the top and middle timeline styles.
style.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty,TextAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty,
VerticalAlignment.Center));style.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty,HorizontalAlignment.Left));style.Setters.Add(new Setter(CalendarStyle
.BackgroundProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));style.Setters.Add(new
 Setter(CalendarStyle.FillBrushProperty,EB(new Point(0.5,0),new Point(0.5,1),Color.FromArgb(255,220,220,240),0d,Color.FromArgb(255,160,170,220),1d)));
// Sealing and storing this style completes the method. After it returns, every slot filled here
// holds a sealed Style.
style.Setters.Add(new Setter(CalendarStyle.LineBrushProperty,Brushes.SteelBlue));style.Seal();lavenderTheme.resourceViewBottomTimelineSettingsStyle=style;}}}
