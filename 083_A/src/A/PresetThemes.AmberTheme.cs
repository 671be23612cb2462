/*
 * Builds the amber preset theme: one static method fills a new PresetThemes instance with sealed
 * WPF Style objects. It first fixes four font sizes, one font family, the solid brushes and two
 * gradient fills as locals. It then works through the month, month range, week range, list view,
 * timetable, item and resource view areas. Each block creates a Style for one target type, adds
 * Setters that read the shared locals, seals the Style and stores it in a member of amberTheme.
 * The local named style is rebound for every block, so each member gets its own Style, while the
 * brushes and the font family are shared by reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    internal sealed partial class PresetThemes : CalendarTheme
    {
        /// <summary>
        /// Private and static, so it can only be called from within PresetThemes, in this file or
        /// in another part of the partial class. It takes no arguments and returns nothing; its
        /// whole result is the state left in amberTheme, so a caller must run it before reading any
        /// of the members it fills. No member of amberTheme is read back during the build. The
        /// blocks below therefore depend on the shared locals but not on each other, and their
        /// order could change without changing the result.
        /// </summary>
        private static void CreateAmberTheme()
        {
            // Every later statement assigns through amberTheme, so this must run before any style is
            // stored. Running the method again replaces the instance and rebuilds every style from
            // scratch, not just the ones that changed.
            amberTheme = new PresetThemes();

            // Size 12 for body and cell text: the month, week range, list view and timetable
            // bodies and cells, padding days, resource view cells, selections and all four item
            // styles. The double is boxed into each Setter when that Setter is constructed, so
            // every style holds its own copy. Reassigning this local between two blocks would
            // leave the earlier styles at 12 and give the later ones the new size.
            double normalFontSize = 12.0;
            // Size 13 for the sub-header styles with accentBrush text, the bottom-rule header
            // strips, the padding-days header and the amber header strips. With 12, 16 and 18 it
            // completes the four sizes this method uses, in the order 12, 13, 16, 18.
            double headerFontSize = 13.0;
            // Size 16 for the main light gray header styles, the timetable header and timeline
            // styles and the three left-aligned resource-view timeline styles. Only the month
            // range header goes larger, to titleFontSize.
            double largeFontSize = 16.0;
            // Used by one style only, the one stored in amberTheme.monthRangeHeaderStyle; every other style takes 12, 13 or
            // 16.
            double titleFontSize = 18.0;

            // One FontFamily object goes to the FontFamily setter of each CalendarStyle built
            // below, so changing the family here changes it for all of them at once. The family
            // name is whatever LZJ.J returns for its integer argument; nothing in this method
            // inspects that name.
            System.Windows.Media.FontFamily fontFamily = new System.Windows.Media.FontFamily(LZJ.J(22653));

            // White for backgrounds and fills. highlightTextBrush has the same 255, 255, 255
            // colour but is a separate object used only as a foreground, so the white behind
            // content and the white of highlighted text can be changed independently.
            System.Windows.Media.Brush whiteBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            // Black (0, 0, 0), the default foreground. A style switches to accentBrush, grayBrush
            // or highlightTextBrush only where its text needs another colour.
            System.Windows.Media.Brush textBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            // Light gray (240 on each channel). It is the background and fill of the large-font
            // and title header styles and of the timetable header and timeline styles. In the top
            // and middle resource-view timeline styles it is also the line brush.
            System.Windows.Media.Brush lightGrayBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(240, 240, 240));
            // Used only by the style stored in amberTheme.itemStyle, as both background and fill.
            System.Windows.Media.Brush cyanBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(0, 207, 255));
            // Amber (255, 193, 7). It is the background, line and fill of the opaque
            // selected-element styles, the background and fill of the selected and pointed item
            // styles, and the now brush through the nowBrush alias. Two later blocks cast it to
            // SolidColorBrush to copy its channels into translucent brushes, so CreateSolidBrush
            // must keep returning that type for those casts to succeed.
            System.Windows.Media.Brush amberBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(255, 193, 7));
            // Foreground for text drawn on amber or translucent amber: the selected-element styles
            // and the selected and pointed-selected item styles.
            System.Windows.Media.Brush highlightTextBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            // Blue accent (0, 122, 204). It is the foreground of the sub-header and week header
            // styles, and the border and line colour of the default and selected item styles.
            // accentColor below repeats the same three channels as a Color; editing only one of
            // the two makes the now-time gradients drift away from this brush.
            System.Windows.Media.Brush accentBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(0, 122, 204));
            // Appears only as the border and line colour of the styles stored in amberTheme.itemPointedItemStyle and amberTheme.itemPointedSelectedItemStyle.
            System.Windows.Media.Brush darkGrayBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(60, 60, 60));

            // Light gray border colour (211 on each channel), used for the five border brushes of
            // nearly every CalendarStyle and for most line brushes. Where a style's
            // BorderThickness is 0 on a side, the brush for that side is set but has no width to
            // draw.
            System.Windows.Media.Brush borderBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(211, 211, 211));
            // The foreground of only two styles, those stored in amberTheme.monthPaddingDaysStyle and amberTheme.monthPaddingDaysHeaderStyle.
            System.Windows.Media.Brush grayBrush = CreateSolidBrush(System.Windows.Media.Color.FromRgb(128, 128, 128));

            // Held as a Color rather than a Brush because the two gradients need its R, G and B
            // bytes to rebuild it with alpha values of their own. Nothing else in the method reads
            // it.
            System.Windows.Media.Color accentColor = System.Windows.Media.Color.FromRgb(0, 122, 204);

            // Both gradient stops use the accent channels. The first has alpha 0, fully
            // transparent; the second has alpha 130, and 130 / 255 is about 51 percent opaque. The
            // final argument, 90.0, is the only difference from horizontalNowFillBrush. This brush
            // is read once, as the NowFillBrush of the timetable settings, whose Orientation is
            // Vertical.
            System.Windows.Media.Brush verticalNowFillBrush = Utilities.CreateGradient(System.Windows.Media.Color.FromArgb(0, accentColor.R, accentColor.G, accentColor.B), System.Windows.Media.Color.FromArgb(130, accentColor.R, accentColor.G, accentColor.B), 90.0);
            // An alias, not a copy: nowBrush and amberBrush refer to the same object. The
            // timetable settings and the top, middle and bottom resource-view timeline settings
            // all receive it as NowBrush, so their NowBrush always equals the amber used for
            // highlights.
            System.Windows.Media.Brush nowBrush = amberBrush;
            // Same two stops as verticalNowFillBrush, alpha 0 to 130 of the accent colour, with
            // 0.0 as the final argument. The top, middle and bottom resource-view timeline
            // settings all take it as their NowFillBrush, so one brush object serves all three.
            System.Windows.Media.Brush horizontalNowFillBrush = Utilities.CreateGradient(System.Windows.Media.Color.FromArgb(0, accentColor.R, accentColor.G, accentColor.B), System.Windows.Media.Color.FromArgb(130, accentColor.R, accentColor.G, accentColor.B), 0.0);

            // Month view settings. This Style targets MonthSettings rather than CalendarStyle, so
            // it holds no fonts or brushes, only header flags, sizes, counts and format strings.
            System.Windows.Style style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.MonthSettings));
            // The bitwise OR merges Title and MonthButtons into one MonthHeaderStyles value.
            // Another header part would be OR-ed into this same expression rather than added as a
            // second setter.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.HeaderStylesProperty, IxvoTran.Scheduling.Wpf.MonthHeaderStyles.Title | IxvoTran.Scheduling.Wpf.MonthHeaderStyles.MonthButtons));
            // Day-of-week names are switched on and, further down, formatted as abbreviations. The
            // week range settings set both values the same way.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.ShowDayOfWeekProperty, true));
            // None here matches the None passed to the week range settings' WeekHeaderPosition, so
            // the two views agree on week headers.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.WeekHeaderStyleProperty, IxvoTran.Scheduling.Wpf.MonthWeekHeaderStyle.None));
            // Padding days are switched on here. The month section also builds the two gray styles
            // whose members are named for padding days.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.ShowPaddingDaysProperty, true));
            // Main header 24, sub-header 16 and week number width 16 are boxed int literals. WPF
            // checks each setter value against its property's type when the Style is sealed and
            // throws ArgumentException on a mismatch. These literals therefore work only if the
            // properties accept int values.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.MainHeaderHeightProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.SubHeaderHeightProperty, 16));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.WeekNumbersHeaderWidthProperty, 16));
            // Title format from LZJ.J(22789). The month range settings request the same key for
            // their title, so both titles read one entry.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.TitleFormatProperty, LZJ.J(22789)));
            // Abbreviated day names, matching the DayOfWeekFormat of the week range settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.DayOfWeekFormatProperty, IxvoTran.Scheduling.Wpf.DayOfWeekFormat.Abbreviated));
            // Week header format key 22689, reused by the week range settings' WeekHeaderFormat.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.RotateWeekHeaderTextsProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.LeadingWeekCountProperty, 0));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.TrailingWeekCountProperty, 0));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthSettings.CellLayoutProperty, IxvoTran.Scheduling.Wpf.MonthCellLayout.Grid));
            // Seal makes this Style and its Setters read-only, and any further Setters.Add on this
            // object would throw InvalidOperationException. WPF would also seal a Style when it is
            // first applied; sealing here makes it read-only from the moment it is stored. For
            // that reason the next block starts with a new Style instead of adding to this one.
            style.Seal();
            // The local style variable is rebound right after this assignment. From here on,
            // amberTheme.month is the only reference to this Style within the method.
            amberTheme.month = style;

            // Base style for the month body: 12-size black text centred both ways on white. It
            // sets twenty CalendarStyle properties. The CalendarStyle blocks that follow use the
            // same pattern with different values, sometimes in another order.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            // Stretch, style and weight are Normal in each CalendarStyle block of this method.
            // Size and colour are therefore the only font attributes that vary between the styles.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            // Black text through textBrush. The padding-day, sub-header and highlighted styles
            // replace this foreground with grayBrush, accentBrush or highlightTextBrush.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            // TextAlignment and HorizontalAlignment are separate setters. The three resource-view
            // timeline styles change only HorizontalAlignment, to Left, and keep TextAlignment at
            // Center.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // Thickness(1.0) is a 1-unit margin on all four sides. The content margin on the next
            // line is Thickness(left, top, right, bottom) = (0, 0, 1, 1), so it adds 1 on the
            // right and bottom only.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0, 0.0, 1.0, 1.0)));
            // Border thickness 0, so the five border brushes that follow have no width to draw
            // with. They take effect only if this thickness is raised.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            // BorderBrush and the four per-side brushes all point at the same borderBrush object.
            // To give one side a different colour, edit that side's own setter.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            // White background and fill with borderBrush as the line brush. The month range and
            // week range body styles repeat this trio.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            // LineBrush and FillBrush are set apart from Background. The selected-element styles
            // set all three to amber, and the padding-day styles make line and fill transparent
            // while keeping a white background.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.monthStyle = style;

            // The large-font header look: 16 on light gray with no border and no margins. The
            // styles stored in amberTheme.weekRangeHeaderStyle, amberTheme.listViewHeaderStyle, amberTheme.listViewGroupHeaderStyle and amberTheme.resourceViewHeaderStyle carry the same setter values, but
            // each is its own Style object, so an edit here does not reach them.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            // The setters from here to Seal repeat the month body style with five changes: size 16
            // instead of 12, a zero outer margin, a zero content margin, and light gray instead of
            // white for both background and fill.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.monthHeaderStyle = style;

            // 13-size text in accentBrush on white with no border. The styles stored in amberTheme.weekRangeSubHeaderStyle,
            // amberTheme.weekRangeWeekHeaderStyle and amberTheme.listViewSubHeaderStyle use the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            // Compared with the month body style, this block uses 13-size text, zero outer and
            // content margins and accentBrush as the foreground. Background and fill stay white.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            // Foreground is added last here, after the brushes, whereas most blocks add it sixth.
            // Within one Style whose setters each target a different property, setter order has no
            // effect, so the position affects only how the block reads.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, accentBrush));
            style.Seal();
            amberTheme.monthSubHeaderStyle = style;

            // Cell settings for the month view. The styles stored in amberTheme.weekRangeCellSettings and amberTheme.listViewCellSettings are built
            // separately; amberTheme.weekRangeCellSettings repeats these values exactly, while amberTheme.listViewCellSettings differs only in
            // FirstDayOfMonthFormat.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CellSettings));
            // One key, 22705, feeds the first-day-of-month, first-day-of-year and general formats,
            // so all three read the same entry. Using another key in one of these setters is what
            // would split them.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.GeneralFormatProperty, LZJ.J(22705)));
            // Header at the top, header size 20 and no rotation. The week range and list view cell
            // settings carry the same three values.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.HeaderPositionProperty, IxvoTran.Scheduling.Wpf.Position.Top));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.HeaderSizeProperty, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.RotateHeaderProperty, false));
            // ShowToday is true in each of the three CellSettings styles built in this method.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.ShowTodayProperty, true));
            style.Seal();
            amberTheme.monthDaySettings = style;

            // A bordered cell style. The 1-unit border on all sides is paired with a -1 right and
            // bottom margin. The intent is that each cell reaches one unit into its right and
            // lower neighbours, so two touching 1-unit borders lie on one line instead of forming
            // a 2-unit seam. Changing the border thickness without changing the margin to match
            // breaks that overlap. The style stored in amberTheme.weekRangeCellSettingsStyle uses the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            // Apart from the margin and border pair, the font and brush setters match the month
            // body style: 12-size black text on white with borderBrush lines. The content margin
            // is 0 here rather than (0, 0, 1, 1).
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // Worked example, if the overlap works as intended: a row of seven cells has 2 outer
            // edges and 6 inner seams. Without the -1 right margin, each seam holds two 1-unit
            // lines, 12 inner lines in all. With it, the two lines at each seam coincide, which
            // leaves 6 inner lines of width 1.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.monthDaySettingsStyle = style;

            // A header strip with only a bottom rule: Thickness (0, 0, 0, 1) draws a 1-unit line
            // under the content and nothing on the other three sides. The side brushes are still
            // set, but only the bottom one has width to draw. The styles stored in amberTheme.weekRangeCellSettingsHeaderStyle and amberTheme.listViewCellSettingsHeaderStyle
            // use the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            // Compared with the month body style, this strip uses size 13, clears both the outer
            // and the content margin, and keeps white for background and fill.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.monthDaySettingsHeaderStyle = style;

            // Padding-day cells. They have the same -1 right and bottom overlap and 1-unit
            // borderBrush border as the plain cell style, but grayBrush text and transparent line
            // and fill on a white background.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, grayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // The overlap margin matches the plain cell style's, so a padding-day cell takes the
            // same footprint as one styled by amberTheme.monthDaySettingsStyle. Changing only one
            // of the two margins would make the two kinds of cell differ by a unit at their right
            // and bottom edges.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            // The 1-unit border keeps borderBrush on every side, while LineBrush below is
            // transparent. BorderBrush and LineBrush are separate setters, so one does not stand
            // in for the other.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            // Brushes.Transparent is the shared, frozen system brush, so using it for line and
            // fill in two styles creates no new objects. The plain cell style uses borderBrush and
            // whiteBrush for these two instead.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, System.Windows.Media.Brushes.Transparent));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, System.Windows.Media.Brushes.Transparent));
            style.Seal();
            amberTheme.monthPaddingDaysStyle = style;

            // Padding-days header: 13-size gray text with a 1-unit bottom border, and transparent
            // line and fill over white.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, grayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // A 2-unit bottom margin, the only one in this method, sits outside the 1-unit bottom
            // border set two setters below. The bottom-rule strip stored in
            // amberTheme.monthDaySettingsHeaderStyle has no such margin.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 2.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, System.Windows.Media.Brushes.Transparent));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, System.Windows.Media.Brushes.Transparent));
            style.Seal();
            amberTheme.monthPaddingDaysHeaderStyle = style;

            // White text on amber with the same -1 right and bottom overlap and 1-unit border as
            // the plain cell style. Background, line and fill are all amber, so any inner lines
            // blend into the fill. The styles stored in amberTheme.weekRangeSelectedElementsStyle and amberTheme.listViewSelectedElementsStyle use the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            // highlightTextBrush, not whiteBrush, supplies the white text, so the text white and
            // the background white can be retuned separately.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            // Only the five border brushes keep borderBrush, so the 1-unit border drawn around
            // this amber cell is light gray.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Seal();
            amberTheme.monthSelectedElementsStyle = style;

            // The header-size counterpart of the amber cell style: 13-size white text on amber
            // with only a bottom rule. The styles stored in amberTheme.weekRangeSelectedElementsHeaderStyle and amberTheme.listViewSelectedElementsHeaderStyle use the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            // Compared with the amber cell style above, this block raises the size to 13 and
            // replaces the -1 overlap with a zero margin.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            // Bottom border only, in borderBrush, under an amber strip whose line and fill are
            // amber as well.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Seal();
            amberTheme.monthSelectedElementsHeaderStyle = style;

            // Month range settings. Two months per row and two visible rows give 2 × 2 = 4 months,
            // the same number as NumberOfMonths and ScrollInterval. Changing one of these four
            // values without the others breaks that equality.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.MonthRangeSettings));
            // Header height 24, equal to the month settings' main header height.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.HeaderHeightProperty, 24));
            // Title and Buttons are OR-ed into one MonthRangeHeaderStyles value, as with the month
            // header flags.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.HeaderStylesProperty, IxvoTran.Scheduling.Wpf.MonthRangeHeaderStyles.Title | IxvoTran.Scheduling.Wpf.MonthRangeHeaderStyles.Buttons));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.MonthSpacingProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.MonthsPerRowProperty, 2));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.NumberOfMonthsProperty, 4));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.ScrollIntervalProperty, 4));
            // Same title key as the month settings, 22789. The separator key on the next setter,
            // 22710, is also used for the week range settings' TitleSeparator.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.TitleFormatProperty, LZJ.J(22789)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.MonthRangeSettings.VisibleRowsProperty, 2));
            style.Seal();
            amberTheme.monthRange = style;

            // Normal text on white with a 1-unit margin, no border and no content margin. It
            // differs from the month style stored in amberTheme.monthStyle only in the content margin, which is 0
            // here instead of (0, 0, 1, 1).
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.monthRangeStyle = style;

            // Light gray header with 18-size text and a 1-unit outer margin; otherwise it has the
            // same values as the large-font header stored in amberTheme.monthHeaderStyle. Of the
            // light gray header styles, it is the only one with a nonzero outer margin.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, titleFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            // Light gray background and fill with borderBrush lines, as in the 16-size header
            // styles.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.monthRangeHeaderStyle = style;

            // Week range settings. The time period header is 24 high and the day names header 20,
            // while the reference header height is 0.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.WeekRangeSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.TimePeriodHeaderHeightProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.DayNamesHeaderHeightProperty, 20));
            // Abbreviated day names, with ShowDayOfWeek true a few setters below, as in the month
            // settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.DayOfWeekFormatProperty, IxvoTran.Scheduling.Wpf.DayOfWeekFormat.Abbreviated));
            // GroupWeekends is true and has its own separator text from LZJ.J(22717). That key
            // differs from the title separator key 22710 a few setters below.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.GroupWeekendsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.GroupWeekendsTitleSeparatorProperty, LZJ.J(22717)));
            // The setter stores null as the value of OddMonthsBrush. The list view settings do the
            // same for OddWeeksBrush.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.OddMonthsBrushProperty, null));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.ReferenceHeaderHeightProperty, 0));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.ShowDayOfWeekProperty, true));
            // Title format key 22720, distinct from the 22789 used by the month and month range
            // titles.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.TitleFormatProperty, LZJ.J(22720)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.TitleSeparatorProperty, LZJ.J(22710)));
            // WeekPerRow with 1 visible column and 5 visible rows, a 1 by 5 layout.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.ViewStyleProperty, IxvoTran.Scheduling.Wpf.WeekRangeViewStyle.WeekPerRow));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.VisibleColumnsProperty, 1));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.VisibleRowsProperty, 5));
            // This property takes a MonthWeekHeaderStyle value. None matches the week header style
            // of the month settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.WeekHeaderPositionProperty, IxvoTran.Scheduling.Wpf.MonthWeekHeaderStyle.None));
            // Width 16 and format key 22689 on the next setter both match the month settings, and
            // RotateWeekHeaderTexts is false in both as well.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.WeekNumbersHeaderWidthProperty, 16));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.WeekHeaderFormatProperty, LZJ.J(22689)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.WeekRangeSettings.RotateWeekHeaderTextsProperty, false));
            style.Seal();
            amberTheme.weekRange = style;

            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CellSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.GeneralFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.HeaderPositionProperty, IxvoTran.Scheduling.Wpf.Position.Top));
            // Header size 20 equals the DayNamesHeaderHeight of the week range settings above.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.HeaderSizeProperty, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.RotateHeaderProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.ShowTodayProperty, true));
            style.Seal();
            amberTheme.weekRangeCellSettings = style;

            // The same overlapping-border cell layout as the month cell style stored in amberTheme.monthDaySettingsStyle. The
            // values match, but the objects are independent.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.weekRangeCellSettingsStyle = style;

            // The bottom-rule header strip again, with the same values as the style stored in
            // amberTheme.monthDaySettingsHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.weekRangeCellSettingsHeaderStyle = style;

            // Normal text on white with no border, a 0 margin and a (0, 0, 1, 1) content margin.
            // It matches the month style stored in amberTheme.monthStyle except that the outer margin here is 0
            // instead of 1.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0, 0.0, 1.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.weekRangeStyle = style;

            // The large-font light-gray header look once more; its values match the style stored
            // in amberTheme.monthHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.weekRangeHeaderStyle = style;

            // Accent 13-size text on white without a border. It has the same values as the month
            // sub-header style, except that Foreground is added sixth here instead of last.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.weekRangeSubHeaderStyle = style;

            // Week header style with values identical to the sub-header style just stored. It is
            // still a separate Style, so either can be changed without affecting the other.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.weekRangeWeekHeaderStyle = style;

            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            // All three fill-type brushes are the shared amberBrush. The month, week range and
            // list view selection styles therefore change colour together whenever amberBrush's
            // colour is changed where it is created.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Seal();
            amberTheme.weekRangeSelectedElementsStyle = style;

            // The amber header strip with a bottom rule, with the same values as the style stored
            // in amberTheme.monthSelectedElementsHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Seal();
            amberTheme.weekRangeSelectedElementsHeaderStyle = style;

            // List view settings. Snapping, virtual item space and free drag are all false; the
            // snap unit Second and count 1 further down are supplied anyway.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.ListViewSettings));
            // CellUnits Day with 14 cells in total and 7 visible, so the total is 2 × 7.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.CellUnitsProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Day));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.EnableSnappingProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.EnableVirtualItemSpaceProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.FreeDragProperty, false));
            // Group header size 0 agrees with ShowGroupHeader = false further down, while
            // RotateGroupHeaderTexts is still set to true.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.GroupHeaderSizeProperty, 0));
            // Header and HeaderPerCell are OR-ed into one ListViewHeaderStyles value.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.HeaderStylesProperty, IxvoTran.Scheduling.Wpf.ListViewHeaderStyles.Header | IxvoTran.Scheduling.Wpf.ListViewHeaderStyles.HeaderPerCell));
            // ItemOrientation and Orientation are both Horizontal. Both come from the WPF
            // Orientation enum in System.Windows.Controls rather than from the library namespace.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.ItemOrientationProperty, System.Windows.Controls.Orientation.Horizontal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.NumberOfCellsProperty, 14));
            // OddWeeksBrush is explicitly null, as OddMonthsBrush is in the week range settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.OddWeeksBrushProperty, null));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.OrientationProperty, System.Windows.Controls.Orientation.Horizontal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.RotateHeaderTextsProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.RotateGroupHeaderTextsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.ScrollStepProperty, 1));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.ShowGroupHeaderProperty, false));
            // Navigation buttons are off here and in the timetable settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.ShowNavigationButtonsProperty, false));
            // Snap unit Second with count 1, the same pair the timetable and resource view
            // settings use.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.SnapUnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Second));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.SnapUnitCountProperty, 1));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.TotalLaneCountProperty, 0));
            // Title format key 22821, used nowhere else in this method.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.TitleFormatProperty, LZJ.J(22821)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.VisibleCellsProperty, 7));
            // Header size 36, against 20 for the cell headers in the list view cell settings
            // below.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.HeaderSizeProperty, 36));
            // One visible column, as in the week range settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ListViewSettings.VisibleColumnsProperty, 1));
            style.Seal();
            amberTheme.listView = style;

            // List view cell settings: a top header of size 20, no rotation, ShowToday true, and
            // key 22705 for the first-day-of-year and general formats.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CellSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.FirstDayOfMonthFormatProperty, LZJ.J(22844)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.FirstDayOfYearFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.GeneralFormatProperty, LZJ.J(22705)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.HeaderPositionProperty, IxvoTran.Scheduling.Wpf.Position.Top));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.HeaderSizeProperty, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.RotateHeaderProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CellSettings.ShowTodayProperty, true));
            style.Seal();
            amberTheme.listViewCellSettings = style;

            // List view cells. They take the 1-unit borderBrush border and the 12-size black text
            // on white of the month cell style, but overlap only on the right.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // Thickness(0, 0, -1, 0) is -1 on the right and 0 at the bottom. By the same overlap
            // rule as the month cells, neighbours side by side share one vertical line, while
            // cells stacked vertically keep both of their horizontal borders.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            // A full 1-unit border on all four sides. The margin above is the only value that
            // differs from the month cell style.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.listViewCellSettingsStyle = style;

            // The bottom-rule header strip; its values match the styles stored in amberTheme.monthDaySettingsHeaderStyle and amberTheme.weekRangeCellSettingsHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.listViewCellSettingsHeaderStyle = style;

            // List view body: no outer margin, content margin (0, 0, 1, 1) and a 1-unit border on
            // all sides. The week range body style has the same margins but a zero border, so
            // BorderThickness is the only difference between the two.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            // The (0, 0, 1, 1) content margin adds 1 unit on the right and bottom only, inside the
            // 1-unit border set on the next line.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0, 0.0, 1.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.listViewStyle = style;

            // List view header. It is one of five Style objects in this method with these exact
            // large-font light gray values; the others are the month, week range, list view group
            // and resource view headers.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.listViewHeaderStyle = style;

            // Accent 13-size text on white; its values match the style stored in amberTheme.weekRangeSubHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.listViewSubHeaderStyle = style;

            // Its setter values match the block stored in amberTheme.listViewHeaderStyle above.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.listViewGroupHeaderStyle = style;

            // List view selections. This is one of three amber cell styles with the -1 right and
            // bottom overlap, while the list view cell style overlaps only on the right. A
            // selected cell therefore reaches one unit further down than an unselected one.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Seal();
            amberTheme.listViewSelectedElementsStyle = style;

            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Seal();
            amberTheme.listViewSelectedElementsHeaderStyle = style;

            // Timetable settings, the longest settings block in the method. Orientation is
            // Vertical and is paired with verticalNowFillBrush; the horizontal gradient goes only
            // to the resource-view timelines.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.TimetableSettings));
            // Collisions and day items are on and snapping is off. The snap unit Second and count
            // 1 later in the block are supplied anyway.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.EnableCollisionsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.EnableDayItemsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.EnableSnappingProperty, false));
            // EndTime 1440 and StartTime 0, set later in the block, are plain int values.
            // WorkTimeStart and WorkTimeEnd, by contrast, take TimeSpan values.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.EndTimeProperty, 1440));
            // ItemAction.None, the same value the resource view settings give ExpandActiveItemOn.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ExpandActiveItemOnProperty, IxvoTran.Scheduling.Wpf.ItemAction.None));
            // GeneralFormat from key 22748 and HeaderDateFormat from key 22859. Neither key is
            // used elsewhere in this method.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.GeneralFormatProperty, LZJ.J(22748)));
            // GroupHours is true, and ReverseGrouping, a few setters below, is false.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.GroupHoursProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.HeaderDateFormatProperty, LZJ.J(22859)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ItemOffsetProperty, 0));
            // MaxAllDayItems 4. MinItemSize 15, two setters below, equals the resource view
            // settings' MinItemSize.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.MaxAllDayItemsProperty, 4));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.NJ, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.MinItemSizeProperty, 15));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.MinuteFormatProperty, IxvoTran.Scheduling.Wpf.MinuteFormat.LeadingZero));
            // NowBrush is the amber alias and NowFillBrush the vertical accent gradient.
            // ShowCurrentTime is false further down, whereas the three TimelineSettings styles set
            // it to true.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.NowBrushProperty, nowBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.NowFillBrushProperty, verticalNowFillBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.OrientationProperty, System.Windows.Controls.Orientation.Vertical));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ReverseGroupingProperty, false));
            // Header and timeline text rotation are both true here, while the list view settings
            // set RotateHeaderTexts to false.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.RotateHeaderTextsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.RotateTimelineTextsProperty, true));
            // ScrollStep 1, as in the list view settings.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ScrollStepProperty, 1));
            // SecondTimelineOffset 1, with SecondTimelinePosition None right after.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.SecondTimelineOffsetProperty, 1));
            // Alignment.None comes from the IxvoTran namespace, not from
            // IxvoTran.Scheduling.Wpf like the other enums here.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.SecondTimelinePositionProperty, IxvoTran.Alignment.None));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.SelectWholeDayOnHeaderClickProperty, true));
            // ShowAM is false, while TwelveHourFormat near the end of the block is true; the two
            // are set independently.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowAMProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowCurrentTimeProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowDayHeaderProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.BJ, false));
            // ShowItemSpans and ShowMinutesInHourHeaders are true, and ShowNavigationButtons after
            // them is false.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowItemSpansProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowMinutesInHourHeadersProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowNavigationButtonsProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.GJ, false));
            // ShowPadding and ShowWorkTime are true. The work time span comes from the two
            // TimeSpan setters further down.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowPaddingProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ShowWorkTimeProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.SnapUnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Second));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.SnapUnitCountProperty, 1));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.StartTimeProperty, 0));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.TwelveHourFormatProperty, true));
            // FromHours(17.0) is 17:00:00, and FromHours(8.0) on the next setter is 08:00:00, a
            // 9-hour span.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.WorkTimeEndProperty, System.TimeSpan.FromHours(17.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.WorkTimeStartProperty, System.TimeSpan.FromHours(8.0)));
            // Cell size 25. The resource view settings use 50, twice this value.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.CellSizeProperty, 25));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.ColumnBandSizeProperty, 0));
            // Day header minimum 20, main and sub-header sizes both 24, and timeline size 45.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.DayHeaderMinSizeProperty, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.AJ, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.MainHeaderSizeProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.SubHeaderSizeProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimetableSettings.TimelineSizeProperty, 45));
            style.Seal();
            amberTheme.timetable = style;

            // Normal text on white with a 1-unit border, no negative margin and no content margin,
            // so neighbouring cells keep separate borders. The styles stored in amberTheme.timetableWorkTimeCellStyle and amberTheme.resourceViewCalendarStyle
            // use the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.timetableCellStyle = style;

            // Timetable body. It has the 1-unit border and zero margin of the timetable cell style
            // plus a 2-unit content margin on every side, which is the single difference between
            // the two.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.timetableStyle = style;

            // The large-font light-gray look with a 2-unit content margin and no border. The style
            // stored in amberTheme.timetableTimelineStyle uses the same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.timetableHeaderStyle = style;

            // Accent 13-size text on white with a 2-unit content margin. It differs from the style
            // stored in amberTheme.weekRangeSubHeaderStyle only in that margin.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, headerFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.timetableSubHeaderStyle = style;

            // Its setter values match the style stored in amberTheme.timetableCellStyle; the two are independent objects.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.timetableWorkTimeCellStyle = style;

            // Its setter values match the style stored in amberTheme.timetableHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(2.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.timetableTimelineStyle = style;

            // Timetable selections: white text, the -1 right and bottom overlap with a 1-unit
            // light gray border, and translucent amber for background, line and fill.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // Same overlap and border as the opaque amber cell styles. Only the three fill-type
            // brushes differ, because they are translucent.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0, 0.0, -1.0, -1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            // The cast gives access to the Color of amberBrush. It assumes CreateSolidBrush
            // returned a SolidColorBrush; any other Brush type would make this explicit cast throw
            // InvalidCastException.
            System.Windows.Media.SolidColorBrush amberSolidBrush = (System.Windows.Media.SolidColorBrush)amberBrush;
            // Alpha 150 of 255 is about 59 percent opacity. R, G and B are copied from amberBrush,
            // so this colour follows any change to amber's channels where amberBrush is created.
            // Each of the three setters constructs its own brush, so background, line and fill are
            // distinct objects of equal colour.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(150, amberSolidBrush.Color.R, amberSolidBrush.Color.G, amberSolidBrush.Color.B))));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(150, amberSolidBrush.Color.R, amberSolidBrush.Color.G, amberSolidBrush.Color.B))));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(150, amberSolidBrush.Color.R, amberSolidBrush.Color.G, amberSolidBrush.Color.B))));
            style.Seal();
            amberTheme.timetableSelectedElementsStyle = style;

            // Item settings: header 20, size 18, padding 2 on all sides, a 5-unit move band and a
            // 0 resize band.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.ItemSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.CapIncompleteSegmentsProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.W, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.HeaderSizeProperty, 20));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.MoveBandSizeProperty, 5));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ResizeBandSizeProperty, 0));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.PaddingProperty, new System.Windows.Thickness(2.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.SizeProperty, 18));
            // Item effect is off, as is the more-items cue below. Continuation arrows and the
            // recurrence, recurrence-exception and reminder icons are on.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ShowItemEffectProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ItemsVisibleProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.V, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ShowContinuationArrowsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ShowMoreItemsCueProperty, false));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ShowRecurrenceExceptionIconsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ShowRecurrenceIconsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.ShowReminderIconsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.UseExtendedStylesProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ItemSettings.J, true));
            style.Seal();
            amberTheme.item = style;

            // Default item look: 12-size black text, a 1-unit margin, a 1-unit accent border, cyan
            // background and fill, and accent lines. The three item styles that follow keep this
            // geometry and change only colours.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            // A positive 1-unit margin, unlike the -1 overlap of the cell styles, keeps 1 unit of
            // space on each side of an item.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            // accentBrush is used for BorderBrush, all four side brushes and, further down,
            // LineBrush.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, accentBrush));
            // The selected and pointed variants below replace this cyan with amber.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, cyanBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, cyanBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, accentBrush));
            style.Seal();
            amberTheme.itemStyle = style;

            // Selected item: the same geometry and accent border as the default item, with
            // highlightTextBrush text on amber.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, accentBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, accentBrush));
            // Amber replaces cyan for background and fill, while border and line stay accent.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, accentBrush));
            style.Seal();
            amberTheme.itemSelectedItemStyle = style;

            // Pointed item: black text on amber with darkGrayBrush border and lines.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            // darkGrayBrush replaces accentBrush on all five border setters and on LineBrush.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, darkGrayBrush));
            style.Seal();
            amberTheme.itemPointedItemStyle = style;

            // Pointed and selected item: identical to the pointed style except for the white
            // foreground from highlightTextBrush.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, darkGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, amberBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, darkGrayBrush));
            style.Seal();
            amberTheme.itemPointedSelectedItemStyle = style;

            // Resource view settings. Snapping is on here, unlike in the list view and timetable
            // settings, with the same Second-by-1 snap unit. The view style is Lanes, with lane
            // size 26, cell size 50, row header 80 and 1 visible row.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.ResourceViewSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.EnableSnappingProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.ExpandableRowsProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.ExpandActiveItemOnProperty, IxvoTran.Scheduling.Wpf.ItemAction.None));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.P, IxvoTran.Scheduling.Wpf.LineStyle.Dotted));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.GroupRowHeaderProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.SnapUnitCountProperty, 1));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.SnapUnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Second));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.TimelinesProperty, 2));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.ViewStyleProperty, IxvoTran.Scheduling.Wpf.ResourceViewStyle.Lanes));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.TickSizeProperty, 7));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.CellSizeProperty, 50));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.LaneSizeProperty, 26));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.MinItemSizeProperty, 15));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.RowHeaderSizeProperty, 80));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.ResourceViewSettings.VisibleRowsProperty, 1));
            style.Seal();
            amberTheme.resourceView = style;

            // Normal text on white with a 1-unit border and no margin. Its values match the style
            // stored in amberTheme.timetableCellStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.resourceViewCalendarStyle = style;

            // The large-font light-gray header look; its values match the style stored in amberTheme.monthHeaderStyle.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.resourceViewHeaderStyle = style;

            // Borders only on the left and bottom: Thickness (1, 0, 0, 1) is left 1, top 0, right
            // 0, bottom 1. When such cells sit side by side, each left edge draws the line the
            // right edge leaves out. The style stored in amberTheme.resourceViewWeekendStyle repeats these values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.resourceViewCellStyle = style;

            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(1.0, 0.0, 0.0, 1.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            // whiteBrush is used here as in the resource cell style, so the two styles look the
            // same. Nothing in this theme colours the style named for weekends differently.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, whiteBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, whiteBrush));
            style.Seal();
            amberTheme.resourceViewWeekendStyle = style;

            // Translucent amber with white text, like the style stored in amberTheme.timetableSelectedElementsStyle, but with no
            // border and no negative margin.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, normalFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, highlightTextBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            // Re-reads the same amberBrush into the same local. The value matches the earlier cast
            // and carries the same SolidColorBrush precondition.
            amberSolidBrush = (System.Windows.Media.SolidColorBrush)amberBrush;
            // Three new brushes at alpha 150 again. They are distinct from the three made for the
            // timetable selection, though all six share one colour.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(150, amberSolidBrush.Color.R, amberSolidBrush.Color.G, amberSolidBrush.Color.B))));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(150, amberSolidBrush.Color.R, amberSolidBrush.Color.G, amberSolidBrush.Color.B))));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(150, amberSolidBrush.Color.R, amberSolidBrush.Color.G, amberSolidBrush.Color.B))));
            style.Seal();
            amberTheme.resourceViewSelectedElementsStyle = style;

            // Top resource-view timeline: unit Year, count 1, size 24, ShowCurrentTime true, with
            // the amber now brush and the horizontal accent gradient. The middle and bottom
            // timelines use Month and Day, keep the other values and have their own format keys.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.TimelineSettings));
            // Format key 20798. The middle and bottom timelines use 22780 and 14052.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.FormatProperty, LZJ.J(20798)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.NowBrushProperty, nowBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.NowFillBrushProperty, horizontalNowFillBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.ShowCurrentTimeProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.SizeProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.UnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Year));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.UnitCountProperty, 1));
            style.Seal();
            amberTheme.resourceViewTopTimelineSettings = style;

            // Left-aligned large text with a 3-unit content margin on light gray. These are the
            // only styles that are not centred horizontally. The line brush is also
            // lightGrayBrush, so lines match the background. The style stored in amberTheme.resourceViewMiddleTimelineSettingsStyle uses the
            // same values.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            // Content margin 3, the largest in this method; the timetable header styles use 2.
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(3.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.resourceViewTopTimelineSettingsStyle = style;

            // Middle timeline: TimeUnit.Month with UnitCount 1 and format key 22780.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.TimelineSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.FormatProperty, LZJ.J(22780)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.NowBrushProperty, nowBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.NowFillBrushProperty, horizontalNowFillBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.ShowCurrentTimeProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.SizeProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.UnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Month));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.UnitCountProperty, 1));
            style.Seal();
            amberTheme.resourceViewMiddleTimelineSettings = style;

            // Its setter values match the style stored in amberTheme.resourceViewTopTimelineSettingsStyle: left-aligned, 3-unit content
            // margin, light gray lines.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(3.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            amberTheme.resourceViewMiddleTimelineSettingsStyle = style;

            // Bottom timeline: TimeUnit.Day with UnitCount 1 and format key 14052. The list view
            // settings also use TimeUnit.Day, for CellUnits.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.TimelineSettings));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.FormatProperty, LZJ.J(14052)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.NowBrushProperty, nowBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.NowFillBrushProperty, horizontalNowFillBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.ShowCurrentTimeProperty, true));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.SizeProperty, 24));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.UnitProperty, IxvoTran.Scheduling.Wpf.TimeUnit.Day));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.TimelineSettings.UnitCountProperty, 1));
            style.Seal();
            amberTheme.resourceViewBottomTimelineSettings = style;

            // Left-aligned light gray like the two styles stored in amberTheme.resourceViewTopTimelineSettingsStyle and amberTheme.resourceViewMiddleTimelineSettingsStyle, except that
            // the line brush here is borderBrush. Lines therefore stand out against the gray
            // background.
            style = new System.Windows.Style(typeof(IxvoTran.Scheduling.Wpf.CalendarStyle));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontFamilyProperty, fontFamily));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontSizeProperty, largeFontSize));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStretchProperty, System.Windows.FontStretches.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontStyleProperty, System.Windows.FontStyles.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FontWeightProperty, System.Windows.FontWeights.Normal));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ForegroundProperty, textBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TextAlignmentProperty, System.Windows.TextAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Left));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.MarginProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.ContentMarginProperty, new System.Windows.Thickness(3.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderThicknessProperty, new System.Windows.Thickness(0.0)));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LeftBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.TopBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.RightBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BottomBorderBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.BackgroundProperty, lightGrayBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.LineBrushProperty, borderBrush));
            style.Setters.Add(new System.Windows.Setter(IxvoTran.Scheduling.Wpf.CalendarStyle.FillBrushProperty, lightGrayBrush));
            style.Seal();
            // Final member filled. After this assignment, amberTheme holds every Style built above
            // and the method returns.
            amberTheme.resourceViewBottomTimelineSettingsStyle = style;
        }
    }
}
