/*
 * Builds the default look of the BlackTheme singleton: InitializeStandardTheme creates a new
 * instance, stores it in the shared Instance field, and then runs a fixed sequence of helpers that
 * each fill one part of it. The three helpers defined here cover item appearance, the default item
 * style with the selection states, and the look of the built-in buttons and scroll bars. Most
 * values come from SystemColors and SystemInformation, so the result follows the Windows color
 * scheme and metrics in effect at the moment the theme is built. The helpers share no state except
 * Instance, and each one needs Instance assigned before it runs.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;

internal sealed partial class BlackTheme : Theme
{
    #region Static constructor split methods for internal use

    /// <summary>
    /// Sets up the default settings of the Calendar's items.
    /// </summary>
    private static void InitializeStandardItemSettings()
    {
        // A fresh ItemSettings object is built on every call, so each run gets its own fonts and
        // brushes. Every assignment below writes through Instance.itemSettings, which is why this
        // object must exist first. The later lines also reach into PointedItemStyle,
        // PointedSelectedItemStyle, SelectedItemStyle and Style without creating them, so they
        // depend on those properties being non-null once this constructor returns. Otherwise the
        // first such access throws a NullReferenceException and leaves the theme half set up.
        Instance.itemSettings = new ItemSettings(null);
        Instance.itemSettings.CapIncompleteSegments = State.Disabled;
        Instance.itemSettings.EnableDefaultRendering = State.Enabled;
        // HeaderSize 20 and MoveBandSize 5 are plain integers. ResizeBandSize, set further down,
        // uses the same 5, so the move and resize bands stay equal unless one of them is edited on
        // its own.
        Instance.itemSettings.HeaderSize = 20;
        Instance.itemSettings.ItemsVisible = State.Enabled;
        Instance.itemSettings.MoveBandSize = 5;
        // Padding is 2, while the four side paddings are each set to -1 rather than to 2. How a
        // side value of -1 combines with Padding is decided by ItemSettings, not by this method.
        Instance.itemSettings.Padding = 2;
        Instance.itemSettings.PaddingLeft = -1;
        Instance.itemSettings.PaddingTop = -1;
        Instance.itemSettings.PaddingRight = -1;
        Instance.itemSettings.PaddingBottom = -1;
        // The pointed-item style is the first of four style blocks: pointed, pointed-selected,
        // selected and the plain Style. In this method all four get exactly the same values, but
        // each block creates its own Font and brush objects, so a later change to one state leaves
        // the other three untouched. The font family name comes from resource string 30862, which
        // all eight Font objects in this method share. They use 8 points, regular weight for body
        // text and bold for header text.
        Instance.itemSettings.PointedItemStyle.Font = new Font(StringResources.GetString(30862), 8F, FontStyle.Regular);
        Instance.itemSettings.PointedItemStyle.TextColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.TextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.PointedItemStyle.TextShadowColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.TextShadowOffset = 2;
        // Body text is anchored top-left with all four margins at 0. Header text, set further
        // down, is centered instead.
        Instance.itemSettings.PointedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        Instance.itemSettings.PointedItemStyle.TextLeftMargin = 0;
        Instance.itemSettings.PointedItemStyle.TextTopMargin = 0;
        Instance.itemSettings.PointedItemStyle.TextRightMargin = 0;
        Instance.itemSettings.PointedItemStyle.TextBottomMargin = 0;
        // Body borders are black and 1 wide on all four sides. The header borders further down
        // keep the same black color but have width 0.
        Instance.itemSettings.PointedItemStyle.BorderTopColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.BorderTopWidth = 1;
        Instance.itemSettings.PointedItemStyle.BorderLeftColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
        Instance.itemSettings.PointedItemStyle.BorderBottomColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
        Instance.itemSettings.PointedItemStyle.BorderRightColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.BorderRightWidth = 1;
        Instance.itemSettings.PointedItemStyle.LineColor = Color.Black;
        // FillColor and Brush are set independently here. FillColor follows the system highlight
        // color, while Brush is a new solid brush in the system window color.
        Instance.itemSettings.PointedItemStyle.FillColor = SystemColors.Highlight;
        Instance.itemSettings.PointedItemStyle.Brush = new SolidBrush(SystemColors.Window);
        // The header settings mirror the body settings, with three differences: a bold font,
        // centered text and zero-width borders. The header brush is also a separate SolidBrush in
        // the window color.
        Instance.itemSettings.PointedItemStyle.HeaderFont = new Font(StringResources.GetString(30862), 8F, FontStyle.Bold);
        Instance.itemSettings.PointedItemStyle.HeaderTextColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.PointedItemStyle.HeaderTextShadowColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 2;
        Instance.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
        Instance.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
        Instance.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
        Instance.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
        Instance.itemSettings.PointedItemStyle.HeaderBorderTopColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
        Instance.itemSettings.PointedItemStyle.HeaderBorderLeftColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
        Instance.itemSettings.PointedItemStyle.HeaderBorderBottomColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
        Instance.itemSettings.PointedItemStyle.HeaderBorderRightColor = Color.Black;
        Instance.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
        Instance.itemSettings.PointedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        Instance.itemSettings.PointedItemStyle.HeaderBrush = new SolidBrush(SystemColors.Window);
        // No image object is attached. ImageIndex is -2, ImageAlignment is Center and
        // ImageTransparency is 255, and all four styles get these same values.
        Instance.itemSettings.PointedItemStyle.Image = null;
        Instance.itemSettings.PointedItemStyle.ImageIndex = -2;
        Instance.itemSettings.PointedItemStyle.ImageAlignment = ImageAlignment.Center;
        Instance.itemSettings.PointedItemStyle.ImageTransparency = 255;
        // The pointed-selected style receives the same values as the pointed style above, each
        // with new Font and SolidBrush instances. To make this state look different, edit only
        // this block.
        Instance.itemSettings.PointedSelectedItemStyle.Font = new Font(StringResources.GetString(30862), 8F, FontStyle.Regular);
        Instance.itemSettings.PointedSelectedItemStyle.TextColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.TextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.PointedSelectedItemStyle.TextShadowColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 2;
        Instance.itemSettings.PointedSelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        Instance.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.BorderTopColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 1;
        Instance.itemSettings.PointedSelectedItemStyle.BorderLeftColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
        Instance.itemSettings.PointedSelectedItemStyle.BorderBottomColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
        Instance.itemSettings.PointedSelectedItemStyle.BorderRightColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
        Instance.itemSettings.PointedSelectedItemStyle.LineColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.FillColor = SystemColors.Highlight;
        Instance.itemSettings.PointedSelectedItemStyle.Brush = new SolidBrush(SystemColors.Window);
        Instance.itemSettings.PointedSelectedItemStyle.HeaderFont = new Font(StringResources.GetString(30862), 8F, FontStyle.Bold);
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 2;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = Color.Black;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        Instance.itemSettings.PointedSelectedItemStyle.HeaderBrush = new SolidBrush(SystemColors.Window);
        Instance.itemSettings.PointedSelectedItemStyle.Image = null;
        Instance.itemSettings.PointedSelectedItemStyle.ImageIndex = -2;
        Instance.itemSettings.PointedSelectedItemStyle.ImageAlignment = ImageAlignment.Center;
        Instance.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
        // ResizeBandSize matches MoveBandSize at 5. ScaleClocks, on the next line, is disabled.
        Instance.itemSettings.ResizeBandSize = 5;
        Instance.itemSettings.ScaleClocks = State.Disabled;
        // The selected style again repeats the same values. Its brushes and fonts are separate
        // objects from those of the pointed styles.
        Instance.itemSettings.SelectedItemStyle.Font = new Font(StringResources.GetString(30862), 8F, FontStyle.Regular);
        Instance.itemSettings.SelectedItemStyle.TextColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.TextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.SelectedItemStyle.TextShadowColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.TextShadowOffset = 2;
        Instance.itemSettings.SelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        Instance.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
        Instance.itemSettings.SelectedItemStyle.TextTopMargin = 0;
        Instance.itemSettings.SelectedItemStyle.TextRightMargin = 0;
        Instance.itemSettings.SelectedItemStyle.TextBottomMargin = 0;
        Instance.itemSettings.SelectedItemStyle.BorderTopColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.BorderTopWidth = 1;
        Instance.itemSettings.SelectedItemStyle.BorderLeftColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
        Instance.itemSettings.SelectedItemStyle.BorderBottomColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
        Instance.itemSettings.SelectedItemStyle.BorderRightColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
        Instance.itemSettings.SelectedItemStyle.LineColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.FillColor = SystemColors.Highlight;
        Instance.itemSettings.SelectedItemStyle.Brush = new SolidBrush(SystemColors.Window);
        Instance.itemSettings.SelectedItemStyle.HeaderFont = new Font(StringResources.GetString(30862), 8F, FontStyle.Bold);
        Instance.itemSettings.SelectedItemStyle.HeaderTextColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.SelectedItemStyle.HeaderTextShadowColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 2;
        Instance.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderTopColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderRightColor = Color.Black;
        Instance.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
        Instance.itemSettings.SelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        Instance.itemSettings.SelectedItemStyle.HeaderBrush = new SolidBrush(SystemColors.Window);
        Instance.itemSettings.SelectedItemStyle.Image = null;
        Instance.itemSettings.SelectedItemStyle.ImageIndex = -2;
        Instance.itemSettings.SelectedItemStyle.ImageAlignment = ImageAlignment.Center;
        Instance.itemSettings.SelectedItemStyle.ImageTransparency = 255;
        // An alpha of 100 out of 255 on black gives item shadows about 39 percent opacity.
        // ShadowStyle is set to None a few lines later, so this color and the offset of 3 are
        // stored while the shadow style itself is off.
        Instance.itemSettings.ShadowColor = Color.FromArgb(100, 0, 0, 0);
        Instance.itemSettings.ShadowOffset = 3;
        Instance.itemSettings.ShadowStyle = ShadowStyle.None;
        // Continuation arrows, the more-items cue, recurrence icons, recurrence-exception icons
        // and reminder icons are all switched on. ShowClocks takes its own enum value, Default,
        // rather than a State.
        Instance.itemSettings.ShowContinuationArrows = State.Enabled;
        Instance.itemSettings.ShowClocks = ShowClocks.Default;
        Instance.itemSettings.ShowMoreItemsCue = State.Enabled;
        Instance.itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
        Instance.itemSettings.ShowRecurrenceIcons = State.Enabled;
        Instance.itemSettings.ShowReminderIcons = State.Enabled;
        // The item Size is 16 and the gap between items, Spacing, is 2.
        Instance.itemSettings.Size = 16;
        Instance.itemSettings.Spacing = 2;
        // The plain Style block comes last among the four and carries the same values as the state
        // styles above. Its own Font, SolidBrush and header brush objects are created here.
        Instance.itemSettings.Style.Font = new Font(StringResources.GetString(30862), 8F, FontStyle.Regular);
        Instance.itemSettings.Style.TextColor = Color.Black;
        Instance.itemSettings.Style.TextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.Style.TextShadowColor = Color.Black;
        Instance.itemSettings.Style.TextShadowOffset = 2;
        Instance.itemSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        Instance.itemSettings.Style.TextLeftMargin = 0;
        Instance.itemSettings.Style.TextTopMargin = 0;
        Instance.itemSettings.Style.TextRightMargin = 0;
        Instance.itemSettings.Style.TextBottomMargin = 0;
        Instance.itemSettings.Style.BorderTopColor = Color.Black;
        Instance.itemSettings.Style.BorderTopWidth = 1;
        Instance.itemSettings.Style.BorderLeftColor = Color.Black;
        Instance.itemSettings.Style.BorderLeftWidth = 1;
        Instance.itemSettings.Style.BorderBottomColor = Color.Black;
        Instance.itemSettings.Style.BorderBottomWidth = 1;
        Instance.itemSettings.Style.BorderRightColor = Color.Black;
        Instance.itemSettings.Style.BorderRightWidth = 1;
        Instance.itemSettings.Style.LineColor = Color.Black;
        Instance.itemSettings.Style.FillColor = SystemColors.Highlight;
        Instance.itemSettings.Style.Brush = new SolidBrush(SystemColors.Window);
        Instance.itemSettings.Style.HeaderFont = new Font(StringResources.GetString(30862), 8F, FontStyle.Bold);
        Instance.itemSettings.Style.HeaderTextColor = Color.Black;
        Instance.itemSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
        Instance.itemSettings.Style.HeaderTextShadowColor = Color.Black;
        Instance.itemSettings.Style.HeaderTextShadowOffset = 2;
        Instance.itemSettings.Style.HeaderTextLeftMargin = 0;
        Instance.itemSettings.Style.HeaderTextTopMargin = 0;
        Instance.itemSettings.Style.HeaderTextRightMargin = 0;
        Instance.itemSettings.Style.HeaderTextBottomMargin = 0;
        Instance.itemSettings.Style.HeaderBorderTopColor = Color.Black;
        Instance.itemSettings.Style.HeaderBorderTopWidth = 0;
        Instance.itemSettings.Style.HeaderBorderLeftColor = Color.Black;
        Instance.itemSettings.Style.HeaderBorderLeftWidth = 0;
        Instance.itemSettings.Style.HeaderBorderBottomColor = Color.Black;
        Instance.itemSettings.Style.HeaderBorderBottomWidth = 0;
        Instance.itemSettings.Style.HeaderBorderRightColor = Color.Black;
        Instance.itemSettings.Style.HeaderBorderRightWidth = 0;
        Instance.itemSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        Instance.itemSettings.Style.HeaderBrush = new SolidBrush(SystemColors.Window);
        Instance.itemSettings.Style.Image = null;
        Instance.itemSettings.Style.ImageIndex = -2;
        Instance.itemSettings.Style.ImageAlignment = ImageAlignment.Center;
        Instance.itemSettings.Style.ImageTransparency = 255;
        // Both extended styles and styled text are disabled, so only the four style blocks set
        // above are configured by this method.
        Instance.itemSettings.UseExtendedStyles = State.Disabled;
        Instance.itemSettings.UseStyledText = State.Disabled;

    }

    /// <summary>
    /// Sets up the selection style and the related states and style.
    /// </summary>
    private static void InitializeStandardStyles()
    {
        // Selection is shown as a focus frame. itemsVisibleState is a field on the theme, kept
        // apart from itemSettings.ItemsVisible, and both are set to Enabled.
        Instance.selectionStyle = SelectionStyle.FocusFrame;
        Instance.itemsVisibleState = State.Enabled;
        // defaultStyle is a new Style that gets only text, line, fill, brush and header colors.
        // Every other property keeps whatever the Style constructor gives it, unlike the fully
        // populated item styles above.
        Instance.defaultStyle = new Style();
        // Text and header text use HighlightText over Highlight fills and brushes, the pair
        // Windows uses for selected text. Both values therefore change with the user's color
        // scheme.
        Instance.defaultStyle.TextColor = SystemColors.HighlightText;
        Instance.defaultStyle.LineColor = SystemColors.Highlight;
        Instance.defaultStyle.FillColor = SystemColors.Highlight;
        Instance.defaultStyle.Brush = new SolidBrush(SystemColors.Highlight);
        Instance.defaultStyle.HeaderTextColor = SystemColors.HighlightText;
        Instance.defaultStyle.HeaderBrush = new SolidBrush(SystemColors.Highlight);
        // The secondary state is enabled and the tertiary state is disabled.
        Instance.secondaryState = State.Enabled;
        Instance.tertiaryState = State.Disabled;

    }

    /// <summary>
    /// Sets up the appearance and style of the Calendar's built-in controls.
    /// </summary>
    private static void InitializeStandardControlStyle()
    {
        // Controls use the System appearance. A new ControlStyle is created with a null argument
        // before its brushes are filled in, because every assignment below writes through
        // Instance.controlStyle.
        Instance.controlAppearance = ControlAppearance.System;
        Instance.controlStyle = new ControlStyle(null);
        // Buttons and both scroll bars follow one pattern. The normal and pressed brushes are
        // separate solid brushes in the control color, and only the hover brush differs, using a
        // gradient from the control color to the window color.
        Instance.controlStyle.ButtonFillBrush = new SolidBrush(SystemColors.Control);
        Instance.controlStyle.ButtonFillBrushOver = new LinearGradientBrush(SystemColors.Control, SystemColors.Window, 270F);
        Instance.controlStyle.ButtonFillBrushDown = new SolidBrush(SystemColors.Control);
        Instance.controlStyle.ButtonBorderColor = SystemColors.ControlDark;
        Instance.controlStyle.HScrollBarFillBrush = new SolidBrush(SystemColors.Control);
        Instance.controlStyle.HScrollBarFillBrushOver = new LinearGradientBrush(SystemColors.Control, SystemColors.Window, 270F);
        Instance.controlStyle.HScrollBarFillBrushDown = new SolidBrush(SystemColors.Control);
        // HatchStyle.Percent50 from System.Drawing.Drawing2D mixes the window and control colors
        // in a 50 percent dot pattern for the track background. The dark variant of the background
        // is plain solid black.
        Instance.controlStyle.HScrollBarBackBrush = new HatchBrush(HatchStyle.Percent50, SystemColors.Window, SystemColors.Control);
        Instance.controlStyle.HScrollBarBackBrushDark = new SolidBrush(Color.Black);
        Instance.controlStyle.HScrollBarBorderColor = SystemColors.ControlDark;
        Instance.controlStyle.VScrollBarFillBrush = new SolidBrush(SystemColors.Control);
        // The vertical bar's hover gradient uses an angle of 180, where the horizontal bar's uses
        // 270. The other vertical-bar values repeat the horizontal ones.
        Instance.controlStyle.VScrollBarFillBrushOver = new LinearGradientBrush(SystemColors.Control, SystemColors.Window, 180F);
        Instance.controlStyle.VScrollBarFillBrushDown = new SolidBrush(SystemColors.Control);
        Instance.controlStyle.VScrollBarBackBrush = new HatchBrush(HatchStyle.Percent50, SystemColors.Window, SystemColors.Control);
        Instance.controlStyle.VScrollBarBackBrushDark = new SolidBrush(Color.Black);
        Instance.controlStyle.VScrollBarBorderColor = SystemColors.ControlDark;
        // Scroll bar sizes are read from SystemInformation once and stored as int copies. A later
        // change to the Windows metrics does not reach this theme unless the theme is built again.
        Instance.controlStyle.VScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
        Instance.controlStyle.HScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;

    }

    /// <summary>
    /// Creates the singleton instance of the theme and applies all its settings.
    /// </summary>
    private static void InitializeStandardTheme()
    {
        // InitializeStandardTheme replaces the shared instance; every step below writes
        // through Instance, so this assignment must come first or those writes land on a null or
        // stale object.
        Instance = new BlackTheme();
        // Each helper writes into the Instance just created, in this order: view settings first,
        // then items, styles and controls. The three helpers defined in this file write separate
        // fields. Item settings go to itemSettings; the selection, visibility, default-style,
        // secondary and tertiary fields come next; control appearance and control style come last.
        // So these three can be moved relative to each other without one overwriting another's
        // values.
        InitializeStandardMonthSettings();
        InitializeStandardMonthRangeSettings();
        InitializeStandardListViewSettings();
        InitializeStandardWeekRangeSettings();
        InitializeStandardTimetableSettings();
        InitializeStandardResourceViewSettings();
        InitializeStandardItemSettings();
        InitializeStandardStyles();
        InitializeStandardControlStyle();

    }

    #endregion
}
