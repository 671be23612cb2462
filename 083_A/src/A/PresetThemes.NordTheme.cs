/*
 * Builds a full set of sealed WPF styles for a calendar control and stores each one in a field of
 * a single static PresetThemes instance, nordTheme. CreateNordTheme first makes a small palette of
 * solid brushes, two gradients, four font sizes and one font family. It then works through the
 * views in a fixed order: month, month range, week range, list, timetable, items, and the resource
 * view with its three timelines. For each view it builds a settings style and then the
 * CalendarStyle looks for that view's body, headers, cells and selected elements. Every style is
 * filled with setters, sealed and assigned, so the only shared state is nordTheme and the brush
 * objects that many styles reference.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using IxvoTran.Common.Wpf;	 
using IxvoTran.Scheduling.Wpf;

namespace A
{
	internal sealed partial class PresetThemes : CalendarTheme
	{
		/// <summary>
		/// Static and parameterless, with no branches: every value is a literal, a local brush, or
		/// a string fetched from LZJ.J by numeric key, so each call builds the same set of styles
		/// again. A second call replaces nordTheme with a new instance, and anything that kept a
		/// reference to the old instance or its styles keeps the old objects, because nothing here
		/// updates them. nordTheme is assigned before the first style is built, so if any setter or
		/// Seal call throws, nordTheme is left holding an instance with only the earlier fields
		/// filled.
		/// </summary>
		private static void CreateNordTheme()
		{
			// Assigned before any style is built, because every style below is stored on this
			// instance. Each later block creates a style, fills it, seals it, and then attaches it
			// to nordTheme.
			nordTheme = new PresetThemes();
			// The four text sizes used by every CalendarStyle below. 12 and 13 are used most; 16
			// goes to the main headers, group headers and timeline styles; 18 is used once, on the
			// month range header. They are doubles, so each FontSize setter receives a boxed
			// double rather than an int.
			double smallFontSize = 12d;
			double mediumFontSize = 13d;
			double largeFontSize = 16d;
			double titleFontSize = 18d;
			// One FontFamily object, named by a string that LZJ.J returns for this key, is shared
			// by every CalendarStyle block instead of one per style. The face that actually
			// renders depends on that string and on the fonts installed on the machine, because
			// WPF falls back to another font when the named family is not found.
			FontFamily fontFamily = new FontFamily(LZJ.J(22653));
			// Start of the palette. Each brush is created once from an RGB triple and then passed
			// to many setters, so a single brush object ends up inside many sealed styles, and no
			// style owns its own brush. At 59,66,82, backgroundBrush is the base fill of most
			// bodies, cells and sub-headers.
			Brush backgroundBrush = CreateSolidBrush(Color.FromRgb(59, 66, 82));
			// The light text colour, 216,222,233. Most styles use it as Foreground. The styles
			// drawn on a highlight fill use darkBrush instead, apart from the pointed-item style.
			Brush foregroundBrush = CreateSolidBrush(Color.FromRgb(216, 222, 233));
			// At 67,76,94, headerBrush is lighter than backgroundBrush on every channel. Main
			// headers, group headers and timeline styles use it for both Background and FillBrush.
			Brush headerBrush = CreateSolidBrush(Color.FromRgb(67, 76, 94));
			// itemBrush and accentBrush share the triple 136,192,208 but are two separate objects.
			// Normal items use itemBrush for the body and accentBrush for borders and line, so
			// either one can be recoloured without touching the other.
			Brush itemBrush = CreateSolidBrush(Color.FromRgb(136, 192, 208));
			// The brightest brush, 235,203,139. The month, week range, list and item selections
			// use it as their fill. The timetable and resource-view selections use a translucent
			// copy of it. It is also aliased as nowBrush.
			Brush highlightBrush = CreateSolidBrush(Color.FromRgb(235, 203, 139));
			// At 46,52,64, darkBrush is below backgroundBrush on every channel. It is the
			// Foreground of every style whose background is highlightBrush or its translucent
			// copy, except the pointed-item style, which keeps foregroundBrush.
			Brush darkBrush = CreateSolidBrush(Color.FromRgb(46, 52, 64));
			// Same triple as itemBrush, as its own object. It is the Foreground of the sub-header
			// and week-header styles and the border and line brush of the normal and selected item
			// styles.
			Brush accentBrush = CreateSolidBrush(Color.FromRgb(136, 192, 208));
			// 94,129,172, used only by the two pointed-item styles, for BorderBrush, all four edge
			// brushes and LineBrush.
			Brush markerBorderBrush = CreateSolidBrush(Color.FromRgb(94, 129, 172));
			// 76,86,106, the border and line colour of nearly every non-item style. The timeline
			// styles and the selection overlays are the main places that use something else.
			Brush borderBrush = CreateSolidBrush(Color.FromRgb(76, 86, 106));
			// Same triple as borderBrush but a separate object. It is used only as the Foreground
			// of the two padding-day styles, so dimming those days can be tuned without changing
			// any border colour.
			Brush dimForegroundBrush = CreateSolidBrush(Color.FromRgb(76, 86, 106));
			// The accent triple again, this time as a Color, because the gradients are built from
			// Color values rather than brushes. It is written out, not read from accentBrush, so
			// changing the accent triple in one place leaves the other unchanged.
			Color accentColor = Color.FromRgb(136, 192, 208);
			// Now-fill gradient for the timetable. Both stops use the accent RGB: the first at
			// alpha 0, fully transparent, and the second at alpha 130, about 51% of 255. Only the
			// last argument, 90, differs from the horizontal gradient. This one is passed to
			// TimetableSettings, which is set to Orientation.Vertical.
			Brush verticalNowFillBrush = Utilities.CreateGradient(Color.FromArgb(0, accentColor.R, accentColor.G, accentColor.B), Color.FromArgb(130, accentColor.R, accentColor.G, accentColor.B), 90d);
			// An alias, not a copy: nowBrush is the same object as highlightBrush. The
			// current-time line in the timetable and in all three resource timelines therefore
			// uses the highlight colour, and recolouring highlightBrush changes them too.
			Brush nowBrush = highlightBrush;
			// The same two stops as the vertical gradient with 0 as the last argument. It is
			// passed as NowFillBrush to the three resource-view TimelineSettings.
			Brush horizontalNowFillBrush = Utilities.CreateGradient(Color.FromArgb(0, accentColor.R, accentColor.G, accentColor.B), Color.FromArgb(130, accentColor.R, accentColor.G, accentColor.B), 0d);

			// Settings styles such as this one target a settings type rather than CalendarStyle
			// and carry layout and behaviour values, not brushes or fonts. This one is stored as
			// nordTheme.month. The CalendarStyle blocks after it supply the month view's looks.
			Style monthSettings = new Style(typeof(MonthSettings));
			// The two flags are OR-ed into one enum value, so the month header carries both a
			// title and the month buttons. Dropping a flag removes only that part and does not
			// affect any other setter.
			monthSettings.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
			// The day-of-week row is on and the week header is off (None). Because the week header
			// is off, the week-number width and the week header format set below have no header to
			// size or format while this stays None.
			monthSettings.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
			monthSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
			monthSettings.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
			// Header sizes for the month view: 24 for the main header and 16 for the sub-header.
			// These are int literals. Setter.Seal checks each value with the property's
			// IsValidValue and does not convert it, so a literal must have a type the property
			// accepts; for example, writing 24d for an int property would make Seal throw.
			monthSettings.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 24));
			monthSettings.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 16));
			// The week-number column width is 16, the same as the sub-header height and as the
			// week range's week-number width.
			monthSettings.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 16));
			// The title format is fetched from LZJ.J by key. The same key is passed to
			// MonthRangeSettings.TitleFormat, so both views take their title format from one
			// string.
			monthSettings.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, LZJ.J(22789)));
			// Day names are abbreviated here and in the week range settings, which use the same
			// DayOfWeekFormat value.
			monthSettings.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// The week header format uses one key, and the week range settings pass the same key
			// to their WeekHeaderFormat.
			monthSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
			monthSettings.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
			// Both counts are 0, so no extra leading or trailing weeks are requested. Padding days
			// inside partial weeks are controlled separately by ShowPaddingDays, which is true
			// above.
			monthSettings.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
			monthSettings.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
			// MonthCellLayout.Grid places day cells in a grid. The negative right and bottom
			// margins on the month cell styles below are set with such a grid of neighbouring
			// cells in mind.
			monthSettings.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
			// Seal makes the Style read-only: adding or changing a setter afterwards throws
			// InvalidOperationException. Every block calls Seal before storing its style, so any
			// change to a block has to be made above its Seal call.
			monthSettings.Seal();
			nordTheme.month = monthSettings;

			// The first CalendarStyle, stored as nordTheme.monthStyle. Where the style is used is
			// decided by the field it is stored in, not by the local variable's name. Every
			// CalendarStyle block in this method sets the same twenty properties and differs only
			// in their values, so a new block should set all twenty to match the others.
			Style allDayBarStyle = new Style(typeof(CalendarStyle));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			// No style in this method uses a stretched, italic or bold face: FontStretch,
			// FontStyle and FontWeight are Normal in every CalendarStyle block. Only size, colour
			// and the box values differ between them.
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			// Text is centred horizontally in every style here. Content alignment is centred in
			// both directions everywhere except the three timeline styles at the end, which align
			// content to the left.
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// A margin of 1 on every side, with BorderThickness 0 below, leaves one unit of space
			// around the month body and no border line.
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			// Thickness takes left, top, right, bottom, so content is inset by one unit on the
			// right and bottom edges only.
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d, 0d, 1d, 1d)));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			// BorderBrush and the four per-edge brushes are all set even where BorderThickness is
			// 0. Giving a border a non-zero thickness then shows borderBrush without any further
			// change.
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			// Background and FillBrush are both backgroundBrush, and LineBrush is borderBrush.
			// Most body and cell styles below use this same three-way pairing.
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			allDayBarStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			allDayBarStyle.Seal();
			nordTheme.monthStyle = allDayBarStyle;

			// Month main header: 16-point text on headerBrush, with no margin, no content margin
			// and no border.
			Style allDayBarHeaderStyle = new Style(typeof(CalendarStyle));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			allDayBarHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			allDayBarHeaderStyle.Seal();
			nordTheme.monthHeaderStyle = allDayBarHeaderStyle;

			// Month sub-header: the same box as the main header, but 13-point accentBrush text
			// over backgroundBrush. Its setters are listed in a different order from the other
			// blocks. Order has no effect here because each property appears only once.
			Style allDayBarHeaderStyleAlternate = new Style(typeof(CalendarStyle));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			allDayBarHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, accentBrush));
			allDayBarHeaderStyleAlternate.Seal();
			// Stored as monthSubHeaderStyle. The three month header looks are now set: body, main
			// header and sub-header.
			nordTheme.monthSubHeaderStyle = allDayBarHeaderStyleAlternate;

			// Cell settings for month days. All three formats use the same key, so the first day
			// of a month or of a year gets the same label format as any other day. The list view's
			// cell settings are the only ones that use a different key for FirstDayOfMonthFormat.
			Style cellSettings = new Style(typeof(CellSettings));
			cellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22705)));
			cellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
			cellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			// The cell header sits at the top, is 20 units high and is not rotated. The day header
			// styles below draw their border on the bottom edge, which is the edge that faces the
			// cell body with this top position.
			cellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			cellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			cellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			// ShowToday is on here and in the week range and list cell settings, and all three use
			// identical position, size and rotation values.
			cellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			cellSettings.Seal();
			// Stored as monthDaySettings. The two CalendarStyle blocks that follow are stored as
			// monthDaySettingsStyle and monthDaySettingsHeaderStyle, the cell body and the cell
			// header.
			nordTheme.monthDaySettings = cellSettings;

			// Month day cell: 12-point text, a 1-unit border on every edge, and a margin that
			// reaches one unit past the right and bottom edges.
			Style currentDayStyle = new Style(typeof(CalendarStyle));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// The -1 right and bottom margins match the 1-unit border. Each cell reaches one unit
			// into the space of its right and lower neighbour, so in a grid one cell's right
			// border can lie over the next cell's left border and a shared edge shows as one line
			// instead of two. Top and left stay 0 so the first row and column do not move.
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			// A full 1-unit border, drawn with borderBrush on every edge, because all edge brushes
			// are set to the same brush.
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			currentDayStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			currentDayStyle.Seal();
			nordTheme.monthDaySettingsStyle = currentDayStyle;

			// Month day header: 13-point text, no margin, and a border only on the bottom edge.
			Style currentDayStyleAlternate = new Style(typeof(CalendarStyle));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			// Thickness 0,0,0,1 draws only the bottom edge, one unit thick, which underlines the
			// header. The week range and list cell headers use the same pattern.
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			currentDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			currentDayStyleAlternate.Seal();
			nordTheme.monthDaySettingsHeaderStyle = currentDayStyleAlternate;

			// Padding-day cell: the same box as a normal day cell, with dimForegroundBrush text
			// and a transparent LineBrush and FillBrush. Background stays backgroundBrush, so
			// padding days keep the base fill.
			Style currentMonthStyle = new Style(typeof(CalendarStyle));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			// dimForegroundBrush has the same RGB as borderBrush, so padding-day numbers are drawn
			// in the border colour.
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, dimForegroundBrush));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			// Brushes.Transparent is a shared, frozen WPF brush, so LineBrush and FillBrush both
			// reference that single object.
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Transparent));
			currentMonthStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.Transparent));
			currentMonthStyle.Seal();
			nordTheme.monthPaddingDaysStyle = currentMonthStyle;

			// Padding-day header: 13-point dim text, a bottom border only, and a margin of 2 on
			// the bottom edge only.
			Style disabledDayStyle = new Style(typeof(CalendarStyle));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, dimForegroundBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// A bottom margin of 2 is not used by any other style in this method. It adds space
			// only under the padding-day header.
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 2d)));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Brushes.Transparent));
			disabledDayStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.Transparent));
			disabledDayStyle.Seal();
			nordTheme.monthPaddingDaysHeaderStyle = disabledDayStyle;

			// Selected elements in the month view. The box is the same as a day cell: a 1-unit
			// border with -1 right and bottom margins. Background, LineBrush and FillBrush are all
			// highlightBrush, with darkBrush text on top.
			Style disabledDayStyleAlternate = new Style(typeof(CalendarStyle));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			// Because all three fills are the same highlight object, a selected cell shows one
			// uniform colour, and recolouring highlightBrush recolours it.
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, highlightBrush));
			disabledDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			disabledDayStyleAlternate.Seal();
			nordTheme.monthSelectedElementsStyle = disabledDayStyleAlternate;

			// Header counterpart of the selected month elements: 13-point dark text on
			// highlightBrush, with no margin and a bottom border only.
			Style disabledMonthStyle = new Style(typeof(CalendarStyle));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, highlightBrush));
			disabledMonthStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			disabledMonthStyle.Seal();
			// Stored as monthSelectedElementsHeaderStyle, which ends the month view. Eleven fields
			// are filled for it: one MonthSettings, one CellSettings and nine CalendarStyles.
			nordTheme.monthSelectedElementsHeaderStyle = disabledMonthStyle;

			// Month range settings. NumberOfMonths is 4, with MonthsPerRow 2 and VisibleRows 2,
			// and 2 × 2 = 4, so the rows and columns hold exactly the requested months.
			// ScrollInterval is also 4, which makes one scroll step the size of the whole set.
			Style monthRangeSettings = new Style(typeof(MonthRangeSettings));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 24));
			// The two header flags are OR-ed into one value, as with the month header: a title
			// plus buttons.
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
			// A spacing of 0 on every side. Combined with the margin of 1 on the month range body
			// style, that margin is the only space between months.
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(0d)));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, LZJ.J(22789)));
			// TitleSeparator uses the same key as WeekRangeSettings.TitleSeparator, so both views
			// join their title parts with one string.
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
			monthRangeSettings.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
			monthRangeSettings.Seal();
			nordTheme.monthRange = monthRangeSettings;

			// Month range body: the same values as monthStyle except ContentMargin, which is 0
			// here instead of 0,0,1,1.
			Style monthRangeOddMonthsStyle = new Style(typeof(CalendarStyle));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			monthRangeOddMonthsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			monthRangeOddMonthsStyle.Seal();
			nordTheme.monthRangeStyle = monthRangeOddMonthsStyle;

			// Month range header: the only style that uses titleFontSize (18). It has a margin of
			// 1 on every side, headerBrush for Background and FillBrush, and no border.
			Style monthRangeHeaderStyle = new Style(typeof(CalendarStyle));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, titleFontSize));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			monthRangeHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			monthRangeHeaderStyle.Seal();
			nordTheme.monthRangeHeaderStyle = monthRangeHeaderStyle;

			// Week range settings. WeekRangeViewStyle.WeekPerRow with one visible column and five
			// visible rows. The period header is 24 high, the day-name header 20, and the
			// reference header 0.
			Style weekRangeSettings = new Style(typeof(WeekRangeSettings));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 24));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 20));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
			// GroupWeekends is on, and GroupWeekendsTitleSeparator gives the text that joins the
			// grouped days' titles. That text is fetched by key.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, LZJ.J(22717)));
			// A setter whose value is null still sets the property: any element using this style
			// gets OddMonthsBrush set to null, which overrides the property's default, instead of
			// leaving it unset.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, null));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
			// The title format uses its own key. The title separator below shares its key with the
			// month range.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, LZJ.J(22720)));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
			// WeekHeaderPosition takes a MonthWeekHeaderStyle value, the same enum as
			// MonthSettings.WeekHeaderStyle, and is None as in the month view. The week-number
			// width and week header format after it keep the month view's values.
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 16));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
			weekRangeSettings.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
			weekRangeSettings.Seal();
			// Stored as nordTheme.weekRange. Its CellSettings and ten CalendarStyle blocks follow.
			nordTheme.weekRange = weekRangeSettings;

			// The week range cell settings repeat the month cell settings value for value, but as
			// a separate sealed Style, so changing one does not affect the other.
			Style weekRangeCellSettings = new Style(typeof(CellSettings));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22705)));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			weekRangeCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			weekRangeCellSettings.Seal();
			nordTheme.weekRangeCellSettings = weekRangeCellSettings;

			// Week range cell: the same values as the month day cell, with 12-point text, a 1-unit
			// border and -1 right and bottom margins for overlapping shared edges.
			Style validDayStyle = new Style(typeof(CalendarStyle));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			validDayStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			validDayStyle.Seal();
			nordTheme.weekRangeCellSettingsStyle = validDayStyle;

			// Week range cell header: the same values as the month day header, 13-point with a
			// bottom border only.
			Style validDayStyleAlternate = new Style(typeof(CalendarStyle));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			validDayStyleAlternate.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			validDayStyleAlternate.Seal();
			nordTheme.weekRangeCellSettingsHeaderStyle = validDayStyleAlternate;

			// Week range body: 12-point text with ContentMargin 0,0,1,1 and no border, like the
			// month body but with no outer margin.
			Style dayOfWeekHeaderStyle = new Style(typeof(CalendarStyle));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			// Content is inset by one unit on the right and bottom, as in the month body.
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d, 0d, 1d, 1d)));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			dayOfWeekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			dayOfWeekHeaderStyle.Seal();
			nordTheme.weekRangeStyle = dayOfWeekHeaderStyle;

			// Week range main header: the same values as the month main header, 16-point text on
			// headerBrush with no margin or border.
			Style dayOfWeekHeaderStyleAlternate = new Style(typeof(CalendarStyle));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			dayOfWeekHeaderStyleAlternate.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			dayOfWeekHeaderStyleAlternate.Seal();
			nordTheme.weekRangeHeaderStyle = dayOfWeekHeaderStyleAlternate;

			// Week range sub-header: 13-point accentBrush text on backgroundBrush, with no margin
			// or border.
			Style weekHeaderStyle = new Style(typeof(CalendarStyle));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, accentBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			weekHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			weekHeaderStyle.Seal();
			nordTheme.weekRangeSubHeaderStyle = weekHeaderStyle;

			// Stored as weekRangeWeekHeaderStyle. Every value matches the sub-header style just
			// above, but it is a separate Style object, so the two can be changed separately.
			Style weekTitleStyle = new Style(typeof(CalendarStyle));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, accentBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			weekTitleStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			weekTitleStyle.Seal();
			nordTheme.weekRangeWeekHeaderStyle = weekTitleStyle;

			// Selected elements in the week range: highlightBrush fill with darkBrush text, using
			// the day-cell box of a 1-unit border and -1 right and bottom margins.
			Style weekEndsHeaderStyle = new Style(typeof(CalendarStyle));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, highlightBrush));
			weekEndsHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			weekEndsHeaderStyle.Seal();
			nordTheme.weekRangeSelectedElementsStyle = weekEndsHeaderStyle;

			// Selected header in the week range: 13-point dark text on highlightBrush, with no
			// margin and a bottom border only. It has the same values as the month's selected
			// header.
			Style monthHeaderStyle = new Style(typeof(CalendarStyle));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, highlightBrush));
			monthHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			monthHeaderStyle.Seal();
			nordTheme.weekRangeSelectedElementsHeaderStyle = monthHeaderStyle;

			// List view settings. Both the items and the list are laid out horizontally. There are
			// 14 cells, one unit each, 7 of them visible, and a scroll step of 1. Navigation
			// buttons and the group header are off.
			Style listViewSettings = new Style(typeof(ListViewSettings));
			// TimeUnit is written with its full namespace, IxvoTran.Scheduling.Wpf, which picks
			// that type no matter what other imported namespaces declare.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Day));
			// Snapping and the virtual item space are off, and FreeDrag is false.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, false));
			// GroupHeaderSize is 0 and ShowGroupHeader is false further down, while
			// RotateGroupHeaderTexts is true. A group header style is still built and stored as
			// listViewGroupHeaderStyle.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 0));
			// Two header flags are OR-ed into one value, so the list has both a header and a
			// header per cell. The header size is 36, set near the end of this block.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
			// As with OddMonthsBrush in the week range, null here sets OddWeeksBrush explicitly to
			// null rather than leaving it unset.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, false));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
			// A one-second snap unit with a count of 1 is given even though snapping is off. The
			// timetable and the resource view use the same Second unit and count.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Second));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
			// Both TotalLaneCount and GroupHeaderSize are 0.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
			// The title format uses a key that no other view uses.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, LZJ.J(22821)));
			// 7 of the 14 cells are visible, so with a ScrollStep of 1 it takes 14 − 7 = 7 steps
			// to move from the first visible cell to the position where the last cell is in view.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
			listViewSettings.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 36));
			// One visible column, like the week range.
			listViewSettings.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
			listViewSettings.Seal();
			nordTheme.listView = listViewSettings;

			// The list cell settings differ from the month and week range cell settings in one
			// value: FirstDayOfMonthFormat uses its own key, so the first day of a month can get a
			// different label from other days.
			Style listViewCellSettings = new Style(typeof(CellSettings));
			// This key is used only here, while the other two formats use the key shared with the
			// month and week range cells.
			listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22844)));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
			listViewCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, true));
			listViewCellSettings.Seal();
			nordTheme.listViewCellSettings = listViewCellSettings;

			// List cell: 12-point text with a full 1-unit border. The margin is -1 on the right
			// only, whereas the month and week cells use -1 on both right and bottom. Here only
			// the right edge reaches into the neighbouring cell.
			Style listViewStartTimelineStyle = new Style(typeof(CalendarStyle));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			// Thickness 0,0,-1,0: only the right side is negative, so only the right border can
			// overlap the next cell's left border.
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, 0d)));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			listViewStartTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			listViewStartTimelineStyle.Seal();
			// Stored as listViewCellSettingsStyle. The cell header style follows.
			nordTheme.listViewCellSettingsStyle = listViewStartTimelineStyle;

			// List cell header: 13-point text with a bottom border only and no margin, the same
			// values as the month and week range cell headers.
			Style listViewEndTimelineStyle = new Style(typeof(CalendarStyle));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			listViewEndTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			listViewEndTimelineStyle.Seal();
			nordTheme.listViewCellSettingsHeaderStyle = listViewEndTimelineStyle;

			// List body: 12-point text with ContentMargin 0,0,1,1, like the month and week bodies,
			// but with a full 1-unit border where those bodies have none.
			Style listViewDayHeaderStyle = new Style(typeof(CalendarStyle));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d, 0d, 1d, 1d)));
			// A full 1-unit border in borderBrush. This is the only body style in this method that
			// has one.
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			listViewDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			listViewDayHeaderStyle.Seal();
			nordTheme.listViewStyle = listViewDayHeaderStyle;

			// List main header: 16-point text on headerBrush with no margin or border, as in the
			// other views.
			Style listViewGroupHeaderStyle = new Style(typeof(CalendarStyle));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			listViewGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			listViewGroupHeaderStyle.Seal();
			nordTheme.listViewHeaderStyle = listViewGroupHeaderStyle;

			// List sub-header: 13-point accentBrush text on backgroundBrush.
			Style listViewGroupHeaderAlternateStyle = new Style(typeof(CalendarStyle));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, accentBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			listViewGroupHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			listViewGroupHeaderAlternateStyle.Seal();
			nordTheme.listViewSubHeaderStyle = listViewGroupHeaderAlternateStyle;

			// Stored as listViewGroupHeaderStyle. Every value matches the list main header above,
			// as a separate Style object.
			Style listViewCellHeaderStyle = new Style(typeof(CalendarStyle));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			listViewCellHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			listViewCellHeaderStyle.Seal();
			nordTheme.listViewGroupHeaderStyle = listViewCellHeaderStyle;

			// List selected elements: highlightBrush fill with dark text, a 1-unit border, and -1
			// margins on both the right and bottom. The bottom margin here differs from the list
			// cell's 0.
			Style listViewOddWeeksDayHeaderStyle = new Style(typeof(CalendarStyle));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, highlightBrush));
			listViewOddWeeksDayHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			listViewOddWeeksDayHeaderStyle.Seal();
			nordTheme.listViewSelectedElementsStyle = listViewOddWeeksDayHeaderStyle;

			// List selected header: dark 13-point text on highlightBrush with a bottom border
			// only.
			Style listViewOddWeeksDayHeaderAlternateStyle = new Style(typeof(CalendarStyle));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 1d)));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, highlightBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			listViewOddWeeksDayHeaderAlternateStyle.Seal();
			nordTheme.listViewSelectedElementsHeaderStyle = listViewOddWeeksDayHeaderAlternateStyle;

			// Timetable settings, the longest settings block here. It sets the time span, the
			// working hours, the sizes and which parts are shown. The orientation is vertical, and
			// the vertical now-fill gradient is passed to it.
			Style scheduleViewSettings = new Style(typeof(TimetableSettings));
			// Collisions and day items are on. Snapping is off but still has a one-second unit, as
			// in the list view.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
			// EndTime 1440 and StartTime 0 are plain ints, while the working-hour bounds near the
			// end of this block are TimeSpans. The two kinds of value are not interchangeable.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 1440));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// The general format and header date format each use a key of their own.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, LZJ.J(22748)));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, LZJ.J(22859)));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
			// At most 4 all-day items, with an all-day header of at least 20 and an item size of
			// at least 15. The resource view uses the same minimum item size of 15.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.MinAllDayHeaderSizeProperty, 20));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
			// Minutes are shown with a leading zero.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
			// nowBrush is highlightBrush itself, so the current-time line takes the highlight
			// colour. The fill behind it is the vertical gradient from transparent to 130-alpha
			// accent.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, nowBrush));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, verticalNowFillBrush));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
			// Both header and timeline texts are rotated, while the list view leaves its header
			// texts unrotated.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
			// SecondTimelinePosition uses IxvoTran.Alignment, a different enum from the WPF
			// alignment types used in the CalendarStyle setters. It is set to None with an offset
			// of 1.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, IxvoTran.Alignment.None));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
			// ShowCurrentTime is false here, even though the now brushes above are set. The three
			// resource timelines set it to true.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
			// The day header, item ids, navigation buttons and padded days are off, while item
			// spans, minutes in hour headers, padding and work time are on.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, false));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowItemIdProperty, false));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowPaddedDaysProperty, false));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Second));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
			// TwelveHourFormat is true and ShowAM is false.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
			// TimeSpan.FromHours gives 8 hours for the start and 17 hours for the end, a span of 9
			// hours. The end is written before the start, and order has no effect because each is
			// a separate property.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, TimeSpan.FromHours(17)));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, TimeSpan.FromHours(8)));
			// Sizes in this block: cell 25, timeline 45, main and sub headers 24 each, and day
			// header 20 with a minimum of 20. The column band size is 0.
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 25));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.DayHeaderSizeProperty, 20));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 24));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
			scheduleViewSettings.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 45));
			scheduleViewSettings.Seal();
			// Stored as nordTheme.timetable. Seven CalendarStyle blocks follow for this view.
			nordTheme.timetable = scheduleViewSettings;

			// Timetable cell: 12-point text with a full 1-unit border and a zero margin on every
			// side. Unlike the month and week cells, no negative margin overlaps the borders of
			// neighbouring cells.
			Style startTimelineStyle = new Style(typeof(CalendarStyle));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			startTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			startTimelineStyle.Seal();
			nordTheme.timetableCellStyle = startTimelineStyle;

			// Stored as timetableStyle: the same box as the timetable cell, but ContentMargin is 2
			// on every side.
			Style startTimelineAlternateStyle = new Style(typeof(CalendarStyle));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			// A content margin of 2 on every side is shared by the timetable body, main header,
			// sub-header and timeline styles.
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2d)));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			startTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			startTimelineAlternateStyle.Seal();
			nordTheme.timetableStyle = startTimelineAlternateStyle;

			// Timetable main header: 16-point text on headerBrush with ContentMargin 2 and no
			// border.
			Style endTimelineStyle = new Style(typeof(CalendarStyle));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2d)));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			endTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			endTimelineStyle.Seal();
			nordTheme.timetableHeaderStyle = endTimelineStyle;

			// Timetable sub-header: 13-point accentBrush text on backgroundBrush with
			// ContentMargin 2.
			Style endTimelineAlternateStyle = new Style(typeof(CalendarStyle));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, mediumFontSize));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, accentBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2d)));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			endTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			endTimelineAlternateStyle.Seal();
			nordTheme.timetableSubHeaderStyle = endTimelineAlternateStyle;

			// Work-time cells: every value matches the timetable cell style above, so working
			// hours look the same as the rest of the day until this block is changed.
			Style timelineHeaderStyle = new Style(typeof(CalendarStyle));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, 0d, 0d)));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			timelineHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			timelineHeaderStyle.Seal();
			nordTheme.timetableWorkTimeCellStyle = timelineHeaderStyle;

			// Timeline column of the timetable: the same values as the timetable main header,
			// 16-point text on headerBrush with ContentMargin 2.
			Style timelineHeaderAlternateStyle = new Style(typeof(CalendarStyle));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2d)));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			timelineHeaderAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			timelineHeaderAlternateStyle.Seal();
			nordTheme.timetableTimelineStyle = timelineHeaderAlternateStyle;

			// Selected elements in the timetable: a translucent highlight with darkBrush text and
			// the day-cell box of a 1-unit border and -1 right and bottom margins.
			Style overlayStyle = new Style(typeof(CalendarStyle));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d, 0d, -1d, -1d)));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			// The cast is needed to read Color. It throws InvalidCastException if highlightBrush
			// is not a SolidColorBrush at run time.
			SolidColorBrush highlightSolidBrush = (SolidColorBrush)highlightBrush;
			// Alpha 150 of 255 is about 59% opacity, and the highlight's RGB is kept. Each of the
			// three setters gets a new brush, so the overlay holds three objects of the same
			// colour, none of them shared with highlightBrush.
			overlayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(150, highlightSolidBrush.Color.R, highlightSolidBrush.Color.G, highlightSolidBrush.Color.B))));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(150, highlightSolidBrush.Color.R, highlightSolidBrush.Color.G, highlightSolidBrush.Color.B))));
			overlayStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(150, highlightSolidBrush.Color.R, highlightSolidBrush.Color.G, highlightSolidBrush.Color.B))));
			overlayStyle.Seal();
			// Stored as timetableSelectedElementsStyle, the last of the timetable looks.
			nordTheme.timetableSelectedElementsStyle = overlayStyle;

			// Item settings: header 20, size 18, padding 2 on every side, a move band of 5 and a
			// resize band of 0. The recurrence, recurrence-exception and reminder icons are on,
			// while the item effect and the more-items cue are off.
			Style itemSettings = new Style(typeof(ItemSettings));
			itemSettings.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
			// DiagonalResize is true. Continuation arrows and background descriptions are also on.
			itemSettings.Setters.Add(new Setter(ItemSettings.DiagonalResizeProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
			itemSettings.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
			itemSettings.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
			itemSettings.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2d)));
			itemSettings.Setters.Add(new Setter(ItemSettings.SizeProperty, 18));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
			itemSettings.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowBackgroundDescriptionsProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, false));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
			// The four item CalendarStyles that follow are stored as the normal, selected, pointed
			// and pointed-selected looks.
			itemSettings.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, true));
			itemSettings.Setters.Add(new Setter(ItemSettings.VisibilityProperty, true));
			itemSettings.Seal();
			nordTheme.item = itemSettings;

			// Normal item: an itemBrush body with accentBrush borders and line, light
			// foregroundBrush text, a margin of 1 and a 1-unit border. Because itemBrush and
			// accentBrush share an RGB, the border and body look like one colour until one of the
			// triples changes.
			Style normalItemStyle = new Style(typeof(CalendarStyle));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			// All five border brushes here are accentBrush. Item styles are the only
			// CalendarStyles that use accent or marker brushes for borders.
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, accentBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, accentBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, accentBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, accentBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, accentBrush));
			// In the item styles, Background and FillBrush come before LineBrush, unlike in other
			// blocks. Order has no effect because each property appears once.
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, itemBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, itemBrush));
			normalItemStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, accentBrush));
			normalItemStyle.Seal();
			nordTheme.itemStyle = normalItemStyle;

			// Selected item: the same box and accent borders as the normal item, but a
			// highlightBrush body with darkBrush text.
			Style normalItemAlternateStyle = new Style(typeof(CalendarStyle));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, accentBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, accentBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, accentBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, accentBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, accentBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			normalItemAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, accentBrush));
			normalItemAlternateStyle.Seal();
			nordTheme.itemSelectedItemStyle = normalItemAlternateStyle;

			// Pointed item: a highlightBrush body framed by markerBorderBrush on every edge and on
			// the line. It differs from the pointed-selected style below only in Foreground, which
			// is foregroundBrush here and darkBrush there.
			Style normalItemMarkerStyle = new Style(typeof(CalendarStyle));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			// markerBorderBrush appears only in this block and the next one.
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, markerBorderBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, markerBorderBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, markerBorderBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, markerBorderBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, markerBorderBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			normalItemMarkerStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, markerBorderBrush));
			normalItemMarkerStyle.Seal();
			nordTheme.itemPointedItemStyle = normalItemMarkerStyle;

			// Pointed and selected item: the pointed look with darkBrush text.
			Style normalItemHeaderStyle = new Style(typeof(CalendarStyle));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(1d)));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, markerBorderBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, markerBorderBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, markerBorderBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, markerBorderBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, markerBorderBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, highlightBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, highlightBrush));
			normalItemHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, markerBorderBrush));
			normalItemHeaderStyle.Seal();
			nordTheme.itemPointedSelectedItemStyle = normalItemHeaderStyle;

			// Resource view settings: the lanes view style, dotted grid lines, expandable rows and
			// a grouped row header. Snapping is on with a one-second unit, and active items are
			// not expanded.
			Style resourceViewSettings = new Style(typeof(ResourceViewSettings));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
			// LineStyle is written with its full namespace, as TimeUnit is, so the Scheduling.Wpf
			// type is the one used.
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.GridLineStyleProperty, IxvoTran.Scheduling.Wpf.LineStyle.Dotted));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Second));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 2));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
			// Tick size 7, cell 50, lane 26 and row header 80, with one visible row. MinItemSize
			// is 15, the same as in the timetable.
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 7));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 50));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 80));
			resourceViewSettings.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
			resourceViewSettings.Seal();
			// Stored as nordTheme.resourceView. Five CalendarStyles and three pairs of timeline
			// settings and styles follow.
			nordTheme.resourceView = resourceViewSettings;

			// Stored as resourceViewCalendarStyle: 12-point text with a full 1-unit border and no
			// margin.
			Style resourceRowHeaderStyle = new Style(typeof(CalendarStyle));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d)));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			resourceRowHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			resourceRowHeaderStyle.Seal();
			nordTheme.resourceViewCalendarStyle = resourceRowHeaderStyle;

			// Resource view header: 16-point text on headerBrush with no border.
			Style resourceGroupHeaderStyle = new Style(typeof(CalendarStyle));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			resourceGroupHeaderStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			resourceGroupHeaderStyle.Seal();
			nordTheme.resourceViewHeaderStyle = resourceGroupHeaderStyle;

			// Resource cell: a border on the left and bottom edges only. Each cell draws its own
			// left edge and none draws a right edge, so neighbouring cells in a row show a single
			// line between them without negative margins.
			Style selectedTimelineStyle = new Style(typeof(CalendarStyle));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			// Thickness 1,0,0,1 means left 1, top 0, right 0, bottom 1.
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d, 0d, 0d, 1d)));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			selectedTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			selectedTimelineStyle.Seal();
			nordTheme.resourceViewCellStyle = selectedTimelineStyle;

			// Weekend cells: every value matches the resource cell style above, so weekends look
			// like other days until this block is changed.
			Style selectedTimelineAlternateStyle = new Style(typeof(CalendarStyle));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1d, 0d, 0d, 1d)));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, backgroundBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			selectedTimelineAlternateStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, backgroundBrush));
			selectedTimelineAlternateStyle.Seal();
			nordTheme.resourceViewWeekendStyle = selectedTimelineAlternateStyle;

			// Resource view selection: the same translucent highlight as the timetable overlay,
			// but with no margin and no border.
			Style selectionOverlayStyle = new Style(typeof(CalendarStyle));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, smallFontSize));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, darkBrush));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Center));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0d)));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			// Casts the same highlightBrush again and gets the same object as the earlier cast, so
			// both overlays take one RGB.
			highlightSolidBrush = (SolidColorBrush)highlightBrush;
			// The same alpha of 150 as the timetable overlay. Three new brushes are created here
			// as well, one per setter.
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(150, highlightSolidBrush.Color.R, highlightSolidBrush.Color.G, highlightSolidBrush.Color.B))));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, new SolidColorBrush(Color.FromArgb(150, highlightSolidBrush.Color.R, highlightSolidBrush.Color.G, highlightSolidBrush.Color.B))));
			selectionOverlayStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(150, highlightSolidBrush.Color.R, highlightSolidBrush.Color.G, highlightSolidBrush.Color.B))));
			selectionOverlayStyle.Seal();
			// Stored as resourceViewSelectedElementsStyle. The timeline settings and their styles
			// follow, as top, middle and bottom pairs.
			nordTheme.resourceViewSelectedElementsStyle = selectionOverlayStyle;

			// Top timeline: a unit of one year, size 24, with the current time shown using
			// nowBrush and the horizontal gradient.
			Style timelineSettings = new Style(typeof(TimelineSettings));
			// Each timeline takes its label format from LZJ.J by its own key, and the three keys
			// are different.
			timelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(20798)));
			timelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			timelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, horizontalNowFillBrush));
			timelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			timelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			// TimeUnit.Year with UnitCount 1. The middle and bottom timelines keep every other
			// value and change only the unit and the format key.
			timelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Year));
			timelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			timelineSettings.Seal();
			// Stored as resourceViewTopTimelineSettings. Its CalendarStyle comes next.
			nordTheme.resourceViewTopTimelineSettings = timelineSettings;

			// Year timeline style: 16-point text, a content margin of 3 on every side, no border,
			// and headerBrush for Background, LineBrush and FillBrush, so lines drawn with
			// LineBrush are the same colour as the fill.
			Style yearTimelineStyle = new Style(typeof(CalendarStyle));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			// HorizontalAlignment.Left appears only in the three timeline styles, while every
			// other style centres its content. TextAlignment stays Center here too.
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			// Thickness 3,3,3,3 is the same as a uniform Thickness(3d). The three timeline styles
			// are the only ones with a content margin of 3.
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3d, 3d, 3d, 3d)));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, headerBrush));
			yearTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			yearTimelineStyle.Seal();
			nordTheme.resourceViewTopTimelineSettingsStyle = yearTimelineStyle;

			// Middle timeline: a unit of one month, otherwise the same values as the top timeline.
			Style monthTimelineSettings = new Style(typeof(TimelineSettings));
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(22780)));
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, horizontalNowFillBrush));
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			// TimeUnit.Month. The bottom timeline uses Day, so the units run from coarse to fine.
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Month));
			monthTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			monthTimelineSettings.Seal();
			nordTheme.resourceViewMiddleTimelineSettings = monthTimelineSettings;

			// Month timeline style: every value matches the year timeline style, with LineBrush
			// still headerBrush.
			Style monthTimelineStyle = new Style(typeof(CalendarStyle));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3d, 3d, 3d, 3d)));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, headerBrush));
			monthTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			monthTimelineStyle.Seal();
			nordTheme.resourceViewMiddleTimelineSettingsStyle = monthTimelineStyle;

			// Bottom timeline: a unit of one day, with its own format key and the same size,
			// brushes and current-time setting as the other two.
			Style dayTimelineSettings = new Style(typeof(TimelineSettings));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(14052)));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, nowBrush));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, horizontalNowFillBrush));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, true));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 24));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Day));
			dayTimelineSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
			dayTimelineSettings.Seal();
			nordTheme.resourceViewBottomTimelineSettings = dayTimelineSettings;

			// Day timeline style: like the year and month timeline styles except for LineBrush,
			// which is borderBrush rather than headerBrush, so lines drawn with it stand out from
			// the header fill.
			Style dayTimelineStyle = new Style(typeof(CalendarStyle));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, fontFamily));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, largeFontSize));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, foregroundBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0d)));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3d, 3d, 3d, 3d)));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0d)));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, borderBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, borderBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, borderBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, borderBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, borderBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, headerBrush));
			// The one setter that distinguishes this block from the two timeline styles before it.
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, borderBrush));
			dayTimelineStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, headerBrush));
			dayTimelineStyle.Seal();
			// The last assignment. When the method returns, every field it touches holds a sealed
			// Style.
			nordTheme.resourceViewBottomTimelineSettingsStyle = dayTimelineStyle;
		}
	}
}
