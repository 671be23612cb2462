#pragma warning disable 1591

namespace A
{
    using System;
    using System.Windows.Media;
    using System.Windows;
    using System.Windows.Controls;
    using IxvoTran;
    using IxvoTran.Scheduling.Wpf;

    internal sealed partial class PresetThemes : CalendarTheme
    {
        /// <summary>
        /// Builds the whole theme in one pass: one shared font, a palette of frozen brushes and
        /// four font sizes, then one Style per settings or look object. Each Style is sealed before
        /// it is stored. A second call creates a new PresetThemes and replaces darkTheme, so styles from the
        /// earlier call stay with the old instance.
        /// </summary>
        static void CreateDarkTheme()
        {
            // darkTheme is created before anything else because every block below ends by storing its
            // sealed style through darkTheme. If this assignment moved further down, the first such store
            // would throw a NullReferenceException.
            darkTheme = new PresetThemes();
            // The FontFamily(string) constructor receives whatever string LZJ.J returns for 22653.
            // This one instance is handed to the FontFamilyProperty setter of every CalendarStyle
            // block below, so replacing it here changes the typeface of the whole theme at once.
            FontFamily FontFamily114 = new FontFamily(LZJ.J(22653));
            // Each palette brush is frozen straight after it is built. A frozen Freezable can no
            // longer be changed and may be read from any thread, so one instance can sit in dozens
            // of Styles without any of them altering the colour the others see. Every palette
            // colour is opaque (alpha 255) except Transparent.
            SolidColorBrush Gray = new SolidColorBrush(Color.FromArgb(255, 114, 146, 166)); Gray.Freeze();
            // The variable names don't follow the shades, so pick by ARGB: from darkest to
            // lightest the dark greys are DarkSlateGray43 (52,56,64), Silver10 (60,63,72),
            // DarkSlateGray54 (69,74,84) and DarkSlateGray74 (80,86,98). The view backgrounds are
            // drawn from these four.
            SolidColorBrush DarkSlateGray74 = new SolidColorBrush(Color.FromArgb(255, 80, 86, 98)); DarkSlateGray74.Freeze();
            // DarkSlateGray54 is the header shade: most header, sub-header and timeline Styles use
            // it for both Background and FillBrush, one step lighter than the DarkSlateGray43
            // behind the month, list and timetable bodies.
            SolidColorBrush DarkSlateGray54 = new SolidColorBrush(Color.FromArgb(255, 69, 74, 84)); DarkSlateGray54.Freeze();
            // DarkSlateGray43 is the darkest opaque grey of the palette; among others it is the
            // Background of the outer month, week-range, list, timetable and resource-view Styles
            // and of the list and resource-view cells.
            SolidColorBrush DarkSlateGray43 = new SolidColorBrush(Color.FromArgb(255, 52, 56, 64)); DarkSlateGray43.Freeze();
            // Silver10 is a dark grey in spite of its name. It marks selection: it is the
            // Background of the selected-element Styles of the month, week-range and list views,
            // and its RGB returns, at alpha 120, in the resource view's selection background.
            SolidColorBrush Silver10 = new SolidColorBrush(Color.FromArgb(255, 60, 63, 72)); Silver10.Freeze();
            // Silver2 (176,195,207) is the main text colour: it is the Foreground of nearly every
            // CalendarStyle and the BorderBrush of the outer view boxes, several headers and the
            // timelines. It is also the FillBrush of the plain item Style.
            SolidColorBrush Silver2 = new SolidColorBrush(Color.FromArgb(255, 176, 195, 207)); Silver2.Freeze();
            // Silver45 (212,212,212) is the lightest palette grey and serves almost only as a
            // border brush, plus the LineBrush of the timetable timeline, the resource-view body
            // and the top resource-view timeline.
            SolidColorBrush Silver45 = new SolidColorBrush(Color.FromArgb(255, 212, 212, 212)); Silver45.Freeze();
            // Transparent has alpha 0, so its RGB of 0,0,0 has no effect on what is drawn. It
            // gives Background, BorderBrush, the now and today fills and the even and odd month
            // brushes a real brush that paints nothing, unlike the null the list settings pass for
            // their week brushes.
            SolidColorBrush Transparent = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); Transparent.Freeze();
            // Gainsboro (168,168,168) is a neutral grey a little dimmer than Silver2; only the two
            // padding-day Styles use it, as Foreground, so padding-day text differs from the
            // Silver2 of ordinary day cells.
            SolidColorBrush Gainsboro = new SolidColorBrush(Color.FromArgb(255, 168, 168, 168)); Gainsboro.Freeze();
            // Colors.Red is the predefined 255,255,0,0. Every now and today marker brush in the
            // theme is this one instance, always paired with the Transparent fill, so changing the
            // marker colour means changing only this line.
            SolidColorBrush Red = new SolidColorBrush(Colors.Red); Red.Freeze();
            // The sizes are declared as double so each FontSizeProperty setter receives a boxed
            // double; an int literal passed straight into new Setter would be boxed as an int
            // instead. FontSize, 12, is the body size of cells and outer view boxes.
            double FontSize = 12;
            // FontSize90, 13, goes to the sub-header, day-header, cell-header and selected-header
            // Styles.
            double FontSize90 = 13;
            // FontSize98, 16, goes to the main headers, the list group header, the timetable
            // timeline and the resource-view header and timelines.
            double FontSize98 = 16;
            // The numeric suffixes don't follow size order: FontSize97 is 18, the largest, and
            // only the month-range header uses it. Every block refers to one of these four names,
            // so a size changed here reaches each Style that uses it.
            double FontSize97 = 18;
            // MonthSettings carries no brush and no font, only layout and behaviour values for the
            // month view: enums, booleans, numbers and format values, so nothing in this block
            // depends on the palette above.
            var MonthSettings1 = new Style(typeof(MonthSettings));
            // The two MonthHeaderStyles values are combined with a bitwise OR, so the setter holds
            // one value carrying both flags; adding another header part means OR-ing in one more
            // member.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.HeaderStylesProperty, MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons));
            // ShowDayOfWeek is switched on, and DayOfWeekFormat further down sets how the day
            // names are written, here Abbreviated, the same as the week-range settings.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.ShowDayOfWeekProperty, true));
            // The week header style is None; the week-range settings pass the same
            // MonthWeekHeaderStyle.None for their WeekHeaderPosition, so the two views agree.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
            // ShowPaddingDays is on; the two padding-day Styles built further down, with the
            // dimmer Gainsboro text, belong with this switch.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.ShowPaddingDaysProperty, true));
            // The heights 28 and 24 recur across the theme: the month-range header, the week-range
            // period and day-name headers and the timetable main and sub headers use the same
            // pair, and the list headers use 28, so a change here usually wants matching changes
            // there.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.MainHeaderHeightProperty, 28));
            MonthSettings1.Setters.Add(new Setter(MonthSettings.SubHeaderHeightProperty, 24));
            // WeekNumbersHeaderWidth 24 matches the WeekNumbersHeaderWidth of the week-range
            // settings.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.WeekNumbersHeaderWidthProperty, 24));
            // The title format is whatever LZJ.J returns for 22670; the month-range settings pass
            // the same argument for their TitleFormat, so both titles receive what LZJ.J gives for
            // it.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.TitleFormatProperty, LZJ.J(22670)));
            MonthSettings1.Setters.Add(new Setter(MonthSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            // The argument 22689 is passed again for the week-range WeekHeaderFormat, so the month
            // and week-range views share one week header format.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
            MonthSettings1.Setters.Add(new Setter(MonthSettings.RotateWeekHeaderTextsProperty, false));
            // LeadingWeekCount and TrailingWeekCount are both 0 and set side by side; nothing
            // later in this method reads either value back.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.LeadingWeekCountProperty, 0));
            MonthSettings1.Setters.Add(new Setter(MonthSettings.TrailingWeekCountProperty, 0));
            // CellLayout is MonthCellLayout.Grid, the last month setting; the Seal call that
            // follows closes the Style, so new month setters have to be added above it.
            MonthSettings1.Setters.Add(new Setter(MonthSettings.CellLayoutProperty, MonthCellLayout.Grid));
            // Adding a Setter to a sealed Style throws InvalidOperationException, and the same
            // holds for every block below.
            MonthSettings1.Seal();
            // The style is stored only after it is sealed, so what darkTheme receives here is already
            // read-only. The same order (seal, then store) is kept for every block below.
            darkTheme.month = MonthSettings1;
            // The first CalendarStyle block; every one that follows sets the same five font
            // setters (family, size, stretch, style, weight), and only the size varies. This one
            // is the outer month box: a 1-unit Silver2 border on all sides and DarkSlateGray43 for
            // both Background and FillBrush.
            var CalendarStyle2 = new Style(typeof(CalendarStyle));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            // Margin and ContentMargin are separate properties, and both are 0 in this block;
            // later blocks vary them independently, for example Margin 0 with ContentMargin 2.
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Thickness(1) is the uniform form: 1 on the left, top, right and bottom.
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            // Background and FillBrush point to the same DarkSlateGray43 instance; a block that
            // wants them to differ must pass different brushes, as the month-range Style does.
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle2.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray43));
            CalendarStyle2.Seal();
            darkTheme.monthStyle = CalendarStyle2;
            // The month header: size 16 text centred vertically, a ContentMargin of 2 and no
            // border width. Background and FillBrush are both DarkSlateGray54, one shade lighter
            // than the month body.
            var CalendarStyle3 = new Style(typeof(CalendarStyle));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // BorderThickness is 0 on every side, yet a BorderBrush is still given, so if the
            // thickness is raised later the Silver45 brush is already in place.
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle3.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle3.Seal();
            darkTheme.monthHeaderStyle = CalendarStyle3;
            // The month sub-header: size 13, the same ContentMargin and alignments as the header,
            // but its border has width only on the left and top.
            var CalendarStyle4 = new Style(typeof(CalendarStyle));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // The four-argument Thickness takes left, top, right, bottom, so Thickness(1, 1, 0, 0)
            // is 1 on the left and top and 0 on the right and bottom.
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            // FillBrush is the predefined Brushes.White, which WPF hands out already frozen, so it
            // can be shared like the palette brushes; Background stays DarkSlateGray54.
            CalendarStyle4.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            CalendarStyle4.Seal();
            darkTheme.monthSubHeaderStyle = CalendarStyle4;
            // CellSettings holds the day-cell header formats, header placement and the today
            // marker; like MonthSettings it has no font setter. The same nine setters are repeated
            // unchanged for the week-range and list cells further down.
            var CellSettings5 = new Style(typeof(CellSettings));
            // The first-day-of-month and first-day-of-year formats both take what LZJ.J returns
            // for 22694, so those two kinds of day get the same format; GeneralFormat uses a
            // separate argument, 22705.
            CellSettings5.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22694)));
            CellSettings5.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22694)));
            CellSettings5.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
            // The header sits at Position.Top with a size of 20, and RotateHeader is off.
            CellSettings5.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            CellSettings5.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
            CellSettings5.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            // ShowToday is false, yet the today brushes are still set: Red for the marker and
            // Transparent for the fill, ready if ShowToday is switched on.
            CellSettings5.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            CellSettings5.Setters.Add(new Setter(CellSettings.TodayBrushProperty, Red));
            CellSettings5.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, Transparent));
            CellSettings5.Seal();
            darkTheme.monthDaySettings = CellSettings5;
            // The month day-cell Style: size 12 text at the top, a ContentMargin of 2, a 1-unit
            // Silver45 border and a Transparent Background. It has no FillBrush setter, so this
            // Style leaves that property alone.
            var CalendarStyle6 = new Style(typeof(CalendarStyle));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            // Thickness(0, 0, -1, -1) is 0 on the left and top and -1 on the right and bottom, the
            // same magnitude as the 1-unit border set two lines down. If the control applies the
            // margin like a WPF FrameworkElement, a cell given a 40-wide slot is arranged 41 wide,
            // reaching one unit into its right neighbour.
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle6.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle6.Seal();
            darkTheme.monthDaySettingsStyle = CalendarStyle6;
            // The month day-cell header: size 13, vertically centred, with a text colour built on
            // the spot, (213,217,225), a little lighter than Silver2 and used by no other Style.
            var CalendarStyle7 = new Style(typeof(CalendarStyle));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 213, 217, 225))));
            // Thickness(-1) is -1 on all four sides, one unit outward on each edge.
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Thickness(1, 1, 1, 0): border on the left, top and right, none at the bottom.
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle7.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle7.Seal();
            darkTheme.monthDaySettingsHeaderStyle = CalendarStyle7;
            // The padding-day cell Style repeats the month day-cell Style setter for setter,
            // except the Foreground, which is the dimmer Gainsboro instead of Silver2. Keep the
            // two in step when changing margins or borders.
            var CalendarStyle8 = new Style(typeof(CalendarStyle));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Gainsboro));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle8.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle8.Seal();
            darkTheme.monthPaddingDaysStyle = CalendarStyle8;
            // The padding-day header matches monthDaySettingsHeaderStyle in size, margins and
            // borders; only the Foreground differs, Gainsboro instead of the one-off (213,217,225)
            // brush.
            var CalendarStyle9 = new Style(typeof(CalendarStyle));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Gainsboro));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle9.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle9.Seal();
            darkTheme.monthPaddingDaysHeaderStyle = CalendarStyle9;
            // The selected month cell is again the day-cell Style with one change: the Background
            // is Silver10 (60,63,72) instead of Transparent, a dark grey slightly lighter than the
            // DarkSlateGray43 month body.
            var CalendarStyle10 = new Style(typeof(CalendarStyle));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle10.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Silver10));
            CalendarStyle10.Seal();
            darkTheme.monthSelectedElementsStyle = CalendarStyle10;
            // The selected-element header has the same setters as the day-cell header except the
            // Foreground, which is the palette's Silver2 instead of the one-off (213,217,225)
            // brush. Its Background stays Transparent, so only the cell Style above gets the
            // Silver10 shade.
            var CalendarStyle11 = new Style(typeof(CalendarStyle));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(-1)));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle11.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle11.Seal();
            darkTheme.monthSelectedElementsHeaderStyle = CalendarStyle11;
            // MonthRangeSettings carries no brushes either. Its numbers agree with one another: 2
            // months per row times 2 visible rows gives 4, which equals both NumberOfMonths and
            // ScrollInterval; change them together to keep that agreement.
            var MonthRangeSettings12 = new Style(typeof(MonthRangeSettings));
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.HeaderHeightProperty, 28));
            // Title and Buttons are OR-ed into one MonthRangeHeaderStyles value, as the month
            // header flags are above.
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.HeaderStylesProperty, MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons));
            // MonthSpacing is Thickness(-1): -1 on every side, the same value the day-cell headers
            // use as their Margin.
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.MonthSpacingProperty, new Thickness(-1)));
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.MonthsPerRowProperty, 2));
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.NumberOfMonthsProperty, 4));
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.ScrollIntervalProperty, 4));
            // TitleFormat takes the same LZJ.J argument, 22670, as the month title; TitleSeparator
            // uses 22710, which the week-range settings also pass for their TitleSeparator.
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.TitleFormatProperty, LZJ.J(22670)));
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
            MonthRangeSettings12.Setters.Add(new Setter(MonthRangeSettings.VisibleRowsProperty, 2));
            MonthRangeSettings12.Seal();
            darkTheme.monthRange = MonthRangeSettings12;
            // The month-range body: size 12, no border width and no margins, with DarkSlateGray54
            // as Background and the darker DarkSlateGray43 as FillBrush. The single-month body
            // uses DarkSlateGray43 for both, so the two views differ in Background.
            var CalendarStyle13 = new Style(typeof(CalendarStyle));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle13.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray43));
            CalendarStyle13.Seal();
            darkTheme.monthRangeStyle = CalendarStyle13;
            // The month-range header is the only Style that uses FontSize97, size 18. Its
            // ContentMargin is 0 and its Silver45 border has no bottom edge.
            var CalendarStyle14 = new Style(typeof(CalendarStyle));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize97));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 0)));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle14.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle14.Seal();
            darkTheme.monthRangeHeaderStyle = CalendarStyle14;
            // WeekRangeSettings shows 5 rows of one column in WeekPerRow style and reuses several
            // month values: the 24-wide week-number header, MonthWeekHeaderStyle.None, the
            // Abbreviated day names and the week header format.
            var WeekRangeSettings15 = new Style(typeof(WeekRangeSettings));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.TimePeriodHeaderHeightProperty, 28));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.DayNamesHeaderHeightProperty, 24));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            // EvenMonthsBrush and OddMonthsBrush get the same Transparent instance, so in this
            // theme the two cannot differ and neither paints anything.
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.EvenMonthsBrushProperty, Transparent));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsProperty, true));
            // GroupWeekends is on, with its separator from LZJ.J(22717); the title uses 22720 and
            // the title separator 22710, the latter shared with the month range.
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, LZJ.J(22717)));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.OddMonthsBrushProperty, Transparent));
            // ReferenceHeaderHeight is 0, while the period header is 28 and the day-name header
            // 24.
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.ShowDayOfWeekProperty, true));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.TitleFormatProperty, LZJ.J(22720)));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.VisibleColumnsProperty, 1));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.VisibleRowsProperty, 5));
            // WeekHeaderPosition is typed with the month enum MonthWeekHeaderStyle; None matches
            // the month settings' WeekHeaderStyle.
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.WeekNumbersHeaderWidthProperty, 24));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
            WeekRangeSettings15.Setters.Add(new Setter(WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
            WeekRangeSettings15.Seal();
            darkTheme.weekRange = WeekRangeSettings15;
            // The week-range body: size 12, vertically centred, no margins, and a border with
            // width only on the left. DarkSlateGray43 is the Background and DarkSlateGray54 the
            // FillBrush.
            var CalendarStyle16 = new Style(typeof(CalendarStyle));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Thickness(1, 0, 0, 0) is 1 on the left only; the brush there is Silver2 rather than
            // the Silver45 most cells use.
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 0)));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle16.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle16.Seal();
            darkTheme.weekRangeStyle = CalendarStyle16;
            // The week-range header: size 16, ContentMargin 2, a Silver45 border on the top and
            // right only (Thickness(0, 1, 1, 0)), DarkSlateGray54 behind.
            var CalendarStyle17 = new Style(typeof(CalendarStyle));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle17.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle17.Seal();
            darkTheme.weekRangeHeaderStyle = CalendarStyle17;
            // The week-range sub-header: like the header but size 13 and with a top Margin of -1
            // (Thickness(0, -1, 0, 0)), the same size as its 1-unit top border.
            var CalendarStyle18 = new Style(typeof(CalendarStyle));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle18.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle18.Seal();
            darkTheme.weekRangeSubHeaderStyle = CalendarStyle18;
            // The week header of the week range: size 13, no margins, and a single bottom border
            // of Silver45. It is the only CalendarStyle whose Background is Brushes.White, and it
            // sets no FillBrush.
            var CalendarStyle19 = new Style(typeof(CalendarStyle));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle19.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Brushes.White));
            CalendarStyle19.Seal();
            darkTheme.weekRangeWeekHeaderStyle = CalendarStyle19;
            // A separate Style with the same nine setters as monthDaySettings. Being its own
            // object, editing one of the two changes nothing in the other; the list-view cell
            // settings are a third copy.
            var CellSettings20 = new Style(typeof(CellSettings));
            CellSettings20.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22694)));
            CellSettings20.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22694)));
            CellSettings20.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
            CellSettings20.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            CellSettings20.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
            CellSettings20.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            CellSettings20.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            CellSettings20.Setters.Add(new Setter(CellSettings.TodayBrushProperty, Red));
            CellSettings20.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, Transparent));
            CellSettings20.Seal();
            darkTheme.weekRangeCellSettings = CellSettings20;
            // The week-range cell: size 12, vertically centred, a -1 top Margin, a ContentMargin
            // of 2 and a Silver45 border on the top, right and bottom but not the left. Background
            // is Transparent.
            var CalendarStyle21 = new Style(typeof(CalendarStyle));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            // Thickness(0, 1, 1, 1): 0 on the left, 1 on the top, right and bottom.
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle21.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle21.Seal();
            darkTheme.weekRangeCellSettingsStyle = CalendarStyle21;
            // The week-range cell header: size 13, no margin, no border width, Transparent
            // Background. The list view's cell header and selected header repeat exactly these
            // setters.
            var CalendarStyle22 = new Style(typeof(CalendarStyle));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle22.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle22.Seal();
            darkTheme.weekRangeCellSettingsHeaderStyle = CalendarStyle22;
            // The selected week-range cell copies the week-range cell Style and swaps the
            // Transparent Background for Silver10.
            var CalendarStyle23 = new Style(typeof(CalendarStyle));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, -1, 0, 0)));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 1)));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle23.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Silver10));
            CalendarStyle23.Seal();
            darkTheme.weekRangeSelectedElementsStyle = CalendarStyle23;
            // The selected week-range cell header is the cell header with Silver10 as Background;
            // unlike in the month view, the header of a selection is shaded too.
            var CalendarStyle24 = new Style(typeof(CalendarStyle));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle24.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Silver10));
            CalendarStyle24.Seal();
            darkTheme.weekRangeSelectedElementsHeaderStyle = CalendarStyle24;
            // ListViewSettings: 14 cells in total, 7 visible at a time in one column, CellUnits
            // TimeUnit.Day. Header and HeaderPerCell are OR-ed together, and the header and group
            // header are both 28 high.
            var ListViewSettings25 = new Style(typeof(ListViewSettings));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.CellUnitsProperty, TimeUnit.Day));
            // Snapping and virtual item space are both off; SnapUnit and SnapUnitCount further
            // down still receive Second and 1.
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.EnableSnappingProperty, false));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.EnableVirtualItemSpaceProperty, false));
            // EvenWeeksBrush and OddWeeksBrush are given null rather than a brush; a Setter
            // accepts a null value, and these are the only brush setters in the method that hold
            // null.
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.EvenWeeksBrushProperty, null));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.FreeDragProperty, true));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.GroupHeaderSizeProperty, 28));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.HeaderStylesProperty, ListViewHeaderStyles.Header | ListViewHeaderStyles.HeaderPerCell));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.ItemOrientationProperty, Orientation.Horizontal));
            // NumberOfCells, 14, is twice VisibleCells, 7, which is set further down; ScrollStep
            // is 1.
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.NumberOfCellsProperty, 14));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.OddWeeksBrushProperty, null));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.OrientationProperty, Orientation.Horizontal));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.RotateHeaderTextsProperty, false));
            // Group header texts are rotated while ordinary header texts are not; both the item
            // orientation and the view orientation are Horizontal.
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.RotateGroupHeaderTextsProperty, true));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.ScrollStepProperty, 1));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.ShowGroupHeaderProperty, true));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.ShowNavigationButtonsProperty, false));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.SnapUnitProperty, TimeUnit.Second));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.SnapUnitCountProperty, 1));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.TotalLaneCountProperty, 0));
            // TitleFormat takes LZJ.J(22733), an argument used nowhere else in this method.
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.TitleFormatProperty, LZJ.J(22733)));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.VisibleCellsProperty, 7));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.HeaderSizeProperty, 28));
            ListViewSettings25.Setters.Add(new Setter(ListViewSettings.VisibleColumnsProperty, 1));
            ListViewSettings25.Seal();
            darkTheme.listView = ListViewSettings25;
            // The list-view body: size 12, vertically centred, no margins, a Silver45 border on
            // the left and top only, and DarkSlateGray43 for both Background and FillBrush.
            var CalendarStyle26 = new Style(typeof(CalendarStyle));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 0)));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle26.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray43));
            CalendarStyle26.Seal();
            darkTheme.listViewStyle = CalendarStyle26;
            // The list-view header: size 16, no ContentMargin, and a single right border in
            // Silver2 (Thickness(0, 0, 1, 0)).
            var CalendarStyle27 = new Style(typeof(CalendarStyle));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle27.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle27.Seal();
            darkTheme.listViewHeaderStyle = CalendarStyle27;
            // The list-view sub-header: size 13, ContentMargin 2, a Silver45 border on the top and
            // right, Background DarkSlateGray54 and no FillBrush setter.
            var CalendarStyle28 = new Style(typeof(CalendarStyle));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle28.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle28.Seal();
            darkTheme.listViewSubHeaderStyle = CalendarStyle28;
            // The group header has the sub-header's border sides but size 16, no ContentMargin and
            // a Silver2 border brush instead of Silver45; it also leaves FillBrush unset.
            var CalendarStyle29 = new Style(typeof(CalendarStyle));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle29.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle29.Seal();
            darkTheme.listViewGroupHeaderStyle = CalendarStyle29;
            // Third copy of the cell settings, identical to monthDaySettings and
            // weekRangeCellSettings setter for setter, yet a separate Style object.
            var CellSettings30 = new Style(typeof(CellSettings));
            CellSettings30.Setters.Add(new Setter(CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22694)));
            CellSettings30.Setters.Add(new Setter(CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22694)));
            CellSettings30.Setters.Add(new Setter(CellSettings.GeneralFormatProperty, LZJ.J(22705)));
            CellSettings30.Setters.Add(new Setter(CellSettings.HeaderPositionProperty, Position.Top));
            CellSettings30.Setters.Add(new Setter(CellSettings.HeaderSizeProperty, 20));
            CellSettings30.Setters.Add(new Setter(CellSettings.RotateHeaderProperty, false));
            CellSettings30.Setters.Add(new Setter(CellSettings.ShowTodayProperty, false));
            CellSettings30.Setters.Add(new Setter(CellSettings.TodayBrushProperty, Red));
            CellSettings30.Setters.Add(new Setter(CellSettings.TodayFillBrushProperty, Transparent));
            CellSettings30.Seal();
            darkTheme.listViewCellSettings = CellSettings30;
            // The list-view cell: size 12, ContentMargin 2, a top and right border in Silver2, and
            // an opaque DarkSlateGray43 Background, where the month and week-range cells use
            // Transparent.
            var CalendarStyle31 = new Style(typeof(CalendarStyle));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle31.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle31.Seal();
            darkTheme.listViewCellSettingsStyle = CalendarStyle31;
            // The list-view cell header has exactly the setters of
            // weekRangeCellSettingsHeaderStyle: size 13, no border width, Transparent Background.
            var CalendarStyle32 = new Style(typeof(CalendarStyle));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle32.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle32.Seal();
            darkTheme.listViewCellSettingsHeaderStyle = CalendarStyle32;
            // The selected list cell uses DarkSlateGray74 (80,86,98) as Foreground over a Silver10
            // (60,63,72) Background, where the month and week-range selected cells keep Silver2
            // text.
            var CalendarStyle33 = new Style(typeof(CalendarStyle));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, DarkSlateGray74));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0, 1, 1, 0)));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle33.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Silver10));
            CalendarStyle33.Seal();
            darkTheme.listViewSelectedElementsStyle = CalendarStyle33;
            // The selected list header keeps a Transparent Background, like the month selected
            // header and unlike the week-range one; its setters equal those of
            // listViewCellSettingsHeaderStyle.
            var CalendarStyle34 = new Style(typeof(CalendarStyle));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle34.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Transparent));
            CalendarStyle34.Seal();
            darkTheme.listViewSelectedElementsHeaderStyle = CalendarStyle34;
            // TimetableSettings is the longest settings block. It mixes plain numbers, booleans,
            // enums, two LZJ.J format values, two palette brushes, one Brushes.White and two
            // TimeSpan values, and besides the named property fields it sets five members with
            // two-letter names.
            var TimetableSettings35 = new Style(typeof(TimetableSettings));
            // Collisions and day items are enabled and snapping is off; SnapUnit and SnapUnitCount
            // still get Second and 1 further down, as in the list settings.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.EnableCollisionsProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.EnableDayItemsProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.EnableSnappingProperty, false));
            // EndTime and, further down, StartTime take plain ints (1440 and 0), while the
            // work-time bounds take TimeSpan values; each setter keeps the boxed type of the value
            // it is given.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.EndTimeProperty, 1440));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ExpandActiveItemOnProperty, ItemAction.None));
            // GeneralFormat and HeaderDateFormat take LZJ.J(22748) and LZJ.J(22763), arguments
            // used only by this block.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.GeneralFormatProperty, LZJ.J(22748)));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.GroupHoursProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.HeaderDateFormatProperty, LZJ.J(22763)));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.FJ, Brushes.White));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ItemOffsetProperty, 0));
            // At most 4 all-day items, and a MinItemSize of 15 that the resource-view settings
            // repeat.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.MaxAllDayItemsProperty, 4));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.NJ, 20));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.MinItemSizeProperty, 15));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.MinuteFormatProperty, MinuteFormat.LeadingZero));
            // The now marker uses the shared Red brush and a Transparent fill while
            // ShowCurrentTime is off further down; the three resource-view timeline blocks set the
            // same trio.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.NowBrushProperty, Red));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.NowFillBrushProperty, Transparent));
            // The timetable is Vertical, and both its header texts and its timeline texts are
            // rotated.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.OrientationProperty, Orientation.Vertical));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ReverseGroupingProperty, false));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.RotateHeaderTextsProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.RotateTimelineTextsProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ScrollStepProperty, 1));
            // SecondTimelineOffset is 1 while SecondTimelinePosition is Alignment.None.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.SecondTimelineOffsetProperty, 1));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.SecondTimelinePositionProperty, Alignment.None));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
            // ShowAM is false while TwelveHourFormat is true further down, and minutes use
            // MinuteFormat.LeadingZero.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowAMProperty, false));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowCurrentTimeProperty, false));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowDayHeaderProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.BJ, false));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowItemSpansProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowMinutesInHourHeadersProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.GJ, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowNavigationButtonsProperty, false));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowPaddingProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ShowWorkTimeProperty, true));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.SnapUnitProperty, TimeUnit.Second));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.SnapUnitCountProperty, 1));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.StartTimeProperty, 0));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.TwelveHourFormatProperty, true));
            // TimeSpan.FromHours(17) is 17:00 and FromHours(8) is 08:00, a work window of 17 − 8 =
            // 9 hours. ShowWorkTime is on, and timetableWorkTimeCellStyle below gives those cells
            // DarkSlateGray54 against the darker (50,57,62) of ordinary cells.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.WorkTimeEndProperty, System.TimeSpan.FromHours(17)));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.WorkTimeStartProperty, System.TimeSpan.FromHours(8)));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.ColumnBandSizeProperty, 0));
            // CellSize 30 and TimelineSize 75, followed by DayHeaderMinSize 20 and the recurring
            // 28 and 24 header pair.
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.CellSizeProperty, 30));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.DayHeaderMinSizeProperty, 20));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.AJ, 20));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.MainHeaderSizeProperty, 28));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.SubHeaderSizeProperty, 24));
            TimetableSettings35.Setters.Add(new Setter(TimetableSettings.TimelineSizeProperty, 75));
            TimetableSettings35.Seal();
            darkTheme.timetable = TimetableSettings35;
            // The timetable body: size 12 at the top, ContentMargin 2, a full 1-unit Silver2
            // border, FillBrush DarkSlateGray54 and Background DarkSlateGray43. FillBrush is set
            // before Background here; each setter targets its own property, so the order has no
            // bearing on the values.
            var CalendarStyle36 = new Style(typeof(CalendarStyle));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle36.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle36.Seal();
            darkTheme.timetableStyle = CalendarStyle36;
            // The timetable header: size 16 with the -1 right and bottom Margin of the month day
            // cells, and a full border written as Thickness(1, 1, 1, 1), the same value as
            // Thickness(1).
            var CalendarStyle37 = new Style(typeof(CalendarStyle));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle37.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle37.Seal();
            darkTheme.timetableHeaderStyle = CalendarStyle37;
            // The timetable sub-header is the header with size 13 instead of 16; every other
            // setter is the same.
            var CalendarStyle38 = new Style(typeof(CalendarStyle));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize90));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle38.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle38.Seal();
            darkTheme.timetableSubHeaderStyle = CalendarStyle38;
            // The timetable timeline: size 16, ContentMargin 2, no border width, DarkSlateGray54
            // behind. It is the first Style here to set LineBrush, to Silver45.
            var CalendarStyle39 = new Style(typeof(CalendarStyle));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(2)));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle39.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Silver45));
            CalendarStyle39.Seal();
            darkTheme.timetableTimelineStyle = CalendarStyle39;
            // The work-time cell: size 12, the -1 right and bottom Margin, no ContentMargin, a
            // 1-unit Silver2 border and DarkSlateGray54 (69,74,84) for Background and FillBrush.
            var CalendarStyle40 = new Style(typeof(CalendarStyle));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle40.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle40.Seal();
            darkTheme.timetableWorkTimeCellStyle = CalendarStyle40;
            // The ordinary timetable cell has the work-time cell's layout but a darker (50,57,62)
            // for FillBrush and Background. Those two brushes are separate instances built on the
            // spot with the same colour, not entries from the palette.
            var CalendarStyle41 = new Style(typeof(CalendarStyle));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, -1)));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1)));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(255, 50, 57, 62))));
            CalendarStyle41.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 50, 57, 62))));
            CalendarStyle41.Seal();
            darkTheme.timetableCellStyle = CalendarStyle41;
            // The timetable selected-element Style: no border width, a -1 Margin on the right
            // only, DarkSlateGray74 text, a Brushes.White FillBrush and a Background with alpha
            // 120.
            var CalendarStyle42 = new Style(typeof(CalendarStyle));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, DarkSlateGray74));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, -1, 0)));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            // Alpha 120 is 120 / 255 ≈ 0.47 opacity. Composited the standard way over a
            // DarkSlateGray54 cell, the red channel becomes 0.47 × 115 + 0.53 × 69 ≈ 54 + 37 = 91.
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(120, 115, 123, 140))));
            CalendarStyle42.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            CalendarStyle42.Seal();
            darkTheme.timetableSelectedElementsStyle = CalendarStyle42;
            // ResourceViewSettings: lane view style, snapping on with a unit of one day (the only
            // settings block here with EnableSnapping true), expandable and grouped row headers,
            // and three timelines.
            var ResourceViewSettings43 = new Style(typeof(ResourceViewSettings));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.EnableSnappingProperty, true));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.ExpandableRowsProperty, true));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.ExpandActiveItemOnProperty, ItemAction.None));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.P, LineStyle.Dotted));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.GroupRowHeaderProperty, true));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.SnapUnitCountProperty, 1));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.SnapUnitProperty, TimeUnit.Day));
            // Timelines is 3, the number of TimelineSettings blocks built below (top, middle,
            // bottom); this method builds and stores all three whatever this value is.
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.TimelinesProperty, 3));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.ViewStyleProperty, ResourceViewStyle.Lanes));
            // TickSize 28, CellSize 64, LaneSize 26, MinItemSize 15 (the same as the timetable),
            // RowHeaderSize 100 and one visible row.
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.TickSizeProperty, 28));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.CellSizeProperty, 64));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.LaneSizeProperty, 26));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.MinItemSizeProperty, 15));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.RowHeaderSizeProperty, 100));
            ResourceViewSettings43.Setters.Add(new Setter(ResourceViewSettings.VisibleRowsProperty, 1));
            ResourceViewSettings43.Seal();
            darkTheme.resourceView = ResourceViewSettings43;
            // The resource-view body: size 12 at the top, no margins or border width, Background
            // DarkSlateGray43, FillBrush DarkSlateGray54 and LineBrush Silver45.
            var CalendarStyle44 = new Style(typeof(CalendarStyle));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle44.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Silver45));
            CalendarStyle44.Seal();
            darkTheme.resourceViewCalendarStyle = CalendarStyle44;
            // The resource-view header: size 16 with a ContentMargin of Thickness(16, 2, 2, 2), 16
            // on the left and 2 elsewhere, wider than any other content margin in the theme;
            // FillBrush is Brushes.White.
            var CalendarStyle45 = new Style(typeof(CalendarStyle));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(16, 2, 2, 2)));
            // Thickness(1, 0, 0, 1): border on the left and bottom only.
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            // BorderBrush is set a second time here with the same Silver45 as above, so the value
            // is Silver45 whichever setter takes effect; edit both together.
            CalendarStyle45.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle45.Seal();
            darkTheme.resourceViewHeaderStyle = CalendarStyle45;
            // The resource-view cell: size 12 at the top, the left-and-bottom border in Silver45,
            // Background DarkSlateGray43 and FillBrush DarkSlateGray54.
            var CalendarStyle46 = new Style(typeof(CalendarStyle));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray43));
            CalendarStyle46.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle46.Seal();
            darkTheme.resourceViewCellStyle = CalendarStyle46;
            // The weekend cell is the resource-view cell with one change: Background and FillBrush
            // are both DarkSlateGray74 (80,86,98), the lightest of the dark greys, against the
            // DarkSlateGray43 of ordinary cells.
            var CalendarStyle47 = new Style(typeof(CalendarStyle));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 0, 1)));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray74));
            CalendarStyle47.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray74));
            CalendarStyle47.Seal();
            darkTheme.resourceViewWeekendStyle = CalendarStyle47;
            // The resource-view selection: no border width with a Transparent border brush,
            // DarkSlateGray74 text and FillBrush, and a Background of Silver10's RGB (60,63,72) at
            // alpha 120.
            var CalendarStyle48 = new Style(typeof(CalendarStyle));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, DarkSlateGray74));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Top));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Transparent));
            // At alpha 120 (≈ 0.47) over a DarkSlateGray43 cell, the red channel composites to
            // 0.47 × 60 + 0.53 × 52 ≈ 28 + 28 = 56, only 4 above the cell's own 52.
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(120, 60, 63, 72))));
            CalendarStyle48.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray74));
            CalendarStyle48.Seal();
            darkTheme.resourceViewSelectedElementsStyle = CalendarStyle48;
            // Top resource-view timeline: TimeUnit.Year counted one at a time, size 28, the shared
            // red now marker with ShowCurrentTime off, and a format from LZJ.J(20798).
            var TimelineSettings49 = new Style(typeof(TimelineSettings));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(20798)));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, Red));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, Transparent));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Year));
            TimelineSettings49.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
            TimelineSettings49.Seal();
            darkTheme.resourceViewTopTimelineSettings = TimelineSettings49;
            // Top timeline Style: size 16, ContentMargin 3, a Silver2 border on the left, right
            // and bottom, DarkSlateGray54 behind and LineBrush Silver45.
            var CalendarStyle50 = new Style(typeof(CalendarStyle));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            // Thickness(0, 0, 0, -1): only the bottom is -1, the width of the 1-unit bottom border
            // set two lines below.
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
            // A ContentMargin of 3 appears only in the three resource-view timeline Styles.
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle50.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Silver45));
            CalendarStyle50.Seal();
            darkTheme.resourceViewTopTimelineSettingsStyle = CalendarStyle50;
            // Middle timeline: the same setters as the top one but TimeUnit.Month and a format
            // from LZJ.J(22780).
            var TimelineSettings51 = new Style(typeof(TimelineSettings));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(22780)));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, Red));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, Transparent));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Month));
            TimelineSettings51.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
            TimelineSettings51.Seal();
            darkTheme.resourceViewMiddleTimelineSettings = TimelineSettings51;
            // Middle timeline Style: the top timeline's size, margins and border sides, but
            // FillBrush is Brushes.White and no LineBrush is set.
            var CalendarStyle52 = new Style(typeof(CalendarStyle));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0, 0, 0, -1)));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Brushes.White));
            CalendarStyle52.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle52.Seal();
            darkTheme.resourceViewMiddleTimelineSettingsStyle = CalendarStyle52;
            // Bottom timeline: TimeUnit.Day with a format from LZJ.J(14052), giving Year, Month,
            // Day from top to bottom, each with UnitCount 1; Day also matches the resource view's
            // SnapUnit.
            var TimelineSettings53 = new Style(typeof(TimelineSettings));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.FormatProperty, LZJ.J(14052)));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.NowBrushProperty, Red));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.NowFillBrushProperty, Transparent));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.ShowCurrentTimeProperty, false));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.SizeProperty, 28));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.UnitProperty, TimeUnit.Day));
            TimelineSettings53.Setters.Add(new Setter(TimelineSettings.UnitCountProperty, 1));
            TimelineSettings53.Seal();
            darkTheme.resourceViewBottomTimelineSettings = TimelineSettings53;
            // Bottom timeline Style: like the middle one, but its Margin is 0 on every side
            // instead of -1 at the bottom, FillBrush is DarkSlateGray54, and again no LineBrush is
            // set.
            var CalendarStyle54 = new Style(typeof(CalendarStyle));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize98));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, Silver2));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(3)));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver2));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Center));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, DarkSlateGray54));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray54));
            CalendarStyle54.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle54.Seal();
            darkTheme.resourceViewBottomTimelineSettingsStyle = CalendarStyle54;
            // ItemSettings: size 19 with a header of 20, Padding 2 on every side, continuation
            // arrows, the more-items cue and the recurrence, recurrence-exception and reminder
            // icons switched on; it also sets three members with one-letter names.
            var ItemSettings55 = new Style(typeof(ItemSettings));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.CapIncompleteSegmentsProperty, false));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.W, true));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ItemsVisibleProperty, true));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.V, false));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ShowContinuationArrowsProperty, true));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ShowItemEffectProperty, false));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.HeaderSizeProperty, 20));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.MoveBandSizeProperty, 5));
            // ResizeBandSize is 0, set beside a MoveBandSize of 5.
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ResizeBandSizeProperty, 0));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.PaddingProperty, new Thickness(2)));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.SizeProperty, 19));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ShowMoreItemsCueProperty, true));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ShowRecurrenceIconsProperty, true));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.ShowReminderIconsProperty, true));
            // Extended styles are off, as are item effects and the capping of incomplete segments
            // at the top of the block.
            ItemSettings55.Setters.Add(new Setter(ItemSettings.UseExtendedStylesProperty, false));
            ItemSettings55.Setters.Add(new Setter(ItemSettings.J, false));
            ItemSettings55.Seal();
            darkTheme.item = ItemSettings55;
            // The four item Styles close the method; they are the only ones with left-aligned text
            // and with separate Left, Top, Right and Bottom border brushes. This plain item has a
            // Gray (114,146,166) Background, a Silver2 fill and a light (208,219,226) Foreground.
            var CalendarStyle56 = new Style(typeof(CalendarStyle));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 208, 219, 226))));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Thickness(1, 1, 0, 1): left, top and bottom 1, right 0.
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Transparent));
            // The left, right and bottom brushes are three separate instances of the same
            // (223,231,236), and the top brush is Transparent, so among the sides with width only
            // the left and bottom carry that colour.
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 223, 231, 236))));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Transparent));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 223, 231, 236))));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 223, 231, 236))));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Gray));
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Silver2));
            // LineBrush is Transparent in all four item Styles, unlike the Silver45 lines of the
            // timetable and resource-view Styles.
            CalendarStyle56.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Transparent));
            CalendarStyle56.Seal();
            darkTheme.itemStyle = CalendarStyle56;
            // The selected item: dark (50,50,50) text on a (114,146,166) Background, the same
            // colour as the Gray brush though built as a new instance, and a (64,64,64) FillBrush.
            var CalendarStyle57 = new Style(typeof(CalendarStyle));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 50, 50, 50))));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // The border widths match the plain item's, with BorderBrush Silver45; of the side
            // brushes only the left is Brushes.White, the rest Transparent.
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 1, 0, 1)));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Silver45));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Transparent));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Transparent));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Transparent));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 114, 146, 166))));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, new SolidColorBrush(Color.FromArgb(255, 64, 64, 64))));
            CalendarStyle57.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Transparent));
            CalendarStyle57.Seal();
            darkTheme.itemSelectedItemStyle = CalendarStyle57;
            // The pointed item: the plain item's text colour, Gray for both Background and
            // FillBrush, BorderThickness 0, and side brushes that are white on the left and
            // Transparent elsewhere.
            var CalendarStyle58 = new Style(typeof(CalendarStyle));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 208, 219, 226))));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(0)));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Transparent));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Transparent));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Transparent));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Transparent));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, Gray));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, Gray));
            CalendarStyle58.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Transparent));
            CalendarStyle58.Seal();
            darkTheme.itemPointedItemStyle = CalendarStyle58;
            // The pointed and selected item: very dark (32,32,32) text on a light (209,255,151)
            // Background, the only light background among the items, with DarkSlateGray74 as
            // FillBrush.
            var CalendarStyle59 = new Style(typeof(CalendarStyle));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty, FontFamily114));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, FontSize));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.FontStretchProperty, FontStretches.Normal));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.FontStyleProperty, FontStyles.Normal));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.FontWeightProperty, FontWeights.Normal));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.ForegroundProperty, new SolidColorBrush(Color.FromArgb(255, 32, 32, 32))));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.TextAlignmentProperty, TextAlignment.Left));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.VerticalAlignmentProperty, VerticalAlignment.Center));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.MarginProperty, new Thickness(0)));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.ContentMarginProperty, new Thickness(0)));
            // Thickness(1, 0, 1, 1): every side but the top has width, and all four side brushes
            // are Brushes.White.
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.BorderThicknessProperty, new Thickness(1, 0, 1, 1)));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.BorderBrushProperty, Transparent));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.LeftBorderBrushProperty, Brushes.White));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.TopBorderBrushProperty, Brushes.White));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.RightBorderBrushProperty, Brushes.White));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.BottomBorderBrushProperty, Brushes.White));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 209, 255, 151))));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.FillBrushProperty, DarkSlateGray74));
            CalendarStyle59.Setters.Add(new Setter(CalendarStyle.LineBrushProperty, Transparent));
            CalendarStyle59.Seal();
            // This last assignment completes darkTheme; the method returns nothing, so the filled
            // static field is its only result.
            darkTheme.itemPointedSelectedItemStyle = CalendarStyle59;
        }
    }
}
