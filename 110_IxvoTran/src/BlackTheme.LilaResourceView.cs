/*
 * Builds the lila colour set of the resource-view settings for BlackTheme and stores it in the
 * shared instance2 object. One gradient brush is built first as a template. A fresh
 * ResourceViewSettings is then created and filled in a fixed order: layout and behaviour values,
 * the regular cell style, the weekend style, and finally the bottom, middle and top timeline
 * blocks, each with its own style. Each header that uses the gradient gets its own Clone of the
 * template. Because the settings object is new, any earlier values on instance2 are dropped.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Scheduling.WinForms;
using ShadowStyle = IxvoTran.Scheduling.ShadowStyle;
using TextAlignment = IxvoTran.Drawing.TextAlignment;
using ImageAlignment = IxvoTran.Drawing.ImageAlignment;

internal sealed partial class BlackTheme : Theme {
        /// <summary>
        /// Static and private, so instance2 must be a static member reachable from BlackTheme. Each
        /// call allocates new fonts, brushes and a new settings object. It does not merge with
        /// earlier values; it overwrites them completely.
        /// </summary>
        private static void InitializeLilaResourceViewSettings() {
            // Both endpoint colours are Color.Empty because the visible colours come from
            // InterpolationColors below. The brush itself is only a template and is never assigned
            // to a style directly.
            var headerBrush = new IxvoTran.Drawing.LinearGradientBrush(Color.Empty, Color.Empty);
            headerBrush.Angle = 90f;
            // The blend is sized for three stops, so Positions and Colors below each need three
            // entries in matching order. The colours run White at 0, MediumOrchid at the midpoint
            // 0.5 and Violet at the end 1, along the 90-degree direction set by Angle.
            headerBrush.InterpolationColors = new ColorBlend(3);
            headerBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
            headerBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.MediumOrchid, Color.Violet };

            // The constructor gets a null argument. Everything below writes through the local
            // alias settings, which refers to this same new object.
            instance2.resourceViewSettings = new ResourceViewSettings(null);
            ResourceViewSettings settings = instance2.resourceViewSettings;
            // Row headers can be neither resized nor reordered by the user. Rows can still be
            // expanded, but activating an item does not expand it, because ExpandActiveItemOn is
            // None.
            settings.AllowResizeRowHeaders = State.Disabled;
            settings.AllowMoveRowHeaders = State.Disabled;
            settings.EnableCollisions = State.Enabled;
            settings.EnableRowTitleFormat = State.Disabled;
            settings.ExpandableRows = State.Enabled;
            settings.ExpandActiveItemOn = ItemAction.None;
            settings.GridStyle = LineStyle.Dotted;
            settings.GroupRowHeader = State.Enabled;
            // Black at alpha 100 out of 255, about 39 percent opaque, with an offset of 3.
            // HeaderShadowStyle is None here, so these values only take effect if the style is
            // changed.
            settings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
            settings.HeaderShadowOffset = 3;
            settings.HeaderShadowStyle = ShadowStyle.None;
            settings.HeaderSpacing = -1;
            settings.InnerGridStyle = LineStyle.Dotted;
            // Size limits in one group: lanes are 26 high, items at least 15, rows at least 20,
            // row headers 100 wide and resources at least 50 long. MaxItemSize is 0.
            settings.LaneSize = 26;
            settings.MinItemSize = 15;
            settings.MaxItemSize = 0;
            settings.MinResourceLength = 50;
            settings.MinRowSize = 20;
            settings.ResourceLengthMethod = ResourceLengthMethod.Exact;
            settings.ResourceResizeMethod = ResourceResizeMethod.ItemBounds;
            settings.RowHeaderSize = 100;
            settings.RowTitleFormat = StringResources.GetString(46303);
            // Scrolling moves one day per step, and dragging snaps to 1 day. Both match the bottom
            // timeline's unit of one day set further down.
            settings.ScrollStep = TimeSpanFactory.OneDay;
            settings.ShowPaddingDates = State.Enabled;
            settings.ShowResourceDuration = State.Enabled;
            settings.ShowSubTicks = State.Disabled;
            settings.SnapUnit = TimeUnit.Day;
            settings.SnapUnitCount = 1;
            settings.SubTickSize = 4;
            settings.Timelines = 2;
            settings.TimelineScale = 100;
            settings.ViewStyle = ResourceViewStyle.General;
            settings.VisibleRows = 1;

            // Style holds the look of ordinary cells and row headers. WeekendStyle below sets the
            // same properties with different colours for weekend cells.
            var style = settings.Style;
            // The font family name comes from string resource 46296. Every style in this method
            // reuses it, varying only size and weight. Each style gets its own Font instance.
            style.Font = new Font(StringResources.GetString(46296), 8f);
            style.TextColor = Color.Black;
            style.TextShadowStyle = ShadowStyle.None;
            style.TextShadowColor = Color.Black;
            style.TextShadowOffset = 2;
            style.TextAlignment = TextAlignment.TopLeft;
            style.TextLeftMargin = 0;
            style.TextTopMargin = 0;
            style.TextRightMargin = 0;
            style.TextBottomMargin = 0;
            style.BorderTopColor = Color.MediumOrchid;
            style.BorderTopWidth = 1;
            style.BorderLeftColor = Color.MediumOrchid;
            style.BorderLeftWidth = 1;
            style.BorderBottomColor = Color.MediumOrchid;
            style.BorderBottomWidth = 1;
            style.BorderRightColor = Color.MediumOrchid;
            style.BorderRightWidth = 1;
            style.LineColor = Color.Purple;
            // FillColor and Brush are both set to RGB 255, 240, 255, a fully opaque light tint.
            // The three-argument FromArgb overload takes red, green and blue and fixes alpha at
            // 255.
            style.FillColor = Color.FromArgb(255, 240, 255);
            style.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(255, 240, 255));
            style.HeaderFont = new Font(StringResources.GetString(46296), 8f, FontStyle.Bold);
            style.HeaderTextColor = Color.Black;
            style.HeaderTextShadowStyle = ShadowStyle.None;
            style.HeaderTextShadowColor = Color.Black;
            style.HeaderTextShadowOffset = 2;
            style.HeaderTextLeftMargin = 0;
            style.HeaderTextTopMargin = 0;
            style.HeaderTextRightMargin = 0;
            style.HeaderTextBottomMargin = 0;
            style.HeaderBorderTopColor = Color.MediumOrchid;
            style.HeaderBorderTopWidth = 1;
            style.HeaderBorderLeftColor = Color.MediumOrchid;
            style.HeaderBorderLeftWidth = 1;
            style.HeaderBorderBottomColor = Color.MediumOrchid;
            style.HeaderBorderBottomWidth = 1;
            style.HeaderBorderRightColor = Color.MediumOrchid;
            style.HeaderBorderRightWidth = 1;
            style.HeaderTextAlignment = TextAlignment.MiddleCenter;
            // A clone instead of the template keeps each header brush a separate object. Changing
            // one style's brush then does not touch another. The as cast yields null if Clone
            // returns something that is not a Brush.
            style.HeaderBrush = headerBrush.Clone() as IxvoTran.Drawing.Brush;
            style.Image = null;
            style.ImageIndex = -2;
            style.ImageAlignment = ImageAlignment.Center;
            style.ImageTransparency = 255;

            // Compared with Style, weekend cells use Purple borders instead of MediumOrchid and a
            // stronger tint. Their header has white text, zero-width borders and no gradient.
            var weekendStyle = settings.WeekendStyle;
            weekendStyle.Font = new Font(StringResources.GetString(46296), 8f);
            weekendStyle.TextColor = Color.Black;
            weekendStyle.TextShadowStyle = ShadowStyle.None;
            weekendStyle.TextShadowColor = Color.Black;
            weekendStyle.TextShadowOffset = 2;
            weekendStyle.TextAlignment = TextAlignment.TopLeft;
            weekendStyle.TextLeftMargin = 0;
            weekendStyle.TextTopMargin = 0;
            weekendStyle.TextRightMargin = 0;
            weekendStyle.TextBottomMargin = 0;
            weekendStyle.BorderTopColor = Color.Purple;
            weekendStyle.BorderTopWidth = 1;
            weekendStyle.BorderLeftColor = Color.Purple;
            weekendStyle.BorderLeftWidth = 1;
            weekendStyle.BorderBottomColor = Color.Purple;
            weekendStyle.BorderBottomWidth = 1;
            weekendStyle.BorderRightColor = Color.Purple;
            weekendStyle.BorderRightWidth = 1;
            weekendStyle.LineColor = Color.Purple;
            // Green is 200 here against 240 in Style, so weekend cells come out darker pink than
            // ordinary ones. The RGB 255, 200, 255 colour goes to both FillColor and Brush.
            weekendStyle.FillColor = Color.FromArgb(255, 200, 255);
            weekendStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(255, 200, 255));
            weekendStyle.HeaderFont = new Font(StringResources.GetString(46296), 8f, FontStyle.Bold);
            weekendStyle.HeaderTextColor = Color.White;
            weekendStyle.HeaderTextShadowStyle = ShadowStyle.None;
            weekendStyle.HeaderTextShadowColor = Color.Black;
            weekendStyle.HeaderTextShadowOffset = 2;
            weekendStyle.HeaderTextLeftMargin = 0;
            weekendStyle.HeaderTextTopMargin = 0;
            weekendStyle.HeaderTextRightMargin = 0;
            weekendStyle.HeaderTextBottomMargin = 0;
            weekendStyle.HeaderBorderTopColor = Color.MediumOrchid;
            // All four header border widths are 0 while their colours are still set, and
            // HeaderBrush is null. The weekend header therefore gets neither the gradient nor a
            // border.
            weekendStyle.HeaderBorderTopWidth = 0;
            weekendStyle.HeaderBorderLeftColor = Color.MediumOrchid;
            weekendStyle.HeaderBorderLeftWidth = 0;
            weekendStyle.HeaderBorderBottomColor = Color.MediumOrchid;
            weekendStyle.HeaderBorderBottomWidth = 0;
            weekendStyle.HeaderBorderRightColor = Color.MediumOrchid;
            weekendStyle.HeaderBorderRightWidth = 0;
            weekendStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
            weekendStyle.HeaderBrush = null;
            weekendStyle.Image = null;
            weekendStyle.ImageIndex = -2;
            weekendStyle.ImageAlignment = ImageAlignment.Center;
            weekendStyle.ImageTransparency = 255;

            // The bottom timeline is the finest of the three: one cell per day, 24 high. Its label
            // format comes from string resource 46332.
            var bottom = settings.BottomTimelineSettings;
            bottom.Format = StringResources.GetString(46332);
            bottom.NowColor = Color.Orange;
            bottom.NowFillColor = Color.Orange;
            // The Orange now-marker colours are set for all three timelines, but ShowCurrentTime
            // is Disabled in each. They only matter if that flag is enabled.
            bottom.ShowCurrentTime = State.Disabled;
            bottom.ShowTicks = State.Enabled;
            bottom.Size = 24;
            bottom.SpanCellCount = 0;
            bottom.SpanTexts = State.Disabled;
            var bottomStyle = bottom.Style;
            // Font is null for every timeline style, while HeaderFont is always set. For the three
            // bands, HeaderFont is the only font chosen in this method.
            bottomStyle.Font = null;
            bottomStyle.TextColor = Color.Black;
            bottomStyle.TextShadowStyle = ShadowStyle.None;
            bottomStyle.TextShadowColor = Color.Black;
            bottomStyle.TextShadowOffset = 2;
            bottomStyle.TextAlignment = TextAlignment.TopLeft;
            bottomStyle.TextLeftMargin = 0;
            bottomStyle.TextTopMargin = 0;
            bottomStyle.TextRightMargin = 0;
            bottomStyle.TextBottomMargin = 0;
            bottomStyle.BorderTopColor = Color.Purple;
            bottomStyle.BorderTopWidth = 1;
            bottomStyle.BorderLeftColor = Color.Purple;
            bottomStyle.BorderLeftWidth = 1;
            bottomStyle.BorderBottomColor = Color.Purple;
            bottomStyle.BorderBottomWidth = 1;
            bottomStyle.BorderRightColor = Color.Purple;
            bottomStyle.BorderRightWidth = 1;
            bottomStyle.LineColor = Color.Purple;
            // SystemColors.Window follows the operating system's window colour, not a fixed value.
            // Timeline backgrounds can therefore differ between machines, unlike the fixed tints
            // of the cell styles.
            bottomStyle.FillColor = SystemColors.Window;
            bottomStyle.Brush = null;
            // The bottom header uses 8 points, regular. The middle and top headers step up to 10
            // and 12 points bold, so text grows with the time unit.
            bottomStyle.HeaderFont = new Font(StringResources.GetString(46296), 8f);
            bottomStyle.HeaderTextColor = Color.Black;
            bottomStyle.HeaderTextShadowStyle = ShadowStyle.None;
            bottomStyle.HeaderTextShadowColor = Color.Black;
            bottomStyle.HeaderTextShadowOffset = 2;
            bottomStyle.HeaderTextLeftMargin = 0;
            bottomStyle.HeaderTextTopMargin = 0;
            bottomStyle.HeaderTextRightMargin = 0;
            bottomStyle.HeaderTextBottomMargin = 0;
            bottomStyle.HeaderBorderTopColor = Color.Purple;
            bottomStyle.HeaderBorderTopWidth = 1;
            bottomStyle.HeaderBorderLeftColor = Color.Purple;
            bottomStyle.HeaderBorderLeftWidth = 1;
            bottomStyle.HeaderBorderBottomColor = Color.Purple;
            bottomStyle.HeaderBorderBottomWidth = 1;
            bottomStyle.HeaderBorderRightColor = Color.Purple;
            bottomStyle.HeaderBorderRightWidth = 1;
            bottomStyle.HeaderTextAlignment = TextAlignment.MiddleLeft;
            bottomStyle.HeaderBrush = headerBrush.Clone() as IxvoTran.Drawing.Brush;
            bottomStyle.Image = null;
            bottomStyle.ImageIndex = -2;
            bottomStyle.ImageAlignment = ImageAlignment.Center;
            bottomStyle.ImageTransparency = 255;
            // TickSize is 7 on all three timelines. It is set after the style block, but it
            // belongs to the timeline settings, not to bottomStyle.
            bottom.TickSize = 7;
            bottom.Unit = TimeUnit.Day;
            bottom.UnitCount = 1;

            // The middle timeline shows one cell per month at height 24. Its format comes from
            // string resource 46310 and its header font is 10 points bold.
            var middle = settings.MiddleTimelineSettings;
            middle.Format = StringResources.GetString(46310);
            middle.NowColor = Color.Orange;
            middle.NowFillColor = Color.Orange;
            middle.ShowCurrentTime = State.Disabled;
            middle.ShowTicks = State.Enabled;
            middle.Size = 24;
            middle.SpanCellCount = 0;
            middle.SpanTexts = State.Disabled;
            var middleStyle = middle.Style;
            middleStyle.Font = null;
            middleStyle.TextColor = Color.Black;
            middleStyle.TextShadowStyle = ShadowStyle.None;
            middleStyle.TextShadowColor = Color.Black;
            middleStyle.TextShadowOffset = 2;
            middleStyle.TextAlignment = TextAlignment.TopLeft;
            middleStyle.TextLeftMargin = 0;
            middleStyle.TextTopMargin = 0;
            middleStyle.TextRightMargin = 0;
            middleStyle.TextBottomMargin = 0;
            middleStyle.BorderTopColor = Color.Purple;
            middleStyle.BorderTopWidth = 1;
            middleStyle.BorderLeftColor = Color.Purple;
            middleStyle.BorderLeftWidth = 1;
            middleStyle.BorderBottomColor = Color.Purple;
            middleStyle.BorderBottomWidth = 1;
            middleStyle.BorderRightColor = Color.Purple;
            middleStyle.BorderRightWidth = 1;
            middleStyle.LineColor = Color.Purple;
            middleStyle.FillColor = SystemColors.Window;
            middleStyle.Brush = null;
            middleStyle.HeaderFont = new Font(StringResources.GetString(46296), 10f, FontStyle.Bold);
            middleStyle.HeaderTextColor = Color.Black;
            middleStyle.HeaderTextShadowStyle = ShadowStyle.None;
            middleStyle.HeaderTextShadowColor = Color.Black;
            middleStyle.HeaderTextShadowOffset = 2;
            middleStyle.HeaderTextLeftMargin = 0;
            middleStyle.HeaderTextTopMargin = 0;
            middleStyle.HeaderTextRightMargin = 0;
            middleStyle.HeaderTextBottomMargin = 0;
            middleStyle.HeaderBorderTopColor = Color.Purple;
            middleStyle.HeaderBorderTopWidth = 1;
            middleStyle.HeaderBorderLeftColor = Color.Purple;
            middleStyle.HeaderBorderLeftWidth = 1;
            middleStyle.HeaderBorderBottomColor = Color.Purple;
            middleStyle.HeaderBorderBottomWidth = 1;
            middleStyle.HeaderBorderRightColor = Color.Purple;
            middleStyle.HeaderBorderRightWidth = 1;
            middleStyle.HeaderTextAlignment = TextAlignment.MiddleLeft;
            // Again a separate clone of the same gradient, so the bottom, middle and top headers
            // look alike but share no brush object.
            middleStyle.HeaderBrush = headerBrush.Clone() as IxvoTran.Drawing.Brush;
            middleStyle.Image = null;
            middleStyle.ImageIndex = -2;
            middleStyle.ImageAlignment = ImageAlignment.Center;
            middleStyle.ImageTransparency = 255;
            middle.TickSize = 7;
            middle.Unit = TimeUnit.Month;
            middle.UnitCount = 1;

            // The top timeline is the coarsest at one cell per year. It is the tallest band at 30,
            // against 24 for the others, to fit its 12-point bold header font.
            var top = settings.TopTimelineSettings;
            // The year labels take their format from string resource 46237. Each band reads its
            // own resource ID, so the three formats can be changed independently.
            top.Format = StringResources.GetString(46237);
            top.NowColor = Color.Orange;
            top.NowFillColor = Color.Orange;
            top.ShowCurrentTime = State.Disabled;
            top.ShowTicks = State.Enabled;
            top.Size = 30;
            top.SpanCellCount = 0;
            top.SpanTexts = State.Disabled;
            var topStyle = top.Style;
            topStyle.Font = null;
            topStyle.TextColor = Color.Black;
            topStyle.TextShadowStyle = ShadowStyle.None;
            topStyle.TextShadowColor = Color.Black;
            topStyle.TextShadowOffset = 2;
            topStyle.TextAlignment = TextAlignment.TopLeft;
            topStyle.TextLeftMargin = 0;
            topStyle.TextTopMargin = 0;
            topStyle.TextRightMargin = 0;
            topStyle.TextBottomMargin = 0;
            topStyle.BorderTopColor = Color.Purple;
            topStyle.BorderTopWidth = 1;
            topStyle.BorderLeftColor = Color.Purple;
            topStyle.BorderLeftWidth = 1;
            topStyle.BorderBottomColor = Color.Purple;
            topStyle.BorderBottomWidth = 1;
            topStyle.BorderRightColor = Color.Purple;
            topStyle.BorderRightWidth = 1;
            topStyle.LineColor = Color.Purple;
            topStyle.FillColor = SystemColors.Window;
            topStyle.Brush = null;
            topStyle.HeaderFont = new Font(StringResources.GetString(46296), 12f, FontStyle.Bold);
            topStyle.HeaderTextColor = Color.Black;
            topStyle.HeaderTextShadowStyle = ShadowStyle.None;
            topStyle.HeaderTextShadowColor = Color.Black;
            topStyle.HeaderTextShadowOffset = 2;
            topStyle.HeaderTextLeftMargin = 0;
            topStyle.HeaderTextTopMargin = 0;
            topStyle.HeaderTextRightMargin = 0;
            topStyle.HeaderTextBottomMargin = 0;
            topStyle.HeaderBorderTopColor = Color.Purple;
            topStyle.HeaderBorderTopWidth = 1;
            topStyle.HeaderBorderLeftColor = Color.Purple;
            topStyle.HeaderBorderLeftWidth = 1;
            topStyle.HeaderBorderBottomColor = Color.Purple;
            topStyle.HeaderBorderBottomWidth = 1;
            topStyle.HeaderBorderRightColor = Color.Purple;
            topStyle.HeaderBorderRightWidth = 1;
            topStyle.HeaderTextAlignment = TextAlignment.MiddleLeft;
            topStyle.HeaderBrush = headerBrush.Clone() as IxvoTran.Drawing.Brush;
            topStyle.Image = null;
            topStyle.ImageIndex = -2;
            topStyle.ImageAlignment = ImageAlignment.Center;
            topStyle.ImageTransparency = 255;
            top.TickSize = 7;
            // With bottom Day, middle Month and top Year, each at UnitCount 1, each band's cells
            // group whole cells of the band beneath.
            top.Unit = TimeUnit.Year;
            top.UnitCount = 1;
        }
}
