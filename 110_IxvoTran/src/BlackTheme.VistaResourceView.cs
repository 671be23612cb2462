/*
 * Builds the dark theme's default settings for the resource view. It creates one new
 * ResourceViewSettings object, stores it in instance4.resourceViewSettings, and then writes every
 * value it needs in a single pass: layout and behaviour flags, the base cell style, the weekend
 * style, and three timeline bands using day, month and year units. Font family names, format
 * strings and brushes are all read from StringResources by numeric id, and each brush is rebuilt
 * from its serialized text by GraphicObject.Deserialize and then cast. Nothing is read back or
 * computed; the only result is the filled-in object left on instance4.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;

using IxvoTran.Licensing;
using IxvoTran.Drawing;

    internal sealed partial class BlackTheme : Theme
    {
        #region Construction

        /// <summary>
        /// Refills instance4.resourceViewSettings from scratch using only constants and resource
        /// lookups, and takes no arguments. instance4 must already be non-null when this runs,
        /// because every statement dereferences it; otherwise the first line throws
        /// NullReferenceException. Calling the method again replaces the whole settings object, so
        /// anything a caller changed on the previous object is not carried over. Every later
        /// statement writes through the object created first, so a failure part way through leaves
        /// instance4 holding a half-configured object.
        /// </summary>
        private static void InitializeVistaResourceViewSettings()
        {
            // This construction must stay first. Every following assignment writes into this
            // instance, and creating it any later would throw away the values already set. The
            // null argument is passed through exactly as written.
            instance4.resourceViewSettings = new ResourceViewSettings(null);
            // Dragging row headers to resize or reorder them is switched off. Collisions and
            // expandable rows are switched on.
            instance4.resourceViewSettings.AllowResizeRowHeaders = State.Disabled;
            instance4.resourceViewSettings.AllowMoveRowHeaders = State.Disabled;
            instance4.resourceViewSettings.EnableCollisions = State.Enabled;
            // The row title format flag is off. The format string is still assigned further down,
            // so it stays stored on the object even while this flag is disabled.
            instance4.resourceViewSettings.EnableRowTitleFormat = State.Disabled;
            instance4.resourceViewSettings.ExpandableRows = State.Enabled;
            // ItemAction.None means no item action is tied to expanding the active item.
            instance4.resourceViewSettings.ExpandActiveItemOn = ItemAction.None;
            // Both the outer grid and the inner grid use dotted lines. InnerGridStyle below
            // repeats the same value.
            instance4.resourceViewSettings.GridStyle = LineStyle.Dotted;
            instance4.resourceViewSettings.GroupRowHeader = State.Enabled;
            // FromArgb with four arguments takes alpha first. An alpha of 100 out of 255 gives
            // black at about 39% opacity (100 / 255 ≈ 0.39), so the header shadow darkens what
            // lies beneath it instead of covering it.
            instance4.resourceViewSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
            // The header shadow offset here is 2, while the text shadows further down use 1, so
            // header shadows stand out further than text shadows.
            instance4.resourceViewSettings.HeaderShadowOffset = 2;
            instance4.resourceViewSettings.HeaderShadowStyle = ShadowStyle.Fading;
            // HeaderSpacing is given a negative value as written. It is the only negative size in
            // this method apart from the image index fields.
            instance4.resourceViewSettings.HeaderSpacing = -1;
            instance4.resourceViewSettings.InnerGridStyle = LineStyle.Dotted;
            // The lane size of 26 and the minimum row size of 20 are both larger than the minimum
            // item size of 15.
            instance4.resourceViewSettings.LaneSize = 26;
            instance4.resourceViewSettings.MinItemSize = 15;
            // MaxItemSize is zero while MinItemSize is 15. The pair is stored exactly as written.
            instance4.resourceViewSettings.MaxItemSize = 0;
            // MinResourceLength is 50 and RowHeaderSize is 80, so the row header area starts wider
            // than the smallest resource length allowed.
            instance4.resourceViewSettings.MinResourceLength = 50;
            instance4.resourceViewSettings.MinRowSize = 20;
            // These two enum choices set how resource length is measured and how a resize is
            // bounded. They are plain constant assignments with no dependency on the other values.
            instance4.resourceViewSettings.ResourceLengthMethod = ResourceLengthMethod.Exact;
            instance4.resourceViewSettings.ResourceResizeMethod = ResourceResizeMethod.ItemBounds;
            // RowHeaderSize 80 sets the starting width of the header column for rows in this
            // theme.
            instance4.resourceViewSettings.RowHeaderSize = 80;
            // The format text comes from the resource table by id. Changing it means changing that
            // resource entry, not this line.
            instance4.resourceViewSettings.RowTitleFormat = StringResources.GetString(47505);
            // ScrollStep, SnapUnit with SnapUnitCount, and the bottom timeline's Unit with
            // UnitCount all equal one day here. When changing the day granularity, update all
            // three together so they stay aligned.
            instance4.resourceViewSettings.ScrollStep = System.TimeSpan.FromDays(1);
            instance4.resourceViewSettings.ShowPaddingDates = State.Enabled;
            instance4.resourceViewSettings.ShowResourceDuration = State.Enabled;
            // Sub-ticks are turned off, yet SubTickSize is still set to 4 below. The size is
            // stored regardless of the flag.
            instance4.resourceViewSettings.ShowSubTicks = State.Disabled;
            instance4.resourceViewSettings.SnapUnit = TimeUnit.Day;
            instance4.resourceViewSettings.SnapUnitCount = 1;
            instance4.resourceViewSettings.SubTickSize = 4;
            // Timelines is set to 2, but all three timeline setting blocks (bottom, middle and
            // top) are fully filled in further down. Each band therefore holds a complete style
            // whatever count ends up in use.
            instance4.resourceViewSettings.Timelines = 2;
            // TimelineScale 100 and ViewStyle Lanes are fixed constants. VisibleRows is set to 1.
            instance4.resourceViewSettings.TimelineScale = 100;
            instance4.resourceViewSettings.ViewStyle = ResourceViewStyle.Lanes;
            instance4.resourceViewSettings.VisibleRows = 1;
            // Font(string, float) measures em-size in points by default, so this is an 8-point
            // font. Resource id 47514 supplies the family name for every font in this method.
            // Changing that single resource entry therefore changes all text in the view,
            // including the 9-point bold timeline headers.
            instance4.resourceViewSettings.Style.Font = new Font(StringResources.GetString(47514), 8);
            // FromArgb with three arguments sets alpha to 255. The text is fully opaque white,
            // drawn over the dark brushes with a black fading shadow offset by 1.
            instance4.resourceViewSettings.Style.TextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.Style.TextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.Style.TextShadowOffset = 1;
            // The body text is anchored top-left with all four margins at zero, so it touches the
            // cell edge.
            instance4.resourceViewSettings.Style.TextAlignment = TextAlignment.TopLeft;
            instance4.resourceViewSettings.Style.TextLeftMargin = 0;
            instance4.resourceViewSettings.Style.TextTopMargin = 0;
            instance4.resourceViewSettings.Style.TextRightMargin = 0;
            instance4.resourceViewSettings.Style.TextBottomMargin = 0;
            // All four body borders get the same dark blue-grey (39, 44, 63), but their widths are
            // 0. The colours stay stored on the style even though no width is set for them.
            instance4.resourceViewSettings.Style.BorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.BorderTopWidth = 0;
            instance4.resourceViewSettings.Style.BorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.BorderLeftWidth = 0;
            instance4.resourceViewSettings.Style.BorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.BorderBottomWidth = 0;
            instance4.resourceViewSettings.Style.BorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.BorderRightWidth = 0;
            // The body LineColor (120, 124, 142) is lighter than the border colour (39, 44, 63).
            // The timeline bands below use a different LineColor.
            instance4.resourceViewSettings.Style.LineColor = Color.FromArgb(120, 124, 142);
            // FillColor is set to white and a Brush is deserialized right after it. Both values
            // are kept on the style.
            instance4.resourceViewSettings.Style.FillColor = Color.FromArgb(255, 255, 255);
            // The cast throws InvalidCastException if the deserialized object is not a
            // IxvoTran.Drawing.Brush, so any resource id used here must hold a serialized brush
            // of that type.
            instance4.resourceViewSettings.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47492));
            // The header font uses the same family and 8-point size as the body font, but bold.
            instance4.resourceViewSettings.Style.HeaderFont = new Font(StringResources.GetString(47514), 8, FontStyle.Bold);
            instance4.resourceViewSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.Style.HeaderTextShadowOffset = 1;
            // As in the body, all four header text margins are zero.
            instance4.resourceViewSettings.Style.HeaderTextLeftMargin = 0;
            instance4.resourceViewSettings.Style.HeaderTextTopMargin = 0;
            instance4.resourceViewSettings.Style.HeaderTextRightMargin = 0;
            instance4.resourceViewSettings.Style.HeaderTextBottomMargin = 0;
            // Unlike the body borders at width 0, the four header borders here use width 1 in the
            // same colour (39, 44, 63), so header cells get a one-pixel outline.
            instance4.resourceViewSettings.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.HeaderBorderTopWidth = 1;
            instance4.resourceViewSettings.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.HeaderBorderLeftWidth = 1;
            instance4.resourceViewSettings.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.HeaderBorderBottomWidth = 1;
            instance4.resourceViewSettings.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.Style.HeaderBorderRightWidth = 1;
            // Header text is centred both ways, while body text above is top-left.
            instance4.resourceViewSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
            // The header brush comes from its own resource id, distinct from the body brush id.
            // The cast can fail in the same way as the body brush cast.
            instance4.resourceViewSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47480));
            // The image fields are set explicitly, like every other field, so the look does not
            // depend on whatever defaults the style object starts with.
            instance4.resourceViewSettings.Style.Image = null;
            instance4.resourceViewSettings.Style.ImageIndex = -1;
            instance4.resourceViewSettings.Style.ImageTransparency = 255;
            instance4.resourceViewSettings.Style.ImageAlignment = ImageAlignment.Center;
            // WeekendStyle repeats the base style field by field with the same font, text colour
            // and shadow. It differs in borders, line colour and brushes.
            instance4.resourceViewSettings.WeekendStyle.Font = new Font(StringResources.GetString(47514), 8);
            instance4.resourceViewSettings.WeekendStyle.TextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.WeekendStyle.TextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.WeekendStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.TextShadowOffset = 1;
            instance4.resourceViewSettings.WeekendStyle.TextAlignment = TextAlignment.TopLeft;
            instance4.resourceViewSettings.WeekendStyle.TextLeftMargin = 0;
            instance4.resourceViewSettings.WeekendStyle.TextTopMargin = 0;
            instance4.resourceViewSettings.WeekendStyle.TextRightMargin = 0;
            instance4.resourceViewSettings.WeekendStyle.TextBottomMargin = 0;
            // The weekend borders reverse the base style's widths. Body borders here are black
            // with width 1, while weekend header borders further down have width 0. The base style
            // does the opposite: body width 0 and header width 1.
            instance4.resourceViewSettings.WeekendStyle.BorderTopColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.BorderTopWidth = 1;
            instance4.resourceViewSettings.WeekendStyle.BorderLeftColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.BorderLeftWidth = 1;
            instance4.resourceViewSettings.WeekendStyle.BorderBottomColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.BorderBottomWidth = 1;
            instance4.resourceViewSettings.WeekendStyle.BorderRightColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.BorderRightWidth = 1;
            // The weekend LineColor is pure black, where the base style uses (120, 124, 142).
            instance4.resourceViewSettings.WeekendStyle.LineColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.FillColor = Color.FromArgb(255, 255, 255);
            // The weekend body brush and header brush each come from their own resource ids. Both
            // depend on the stored text deserializing to an IxvoTran.Drawing.Brush.
            instance4.resourceViewSettings.WeekendStyle.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47313));
            // The weekend header font matches the base header font: same family, 8 points, bold.
            instance4.resourceViewSettings.WeekendStyle.HeaderFont = new Font(StringResources.GetString(47514), 8, FontStyle.Bold);
            instance4.resourceViewSettings.WeekendStyle.HeaderTextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.WeekendStyle.HeaderTextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.WeekendStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.HeaderTextShadowOffset = 1;
            instance4.resourceViewSettings.WeekendStyle.HeaderTextLeftMargin = 0;
            instance4.resourceViewSettings.WeekendStyle.HeaderTextTopMargin = 0;
            instance4.resourceViewSettings.WeekendStyle.HeaderTextRightMargin = 0;
            instance4.resourceViewSettings.WeekendStyle.HeaderTextBottomMargin = 0;
            // All four weekend header border widths are zero, so their black colours are stored
            // without a width.
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderTopColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderTopWidth = 0;
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderLeftColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderLeftWidth = 0;
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderBottomColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderBottomWidth = 0;
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderRightColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.WeekendStyle.HeaderBorderRightWidth = 0;
            // Weekend header text is centred like the base header text. The timeline headers below
            // use MiddleLeft instead.
            instance4.resourceViewSettings.WeekendStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
            instance4.resourceViewSettings.WeekendStyle.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47258));
            instance4.resourceViewSettings.WeekendStyle.Image = null;
            instance4.resourceViewSettings.WeekendStyle.ImageIndex = -1;
            instance4.resourceViewSettings.WeekendStyle.ImageTransparency = 255;
            instance4.resourceViewSettings.WeekendStyle.ImageAlignment = ImageAlignment.Center;
            // The bottom timeline band starts here. Its text settings match the base style, and
            // the band is configured before the middle and top bands.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.Font = new Font(StringResources.GetString(47514), 8);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextShadowOffset = 1;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextLeftMargin = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextTopMargin = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextRightMargin = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.TextBottomMargin = 0;
            // The border colour is the same dark blue-grey at width 0 as in the base body style.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderTopWidth = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftWidth = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomWidth = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.BorderRightWidth = 0;
            // Here LineColor equals the border colour (39, 44, 63) instead of the base style's
            // lighter (120, 124, 142). The middle band does the same, while the top band uses
            // black.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.LineColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.FillColor = Color.FromArgb(255, 255, 255);
            // Resource id 47246 feeds both Brush and HeaderBrush in this band. It also feeds the
            // middle band's two brushes and the top band's HeaderBrush, so changing that one entry
            // restyles five brushes at once.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47246));
            // The bottom band header uses an 8-point bold font, while the middle and top bands use
            // 9 points.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(47514), 8, FontStyle.Bold);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset = 1;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextTopMargin = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextRightMargin = 0;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin = 0;
            // As in the base style, header borders are width 1 and body borders width 0.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth = 1;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth = 1;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth = 1;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth = 1;
            // Timeline header text is vertically centred but left-aligned, which differs from the
            // MiddleCenter used by the base and weekend headers.
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47246));
            instance4.resourceViewSettings.BottomTimelineSettings.Style.Image = null;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.ImageIndex = -1;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.ImageTransparency = 255;
            instance4.resourceViewSettings.BottomTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
            // The bottom band counts one day per cell. This matches ScrollStep and SnapUnit above.
            instance4.resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Day;
            instance4.resourceViewSettings.BottomTimelineSettings.UnitCount = 1;
            // The label format for each day cell is read from the resource table. The middle and
            // top bands each use a different format id.
            instance4.resourceViewSettings.BottomTimelineSettings.Format = StringResources.GetString(47206);
            // The bottom band is 24 units tall, the same as the middle band. The top band uses 30.
            instance4.resourceViewSettings.BottomTimelineSettings.Size = 24;
            // Ticks are on with size 7 in all three bands.
            instance4.resourceViewSettings.BottomTimelineSettings.ShowTicks = State.Enabled;
            instance4.resourceViewSettings.BottomTimelineSettings.TickSize = 7;
            // Span texts are off here and SpanCellCount is 0. The same pair is used in every band.
            instance4.resourceViewSettings.BottomTimelineSettings.SpanTexts = State.Disabled;
            instance4.resourceViewSettings.BottomTimelineSettings.SpanCellCount = 0;
            // The current-time marker is disabled, yet NowColor and NowFillColor are still set to
            // orange (255, 165, 0). Both colours are stored with the flag off, and the same pair
            // repeats in every band.
            instance4.resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = State.Disabled;
            instance4.resourceViewSettings.BottomTimelineSettings.NowColor = Color.FromArgb(255, 165, 0);
            instance4.resourceViewSettings.BottomTimelineSettings.NowFillColor = Color.FromArgb(255, 165, 0);
            // The middle band copies the bottom band's settings. It differs only in its 9-point
            // header font, its month unit and its own format string.
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.Font = new Font(StringResources.GetString(47514), 8);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowOffset = 1;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextLeftMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextTopMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextRightMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.TextBottomMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopWidth = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftWidth = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomWidth = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightWidth = 0;
            // The middle band keeps the same LineColor as the bottom band, (39, 44, 63).
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.LineColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.FillColor = Color.FromArgb(255, 255, 255);
            // This brush uses the shared resource id 47246 again, like the bottom band.
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47246));
            // A 9-point bold header, one point larger than the bottom band's header.
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(47514), 9, FontStyle.Bold);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset = 1;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin = 0;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin = 0;
            // Header borders are width 1 in the shared dark blue-grey, following the bottom band's
            // pattern.
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth = 1;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth = 1;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth = 1;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth = 1;
            // Left-aligned header text, as in the other timeline bands.
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47246));
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.Image = null;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.ImageIndex = -1;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.ImageTransparency = 255;
            instance4.resourceViewSettings.MiddleTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
            // The middle band groups time by one month per cell, sitting between the day cells
            // below and the year cells above.
            instance4.resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
            instance4.resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
            // The month label format comes from its own resource id.
            instance4.resourceViewSettings.MiddleTimelineSettings.Format = StringResources.GetString(47120);
            // The middle band is 24 tall, like the bottom band.
            instance4.resourceViewSettings.MiddleTimelineSettings.Size = 24;
            instance4.resourceViewSettings.MiddleTimelineSettings.ShowTicks = State.Enabled;
            instance4.resourceViewSettings.MiddleTimelineSettings.TickSize = 7;
            instance4.resourceViewSettings.MiddleTimelineSettings.SpanTexts = State.Disabled;
            instance4.resourceViewSettings.MiddleTimelineSettings.SpanCellCount = 0;
            // The current-time marker is off here too, with the same orange colours stored.
            instance4.resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = State.Disabled;
            instance4.resourceViewSettings.MiddleTimelineSettings.NowColor = Color.FromArgb(255, 165, 0);
            instance4.resourceViewSettings.MiddleTimelineSettings.NowFillColor = Color.FromArgb(255, 165, 0);
            // The top band begins here with the same 8-point body font as the other bands. It
            // differs in line colour, body brush, size, unit and format.
            instance4.resourceViewSettings.TopTimelineSettings.Style.Font = new Font(StringResources.GetString(47514), 8);
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextShadowOffset = 1;
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextLeftMargin = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextTopMargin = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextRightMargin = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.TextBottomMargin = 0;
            // Body borders are again width 0 in the shared dark blue-grey.
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderTopWidth = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderLeftWidth = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderBottomWidth = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.BorderRightWidth = 0;
            // The top band's LineColor is pure black, unlike the (39, 44, 63) used by the bottom
            // and middle bands.
            instance4.resourceViewSettings.TopTimelineSettings.Style.LineColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.TopTimelineSettings.Style.FillColor = Color.FromArgb(255, 255, 255);
            // The top band's body brush comes from its own id, while its HeaderBrush below goes
            // back to the shared 47246.
            instance4.resourceViewSettings.TopTimelineSettings.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47131));
            // A 9-point bold header, matching the middle band.
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(47514), 9, FontStyle.Bold);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowOffset = 1;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextLeftMargin = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextTopMargin = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextRightMargin = 0;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextBottomMargin = 0;
            // Header borders are width 1, following the same pattern as the other bands.
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopWidth = 1;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth = 1;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth = 1;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightWidth = 1;
            // Top band header text is left-aligned as well.
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
            instance4.resourceViewSettings.TopTimelineSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(47246));
            instance4.resourceViewSettings.TopTimelineSettings.Style.Image = null;
            instance4.resourceViewSettings.TopTimelineSettings.Style.ImageIndex = -1;
            instance4.resourceViewSettings.TopTimelineSettings.Style.ImageTransparency = 255;
            instance4.resourceViewSettings.TopTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
            // The top band uses one year per cell, the coarsest of the three units (day, month,
            // year).
            instance4.resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
            instance4.resourceViewSettings.TopTimelineSettings.UnitCount = 1;
            // The year label format is read from its own resource id.
            instance4.resourceViewSettings.TopTimelineSettings.Format = StringResources.GetString(47153);
            // Size 30 makes the top band taller than the two 24-unit bands below it.
            instance4.resourceViewSettings.TopTimelineSettings.Size = 30;
            // Ticks are shown with size 7, matching the other bands.
            instance4.resourceViewSettings.TopTimelineSettings.ShowTicks = State.Enabled;
            instance4.resourceViewSettings.TopTimelineSettings.TickSize = 7;
            instance4.resourceViewSettings.TopTimelineSettings.SpanTexts = State.Disabled;
            instance4.resourceViewSettings.TopTimelineSettings.SpanCellCount = 0;
            // The last assignments leave the current-time marker disabled with orange colours
            // stored. After this line the settings object on instance4 is fully populated.
            instance4.resourceViewSettings.TopTimelineSettings.ShowCurrentTime = State.Disabled;
            instance4.resourceViewSettings.TopTimelineSettings.NowColor = Color.FromArgb(255, 165, 0);
            instance4.resourceViewSettings.TopTimelineSettings.NowFillColor = Color.FromArgb(255, 165, 0);
        }

        #endregion
    }
