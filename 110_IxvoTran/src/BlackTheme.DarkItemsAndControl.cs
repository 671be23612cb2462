/*
 * Fills the shared dark theme object held in the static field instance6 with the values it draws
 * with. InitializeDarkTheme creates that object and runs the view-setting methods, then the three
 * methods here. Each of the three builds a fresh settings object on instance6 and assigns its
 * properties one at a time. The item settings cover four states: normal, selected, pointed, and
 * pointed and selected. Colours are built inline with Color.FromArgb. Font family names and
 * serialized brushes are read from StringResources by number, and each brush goes through
 * GraphicObject.Deserialize and a cast.
 */
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

// Represents view theme. Enables construction of different visual styles of the control.
internal sealed partial class BlackTheme : Theme
{
    /// <summary>
    /// Builds a new ItemSettings and gives each of its four state styles the same list of
    /// properties in the same order, then sets the item-wide sizes, flags and shadow. Because the
    /// blocks match line for line, comparing them side by side shows which values actually differ
    /// between states. All eight fonts take their family name from resource 35877, so changing that
    /// resource changes every item font at once.
    /// </summary>
    static void InitializeDarkItemSettings()
    {
        // Every later line in this method writes through instance6.itemSettings, so this
        // assignment must come first. Any property set on the object this replaces is lost.
        instance6.itemSettings = new ItemSettings(null);
        // The System.Drawing.Font(string, float) constructor measures the size in points by
        // default. Every state uses 8.25 points for body text and 9 for header text. Each line
        // creates a separate Font object, and each one holds a GDI+ handle.
        instance6.itemSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(35877), 8.25F);
        // Normal item text is a light (208, 219, 226) on a fill of (176, 195, 207). The same light
        // value is reused as the header text colour in this state and in PointedItemStyle. The
        // selected and pointed body text switches to dark greys instead: (50, 50, 50), (64, 64,
        // 64) and (32, 32, 32).
        instance6.itemSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, ((int)(208)), ((int)(219)), ((int)(226)));
        instance6.itemSettings.Style.TextShadowStyle = ShadowStyle.None;
        // An alpha of 40 out of 255 makes this shadow colour about 16 percent opaque (40 / 255 ≈
        // 0.157). The same colour, with an offset of 1, recurs for body and header text in all
        // four states.
        instance6.itemSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.Style.TextShadowOffset = 1;
        // Body text uses TopLeft alignment and header text uses MiddleLeft, and all four states
        // keep this same pairing.
        instance6.itemSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance6.itemSettings.Style.TextLeftMargin = 0;
        instance6.itemSettings.Style.TextTopMargin = 0;
        instance6.itemSettings.Style.TextRightMargin = 0;
        instance6.itemSettings.Style.TextBottomMargin = 0;
        // Border widths are top 0, left 1, bottom 1 and right 1 in all four states, so the border
        // thickness stays the same as an item changes state. Only the colour differs between
        // states: this light (223, 231, 236) for normal items, and opaque white for the other
        // three.
        instance6.itemSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, ((int)(223)), ((int)(231)), ((int)(236)));
        instance6.itemSettings.Style.BorderTopWidth = 0;
        instance6.itemSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, ((int)(223)), ((int)(231)), ((int)(236)));
        instance6.itemSettings.Style.BorderLeftWidth = 1;
        instance6.itemSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, ((int)(223)), ((int)(231)), ((int)(236)));
        instance6.itemSettings.Style.BorderBottomWidth = 1;
        instance6.itemSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, ((int)(223)), ((int)(231)), ((int)(236)));
        instance6.itemSettings.Style.BorderRightWidth = 1;
        // An alpha of 0 makes Color.FromArgb fully transparent whatever the RGB values are. Every
        // item state uses this same transparent white for LineColor.
        instance6.itemSettings.Style.LineColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        // Each state sets both a FillColor and a deserialized Brush. The fill is (176, 195, 207)
        // here, (64, 64, 64) for selected and pointed-selected, and (116, 116, 116) for pointed.
        instance6.itemSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, ((int)(176)), ((int)(195)), ((int)(207)));
        // The normal, selected and pointed body brushes are read from the same resource, so
        // changing that resource changes all three states together. GraphicObject.Deserialize
        // returns a general object, and the cast throws InvalidCastException if the resource does
        // not hold a IxvoTran.Drawing.Brush.
        instance6.itemSettings.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36802));
        // The header font comes from the same family resource as the body font, one size step up:
        // 9 points against 8.25.
        instance6.itemSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(35877), 9F);
        instance6.itemSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, ((int)(208)), ((int)(219)), ((int)(226)));
        instance6.itemSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.Style.HeaderTextShadowOffset = 1;
        instance6.itemSettings.Style.HeaderTextLeftMargin = 0;
        instance6.itemSettings.Style.HeaderTextTopMargin = 0;
        instance6.itemSettings.Style.HeaderTextRightMargin = 0;
        instance6.itemSettings.Style.HeaderTextBottomMargin = 0;
        instance6.itemSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.Style.HeaderBorderTopWidth = 0;
        instance6.itemSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.Style.HeaderBorderLeftWidth = 0;
        // In the normal state, only the header's bottom border has a non-zero width and an opaque
        // colour, (144, 171, 187). Its top, left and right borders have width 0 and alpha 0. In
        // the other three states, all four header borders are width 0 and transparent.
        instance6.itemSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, ((int)(144)), ((int)(171)), ((int)(187)));
        instance6.itemSettings.Style.HeaderBorderBottomWidth = 1;
        instance6.itemSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.Style.HeaderBorderRightWidth = 0;
        instance6.itemSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        // Header brushes come from four different resources, one per state. Normal uses 36854 and
        // selected uses 36858. Pointed reuses the body resource 36802, and pointed-selected uses
        // 36533 for both its body and its header.
        instance6.itemSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36854));
        // Image is null in every item state, alongside ImageIndex -1, ImageTransparency 255 and
        // Center alignment. The default style further down keeps the -1 index but sets
        // transparency -1 and alignment None instead.
        instance6.itemSettings.Style.Image = null;
        instance6.itemSettings.Style.ImageIndex = -1;
        instance6.itemSettings.Style.ImageTransparency = 255;
        instance6.itemSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        // SelectedItemStyle repeats the normal block property for property. Apart from the header
        // brush, it differs in several values: text (50, 50, 50), header text (45, 50, 55), opaque
        // white borders, a fill of (64, 64, 64), and header borders that are all width 0 and
        // transparent.
        instance6.itemSettings.SelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(35877), 8.25F);
        instance6.itemSettings.SelectedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, ((int)(50)), ((int)(50)), ((int)(50)));
        instance6.itemSettings.SelectedItemStyle.TextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.SelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.SelectedItemStyle.TextShadowOffset = 1;
        instance6.itemSettings.SelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance6.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
        instance6.itemSettings.SelectedItemStyle.TextTopMargin = 0;
        instance6.itemSettings.SelectedItemStyle.TextRightMargin = 0;
        instance6.itemSettings.SelectedItemStyle.TextBottomMargin = 0;
        instance6.itemSettings.SelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.BorderTopWidth = 0;
        instance6.itemSettings.SelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
        instance6.itemSettings.SelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
        instance6.itemSettings.SelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
        instance6.itemSettings.SelectedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, ((int)(64)), ((int)(64)), ((int)(64)));
        instance6.itemSettings.SelectedItemStyle.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36802));
        instance6.itemSettings.SelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(35877), 9F);
        instance6.itemSettings.SelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, ((int)(45)), ((int)(50)), ((int)(55)));
        instance6.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.SelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 1;
        instance6.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
        instance6.itemSettings.SelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        instance6.itemSettings.SelectedItemStyle.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36858));
        instance6.itemSettings.SelectedItemStyle.Image = null;
        instance6.itemSettings.SelectedItemStyle.ImageIndex = -1;
        instance6.itemSettings.SelectedItemStyle.ImageTransparency = 255;
        instance6.itemSettings.SelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        // PointedItemStyle uses text (64, 64, 64), fill (116, 116, 116) and white borders. Its
        // header text keeps the normal light (208, 219, 226), while both selected states darken
        // the header text.
        instance6.itemSettings.PointedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(35877), 8.25F);
        instance6.itemSettings.PointedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, ((int)(64)), ((int)(64)), ((int)(64)));
        instance6.itemSettings.PointedItemStyle.TextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.PointedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.PointedItemStyle.TextShadowOffset = 1;
        instance6.itemSettings.PointedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance6.itemSettings.PointedItemStyle.TextLeftMargin = 0;
        instance6.itemSettings.PointedItemStyle.TextTopMargin = 0;
        instance6.itemSettings.PointedItemStyle.TextRightMargin = 0;
        instance6.itemSettings.PointedItemStyle.TextBottomMargin = 0;
        instance6.itemSettings.PointedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.BorderTopWidth = 0;
        instance6.itemSettings.PointedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
        instance6.itemSettings.PointedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
        instance6.itemSettings.PointedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.BorderRightWidth = 1;
        instance6.itemSettings.PointedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, ((int)(116)), ((int)(116)), ((int)(116)));
        instance6.itemSettings.PointedItemStyle.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36802));
        instance6.itemSettings.PointedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(35877), 9F);
        instance6.itemSettings.PointedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, ((int)(208)), ((int)(219)), ((int)(226)));
        instance6.itemSettings.PointedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.PointedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 1;
        instance6.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
        instance6.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
        instance6.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
        instance6.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
        instance6.itemSettings.PointedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
        instance6.itemSettings.PointedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
        instance6.itemSettings.PointedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
        instance6.itemSettings.PointedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
        instance6.itemSettings.PointedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        // The pointed header brush reads the same resource as the body brushes. The normal and
        // selected states each read a header resource of their own.
        instance6.itemSettings.PointedItemStyle.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36802));
        instance6.itemSettings.PointedItemStyle.Image = null;
        instance6.itemSettings.PointedItemStyle.ImageIndex = -1;
        instance6.itemSettings.PointedItemStyle.ImageTransparency = 255;
        instance6.itemSettings.PointedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        // PointedSelectedItemStyle has the darkest text, (32, 32, 32), for both body and header.
        // Its fill is (64, 64, 64), the same as SelectedItemStyle.
        instance6.itemSettings.PointedSelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(35877), 8.25F);
        instance6.itemSettings.PointedSelectedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, ((int)(32)), ((int)(32)), ((int)(32)));
        instance6.itemSettings.PointedSelectedItemStyle.TextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.PointedSelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 1;
        instance6.itemSettings.PointedSelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance6.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 0;
        instance6.itemSettings.PointedSelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
        instance6.itemSettings.PointedSelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
        instance6.itemSettings.PointedSelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
        instance6.itemSettings.PointedSelectedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, ((int)(64)), ((int)(64)), ((int)(64)));
        // Resource 36533 supplies both the body brush and the header brush of this state, and
        // nothing else in this method reads it. Among the item settings, a change to it therefore
        // reaches only pointed-selected items.
        instance6.itemSettings.PointedSelectedItemStyle.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36533));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(35877), 9F);
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, ((int)(32)), ((int)(32)), ((int)(32)));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 1;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
        instance6.itemSettings.PointedSelectedItemStyle.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(36533));
        instance6.itemSettings.PointedSelectedItemStyle.Image = null;
        instance6.itemSettings.PointedSelectedItemStyle.ImageIndex = -1;
        instance6.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
        instance6.itemSettings.PointedSelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        // The values from here on sit on itemSettings itself rather than on a state style, so they
        // apply however an item is drawn in any of the four states. HeaderSize 20 is set
        // separately from Size 19, so changing one does not change the other.
        instance6.itemSettings.Size = 19;
        instance6.itemSettings.Spacing = 1;
        instance6.itemSettings.Padding = 2;
        instance6.itemSettings.PaddingLeft = -1;
        instance6.itemSettings.PaddingTop = -1;
        instance6.itemSettings.PaddingRight = -1;
        instance6.itemSettings.PaddingBottom = -1;
        // The State flags enable the more-items cue, continuation arrows and item visibility, plus
        // the recurrence, recurrence-exception and reminder icons. They disable segment capping,
        // styled text, extended styles and clock scaling. ShowClocks is set to Never, which is its
        // own enum rather than a State flag.
        instance6.itemSettings.ShowMoreItemsCue = State.Enabled;
        instance6.itemSettings.ShowContinuationArrows = State.Enabled;
        instance6.itemSettings.CapIncompleteSegments = State.Disabled;
        instance6.itemSettings.ItemsVisible = State.Enabled;
        instance6.itemSettings.ShadowStyle = ShadowStyle.None;
        // An alpha of 100 out of 255 gives the item shadow about 39 percent opacity (100 / 255 ≈
        // 0.392). That is over twice the 40 used for text shadows, and its offset of 3 is three
        // times their 1.
        instance6.itemSettings.ShadowColor = System.Drawing.Color.FromArgb(100, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.itemSettings.ShadowOffset = 3;
        instance6.itemSettings.MoveBandSize = 5;
        instance6.itemSettings.ResizeBandSize = 0;
        instance6.itemSettings.HeaderSize = 20;
        instance6.itemSettings.UseStyledText = State.Disabled;
        instance6.itemSettings.ShowClocks = ShowClocks.Never;
        instance6.itemSettings.UseExtendedStyles = State.Disabled;
        instance6.itemSettings.ShowRecurrenceIcons = State.Enabled;
        instance6.itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
        instance6.itemSettings.ShowReminderIcons = State.Enabled;
        instance6.itemSettings.ScaleClocks = State.Disabled;
        instance6.itemSettings.EnableDefaultRendering = State.Enabled;
    }

    /// <summary>
    /// Sets three State fields on instance6, then builds a new defaultStyle, and finally sets
    /// selectionStyle to None. This style differs from the item states in several ways: fonts are
    /// null, text alignments are Unspecified, image alignment is None, borders are transparent
    /// black with width -1, and ImageTransparency is -1.
    /// </summary>
    static void InitializeDarkStyles()
    {
        // These three flags are fields of the theme object itself, not of defaultStyle, so
        // creating the new Style below does not reset them.
        instance6.secondaryState = State.Enabled;
        // itemsVisibleState here and ItemsVisible in the item settings are separate fields set by
        // different methods. Both are Enabled in this theme, so changing visibility may mean
        // changing both.
        instance6.itemsVisibleState = State.Enabled;
        instance6.tertiaryState = State.Disabled;
        // The style is created fresh, so any property not assigned below keeps whatever Style's
        // constructor gives it.
        instance6.defaultStyle = new Style();
        // Font and HeaderFont are left null here. By contrast, every item state creates an
        // 8.25-point body font and a 9-point header font.
        instance6.defaultStyle.Font = null;
        instance6.defaultStyle.TextColor = System.Drawing.Color.FromArgb(255, ((int)(64)), ((int)(64)), ((int)(64)));
        instance6.defaultStyle.TextShadowStyle = ShadowStyle.None;
        instance6.defaultStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.TextShadowOffset = 1;
        instance6.defaultStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
        instance6.defaultStyle.TextLeftMargin = 0;
        instance6.defaultStyle.TextTopMargin = 0;
        instance6.defaultStyle.TextRightMargin = 0;
        instance6.defaultStyle.TextBottomMargin = 0;
        // All eight border colours in this style are black with alpha 0, which is fully
        // transparent. Every border width is -1, unlike the 0 and 1 widths used by the item
        // states.
        instance6.defaultStyle.BorderTopColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.BorderTopWidth = -1;
        instance6.defaultStyle.BorderLeftColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.BorderLeftWidth = -1;
        instance6.defaultStyle.BorderBottomColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.BorderBottomWidth = -1;
        instance6.defaultStyle.BorderRightColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.BorderRightWidth = -1;
        // LineColor here is opaque (64, 64, 64), whereas every item state uses a fully transparent
        // line colour.
        instance6.defaultStyle.LineColor = System.Drawing.Color.FromArgb(255, ((int)(64)), ((int)(64)), ((int)(64)));
        // The fill (80, 86, 98) is paired with a header text colour of (176, 195, 207). That
        // header text colour is the same value used as the normal item fill.
        instance6.defaultStyle.FillColor = System.Drawing.Color.FromArgb(255, ((int)(80)), ((int)(86)), ((int)(98)));
        // The body and header brushes of this style read resources 35246 and 35154. No other
        // method here reads either of them.
        instance6.defaultStyle.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35246));
        instance6.defaultStyle.HeaderFont = null;
        instance6.defaultStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, ((int)(176)), ((int)(195)), ((int)(207)));
        instance6.defaultStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance6.defaultStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.HeaderTextShadowOffset = 1;
        instance6.defaultStyle.HeaderTextLeftMargin = 0;
        instance6.defaultStyle.HeaderTextTopMargin = 0;
        instance6.defaultStyle.HeaderTextRightMargin = 0;
        instance6.defaultStyle.HeaderTextBottomMargin = 0;
        instance6.defaultStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.HeaderBorderTopWidth = -1;
        instance6.defaultStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.HeaderBorderLeftWidth = -1;
        instance6.defaultStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.HeaderBorderBottomWidth = -1;
        instance6.defaultStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, ((int)(0)), ((int)(0)), ((int)(0)));
        instance6.defaultStyle.HeaderBorderRightWidth = -1;
        instance6.defaultStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
        instance6.defaultStyle.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35154));
        instance6.defaultStyle.Image = null;
        instance6.defaultStyle.ImageIndex = -1;
        instance6.defaultStyle.ImageTransparency = -1;
        instance6.defaultStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.None;
        // selectionStyle is a field of the theme object, not of defaultStyle, and it is the last
        // value this method assigns.
        instance6.selectionStyle = SelectionStyle.None;
    }

    /// <summary>
    /// Sets controlAppearance to Custom, then builds a new ControlStyle holding the fill brushes
    /// for buttons and both scroll bars. It also sets their border colours and the scroll bar width
    /// and height. Every brush here is deserialized and cast, so a resource that does not hold a
    /// Brush fails at its own line.
    /// </summary>
    static void InitializeDarkControlStyle()
    {
        instance6.controlAppearance = ControlAppearance.Custom;
        instance6.controlStyle = new ControlStyle(null);
        // Button fill uses three resources, one each for the normal, Over and Down brushes. The
        // Over resource, 35100, is also the Down brush of both scroll bars, so changing it affects
        // all three places.
        instance6.controlStyle.ButtonFillBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35191));
        instance6.controlStyle.ButtonFillBrushOver = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35100));
        instance6.controlStyle.ButtonFillBrushDown = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35072));
        // The button border is opaque (198, 198, 198). Both scroll bar border colours are white
        // with alpha 0, so they are fully transparent.
        instance6.controlStyle.ButtonBorderColor = System.Drawing.Color.FromArgb(255, ((int)(198)), ((int)(198)), ((int)(198)));
        // The horizontal and vertical scroll bars read the same five resources in the same roles
        // (35124, 35128, 35100, 35116 and 35010). To style the two bars differently, change the
        // ids for one bar only.
        instance6.controlStyle.HScrollBarFillBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35124));
        instance6.controlStyle.HScrollBarFillBrushOver = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35128));
        instance6.controlStyle.HScrollBarFillBrushDown = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35100));
        instance6.controlStyle.HScrollBarBackBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35116));
        instance6.controlStyle.HScrollBarBackBrushDark = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35010));
        instance6.controlStyle.HScrollBarBorderColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        instance6.controlStyle.VScrollBarFillBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35124));
        instance6.controlStyle.VScrollBarFillBrushOver = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35128));
        instance6.controlStyle.VScrollBarFillBrushDown = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35100));
        instance6.controlStyle.VScrollBarBackBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35116));
        instance6.controlStyle.VScrollBarBackBrushDark = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(35010));
        instance6.controlStyle.VScrollBarBorderColor = System.Drawing.Color.FromArgb(0, ((int)(255)), ((int)(255)), ((int)(255)));
        // VScrollBarWidth and HScrollBarHeight are both 13, so the vertical bar is as wide as the
        // horizontal bar is tall. Change both values together to keep the bars matching.
        instance6.controlStyle.VScrollBarWidth = 13;
        instance6.controlStyle.HScrollBarHeight = 13;
    }

    /// <summary>
    /// Builds the single shared theme object and fills it section by section. The object is created
    /// first because every Initialize method writes through instance6, so calling any of
    /// them before this assignment would dereference whatever instance6 held before. The item,
    /// default-style and control-style steps run last and each replaces its whole settings object,
    /// so anything an earlier step wrote into those same objects would be discarded.
    /// </summary>
    static void InitializeDarkTheme()
    {
        instance6 = new BlackTheme();
        InitializeDarkMonthSettings();
        InitializeDarkMonthRangeSettings();
        InitializeDarkListViewSettings();
        InitializeDarkWeekRangeSettings();
        InitializeDarkTimetableSettings();
        InitializeDarkResourceViewSettings();
        // As written, these last three methods assign no field of instance6 in common. The item
        // method sets itemSettings. The styles method sets the three State fields, defaultStyle
        // and selectionStyle. The control method sets controlAppearance and controlStyle.
        InitializeDarkItemSettings();
        InitializeDarkStyles();
        InitializeDarkControlStyle();
    }
}
