/*
 * Builds a fresh resource-view settings object for the shared theme instance and fills it with
 * fixed values, in this order: general layout and behaviour options, the body Style, the
 * WeekendStyle, and then the bottom, middle and top timeline bands. Every nested block gets the
 * same long run of text, shadow, margin, border, fill, brush, header, image and timeline
 * properties, so the blocks differ only in a few values. There are no branches, loops or inputs,
 * and the only effect is to replace the reference held in instance.resourceViewSettings. Text
 * values such as the format strings and the font family name are read from StringResources by
 * numeric key.
 */
using IxvoTran.Scheduling.WinForms;

internal sealed partial class BlackTheme : IxvoTran.Scheduling.WinForms.Theme
{
    #region Settings

    /// <summary>
    /// Each call builds a new object, so calling it again discards the previous one along with any
    /// changes made to it since. The only precondition the code shows is that instance must already
    /// refer to an object, because the first statement dereferences it.
    /// </summary>
    private static void InitializeWindows2003ResourceViewSettings()
    {
        // This must come first, because every later statement reaches Style, WeekendStyle and the
        // three timeline-settings objects through this new object. The method never creates those
        // nested objects itself. It relies on each one existing once the constructor returns, and
        // a null nested object would fail on its first assignment. What the null argument means is
        // up to the ResourceViewSettings constructor.
        instance.resourceViewSettings = new IxvoTran.Scheduling.WinForms.ResourceViewSettings(null);
        // Users can neither resize nor move row headers. Rows stay expandable and row headers are
        // grouped, both set a few statements below.
        instance.resourceViewSettings.AllowResizeRowHeaders = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.AllowMoveRowHeaders = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.EnableCollisions = IxvoTran.Scheduling.WinForms.State.Enabled;
        // Row title formatting is turned off here, yet RowTitleFormat is still given a value from
        // string resources further down, so that value stays stored whether or not this flag is
        // enabled.
        instance.resourceViewSettings.EnableRowTitleFormat = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.ExpandableRows = IxvoTran.Scheduling.WinForms.State.Enabled;
        // The expand action for the active item is None, so this theme assigns no user action to
        // it.
        instance.resourceViewSettings.ExpandActiveItemOn = IxvoTran.Scheduling.WinForms.ItemAction.None;
        instance.resourceViewSettings.GridStyle = IxvoTran.Scheduling.WinForms.LineStyle.Dotted;
        instance.resourceViewSettings.GroupRowHeader = IxvoTran.Scheduling.WinForms.State.Enabled;
        // The four-argument FromArgb takes alpha first, so this is black at alpha 100 out of 255,
        // about 39 percent opaque. This colour and the offset of 3 are set even though
        // HeaderShadowStyle is None.
        instance.resourceViewSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
        instance.resourceViewSettings.HeaderShadowOffset = 3;
        instance.resourceViewSettings.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        // HeaderSpacing is the only negative value among the layout numbers. It is passed through
        // unchanged, and nothing in this method checks or clamps it.
        instance.resourceViewSettings.HeaderSpacing = -1;
        instance.resourceViewSettings.InnerGridStyle = IxvoTran.Scheduling.WinForms.LineStyle.Dotted;
        // The size values are: lane 26, minimum item 15, minimum row 20, minimum resource length
        // 50 and row header 100. MaxItemSize is 0 alongside a nonzero minimum, and how 0 is read
        // is up to the settings class, so check there before treating it as a limit.
        instance.resourceViewSettings.LaneSize = 26;
        instance.resourceViewSettings.MinItemSize = 15;
        instance.resourceViewSettings.MaxItemSize = 0;
        instance.resourceViewSettings.MinResourceLength = 50;
        instance.resourceViewSettings.MinRowSize = 20;
        // Resource length uses the Exact method, and resizing is measured by ItemBounds. Both are
        // plain enum choices with no other values depending on them in this method.
        instance.resourceViewSettings.ResourceLengthMethod = IxvoTran.Scheduling.WinForms.ResourceLengthMethod.Exact;
        instance.resourceViewSettings.ResourceResizeMethod = IxvoTran.Scheduling.WinForms.ResourceResizeMethod.ItemBounds;
        instance.resourceViewSettings.RowHeaderSize = 100;
        instance.resourceViewSettings.RowTitleFormat = StringResources.GetString(35692);
        // ScrollStep of one day, SnapUnit Day with SnapUnitCount 1, and the bottom timeline's Unit
        // Day with UnitCount 1 all use one-day steps. Change them together if the scroll step, the
        // snap step and the finest timeline band should stay matched.
        instance.resourceViewSettings.ScrollStep = TimeSpanFactory.OneDay;
        instance.resourceViewSettings.ShowPaddingDates = IxvoTran.Scheduling.WinForms.State.Enabled;
        instance.resourceViewSettings.ShowResourceDuration = IxvoTran.Scheduling.WinForms.State.Enabled;
        // Sub-ticks are disabled, but SubTickSize is still set to 4 a few statements later, so the
        // size is already stored if sub-ticks are turned on.
        instance.resourceViewSettings.ShowSubTicks = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.SnapUnit = IxvoTran.Scheduling.WinForms.TimeUnit.Day;
        instance.resourceViewSettings.SnapUnitCount = 1;
        instance.resourceViewSettings.SubTickSize = 4;
        // Timelines is 2 and TimelineScale is 100. The three timeline blocks below are each filled
        // completely, and nothing here makes any of them depend on this count.
        instance.resourceViewSettings.Timelines = 2;
        instance.resourceViewSettings.TimelineScale = 100;
        instance.resourceViewSettings.ViewStyle = IxvoTran.Scheduling.WinForms.ResourceViewStyle.General;
        instance.resourceViewSettings.VisibleRows = 1;
        // The body Style block starts here. Every font in this method takes its family name from
        // the same resource key, so changing that one resource changes the family everywhere. Each
        // assignment builds its own Font object, so no two styles share an instance.
        instance.resourceViewSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(35605), 8.0f);
        // Body text is SlateBlue, and the header text set below is DarkSlateBlue. The WeekendStyle
        // copies the body text colour but not the header one.
        instance.resourceViewSettings.Style.TextColor = System.Drawing.Color.SlateBlue;
        // The shadow style is None, as it is for every body and header text shadow in this method.
        // The shadow colour and offset beside it are still given values.
        instance.resourceViewSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.Style.TextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.Style.TextShadowOffset = 2;
        // Body text is aligned TopLeft with all four margins at zero. The header text of this
        // style is aligned MiddleCenter instead.
        instance.resourceViewSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.resourceViewSettings.Style.TextLeftMargin = 0;
        instance.resourceViewSettings.Style.TextTopMargin = 0;
        instance.resourceViewSettings.Style.TextRightMargin = 0;
        instance.resourceViewSettings.Style.TextBottomMargin = 0;
        // All four body borders and the line colour use LightSteelBlue at width 1. Each edge has
        // its own colour and width property, so changing one edge means changing only that edge's
        // pair.
        instance.resourceViewSettings.Style.BorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.BorderTopWidth = 1;
        instance.resourceViewSettings.Style.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.BorderLeftWidth = 1;
        instance.resourceViewSettings.Style.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.BorderBottomWidth = 1;
        instance.resourceViewSettings.Style.BorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.BorderRightWidth = 1;
        instance.resourceViewSettings.Style.LineColor = System.Drawing.Color.LightSteelBlue;
        // The three-argument FromArgb gives a fully opaque colour. The body uses fill (220, 220,
        // 240) and brush (210, 210, 240). WeekendStyle swaps these two values, which is how
        // weekend cells get a different shade.
        instance.resourceViewSettings.Style.FillColor = System.Drawing.Color.FromArgb(220, 220, 240);
        // This is the library's IxvoTran.Drawing.SolidBrush, not the System.Drawing one, and a new
        // brush is made for this style alone.
        instance.resourceViewSettings.Style.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(210, 210, 240));
        // The body header font is the same family at 8 points but bold, while the body font beside
        // it is regular.
        instance.resourceViewSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(35605), 8.0f, System.Drawing.FontStyle.Bold);
        instance.resourceViewSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.Style.HeaderTextShadowOffset = 2;
        instance.resourceViewSettings.Style.HeaderTextLeftMargin = 0;
        instance.resourceViewSettings.Style.HeaderTextTopMargin = 0;
        instance.resourceViewSettings.Style.HeaderTextRightMargin = 0;
        instance.resourceViewSettings.Style.HeaderTextBottomMargin = 0;
        instance.resourceViewSettings.Style.HeaderBorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.HeaderBorderTopWidth = 1;
        instance.resourceViewSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.HeaderBorderLeftWidth = 1;
        instance.resourceViewSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.HeaderBorderBottomWidth = 1;
        instance.resourceViewSettings.Style.HeaderBorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.Style.HeaderBorderRightWidth = 1;
        instance.resourceViewSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        // The same two-stop gradient, from (220, 220, 240) to (160, 170, 220) at angle 90, is
        // built separately for the body header and for the header of each timeline band. Each one
        // is its own object, so changing the header shade everywhere means editing all four.
        instance.resourceViewSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.FromArgb(160, 170, 220), 90.0f);
        // Image null, ImageIndex -2, alignment Center and ImageTransparency 255 are repeated
        // unchanged in every style block of this method.
        instance.resourceViewSettings.Style.Image = null;
        instance.resourceViewSettings.Style.ImageIndex = -2;
        instance.resourceViewSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.resourceViewSettings.Style.ImageTransparency = 255;
        // The WeekendStyle block copies the body style's font, text colour, alignment, margins,
        // body borders and line colour. It differs in the swapped fill and brush values and in its
        // header settings.
        instance.resourceViewSettings.WeekendStyle.Font = new System.Drawing.Font(StringResources.GetString(35605), 8.0f);
        instance.resourceViewSettings.WeekendStyle.TextColor = System.Drawing.Color.SlateBlue;
        instance.resourceViewSettings.WeekendStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.WeekendStyle.TextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.WeekendStyle.TextShadowOffset = 2;
        instance.resourceViewSettings.WeekendStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.resourceViewSettings.WeekendStyle.TextLeftMargin = 0;
        instance.resourceViewSettings.WeekendStyle.TextTopMargin = 0;
        instance.resourceViewSettings.WeekendStyle.TextRightMargin = 0;
        instance.resourceViewSettings.WeekendStyle.TextBottomMargin = 0;
        instance.resourceViewSettings.WeekendStyle.BorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.WeekendStyle.BorderTopWidth = 1;
        instance.resourceViewSettings.WeekendStyle.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.WeekendStyle.BorderLeftWidth = 1;
        instance.resourceViewSettings.WeekendStyle.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.WeekendStyle.BorderBottomWidth = 1;
        instance.resourceViewSettings.WeekendStyle.BorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.WeekendStyle.BorderRightWidth = 1;
        instance.resourceViewSettings.WeekendStyle.LineColor = System.Drawing.Color.LightSteelBlue;
        // This swaps the body style's fill and brush: fill (210, 210, 240) and brush (220, 220,
        // 240).
        instance.resourceViewSettings.WeekendStyle.FillColor = System.Drawing.Color.FromArgb(210, 210, 240);
        instance.resourceViewSettings.WeekendStyle.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(220, 220, 240));
        instance.resourceViewSettings.WeekendStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(35605), 8.0f, System.Drawing.FontStyle.Bold);
        // The weekend header uses White text instead of DarkSlateBlue. Its four header borders are
        // Black with width 0, unlike the LightSteelBlue width-1 header borders of the body style.
        instance.resourceViewSettings.WeekendStyle.HeaderTextColor = System.Drawing.Color.White;
        instance.resourceViewSettings.WeekendStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.WeekendStyle.HeaderTextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.WeekendStyle.HeaderTextShadowOffset = 2;
        instance.resourceViewSettings.WeekendStyle.HeaderTextLeftMargin = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderTextTopMargin = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderTextRightMargin = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderTextBottomMargin = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderTopColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderTopWidth = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderLeftColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderLeftWidth = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderBottomColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderBottomWidth = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderRightColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.WeekendStyle.HeaderBorderRightWidth = 0;
        instance.resourceViewSettings.WeekendStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        // This is the only style in the method whose HeaderBrush is null. Every other style is
        // given the shared gradient.
        instance.resourceViewSettings.WeekendStyle.HeaderBrush = null;
        instance.resourceViewSettings.WeekendStyle.Image = null;
        instance.resourceViewSettings.WeekendStyle.ImageIndex = -2;
        instance.resourceViewSettings.WeekendStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.resourceViewSettings.WeekendStyle.ImageTransparency = 255;
        // The bottom timeline band starts here. The three bands are filled in the order bottom,
        // middle, top, with units Day, Month and Year, each with UnitCount 1. Each band reads its
        // Format from a different resource key.
        instance.resourceViewSettings.BottomTimelineSettings.Format = StringResources.GetString(35614);
        // Both "now" colours are Orange while ShowCurrentTime is Disabled. The same combination
        // repeats in the middle and top bands.
        instance.resourceViewSettings.BottomTimelineSettings.NowColor = System.Drawing.Color.Orange;
        instance.resourceViewSettings.BottomTimelineSettings.NowFillColor = System.Drawing.Color.Orange;
        instance.resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.BottomTimelineSettings.ShowTicks = IxvoTran.Scheduling.WinForms.State.Enabled;
        instance.resourceViewSettings.BottomTimelineSettings.Size = 24;
        // SpanCellCount is 0 and SpanTexts is Disabled in all three bands.
        instance.resourceViewSettings.BottomTimelineSettings.SpanCellCount = 0;
        instance.resourceViewSettings.BottomTimelineSettings.SpanTexts = IxvoTran.Scheduling.WinForms.State.Disabled;
        // Each timeline band leaves Style.Font null but sets HeaderFont to a new Font. Only the
        // header font changes from band to band.
        instance.resourceViewSettings.BottomTimelineSettings.Style.Font = null;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextShadowOffset = 2;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextLeftMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextTopMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextRightMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.TextBottomMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderTopWidth = 1;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftWidth = 1;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomWidth = 1;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.BorderRightWidth = 1;
        // Timeline line colour is SteelBlue, a darker shade than the LightSteelBlue used for their
        // borders and for the body and weekend lines.
        instance.resourceViewSettings.BottomTimelineSettings.Style.LineColor = System.Drawing.Color.SteelBlue;
        // SystemColors.Window follows the system's window colour instead of a fixed value, so the
        // timeline fill can change with the user's colour scheme while every other colour here
        // stays fixed.
        instance.resourceViewSettings.BottomTimelineSettings.Style.FillColor = System.Drawing.SystemColors.Window;
        instance.resourceViewSettings.BottomTimelineSettings.Style.Brush = null;
        // The bottom band's header font is 8 points and regular. The middle band uses 10-point
        // bold and the top band 12-point bold, so the text grows toward the top band.
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(35605), 8.0f);
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset = 2;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextTopMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextRightMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopColor = System.Drawing.Color.LightSteelBlue;
        // Timeline header borders keep their LightSteelBlue colour but have width 0 on all four
        // edges, in each of the three bands.
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth = 0;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth = 0;
        // All three bands align header text MiddleLeft, while the body and weekend header text is
        // MiddleCenter.
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        instance.resourceViewSettings.BottomTimelineSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.FromArgb(160, 170, 220), 90.0f);
        instance.resourceViewSettings.BottomTimelineSettings.Style.Image = null;
        instance.resourceViewSettings.BottomTimelineSettings.Style.ImageIndex = -2;
        instance.resourceViewSettings.BottomTimelineSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.resourceViewSettings.BottomTimelineSettings.Style.ImageTransparency = 255;
        // TickSize is 7 in all three bands, and ShowTicks is Enabled in each.
        instance.resourceViewSettings.BottomTimelineSettings.TickSize = 7;
        instance.resourceViewSettings.BottomTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Day;
        instance.resourceViewSettings.BottomTimelineSettings.UnitCount = 1;
        // The middle band matches the bottom one except for its Format resource, its Month unit,
        // its 10-point bold header font, and the text and header shadow colours.
        instance.resourceViewSettings.MiddleTimelineSettings.Format = StringResources.GetString(35608);
        instance.resourceViewSettings.MiddleTimelineSettings.NowColor = System.Drawing.Color.Orange;
        instance.resourceViewSettings.MiddleTimelineSettings.NowFillColor = System.Drawing.Color.Orange;
        instance.resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.MiddleTimelineSettings.ShowTicks = IxvoTran.Scheduling.WinForms.State.Enabled;
        instance.resourceViewSettings.MiddleTimelineSettings.Size = 24;
        instance.resourceViewSettings.MiddleTimelineSettings.SpanCellCount = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.SpanTexts = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.Font = null;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        // Here the shadow colour is Color.Empty, the default System.Drawing.Color value, not Black
        // as in the other blocks. The header shadow colour of this band is also Empty.
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowColor = System.Drawing.Color.Empty;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowOffset = 2;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextLeftMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextTopMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextRightMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.TextBottomMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopWidth = 1;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftWidth = 1;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomWidth = 1;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightWidth = 1;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.LineColor = System.Drawing.Color.SteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.FillColor = System.Drawing.SystemColors.Window;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.Brush = null;
        // The middle band header is 10 points bold, one step between the bottom band's 8 and the
        // top band's 12.
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(35605), 10.0f, System.Drawing.FontStyle.Bold);
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Empty;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset = 2;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth = 0;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.FromArgb(160, 170, 220), 90.0f);
        instance.resourceViewSettings.MiddleTimelineSettings.Style.Image = null;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.ImageIndex = -2;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.resourceViewSettings.MiddleTimelineSettings.Style.ImageTransparency = 255;
        instance.resourceViewSettings.MiddleTimelineSettings.TickSize = 7;
        // Unit Month with UnitCount 1 gives each cell of this band one month, between the bottom
        // band's days and the top band's years.
        instance.resourceViewSettings.MiddleTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Month;
        instance.resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
        // The top band starts here. It takes its Format from yet another resource key and
        // otherwise repeats the middle band's settings, apart from the differences listed below.
        instance.resourceViewSettings.TopTimelineSettings.Format = StringResources.GetString(35587);
        instance.resourceViewSettings.TopTimelineSettings.NowColor = System.Drawing.Color.Orange;
        instance.resourceViewSettings.TopTimelineSettings.NowFillColor = System.Drawing.Color.Orange;
        instance.resourceViewSettings.TopTimelineSettings.ShowCurrentTime = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.TopTimelineSettings.ShowTicks = IxvoTran.Scheduling.WinForms.State.Enabled;
        // The top band is 30 tall, while the bottom and middle bands are 24. It also has the
        // largest header font of the three bands.
        instance.resourceViewSettings.TopTimelineSettings.Size = 30;
        instance.resourceViewSettings.TopTimelineSettings.SpanCellCount = 0;
        instance.resourceViewSettings.TopTimelineSettings.SpanTexts = IxvoTran.Scheduling.WinForms.State.Disabled;
        instance.resourceViewSettings.TopTimelineSettings.Style.Font = null;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        // Unlike the middle band, the top band sets its text and header shadow colours to Black,
        // the same as the bottom band.
        instance.resourceViewSettings.TopTimelineSettings.Style.TextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextShadowOffset = 2;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextLeftMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextTopMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextRightMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.TextBottomMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderTopWidth = 1;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderLeftWidth = 1;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderBottomWidth = 1;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.BorderRightWidth = 1;
        instance.resourceViewSettings.TopTimelineSettings.Style.LineColor = System.Drawing.Color.SteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.FillColor = System.Drawing.SystemColors.Window;
        instance.resourceViewSettings.TopTimelineSettings.Style.Brush = null;
        // The top band header font is 12 points bold, the largest font built anywhere in this
        // method.
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(35605), 12.0f, System.Drawing.FontStyle.Bold);
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowOffset = 2;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextLeftMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextTopMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextRightMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextBottomMargin = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopWidth = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightColor = System.Drawing.Color.LightSteelBlue;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightWidth = 0;
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        // This is the fourth and last copy of the shared header gradient. Keep it identical to the
        // body header, bottom band and middle band copies if the shade should stay the same across
        // them.
        instance.resourceViewSettings.TopTimelineSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.FromArgb(160, 170, 220), 90.0f);
        instance.resourceViewSettings.TopTimelineSettings.Style.Image = null;
        instance.resourceViewSettings.TopTimelineSettings.Style.ImageIndex = -2;
        instance.resourceViewSettings.TopTimelineSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.resourceViewSettings.TopTimelineSettings.Style.ImageTransparency = 255;
        instance.resourceViewSettings.TopTimelineSettings.TickSize = 7;
        // The top band's unit is Year with a count of one. This is the coarsest band, above the
        // middle band's months and the bottom band's days.
        instance.resourceViewSettings.TopTimelineSettings.Unit = IxvoTran.Scheduling.WinForms.TimeUnit.Year;
        // This is the last assignment. The object is then fully filled, and nothing in this method
        // checks the values against each other before the method returns.
        instance.resourceViewSettings.TopTimelineSettings.UnitCount = 1;
    }

    #endregion
}
