/*
 * Builds the appearance settings for items and for the month range in the static instance4 object,
 * split into two static initializers of the BlackTheme partial class. Each initializer replaces
 * the existing settings object with a new one built from a null argument, then assigns every style
 * and layout property in fixed blocks. Font family names, brush definitions and title strings are
 * looked up in StringResources by numeric id, and brushes are rebuilt through
 * GraphicObject.Deserialize. Both methods write through instance4 without checking it, so it must
 * be assigned before either runs, and a second call discards the earlier settings object.
 */
using System.Text;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using System.ComponentModel;

 sealed partial class BlackTheme : Theme
 {

  #region Initializers

  /// <summary>
  /// Fills instance4.itemSettings with four complete item styles (normal, selected, pointed,
  /// pointed-selected) and then with sizes, shadows and behaviour flags. Each style block sets the
  /// same property groups in the same order (font, border, fill, header font, header border, header
  /// fill, image), so a change to one state usually has to be repeated in the other three. The bare
  /// brace blocks declare no locals and only group the assignments.
  /// </summary>
  static void InitializeVistaItemSettings ()
  {
   // A new ItemSettings is created first, because every later line dereferences
   // instance4.itemSettings. The style blocks below write into Style, SelectedItemStyle,
   // PointedItemStyle and PointedSelectedItemStyle without creating them, so the new object must
   // already carry all four.
   instance4.itemSettings = new ItemSettings (null);

   // ItemSettings.Style.
   
   {
    // Font settings.

    instance4.itemSettings.Style.Font = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F );
    // Color.FromArgb with three arguments yields a fully opaque colour (alpha 255), so white text
    // here has no transparency.
    instance4.itemSettings.Style.TextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    // Text in all four item styles gets a Fading shadow in opaque black with offset 1, giving
    // white text a one-pixel dark outline against the coloured fills.
    instance4.itemSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    // The shadow offset is 1 here and in every text and header-text shadow of the item styles,
    // while the item's own shadow further down uses offset 2.
    instance4.itemSettings.Style.TextShadowOffset = 1;
    instance4.itemSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
    // All four text margins are 0 in every item style, so the text starts at the TopLeft alignment
    // point with no inset of its own.
    instance4.itemSettings.Style.TextLeftMargin = 0;
    instance4.itemSettings.Style.TextTopMargin = 0;
    instance4.itemSettings.Style.TextRightMargin = 0;
    instance4.itemSettings.Style.TextBottomMargin = 0;

    // Border settings.

    instance4.itemSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    // All four border edges share the dark blue (3, 59, 105) and width 1, and LineColor below uses
    // the same value. Each channel of this colour is exactly 14 less than the fill's (17, 109,
    // 143) on the red channel and 50 and 38 less on the others, so the border reads darker than
    // the fill.
    instance4.itemSettings.Style.BorderTopWidth = 1;
    instance4.itemSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.BorderLeftWidth = 1;
    instance4.itemSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.BorderBottomWidth = 1;
    instance4.itemSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.BorderRightWidth = 1;
    // LineColor is set to the border colour so that any lines drawn with it match the item
    // outline.
    instance4.itemSettings.Style.LineColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );

    // Fill settings.

    instance4.itemSettings.Style.FillColor = System.Drawing.Color.FromArgb ( 17, 109, 143 );
    // The brush is rebuilt from the text stored under resource id 48544 and cast to
    // IxvoTran.Drawing.Brush; if the deserialized object is of another type, the cast throws
    // InvalidCastException and the rest of this method does not run. FillColor above is set
    // independently of this brush.
    instance4.itemSettings.Style.Brush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48544 )
     );

    // HeaderStyle.

    // Header font settings.

    instance4.itemSettings.Style.HeaderFont = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F, (System.Drawing.FontStyle.Bold |System.Drawing.FontStyle.Regular
     ) );
    // Header text mirrors the body text: white, Fading black shadow, offset 1 and zero margins.
    // The header font comes from the same resource id 48550 as the body font, so changing that
    // resource changes both.
    instance4.itemSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.Style.HeaderTextShadowOffset = 1;
    instance4.itemSettings.Style.HeaderTextLeftMargin = 0;
    instance4.itemSettings.Style.HeaderTextTopMargin = 0;
    instance4.itemSettings.Style.HeaderTextRightMargin = 0;
    instance4.itemSettings.Style.HeaderTextBottomMargin = 0;

    // Header border settings.

    instance4.itemSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.HeaderBorderTopWidth = 1;
    instance4.itemSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.HeaderBorderLeftWidth = 1;
    instance4.itemSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.HeaderBorderBottomWidth = 1;
    instance4.itemSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb ( 3, 59, 105 );
    instance4.itemSettings.Style.HeaderBorderRightWidth = 1;
    // Header text is centred (MiddleCenter) while body text is TopLeft; the same split holds in
    // all four item styles.
    instance4.itemSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;

    // Header fill settings.

    instance4.itemSettings.Style.HeaderBrush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48544 )
     );

    // Image settings.

    instance4.itemSettings.Style.Image = null;
    // Image is null and ImageIndex is -1, with the same image values repeated in all four styles.
    instance4.itemSettings.Style.ImageIndex = -1;
    // ImageTransparency 255 is the top of a byte range, matching the other three styles.
    instance4.itemSettings.Style.ImageTransparency = 255;
    instance4.itemSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
   }

   // SelectedItemStyle.
   
   {
    // Font settings.

    instance4.itemSettings.SelectedItemStyle.Font = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F );
    // The selected style keeps the normal style's font and text settings and differs only in its
    // green border and fill colours and in one header border width.
    instance4.itemSettings.SelectedItemStyle.TextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.SelectedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.SelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.SelectedItemStyle.TextShadowOffset = 1;
    instance4.itemSettings.SelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
    instance4.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
    instance4.itemSettings.SelectedItemStyle.TextTopMargin = 0;
    instance4.itemSettings.SelectedItemStyle.TextRightMargin = 0;
    instance4.itemSettings.SelectedItemStyle.TextBottomMargin = 0;

    // Border settings.

    instance4.itemSettings.SelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    instance4.itemSettings.SelectedItemStyle.BorderTopWidth = 1;
    instance4.itemSettings.SelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    instance4.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
    instance4.itemSettings.SelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    instance4.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
    instance4.itemSettings.SelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    instance4.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
    instance4.itemSettings.SelectedItemStyle.LineColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );

    // Fill settings.

    instance4.itemSettings.SelectedItemStyle.FillColor = System.Drawing.Color.FromArgb ( 21, 166, 7 );
    // The selected fill brush comes from resource id 48410, distinct from the normal style's
    // 48544, and HeaderBrush below is deserialized separately from the same id by a second call.
    instance4.itemSettings.SelectedItemStyle.Brush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48410 )
     );

    // HeaderStyle.

    // Header font settings.

    instance4.itemSettings.SelectedItemStyle.HeaderFont = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F, (System.Drawing.FontStyle.Bold |System.Drawing.FontStyle.Regular
     ) );
    instance4.itemSettings.SelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.SelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 1;
    instance4.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
    instance4.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
    instance4.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
    instance4.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;

    // Header border settings.

    instance4.itemSettings.SelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    // In this style the top header edge has width 0 while the left, bottom and right header edges
    // are 1; the other three item styles use width 1 on all four header edges.
    instance4.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
    instance4.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    // The remaining header edges keep width 1 and the dark green (14, 116, 0) used for the
    // selected border and LineColor.
    instance4.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 1;
    instance4.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    instance4.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 1;
    instance4.itemSettings.SelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb ( 14, 116, 0 );
    instance4.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 1;
    instance4.itemSettings.SelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;

    // Header fill settings.

    instance4.itemSettings.SelectedItemStyle.HeaderBrush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48410 )
     );

    // Image settings.

    instance4.itemSettings.SelectedItemStyle.Image = null;
    instance4.itemSettings.SelectedItemStyle.ImageIndex = -1;
    instance4.itemSettings.SelectedItemStyle.ImageTransparency = 255;
    instance4.itemSettings.SelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
   }

   // PointedItemStyle.
   
   {
    // Font settings.

    instance4.itemSettings.PointedItemStyle.Font = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F );
    instance4.itemSettings.PointedItemStyle.TextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.PointedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.PointedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.PointedItemStyle.TextShadowOffset = 1;
    instance4.itemSettings.PointedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
    instance4.itemSettings.PointedItemStyle.TextLeftMargin = 0;
    instance4.itemSettings.PointedItemStyle.TextTopMargin = 0;
    instance4.itemSettings.PointedItemStyle.TextRightMargin = 0;
    instance4.itemSettings.PointedItemStyle.TextBottomMargin = 0;

    // Border settings.

    instance4.itemSettings.PointedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.BorderTopWidth = 1;
    instance4.itemSettings.PointedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
    instance4.itemSettings.PointedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
    instance4.itemSettings.PointedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.BorderRightWidth = 1;
    instance4.itemSettings.PointedItemStyle.LineColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );

    // Fill settings.

    instance4.itemSettings.PointedItemStyle.FillColor = System.Drawing.Color.FromArgb ( 42, 134, 168 );
    // The pointed style brightens the normal style by a fixed step: each channel of the fill (42,
    // 134, 168) is 25 above the normal fill (17, 109, 143), and the border (28, 84, 130) is 25
    // above (3, 59, 105). The brush comes from resource id 48356.
    instance4.itemSettings.PointedItemStyle.Brush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48356 )
     );

    // HeaderStyle.

    // Header font settings.

    instance4.itemSettings.PointedItemStyle.HeaderFont = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F, (System.Drawing.FontStyle.Bold |System.Drawing.FontStyle.Regular
     ) );
    instance4.itemSettings.PointedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.PointedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.PointedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 1;
    instance4.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
    instance4.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
    instance4.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
    instance4.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;

    // Header border settings.

    instance4.itemSettings.PointedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    // Unlike the selected style, every header edge here has width 1, matching the normal style's
    // header outline.
    instance4.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 1;
    instance4.itemSettings.PointedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 1;
    instance4.itemSettings.PointedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 1;
    instance4.itemSettings.PointedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb ( 28, 84, 130 );
    instance4.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 1;
    instance4.itemSettings.PointedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;

    // Header fill settings.

    instance4.itemSettings.PointedItemStyle.HeaderBrush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48356 )
     );

    // Image settings.

    instance4.itemSettings.PointedItemStyle.Image = null;
    // Image settings are identical to the other three styles, so only the colours and brushes tell
    // the states apart.
    instance4.itemSettings.PointedItemStyle.ImageIndex = -1;
    instance4.itemSettings.PointedItemStyle.ImageTransparency = 255;
    instance4.itemSettings.PointedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
   }

   // PointedSelectedItemStyle.
   
   {
    // Font settings.

    instance4.itemSettings.PointedSelectedItemStyle.Font = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F );
    // The pointed-selected style applies the same +25 step to the selected style: fill (46, 191,
    // 32) against (21, 166, 7), and border (39, 141, 25) against (14, 116, 0). Keeping this offset
    // preserves the relationship between the hover and non-hover variants.
    instance4.itemSettings.PointedSelectedItemStyle.TextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.PointedSelectedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.PointedSelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 1;
    instance4.itemSettings.PointedSelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
    instance4.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
    instance4.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
    instance4.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
    instance4.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;

    // Border settings.

    instance4.itemSettings.PointedSelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.LineColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );

    // Fill settings.

    instance4.itemSettings.PointedSelectedItemStyle.FillColor = System.Drawing.Color.FromArgb ( 46, 191, 32 );
    // The fill brush comes from resource id 48222, the fourth distinct brush id in this method,
    // and the header reuses it through a separate Deserialize call.
    instance4.itemSettings.PointedSelectedItemStyle.Brush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48222 )
     );

    // HeaderStyle.

    // Header font settings.

    instance4.itemSettings.PointedSelectedItemStyle.HeaderFont = new System.Drawing.Font ( StringResources.GetString ( 48550 ), 8F, (System.Drawing.FontStyle.Bold |System.Drawing.FontStyle.Regular
     ) );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 1;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;

    // Header border settings.

    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb ( 39, 141, 25 );
    instance4.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 1;
    instance4.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;

    // Header fill settings.

    instance4.itemSettings.PointedSelectedItemStyle.HeaderBrush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 48222 )
     );

    // Image settings.

    instance4.itemSettings.PointedSelectedItemStyle.Image = null;
    instance4.itemSettings.PointedSelectedItemStyle.ImageIndex = -1;
    instance4.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
    instance4.itemSettings.PointedSelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
   }

   // Other settings.
   
   {
    // Sizes and padding.

    instance4.itemSettings.Size = 18;
    // Size 18 sets the item size, with Spacing 2 and Padding 2 set beside it; HeaderSize 20
    // further down is larger than Size.
    instance4.itemSettings.Spacing = 2;
    instance4.itemSettings.Padding = 2;
    // The four per-side paddings are assigned -1 independently of the Padding value of 2 set just
    // above.
    instance4.itemSettings.PaddingLeft = -1;
    instance4.itemSettings.PaddingTop = -1;
    instance4.itemSettings.PaddingRight = -1;
    instance4.itemSettings.PaddingBottom = -1;

    // Behavior properties.

    instance4.itemSettings.ShowMoreItemsCue = IxvoTran.Scheduling.WinForms.State.Enabled;
    instance4.itemSettings.ShowContinuationArrows = IxvoTran.Scheduling.WinForms.State.Enabled;
    instance4.itemSettings.CapIncompleteSegments = IxvoTran.Scheduling.WinForms.State.Disabled;
    instance4.itemSettings.ItemsVisible = IxvoTran.Scheduling.WinForms.State.Enabled;

    // Shadow settings.

    instance4.itemSettings.ShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    // The four-argument FromArgb sets alpha first: alpha 100 out of 255 gives black at about 39
    // percent opacity (100 / 255 ≈ 0.39), so the item shadow is translucent, unlike the opaque
    // text shadows.
    instance4.itemSettings.ShadowColor = System.Drawing.Color.FromArgb ( 100, 0, 0, 0 );
    // The item shadow is offset 2, twice the text shadow offset of 1.
    instance4.itemSettings.ShadowOffset = 2;

    // Interactivity settings.

    instance4.itemSettings.MoveBandSize = 5;
    // The move and resize bands are both 5 wide.
    instance4.itemSettings.ResizeBandSize = 5;
    // HeaderSize 20 is 2 more than the item Size of 18 set above.
    instance4.itemSettings.HeaderSize = 20;
    instance4.itemSettings.UseStyledText = IxvoTran.Scheduling.WinForms.State.Disabled;
    instance4.itemSettings.ShowClocks = IxvoTran.Scheduling.WinForms.ShowClocks.Default;
    // Extended styles and the recurrence, exception and reminder icons are Enabled, while styled
    // text and clock scaling are Disabled and ShowClocks keeps its Default value.
    instance4.itemSettings.UseExtendedStyles = IxvoTran.Scheduling.WinForms.State.Enabled;
    instance4.itemSettings.ShowRecurrenceIcons = IxvoTran.Scheduling.WinForms.State.Enabled;
    instance4.itemSettings.ShowRecurrenceExceptionIcons = IxvoTran.Scheduling.WinForms.State.Enabled;
    instance4.itemSettings.ShowReminderIcons = IxvoTran.Scheduling.WinForms.State.Enabled;
    instance4.itemSettings.ScaleClocks = IxvoTran.Scheduling.WinForms.State.Disabled;
    // EnableDefaultRendering is the last assignment; nothing later in this method changes
    // itemSettings.
    instance4.itemSettings.EnableDefaultRendering = IxvoTran.Scheduling.WinForms.State.Enabled;
   }
  }

  /// <summary>
  /// Fills instance4.monthRangeSettings with one style and a 2 by 2 month grid, using the same
  /// property groups as the item styles but a different font resource (49139) and size 9 instead of
  /// 8. It follows the same replace-then-assign pattern, so earlier month range settings are lost
  /// when it runs.
  /// </summary>
  static void InitializeVistaMonthRangeSettings ()
  {
   // The new MonthRangeSettings must exist before its Style is written; like ItemSettings it is
   // built with a null argument and its Style is used without being created here.
   instance4.monthRangeSettings = new MonthRangeSettings ( null );

   // Initialize MonthRangeSettings.Style object.
   
   {
    // Font settings.

    instance4.monthRangeSettings.Style.Font = new System.Drawing.Font ( StringResources.GetString ( 49139 ), 9F );
    // Body text is opaque white with a Fading black shadow at offset 1, the same text treatment as
    // the items.
    instance4.monthRangeSettings.Style.TextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.monthRangeSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.monthRangeSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.monthRangeSettings.Style.TextShadowOffset = 1;
    instance4.monthRangeSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
    instance4.monthRangeSettings.Style.TextLeftMargin = 0;
    instance4.monthRangeSettings.Style.TextTopMargin = 0;
    instance4.monthRangeSettings.Style.TextRightMargin = 0;
    instance4.monthRangeSettings.Style.TextBottomMargin = 0;

    // Border settings.

    instance4.monthRangeSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    // All four body border widths are 0 while their colour is still set to (39, 44, 63); the
    // header border below uses width 1 with the same colour.
    instance4.monthRangeSettings.Style.BorderTopWidth = 0;
    instance4.monthRangeSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    instance4.monthRangeSettings.Style.BorderLeftWidth = 0;
    instance4.monthRangeSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    instance4.monthRangeSettings.Style.BorderBottomWidth = 0;
    instance4.monthRangeSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    instance4.monthRangeSettings.Style.BorderRightWidth = 0;
    instance4.monthRangeSettings.Style.LineColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );

    // Fill settings.

    instance4.monthRangeSettings.Style.FillColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    // FillColor is white (255, 255, 255) and the body brush is deserialized from resource id
    // 49149, then cast to Brush with the same InvalidCastException risk as the item brushes.
    instance4.monthRangeSettings.Style.Brush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 49149 )
     );

    // Header font settings.

    instance4.monthRangeSettings.Style.HeaderFont = new System.Drawing.Font ( StringResources.GetString ( 49139 ), 9F, (System.Drawing.FontStyle.Bold |System.Drawing.FontStyle.Regular
     ) );
    instance4.monthRangeSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb ( 255, 255, 255 );
    instance4.monthRangeSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
    instance4.monthRangeSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb ( 0, 0, 0 );
    instance4.monthRangeSettings.Style.HeaderTextShadowOffset = 1;
    instance4.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
    instance4.monthRangeSettings.Style.HeaderTextTopMargin = 0;
    instance4.monthRangeSettings.Style.HeaderTextRightMargin = 0;
    instance4.monthRangeSettings.Style.HeaderTextBottomMargin = 0;

    // Header border settings.

    instance4.monthRangeSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    // The month header gets a one-pixel border on every edge in the (39, 44, 63) colour used for
    // LineColor.
    instance4.monthRangeSettings.Style.HeaderBorderTopWidth = 1;
    instance4.monthRangeSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    instance4.monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
    instance4.monthRangeSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    instance4.monthRangeSettings.Style.HeaderBorderBottomWidth = 1;
    instance4.monthRangeSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb ( 39, 44, 63 );
    instance4.monthRangeSettings.Style.HeaderBorderRightWidth = 1;
    // Header text is centred, and the header brush comes from resource id 49062, a different id
    // from the body's 49149.
    instance4.monthRangeSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;

    // Header fill settings.

    instance4.monthRangeSettings.Style.HeaderBrush = ( IxvoTran.Drawing.Brush ) IxvoTran.Drawing.GraphicObject.Deserialize ( StringResources.GetString ( 49062 )
     );

    // Image settings.

    instance4.monthRangeSettings.Style.Image = null;
    // No image is set for the month range, with the same image values as the item styles.
    instance4.monthRangeSettings.Style.ImageIndex = -1;
    instance4.monthRangeSettings.Style.ImageTransparency = 255;
    instance4.monthRangeSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
   }

   // Initialize other settings.
   
   {
    // Initialize appearance settings.

    instance4.monthRangeSettings.MonthsPerRow = 2;
    // MonthsPerRow 2 times VisibleRows 2 gives 4 cells, which matches NumberOfMonths 4; changing
    // one of these three without the others breaks that match.
    instance4.monthRangeSettings.VisibleRows = 2;
    // NumberOfMonths equals MonthsPerRow × VisibleRows (2 × 2 = 4); ScrollInterval at the end of
    // this method is also 4.
    instance4.monthRangeSettings.NumberOfMonths = 4;
    instance4.monthRangeSettings.ContentsMargin = 0;
    instance4.monthRangeSettings.Margin = 0;
    instance4.monthRangeSettings.MonthSpacing = 2;

    // Initialize header settings.

    instance4.monthRangeSettings.HeaderStyle = ( (IxvoTran.Scheduling.WinForms.MonthRangeHeaderStyles)( ( IxvoTran.Scheduling.WinForms.MonthRangeHeaderStyles.Title | IxvoTran.Scheduling.WinForms.MonthRangeHeaderStyles.Buttons ) ) );	
    // The header shows both Title and Buttons, combined as flags; the outer cast repeats the type
    // the OR already yields. HeaderHeight 32 with HeaderSpacing 0 places the months directly under
    // the header.
    instance4.monthRangeSettings.HeaderHeight = 32;
    instance4.monthRangeSettings.HeaderSpacing = 0;
    // The title format and separator strings are both read from StringResources (ids 48926 and
    // 48899), not written inline.
    instance4.monthRangeSettings.TitleFormat = StringResources.GetString ( 48926 );
    // The separator is loaded by its own id, so it can be changed apart from the title format.
    instance4.monthRangeSettings.TitleSeparator = StringResources.GetString ( 48899 );
    // The header shadow style is None, while a colour and offset are still assigned just after it.
    instance4.monthRangeSettings.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
    instance4.monthRangeSettings.HeaderShadowColor = System.Drawing.Color.FromArgb ( 100, 0, 0, 0 );
    // The header shadow uses the same alpha-100 black as the item shadow, but offset 3 rather than
    // 2.
    instance4.monthRangeSettings.HeaderShadowOffset = 3;

    // Interactivity settings.

    instance4.monthRangeSettings.ScrollInterval = 4;
   }
  }

  #endregion
 }
