/*
 * Builds the dark variant of a calendar theme entirely in code. It first creates a few shared
 * brushes, one font family and four font sizes, then fills one WPF Style after another with
 * setters, seals it and stores it in a field of a new PredefinedTheme held by the static darkTheme
 * field. Settings styles (MonthSettings, WeekRangeSettings, ListViewSettings, TimetableSettings,
 * ResourceViewSettings, TimelineSettings, CellSettings, ItemSettings) carry layout numbers, flags
 * and format strings. CalendarStyle styles carry fonts, colours, alignment, margins and border
 * widths. Every brush declared as a local at the top is frozen before any style references it, and
 * each style is sealed just before it is assigned, so readers of the theme's fields get read-only
 * objects. No section reads a field written by an earlier one, so the sections depend only on the
 * shared locals and not on each other's order.
 */
using IxvoTran.Common.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Wpf
{
    internal sealed partial class PredefinedTheme : CalendarTheme
    {
        /// <summary>
        /// Builds every style of this theme once and stores each on darkTheme. Each style is sealed
        /// before it is stored, so the theme only ever holds styles that can no longer be changed.
        /// </summary>
        private static void CreateDark()
        {
            // A new instance replaces whatever darkTheme held before, so running this method again
            // builds a second, independent set of styles rather than editing the first. Code that
            // kept a reference to the earlier theme keeps the old styles. The assignment comes
            // before any style is built, so the static field already points at this instance while
            // its style fields are still being filled. An exception from any later setter or Seal
            // call would leave darkTheme holding a partly filled theme.
            darkTheme = new PredefinedTheme();

            // Every CalendarStyle below shares this one FontFamily instance, so changing the
            // family name here changes it for all of them at once. The family is given by name
            // only, and the face actually rendered depends on the fonts WPF finds on the machine
            // when text is drawn.
            FontFamily calibri = new FontFamily("Calibri");

            // Each of these locals is built from explicit ARGB bytes, and the leading 255 makes
            // the colour fully opaque. Most CalendarStyle blocks below take their foreground,
            // border and background brushes from this small set, so editing one constructor here
            // recolours every style that references that brush. lineGray alone is the foreground
            // of most of them. Brushes created inline further down are separate instances and do
            // not follow changes made here, even where their bytes equal one of these.
            SolidColorBrush selected = new SolidColorBrush(Color.FromArgb(255, 114, 146, 166));
            SolidColorBrush seedGray = new SolidColorBrush(Color.FromArgb(255, 80, 86, 98));
            SolidColorBrush darkGray = new SolidColorBrush(Color.FromArgb(255, 69, 74, 84));
            SolidColorBrush darkerGray1 = new SolidColorBrush(Color.FromArgb(255, 52, 56, 64));
            SolidColorBrush darkerGray2 = new SolidColorBrush(Color.FromArgb(255, 60, 63, 72));
            SolidColorBrush lineGray = new SolidColorBrush(Color.FromArgb(255, 176, 195, 207));
            SolidColorBrush lineGray2 = new SolidColorBrush(Color.FromArgb(255, 212, 212, 212));
            // Alpha 0 makes this brush paint nothing, yet it is still a brush rather than null.
            // Styles that set it therefore give the property a definite value instead of leaving
            // it unset. Its colour channels are zero, but only the alpha byte decides how it
            // looks.
            SolidColorBrush transparent = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            SolidColorBrush lineGray3 = new SolidColorBrush(Color.FromArgb(255, 168, 168, 168));
            // Colors.Red is the only named colour among the locals. Below it is used only for the
            // TodayBrush and NowBrush settings, never in a CalendarStyle.
            SolidColorBrush red = new SolidColorBrush(Colors.Red);

            // Freezing makes each brush immutable, so one instance can be referenced from many
            // styles without a change made through one style showing up in another, and WPF can
            // skip change tracking for it. Any later attempt to modify a frozen brush throws
            // InvalidOperationException, so a different colour needs a new brush rather than an
            // edit to one of these. All ten freezes run before the first setter, so every style
            // receives the final read-only objects.
            selected.Freeze();
            seedGray.Freeze();
            darkGray.Freeze();
            darkerGray1.Freeze();
            darkerGray2.Freeze();
            lineGray.Freeze();
            lineGray2.Freeze();
            transparent.Freeze();
            lineGray3.Freeze();
            red.Freeze();

            // The sizes are declared as double so that each one is boxed as a double when passed
            // to a Setter. The integer literals 12, 13, 16 and 18 are converted to double on
            // assignment. Every FontSize setter below takes its value from one of these four
            // locals, so a global size change needs editing only here. sizeHuge is used by one
            // style only.
            double sizeSmall = 12;
            double sizeMedium = 13;
            double sizeBig = 16;
            double sizeHuge = 18;

            // MonthSettings
            Style msSettings = new Style(typeof(MonthSettings));
            // The two flags are combined with bitwise OR into a single enum value, so the header
            // carries both at once. Adding a further flag means OR-ing it into this same value,
            // not adding a second setter for the property.
            msSettings.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
            msSettings.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
            // WeekHeaderStyle is None, yet the week-number width, format and rotation setters
            // below still give those properties values. They stay part of the style whatever this
            // enum holds.
            msSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
            msSettings.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
            // The d suffix makes 28, 24 and 24 boxed doubles. A Setter keeps the object exactly as
            // passed, and a dependency property does not convert between numeric types. Writing 28
            // without the suffix would therefore box an int, which fails validation against a
            // property declared as double. The count setters further down use plain ints, and each
            // must likewise match its own property's type.
            msSettings.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28d));
            msSettings.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24d));
            msSettings.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24d));
            // Format strings are handed over as plain text, and nothing in this method parses
            // them. How the percent-delimited pattern is expanded is decided by whatever reads
            // TitleFormat. MonthRangeSettings.TitleFormat below uses the same text as a separate
            // literal, so the two titles stay alike only while both are edited together.
            msSettings.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, "%MMMM %yyyy%"));
            msSettings.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            msSettings.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, "%WW%"));
            msSettings.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
            // LeadingWeekCount and TrailingWeekCount are boxed ints, both 0, unlike the double
            // heights above. Each literal's type has to follow the property it is set on, so the
            // missing suffix here is deliberate.
            msSettings.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
            msSettings.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
            msSettings.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));

            // Sealing locks the Setters collection, so a later Setters.Add on msSettings would
            // throw InvalidOperationException. Sealing also seals each setter it holds, making the
            // whole style read-only and shareable by every control that uses the theme.
            msSettings.Seal();
            // The theme field receives the sealed Style reference itself, not a copy. Every
            // consumer of this field therefore shares the same object.
            darkTheme.month = msSettings;

            // MonthHeaderStyle - main header (view headers - titles, buttons)
            Style mhStyle = new Style(typeof(CalendarStyle));
            // This first CalendarStyle sets the full group of text properties: family, size,
            // stretch, style, weight, foreground and the three alignments. Every later
            // CalendarStyle repeats that group setter by setter. No style is derived from another
            // through BasedOn, so a change meant for all of them has to be made in each block.
            mhStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mhStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            mhStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mhStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mhStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            mhStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            mhStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mhStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            mhStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mhStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            mhStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            mhStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            mhStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            mhStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));
            // Background and FillBrush both use darkerGray1 here. Later styles choose these two
            // brushes independently; the weekday header, for example, pairs a darkGray background
            // with a White FillBrush.
            mhStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkerGray1));

            mhStyle.Seal();
            darkTheme.monthStyle = mhStyle;

            // MonthHeaderStyle - weeknumber header
            Style mhwStyle = new Style(typeof(CalendarStyle));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            // The week-number header uses sizeBig (16). That is larger than the main header's
            // sizeSmall (12) above and the weekday header's sizeMedium (13) below.
            mhwStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // BorderThickness is 0 on every side, so the lineGray2 BorderBrush in the next setter
            // has no width to appear in. It takes effect only if the thickness is raised.
            mhwStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            mhwStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            mhwStyle.Seal();
            darkTheme.monthHeaderStyle = mhwStyle;

            // MonthHeaderStyle - weekday header
            Style mhdStyle = new Style(typeof(CalendarStyle));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Thickness takes left, top, right and bottom in that order, so (1, 1, 0, 0) draws
            // only the left and top edges. When a row of such cells sits side by side, each cell
            // supplies one line between itself and its left neighbour, so adjacent cells show one
            // line rather than two.
            mhdStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mhdStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            // FillBrush is Brushes.White while Background is darkGray. Brushes.White is a
            // predefined WPF brush that is already frozen, so it needs no Freeze call like the
            // locals above.
            mhdStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));

            mhdStyle.Seal();
            darkTheme.monthSubHeaderStyle = mhdStyle;

            // CellSettings
            Style cellSettings = new Style(typeof(CellSettings));
            // The same nine values appear in three separate CellSettings styles in this method:
            // this one, hsCellSettings and elCellSettings. They are distinct Style objects, so a
            // change to one view's cell settings must be repeated in the others if the views are
            // to stay alike. ShowToday is false, yet TodayBrush (red) and TodayFillBrush (the
            // alpha-0 brush) are still given values.
            cellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "%MMM%"));
            cellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "%MMM%"));
            cellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "%d%"));
            cellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            cellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20d));
            cellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            cellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            cellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, red));
            cellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));

            cellSettings.Seal();
            darkTheme.monthDaySettings = cellSettings;

            // CalendarStyle - month cell, this month
            Style mcIn = new Style(typeof(CalendarStyle));
            // This style and the next five form three pairs that share geometry.
            // monthDaySettingsStyle, monthPaddingDaysStyle and monthSelectedElementsStyle all use
            // vertical Top, margin (0, 0, -1, -1), a border of 1 on every side and sizeSmall.
            // Their three HeaderStyle partners use vertical Center, margin -1 on every side,
            // border (1, 1, 1, 0) and sizeMedium. Within each group of three the styles differ
            // only in one foreground or background brush.
            mcIn.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mcIn.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            mcIn.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mcIn.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mcIn.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            mcIn.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            mcIn.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mcIn.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            mcIn.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            // Thickness(0, 0, -1, -1) means left 0, top 0, right -1 and bottom -1. The -1 values
            // equal the 1-wide border set below. If this margin is laid out as an element margin,
            // each cell reaches one unit into its right and lower neighbours, and their touching
            // borders overlap into a single line instead of a doubled two-unit line.
            mcIn.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            mcIn.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            mcIn.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            mcIn.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            // The alpha-0 background lets whatever lies behind the cell show through.
            // monthSelectedElementsStyle further down is this same style with darkerGray2 in this
            // setter.
            mcIn.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            mcIn.Seal();
            darkTheme.monthDaySettingsStyle = mcIn;

            // CalendarStyle - month cell, adjacent month
            Style mcOut = new Style(typeof(CalendarStyle));
            mcOut.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mcOut.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            mcOut.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mcOut.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mcOut.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // This foreground is built inline for this style alone, with bytes 213, 217, 225.
            // Changing lineGray or lineGray3 at the top does not affect it.
            mcOut.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 213, 217, 225))));
            // Thickness(-1) sets all four sides to -1, unlike the in-month cell's (0, 0, -1, -1),
            // which leaves left and top at 0.
            mcOut.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
            mcOut.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Border (1, 1, 1, 0) draws the left, top and right edges and leaves the bottom at
            // zero width.
            mcOut.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            mcOut.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            mcOut.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mcOut.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            mcOut.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mcOut.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            mcOut.Seal();
            darkTheme.monthDaySettingsHeaderStyle = mcOut;

            // CalendarStyle - month cell, first day of month
            Style mcFirst1 = new Style(typeof(CalendarStyle));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // lineGray3 is the only setter that differs from the in-month cell style above. Every
            // other value, including the (0, 0, -1, -1) margin, is the same. A geometry change to
            // month cells therefore has to be made here and in the selected-elements block as
            // well.
            mcFirst1.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray3));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            mcFirst1.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            mcFirst1.Seal();
            darkTheme.monthPaddingDaysStyle = mcFirst1;

            // CalendarStyle - month cell, first day of next month
            Style mcFirst2 = new Style(typeof(CalendarStyle));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // This style has the same geometry as the adjacent-month style stored as
            // monthDaySettingsHeaderStyle. Only the foreground changes: lineGray3 instead of that
            // style's inline brush.
            mcFirst2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray3));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mcFirst2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            mcFirst2.Seal();
            darkTheme.monthPaddingDaysHeaderStyle = mcFirst2;

            // CalendarStyle - month cell, first day of year
            Style mcFirst3 = new Style(typeof(CalendarStyle));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            mcFirst3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            // The darkerGray2 background is the only difference from monthDaySettingsStyle. The
            // same brush is also the background of weekRangeSelectedElementsStyle,
            // weekRangeSelectedElementsHeaderStyle and listViewSelectedElementsStyle. Changing
            // darkerGray2 recolours all four of these styles together.
            mcFirst3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray2));

            mcFirst3.Seal();
            darkTheme.monthSelectedElementsStyle = mcFirst3;

            // CalendarStyle - month cell, first day next to month cell
            Style mcFirstEnd = new Style(typeof(CalendarStyle));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // Foreground lineGray is the only change from the adjacent-month style. This style
            // partners monthSelectedElementsStyle the way the adjacent-month style partners
            // monthDaySettingsStyle.
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            mcFirstEnd.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            mcFirstEnd.Seal();
            darkTheme.monthSelectedElementsHeaderStyle = mcFirstEnd;

            // MonthRangeSettings
            Style mrSettings = new Style(typeof(MonthRangeSettings));
            // HeaderHeight 28d matches MonthSettings.MainHeaderHeight and the 28d header and
            // timeline sizes used by the week, list, timetable and resource view settings. They
            // are all separate literals, so a shared header height has to be changed in each
            // block.
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28d));
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
            // MonthSpacing is -1 on every side, the same uniform negative thickness the
            // adjacent-month cells use as their margin.
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1)));
            // MonthsPerRow 2 and VisibleRows 2 give 2 × 2 = 4 month slots, the same number as
            // NumberOfMonths and ScrollInterval. Nothing in this method keeps these four values
            // consistent. With 3 per row and 2 rows, for example, there would be 6 slots, and
            // NumberOfMonths and ScrollInterval would no longer match unless both were also set to
            // 6.
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, "%MMMM %yyyy%"));
            // The separator includes its surrounding spaces.
            // WeekRangeSettings.GroupWeekendsTitleSeparator below is a bare "-" instead, and each
            // string is stored exactly as written.
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, " - "));
            mrSettings.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));

            mrSettings.Seal();
            darkTheme.monthRange = mrSettings;

            // CalendarStyle - RangeSettings header
            Style rcHeader = new Style(typeof(CalendarStyle));
            // The month range header pairs a darkGray background with a darkerGray1 FillBrush, the
            // reverse of weekRangeStyle further down. Its border thickness is 0, so its lineGray
            // border brush has no width to show in.
            rcHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rcHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            rcHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rcHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rcHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rcHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rcHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rcHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            rcHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rcHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rcHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            rcHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            rcHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            rcHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            rcHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkerGray1));

            rcHeader.Seal();
            darkTheme.monthRangeStyle = rcHeader;

            // CalendarStyle - RangeSettings title
            Style rcTitle = new Style(typeof(CalendarStyle));
            rcTitle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            // This is the only style in the method that uses sizeHuge (18).
            rcTitle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeHuge));
            rcTitle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rcTitle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rcTitle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rcTitle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rcTitle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rcTitle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Border (1, 1, 1, 0) draws left, top and right in lineGray2 and leaves the bottom
            // edge at zero width.
            rcTitle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            rcTitle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            rcTitle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rcTitle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            rcTitle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rcTitle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            rcTitle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            rcTitle.Seal();
            darkTheme.monthRangeHeaderStyle = rcTitle;

            // WeekRangeSettings
            Style weekSettings = new Style(typeof(WeekRangeSettings));
            // TimePeriodHeaderHeight 28d and DayNamesHeaderHeight 24d repeat the MonthSettings
            // main and sub header heights as separate literals. ReferenceHeaderHeight is 0d, still
            // written with the d suffix so its boxed value is a double like the other heights.
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28d));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24d));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            // EvenMonthsBrush and OddMonthsBrush below both receive the alpha-0 brush. Alternating
            // months therefore get no visible distinction until one of them is given an opaque
            // brush.
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, transparent));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
            // This separator is a bare "-", while TitleSeparator below and the month range
            // separator are " - " with surrounding spaces.
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, "-"));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, transparent));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0d));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, "week %W%"));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, " - "));
            // ViewStyle WeekPerRow with VisibleColumns 1 and VisibleRows 5 gives a one-column,
            // five-row arrangement of 1 × 5 = 5 slots.
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
            // WeekHeaderPosition takes a MonthWeekHeaderStyle value, the same enum as
            // MonthSettings.WeekHeaderStyle above, and both are None here. The width, format and
            // rotation values after it are still supplied, as in the month settings.
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24d));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, "%WW%"));
            weekSettings.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));

            weekSettings.Seal();
            darkTheme.weekRange = weekSettings;

            // CalendarStyle - WeekRangeSettings header
            Style wrcHeader = new Style(typeof(CalendarStyle));
            // The week range top style pairs a darkerGray1 background with a darkGray FillBrush,
            // the reverse of the month range header. Its border is (1, 0, 0, 0), a left edge only,
            // drawn in lineGray.
            wrcHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 0)));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));
            wrcHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            wrcHeader.Seal();
            darkTheme.weekRangeStyle = wrcHeader;

            // CalendarStyle - WeekRangeSettings title
            Style wrcTitle = new Style(typeof(CalendarStyle));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Border (0, 1, 1, 0) draws only the top and right edges, in lineGray2. The
            // names-header style below uses the same border and adds a -1 top margin.
            wrcTitle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            wrcTitle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            wrcTitle.Seal();
            darkTheme.weekRangeHeaderStyle = wrcTitle;

            // CalendarStyle - WeekRangeSettings names header
            Style wrcnHeader = new Style(typeof(CalendarStyle));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            // The -1 top margin equals the 1-wide top border set below. If the margin is laid out
            // as an element margin, this header's top line overlaps the line above it instead of
            // stacking a second one.
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            wrcnHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            wrcnHeader.Seal();
            darkTheme.weekRangeSubHeaderStyle = wrcnHeader;

            // CalendarStyle - WeekRangeSettings names day
            Style wrcdHeader = new Style(typeof(CalendarStyle));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Border (0, 0, 0, 1) draws only the bottom edge. This style sets no FillBrush, so
            // that property keeps whatever value it gets from outside this style.
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            // This is the only style in the method whose Background is Brushes.White. Other uses
            // of White in this method are fills, borders or the timetable's info header brush.
            wrcdHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));

            wrcdHeader.Seal();
            darkTheme.weekRangeWeekHeaderStyle = wrcdHeader;

            // CellSettings
            Style hsCellSettings = new Style(typeof(CellSettings));
            // This style holds the same nine values as the month view's cellSettings. It is a
            // separate instance stored for the week range view, so the two can be edited apart.
            hsCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "%MMM%"));
            hsCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "%MMM%"));
            hsCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "%d%"));
            hsCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            hsCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20d));
            hsCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            hsCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            hsCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, red));
            hsCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));

            hsCellSettings.Seal();
            darkTheme.weekRangeCellSettings = hsCellSettings;

            // CalendarStyle - cell, general cells
            Style hscGeneral = new Style(typeof(CalendarStyle));
            // The general cell style here and hscCell further down share every value except
            // Background, which is transparent here and darkerGray2 there. Likewise the row-header
            // style hscRow and hscwGeneral differ only in Background.
            hscGeneral.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            // The -1 top margin matches the 1-wide top border set two setters below, as in the
            // names-header style.
            hscGeneral.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Border (0, 1, 1, 1) leaves out only the left edge. The row-header style that follows
            // has no border width at all.
            hscGeneral.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hscGeneral.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            hscGeneral.Seal();
            darkTheme.weekRangeCellSettingsStyle = hscGeneral;

            // CalendarStyle - cell, row headers
            Style hscRow = new Style(typeof(CalendarStyle));
            hscRow.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hscRow.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            hscRow.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hscRow.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hscRow.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hscRow.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hscRow.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            hscRow.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            hscRow.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            hscRow.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hscRow.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hscRow.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hscRow.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hscRow.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            hscRow.Seal();
            darkTheme.weekRangeCellSettingsHeaderStyle = hscRow;

            // CalendarStyle - cell, row general
            Style hscCell = new Style(typeof(CalendarStyle));
            hscCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hscCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            hscCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hscCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hscCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hscCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hscCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hscCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hscCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hscCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
            hscCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            hscCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
            hscCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hscCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray2));

            hscCell.Seal();
            darkTheme.weekRangeSelectedElementsStyle = hscCell;

            // CalendarStyle - cell, general weekend cells
            Style hscwGeneral = new Style(typeof(CalendarStyle));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hscwGeneral.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray2));

            hscwGeneral.Seal();
            darkTheme.weekRangeSelectedElementsHeaderStyle = hscwGeneral;

            // EventList settings
            Style elSettings = new Style(typeof(ListViewSettings));
            // NumberOfCells is 14 and VisibleCells is 7, both ints, with CellUnits set to Day.
            // This configures fourteen day-unit cells, of which seven are set visible at once: 14
            // / 2 = 7.
            elSettings.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
            elSettings.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
            elSettings.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
            // EvenWeeksBrush here and OddWeeksBrush below are set to null explicitly. A setter
            // with a null value still counts as a style value, so these properties read null from
            // this style rather than any default the property declares.
            elSettings.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
            elSettings.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
            elSettings.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28d));
            // Header and HeaderPerCell are combined with bitwise OR into one ListViewHeaderStyles
            // value, so both header kinds are requested by this single setter.
            elSettings.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
            elSettings.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
            elSettings.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
            elSettings.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
            elSettings.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
            elSettings.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
            // RotateGroupHeaderTexts is true while RotateHeaderTexts above is false, so only the
            // group header text gets the rotation flag.
            elSettings.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
            elSettings.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
            elSettings.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
            elSettings.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
            // EnableSnapping is false above, yet SnapUnit Second and SnapUnitCount 1 are still
            // given values. They remain part of the style even while snapping is off.
            elSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
            elSettings.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
            elSettings.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
            elSettings.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, "%dddd, MMMM dd, yyyy%"));
            elSettings.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
            // HeaderSize and GroupHeaderSize are both 28d. Each is a separate literal, so changing
            // one does not change the other.
            elSettings.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28d));
            elSettings.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));

            elSettings.Seal();
            darkTheme.listView = elSettings;

            // EventListHeaderStyles (view headers, top header)
            Style thsStyle = new Style(typeof(CalendarStyle));
            // The top header style draws left and top edges only, with border (1, 1, 0, 0) in
            // lineGray2. Both Background and FillBrush are darkerGray1.
            thsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            thsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            thsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            thsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            thsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            thsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            thsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            thsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            thsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            thsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            thsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            thsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
            thsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            thsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));
            thsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkerGray1));

            thsStyle.Seal();
            darkTheme.listViewStyle = thsStyle;

            // EventListHeaderStyles (view headers, bottom header)
            Style bhsStyle = new Style(typeof(CalendarStyle));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Border (0, 0, 1, 0) draws only the right edge. Its brush here is lineGray rather
            // than the lineGray2 most cell styles use.
            bhsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            bhsStyle.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            bhsStyle.Seal();
            darkTheme.listViewHeaderStyle = bhsStyle;

            // EventListHeaderStyles (view headers, left header)
            Style lhsStyle = new Style(typeof(CalendarStyle));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // The left header style here and the right header style after it set no FillBrush,
            // unlike the top and bottom header styles. That property keeps whatever value it has
            // outside these two styles.
            lhsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            lhsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));

            lhsStyle.Seal();
            darkTheme.listViewSubHeaderStyle = lhsStyle;

            // EventListHeaderStyles (view headers, right header)
            Style rhsStyle = new Style(typeof(CalendarStyle));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rhsStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));

            rhsStyle.Seal();
            darkTheme.listViewGroupHeaderStyle = rhsStyle;

            // CellSettings
            Style elCellSettings = new Style(typeof(CellSettings));
            // This CellSettings block for the list view holds the same nine values as the month
            // and week range ones, as a third independent instance.
            elCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, "%MMM%"));
            elCellSettings.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, "%MMM%"));
            elCellSettings.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, "%d%"));
            elCellSettings.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            elCellSettings.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20d));
            elCellSettings.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            elCellSettings.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            elCellSettings.Setters.Add(new Setter(CellSettings.TodayBrushProperty, red));
            elCellSettings.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, transparent));

            elCellSettings.Seal();
            darkTheme.listViewCellSettings = elCellSettings;

            // EventListHeaderStyles (view headers, cells )
            Style thcStyle = new Style(typeof(CalendarStyle));
            // The list cell style and hstCell further down share size, margins and border (0, 1,
            // 1, 0). They differ in three brushes: foreground lineGray versus seedGray, border
            // brush lineGray versus lineGray2, and background darkerGray1 versus darkerGray2.
            thcStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            thcStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            thcStyle.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            thcStyle.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            thcStyle.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            thcStyle.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            thcStyle.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            thcStyle.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            thcStyle.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            thcStyle.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            thcStyle.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            thcStyle.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            thcStyle.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            thcStyle.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));

            thcStyle.Seal();
            darkTheme.listViewCellSettingsStyle = thcStyle;

            // CalendarStyle - cell, row htoday headers
            Style hstRow = new Style(typeof(CalendarStyle));
            hstRow.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hstRow.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            hstRow.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hstRow.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hstRow.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hstRow.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hstRow.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            hstRow.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            hstRow.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            hstRow.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hstRow.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hstRow.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hstRow.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hstRow.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            hstRow.Seal();
            darkTheme.listViewCellSettingsHeaderStyle = hstRow;

            // CalendarStyle - cell, row htoday cell
            Style hstCell = new Style(typeof(CalendarStyle));
            hstCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hstCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            hstCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hstCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hstCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // seedGray is the text colour here, in the timetable's timetableSelectedElementsStyle
            // and in resourceViewSelectedElementsStyle. It is also the background and fill of
            // resourceViewWeekendStyle and a fill elsewhere. Changing that one brush moves text
            // colours and fills together.
            hstCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, seedGray));
            hstCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hstCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hstCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hstCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            hstCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            hstCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            hstCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hstCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray2));

            hstCell.Seal();
            darkTheme.listViewSelectedElementsStyle = hstCell;

            // CalendarStyle - cell, row htoday general cells
            Style hstGeneral = new Style(typeof(CalendarStyle));
            // This style has exactly the same setter values as hstRow above, and both also match
            // hscRow in the week range block. They are still separate Style instances, so editing
            // one leaves the others unchanged.
            hstGeneral.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hstGeneral.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, transparent));

            hstGeneral.Seal();
            darkTheme.listViewSelectedElementsHeaderStyle = hstGeneral;

            // TimetableSettings
            Style tsSettings = new Style(typeof(TimetableSettings));
            // In the timetable, collisions and day items are enabled and snapping is off. SnapUnit
            // Second and SnapUnitCount 1 are still set further down. The resource view settings
            // later switch snapping on in day units.
            tsSettings.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
            // 24 * 60 is a constant int expression that evaluates to 1440. StartTime below is the
            // int 0, so the range set here runs from 0 to 1440 in whatever unit these properties
            // use.
            tsSettings.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 24 * 60));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
            tsSettings.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, "%hh:mm%%=%$$tt$"));
            tsSettings.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, "%dd/%MM/%yyyy%"));
            // InfoHeaderBrush gets Brushes.White even though ShowInfoHeader is false below. The
            // brush value is part of the style either way.
            tsSettings.Setters.Add(new Setter(TimetableSettings.InfoHeaderBrushProperty, Brushes.White));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
            // MinColumnSize is the int 20 while MinItemSize is the double 15d, and InfoHeaderSize
            // further down is also a plain int 20. Each literal's type has to match its property's
            // declared type, so these suffixes are not interchangeable.
            tsSettings.Setters.Add(new Setter(TimetableSettings.MinColumnSizeProperty, 20));
            tsSettings.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
            tsSettings.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, red));
            tsSettings.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, transparent));
            tsSettings.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
            tsSettings.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
            tsSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
            tsSettings.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowInfoHeaderProperty, false));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowMoreItemsCueProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
            tsSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
            tsSettings.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
            tsSettings.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
            tsSettings.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
            // TimeSpan.FromHours gives 17:00:00 here and 08:00:00 on the next line, a 9-hour span.
            // The end is set before the start, but that order does not matter because each setter
            // targets its own property.
            tsSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, System.TimeSpan.FromHours(17)));
            tsSettings.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, System.TimeSpan.FromHours(8)));
            tsSettings.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0d));
            // CellSize 30d, DayHeaderMinSize 20d and TimelineSize 75d are doubles, while
            // InfoHeaderSize just below is an int. Keep each suffix as it is when editing these
            // values.
            tsSettings.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.InfoHeaderSizeProperty, 20));
            tsSettings.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24d));
            tsSettings.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75d));

            tsSettings.Seal();
            darkTheme.timetable = tsSettings;

            // CalendarStyle - header
            Style tscHeader = new Style(typeof(CalendarStyle));
            // The timetable top style uses a darkGray fill and a darkerGray1 background, with a
            // full lineGray border. Setters for different properties do not depend on their order
            // in the collection, so FillBrush coming before Background here has no effect.
            tscHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            tscHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            tscHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            tscHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            tscHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            tscHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            tscHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            tscHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            tscHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
            tscHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));

            tscHeader.Seal();
            darkTheme.timetableStyle = tscHeader;

            // CalendarStyle - general cell
            Style tscGeneral = new Style(typeof(CalendarStyle));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            // timetableHeaderStyle and the timetableSubHeaderStyle block below are identical
            // except for font size: sizeBig here and sizeMedium there.
            tscGeneral.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Thickness(1, 1, 1, 1) is the same value as Thickness(1) used elsewhere.
            tscGeneral.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            tscGeneral.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            tscGeneral.Seal();
            darkTheme.timetableHeaderStyle = tscGeneral;

            // CalendarStyle - special cell
            Style tscSpecial = new Style(typeof(CalendarStyle));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeMedium));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            tscSpecial.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            tscSpecial.Seal();
            darkTheme.timetableSubHeaderStyle = tscSpecial;

            // CalendarStyle - title header
            Style tscHeader00 = new Style(typeof(CalendarStyle));
            // The border thickness is 0, so the lineGray border brush below has no width. This
            // style is the first CalendarStyle in the method to set a LineBrush.
            tscHeader00.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            tscHeader00.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
            // LineBrush is set in only some styles: this one, resourceViewCalendarStyle,
            // resourceViewTopTimelineSettingsStyle and the four item styles at the end. Styles
            // without this setter leave LineBrush to whatever value it has outside the style.
            tscHeader00.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineGray2));

            tscHeader00.Seal();
            darkTheme.timetableTimelineStyle = tscHeader00;

            // CalendarStyle - row headers
            Style tscRHeader = new Style(typeof(CalendarStyle));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            // This style is stored as timetableWorkTimeCellStyle. It uses a ContentMargin of 0, a
            // full 1-wide lineGray border and the overlapping (0, 0, -1, -1) margin.
            tscRHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            tscRHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            tscRHeader.Seal();
            darkTheme.timetableWorkTimeCellStyle = tscRHeader;

            // CalendarStyle - main date header
            Style tscHeaderMain = new Style(typeof(CalendarStyle));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            // FillBrush here and Background on the next line get two separate inline brushes with
            // the same bytes 255, 50, 57, 62. Neither is shared with any other style.
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(255, 50, 57, 62))));
            tscHeaderMain.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 50, 57, 62))));

            tscHeaderMain.Seal();
            darkTheme.timetableCellStyle = tscHeaderMain;

            // CalendarStyle - sub date header
            Style tscHeaderSub = new Style(typeof(CalendarStyle));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, seedGray));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, 0)));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            // Alpha 120 out of 255 makes this background about 47% opaque, so what lies beneath it
            // stays partly visible. The FillBrush on the next line is opaque Brushes.White.
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(120, 115, 123, 140))));
            tscHeaderSub.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));

            tscHeaderSub.Seal();
            darkTheme.timetableSelectedElementsStyle = tscHeaderSub;

            // ResourceViewSettings
            Style rvSettings = new Style(typeof(ResourceViewSettings));
            // Unlike the timetable and list settings, snapping is on in the resource view
            // settings: SnapUnit Day with SnapUnitCount 1.
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.GridStyleProperty, LineStyle.Dotted));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
            // Timelines is 3, and the method builds three TimelineSettings styles for this view
            // further down, stored as the top, middle and bottom timeline settings.
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
            // TickSize 28d, CellSize 64d, LaneSize 26d, MinItemSize 15d and RowHeaderSize 100d are
            // all doubles, while VisibleRows is the int 1.
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28d));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64d));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26d));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15d));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100d));
            rvSettings.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));

            rvSettings.Seal();
            darkTheme.resourceView = rvSettings;

            // CalendarStyle - resource view header
            Style rvHeader = new Style(typeof(CalendarStyle));
            // The resource view header has a darkerGray1 background, a darkGray fill and a
            // lineGray2 LineBrush. Its border thickness is 0, so its lineGray BorderBrush has no
            // width to show in.
            rvHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rvHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            rvHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rvHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rvHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rvHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rvHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rvHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            rvHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rvHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rvHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            rvHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            rvHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            rvHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));
            rvHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
            rvHeader.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineGray2));

            rvHeader.Seal();
            darkTheme.resourceViewCalendarStyle = rvHeader;

            // CalendarStyle - resource view row header
            Style rvRowHeader = new Style(typeof(CalendarStyle));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            // ContentMargin (16, 2, 2, 2) gives 16 on the left and 2 on the top, right and bottom.
            // It is the only uneven content margin in the method.
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16, 2, 2, 2)));
            // Border (1, 0, 0, 1) draws the left and bottom edges. Both resource view cell styles
            // below use the same border.
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            rvRowHeader.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));

            rvRowHeader.Seal();
            darkTheme.resourceViewHeaderStyle = rvRowHeader;

            // CalendarStyle - resource view cell
            Style rvCell = new Style(typeof(CalendarStyle));
            rvCell.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rvCell.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            rvCell.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rvCell.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rvCell.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rvCell.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rvCell.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rvCell.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            rvCell.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rvCell.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rvCell.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            rvCell.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
            rvCell.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            rvCell.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkerGray1));
            rvCell.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));

            rvCell.Seal();
            darkTheme.resourceViewCellStyle = rvCell;

            // CalendarStyle - resource view alternate cell
            Style rvCellAlt = new Style(typeof(CalendarStyle));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            // Background and FillBrush are both seedGray here, and these two brushes are the only
            // differences from resourceViewCellStyle. That style uses a darkerGray1 background
            // with a darkGray fill.
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, seedGray));
            rvCellAlt.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, seedGray));

            rvCellAlt.Seal();
            darkTheme.resourceViewWeekendStyle = rvCellAlt;

            // CalendarStyle - resource view special cell
            Style rvSpecial = new Style(typeof(CalendarStyle));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, seedGray));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            // This background uses the same colour bytes as darkerGray2 (60, 63, 72) but with
            // alpha 120, about 47% opacity. It is a separate inline brush, so changing darkerGray2
            // does not change it. The border has zero width and a transparent brush.
            rvSpecial.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(120, 60, 63, 72))));
            rvSpecial.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, seedGray));

            rvSpecial.Seal();
            darkTheme.resourceViewSelectedElementsStyle = rvSpecial;

            // CalendarStyle - Timeline settings
            Style tlsSettings = new Style(typeof(TimelineSettings));
            // The year-level timeline shows the year number.
            tlsSettings.Setters.Add(new Setter(TimelineSettings.FormatProperty, "%yyyy%"));
            // The three TimelineSettings styles differ only in Format and Unit: Year here, then
            // Month, then Day. All three use Size 28d, UnitCount 1, ShowCurrentTime false, red for
            // NowBrush and the alpha-0 brush for NowFillBrush.
            tlsSettings.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, red));
            tlsSettings.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
            tlsSettings.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            tlsSettings.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28d));
            tlsSettings.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
            tlsSettings.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));

            tlsSettings.Seal();
            darkTheme.resourceViewTopTimelineSettings = tlsSettings;

            // CalendarStyle - Timeline cell
            Style hsltGeneral = new Style(typeof(CalendarStyle));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            // The -1 bottom margin matches the 1-wide bottom border set two setters below. The
            // middle timeline cell uses the same margin; the bottom one uses 0.
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
            hsltGeneral.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, lineGray2));

            hsltGeneral.Seal();
            darkTheme.resourceViewTopTimelineSettingsStyle = hsltGeneral;

            // CalendarStyle - Timeline settings 2
            Style tlsSettings2 = new Style(typeof(TimelineSettings));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.FormatProperty, "%MMMM%"));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, red));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28d));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
            tlsSettings2.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));

            tlsSettings2.Seal();
            darkTheme.resourceViewMiddleTimelineSettings = tlsSettings2;

            // CalendarStyle - Timeline cell 2
            Style hsltGeneral2 = new Style(typeof(CalendarStyle));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            // The middle timeline cell is the only one of the three with a White FillBrush; the
            // top and bottom ones use darkGray.
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            hsltGeneral2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));

            hsltGeneral2.Seal();
            darkTheme.resourceViewMiddleTimelineSettingsStyle = hsltGeneral2;

            // CalendarStyle - Timeline settings 3
            Style tlsSettings3 = new Style(typeof(TimelineSettings));
            // This format uses "MM" for the month, as the other patterns do.
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.FormatProperty, "%dd/%MM%"));
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, red));
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, transparent));
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28d));
            // Unit Day with UnitCount 1 matches the resource view's SnapUnit Day and SnapUnitCount
            // 1.
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
            tlsSettings3.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));

            tlsSettings3.Seal();
            darkTheme.resourceViewBottomTimelineSettings = tlsSettings3;

            // CalendarStyle - Timeline cell 3
            Style hsltGeneral3 = new Style(typeof(CalendarStyle));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeBig));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, lineGray));
            // A margin of 0 sets this bottom timeline cell apart from the top and middle ones,
            // which use (0, 0, 0, -1).
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, darkGray));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, darkGray));
            hsltGeneral3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));

            hsltGeneral3.Seal();
            darkTheme.resourceViewBottomTimelineSettingsStyle = hsltGeneral3;

            // ItemSettings - general
            Style isGeneral = new Style(typeof(ItemSettings));
            // Item display flags and band sizes are gathered in this one ItemSettings style,
            // stored as darkTheme.item. The four CalendarStyle styles after it supply the item
            // colours and borders.
            isGeneral.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
            isGeneral.Setters.Add(new Setter(ItemSettings.EnableDefaultRenderingProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.ScaleClocksProperty, false));
            isGeneral.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
            isGeneral.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20d));
            isGeneral.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5d));
            // ResizeBandSize is 0d while MoveBandSize above is 5d. Both are written with the d
            // suffix.
            isGeneral.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0d));
            isGeneral.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
            // Item Size is 19d, one less than HeaderSize 20d above. Padding is a uniform
            // Thickness(2).
            isGeneral.Setters.Add(new Setter(ItemSettings.SizeProperty, 19d));
            isGeneral.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
            isGeneral.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
            isGeneral.Setters.Add(new Setter(ItemSettings.UseStyledTextProperty, false));

            isGeneral.Seal();
            darkTheme.item = isGeneral;

            // CalendarStyle - General item style
            Style isiGeneral = new Style(typeof(CalendarStyle));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // The item foreground is an inline brush with bytes 208, 219, 226. isiGeneral2 further
            // down builds another brush with the same bytes, and neither one follows the locals at
            // the top.
            isiGeneral.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 208, 219, 226))));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
            // Besides the general BorderBrush, which is transparent, each edge gets its own brush.
            // Top is transparent, and left, right and bottom each get a new inline brush with the
            // same bytes 223, 231, 236, so the three are separate instances.
            isiGeneral.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 223, 231, 236))));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 223, 231, 236))));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 223, 231, 236))));
            // Background is the shared selected brush and FillBrush is lineGray. Editing either
            // local at the top recolours this item style.
            isiGeneral.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, selected));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, lineGray));
            isiGeneral.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));

            isiGeneral.Seal();
            darkTheme.itemStyle = isiGeneral;

            // CalendarStyle - pressed item
            Style isiGeneralP = new Style(typeof(CalendarStyle));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // The foreground is a dark inline brush with bytes 50, 50, 50. This style, unlike the
            // general item style, uses lineGray2 as its overall BorderBrush and White for the left
            // edge only.
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 50, 50, 50))));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, lineGray2));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
            // This Background has the same bytes as the selected local (255, 114, 146, 166) but is
            // a separate inline instance. Changing selected's colour at the top does not change
            // this style.
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 114, 146, 166))));
            // The fill is another inline brush, with bytes 64, 64, 64, created for this style
            // only.
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
            isiGeneralP.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));

            isiGeneralP.Seal();
            darkTheme.itemSelectedItemStyle = isiGeneralP;

            // CalendarStyle - general item style
            Style isiGeneral2 = new Style(typeof(CalendarStyle));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 208, 219, 226))));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // BorderThickness is 0 on every side in the pointed-item style. The per-side brushes
            // that follow are still set, with White on the left and transparent elsewhere.
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, transparent));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, transparent));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, transparent));
            // Background and FillBrush both use the shared selected brush, the same one the
            // general item style uses as its background.
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, selected));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, selected));
            isiGeneral2.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));

            isiGeneral2.Seal();
            darkTheme.itemPointedItemStyle = isiGeneral2;

            // CalendarStyle - highlight item
            Style isiGeneralH = new Style(typeof(CalendarStyle));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, calibri));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, sizeSmall));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            // The highlight item style uses a dark inline foreground with bytes 32, 32, 32, and
            // sets all four edge brushes to White. Its border thickness is (1, 0, 1, 1).
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 32, 32, 32))));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, transparent));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.White));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.White));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.White));
            // The background is an opaque inline brush with bytes 209, 255, 151, and the FillBrush
            // is the shared seedGray.
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 209, 255, 151))));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, seedGray));
            isiGeneralH.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, transparent));

            isiGeneralH.Seal();
            // This is the last field filled. Once this assignment completes the method returns,
            // and each theme field it assigned holds a sealed Style; no final step follows.
            darkTheme.itemPointedSelectedItemStyle = isiGeneralH;
        }
    }
}
