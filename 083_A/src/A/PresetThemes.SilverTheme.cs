/*
 * Builds the silver preset for the scheduling controls by filling every style slot of one
 * PresetThemes instance in a single static pass. Each block makes a WPF Style whose target is one
 * of the component's settings types or CalendarStyle, adds setters, seals it and stores it in a
 * field of silverTheme. A few brushes and one shadow effect are made before the first block and
 * passed into several styles, so those styles hold the same objects. silverTheme is assigned
 * before any style is built, so if a setter or Seal throws partway, silverTheme keeps an instance
 * whose later slots were never filled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using IxvoTran;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    /// <summary>
    /// Presents a predefined theme for the scheduling components.
    /// </summary>
    internal sealed partial class PresetThemes : CalendarTheme
    {
        /// <summary>
        /// Builds the one theme instance and every style it holds. Each block keeps the same order:
        /// create a Style for one target type, add its setters, seal it, then store it in a slot of
        /// silverTheme. A second run replaces silverTheme with a fresh instance and fresh styles. Code that kept the
        /// earlier silverTheme, or one of its styles, keeps those older objects.
        /// </summary>
        private static void CreateSilverTheme()
        {
            // The stores at the end of every block go through silverTheme, so silverTheme has to hold the new
            // instance before the first of them. If this line moved lower, the earlier styles
            // would go to whatever silverTheme held before, or to a null reference.
            silverTheme = new PresetThemes();

            // One variable serves every block in turn. A setter added after the next new Style
            // lands in the following style, and one added after Seal throws. So each block has to
            // stay whole between its new Style and its store into silverTheme.
            Style setStyle;

            // The shadow is built once, before any style, because the four item styles at the end
            // all pass this one instance. Direction is never set, so it keeps the DropShadowEffect
            // default of 315 degrees, and the 2-unit depth falls toward the lower right. Opacity
            // is also left at its default of 1. The colour is a pale grey whose blue channel is 10
            // above red and green, the same split the item backgrounds further down use.
            DropShadowEffect itemShadowEffect = new DropShadowEffect();
            itemShadowEffect.ShadowDepth = 2;
            // BlurRadius 7 is more than three times the ShadowDepth of 2, so the blurred edge
            // spreads further than the offset moves it. Both numbers are doubles on the effect, so
            // the int literals here widen without loss.
            itemShadowEffect.BlurRadius = 7;
            itemShadowEffect.Color = Color.FromRgb(215, 215, 225);
            // Freeze makes the effect read-only and usable from any thread. The same instance goes
            // into four item styles (itemStyle, itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle), so none of them can alter the shadow the
            // others show.
            itemShadowEffect.Freeze();

            // todayColor is read only for its R, G and B channels in the two fill brushes below.
            // Colors.Orange is (255, 165, 0), so both fills are built from those three values with
            // an alpha of their own. Changing this one line recolours both fills but not
            // todayBrush or nowBrush, which name Brushes.Orange directly and would need their own
            // edit.
            Color todayColor = Colors.Orange;
            // Brushes.Orange is a frozen brush supplied by the framework, so it needs no Freeze
            // call here and can sit in several sealed styles and be read from any thread. Each
            // style that receives todayBrush holds this same object.
            SolidColorBrush todayBrush = Brushes.Orange;
            // The two colours passed differ only in alpha: the first is (0, 255, 165, 0), fully
            // transparent, and the second is (130, 255, 165, 0), about 130 / 255 = 0.51 opacity.
            // The third argument is 90 here and 0 for nowFillBrush, and that number is the only
            // difference between the two calls. How Utilities.CreateGradient uses it is settled
            // there.
            LinearGradientBrush todayFillBrush = Utilities.CreateGradient(
                Color.FromArgb(0, todayColor.R, todayColor.G,
                    todayColor.B),
                Color.FromArgb(130, todayColor.R, todayColor.G,
                    todayColor.B),
                90);
            // nowBrush names the same framework brush as todayBrush. It is passed only to the
            // three TimelineSettings styles near the end; the TimetableSettings block sets its
            // NowBrush from todayBrush instead.
            SolidColorBrush nowBrush = Brushes.Orange;
            // nowFillBrush reads todayColor rather than a colour of its own, so the now fill and
            // the today fill share the same orange and the same 0 to 130 alpha pair. Only the
            // final argument, 0 instead of 90, separates them, so recolouring todayColor changes
            // both at once.
            LinearGradientBrush nowFillBrush = Utilities.CreateGradient(
                Color.FromArgb(0, todayColor.R, todayColor.G,
                    todayColor.B),
                Color.FromArgb(130, todayColor.R, todayColor.G,
                    todayColor.B),
                0);

            // month
            setStyle = new Style(typeof(MonthSettings));
            // MonthHeaderStyles values are combined with |, so Title and MonthButtons are both set
            // in one value; dropping a flag from the expression removes that bit without touching
            // the other. This block writes only MonthSettings properties and no brushes, so
            // colours for the month view come from the CalendarStyle blocks that follow.
            setStyle.Setters.Add(new Setter(MonthSettings.
                HeaderStylesProperty, MonthHeaderStyles.Title
                | MonthHeaderStyles.MonthButtons));
            setStyle.Setters.Add(new Setter(MonthSettings.
                ShowDayOfWeekProperty, true));
            setStyle.Setters.Add(new Setter(MonthSettings.
                WeekHeaderStyleProperty, MonthWeekHeaderStyle.None));
            setStyle.Setters.Add(new Setter(MonthSettings.
                ShowPaddingDaysProperty, true));
            // MainHeaderHeight 22, SubHeaderHeight 17 and WeekNumbersHeaderWidth 17 box as int
            // because they carry no suffix, while the font sizes in the CalendarStyle blocks carry
            // d and box as double. A Setter keeps its value object as passed, so the literal's
            // form decides the runtime type the property is handed. Keep that in mind when turning
            // one of these into a fractional size.
            setStyle.Setters.Add(new Setter(MonthSettings.
                MainHeaderHeightProperty, 22));
            setStyle.Setters.Add(new Setter(MonthSettings.
                SubHeaderHeightProperty, 17));
            setStyle.Setters.Add(new Setter(MonthSettings.
                WeekNumbersHeaderWidthProperty, 17));
            // Read as a .NET custom date format, "MMMM yyyy" is the full month name, a space, then
            // the four-digit year. MonthRangeSettings below sets the identical string in its own
            // setter, so editing one title format does not change the other.
            setStyle.Setters.Add(new Setter(MonthSettings.TitleFormatProperty,
                "MMMM yyyy"));
            // SingleLetter here contrasts with the Abbreviated value that WeekRangeSettings sets,
            // so the two views are styled with different weekday label formats. ShowDayOfWeek is
            // true in both blocks.
            setStyle.Setters.Add(new Setter(MonthSettings.
                DayOfWeekFormatProperty, DayOfWeekFormat.SingleLetter));
            setStyle.Setters.Add(new Setter(MonthSettings.WeekHeaderFormatProperty,
                "WW"));
            setStyle.Setters.Add(new Setter(MonthSettings.
                RotateWeekHeaderTextsProperty, false));
            // LeadingWeekCount and TrailingWeekCount are both set to 0 explicitly. A style setter
            // outranks a dependency property's default, so whatever default the component declares
            // for these counts does not apply while this style is in effect.
            setStyle.Setters.Add(new Setter(MonthSettings.
                LeadingWeekCountProperty, 0));
            setStyle.Setters.Add(new Setter(MonthSettings.
                TrailingWeekCountProperty, 0));
            setStyle.Setters.Add(new Setter(MonthSettings.CellLayoutProperty,
                MonthCellLayout.Grid));
            // Seal makes the style read-only, and calling Setters.Add afterwards throws
            // InvalidOperationException. So all setters of a block come first and the store into
            // silverTheme comes after, and silverTheme never receives a style that can still change.
            setStyle.Seal();
            silverTheme.month = setStyle;

            // calendar
            setStyle = new Style(typeof(CalendarStyle));
            // A new FontFamily is made in every block that names Tahoma, so the styles share the
            // family name but not the object. The same group of font setters, family, size,
            // stretch, style and weight in that order, opens each CalendarStyle block in this
            // method.
            setStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            // 8d makes the boxed value a double. monthStyle uses 8 while monthHeaderStyle and
            // monthSubHeaderStyle use 11, so cell text in this style is set three units smaller
            // than the month header text.
            setStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            // Foreground gets a fresh SolidColorBrush of Colors.White, an instance held by this
            // style alone, whereas BorderBrush a few setters later is the shared framework
            // Brushes.Gray. Both forms recur through the method; only the Brushes forms are
            // guaranteed to be the same object across styles.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // Thickness with a single argument sets left, top, right and bottom to that value, so
            // Margin 1 and BorderThickness 1 here are 1 on every side. ContentMargin is 0 on every
            // side.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Gray));
            // The same points and colours are also passed for monthRangeStyle, weekRangeStyle and listViewStyle. Because each is
            // written out separately, a change here does not reach those styles.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(1, 1), new Point(0, 0),
                new object[] { Color.FromArgb(255, 255, 255, 255),
                Color.FromArgb(255, 230, 230, 240) })));
            setStyle.Seal();
            silverTheme.monthStyle = setStyle;

            // month header
            setStyle = new Style(typeof(CalendarStyle));
            // monthHeaderStyle is the first block with a bold weight, at size 11. Its Foreground
            // uses Color.FromRgb(64, 64, 64), which fills alpha with 255, so the text colour is an
            // opaque dark grey that many of the later header and item styles repeat.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            // Thickness(0, 0, 1, 1) follows left, top, right, bottom order, so only the right and
            // bottom edges get a 1-unit line. When cells styled this way sit edge to edge, each
            // shared edge gets one line, from the cell on its left or above, rather than two.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // SB is called here and again for FillBrush with the same two points, (0.5, 0) and
            // (0.5, 1), and the same two colours, 240 grey then 192 grey. The two calls are
            // separate, so Background and FillBrush each receive whatever their own call returns,
            // and changing one argument list alone makes the two differ.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.monthHeaderStyle = setStyle;

            // month sub header
            setStyle = new Style(typeof(CalendarStyle));
            // monthSubHeaderStyle repeats monthHeaderStyle's size 11, margins, right-and-bottom
            // gray border, centring and Background arguments. It drops the bold weight, uses black
            // text in place of 64 grey and has no FillBrush setter, so that property keeps
            // whatever value it has without this style.
            setStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.monthSubHeaderStyle = setStyle;

            // month date
            setStyle = new Style(typeof(CellSettings));
            // All three formats are "dd", the two-digit day in .NET custom date format, so day 5
            // becomes "05" whether or not it is the first of a month or year.
            // weekRangeCellSettings and listViewCellSettings give FirstDayOfMonthFormat a
            // different value while keeping "dd" for the other two.
            setStyle.Setters.Add(new Setter(CellSettings.
                FirstDayOfMonthFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                FirstDayOfYearFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                GeneralFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                HeaderPositionProperty, Position.Top));
            // HeaderSize is 0 here against 20 in weekRangeCellSettings and listViewCellSettings,
            // and like the other unsuffixed sizes it boxes as int.
            setStyle.Setters.Add(new Setter(CellSettings.
                HeaderSizeProperty, 0));
            setStyle.Setters.Add(new Setter(CellSettings.
                RotateHeaderProperty, false));
            setStyle.Setters.Add(new Setter(CellSettings.
                ShowTodayProperty, true));
            // todayBrush and todayFillBrush are single instances shared by monthDaySettings, weekRangeCellSettings, listViewCellSettings and timetable. Each
            // style holds the same object, not a copy.
            setStyle.Setters.Add(new Setter(CellSettings.
                TodayBrushProperty, todayBrush));
            setStyle.Setters.Add(new Setter(CellSettings.
                TodayFillBrushProperty, todayFillBrush));
            setStyle.Seal();
            silverTheme.monthDaySettings = setStyle;

            // month non-work date
            setStyle = new Style(typeof(CalendarStyle));
            // monthDaySettingsStyle pairs a zero BorderThickness with a transparent border brush
            // and a transparent background, so no fill or edge of its own is visible. Text is
            // black, size 8 and left-aligned, while the vertical and horizontal alignments stay
            // centred.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            // Color.FromArgb(0, 0, 0, 0) has alpha 0, so it is fully transparent whatever its RGB.
            // Each use in this method wraps it in a new SolidColorBrush rather than sharing one,
            // so changing the transparent value means editing every occurrence.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.monthDaySettingsStyle = setStyle;

            // month non-style day
            setStyle = new Style(typeof(CalendarStyle));
            // monthDaySettingsHeaderStyle is size 10 in 64 grey, centred, with BorderThickness 0
            // and Brushes.Purple as its border brush. With zero width on every side the purple has
            // no edge to paint. The same purple-with-zero-thickness pair appears in
            // monthPaddingDaysStyle, monthPaddingDaysHeaderStyle, weekRangeCellSettingsHeaderStyle
            // and listViewCellSettingsHeaderStyle, so raising any of those thicknesses brings
            // purple into view.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Purple));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.monthDaySettingsHeaderStyle = setStyle;

            // month non-style header
            setStyle = new Style(typeof(CalendarStyle));
            // monthPaddingDaysStyle matches monthDaySettingsStyle in font, size 8, black text,
            // left alignment, zero margins, zero border and transparent background. Its one
            // difference is the border brush, a purple brush of its own where that style has a
            // transparent one.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            // new SolidColorBrush(Colors.Purple) makes a brush used by this style alone, whereas
            // monthDaySettingsHeaderStyle passes the shared framework Brushes.Purple; the colour
            // is the same either way.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Purple)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.monthPaddingDaysStyle = setStyle;

            // month padding day
            setStyle = new Style(typeof(CalendarStyle));
            // monthPaddingDaysHeaderStyle is monthDaySettingsHeaderStyle with only the foreground
            // changed: both use size 10, centred text, zero margins and border with
            // Brushes.Purple, and a transparent background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            // 160 grey is lighter than the 64 grey of ordinary day text in monthDaySettingsHeaderStyle, and that is what
            // sets padding days apart. ShowPaddingDays is on in the month settings, so these cells
            // are drawn.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 160, 160, 160))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Purple));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.monthPaddingDaysHeaderStyle = setStyle;

            // month header week
            setStyle = new Style(typeof(CalendarStyle));
            // monthSelectedElementsStyle fills with an opaque 220 grey and
            // monthSelectedElementsHeaderStyle below with 200, so the header of the pair is darker
            // by 20 on each channel. Both have zero BorderThickness, with a gray brush here and a
            // silver one in the header style.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            // Brushes.Black is the shared framework brush, while the day styles above build new
            // SolidColorBrush(Colors.Black); the colour is the same, only the object sharing
            // differs.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 220,
                    220, 220))));
            setStyle.Seal();
            silverTheme.monthSelectedElementsStyle = setStyle;

            // month header shared
            setStyle = new Style(typeof(CalendarStyle));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 200,
                    200, 200))));
            setStyle.Seal();
            silverTheme.monthSelectedElementsHeaderStyle = setStyle;

            // month range
            setStyle = new Style(typeof(MonthRangeSettings));
            // With NumberOfMonths 4 and MonthsPerRow 2, the four months fill 4 / 2 = 2 rows, which
            // equals VisibleRows 2, and ScrollInterval is also 4, the month count. These numbers
            // are set independently, so changing one leaves the others as they are.
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                HeaderHeightProperty, 24));
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                HeaderStylesProperty, MonthRangeHeaderStyles.Title
                | MonthRangeHeaderStyles.Buttons));
            // MonthSpacing (0, 0, 1, 1) leaves 1 unit to the right and below each month and none
            // to the left or top, the same right-and-bottom pattern the header borders use.
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                MonthSpacingProperty, new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                MonthsPerRowProperty, 2));
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                NumberOfMonthsProperty, 4));
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                ScrollIntervalProperty, 4));
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                TitleFormatProperty, "MMMM yyyy"));
            // The separator has a space on each side. WeekRangeSettings sets the same " - " text
            // twice, for its title separator and its grouped-weekend separator, each in its own
            // setter.
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                TitleSeparatorProperty, " - "));
            setStyle.Setters.Add(new Setter(MonthRangeSettings.
                VisibleRowsProperty, 2));
            setStyle.Seal();
            silverTheme.monthRange = setStyle;

            // month days
            setStyle = new Style(typeof(CalendarStyle));
            // monthRangeStyle copies monthStyle except for two values: Margin is 0 instead of 1,
            // and ContentMargin is (1, 1, 0, 0), 1 unit on left and top, instead of 0 on every
            // side.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(1, 1, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Gray));
            // Same points and colours as the monthStyle background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(1, 1), new Point(0, 0),
                new object[] { Color.FromArgb(255, 255, 255, 255),
                Color.FromArgb(255, 230, 230, 240) })));
            setStyle.Seal();
            silverTheme.monthRangeStyle = setStyle;

            // work month date
            setStyle = new Style(typeof(CalendarStyle));
            // monthRangeHeaderStyle takes monthHeaderStyle's font, colours, right-and-bottom
            // border and both SB argument lists, and changes only Margin, to (1, 1, 1, 0): 1 unit
            // on left, top and right, none at the bottom.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(1, 1, 1, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.monthRangeHeaderStyle = setStyle;

            // week range
            setStyle = new Style(typeof(WeekRangeSettings));
            // TimePeriodHeaderHeight 22 and DayNamesHeaderHeight 18 box as int.
            // ReferenceHeaderHeight 0 further down is set explicitly, so a non-zero default for it
            // does not apply under this style.
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                TimePeriodHeaderHeightProperty, 22));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                DayNamesHeaderHeightProperty, 18));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                DayOfWeekFormatProperty, DayOfWeekFormat.Abbreviated));
            // Only the even-month brush has any opacity: an opaque 225 grey against alpha 0 for
            // the odd one. ListViewSettings sets the same 225 grey for even weeks but passes null,
            // not a transparent brush, for odd weeks.
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                EvenMonthsBrushProperty, new SolidColorBrush(
                    Color.FromArgb(255, 225, 225, 225))));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                GroupWeekendsProperty, true));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                GroupWeekendsTitleSeparatorProperty, " - "));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                OddMonthsBrushProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                ReferenceHeaderHeightProperty, 0));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                ShowDayOfWeekProperty, true));
            // The "WW" text in this title also appears on its own as WeekHeaderFormat further down
            // and in MonthSettings. MMM is the abbreviated month name in .NET custom date format.
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                TitleFormatProperty, "MMM (WW)"));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                TitleSeparatorProperty, " - "));
            // ViewStyle WeekPerRow with VisibleColumns 1 and VisibleRows 5 gives one column and
            // five rows.
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                ViewStyleProperty, WeekRangeViewStyle.WeekPerRow));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                VisibleColumnsProperty, 1));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                VisibleRowsProperty, 5));
            // WeekHeaderPosition takes a MonthWeekHeaderStyle value, the same enum and the same
            // None that MonthSettings uses for WeekHeaderStyle. WeekNumbersHeaderWidth is 16 here
            // against 17 in the month settings, each written separately.
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                WeekHeaderPositionProperty, MonthWeekHeaderStyle.None));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                WeekNumbersHeaderWidthProperty, 16));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                WeekHeaderFormatProperty, "WW"));
            setStyle.Setters.Add(new Setter(WeekRangeSettings.
                RotateWeekHeaderTextsProperty, false));
            setStyle.Seal();
            silverTheme.weekRange = setStyle;

            // week calendar
            setStyle = new Style(typeof(CalendarStyle));
            // Tahoma at size 8 with normal stretch, style and weight matches monthStyle,
            // monthRangeStyle and listViewStyle, so the four base view styles start from the same
            // text settings.
            setStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(1)));
            // Unlike monthStyle, this content margin is on the right and bottom only.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Gray));
            // Same points and colours as the monthStyle background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(1, 1), new Point(0, 0),
                new object[] { Color.FromArgb(255, 255, 255, 255),
                Color.FromArgb(255, 230, 230, 240) })));
            setStyle.Seal();
            silverTheme.weekRangeStyle = setStyle;

            // week calendar header
            setStyle = new Style(typeof(CalendarStyle));
            // weekRangeHeaderStyle has a 1-unit border on every side, unlike monthHeaderStyle's
            // right-and-bottom border, and its Margin (0, 0, 0, -1) has a bottom of -1. With a
            // 1-unit bottom border, that lets the header's bottom line overlap the row below by
            // exactly its own width.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, -1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.weekRangeHeaderStyle = setStyle;

            // week calendar sub header
            setStyle = new Style(typeof(CalendarStyle));
            // weekRangeSubHeaderStyle has a 1-unit gray border on all sides, black text at 11 in
            // normal weight and no FillBrush. weekRangeWeekHeaderStyle below is built from an
            // identical list of setters but as a separate Style, so a change to one does not reach
            // the other.
            setStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.weekRangeSubHeaderStyle = setStyle;

            // week calendar shared
            setStyle = new Style(typeof(CalendarStyle));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.weekRangeWeekHeaderStyle = setStyle;

            // week date
            setStyle = new Style(typeof(CellSettings));
            // "MMM dd" gives the abbreviated month name, a space and the two-digit day, so a
            // first-of-month cell can carry the month name while other cells show "dd" alone.
            // HeaderSize is 20 here where monthDaySettings sets 0.
            setStyle.Setters.Add(new Setter(CellSettings.
                FirstDayOfMonthFormatProperty, "MMM dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                FirstDayOfYearFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                GeneralFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                HeaderPositionProperty, Position.Top));
            setStyle.Setters.Add(new Setter(CellSettings.
                HeaderSizeProperty, 20));
            setStyle.Setters.Add(new Setter(CellSettings.
                RotateHeaderProperty, false));
            setStyle.Setters.Add(new Setter(CellSettings.
                ShowTodayProperty, true));
            setStyle.Setters.Add(new Setter(CellSettings.
                TodayBrushProperty, todayBrush));
            setStyle.Setters.Add(new Setter(CellSettings.
                TodayFillBrushProperty, todayFillBrush));
            setStyle.Seal();
            silverTheme.weekRangeCellSettings = setStyle;

            // week date left
            setStyle = new Style(typeof(CalendarStyle));
            // weekRangeCellSettingsStyle is size 8, black, left-aligned text with a 1-unit silver
            // border on every side and a transparent background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // Right and bottom are -1 against a border of 1 on every side, so those two sides can
            // each reach one border width into the neighbouring cell. The week non-work date style
            // weekRangeSelectedElementsStyle uses the same margin.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, -1, -1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.weekRangeCellSettingsStyle = setStyle;

            // week date bottom
            setStyle = new Style(typeof(CalendarStyle));
            // weekRangeCellSettingsHeaderStyle aligns top and right rather than centre, and
            // ContentMargin (0, 0, 2, 0) adds 2 units on the right only, so right-aligned text
            // stays that far off the right edge. Its background is an opaque 210 grey.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0, 0, 2, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Purple));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Top));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Right));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 210, 210, 210))));
            setStyle.Seal();
            silverTheme.weekRangeCellSettingsHeaderStyle = setStyle;

            // week non-work date
            setStyle = new Style(typeof(CalendarStyle));
            // weekRangeSelectedElementsStyle uses the shared black brush for text, centred
            // alignment, a 1-unit gray border and an opaque 220 grey fill, the same grey as
            // monthSelectedElementsStyle and listViewSelectedElementsStyle, each in its own brush.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            // This is the same negative right and bottom margin as weekRangeCellSettingsStyle, against a 1-unit border.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, -1, -1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 220,
                    220, 220))));
            setStyle.Seal();
            silverTheme.weekRangeSelectedElementsStyle = setStyle;

            // week non-work date bottom
            setStyle = new Style(typeof(CalendarStyle));
            // weekRangeSelectedElementsHeaderStyle follows weekRangeCellSettingsHeaderStyle's
            // layout, with top-right alignment, ContentMargin (0, 0, 2, 0), zero border and size
            // 10 in 64 grey, but fills with 200 grey and names a silver border brush instead of
            // purple.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0, 0, 2, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Top));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Right));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 200,
                    200, 200))));
            setStyle.Seal();
            silverTheme.weekRangeSelectedElementsHeaderStyle = setStyle;

            // list view
            setStyle = new Style(typeof(ListViewSettings));
            // CellUnits Day with NumberOfCells 14 and VisibleCells 7 below means 14 day cells,
            // twice the 7 visible at once. ScrollStep is 1.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                CellUnitsProperty, TimeUnit.Day));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                EnableSnappingProperty, false));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                EnableVirtualItemSpaceProperty, false));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                EvenWeeksBrushProperty, new SolidColorBrush(
                    Color.FromArgb(255, 225, 225, 225))));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                FreeDragProperty, false));
            // GroupHeaderSize is 24 while ShowGroupHeader below is false; the size setter stays in
            // the style either way.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                GroupHeaderSizeProperty, 24));
            // Header and HeaderPerCell are two flags joined with |, as the header flags in
            // MonthSettings and MonthRangeSettings are.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                HeaderStylesProperty, ListViewHeaderStyles.Header
                | ListViewHeaderStyles.HeaderPerCell));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                ItemOrientationProperty, Orientation.Horizontal));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                NumberOfCellsProperty, 14));
            // null is a valid setter value, and a style setter holding null outranks the
            // property's default just as any other value would, so under this style OddWeeksBrush
            // is null rather than left at its default. EvenWeeksBrush above is an opaque 225 grey.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                OddWeeksBrushProperty, null));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                OrientationProperty, Orientation.Horizontal));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                RotateHeaderTextsProperty, false));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                RotateGroupHeaderTextsProperty, true));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                ScrollStepProperty, 1));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                ShowGroupHeaderProperty, false));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                ShowNavigationButtonsProperty, false));
            // SnapUnit Second and SnapUnitCount 1 are set while EnableSnapping above is false.
            // TimetableSettings sets the same three values.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                SnapUnitProperty, TimeUnit.Second));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                SnapUnitCountProperty, 1));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                TotalLaneCountProperty, 0));
            // "D" is a single-letter, standard format string, which in .NET date formatting
            // selects the culture's long date pattern rather than a custom pattern, so the title's
            // layout follows the current culture.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                TitleFormatProperty, "D"));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                VisibleCellsProperty, 7));
            // HeaderSize 36 and GroupHeaderSize 24 both box as int. VisibleColumns 1 matches the
            // value in WeekRangeSettings.
            setStyle.Setters.Add(new Setter(ListViewSettings.
                HeaderSizeProperty, 36));
            setStyle.Setters.Add(new Setter(ListViewSettings.
                VisibleColumnsProperty, 1));
            setStyle.Seal();
            silverTheme.listView = setStyle;

            // list normal
            setStyle = new Style(typeof(CalendarStyle));
            // listViewStyle matches monthStyle in size 8, Margin 1, 1-unit gray border and SB
            // arguments, but uses the shared Brushes.Black for text where monthStyle has a white
            // brush. Thickness(0, 0, 0, 0) for ContentMargin equals Thickness(0).
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0, 0, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Gray));
            // Same points and colours as the monthStyle background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(1, 1), new Point(0, 0),
                new object[] { Color.FromArgb(255, 255, 255, 255),
                Color.FromArgb(255, 230, 230, 240) })));
            setStyle.Seal();
            silverTheme.listViewStyle = setStyle;

            // list header
            setStyle = new Style(typeof(CalendarStyle));
            // listViewHeaderStyle is bold at 10, with ContentMargin (1, 1, 0, 0) and a
            // right-and-bottom gray border, and sets Background and FillBrush through two SB calls
            // with the (0.5, 0) to (0.5, 1) points and the 240 and 192 greys.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(1, 1, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.listViewHeaderStyle = setStyle;

            // list sub header
            setStyle = new Style(typeof(CalendarStyle));
            // listViewSubHeaderStyle matches listViewHeaderStyle in size, margins and borders, but
            // is normal weight, black, and has a plain opaque 211 grey background with no
            // FillBrush. timetableSubHeaderStyle uses the same 211 grey.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(1, 1, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 211, 211, 211))));
            setStyle.Seal();
            silverTheme.listViewSubHeaderStyle = setStyle;

            // list non-work day
            setStyle = new Style(typeof(CalendarStyle));
            // listViewGroupHeaderStyle matches listViewSubHeaderStyle except for the background,
            // which goes through SB with the 240 and 192 greys instead of a solid 211.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(1, 1, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.listViewGroupHeaderStyle = setStyle;

            // list date
            setStyle = new Style(typeof(CellSettings));
            setStyle.Setters.Add(new Setter(CellSettings.
                FirstDayOfMonthFormatProperty, LZJ.J(22844)));
            // FirstDayOfYearFormat and GeneralFormat keep "dd" as in the other two CellSettings
            // blocks, and HeaderSize is 20 as in weekRangeCellSettings.
            setStyle.Setters.Add(new Setter(CellSettings.
                FirstDayOfYearFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                GeneralFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(CellSettings.
                HeaderPositionProperty, Position.Top));
            setStyle.Setters.Add(new Setter(CellSettings.
                HeaderSizeProperty, 20));
            setStyle.Setters.Add(new Setter(CellSettings.
                RotateHeaderProperty, false));
            setStyle.Setters.Add(new Setter(CellSettings.
                ShowTodayProperty, true));
            setStyle.Setters.Add(new Setter(CellSettings.
                TodayBrushProperty, todayBrush));
            setStyle.Setters.Add(new Setter(CellSettings.
                TodayFillBrushProperty, todayFillBrush));
            setStyle.Seal();
            silverTheme.listViewCellSettings = setStyle;

            // list date left
            setStyle = new Style(typeof(CalendarStyle));
            // listViewCellSettingsStyle is size 8, black, left-aligned, with a right-and-bottom
            // silver border and a transparent background. Its Margin is zero on every side, where
            // weekRangeCellSettingsStyle has (0, 0, -1, -1) with a border on all four sides.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.listViewCellSettingsStyle = setStyle;

            // list date bottom
            setStyle = new Style(typeof(CalendarStyle));
            // listViewCellSettingsHeaderStyle keeps centred alignment and no content inset, unlike
            // the top-right layout and 2-unit right inset of weekRangeCellSettingsHeaderStyle, but
            // shares its 210 grey background and zero-width purple border.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Purple));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 210, 210, 210))));
            setStyle.Seal();
            silverTheme.listViewCellSettingsHeaderStyle = setStyle;

            // list non-work date
            setStyle = new Style(typeof(CalendarStyle));
            // Margin (-1, -1, 0, 0) extends the left and top edges outward by one unit, the mirror
            // of the (0, 0, -1, -1) in weekRangeSelectedElementsStyle. With a 1-unit border on
            // every side, the left and top lines can land over a neighbour's edge.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(-1, -1, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 220,
                    220, 220))));
            setStyle.Seal();
            silverTheme.listViewSelectedElementsStyle = setStyle;

            // list non-work date bottom
            setStyle = new Style(typeof(CalendarStyle));
            // listViewSelectedElementsHeaderStyle has a 200 grey fill, zero border width with a
            // silver brush, and centred text at 10 in 64 grey, the same values as
            // weekRangeSelectedElementsHeaderStyle apart from that style's top-right alignment and
            // right inset.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 200,
                    200, 200))));
            setStyle.Seal();
            silverTheme.listViewSelectedElementsHeaderStyle = setStyle;

            // week time table
            setStyle = new Style(typeof(TimetableSettings));
            // EnableCollisions and EnableDayItems are on. StartTime 0 and EndTime 1440 further
            // down box as int, while the work-time bounds near the end are TimeSpan values.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                EnableCollisionsProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                EnableDayItemsProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                EnableSnappingProperty, false));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                EndTimeProperty, 1440));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ExpandActiveItemOnProperty, ItemAction.None));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                GeneralFormatProperty, "dd"));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                GroupHoursProperty, true));
            // "dd/MM/yy" is day, month and two-digit year. In .NET custom date formatting "/"
            // stands for the culture's date separator rather than a literal slash, so the
            // separator shown can change with culture.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                HeaderDateFormatProperty, "dd/MM/yy"));
            setStyle.Setters.Add(new Setter(TimetableSettings.FJ,
                new SolidColorBrush(Color.FromArgb(255, 186, 85, 211))));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ItemOffsetProperty, 0));
            // MaxAllDayItems 4, ItemOffset 0 above and MinItemSize 15 below box as int.
            // ResourceViewSettings also sets MinItemSize to 15, in its own setter.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                MaxAllDayItemsProperty, 4));
            setStyle.Setters.Add(new Setter(TimetableSettings.NJ, 20));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                MinItemSizeProperty, 15));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                MinuteFormatProperty, MinuteFormat.LeadingZero));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                NowBrushProperty, todayBrush));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                NowFillBrushProperty, todayFillBrush));
            // Orientation is Vertical, and RotateHeaderTexts and RotateTimelineTexts below are
            // both true; these three setters are independent, so changing the orientation does not
            // flip the rotation flags.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                OrientationProperty, Orientation.Vertical));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ReverseGroupingProperty, false));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                RotateHeaderTextsProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                RotateTimelineTextsProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ScrollStepProperty, 1));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                SecondTimelineOffsetProperty, 1));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                SecondTimelinePositionProperty, Alignment.None));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                SelectWholeDayOnHeaderClickProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowAMProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowCurrentTimeProperty, false));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowDayHeaderProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.BJ,
                false));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowItemSpansProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowMinutesInHourHeadersProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.GJ,
                false));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowNavigationButtonsProperty, false));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowPaddingProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ShowWorkTimeProperty, true));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                SnapUnitProperty, TimeUnit.Second));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                SnapUnitCountProperty, 1));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                StartTimeProperty, 0));
            // TwelveHourFormat and ShowAM are both true, and MinuteFormat above is LeadingZero.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                TwelveHourFormatProperty, true));
            // WorkTimeStart is TimeSpan.FromHours(8) and WorkTimeEnd TimeSpan.FromHours(17), a
            // span of 17 - 8 = 9 hours. The end is added before the start; setters of one style
            // are independent entries, so their order in the collection does not pair them.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                WorkTimeEndProperty, System.TimeSpan.FromHours(17)));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                WorkTimeStartProperty, System.TimeSpan.FromHours(8)));
            // The sizes from here to the end of the block box as int. MainHeaderSize and
            // SubHeaderSize are both 24, the same number as MonthRangeSettings.HeaderHeight and
            // ListViewSettings.GroupHeaderSize.
            setStyle.Setters.Add(new Setter(TimetableSettings.
                CellSizeProperty, 25));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                ColumnBandSizeProperty, 4));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                DayHeaderMinSizeProperty, 20));
            setStyle.Setters.Add(new Setter(TimetableSettings.AJ,
                20));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                MainHeaderSizeProperty, 24));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                SubHeaderSizeProperty, 24));
            setStyle.Setters.Add(new Setter(TimetableSettings.
                TimelineSizeProperty, 45));
            setStyle.Seal();
            silverTheme.timetable = setStyle;

            // week time day date
            setStyle = new Style(typeof(CalendarStyle));
            // timetableStyle is size 8, black, centred, with a 1-unit silver border and a solid
            // 240 grey background; 240 grey is also the first colour passed to SB in the header
            // styles.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Silver));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(
                    Color.FromArgb(255, 240, 240, 240))));
            setStyle.Seal();
            silverTheme.timetableStyle = setStyle;

            // week time day header
            setStyle = new Style(typeof(CalendarStyle));
            // timetableHeaderStyle is bold at 10 in 64 grey with a right-and-bottom gray border,
            // and sets Background and FillBrush through two SB calls with the (0.5, 0) to (0.5, 1)
            // points and the 240 and 192 greys.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Seal();
            silverTheme.timetableHeaderStyle = setStyle;

            // week time day cell
            setStyle = new Style(typeof(CalendarStyle));
            // timetableSubHeaderStyle insets content by 2 on every side, has zero border width,
            // and fills with solid 211 grey behind black text at 10.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(2)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 211, 211, 211))));
            setStyle.Seal();
            silverTheme.timetableSubHeaderStyle = setStyle;

            // week time day sub header
            setStyle = new Style(typeof(CalendarStyle));
            // Unlike the header blocks, the SB points here are (0, 0.5) and (1, 0.5), which differ
            // in x rather than y. resourceViewCalendarStyle's FillBrush and
            // resourceViewHeaderStyle's Background use the same pair. LineBrush is a gray brush
            // held by this style alone.
            setStyle.Setters.Add(new Setter(CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 9d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(2)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0, 0.5), new Point(1, 0.5),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Seal();
            silverTheme.timetableTimelineStyle = setStyle;

            // week time hour
            setStyle = new Style(typeof(CalendarStyle));
            // timetableWorkTimeCellStyle switches the family to Courier New at 11, with white
            // text, a 1-unit silver border and a transparent background. timetableCellStyle below
            // keeps Courier New but at 8, black, left-aligned, with a 240 grey background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Courier New")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 11d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.White)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.timetableWorkTimeCellStyle = setStyle;

            // week time minute
            setStyle = new Style(typeof(CalendarStyle));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Courier New")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0, 0, 0, 0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
            setStyle.Seal();
            silverTheme.timetableCellStyle = setStyle;

            // translucent cell
            Color shadeColor = Color.FromArgb(120, 200, 200, 200);
            // timetableSelectedElementsStyle is size 8 in the shared black brush, centred, with a
            // 1-unit gray border on all sides and the translucent shadeColor fill.
            setStyle = new Style(typeof(CalendarStyle));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            // Alpha 120 is 120/255, about 0.47 opacity. Color is a struct, so timetableSelectedElementsStyle and resourceViewSelectedElementsStyle each wrap
            // their own copy of shadeColor in a separate brush, and changing its one declaration
            // restyles both.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(shadeColor)));
            setStyle.Seal();
            silverTheme.timetableSelectedElementsStyle = setStyle;

            // resources
            setStyle = new Style(typeof(ResourceViewSettings));
            // EnableSnapping is true here, unlike TimetableSettings and ListViewSettings, with
            // SnapUnit Day and SnapUnitCount 1. ExpandActiveItemOn None matches TimetableSettings.
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                EnableSnappingProperty, true));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                ExpandableRowsProperty, true));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                ExpandActiveItemOnProperty, ItemAction.None));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                P, LineStyle.Dotted));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                GroupRowHeaderProperty, true));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                SnapUnitCountProperty, 1));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                SnapUnitProperty, TimeUnit.Day));
            // Timelines is 2 and ViewStyle is Lanes. TickSize 7, CellSize 50, LaneSize 26,
            // MinItemSize 15, RowHeaderSize 80 and VisibleRows 1 follow, all boxed as int.
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                TimelinesProperty, 2));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                ViewStyleProperty, ResourceViewStyle.Lanes));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                TickSizeProperty, 7));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                CellSizeProperty, 50));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                LaneSizeProperty, 26));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                MinItemSizeProperty, 15));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                RowHeaderSizeProperty, 80));
            setStyle.Setters.Add(new Setter(ResourceViewSettings.
                VisibleRowsProperty, 1));
            setStyle.Seal();
            silverTheme.resourceView = setStyle;

            // resources header
            setStyle = new Style(typeof(CalendarStyle));
            // resourceViewCalendarStyle mixes two kinds of fill: Background is a solid 240 grey
            // while FillBrush goes through SB with the (0, 0.5) to (1, 0.5) points. LineBrush is
            // gray, and the 1-unit border uses the shared Brushes.Silver.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Silver));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 240, 240, 240))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0, 0.5), new Point(1, 0.5),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Seal();
            silverTheme.resourceViewCalendarStyle = setStyle;

            // resources sub header
            setStyle = new Style(typeof(CalendarStyle));
            // resourceViewHeaderStyle is size 9 in 64 grey with a 2-unit content inset and a
            // right-and-bottom gray border; it uses SB for Background only and sets no FillBrush.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 9d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(2)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0, 0.5), new Point(1, 0.5),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Seal();
            silverTheme.resourceViewHeaderStyle = setStyle;

            // resources normal cell
            setStyle = new Style(typeof(CalendarStyle));
            // resourceViewCellStyle uses Courier New at 8 with left-aligned black text and an
            // opaque 240 grey background.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Courier New")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            // Lines go on the left and bottom only, where the header styles use right and bottom.
            // The non-work cell style resourceViewWeekendStyle uses the same sides.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1, 0, 0, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 240, 240,
                240))));
            setStyle.Seal();
            silverTheme.resourceViewCellStyle = setStyle;

            // resources non-work cell
            setStyle = new Style(typeof(CalendarStyle));
            // resourceViewWeekendStyle repeats resourceViewCellStyle's font, alignment, margins
            // and left-and-bottom silver border exactly; the background is the one difference,
            // transparent here instead of 240 grey.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Courier New")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Colors.Black)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1, 0, 0, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Silver)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));
            setStyle.Seal();
            silverTheme.resourceViewWeekendStyle = setStyle;

            // resources now cell
            setStyle = new Style(typeof(CalendarStyle));
            // resourceViewSelectedElementsStyle returns to Tahoma at 8 with zero border width and
            // centred text, unlike the two Courier New cell styles before it.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 8d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                Brushes.Black));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            // This takes the same shadeColor as timetableSelectedElementsStyle, in its own brush.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(shadeColor)));
            setStyle.Seal();
            silverTheme.resourceViewSelectedElementsStyle = setStyle;

            // time line
            setStyle = new Style(typeof(TimelineSettings));
            // "yy" is the two-digit year in .NET custom date format, set alongside Unit Year and
            // UnitCount 1. The three TimelineSettings blocks differ only in Format and Unit; the
            // brushes, ShowCurrentTime true, Size 24 and UnitCount 1 are the same in each.
            setStyle.Setters.Add(new Setter(TimelineSettings.
                FormatProperty, "yy"));
            // resourceViewTopTimelineSettings, resourceViewMiddleTimelineSettings and resourceViewBottomTimelineSettings all receive these same nowBrush and nowFillBrush instances, so a
            // change to either brush affects every timeline at once.
            setStyle.Setters.Add(new Setter(TimelineSettings.
                NowBrushProperty, nowBrush));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                NowFillBrushProperty, nowFillBrush));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                ShowCurrentTimeProperty, true));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                SizeProperty, 24));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                UnitProperty, TimeUnit.Year));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                UnitCountProperty, 1));
            setStyle.Seal();
            silverTheme.resourceViewTopTimelineSettings = setStyle;

            // year date
            setStyle = new Style(typeof(CalendarStyle));
            // resourceViewTopTimelineSettingsStyle is bold 10 in 64 grey, left-aligned
            // horizontally with a 3-unit content inset, a right-and-bottom gray border, SB for
            // both Background and FillBrush, and the shared Brushes.Gray as LineBrush.
            // resourceViewMiddleTimelineSettingsStyle and resourceViewBottomTimelineSettingsStyle
            // are built from an identical setter list as separate Style objects.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(3)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Brushes.Gray));
            setStyle.Seal();
            silverTheme.resourceViewTopTimelineSettingsStyle = setStyle;

            // month time line
            setStyle = new Style(typeof(TimelineSettings));
            // "MM" is the two-digit month, so month 3 becomes "03", set alongside Unit Month.
            setStyle.Setters.Add(new Setter(TimelineSettings.
                FormatProperty, "MM"));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                NowBrushProperty, nowBrush));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                NowFillBrushProperty, nowFillBrush));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                ShowCurrentTimeProperty, true));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                SizeProperty, 24));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                UnitProperty, TimeUnit.Month));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                UnitCountProperty, 1));
            setStyle.Seal();
            silverTheme.resourceViewMiddleTimelineSettings = setStyle;

            // month date
            setStyle = new Style(typeof(CalendarStyle));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(3)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Brushes.Gray));
            setStyle.Seal();
            silverTheme.resourceViewMiddleTimelineSettingsStyle = setStyle;

            // day time line
            setStyle = new Style(typeof(TimelineSettings));
            // "dddd dd/MM/yyyy" is the full weekday name, a space, then day, month and four-digit
            // year, with each "/" again standing for the culture's date separator.
            setStyle.Setters.Add(new Setter(TimelineSettings.
                FormatProperty, "dddd dd/MM/yyyy"));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                NowBrushProperty, nowBrush));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                NowFillBrushProperty, nowFillBrush));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                ShowCurrentTimeProperty, true));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                SizeProperty, 24));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                UnitProperty, TimeUnit.Day));
            setStyle.Setters.Add(new Setter(TimelineSettings.
                UnitCountProperty, 1));
            setStyle.Seal();
            silverTheme.resourceViewBottomTimelineSettings = setStyle;

            // day date
            setStyle = new Style(typeof(CalendarStyle));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 10d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(3)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(0, 0, 1, 1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Colors.Gray)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Left));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 240),
                    Color.FromArgb(255, 192, 192, 192) })));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Brushes.Gray));
            setStyle.Seal();
            silverTheme.resourceViewBottomTimelineSettingsStyle = setStyle;

            // item
            setStyle = new Style(typeof(ItemSettings));
            // This block sets only flags and sizes, no brushes. MoveBandSize and ResizeBandSize
            // are both 5, HeaderSize 20 and Size 18 box as int, and Padding is Thickness(2), 2
            // units on all sides.
            setStyle.Setters.Add(new Setter(ItemSettings.
                CapIncompleteSegmentsProperty, false));
            setStyle.Setters.Add(new Setter(ItemSettings.
                W, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ItemsVisibleProperty, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                V, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ShowContinuationArrowsProperty, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ShowItemEffectProperty, false));
            setStyle.Setters.Add(new Setter(ItemSettings.
                HeaderSizeProperty, 20));
            setStyle.Setters.Add(new Setter(ItemSettings.
                MoveBandSizeProperty, 5));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ResizeBandSizeProperty, 5));
            setStyle.Setters.Add(new Setter(ItemSettings.
                PaddingProperty, new Thickness(2)));
            setStyle.Setters.Add(new Setter(ItemSettings.
                SizeProperty, 18));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ShowMoreItemsCueProperty, false));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ShowRecurrenceExceptionIconsProperty, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ShowRecurrenceIconsProperty, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                ShowReminderIconsProperty, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                UseExtendedStylesProperty, true));
            setStyle.Setters.Add(new Setter(ItemSettings.
                J, true));
            setStyle.Seal();
            silverTheme.item = setStyle;

            // item month
            setStyle = new Style(typeof(CalendarStyle));
            // itemStyle is bold at 9 in 64 grey. It sets BorderBrush to the shared gray and then
            // the four per-side border brushes, two white and two gray, so the right and bottom
            // per-side brushes repeat the general border colour.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 9d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Gray));
            // White left and top edges against gray right and bottom edges give each item a
            // raised, bevelled look. itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle use the same split of light top-left and darker
            // bottom-right.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LeftBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TopBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.RightBorderBrushProperty,
                Brushes.Gray));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BottomBorderBrushProperty,
                Brushes.Gray));
            // Background goes through SB with two bluish greys, (230, 230, 240) and (190, 190,
            // 200): each has its blue channel 10 above red and green, the same split as the shadow
            // colour at the top.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 230, 230, 240),
                    Color.FromArgb(255, 190, 190, 200) })));
            // FillBrush is a solid 190 grey, the same as the red and green channels of the darker
            // background colour just above.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 190,
                    190, 190))));
            // Colors.Gray is (128, 128, 128). The two colours passed differ only in alpha, 255
            // then 0, and the final argument is 0. itemSelectedItemStyle passes the same three
            // arguments in its own call.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Utilities.CreateGradient(
                Color.FromArgb(255, Colors.Gray.R, Colors.Gray.G,
                    Colors.Gray.B),
                Color.FromArgb(0, Colors.Gray.R, Colors.Gray.G,
                    Colors.Gray.B),
                0)));
            // This is the same frozen shadow instance that itemSelectedItemStyle, itemPointedItemStyle and itemPointedSelectedItemStyle receive.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.EffectProperty, itemShadowEffect));

            // Seal follows the Effect setter, which is the last setter in each of the four item
            // blocks.
            setStyle.Seal();
            silverTheme.itemStyle = setStyle;

            // week item
            setStyle = new Style(typeof(CalendarStyle));
            // itemSelectedItemStyle matches itemStyle in font, borders, per-side brushes, line
            // brush arguments and shadow, and differs only in its fills: a solid 240 grey
            // background instead of the SB call, and a 200 grey fill instead of 190.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 9d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                Brushes.Gray));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LeftBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TopBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.RightBorderBrushProperty,
                Brushes.Gray));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BottomBorderBrushProperty,
                Brushes.Gray));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 240, 240,
                    240))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 200, 200,
                    200))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Utilities.CreateGradient(
                Color.FromArgb(255, Colors.Gray.R, Colors.Gray.G,
                    Colors.Gray.B),
                Color.FromArgb(0, Colors.Gray.R, Colors.Gray.G,
                    Colors.Gray.B),
                0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.EffectProperty, itemShadowEffect));
            setStyle.Seal();
            silverTheme.itemSelectedItemStyle = setStyle;

            // week item
            setStyle = new Style(typeof(CalendarStyle));
            // itemPointedItemStyle darkens its gray edges to (144, 144, 144), with a separate
            // brush for each of BorderBrush, RightBorderBrush and BottomBorderBrush, while left
            // and top stay Brushes.White. 144 is 16 above the 128 of Colors.Gray in the two item
            // styles before it.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 9d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 144, 144,
                    144))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LeftBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TopBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.RightBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 144, 144,
                    144))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BottomBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 144, 144,
                    144))));
            // Background goes through SB with (240, 240, 250) and (200, 200, 215); the blue
            // channel is 10 and then 15 above the other two.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                SB(new Point(0.5, 0), new Point(0.5, 1),
                    new object[] { Color.FromArgb(255, 240, 240, 250),
                    Color.FromArgb(255, 200, 200, 215) })));
            // The fill comes from CreateSolidBrush with a 200 grey, and itemPointedSelectedItemStyle does the same with 210. itemStyle and itemSelectedItemStyle use
            // a plain SolidColorBrush for their fill instead.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                CreateSolidBrush(Color.FromArgb(255, 200, 200, 200))));
            // LineBrush uses 144 grey at alpha 255 then 0, the same grey as this style's borders
            // instead of Colors.Gray.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Utilities.CreateGradient(
                Color.FromArgb(255, 144, 144, 144),
                Color.FromArgb(0, 144, 144, 144),
                0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.EffectProperty, itemShadowEffect));
            setStyle.Seal();
            silverTheme.itemPointedItemStyle = setStyle;

            // day item
            setStyle = new Style(typeof(CalendarStyle));
            // itemPointedSelectedItemStyle keeps itemPointedItemStyle's font, 144 grey borders,
            // line brush arguments and shadow, and changes the fills to a solid 250 grey
            // background and a 210 grey value through CreateSolidBrush.
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontFamilyProperty,
                new FontFamily("Tahoma")));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontSizeProperty, 9d));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStretchProperty,
                FontStretches.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontStyleProperty,
                FontStyles.Normal));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FontWeightProperty,
                FontWeights.Bold));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ForegroundProperty,
                new SolidColorBrush(Color.FromRgb(64, 64, 64))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TextAlignmentProperty,
                TextAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.VerticalAlignmentProperty,
                VerticalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.HorizontalAlignmentProperty,
                HorizontalAlignment.Center));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.MarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.ContentMarginProperty,
                new Thickness(0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderThicknessProperty,
                new Thickness(1)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 144, 144,
                    144))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LeftBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.TopBorderBrushProperty,
                Brushes.White));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.RightBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 144, 144,
                    144))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BottomBorderBrushProperty,
                new SolidColorBrush(Color.FromArgb(255, 144, 144,
                    144))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.BackgroundProperty,
                new SolidColorBrush(Color.FromArgb(255, 250, 250,
                    250))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.FillBrushProperty,
                CreateSolidBrush(Color.FromArgb(255, 210, 210, 210))));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.LineBrushProperty,
                Utilities.CreateGradient(
                Color.FromArgb(255, 144, 144, 144),
                Color.FromArgb(0, 144, 144, 144),
                0)));
            setStyle.Setters.Add(new Setter(
                CalendarStyle.EffectProperty, itemShadowEffect));
            setStyle.Seal();
            // This is the last store, so once it runs every slot this method writes holds a sealed
            // style from the current call.
            silverTheme.itemPointedSelectedItemStyle = setStyle;
        }
    }
}
