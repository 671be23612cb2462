/*
 * Builds one fixed appearance for the scheduling controls by filling every settings object that a
 * Theme exposes with hard-coded colors, sizes, flags and values read from StringResources. All the
 * work happens in the constructor, in one pass per area. Each area first gets a fresh settings
 * object from its Create method, then has its properties written one by one. Brushes are strings
 * looked up by number and turned into Drag.Brush objects through Drag.GraphicObject.Deserialize.
 * Fonts take their family name from a resource string. The overridden read-only properties hand
 * the stored objects back to whatever reads the Theme, and no other code in the class writes to
 * the fields after construction.
 */
using System;
using System.ComponentModel;
using Drag = IxvoTran.Drawing;

namespace IxvoTran.Scheduling.WinForms
{

    /// <summary>
    /// ToolboxItem(false) keeps the class off the Windows Forms designer toolbox. The class has no
    /// access modifier, so it is internal and can only be created inside its own assembly. It
    /// derives from Theme and overrides the read-only members that Theme declares, so any code
    /// holding a Theme reference gets these values.
    /// </summary>
    [ToolboxItem(false)]
    class CustomTheme : Theme
    {
        /// <summary>
        /// The order inside this constructor matters: each field is filled by its Create method
        /// before any of its properties are written. The fields have no initializers, so they are
        /// null until that point, and writing a property any earlier would throw
        /// NullReferenceException. An exception from GetString, Deserialize, a cast, a Font
        /// constructor or TimeSpan.Parse leaves the constructor, and no theme instance is produced.
        /// </summary>
        public CustomTheme()
        {
            // Marks the theme as the Custom appearance. The ControlAppearance override returns
            // this value unchanged, so consumers that branch on the appearance kind see Custom
            // rather than one of the other ControlAppearance values.
            controlAppearance = ControlAppearance.Custom;

            // The control style holds the chrome that is shared by all views: the push buttons and
            // both scroll bars. Its three button brushes cover the resting, pointer-over and
            // pressed states, and each state comes from a different resource key.
            controlStyle = CreateControlStyle();
            // Each brush is built the same way. The resource string is fetched,
            // GraphicObject.Deserialize turns it into an object, and the explicit cast narrows it
            // to Drag.Brush. If Deserialize returns an object that is not a Drag.Brush, the cast
            // throws InvalidCastException. A null result would pass through the cast as null.
            controlStyle.ButtonFillBrush = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42218));
            controlStyle.ButtonFillBrushOver = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42120));
            controlStyle.ButtonFillBrushDown = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42070));
            // FromArgb takes alpha first. Alpha 255 with 198 in each color channel gives an opaque
            // light gray outline around the buttons.
            controlStyle.ButtonBorderColor = System.Drawing.Color.FromArgb(255, 198, 198, 198);
            // The horizontal scroll bar uses five brushes: fill, fill while the pointer is over
            // it, fill while pressed, back, and dark back. The vertical bar below uses the same
            // five resource keys in the same slots, so changing one key restyles both bars
            // together.
            controlStyle.HScrollBarFillBrush = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42014));
            controlStyle.HScrollBarFillBrushOver = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(41986));
            controlStyle.HScrollBarFillBrushDown = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42038));
            controlStyle.HScrollBarBackBrush = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42042));
            controlStyle.HScrollBarBackBrushDark = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42030));
            // Alpha 0 makes this white fully transparent, so under normal alpha blending the
            // scroll bar border adds nothing visible, whatever the color channels hold.
            controlStyle.HScrollBarBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // These lines mirror the horizontal bar's brushes key for key and also use the
            // transparent border. A later edit to only one of the two blocks would make the bars
            // look different.
            controlStyle.VScrollBarFillBrush = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42014));
            controlStyle.VScrollBarFillBrushOver = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(41986));
            controlStyle.VScrollBarFillBrushDown = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42038));
            controlStyle.VScrollBarBackBrush = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42042));
            controlStyle.VScrollBarBackBrushDark = (Drag.Brush)Drag.GraphicObject
                .Deserialize(StringResources.GetString(42030));
            controlStyle.VScrollBarBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // The vertical bar's width and the horizontal bar's height are both 13, so the two
            // bars have the same thickness on either axis.
            controlStyle.VScrollBarWidth = 13;
            controlStyle.HScrollBarHeight = 13;

            // The list view settings hold three nested styles. CellSettings.Style is for each
            // cell, Style is for the view as a whole, and GroupHeaderStyle is for group headers.
            // Scalar layout values follow after the three styles.
            listViewSettings = CreateListViewSettings();
            // Every Font built in this constructor takes its family name from resource key 42962,
            // so changing that one string changes the typeface across the whole theme. The
            // Font(string, float) constructor measures size in points. Across the theme, sizes are
            // 8.25 for body text, 9 for smaller headers and 11.25 for main headers.
            listViewSettings.CellSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            // Opaque gray with all channels at 116 is the main text and line color throughout the
            // theme. Lighter grays appear only in specific spots: 168 for padding days, 182 and
            // 212 for resource view lines.
            listViewSettings.CellSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.CellSettings.Style.TextShadowStyle = ShadowStyle.None;
            // Text shadows are set to ShadowStyle.None, but they still carry a color of black at
            // alpha 40 (40/255, about 16% opacity) and an offset of 1. This color and offset
            // triple repeats for almost every text and header-text shadow in the theme.
            listViewSettings.CellSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            listViewSettings.CellSettings.Style.TextShadowOffset = 1;
            listViewSettings.CellSettings.Style.TextAlignment = Drawing.TextAlignment.MiddleLeft;
            listViewSettings.CellSettings.Style.TextLeftMargin = 0;
            listViewSettings.CellSettings.Style.TextTopMargin = 0;
            listViewSettings.CellSettings.Style.TextRightMargin = 0;
            listViewSettings.CellSettings.Style.TextBottomMargin = 0;
            // All four cell borders share light gray 212, but only the top and right sides get a
            // width of 1. The left and bottom widths are 0, so the color written for those sides
            // has no width to draw with.
            listViewSettings.CellSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.BorderTopWidth = 1;
            listViewSettings.CellSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.BorderLeftWidth = 0;
            listViewSettings.CellSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.BorderBottomWidth = 0;
            listViewSettings.CellSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.BorderRightWidth = 1;
            // The cell Brush is null while FillColor is opaque white. This differs from the list
            // view Style further down, which pairs the same white fill with brush 42944.
            listViewSettings.CellSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.CellSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            listViewSettings.CellSettings.Style.Brush = null;
            // The cell header font is 9 points, one step above the 8.25-point cell body text. The
            // header text keeps the same gray 116 and the same unused-shadow triple.
            listViewSettings.CellSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            listViewSettings.CellSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.CellSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            listViewSettings.CellSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            listViewSettings.CellSettings.Style.HeaderTextShadowOffset = 1;
            listViewSettings.CellSettings.Style.HeaderTextLeftMargin = 0;
            listViewSettings.CellSettings.Style.HeaderTextTopMargin = 0;
            listViewSettings.CellSettings.Style.HeaderTextRightMargin = 0;
            listViewSettings.CellSettings.Style.HeaderTextBottomMargin = 0;
            // The header border colors are all written as gray 212 even though every header border
            // width in this style is 0. Giving a width later would therefore draw in that gray
            // without any other change.
            listViewSettings.CellSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.HeaderBorderTopWidth = 0;
            listViewSettings.CellSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.HeaderBorderLeftWidth = 0;
            listViewSettings.CellSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.HeaderBorderBottomWidth = 0;
            listViewSettings.CellSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.CellSettings.Style.HeaderBorderRightWidth = 0;
            listViewSettings.CellSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            listViewSettings.CellSettings.Style.HeaderBrush = null;
            // No image is attached. ImageIndex is -1, which lies outside any zero-based index
            // range, and the transparency and alignment values are the same ones used by every
            // style block in the theme.
            listViewSettings.CellSettings.Style.Image = null;
            listViewSettings.CellSettings.Style.ImageIndex = -1;
            listViewSettings.CellSettings.Style.ImageTransparency = 255;
            listViewSettings.CellSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The non-style cell values (margin through header rotation) recur unchanged in the
            // day settings of the month settings and the week range settings. They should be kept
            // in step if one of them changes.
            listViewSettings.CellSettings.Margin = 0;
            listViewSettings.CellSettings.HeaderPosition = Position.Top;
            listViewSettings.CellSettings.HeaderSize = 20;
            // Today highlighting is off, yet TodayColor is opaque red and TodayFillColor is
            // transparent white. Turning ShowToday on would use these two colors without any
            // further setup here.
            listViewSettings.CellSettings.ShowToday = State.Disabled;
            listViewSettings.CellSettings.TodayColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            listViewSettings.CellSettings.TodayFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // The cell labels use resource formats. Key 42950 feeds both the first-day-of-month
            // format and the first-day-of-year format, so those two kinds of day get identical
            // text.
            listViewSettings.CellSettings.GeneralFormat = StringResources.GetString(42969);
            listViewSettings.CellSettings.FirstDayOfMonthFormat = StringResources.GetString(42950);
            listViewSettings.CellSettings.FirstDayOfYearFormat = StringResources.GetString(42950);
            listViewSettings.CellSettings.RotateHeader = State.Disabled;
            // The list view's own style is one size step up from its cells: body text is 9 points
            // and header text is 11.25. Its borders are the reverse of the cells: top and left
            // have width 1, bottom and right have 0.
            listViewSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            listViewSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.Style.TextShadowStyle = ShadowStyle.None;
            listViewSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            listViewSettings.Style.TextShadowOffset = 1;
            listViewSettings.Style.TextAlignment = Drawing.TextAlignment.MiddleLeft;
            listViewSettings.Style.TextLeftMargin = 0;
            listViewSettings.Style.TextTopMargin = 0;
            listViewSettings.Style.TextRightMargin = 0;
            listViewSettings.Style.TextBottomMargin = 0;
            listViewSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.BorderTopWidth = 1;
            listViewSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.BorderLeftWidth = 1;
            listViewSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.BorderBottomWidth = 0;
            listViewSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.BorderRightWidth = 0;
            listViewSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            // Brush key 42944 is the most widely used brush in the theme. It appears in the
            // backgrounds and headers of the list view, month range, month, resource view,
            // timelines, timetable and week range. Each use calls Deserialize again rather than
            // reusing an earlier result.
            listViewSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            listViewSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            listViewSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            listViewSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            listViewSettings.Style.HeaderTextShadowOffset = 1;
            listViewSettings.Style.HeaderTextLeftMargin = 0;
            listViewSettings.Style.HeaderTextTopMargin = 0;
            listViewSettings.Style.HeaderTextRightMargin = 0;
            listViewSettings.Style.HeaderTextBottomMargin = 0;
            listViewSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.HeaderBorderTopWidth = 0;
            listViewSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.HeaderBorderLeftWidth = 0;
            listViewSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.Style.HeaderBorderBottomWidth = 0;
            listViewSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            // Of the four header border sides, only the right one has a width, and it is 1.
            listViewSettings.Style.HeaderBorderRightWidth = 1;
            listViewSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            listViewSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            listViewSettings.Style.Image = null;
            listViewSettings.Style.ImageIndex = -1;
            listViewSettings.Style.ImageTransparency = 255;
            listViewSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // Group headers carry no body borders and keep their text at TopLeft. Their header
            // part has top and right borders of width 1 and centers its text (MiddleCenter),
            // unlike the MiddleLeft header text of the other two list view styles.
            listViewSettings.GroupHeaderStyle.Font = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            listViewSettings.GroupHeaderStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.GroupHeaderStyle.TextShadowStyle = ShadowStyle.None;
            listViewSettings.GroupHeaderStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            listViewSettings.GroupHeaderStyle.TextShadowOffset = 1;
            listViewSettings.GroupHeaderStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            listViewSettings.GroupHeaderStyle.TextLeftMargin = 0;
            listViewSettings.GroupHeaderStyle.TextTopMargin = 0;
            listViewSettings.GroupHeaderStyle.TextRightMargin = 0;
            listViewSettings.GroupHeaderStyle.TextBottomMargin = 0;
            listViewSettings.GroupHeaderStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.BorderTopWidth = 0;
            listViewSettings.GroupHeaderStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.BorderLeftWidth = 0;
            listViewSettings.GroupHeaderStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.BorderBottomWidth = 0;
            listViewSettings.GroupHeaderStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.BorderRightWidth = 0;
            listViewSettings.GroupHeaderStyle.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.GroupHeaderStyle.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            listViewSettings.GroupHeaderStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            listViewSettings.GroupHeaderStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            listViewSettings.GroupHeaderStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            listViewSettings.GroupHeaderStyle.HeaderTextShadowStyle = ShadowStyle.None;
            listViewSettings.GroupHeaderStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            listViewSettings.GroupHeaderStyle.HeaderTextShadowOffset = 1;
            listViewSettings.GroupHeaderStyle.HeaderTextLeftMargin = 0;
            listViewSettings.GroupHeaderStyle.HeaderTextTopMargin = 0;
            listViewSettings.GroupHeaderStyle.HeaderTextRightMargin = 0;
            listViewSettings.GroupHeaderStyle.HeaderTextBottomMargin = 0;
            listViewSettings.GroupHeaderStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.HeaderBorderTopWidth = 1;
            listViewSettings.GroupHeaderStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.HeaderBorderLeftWidth = 0;
            listViewSettings.GroupHeaderStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.HeaderBorderBottomWidth = 0;
            listViewSettings.GroupHeaderStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            listViewSettings.GroupHeaderStyle.HeaderBorderRightWidth = 1;
            listViewSettings.GroupHeaderStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleCenter;
            listViewSettings.GroupHeaderStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            listViewSettings.GroupHeaderStyle.Image = null;
            listViewSettings.GroupHeaderStyle.ImageIndex = -1;
            listViewSettings.GroupHeaderStyle.ImageTransparency = 255;
            listViewSettings.GroupHeaderStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The list view is laid out in days. NumberOfCells is 14 and VisibleCells is 7, so the
            // cell count is twice the visible count. ScrollStep is 1 and SubHeaderDivisions is 7,
            // matching the visible count.
            listViewSettings.CellUnits = TimeUnit.Day;
            listViewSettings.NumberOfCells = 14;
            listViewSettings.VisibleCells = 7;
            // The two ListViewHeaderStyles values are combined with bitwise OR, so the stored
            // value carries both the Title bit and the SubheaderPerCell bit.
            listViewSettings.HeaderStyle = ListViewHeaderStyles.Title | ListViewHeaderStyles.SubheaderPerCell;
            // The size pair 28 for headers and 24 for sub-parts recurs across views. The month
            // view, timetable and week range use 28 for main headers and 24 for sub or day-name
            // headers.
            listViewSettings.HeaderSize = 28;
            listViewSettings.MainHeaderSize = 28;
            listViewSettings.FooterSize = 24;
            listViewSettings.SubHeaderSize = 24;
            listViewSettings.ContentsMargin = 0;
            // Both the view and its items run horizontally. The timetable below is set to Vertical
            // instead.
            listViewSettings.Orientation = Orientation.Horizontal;
            listViewSettings.ItemOrientation = Orientation.Horizontal;
            listViewSettings.OddWeeksBrush = null;
            listViewSettings.EvenWeeksBrush = null;
            listViewSettings.CellSpacing = 0;
            // The title, subtitle and main header texts come from three separate resource keys.
            listViewSettings.TitleFormat = StringResources.GetString(42996);
            listViewSettings.SubTitleFormat = StringResources.GetString(43004);
            listViewSettings.MainHeaderFormat = StringResources.GetString(43000);
            listViewSettings.FooterFormat = "";
            // Header shadows use a stronger setting than text shadows: black at alpha 100 (about
            // 39% opacity) with an offset of 3. The style is still None. This same triple recurs
            // for the month range, month, resource view, timetable and week range headers.
            listViewSettings.HeaderShadowStyle = ShadowStyle.None;
            listViewSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            listViewSettings.HeaderShadowOffset = 3;
            // Only the group header texts are rotated; the regular header texts are not.
            listViewSettings.RotateHeaderTexts = State.Disabled;
            listViewSettings.RotateGroupHeaderTexts = State.Enabled;
            listViewSettings.VisibleColumns = 1;
            listViewSettings.ShowGroupHeader = State.Enabled;
            listViewSettings.GroupHeaderSize = 24;
            // Snapping is off and free dragging is on. The snap unit is still set to seconds, so
            // enabling snapping later would snap to seconds.
            listViewSettings.EnableSnapping = State.Disabled;
            listViewSettings.FreeDrag = State.Enabled;
            // Virtual item space is disabled and TotalLaneCount is 0.
            listViewSettings.EnableVirtualItemSpace = State.Disabled;
            listViewSettings.TotalLaneCount = 0;
            // Navigation buttons are hidden, so moving through the list view relies on scrolling,
            // which advances 1 cell per step.
            listViewSettings.ShowNavigationButtons = State.Disabled;
            listViewSettings.ScrollStep = 1;
            listViewSettings.SubHeaderDivisions = 7;
            listViewSettings.SnapUnit = TimeUnit.Second;
            // Milestone mode and weekend filtering are both disabled.
            listViewSettings.EnableMilestoneMode = State.Disabled;
            listViewSettings.FilterWeekends = State.Disabled;

            // Item settings carry four parallel styles: normal, selected, pointed and
            // pointed-selected. Each is written in full, followed by size, padding, icon and
            // rendering flags.
            itemSettings = CreateItemSettings();
            itemSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            // Item text is dark gray 64, drawn over an opaque fill of gray 116.
            itemSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            itemSettings.Style.TextShadowStyle = ShadowStyle.None;
            itemSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.Style.TextShadowOffset = 1;
            itemSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            itemSettings.Style.TextLeftMargin = 0;
            itemSettings.Style.TextTopMargin = 0;
            itemSettings.Style.TextRightMargin = 0;
            itemSettings.Style.TextBottomMargin = 0;
            // Item borders are opaque white. The top border has width 0 and the left, bottom and
            // right borders have width 1.
            itemSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.Style.BorderTopWidth = 0;
            itemSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.Style.BorderLeftWidth = 1;
            itemSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.Style.BorderBottomWidth = 1;
            itemSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.Style.BorderRightWidth = 1;
            // The line color is fully transparent (alpha 0), unlike the gray lines used by the
            // views.
            itemSettings.Style.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            // Normal items use brush key 42976 for both body and header. The pointed style uses
            // the same key.
            itemSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42976));
            itemSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            itemSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            itemSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            itemSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.Style.HeaderTextShadowOffset = 1;
            itemSettings.Style.HeaderTextLeftMargin = 0;
            itemSettings.Style.HeaderTextTopMargin = 0;
            itemSettings.Style.HeaderTextRightMargin = 0;
            itemSettings.Style.HeaderTextBottomMargin = 0;
            // Item header borders are transparent with zero width on all four sides.
            itemSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.Style.HeaderBorderTopWidth = 0;
            itemSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.Style.HeaderBorderLeftWidth = 0;
            itemSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.Style.HeaderBorderBottomWidth = 0;
            itemSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.Style.HeaderBorderRightWidth = 0;
            itemSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            itemSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42976));
            itemSettings.Style.Image = null;
            itemSettings.Style.ImageIndex = -1;
            itemSettings.Style.ImageTransparency = 255;
            itemSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The selected style darkens the normal one. Text goes from 64 to 32, the fill goes
            // from 116 to 64, and the brush key changes from 42976 to 42900. Borders, fonts and
            // alignment stay as in the normal item style.
            itemSettings.SelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            itemSettings.SelectedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, 32, 32, 32);
            itemSettings.SelectedItemStyle.TextShadowStyle = ShadowStyle.None;
            itemSettings.SelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.SelectedItemStyle.TextShadowOffset = 1;
            itemSettings.SelectedItemStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            itemSettings.SelectedItemStyle.TextLeftMargin = 0;
            itemSettings.SelectedItemStyle.TextTopMargin = 0;
            itemSettings.SelectedItemStyle.TextRightMargin = 0;
            itemSettings.SelectedItemStyle.TextBottomMargin = 0;
            itemSettings.SelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.SelectedItemStyle.BorderTopWidth = 0;
            itemSettings.SelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
            itemSettings.SelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
            itemSettings.SelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.SelectedItemStyle.BorderRightWidth = 1;
            itemSettings.SelectedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.SelectedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            itemSettings.SelectedItemStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42900));
            itemSettings.SelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            itemSettings.SelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 32, 32, 32);
            itemSettings.SelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
            itemSettings.SelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 1;
            itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
            itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
            itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
            itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
            itemSettings.SelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
            itemSettings.SelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
            itemSettings.SelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
            itemSettings.SelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
            itemSettings.SelectedItemStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            itemSettings.SelectedItemStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42900));
            itemSettings.SelectedItemStyle.Image = null;
            itemSettings.SelectedItemStyle.ImageIndex = -1;
            itemSettings.SelectedItemStyle.ImageTransparency = 255;
            itemSettings.SelectedItemStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The pointed style repeats the normal item style value for value, including fill 116,
            // text 64 and brush 42976. For these properties, an item under the pointer therefore
            // looks the same as an unselected one.
            itemSettings.PointedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            itemSettings.PointedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            itemSettings.PointedItemStyle.TextShadowStyle = ShadowStyle.None;
            itemSettings.PointedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.PointedItemStyle.TextShadowOffset = 1;
            itemSettings.PointedItemStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            itemSettings.PointedItemStyle.TextLeftMargin = 0;
            itemSettings.PointedItemStyle.TextTopMargin = 0;
            itemSettings.PointedItemStyle.TextRightMargin = 0;
            itemSettings.PointedItemStyle.TextBottomMargin = 0;
            itemSettings.PointedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedItemStyle.BorderTopWidth = 0;
            itemSettings.PointedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedItemStyle.BorderLeftWidth = 1;
            itemSettings.PointedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedItemStyle.BorderBottomWidth = 1;
            itemSettings.PointedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedItemStyle.BorderRightWidth = 1;
            itemSettings.PointedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            itemSettings.PointedItemStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42976));
            itemSettings.PointedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            itemSettings.PointedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            itemSettings.PointedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
            itemSettings.PointedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.PointedItemStyle.HeaderTextShadowOffset = 1;
            itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
            itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
            itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
            itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
            itemSettings.PointedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
            itemSettings.PointedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
            itemSettings.PointedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
            itemSettings.PointedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
            itemSettings.PointedItemStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            itemSettings.PointedItemStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42976));
            itemSettings.PointedItemStyle.Image = null;
            itemSettings.PointedItemStyle.ImageIndex = -1;
            itemSettings.PointedItemStyle.ImageTransparency = 255;
            itemSettings.PointedItemStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The pointed-selected style repeats the selected style value for value: text 32, fill
            // 64 and brush 42900.
            itemSettings.PointedSelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            itemSettings.PointedSelectedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, 32, 32, 32);
            itemSettings.PointedSelectedItemStyle.TextShadowStyle = ShadowStyle.None;
            itemSettings.PointedSelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.PointedSelectedItemStyle.TextShadowOffset = 1;
            itemSettings.PointedSelectedItemStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
            itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
            itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
            itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
            itemSettings.PointedSelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.BorderTopWidth = 0;
            itemSettings.PointedSelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
            itemSettings.PointedSelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
            itemSettings.PointedSelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
            itemSettings.PointedSelectedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            itemSettings.PointedSelectedItemStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42900));
            itemSettings.PointedSelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            itemSettings.PointedSelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 32, 32, 32);
            itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
            itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 1;
            itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
            itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
            itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
            itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
            itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
            itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
            itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
            itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
            itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            itemSettings.PointedSelectedItemStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42900));
            itemSettings.PointedSelectedItemStyle.Image = null;
            itemSettings.PointedSelectedItemStyle.ImageIndex = -1;
            itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
            itemSettings.PointedSelectedItemStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The item is 19 high, with a spacing of 1. Padding is 2, while each per-side padding
            // is -1.
            itemSettings.Size = 19;
            itemSettings.Spacing = 1;
            itemSettings.Padding = 2;
            itemSettings.PaddingLeft = -1;
            itemSettings.PaddingTop = -1;
            itemSettings.PaddingRight = -1;
            itemSettings.PaddingBottom = -1;
            // More-items cues and continuation arrows are on, and incomplete segments are not
            // capped.
            itemSettings.ShowMoreItemsCue = State.Enabled;
            itemSettings.ShowContinuationArrows = State.Enabled;
            itemSettings.CapIncompleteSegments = State.Disabled;
            itemSettings.ItemsVisible = State.Enabled;
            // Item shadows use the same triple as the header shadows: style None, black at alpha
            // 100, offset 3.
            itemSettings.ShadowStyle = ShadowStyle.None;
            itemSettings.ShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            itemSettings.ShadowOffset = 3;
            // The move band is 5 wide and the resize band is 0.
            itemSettings.MoveBandSize = 5;
            itemSettings.ResizeBandSize = 0;
            // The item header is 20 high, the same as the day and cell header sizes elsewhere.
            itemSettings.HeaderSize = 20;
            itemSettings.UseStyledText = State.Disabled;
            // Clocks are never shown and are not scaled. Recurrence, recurrence-exception and
            // reminder icons are all enabled.
            itemSettings.ShowClocks = ShowClocks.Never;
            itemSettings.UseExtendedStyles = State.Disabled;
            itemSettings.ShowRecurrenceIcons = State.Enabled;
            itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
            itemSettings.ShowReminderIcons = State.Enabled;
            itemSettings.ScaleClocks = State.Disabled;
            // Default rendering stays enabled, while styled text and extended styles are disabled.
            itemSettings.EnableDefaultRendering = State.Enabled;

            // The month range settings have one style followed by grid and header values.
            monthRangeSettings = CreateMonthRangeSettings();
            monthRangeSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            monthRangeSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthRangeSettings.Style.TextShadowStyle = ShadowStyle.None;
            monthRangeSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            // The text shadow offset here is 2. Every other text shadow offset in the theme is 1.
            monthRangeSettings.Style.TextShadowOffset = 2;
            monthRangeSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            monthRangeSettings.Style.TextLeftMargin = 0;
            monthRangeSettings.Style.TextTopMargin = 0;
            monthRangeSettings.Style.TextRightMargin = 0;
            monthRangeSettings.Style.TextBottomMargin = 0;
            // The month range body has no borders. Its header has top, left and right borders of
            // width 1 and centers its text.
            monthRangeSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.BorderTopWidth = 0;
            monthRangeSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.BorderLeftWidth = 0;
            monthRangeSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.BorderBottomWidth = 0;
            monthRangeSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.BorderRightWidth = 0;
            monthRangeSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthRangeSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            monthRangeSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            monthRangeSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            monthRangeSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthRangeSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            monthRangeSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthRangeSettings.Style.HeaderTextShadowOffset = 1;
            monthRangeSettings.Style.HeaderTextLeftMargin = 0;
            monthRangeSettings.Style.HeaderTextTopMargin = 0;
            monthRangeSettings.Style.HeaderTextRightMargin = 0;
            monthRangeSettings.Style.HeaderTextBottomMargin = 0;
            monthRangeSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.HeaderBorderTopWidth = 1;
            monthRangeSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
            monthRangeSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.HeaderBorderBottomWidth = 0;
            monthRangeSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthRangeSettings.Style.HeaderBorderRightWidth = 1;
            monthRangeSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleCenter;
            monthRangeSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            monthRangeSettings.Style.Image = null;
            monthRangeSettings.Style.ImageIndex = -1;
            monthRangeSettings.Style.ImageTransparency = 255;
            monthRangeSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The grid is 2 months per row by 2 visible rows, and 2 × 2 = 4 matches
            // NumberOfMonths, so the grid holds exactly the configured months. ScrollInterval is
            // also 4.
            monthRangeSettings.MonthsPerRow = 2;
            monthRangeSettings.VisibleRows = 2;
            monthRangeSettings.NumberOfMonths = 4;
            monthRangeSettings.ContentsMargin = 0;
            monthRangeSettings.Margin = 1;
            monthRangeSettings.MonthSpacing = 0;
            // The Title and Buttons header flags are OR-ed together. The header height is 28, and
            // HeaderSpacing is -1, the same value the resource view uses.
            monthRangeSettings.HeaderStyle = MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
            monthRangeSettings.HeaderHeight = 28;
            monthRangeSettings.HeaderSpacing = -1;
            // TitleFormat key 42904 is shared with the month settings. Separator key 42894 is
            // shared with the week range settings.
            monthRangeSettings.TitleFormat = StringResources.GetString(42904);
            monthRangeSettings.TitleSeparator = StringResources.GetString(42894);
            monthRangeSettings.HeaderShadowStyle = ShadowStyle.None;
            monthRangeSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            monthRangeSettings.HeaderShadowOffset = 3;
            monthRangeSettings.ScrollInterval = 4;

            // The month settings combine day-cell settings, the month's own style, and a partial
            // style for padding days from neighboring months.
            monthSettings = CreateMonthSettings();
            monthSettings.DaySettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            monthSettings.DaySettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
            monthSettings.DaySettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthSettings.DaySettings.Style.TextShadowOffset = 1;
            monthSettings.DaySettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            monthSettings.DaySettings.Style.TextLeftMargin = 0;
            monthSettings.DaySettings.Style.TextTopMargin = 0;
            monthSettings.DaySettings.Style.TextRightMargin = 0;
            monthSettings.DaySettings.Style.TextBottomMargin = 0;
            // Unlike list view cells, month day cells give all four borders a width of 1.
            monthSettings.DaySettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.BorderTopWidth = 1;
            monthSettings.DaySettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.BorderLeftWidth = 1;
            monthSettings.DaySettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.BorderBottomWidth = 1;
            monthSettings.DaySettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.BorderRightWidth = 1;
            monthSettings.DaySettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthSettings.DaySettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            monthSettings.DaySettings.Style.Brush = null;
            monthSettings.DaySettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            monthSettings.DaySettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            monthSettings.DaySettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthSettings.DaySettings.Style.HeaderTextShadowOffset = 1;
            monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
            monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
            monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
            monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
            monthSettings.DaySettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
            monthSettings.DaySettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
            monthSettings.DaySettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
            monthSettings.DaySettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
            monthSettings.DaySettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            monthSettings.DaySettings.Style.HeaderBrush = null;
            monthSettings.DaySettings.Style.Image = null;
            monthSettings.DaySettings.Style.ImageIndex = -1;
            monthSettings.DaySettings.Style.ImageTransparency = 255;
            monthSettings.DaySettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The values from margin through header rotation match the list view cell settings
            // exactly: header on top, size 20, today highlighting off, and formats 42969 and
            // 42950.
            monthSettings.DaySettings.Margin = 0;
            monthSettings.DaySettings.HeaderPosition = Position.Top;
            monthSettings.DaySettings.HeaderSize = 20;
            monthSettings.DaySettings.ShowToday = State.Disabled;
            monthSettings.DaySettings.TodayColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            monthSettings.DaySettings.TodayFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            monthSettings.DaySettings.GeneralFormat = StringResources.GetString(42969);
            monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(42950);
            monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(42950);
            monthSettings.DaySettings.RotateHeader = State.Disabled;
            // The month's own style matches the list view style in fonts and brush, but its body
            // borders are all 0 and its header has top, left and right borders of width 1.
            monthSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            monthSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthSettings.Style.TextShadowStyle = ShadowStyle.None;
            monthSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthSettings.Style.TextShadowOffset = 1;
            monthSettings.Style.TextAlignment = Drawing.TextAlignment.MiddleLeft;
            monthSettings.Style.TextLeftMargin = 0;
            monthSettings.Style.TextTopMargin = 0;
            monthSettings.Style.TextRightMargin = 0;
            monthSettings.Style.TextBottomMargin = 0;
            monthSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.BorderTopWidth = 0;
            monthSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.BorderLeftWidth = 0;
            monthSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.BorderBottomWidth = 0;
            monthSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.BorderRightWidth = 0;
            monthSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            monthSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            monthSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            monthSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            monthSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            monthSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthSettings.Style.HeaderTextShadowOffset = 1;
            monthSettings.Style.HeaderTextLeftMargin = 0;
            monthSettings.Style.HeaderTextTopMargin = 0;
            monthSettings.Style.HeaderTextRightMargin = 0;
            monthSettings.Style.HeaderTextBottomMargin = 0;
            monthSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.HeaderBorderTopWidth = 1;
            monthSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.HeaderBorderLeftWidth = 1;
            monthSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.HeaderBorderBottomWidth = 0;
            monthSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            monthSettings.Style.HeaderBorderRightWidth = 1;
            monthSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            monthSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            monthSettings.Style.Image = null;
            monthSettings.Style.ImageIndex = -1;
            monthSettings.Style.ImageTransparency = 255;
            monthSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // Only text colors and shadows are set for padding days. The lighter gray 168 sets
            // them apart from the regular gray 116. Every other property keeps whatever
            // CreateMonthSettings supplied.
            monthSettings.PaddingDaysStyle.TextColor = System.Drawing.Color.FromArgb(255, 168, 168, 168);
            monthSettings.PaddingDaysStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthSettings.PaddingDaysStyle.TextShadowOffset = 1;
            monthSettings.PaddingDaysStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 168, 168, 168);
            monthSettings.PaddingDaysStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            monthSettings.PaddingDaysStyle.HeaderTextShadowOffset = 1;
            // The Title and MonthButtons header flags are OR-ed together. Day-of-week names are
            // shown, there is no week header, and WeekNumbersHeaderWidth is 0.
            monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
            monthSettings.ShowDayOfWeek = State.Enabled;
            monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
            // Padding days are shown, and spacing and margins are 0 except for Margin, which is 1.
            monthSettings.ShowPaddingDays = State.Enabled;
            monthSettings.DaySpacing = 0;
            monthSettings.ContentsMargin = 0;
            monthSettings.Margin = 1;
            monthSettings.HeaderSpacing = 0;
            // Header heights follow the theme-wide 28 and 24 pair.
            monthSettings.MainHeaderHeight = 28;
            monthSettings.SubHeaderHeight = 24;
            monthSettings.WeekNumbersHeaderWidth = 0;
            // Day names are abbreviated, as in the week range. The week header format comes from
            // key 42890 and is not rotated.
            monthSettings.TitleFormat = StringResources.GetString(42904);
            monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
            monthSettings.WeekHeaderFormat = StringResources.GetString(42890);
            monthSettings.RotateWeekHeaderTexts = State.Disabled;
            monthSettings.HeaderShadowStyle = ShadowStyle.None;
            monthSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            monthSettings.HeaderShadowOffset = 3;
            // No extra leading or trailing weeks are added. The cells form a grid, trailing weeks
            // stay visible, padding items are shown and weekends are not filtered.
            monthSettings.LeadingWeekCount = 0;
            monthSettings.TrailingWeekCount = 0;
            monthSettings.CellLayout = MonthCellLayout.Grid;
            monthSettings.HideTrailingWeeks = State.Disabled;
            monthSettings.ShowPaddingItems = State.Enabled;
            monthSettings.FilterWeekends = State.Disabled;

            // The resource view settings have a main style, a weekend style, then three timeline
            // bands (bottom, middle, top), each with its own style, unit and format, then grid,
            // row and snapping values.
            resourceViewSettings = CreateResourceViewSettings();
            resourceViewSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            resourceViewSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.Style.TextShadowStyle = ShadowStyle.None;
            resourceViewSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.Style.TextShadowOffset = 1;
            resourceViewSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            resourceViewSettings.Style.TextLeftMargin = 0;
            resourceViewSettings.Style.TextTopMargin = 0;
            resourceViewSettings.Style.TextRightMargin = 0;
            resourceViewSettings.Style.TextBottomMargin = 0;
            resourceViewSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.BorderTopWidth = 1;
            resourceViewSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.BorderLeftWidth = 1;
            resourceViewSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.BorderBottomWidth = 1;
            resourceViewSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.BorderRightWidth = 1;
            // The main resource view line color is gray 182, lighter than the general 116. The
            // weekend style and the timelines use 212.
            resourceViewSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 182, 182, 182);
            resourceViewSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            resourceViewSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            resourceViewSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            resourceViewSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.Style.HeaderTextShadowOffset = 1;
            resourceViewSettings.Style.HeaderTextLeftMargin = 0;
            resourceViewSettings.Style.HeaderTextTopMargin = 0;
            resourceViewSettings.Style.HeaderTextRightMargin = 0;
            resourceViewSettings.Style.HeaderTextBottomMargin = 0;
            resourceViewSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.HeaderBorderTopWidth = 0;
            resourceViewSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.HeaderBorderLeftWidth = 1;
            resourceViewSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.HeaderBorderBottomWidth = 1;
            resourceViewSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.Style.HeaderBorderRightWidth = 0;
            resourceViewSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            resourceViewSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.Style.Image = null;
            resourceViewSettings.Style.ImageIndex = -1;
            resourceViewSettings.Style.ImageTransparency = 255;
            resourceViewSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The weekend style matches the main resource view style except in two places:
            // LineColor is 212 instead of 182, and all header border widths are 0, where the main
            // style has left and bottom header borders of 1.
            resourceViewSettings.WeekendStyle.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            resourceViewSettings.WeekendStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.WeekendStyle.TextShadowStyle = ShadowStyle.None;
            resourceViewSettings.WeekendStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.WeekendStyle.TextShadowOffset = 1;
            resourceViewSettings.WeekendStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            resourceViewSettings.WeekendStyle.TextLeftMargin = 0;
            resourceViewSettings.WeekendStyle.TextTopMargin = 0;
            resourceViewSettings.WeekendStyle.TextRightMargin = 0;
            resourceViewSettings.WeekendStyle.TextBottomMargin = 0;
            resourceViewSettings.WeekendStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.BorderTopWidth = 1;
            resourceViewSettings.WeekendStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.BorderLeftWidth = 1;
            resourceViewSettings.WeekendStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.BorderBottomWidth = 1;
            resourceViewSettings.WeekendStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.BorderRightWidth = 1;
            resourceViewSettings.WeekendStyle.LineColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            resourceViewSettings.WeekendStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.WeekendStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            resourceViewSettings.WeekendStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.WeekendStyle.HeaderTextShadowStyle = ShadowStyle.None;
            resourceViewSettings.WeekendStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.WeekendStyle.HeaderTextShadowOffset = 1;
            resourceViewSettings.WeekendStyle.HeaderTextLeftMargin = 0;
            resourceViewSettings.WeekendStyle.HeaderTextTopMargin = 0;
            resourceViewSettings.WeekendStyle.HeaderTextRightMargin = 0;
            resourceViewSettings.WeekendStyle.HeaderTextBottomMargin = 0;
            resourceViewSettings.WeekendStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.HeaderBorderTopWidth = 0;
            resourceViewSettings.WeekendStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.HeaderBorderLeftWidth = 0;
            resourceViewSettings.WeekendStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.HeaderBorderBottomWidth = 0;
            resourceViewSettings.WeekendStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.WeekendStyle.HeaderBorderRightWidth = 0;
            resourceViewSettings.WeekendStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            resourceViewSettings.WeekendStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.WeekendStyle.Image = null;
            resourceViewSettings.WeekendStyle.ImageIndex = -1;
            resourceViewSettings.WeekendStyle.ImageTransparency = 255;
            resourceViewSettings.WeekendStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The view is laid out in lanes. Timelines is 3, which matches the bottom, middle and
            // top timeline blocks configured below. TimelineScale is 100.
            resourceViewSettings.ViewStyle = ResourceViewStyle.Lanes;
            resourceViewSettings.Timelines = 3;
            resourceViewSettings.TimelineScale = 100;
            // The bottom timeline has a 9-point header font, while the middle and top timelines
            // use 11.25.
            resourceViewSettings.BottomTimelineSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            resourceViewSettings.BottomTimelineSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.BottomTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
            resourceViewSettings.BottomTimelineSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.BottomTimelineSettings.Style.TextShadowOffset = 1;
            resourceViewSettings.BottomTimelineSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            resourceViewSettings.BottomTimelineSettings.Style.TextLeftMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.TextTopMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.TextRightMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.TextBottomMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.BorderTopWidth = 1;
            resourceViewSettings.BottomTimelineSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.BorderLeftWidth = 1;
            resourceViewSettings.BottomTimelineSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.BorderBottomWidth = 1;
            resourceViewSettings.BottomTimelineSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.BorderRightWidth = 1;
            resourceViewSettings.BottomTimelineSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            resourceViewSettings.BottomTimelineSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.BottomTimelineSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset = 1;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextTopMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextRightMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth = 0;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            resourceViewSettings.BottomTimelineSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.BottomTimelineSettings.Style.Image = null;
            resourceViewSettings.BottomTimelineSettings.Style.ImageIndex = -1;
            resourceViewSettings.BottomTimelineSettings.Style.ImageTransparency = 255;
            resourceViewSettings.BottomTimelineSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The three bands use the units day, month and year from bottom to top, each with a
            // count of 1, a size of 28 and ticks of 28. Each band has its own format key: 42935,
            // 42929 and 42940.
            resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Day;
            resourceViewSettings.BottomTimelineSettings.UnitCount = 1;
            resourceViewSettings.BottomTimelineSettings.Format = StringResources.GetString(42935);
            resourceViewSettings.BottomTimelineSettings.Size = 28;
            resourceViewSettings.BottomTimelineSettings.ShowTicks = State.Enabled;
            resourceViewSettings.BottomTimelineSettings.TickSize = 28;
            resourceViewSettings.BottomTimelineSettings.SpanTexts = State.Disabled;
            resourceViewSettings.BottomTimelineSettings.SpanCellCount = 0;
            // The current-time marker is off in each band. Its colors are still set to opaque red
            // with a transparent fill.
            resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = State.Disabled;
            resourceViewSettings.BottomTimelineSettings.NowColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            resourceViewSettings.BottomTimelineSettings.NowFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // The middle timeline differs from the bottom one in its 11.25-point header font and a
            // bottom header border of width 2.
            resourceViewSettings.MiddleTimelineSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            resourceViewSettings.MiddleTimelineSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.MiddleTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
            resourceViewSettings.MiddleTimelineSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.MiddleTimelineSettings.Style.TextShadowOffset = 1;
            resourceViewSettings.MiddleTimelineSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            resourceViewSettings.MiddleTimelineSettings.Style.TextLeftMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.TextTopMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.TextRightMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.TextBottomMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.BorderTopWidth = 1;
            resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftWidth = 1;
            resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomWidth = 1;
            resourceViewSettings.MiddleTimelineSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.BorderRightWidth = 1;
            resourceViewSettings.MiddleTimelineSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            resourceViewSettings.MiddleTimelineSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset = 1;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            // This width of 2 and the matching one in the top timeline are the only border widths
            // above 1 anywhere in the theme.
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth = 2;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth = 0;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            resourceViewSettings.MiddleTimelineSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.MiddleTimelineSettings.Style.Image = null;
            resourceViewSettings.MiddleTimelineSettings.Style.ImageIndex = -1;
            resourceViewSettings.MiddleTimelineSettings.Style.ImageTransparency = 255;
            resourceViewSettings.MiddleTimelineSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The middle band steps one month at a time, using format key 42929.
            resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
            resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
            resourceViewSettings.MiddleTimelineSettings.Format = StringResources.GetString(42929);
            resourceViewSettings.MiddleTimelineSettings.Size = 28;
            resourceViewSettings.MiddleTimelineSettings.ShowTicks = State.Enabled;
            resourceViewSettings.MiddleTimelineSettings.TickSize = 28;
            resourceViewSettings.MiddleTimelineSettings.SpanTexts = State.Disabled;
            resourceViewSettings.MiddleTimelineSettings.SpanCellCount = 0;
            resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = State.Disabled;
            resourceViewSettings.MiddleTimelineSettings.NowColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            resourceViewSettings.MiddleTimelineSettings.NowFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // The top timeline repeats the middle timeline's style exactly. Only the year unit and
            // format key 42940 differ.
            resourceViewSettings.TopTimelineSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            resourceViewSettings.TopTimelineSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.TopTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
            resourceViewSettings.TopTimelineSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.TopTimelineSettings.Style.TextShadowOffset = 1;
            resourceViewSettings.TopTimelineSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            resourceViewSettings.TopTimelineSettings.Style.TextLeftMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.TextTopMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.TextRightMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.TextBottomMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.BorderTopWidth = 1;
            resourceViewSettings.TopTimelineSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.BorderLeftWidth = 1;
            resourceViewSettings.TopTimelineSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.BorderBottomWidth = 1;
            resourceViewSettings.TopTimelineSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.BorderRightWidth = 1;
            resourceViewSettings.TopTimelineSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            resourceViewSettings.TopTimelineSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.TopTimelineSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowOffset = 1;
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextLeftMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextTopMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextRightMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextBottomMargin = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopWidth = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth = 2;
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightWidth = 0;
            resourceViewSettings.TopTimelineSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            resourceViewSettings.TopTimelineSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            resourceViewSettings.TopTimelineSettings.Style.Image = null;
            resourceViewSettings.TopTimelineSettings.Style.ImageIndex = -1;
            resourceViewSettings.TopTimelineSettings.Style.ImageTransparency = 255;
            resourceViewSettings.TopTimelineSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
            resourceViewSettings.TopTimelineSettings.UnitCount = 1;
            resourceViewSettings.TopTimelineSettings.Format = StringResources.GetString(42940);
            resourceViewSettings.TopTimelineSettings.Size = 28;
            resourceViewSettings.TopTimelineSettings.ShowTicks = State.Enabled;
            resourceViewSettings.TopTimelineSettings.TickSize = 28;
            resourceViewSettings.TopTimelineSettings.SpanTexts = State.Disabled;
            resourceViewSettings.TopTimelineSettings.SpanCellCount = 0;
            resourceViewSettings.TopTimelineSettings.ShowCurrentTime = State.Disabled;
            resourceViewSettings.TopTimelineSettings.NowColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            resourceViewSettings.TopTimelineSettings.NowFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // ScrollStep is parsed from key 42919, the same string later used for VisibleEndTime,
            // so the two TimeSpans come out equal. TimeSpan.Parse throws FormatException for text
            // it cannot read and OverflowException for values out of range.
            resourceViewSettings.ScrollStep = TimeSpan.Parse(StringResources.GetString(42919));
            // HeaderSpacing is -1. Lanes are 26 high, and row headers are grouped and 100 wide.
            resourceViewSettings.HeaderSpacing = -1;
            resourceViewSettings.LaneSize = 26;
            resourceViewSettings.GroupRowHeader = State.Enabled;
            resourceViewSettings.RowHeaderSize = 100;
            // Rows can expand. ExpandActiveItemOn is ItemAction.None, the same as in the
            // timetable.
            resourceViewSettings.ExpandableRows = State.Enabled;
            resourceViewSettings.ExpandActiveItemOn = Scheduling.WinForms.ItemAction.None;
            // Both the outer and the inner grid lines are dotted.
            resourceViewSettings.GridStyle = Scheduling.WinForms.LineStyle.Dotted;
            resourceViewSettings.InnerGridStyle = Scheduling.WinForms.LineStyle.Dotted;
            // Resource length uses the Exact method, with a minimum length of 50.
            resourceViewSettings.ResourceLengthMethod = Scheduling.WinForms.ResourceLengthMethod.Exact;
            resourceViewSettings.MinResourceLength = 50;
            // One row is visible, rows are at least 20 and items at least 15. MaxItemSize is 0,
            // the same as in the timetable.
            resourceViewSettings.VisibleRows = 1;
            resourceViewSettings.MinRowSize = 20;
            resourceViewSettings.MinItemSize = 15;
            resourceViewSettings.MaxItemSize = 0;
            // Snapping is one day at a time, which matches the bottom timeline's unit and count.
            resourceViewSettings.SnapUnit = TimeUnit.Day;
            resourceViewSettings.SnapUnitCount = 1;
            // Sub-ticks are off, with a size of 4.
            resourceViewSettings.ShowSubTicks = State.Disabled;
            resourceViewSettings.SubTickSize = 4;
            // Resource durations are shown, and resizing follows item bounds.
            resourceViewSettings.ShowResourceDuration = State.Enabled;
            resourceViewSettings.ResourceResizeMethod = Scheduling.WinForms.ResourceResizeMethod.ItemBounds;
            resourceViewSettings.HeaderShadowStyle = ShadowStyle.None;
            resourceViewSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            resourceViewSettings.HeaderShadowOffset = 3;
            // Padding dates are shown and no weekdays are hidden.
            resourceViewSettings.ShowPaddingDates = State.Enabled;
            resourceViewSettings.HiddenDays = DaysOfWeek.None;
            // The visible window runs from the TimeSpan in key 42924 to the one in key 42919. The
            // same parse rules and exceptions apply as for ScrollStep.
            resourceViewSettings.VisibleStartTime = TimeSpan.Parse(StringResources.GetString(42924));
            resourceViewSettings.VisibleEndTime = TimeSpan.Parse(StringResources.GetString(42919));
            // CellOffset is 0. Row headers can neither be resized nor moved, and collisions are
            // enabled.
            resourceViewSettings.CellOffset = 0;
            resourceViewSettings.EnableRowTitleFormat = State.Disabled;
            resourceViewSettings.AllowResizeRowHeaders = State.Disabled;
            resourceViewSettings.AllowMoveRowHeaders = State.Disabled;
            resourceViewSettings.EnableCollisions = State.Enabled;
            // A row title format is stored from key 42835 even though EnableRowTitleFormat is
            // disabled.
            resourceViewSettings.RowTitleFormat = StringResources.GetString(42835);

            // Selection is enabled and allows multiple elements, but not continuous ranges.
            selectionAllowMultiple = State.Enabled;
            selectionEnabled = State.Enabled;
            selectionContinuous = State.Disabled;

            // Unlike the other settings, this style is created with new rather than a Create
            // method. Only colors, shadows and brushes are set, so fonts, borders, margins and
            // alignment keep whatever the Style constructor gives them.
            selectionSelectedElementsStyle = new Scheduling.Style();
            selectionSelectedElementsStyle.TextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            selectionSelectedElementsStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            selectionSelectedElementsStyle.TextShadowOffset = 1;
            selectionSelectedElementsStyle.LineColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            // The fill is red at alpha 10 (10/255, about 4% opacity). The body brush key 42844 and
            // the header brush key 42816 are used nowhere else in the theme.
            selectionSelectedElementsStyle.FillColor = System.Drawing.Color.FromArgb(10, 255, 0, 0);
            selectionSelectedElementsStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42844));
            selectionSelectedElementsStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
            selectionSelectedElementsStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            selectionSelectedElementsStyle.HeaderTextShadowOffset = 1;
            selectionSelectedElementsStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42816));
            // SelectionStyle is set to None.
            selectionStyle = SelectionStyle.None;

            // The timetable settings carry four styles (main, timeline, cell and work-time cell),
            // followed by sizes, time range, formats and behavior flags.
            timetableSettings = CreateTimetableSettings();
            timetableSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            timetableSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.Style.TextShadowStyle = ShadowStyle.None;
            timetableSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.Style.TextShadowOffset = 1;
            timetableSettings.Style.TextAlignment = Drawing.TextAlignment.TopLeft;
            timetableSettings.Style.TextLeftMargin = 0;
            timetableSettings.Style.TextTopMargin = 0;
            timetableSettings.Style.TextRightMargin = 0;
            timetableSettings.Style.TextBottomMargin = 0;
            timetableSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.BorderTopWidth = 1;
            timetableSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.BorderLeftWidth = 1;
            timetableSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.BorderBottomWidth = 1;
            timetableSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.BorderRightWidth = 1;
            timetableSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            timetableSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            timetableSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            timetableSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            timetableSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.Style.HeaderTextShadowOffset = 1;
            timetableSettings.Style.HeaderTextLeftMargin = 0;
            timetableSettings.Style.HeaderTextTopMargin = 0;
            timetableSettings.Style.HeaderTextRightMargin = 0;
            timetableSettings.Style.HeaderTextBottomMargin = 0;
            timetableSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.HeaderBorderTopWidth = 0;
            timetableSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.HeaderBorderLeftWidth = 1;
            timetableSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.HeaderBorderBottomWidth = 1;
            timetableSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.Style.HeaderBorderRightWidth = 0;
            timetableSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            timetableSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            timetableSettings.Style.Image = null;
            timetableSettings.Style.ImageIndex = -1;
            timetableSettings.Style.ImageTransparency = 255;
            timetableSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The timeline style uses 11.25 points for both body and header text, and right-aligns
            // its header text (MiddleRight).
            timetableSettings.TimelineStyle.Font = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            timetableSettings.TimelineStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.TimelineStyle.TextShadowStyle = ShadowStyle.None;
            timetableSettings.TimelineStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.TimelineStyle.TextShadowOffset = 1;
            timetableSettings.TimelineStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            timetableSettings.TimelineStyle.TextLeftMargin = 0;
            timetableSettings.TimelineStyle.TextTopMargin = 0;
            timetableSettings.TimelineStyle.TextRightMargin = 0;
            timetableSettings.TimelineStyle.TextBottomMargin = 0;
            timetableSettings.TimelineStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.BorderTopWidth = 1;
            timetableSettings.TimelineStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.BorderLeftWidth = 1;
            timetableSettings.TimelineStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.BorderBottomWidth = 1;
            timetableSettings.TimelineStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.BorderRightWidth = 1;
            timetableSettings.TimelineStyle.LineColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            timetableSettings.TimelineStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            timetableSettings.TimelineStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            timetableSettings.TimelineStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.TimelineStyle.HeaderTextShadowStyle = ShadowStyle.None;
            timetableSettings.TimelineStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.TimelineStyle.HeaderTextShadowOffset = 1;
            timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
            timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
            timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
            timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
            timetableSettings.TimelineStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.HeaderBorderTopWidth = 0;
            timetableSettings.TimelineStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 0;
            timetableSettings.TimelineStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 0;
            timetableSettings.TimelineStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.TimelineStyle.HeaderBorderRightWidth = 0;
            timetableSettings.TimelineStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleRight;
            timetableSettings.TimelineStyle.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            timetableSettings.TimelineStyle.Image = null;
            timetableSettings.TimelineStyle.ImageIndex = -1;
            timetableSettings.TimelineStyle.ImageTransparency = 255;
            timetableSettings.TimelineStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // Cell fonts and brushes are null. These are the only null fonts in the theme, and the
            // work-time cell style below matches them.
            timetableSettings.CellStyle.Font = null;
            timetableSettings.CellStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.CellStyle.TextShadowStyle = ShadowStyle.None;
            timetableSettings.CellStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.CellStyle.TextShadowOffset = 1;
            timetableSettings.CellStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            timetableSettings.CellStyle.TextLeftMargin = 0;
            timetableSettings.CellStyle.TextTopMargin = 0;
            timetableSettings.CellStyle.TextRightMargin = 0;
            timetableSettings.CellStyle.TextBottomMargin = 0;
            timetableSettings.CellStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.BorderTopWidth = 1;
            timetableSettings.CellStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.BorderLeftWidth = 1;
            timetableSettings.CellStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.BorderBottomWidth = 1;
            timetableSettings.CellStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.BorderRightWidth = 1;
            timetableSettings.CellStyle.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.CellStyle.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            timetableSettings.CellStyle.Brush = null;
            timetableSettings.CellStyle.HeaderFont = null;
            timetableSettings.CellStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.CellStyle.HeaderTextShadowStyle = ShadowStyle.None;
            timetableSettings.CellStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.CellStyle.HeaderTextShadowOffset = 1;
            timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
            timetableSettings.CellStyle.HeaderTextTopMargin = 0;
            timetableSettings.CellStyle.HeaderTextRightMargin = 0;
            timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
            timetableSettings.CellStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
            timetableSettings.CellStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
            timetableSettings.CellStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
            timetableSettings.CellStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
            timetableSettings.CellStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleCenter;
            timetableSettings.CellStyle.HeaderBrush = null;
            timetableSettings.CellStyle.Image = null;
            timetableSettings.CellStyle.ImageIndex = -1;
            timetableSettings.CellStyle.ImageTransparency = 255;
            timetableSettings.CellStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The work-time cell style matches the plain cell style in every value except Brush,
            // which is 42944 here instead of null. That brush is the one visible difference
            // between work-time cells and other cells.
            timetableSettings.WorkTimeCellStyle.Font = null;
            timetableSettings.WorkTimeCellStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.WorkTimeCellStyle.TextShadowStyle = ShadowStyle.None;
            timetableSettings.WorkTimeCellStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.WorkTimeCellStyle.TextShadowOffset = 1;
            timetableSettings.WorkTimeCellStyle.TextAlignment = Drawing.TextAlignment.TopLeft;
            timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
            timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
            timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
            timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
            timetableSettings.WorkTimeCellStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
            timetableSettings.WorkTimeCellStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
            timetableSettings.WorkTimeCellStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
            timetableSettings.WorkTimeCellStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
            timetableSettings.WorkTimeCellStyle.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.WorkTimeCellStyle.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            timetableSettings.WorkTimeCellStyle.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            timetableSettings.WorkTimeCellStyle.HeaderFont = null;
            timetableSettings.WorkTimeCellStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle = ShadowStyle.None;
            timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 1;
            timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
            timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
            timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
            timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
            timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
            timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
            timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
            timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
            timetableSettings.WorkTimeCellStyle.HeaderTextAlignment = Drawing.TextAlignment.MiddleCenter;
            timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
            timetableSettings.WorkTimeCellStyle.Image = null;
            timetableSettings.WorkTimeCellStyle.ImageIndex = -1;
            timetableSettings.WorkTimeCellStyle.ImageTransparency = 255;
            timetableSettings.WorkTimeCellStyle.ImageAlignment = Drawing.ImageAlignment.Center;
            // The timeline column is 75 wide with no padding. Header sizes follow the theme-wide
            // 28 and 24 pair, and cells are 30.
            timetableSettings.TimelineSize = 75;
            timetableSettings.TimelinePadding = 0;
            timetableSettings.MainHeaderSize = 28;
            timetableSettings.SubHeaderSize = 24;
            timetableSettings.CellSize = 30;
            // The day and info header brushes both use the common key 42944.
            timetableSettings.DayHeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            timetableSettings.InfoHeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            // StartTime and EndTime are plain integers, 0 and 1440, unlike CellTime below, which
            // is a TimeSpan.
            timetableSettings.StartTime = 0;
            timetableSettings.EndTime = 1440;
            // CellTime and SnapInterval are both parsed from key 42868, so the snap interval
            // equals the cell time unless one of them is changed alone.
            timetableSettings.CellTime = TimeSpan.Parse(StringResources.GetString(42868));
            // Work time runs from hour 8 to hour 17, a span of 17 − 8 = 9 hours. ShowWorkTime is
            // enabled further down, and EnableWorkOnWeekends is disabled.
            timetableSettings.WorkTimeStartHour = 8;
            timetableSettings.WorkTimeEndHour = 17;
            // Minutes are hidden, AM markers are off and the twelve-hour format is on. HourFormat
            // and GeneralFormat share key 42875.
            timetableSettings.MinuteFormat = MinuteFormat.Hidden;
            timetableSettings.ShowAM = State.Disabled;
            timetableSettings.TwelveHourFormat = State.Enabled;
            timetableSettings.HourFormat = StringResources.GetString(42875);
            timetableSettings.ShowMinutesInHourHeaders = State.Enabled;
            // The second timeline is set to Alignment.None, with an offset of 1.
            timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
            timetableSettings.SecondTimelineOffset = 1;
            // The current-time marker is off, with the same red color and transparent fill used by
            // the resource view timelines.
            timetableSettings.ShowCurrentTime = State.Disabled;
            timetableSettings.NowColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            timetableSettings.NowFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // Two columns are visible, and the day header is shown while the info header is not.
            // Both header sizes are 20.
            timetableSettings.VisibleColumns = 2;
            timetableSettings.ShowDayHeader = State.Enabled;
            timetableSettings.ShowInfoHeader = State.Disabled;
            timetableSettings.DayHeaderMinSize = 20;
            timetableSettings.InfoHeaderSize = 20;
            // At most 4 all-day items are allowed. Columns can be resized down to 20, and the
            // header date format comes from key 42851.
            timetableSettings.MaxAllDayItems = 4;
            timetableSettings.AllowResizeColumns = State.Enabled;
            timetableSettings.HeaderDateFormat = StringResources.GetString(42851);
            timetableSettings.MinColumnSize = 20;
            // Item size limits match the resource view: a minimum of 15 and a maximum of 0.
            timetableSettings.MinItemSize = 15;
            timetableSettings.MaxItemSize = 0;
            timetableSettings.ColumnBandSize = 0;
            // Navigation buttons are hidden but the more-items cue is shown, as in the item
            // settings.
            timetableSettings.ShowNavigationButtons = State.Disabled;
            timetableSettings.ShowMoreItemsCue = State.Enabled;
            // The header shadow uses the same None, alpha 100 and offset 3 triple as the other
            // views.
            timetableSettings.HeaderShadowStyle = ShadowStyle.None;
            timetableSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            timetableSettings.HeaderShadowOffset = 3;
            // The timetable runs vertically, unlike the list view, and rotates both its header
            // texts and its timeline texts.
            timetableSettings.Orientation = Orientation.Vertical;
            timetableSettings.RotateHeaderTexts = State.Enabled;
            timetableSettings.RotateTimelineTexts = State.Enabled;
            // Zoom is off with a factor of 100, the same figure as the resource view's
            // TimelineScale.
            timetableSettings.UseZoom = State.Disabled;
            timetableSettings.ZoomFactor = 100;
            timetableSettings.GeneralFormat = StringResources.GetString(42875);
            // Hours are grouped one per group, and work time is shown.
            timetableSettings.GroupHours = State.Enabled;
            timetableSettings.GroupHourCount = 1;
            timetableSettings.ShowWorkTime = State.Enabled;
            // Clicking a day header selects the whole day. ScrollStep is the integer 1 here, while
            // the resource view uses a TimeSpan.
            timetableSettings.SelectWholeDayOnHeaderClick = State.Enabled;
            timetableSettings.ScrollStep = 1;
            timetableSettings.ReverseGrouping = State.Disabled;
            timetableSettings.ShowPadding = State.Enabled;
            // Snapping is disabled, yet the interval is still parsed, so TimeSpan.Parse can throw
            // here even though snapping is off.
            timetableSettings.EnableSnapping = State.Disabled;
            timetableSettings.SnapInterval = TimeSpan.Parse(StringResources.GetString(42868));
            // Active items are not expanded. Day items and item spans are on, the item offset is
            // 0, automatic day change is off and collisions are on.
            timetableSettings.ExpandActiveItemOn = Scheduling.WinForms.ItemAction.None;
            timetableSettings.EnableDayItems = State.Enabled;
            timetableSettings.ShowItemSpans = State.Enabled;
            timetableSettings.ItemOffset = 0;
            timetableSettings.EnableAutoDayChange = State.Disabled;
            timetableSettings.EnableCollisions = State.Enabled;
            timetableSettings.EnableWorkOnWeekends = State.Disabled;

            // The week range settings mirror the month settings' shape: day settings, the view's
            // own style, then layout values.
            weekRangeSettings = CreateWeekRangeSettings();
            weekRangeSettings.DaySettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 8.25f);
            weekRangeSettings.DaySettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            weekRangeSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
            weekRangeSettings.DaySettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            weekRangeSettings.DaySettings.Style.TextShadowOffset = 1;
            weekRangeSettings.DaySettings.Style.TextAlignment = Drawing.TextAlignment.MiddleLeft;
            weekRangeSettings.DaySettings.Style.TextLeftMargin = 0;
            weekRangeSettings.DaySettings.Style.TextTopMargin = 0;
            weekRangeSettings.DaySettings.Style.TextRightMargin = 0;
            weekRangeSettings.DaySettings.Style.TextBottomMargin = 0;
            // Week range day cells give the top, bottom and right borders a width of 1 and the
            // left border 0, which is a third pattern after list view cells and month days.
            weekRangeSettings.DaySettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.BorderTopWidth = 1;
            weekRangeSettings.DaySettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.BorderLeftWidth = 0;
            weekRangeSettings.DaySettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.BorderBottomWidth = 1;
            weekRangeSettings.DaySettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.BorderRightWidth = 1;
            weekRangeSettings.DaySettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            weekRangeSettings.DaySettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            weekRangeSettings.DaySettings.Style.Brush = null;
            weekRangeSettings.DaySettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            weekRangeSettings.DaySettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            weekRangeSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            weekRangeSettings.DaySettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            weekRangeSettings.DaySettings.Style.HeaderTextShadowOffset = 1;
            weekRangeSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
            weekRangeSettings.DaySettings.Style.HeaderTextTopMargin = 0;
            weekRangeSettings.DaySettings.Style.HeaderTextRightMargin = 0;
            weekRangeSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
            weekRangeSettings.DaySettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
            weekRangeSettings.DaySettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
            weekRangeSettings.DaySettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
            weekRangeSettings.DaySettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
            weekRangeSettings.DaySettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            weekRangeSettings.DaySettings.Style.HeaderBrush = null;
            weekRangeSettings.DaySettings.Style.Image = null;
            weekRangeSettings.DaySettings.Style.ImageIndex = -1;
            weekRangeSettings.DaySettings.Style.ImageTransparency = 255;
            weekRangeSettings.DaySettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // These day values repeat the list view cell and month day settings unchanged.
            weekRangeSettings.DaySettings.Margin = 0;
            weekRangeSettings.DaySettings.HeaderPosition = Position.Top;
            weekRangeSettings.DaySettings.HeaderSize = 20;
            weekRangeSettings.DaySettings.ShowToday = State.Disabled;
            weekRangeSettings.DaySettings.TodayColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
            weekRangeSettings.DaySettings.TodayFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            weekRangeSettings.DaySettings.GeneralFormat = StringResources.GetString(42969);
            weekRangeSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(42950);
            weekRangeSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(42950);
            weekRangeSettings.DaySettings.RotateHeader = State.Disabled;
            // The week range style has a body border only on the left, and header borders only on
            // the top and right.
            weekRangeSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(42962), 9f);
            weekRangeSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            weekRangeSettings.Style.TextShadowStyle = ShadowStyle.None;
            weekRangeSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            weekRangeSettings.Style.TextShadowOffset = 1;
            weekRangeSettings.Style.TextAlignment = Drawing.TextAlignment.MiddleLeft;
            weekRangeSettings.Style.TextLeftMargin = 0;
            weekRangeSettings.Style.TextTopMargin = 0;
            weekRangeSettings.Style.TextRightMargin = 0;
            weekRangeSettings.Style.TextBottomMargin = 0;
            weekRangeSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.BorderTopWidth = 0;
            weekRangeSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.BorderLeftWidth = 1;
            weekRangeSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.BorderBottomWidth = 0;
            weekRangeSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.BorderRightWidth = 0;
            weekRangeSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            weekRangeSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            weekRangeSettings.Style.Brush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            weekRangeSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(42962), 11.25f);
            weekRangeSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
            weekRangeSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
            weekRangeSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
            weekRangeSettings.Style.HeaderTextShadowOffset = 1;
            weekRangeSettings.Style.HeaderTextLeftMargin = 0;
            weekRangeSettings.Style.HeaderTextTopMargin = 0;
            weekRangeSettings.Style.HeaderTextRightMargin = 0;
            weekRangeSettings.Style.HeaderTextBottomMargin = 0;
            weekRangeSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.HeaderBorderTopWidth = 1;
            weekRangeSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.HeaderBorderLeftWidth = 0;
            weekRangeSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.HeaderBorderBottomWidth = 0;
            weekRangeSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
            weekRangeSettings.Style.HeaderBorderRightWidth = 1;
            weekRangeSettings.Style.HeaderTextAlignment = Drawing.TextAlignment.MiddleLeft;
            weekRangeSettings.Style.HeaderBrush = (Drag.Brush)Drag.GraphicObject.Deserialize(StringResources.GetString(42944));
            weekRangeSettings.Style.Image = null;
            weekRangeSettings.Style.ImageIndex = -1;
            weekRangeSettings.Style.ImageTransparency = 255;
            weekRangeSettings.Style.ImageAlignment = Drawing.ImageAlignment.Center;
            // The header shows only the title. Day-of-week names are shown, and there are no
            // alternating month brushes.
            weekRangeSettings.HeaderStyle = WeekRangeHeaderStyle.Title;
            weekRangeSettings.ShowDayOfWeek = State.Enabled;
            weekRangeSettings.OddMonthsBrush = null;
            weekRangeSettings.EvenMonthsBrush = null;
            // The header heights are 28 for the time period, 0 for the reference header and 24 for
            // day names.
            weekRangeSettings.TimePeriodHeaderHeight = 28;
            weekRangeSettings.ReferenceHeaderHeight = 0;
            weekRangeSettings.DayNamesHeaderHeight = 24;
            // Five rows are visible, one week per row, with weekends grouped.
            weekRangeSettings.VisibleRows = 5;
            weekRangeSettings.GroupWeekends = State.Enabled;
            weekRangeSettings.ViewStyle = WeekRangeViewStyle.WeekPerRow;
            // Margin and day distance are both 0.
            weekRangeSettings.Margin = 0;
            weekRangeSettings.DayDistance = 0;
            // The title format comes from key 42858 and the title separator is shared with the
            // month range. Grouped weekends get their own separator, key 42771.
            weekRangeSettings.TitleFormat = StringResources.GetString(42858);
            weekRangeSettings.TitleSeparator = StringResources.GetString(42894);
            weekRangeSettings.GroupWeekendsTitleSeparator = StringResources.GetString(42771);
            // Day names are abbreviated, as in the month settings.
            weekRangeSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
            weekRangeSettings.HeaderShadowStyle = ShadowStyle.None;
            weekRangeSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            weekRangeSettings.HeaderShadowOffset = 3;
            // One column is visible, matching the list view's VisibleColumns.
            weekRangeSettings.VisibleColumns = 1;
        }

        #region Theme properties

        /// <summary>
        /// Gets a value determining the control appearance.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ControlAppearance ControlAppearance
        {
            // Each override below has only a getter that returns the field filled in the
            // constructor. Browsable(false) hides the property from the designer's property grid,
            // and the Hidden serialization setting stops the designer from writing it into
            // generated code.
            get { return controlAppearance; }
        }

        /// <summary>
        /// Gets the theme's control style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ControlStyle ControlStyle
        {
            // Returns the scroll bar and button chrome built at the start of the constructor.
            get { return controlStyle; }
        }

        /// <summary>
        /// Gets the theme's list view settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ListViewSettings ListViewSettings
        {
            // Returns the list view settings together with their cell, view and group-header
            // styles.
            get { return listViewSettings; }
        }

        /// <summary>
        /// Gets the theme's item settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ItemSettings ItemSettings
        {
            // Returns the item settings with their four state styles.
            get { return itemSettings; }
        }

        /// <summary>
        /// Gets the theme's month range settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override MonthRangeSettings MonthRangeSettings
        {
            // Returns the month range settings, including the 2 × 2 grid of 4 months.
            get { return monthRangeSettings; }
        }

        /// <summary>
        /// Gets the theme's month settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override MonthSettings MonthSettings
        {
            // Returns the month settings, including the partial padding-days style.
            get { return monthSettings; }
        }

        /// <summary>
        /// Gets the theme's resource view settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ResourceViewSettings ResourceViewSettings
        {
            // Returns the resource view settings with their three timeline bands.
            get { return resourceViewSettings; }
        }

        /// <summary>
        /// Gets the theme's flag field to control selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override State SelectionAllowMultiple
        {
            // Multiple selection is Enabled.
            get { return selectionAllowMultiple; }
        }

        /// <summary>
        /// Gets the theme's flag field to control selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override State SelectionEnabled
        {
            // Selection as a whole is Enabled.
            get { return selectionEnabled; }
        }

        /// <summary>
        /// Gets the theme's flag field to control selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override State SelectionContinuous
        {
            // Continuous selection is Disabled.
            get { return selectionContinuous; }
        }

        /// <summary>
        /// Gets the theme's style of selected elements.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Style SelectionSelectedElementsStyle
        {
            // Returns the directly constructed selection style, whose unset properties keep the
            // Style defaults.
            get { return selectionSelectedElementsStyle; }
        }

        /// <summary>
        /// Gets the theme's selection style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override SelectionStyle SelectionStyle
        {
            // Returns SelectionStyle.None.
            get { return selectionStyle; }
        }

        /// <summary>
        /// Gets the theme's timetable settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override TimetableSettings TimetableSettings
        {
            // Returns the timetable settings with their four styles.
            get { return timetableSettings; }
        }

        /// <summary>
        /// Gets the theme's week range settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override WeekRangeSettings WeekRangeSettings
        {
            // Returns the week range settings.
            get { return weekRangeSettings; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// These backing fields are written only in the constructor and read only by the matching
        /// overrides. The settings fields stay null until their Create call runs.
        /// </summary>
        private ControlAppearance controlAppearance;
        private ControlStyle controlStyle;
        private ListViewSettings listViewSettings;
        private ItemSettings itemSettings;
        private MonthRangeSettings monthRangeSettings;
        private MonthSettings monthSettings;
        private ResourceViewSettings resourceViewSettings;
        private State selectionAllowMultiple;
        private State selectionEnabled;
        private State selectionContinuous;
        /// <summary>
        /// This is the one field filled with new Style() instead of a Create method.
        /// </summary>
        private Style selectionSelectedElementsStyle;
        /// <summary>
        /// This field holds an enum value, SelectionStyle.None, not an object.
        /// </summary>
        private SelectionStyle selectionStyle;
        private TimetableSettings timetableSettings;
        private WeekRangeSettings weekRangeSettings;

        #endregion
    }
}
