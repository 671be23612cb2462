/*
 * Builds the lila colour scheme of BlackTheme inside the static field instance2.
 * InitializeLilaTheme creates one new BlackTheme, stores it in instance2, and then calls a fixed
 * sequence of setup methods that each write fields of that same object. The three setup methods
 * shown here cover three areas. The first is the item settings, with four state styles (normal,
 * pointed, selected, pointed-and-selected). The second is the default style with its gradient
 * header. The third is the control look for buttons and both scroll bars. Each method first builds
 * local three-stop LinearGradientBrush templates and then hands out Clone() copies, so it depends
 * on instance2 already holding the new theme.
 */
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

/// <summary>
/// Defines the black color scheme. 
/// </summary>
sealed partial class BlackTheme : Theme
{
    /// <summary>
    /// Initializes the item settings in this theme.
    /// </summary>
    private static void InitializeLilaItemSettings()
    {
        // Every brush in this method is a template: no style receives one of the four brushes itself, only
        // a Clone(), so each style owns a separate brush and changing one later does not alter the
        // others.
        LinearGradientBrush normalBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
        // Angle 90 is used by all four item templates, the default-style header template and the
        // three button templates; only the three vertical scroll bar templates in
        // InitializeLilaControlStyle use 0.
        normalBrush.Angle = 90;
        // ColorBlend(3) starts with three-entry Colors and Positions arrays; the next two lines
        // replace both with new three-entry arrays, so Colors[i] is the colour placed at
        // Positions[i].
        normalBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        // Positions are fractions of the gradient length, from 0 at the start through 0.5 at the
        // midpoint to 1 at the end; a ColorBlend is expected to begin at 0 and end at 1.
        normalBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        // Traced: White at 0, CornflowerBlue at 0.5 and LightSteelBlue at 1, so a point a quarter
        // of the way along lies halfway between White and CornflowerBlue. The end colour equals
        // the FillColor later given to the normal style.
        normalBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.CornflowerBlue, Color.LightSteelBlue };
        // pointedBrush feeds the pointed style, selectedBrush the selected style and pointedSelectedBrush the
        // pointed-and-selected style, so the three interaction states stay visually distinct from
        // the normal style's normalBrush.
        LinearGradientBrush pointedBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
        pointedBrush.Angle = 90;
        pointedBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        pointedBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        // Same stop layout as normalBrush, with only the colours changed; the end stop is the same
        // colour as the FillColor later given to the pointed style.
        pointedBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.FromArgb(0x6e, 0xa3, 0xff), Color.FromArgb(0xc1, 0xd7, 0xf4) };
        LinearGradientBrush selectedBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
        selectedBrush.Angle = 90;
        selectedBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        selectedBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        // The middle stop, LightSteelBlue, is also the FillColor assigned to the selected style
        // further down.
        selectedBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.LightSteelBlue, Color.PaleTurquoise };
        LinearGradientBrush pointedSelectedBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
        pointedSelectedBrush.Angle = 90;
        pointedSelectedBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        pointedSelectedBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        // The middle stop of this template is the same colour as the end stop of pointedBrush and
        // the FillColor of the pointed-and-selected style.
        pointedSelectedBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.FromArgb(0xc1, 0xd7, 0xf4), Color.FromArgb(0xc0, 0xff, 0xff) };

        // The settings object is rebuilt from scratch, so any item settings produced by the
        // earlier steps in InitializeLilaTheme are replaced by the values set here.
        instance2.itemSettings = new ItemSettings(null);
        // Item-wide flags and sizes are set between the style blocks, in alphabetical order of
        // property name, so they are spread across the method rather than grouped.
        instance2.itemSettings.CapIncompleteSegments = State.Enabled;
        instance2.itemSettings.EnableDefaultRendering = State.Enabled;
        instance2.itemSettings.HeaderSize = 20;
        instance2.itemSettings.ItemsVisible = State.Enabled;
        instance2.itemSettings.MoveBandSize = 5;
        // Padding gets 2 while each of the four per-side padding properties gets -1; both kinds
        // are stored on the same settings object.
        instance2.itemSettings.Padding = 2;
        instance2.itemSettings.PaddingLeft = -1;
        instance2.itemSettings.PaddingTop = -1;
        instance2.itemSettings.PaddingRight = -1;
        instance2.itemSettings.PaddingBottom = -1;
        // Font(string, float) takes a family name and a size in points. The name comes from
        // StringResources under key 46094, and all eight item fonts here use that key. Those eight
        // are Font and HeaderFont in each of the four styles, so changing that resource changes
        // all of them. Each call creates its own Font object.
        instance2.itemSettings.PointedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(46094), 8f);
        instance2.itemSettings.PointedItemStyle.TextColor = Color.Black;
        instance2.itemSettings.PointedItemStyle.TextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.PointedItemStyle.TextShadowColor = Color.Black;
        instance2.itemSettings.PointedItemStyle.TextShadowOffset = 2;
        instance2.itemSettings.PointedItemStyle.TextAlignment = TextAlignment.TopLeft;
        instance2.itemSettings.PointedItemStyle.TextLeftMargin = 0;
        instance2.itemSettings.PointedItemStyle.TextTopMargin = 0;
        instance2.itemSettings.PointedItemStyle.TextRightMargin = 0;
        instance2.itemSettings.PointedItemStyle.TextBottomMargin = 0;
        // The body border is SteelBlue with width 1 on all four sides. The header border below
        // keeps the same colour but gets width 0.
        instance2.itemSettings.PointedItemStyle.BorderTopColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.BorderTopWidth = 1;
        instance2.itemSettings.PointedItemStyle.BorderLeftColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
        instance2.itemSettings.PointedItemStyle.BorderBottomColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
        instance2.itemSettings.PointedItemStyle.BorderRightColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.BorderRightWidth = 1;
        // LineColor and FillColor are plain colours stored beside the gradient Brush; here
        // FillColor repeats the end stop of pointedBrush.
        instance2.itemSettings.PointedItemStyle.LineColor = Color.FromArgb(0x4d, 0x8f, 0xc6);
        instance2.itemSettings.PointedItemStyle.FillColor = Color.FromArgb(0xc1, 0xd7, 0xf4);
        instance2.itemSettings.PointedItemStyle.Brush = pointedBrush.Clone() as Brush;
        // Header text uses the same family and 8-point size as the body Font, but bold. The same
        // holds in every item style.
        instance2.itemSettings.PointedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(46094), 8f, FontStyle.Bold);
        instance2.itemSettings.PointedItemStyle.HeaderTextColor = Color.Black;
        instance2.itemSettings.PointedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.PointedItemStyle.HeaderTextShadowColor = Color.Black;
        instance2.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 2;
        instance2.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
        instance2.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
        instance2.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
        instance2.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
        instance2.itemSettings.PointedItemStyle.HeaderBorderTopColor = Color.SteelBlue;
        // Header border widths are 0 on every side in all four item styles, in contrast with the
        // body border width of 1.
        instance2.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
        instance2.itemSettings.PointedItemStyle.HeaderBorderLeftColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
        instance2.itemSettings.PointedItemStyle.HeaderBorderBottomColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
        instance2.itemSettings.PointedItemStyle.HeaderBorderRightColor = Color.SteelBlue;
        instance2.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
        instance2.itemSettings.PointedItemStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
        // HeaderBrush gets a second clone of pointedBrush, separate from the one stored in Brush,
        // so header and body start from equal gradients.
        instance2.itemSettings.PointedItemStyle.HeaderBrush = pointedBrush.Clone() as Brush;
        // Image, ImageIndex, ImageAlignment and ImageTransparency get the same four values in all
        // four item styles.
        instance2.itemSettings.PointedItemStyle.Image = null;
        instance2.itemSettings.PointedItemStyle.ImageIndex = -2;
        instance2.itemSettings.PointedItemStyle.ImageAlignment = ImageAlignment.Center;
        instance2.itemSettings.PointedItemStyle.ImageTransparency = 255;
        // The pointed-and-selected block repeats the pointed block's fonts, margins, alignments
        // and zero header border widths. It differs only in border colour, LineColor and the two
        // brushes.
        instance2.itemSettings.PointedSelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(46094), 8f);
        instance2.itemSettings.PointedSelectedItemStyle.TextColor = Color.Black;
        instance2.itemSettings.PointedSelectedItemStyle.TextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.PointedSelectedItemStyle.TextShadowColor = Color.Black;
        instance2.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 2;
        instance2.itemSettings.PointedSelectedItemStyle.TextAlignment = TextAlignment.TopLeft;
        instance2.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
        // CornflowerBlue matches the selected style's borders rather than the pointed style's
        // SteelBlue, so this border follows the selection state.
        instance2.itemSettings.PointedSelectedItemStyle.BorderTopColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 1;
        instance2.itemSettings.PointedSelectedItemStyle.BorderLeftColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
        instance2.itemSettings.PointedSelectedItemStyle.BorderBottomColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
        instance2.itemSettings.PointedSelectedItemStyle.BorderRightColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
        instance2.itemSettings.PointedSelectedItemStyle.LineColor = Color.FromArgb(0x6e, 0x9c, 0xff);
        // FillColor here is the same value as the pointed style's FillColor, even though the two
        // gradient brushes differ.
        instance2.itemSettings.PointedSelectedItemStyle.FillColor = Color.FromArgb(0xc1, 0xd7, 0xf4);
        // The pointed-and-selected state uses pointedSelectedBrush, whose colours differ from both the
        // pointed-only (pointedBrush) and selected-only (selectedBrush) fills.
        instance2.itemSettings.PointedSelectedItemStyle.Brush = pointedSelectedBrush.Clone() as Brush;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(46094), 8f, FontStyle.Bold);
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextColor = Color.Black;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = Color.Black;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 2;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = Color.CornflowerBlue;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
        instance2.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
        // A second clone of pointedSelectedBrush, independent of the one assigned to Brush above.
        instance2.itemSettings.PointedSelectedItemStyle.HeaderBrush = pointedSelectedBrush.Clone() as Brush;
        instance2.itemSettings.PointedSelectedItemStyle.Image = null;
        instance2.itemSettings.PointedSelectedItemStyle.ImageIndex = -2;
        instance2.itemSettings.PointedSelectedItemStyle.ImageAlignment = ImageAlignment.Center;
        instance2.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
        // ResizeBandSize gets 5, the same value as MoveBandSize.
        instance2.itemSettings.ResizeBandSize = 5;
        instance2.itemSettings.ScaleClocks = State.Disabled;
        // The selected style repeats the same fonts, margins and alignments; its borders,
        // LineColor and header border colour are all CornflowerBlue.
        instance2.itemSettings.SelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(46094), 8f);
        instance2.itemSettings.SelectedItemStyle.TextColor = Color.Black;
        instance2.itemSettings.SelectedItemStyle.TextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.SelectedItemStyle.TextShadowColor = Color.Black;
        instance2.itemSettings.SelectedItemStyle.TextShadowOffset = 2;
        instance2.itemSettings.SelectedItemStyle.TextAlignment = TextAlignment.TopLeft;
        instance2.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
        instance2.itemSettings.SelectedItemStyle.TextTopMargin = 0;
        instance2.itemSettings.SelectedItemStyle.TextRightMargin = 0;
        instance2.itemSettings.SelectedItemStyle.TextBottomMargin = 0;
        instance2.itemSettings.SelectedItemStyle.BorderTopColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.BorderTopWidth = 1;
        instance2.itemSettings.SelectedItemStyle.BorderLeftColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
        instance2.itemSettings.SelectedItemStyle.BorderBottomColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
        instance2.itemSettings.SelectedItemStyle.BorderRightColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
        // In this style and the normal style, LineColor equals the border colour. The pointed and
        // pointed-and-selected styles each use a separate LineColor value.
        instance2.itemSettings.SelectedItemStyle.LineColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.FillColor = Color.LightSteelBlue;
        instance2.itemSettings.SelectedItemStyle.Brush = selectedBrush.Clone() as Brush;
        instance2.itemSettings.SelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(46094), 8f, FontStyle.Bold);
        instance2.itemSettings.SelectedItemStyle.HeaderTextColor = Color.Black;
        instance2.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.SelectedItemStyle.HeaderTextShadowColor = Color.Black;
        instance2.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 2;
        instance2.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderTopColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderRightColor = Color.CornflowerBlue;
        instance2.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
        instance2.itemSettings.SelectedItemStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
        // HeaderBrush is a second clone of selectedBrush, so body and header of the selected style
        // share colours but not an object.
        instance2.itemSettings.SelectedItemStyle.HeaderBrush = selectedBrush.Clone() as Brush;
        instance2.itemSettings.SelectedItemStyle.Image = null;
        instance2.itemSettings.SelectedItemStyle.ImageIndex = -2;
        instance2.itemSettings.SelectedItemStyle.ImageAlignment = ImageAlignment.Center;
        instance2.itemSettings.SelectedItemStyle.ImageTransparency = 255;
        // The four-argument FromArgb puts alpha first. Here alpha is 40 of 255 on black, about 16
        // percent opacity, so the item shadow darkens rather than covers what lies beneath.
        instance2.itemSettings.ShadowColor = Color.FromArgb(40, 0, 0, 0);
        instance2.itemSettings.ShadowOffset = 2;
        // The item-level ShadowStyle is Fading, while TextShadowStyle and HeaderTextShadowStyle
        // are None in every item style; item shadow and text shadow are separate settings.
        instance2.itemSettings.ShadowStyle = ShadowStyle.Fading;
        instance2.itemSettings.ShowContinuationArrows = State.Enabled;
        instance2.itemSettings.ShowMoreItemsCue = State.Enabled;
        // Size 16 and Spacing 2 are item-wide values, set once on the settings object and not per
        // style.
        instance2.itemSettings.Size = 16;
        instance2.itemSettings.Spacing = 2;
        // This is the normal, unselected and unpointed item look, and it is the only item state
        // filled with normalBrush.
        instance2.itemSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(46094), 8f);
        instance2.itemSettings.Style.TextColor = Color.Black;
        instance2.itemSettings.Style.TextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.Style.TextShadowColor = Color.Black;
        instance2.itemSettings.Style.TextShadowOffset = 2;
        instance2.itemSettings.Style.TextAlignment = TextAlignment.TopLeft;
        instance2.itemSettings.Style.TextLeftMargin = 0;
        instance2.itemSettings.Style.TextTopMargin = 0;
        instance2.itemSettings.Style.TextRightMargin = 0;
        instance2.itemSettings.Style.TextBottomMargin = 0;
        instance2.itemSettings.Style.BorderTopColor = Color.SteelBlue;
        instance2.itemSettings.Style.BorderTopWidth = 1;
        instance2.itemSettings.Style.BorderLeftColor = Color.SteelBlue;
        instance2.itemSettings.Style.BorderLeftWidth = 1;
        instance2.itemSettings.Style.BorderBottomColor = Color.SteelBlue;
        instance2.itemSettings.Style.BorderBottomWidth = 1;
        instance2.itemSettings.Style.BorderRightColor = Color.SteelBlue;
        instance2.itemSettings.Style.BorderRightWidth = 1;
        instance2.itemSettings.Style.LineColor = Color.SteelBlue;
        instance2.itemSettings.Style.FillColor = Color.LightSteelBlue;
        // Brush and HeaderBrush each get their own clone of normalBrush.
        instance2.itemSettings.Style.Brush = normalBrush.Clone() as Brush;
        instance2.itemSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(46094), 8f, FontStyle.Bold);
        instance2.itemSettings.Style.HeaderTextColor = Color.Black;
        instance2.itemSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
        instance2.itemSettings.Style.HeaderTextShadowColor = Color.Black;
        instance2.itemSettings.Style.HeaderTextShadowOffset = 2;
        instance2.itemSettings.Style.HeaderTextLeftMargin = 0;
        instance2.itemSettings.Style.HeaderTextTopMargin = 0;
        instance2.itemSettings.Style.HeaderTextRightMargin = 0;
        instance2.itemSettings.Style.HeaderTextBottomMargin = 0;
        instance2.itemSettings.Style.HeaderBorderTopColor = Color.SteelBlue;
        instance2.itemSettings.Style.HeaderBorderTopWidth = 0;
        instance2.itemSettings.Style.HeaderBorderLeftColor = Color.SteelBlue;
        instance2.itemSettings.Style.HeaderBorderLeftWidth = 0;
        instance2.itemSettings.Style.HeaderBorderBottomColor = Color.SteelBlue;
        instance2.itemSettings.Style.HeaderBorderBottomWidth = 0;
        instance2.itemSettings.Style.HeaderBorderRightColor = Color.SteelBlue;
        instance2.itemSettings.Style.HeaderBorderRightWidth = 0;
        instance2.itemSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
        instance2.itemSettings.Style.HeaderBrush = normalBrush.Clone() as Brush;
        instance2.itemSettings.Style.Image = null;
        instance2.itemSettings.Style.ImageIndex = -2;
        instance2.itemSettings.Style.ImageAlignment = ImageAlignment.Center;
        instance2.itemSettings.Style.ImageTransparency = 255;
        // The remaining flags turn on the clock default and the recurrence, exception and reminder
        // icons.
        instance2.itemSettings.ShowClocks = ShowClocks.Default;
        instance2.itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
        instance2.itemSettings.ShowRecurrenceIcons = State.Enabled;
        instance2.itemSettings.ShowReminderIcons = State.Enabled;
        // Extended styles and styled text are both disabled, so the item look comes from the four
        // Style blocks above.
        instance2.itemSettings.UseExtendedStyles = State.Disabled;
        instance2.itemSettings.UseStyledText = State.Disabled;
    }

    /// <summary>
    /// Initializes the selection style for this theme.
    /// </summary>
    private static void InitializeLilaStyles()
    {
        // This is the only gradient template in this method; its single clone becomes the default
        // style's HeaderBrush.
        LinearGradientBrush brush = new LinearGradientBrush(Color.Empty, Color.Empty);
        brush.Angle = 90;
        brush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        brush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        // Traced: Transparent at 0 and 1 and MediumOrchid at 0.5. The header fill is therefore
        // fully purple only at its midpoint and fades to nothing toward both ends, since
        // Transparent has alpha 0.
        brush.InterpolationColors.Colors = new Color[] { Color.Transparent, Color.MediumOrchid, Color.Transparent };

        // These assignments write theme fields that InitializeLilaItemSettings does not touch.
        // itemsVisibleState is a separate field from the itemSettings.ItemsVisible value set
        // there.
        instance2.selectionStyle = SelectionStyle.None;
        instance2.itemsVisibleState = State.Enabled;
        // A fresh Style replaces any earlier defaultStyle. Only the properties listed here are
        // set, with no fonts, border widths, margins or alignment, so those keep whatever the
        // Style constructor gives them.
        instance2.defaultStyle = new Style();
        instance2.defaultStyle.TextColor = Color.Purple;
        instance2.defaultStyle.TextShadowStyle = ShadowStyle.None;
        instance2.defaultStyle.TextShadowColor = Color.Black;
        instance2.defaultStyle.TextShadowOffset = 2;
        instance2.defaultStyle.BorderTopColor = Color.Purple;
        instance2.defaultStyle.BorderLeftColor = Color.Purple;
        instance2.defaultStyle.BorderBottomColor = Color.Purple;
        instance2.defaultStyle.BorderRightColor = Color.Purple;
        // LineColor and FillColor are the same dark blue, while text and all eight border colours
        // are Purple.
        instance2.defaultStyle.LineColor = Color.FromArgb(0x0A, 0x24, 0x6A);
        instance2.defaultStyle.FillColor = Color.FromArgb(0x0A, 0x24, 0x6A);
        // The body brush is a solid pale purple, not a gradient; only the header uses the fading
        // template built above.
        instance2.defaultStyle.Brush = new SolidBrush(Color.FromArgb(240, 180, 240));
        instance2.defaultStyle.HeaderBorderTopColor = Color.Purple;
        instance2.defaultStyle.HeaderBorderLeftColor = Color.Purple;
        instance2.defaultStyle.HeaderBorderBottomColor = Color.Purple;
        instance2.defaultStyle.HeaderBorderRightColor = Color.Purple;
        instance2.defaultStyle.HeaderTextColor = Color.Black;
        instance2.defaultStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance2.defaultStyle.HeaderTextShadowColor = Color.Black;
        instance2.defaultStyle.HeaderTextShadowOffset = 2;
        // Only a clone is stored, so the local template is left unreferenced once the method
        // returns.
        instance2.defaultStyle.HeaderBrush = brush.Clone() as Brush;
        instance2.secondaryState = State.Enabled;
        instance2.tertiaryState = State.Disabled;
    }

    /// <summary>
    /// Initializes the control appearance in this theme.
    /// </summary>
    private static void InitializeLilaControlStyle()
    {
        // Three button templates follow, for normal, mouse-over (Over) and pressed (Down). Each
        // uses the same 0, 0.5 and 1 stops with Angle 90.
        LinearGradientBrush buttonFillBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
        buttonFillBrush.Angle = 90;
        buttonFillBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        buttonFillBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        buttonFillBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.MediumOrchid, Color.Violet };
        LinearGradientBrush buttonFillBrushOver = new LinearGradientBrush(Color.Empty, Color.Empty);
        buttonFillBrushOver.Angle = 90;
        buttonFillBrushOver.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        buttonFillBrushOver.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        buttonFillBrushOver.InterpolationColors.Colors = new Color[] { Color.White, Color.Violet, Color.LightPink };
        LinearGradientBrush buttonFillBrushDown = new LinearGradientBrush(Color.Empty, Color.Empty);
        buttonFillBrushDown.Angle = 90;
        buttonFillBrushDown.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        buttonFillBrushDown.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        // MediumOrchid sits at both 0 and 0.5. The first half of the pressed gradient is therefore
        // a flat MediumOrchid, and only the second half blends into Violet.
        buttonFillBrushDown.InterpolationColors.Colors = new Color[] { Color.MediumOrchid, Color.MediumOrchid, Color.Violet };
        // The three vertical scroll bar templates repeat the button templates' colour sets
        // exactly; the only difference is Angle 0 instead of 90.
        LinearGradientBrush vScrollBarFillBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
        vScrollBarFillBrush.Angle = 0;
        vScrollBarFillBrush.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        vScrollBarFillBrush.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        vScrollBarFillBrush.InterpolationColors.Colors = new Color[] { Color.White, Color.MediumOrchid, Color.Violet };
        LinearGradientBrush vScrollBarFillBrushOver = new LinearGradientBrush(Color.Empty, Color.Empty);
        vScrollBarFillBrushOver.Angle = 0;
        vScrollBarFillBrushOver.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        vScrollBarFillBrushOver.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        vScrollBarFillBrushOver.InterpolationColors.Colors = new Color[] { Color.White, Color.Violet, Color.LightPink };
        LinearGradientBrush vScrollBarFillBrushDown = new LinearGradientBrush(Color.Empty, Color.Empty);
        vScrollBarFillBrushDown.Angle = 0;
        vScrollBarFillBrushDown.InterpolationColors = new System.Drawing.Drawing2D.ColorBlend(3);
        vScrollBarFillBrushDown.InterpolationColors.Positions = new float[] { 0f, 0.5f, 1f };
        vScrollBarFillBrushDown.InterpolationColors.Colors = new Color[] { Color.MediumOrchid, Color.MediumOrchid, Color.Violet };

        // The appearance is set to Custom before a new ControlStyle is assigned, and the new
        // object replaces any earlier controlStyle.
        instance2.controlAppearance = ControlAppearance.Custom;
        instance2.controlStyle = new ControlStyle(null);
        instance2.controlStyle.ButtonFillBrush = buttonFillBrush.Clone() as Brush;
        instance2.controlStyle.ButtonFillBrushOver = buttonFillBrushOver.Clone() as Brush;
        instance2.controlStyle.ButtonFillBrushDown = buttonFillBrushDown.Clone() as Brush;
        // Buttons get a solid Purple border, the same colour as both scroll bar borders below.
        instance2.controlStyle.ButtonBorderColor = Color.Purple;
        // The horizontal bar reuses the three button templates, each through its own
        // clone, so buttons and the bar never share a brush object.
        instance2.controlStyle.HScrollBarFillBrush = buttonFillBrush.Clone() as Brush;
        instance2.controlStyle.HScrollBarFillBrushOver = buttonFillBrushOver.Clone() as Brush;
        instance2.controlStyle.HScrollBarFillBrushDown = buttonFillBrushDown.Clone() as Brush;
        // The back brushes are new SolidBrush objects rather than clones. The horizontal and
        // vertical bars each receive their own light and dark instance of the same two colours.
        instance2.controlStyle.HScrollBarBackBrush = new SolidBrush(Color.FromArgb(241, 242, 249));
        instance2.controlStyle.HScrollBarBackBrushDark = new SolidBrush(Color.FromArgb(182, 183, 198));
        instance2.controlStyle.HScrollBarBorderColor = Color.Purple;
        // Unlike the horizontal bar, the vertical bar gets clones of its own Angle 0 templates.
        instance2.controlStyle.VScrollBarFillBrush = vScrollBarFillBrush.Clone() as Brush;
        instance2.controlStyle.VScrollBarFillBrushOver = vScrollBarFillBrushOver.Clone() as Brush;
        instance2.controlStyle.VScrollBarFillBrushDown = vScrollBarFillBrushDown.Clone() as Brush;
        instance2.controlStyle.VScrollBarBackBrush = new SolidBrush(Color.FromArgb(241, 242, 249));
        instance2.controlStyle.VScrollBarBackBrushDark = new SolidBrush(Color.FromArgb(182, 183, 198));
        instance2.controlStyle.VScrollBarBorderColor = Color.Purple;
        // SystemInformation reports the system scroll bar sizes at the moment of the call. The int
        // values are copied, so a later change to those system sizes is picked up only when the
        // theme is built again.
        instance2.controlStyle.VScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
        instance2.controlStyle.HScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
    }

    /// <summary>
    /// Initializes the theme.
    /// </summary>
    private static void InitializeLilaTheme()
    {
        // instance2 must be assigned before any of the calls below, because every one of them
        // writes fields of instance2.
        instance2 = new BlackTheme();

        // The steps run in a fixed order. InitializeLilaItemSettings replaces itemSettings and
        // InitializeLilaStyles replaces defaultStyle, so any step that set those fields earlier in
        // the sequence is overridden by these later ones.
        InitializeLilaMonthSettings();

        InitializeLilaMonthRangeSettings();

        InitializeLilaListViewSettings();

        InitializeLilaWeekRangeSettings();

        InitializeLilaTimetableSettings();

        InitializeLilaResourceViewSettings();

        // Item settings and default styles write different fields of instance2, so the order
        // between these two calls does not change which values either of them leaves.
        InitializeLilaItemSettings();

        InitializeLilaStyles();

        // This last step writes only controlAppearance and controlStyle, which neither
        // InitializeLilaItemSettings nor InitializeLilaStyles assigns.
        InitializeLilaControlStyle();
    }
}
