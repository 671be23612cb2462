/*
 * Builds the black scheduling theme's item, default-style and control appearance.
 * InitializeBlackTheme assigns a new BlackTheme to the static instance5 field and then runs a
 * fixed sequence of initializers, ending with the three below. InitializeBlackItemSettings fills
 * an ItemSettings object with four visual states (normal, selected, pointed and pointed-selected)
 * plus layout and indicator switches. InitializeBlackStyles sets the default Style and a few State
 * flags, and InitializeBlackControlStyle sets button and scroll bar brushes and sizes. Every
 * helper writes through instance5, so each depends on InitializeBlackTheme having assigned it
 * first.
 */
using IxvoTran.Scheduling.WinForms;

internal sealed partial class BlackTheme : Theme
{
	#region Initialization

	/// <summary>
	/// Creates instance5.itemSettings, then fills its Style, SelectedItemStyle, PointedItemStyle
	/// and PointedSelectedItemStyle in that order, and finishes with sizes and feature switches.
	/// The four sub-styles are read from the new ItemSettings and written into, not created here.
	/// That is why the ItemSettings assignment at the top must run before any style line.
	/// </summary>
	private static void InitializeBlackItemSettings()
	{

		//
		// Create ItemSettings
		//

		// main style
		instance5.itemSettings = new ItemSettings(null);
		// The font family name comes from StringResources entry 38804, which every font in this
		// method uses. Body text is 8.25 points and header text 9 points in all four states, so a
		// family change means editing this one resource or every Font line below.
		instance5.itemSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(38804), 8.25f);
		// Color.FromArgb takes alpha first, so (255, 26, 26, 26) is opaque dark gray.
		instance5.itemSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 26, 26, 26);
		instance5.itemSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		// Shadow alpha 40 out of 255 gives about 16% opacity with a 1 pixel offset. The same
		// shadow color and offset appear for body and header text in every state here, all with
		// ShadowStyle None.
		instance5.itemSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.Style.TextShadowOffset = 1;
		instance5.itemSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance5.itemSettings.Style.TextLeftMargin = 0;
		instance5.itemSettings.Style.TextTopMargin = 0;
		instance5.itemSettings.Style.TextRightMargin = 0;
		instance5.itemSettings.Style.TextBottomMargin = 0;
		// Normal-state borders use the same orange (242, 184, 75) as FillColor. Top width is 0
		// while left, bottom and right are 1, and all four states repeat this width pattern.
		instance5.itemSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		instance5.itemSettings.Style.BorderTopWidth = 0;
		instance5.itemSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		instance5.itemSettings.Style.BorderLeftWidth = 1;
		instance5.itemSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		instance5.itemSettings.Style.BorderBottomWidth = 1;
		instance5.itemSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		instance5.itemSettings.Style.BorderRightWidth = 1;
		// LineColor has alpha 0, so it is fully transparent in all four states.
		instance5.itemSettings.Style.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		// FillColor matches the border orange, and the selected state keeps this exact fill.
		instance5.itemSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		// GraphicObject.Deserialize rebuilds the brush from resource 38795, and the result is cast
		// to IxvoTran.Drawing.Brush. An explicit cast throws InvalidCastException if the object is
		// some other type. HeaderBrush below deserializes the same resource again rather than
		// reusing this object, while the other three states use resource 38847 for both brushes.
		instance5.itemSettings.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38795));
		// The header uses the same family resource at 9 points, slightly larger than the
		// 8.25-point body text.
		instance5.itemSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(38804), 9f);
		// Header text (13, 13, 13) is darker than the body text (26, 26, 26) in this state only.
		// The selected state uses 26 for both.
		instance5.itemSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 13, 13, 13);
		instance5.itemSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.Style.HeaderTextShadowOffset = 1;
		instance5.itemSettings.Style.HeaderTextLeftMargin = 0;
		instance5.itemSettings.Style.HeaderTextTopMargin = 0;
		instance5.itemSettings.Style.HeaderTextRightMargin = 0;
		instance5.itemSettings.Style.HeaderTextBottomMargin = 0;
		// In the normal style only the header's bottom edge is visible, at width 1 in the fill
		// orange. The other three edges are width 0 and alpha 0. The other states set every header
		// border to width 0.
		instance5.itemSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.Style.HeaderBorderTopWidth = 0;
		instance5.itemSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.Style.HeaderBorderLeftWidth = 0;
		instance5.itemSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		instance5.itemSettings.Style.HeaderBorderBottomWidth = 1;
		instance5.itemSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.Style.HeaderBorderRightWidth = 0;
		instance5.itemSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance5.itemSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38795));
		// Each state shows no image: Image null, ImageIndex -1, ImageTransparency 255 and centered
		// alignment.
		instance5.itemSettings.Style.Image = null;
		instance5.itemSettings.Style.ImageIndex = -1;
		instance5.itemSettings.Style.ImageTransparency = 255;
		instance5.itemSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

		// selected item style
		instance5.itemSettings.SelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(38804), 8.25f);
		instance5.itemSettings.SelectedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, 26, 26, 26);
		instance5.itemSettings.SelectedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.SelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.SelectedItemStyle.TextShadowOffset = 1;
		instance5.itemSettings.SelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance5.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
		instance5.itemSettings.SelectedItemStyle.TextTopMargin = 0;
		instance5.itemSettings.SelectedItemStyle.TextRightMargin = 0;
		instance5.itemSettings.SelectedItemStyle.TextBottomMargin = 0;
		instance5.itemSettings.SelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.BorderTopWidth = 0;
		instance5.itemSettings.SelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
		instance5.itemSettings.SelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
		instance5.itemSettings.SelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
		instance5.itemSettings.SelectedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, 242, 184, 75);
		// Both Brush and HeaderBrush in this state deserialize resource 38847, each by a separate
		// Deserialize call.
		instance5.itemSettings.SelectedItemStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38847));
		instance5.itemSettings.SelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(38804), 9f);
		// Header text here is (26, 26, 26), lighter than the normal header's (13, 13, 13). All
		// header borders are zero width and transparent.
		instance5.itemSettings.SelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 26, 26, 26);
		instance5.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.SelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 1;
		instance5.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
		instance5.itemSettings.SelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance5.itemSettings.SelectedItemStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38847));
		instance5.itemSettings.SelectedItemStyle.Image = null;
		instance5.itemSettings.SelectedItemStyle.ImageIndex = -1;
		instance5.itemSettings.SelectedItemStyle.ImageTransparency = 255;
		instance5.itemSettings.SelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

		// pointed item style
		instance5.itemSettings.PointedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(38804), 8.25f);
		instance5.itemSettings.PointedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
		instance5.itemSettings.PointedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.PointedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.PointedItemStyle.TextShadowOffset = 1;
		instance5.itemSettings.PointedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance5.itemSettings.PointedItemStyle.TextLeftMargin = 0;
		instance5.itemSettings.PointedItemStyle.TextTopMargin = 0;
		instance5.itemSettings.PointedItemStyle.TextRightMargin = 0;
		instance5.itemSettings.PointedItemStyle.TextBottomMargin = 0;
		instance5.itemSettings.PointedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.BorderTopWidth = 0;
		instance5.itemSettings.PointedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
		instance5.itemSettings.PointedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
		instance5.itemSettings.PointedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.BorderRightWidth = 1;
		instance5.itemSettings.PointedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		// A gray fill of 116 per channel sits between the selected orange and the darker
		// pointed-selected fill of 64.
		instance5.itemSettings.PointedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
		instance5.itemSettings.PointedItemStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38847));
		instance5.itemSettings.PointedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(38804), 9f);
		instance5.itemSettings.PointedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 26, 26, 26);
		instance5.itemSettings.PointedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.PointedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 1;
		instance5.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
		instance5.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
		instance5.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
		instance5.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
		instance5.itemSettings.PointedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
		instance5.itemSettings.PointedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
		instance5.itemSettings.PointedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
		instance5.itemSettings.PointedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
		instance5.itemSettings.PointedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance5.itemSettings.PointedItemStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38847));
		instance5.itemSettings.PointedItemStyle.Image = null;
		instance5.itemSettings.PointedItemStyle.ImageIndex = -1;
		instance5.itemSettings.PointedItemStyle.ImageTransparency = 255;
		instance5.itemSettings.PointedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

		// pointed selected item style
		instance5.itemSettings.PointedSelectedItemStyle.Font = new System.Drawing.Font(StringResources.GetString(38804), 8.25f);
		instance5.itemSettings.PointedSelectedItemStyle.TextColor = System.Drawing.Color.FromArgb(255, 32, 32, 32);
		instance5.itemSettings.PointedSelectedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.PointedSelectedItemStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 1;
		instance5.itemSettings.PointedSelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance5.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 0;
		instance5.itemSettings.PointedSelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
		instance5.itemSettings.PointedSelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
		instance5.itemSettings.PointedSelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
		instance5.itemSettings.PointedSelectedItemStyle.LineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.FillColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
		instance5.itemSettings.PointedSelectedItemStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38847));
		instance5.itemSettings.PointedSelectedItemStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(38804), 9f);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 32, 32, 32);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 1;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance5.itemSettings.PointedSelectedItemStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38847));
		instance5.itemSettings.PointedSelectedItemStyle.Image = null;
		instance5.itemSettings.PointedSelectedItemStyle.ImageIndex = -1;
		instance5.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
		instance5.itemSettings.PointedSelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

		// other ItemSettings properties
		instance5.itemSettings.Size = 19;
		instance5.itemSettings.Spacing = 1;
		instance5.itemSettings.Padding = 2;
		instance5.itemSettings.PaddingLeft = -1;
		instance5.itemSettings.PaddingTop = -1;
		instance5.itemSettings.PaddingRight = -1;
		instance5.itemSettings.PaddingBottom = -1;
		// The more-items cue, continuation arrows and items visibility are on, and incomplete
		// segments are not capped.
		instance5.itemSettings.ShowMoreItemsCue = State.Enabled;
		instance5.itemSettings.ShowContinuationArrows = State.Enabled;
		instance5.itemSettings.CapIncompleteSegments = State.Disabled;
		instance5.itemSettings.ItemsVisible = State.Enabled;
		instance5.itemSettings.ShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		// The item shadow has alpha 100 of 255, about 39% opacity, and offset 3, though
		// ShadowStyle is None.
		instance5.itemSettings.ShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
		instance5.itemSettings.ShadowOffset = 3;
		instance5.itemSettings.MoveBandSize = 5;
		instance5.itemSettings.ResizeBandSize = 0;
		instance5.itemSettings.HeaderSize = 20;
		// Styled text, extended styles, clocks (ShowClocks.Never) and clock scaling are all off.
		// The recurrence, recurrence-exception and reminder icons are on.
		instance5.itemSettings.UseStyledText = State.Disabled;
		instance5.itemSettings.ShowClocks = ShowClocks.Never;
		instance5.itemSettings.UseExtendedStyles = State.Disabled;
		instance5.itemSettings.ShowRecurrenceIcons = State.Enabled;
		instance5.itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
		instance5.itemSettings.ShowReminderIcons = State.Enabled;
		instance5.itemSettings.ScaleClocks = State.Disabled;
		instance5.itemSettings.EnableDefaultRendering = State.Enabled;
	}

	/// <summary>
	/// Sets three State fields on instance5, builds defaultStyle from a new Style and ends by
	/// choosing SelectionStyle.None. This differs from the item styles above in several ways. Fonts
	/// here are null and alignments Unspecified. Border widths, ImageIndex and ImageTransparency
	/// are -1, and every border color has all four ARGB components 0, which is fully transparent.
	/// </summary>
	private static void InitializeBlackStyles()
	{

		//
		// Create SelectionStyle
		//

		instance5.secondaryState = State.Enabled;
		instance5.itemsVisibleState = State.Enabled;
		instance5.tertiaryState = State.Disabled;
		// defaultStyle is a new object, so none of the property writes below touch the item styles
		// set earlier.
		instance5.defaultStyle = new IxvoTran.Scheduling.Style();
		instance5.defaultStyle.Font = null;
		// Body text and LineColor are both opaque (64, 64, 64), unlike the item styles, whose
		// LineColor is transparent.
		instance5.defaultStyle.TextColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
		instance5.defaultStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.defaultStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.defaultStyle.TextShadowOffset = 1;
		// Text alignment is Unspecified here, while each item style uses TopLeft for text and
		// MiddleLeft for headers.
		instance5.defaultStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance5.defaultStyle.TextLeftMargin = 0;
		instance5.defaultStyle.TextTopMargin = 0;
		instance5.defaultStyle.TextRightMargin = 0;
		instance5.defaultStyle.TextBottomMargin = 0;
		instance5.defaultStyle.BorderTopColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		// Each side uses width -1 with a transparent color, where the item styles use 0 or 1. The
		// header borders below repeat this pattern exactly.
		instance5.defaultStyle.BorderTopWidth = -1;
		instance5.defaultStyle.BorderLeftColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.BorderLeftWidth = -1;
		instance5.defaultStyle.BorderBottomColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.BorderBottomWidth = -1;
		instance5.defaultStyle.BorderRightColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.BorderRightWidth = -1;
		instance5.defaultStyle.LineColor = System.Drawing.Color.FromArgb(255, 64, 64, 64);
		// The fill is opaque yellow-orange (242, 207, 99), not the item orange (242, 184, 75).
		instance5.defaultStyle.FillColor = System.Drawing.Color.FromArgb(255, 242, 207, 99);
		// The fill brush comes from resource 38418 and the header brush from resource 36993.
		// Neither is shared with the item styles or the control style.
		instance5.defaultStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(38418));
		instance5.defaultStyle.HeaderFont = null;
		// Header text is a light blue-gray (176, 195, 207), much lighter than any item header text
		// above.
		instance5.defaultStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
		instance5.defaultStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance5.defaultStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
		instance5.defaultStyle.HeaderTextShadowOffset = 1;
		instance5.defaultStyle.HeaderTextLeftMargin = 0;
		instance5.defaultStyle.HeaderTextTopMargin = 0;
		instance5.defaultStyle.HeaderTextRightMargin = 0;
		instance5.defaultStyle.HeaderTextBottomMargin = 0;
		instance5.defaultStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.HeaderBorderTopWidth = -1;
		instance5.defaultStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.HeaderBorderLeftWidth = -1;
		instance5.defaultStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.HeaderBorderBottomWidth = -1;
		instance5.defaultStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
		instance5.defaultStyle.HeaderBorderRightWidth = -1;
		instance5.defaultStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance5.defaultStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36993));
		instance5.defaultStyle.Image = null;
		instance5.defaultStyle.ImageIndex = -1;
		// ImageTransparency is -1 here, where each item style uses 255.
		instance5.defaultStyle.ImageTransparency = -1;
		instance5.defaultStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.None;
		instance5.selectionStyle = SelectionStyle.None;
	}

	/// <summary>
	/// Marks control appearance as Custom and creates controlStyle, then sets three button brushes,
	/// five brushes for each scroll bar, border colors and scroll bar thickness. Each brush is
	/// deserialized from a StringResources entry and cast to Brush. A resource whose content is not
	/// a Brush makes the cast throw, and the exception leaves InitializeBlackTheme after instance5
	/// has already been replaced.
	/// </summary>
	private static void InitializeBlackControlStyle()
	{

		//
		// Create ControlStyle
		//

		instance5.controlAppearance = ControlAppearance.Custom;
		// controlStyle is assigned before its properties, so each brush line writes into this new
		// object.
		instance5.controlStyle = new ControlStyle(null);
		// The button has normal, Over and Down brushes. The Over brush uses resource 36971, the
		// same as both scroll bars' Over brushes.
		instance5.controlStyle.ButtonFillBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36958));
		instance5.controlStyle.ButtonFillBrushOver = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36971));
		instance5.controlStyle.ButtonFillBrushDown = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36895));
		// The button border is opaque light gray (201, 201, 201).
		instance5.controlStyle.ButtonBorderColor = System.Drawing.Color.FromArgb(255, 201, 201, 201);
		// Horizontal and vertical scroll bars use the same resource ids for fill, over, down, back
		// and dark back (36867, 36971, 36919, 36923, 36911). Keep both blocks in step to keep the
		// bars matching.
		instance5.controlStyle.HScrollBarFillBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36867));
		instance5.controlStyle.HScrollBarFillBrushOver = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36971));
		instance5.controlStyle.HScrollBarFillBrushDown = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36919));
		instance5.controlStyle.HScrollBarBackBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36923));
		instance5.controlStyle.HScrollBarBackBrushDark = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36911));
		// Both scroll bar border colors have alpha 0, so they are fully transparent.
		instance5.controlStyle.HScrollBarBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance5.controlStyle.VScrollBarFillBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36867));
		instance5.controlStyle.VScrollBarFillBrushOver = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36971));
		instance5.controlStyle.VScrollBarFillBrushDown = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36919));
		instance5.controlStyle.VScrollBarBackBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36923));
		instance5.controlStyle.VScrollBarBackBrushDark = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(36911));
		instance5.controlStyle.VScrollBarBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		// VScrollBarWidth and HScrollBarHeight are both 13, so the two bars have the same
		// thickness.
		instance5.controlStyle.VScrollBarWidth = 13;
		instance5.controlStyle.HScrollBarHeight = 13;
	}

	/// <summary>
	/// Assigns a new BlackTheme to instance5 first, because every initializer it calls writes
	/// through that field. The three initializers in this file write disjoint fields, so their
	/// relative order does not change what any of them stores. Those fields are itemSettings; the
	/// State flags, defaultStyle and selectionStyle; and controlAppearance and controlStyle.
	/// Calling this method again replaces instance5 with a new object and reruns every initializer.
	/// </summary>
	private static void InitializeBlackTheme()
	{
		// This only changes the field. Any code still holding the previous instance5 keeps
		// referring to the old object.
		instance5 = new BlackTheme();
		// Month, month range, list view, week range, timetable and resource view settings are
		// initialized before item settings, default styles and control style.
		InitializeBlackMonthSettings();
		InitializeBlackMonthRangeSettings();
		InitializeBlackListViewSettings();
		InitializeBlackWeekRangeSettings();
		InitializeBlackTimetableSettings();
		InitializeBlackResourceViewSettings();
		InitializeBlackItemSettings();
		InitializeBlackStyles();
		InitializeBlackControlStyle();
	}

	#endregion
}
