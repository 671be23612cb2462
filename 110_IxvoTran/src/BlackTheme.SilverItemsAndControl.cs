/*
 * Builds the Silver look on the static BlackTheme instance3, and fills in the control style of
 * instance4. InitializeSilverTheme is the entry point: it creates instance3 and then runs the
 * settings helpers in a fixed order. The item-settings, default-style and control-style helpers
 * shown here each replace whole objects on instance3 and then set every property by hand.
 * InitializeVistaControlStyle works differently: it builds instance4's control style from brushes
 * deserialized out of resource strings, and it relies on instance4 having been created before it
 * runs.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using System.Drawing;
using System.CodeDom;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
	sealed internal partial class BlackTheme : Theme
	{
		/// <summary>
		/// Assumes instance3 is already set, which InitializeSilverTheme does first; called on its
		/// own before that, the first assignment throws a NullReferenceException. The method fills
		/// four item styles with nearly the same values: Style, SelectedItemStyle, PointedItemStyle
		/// and PointedSelectedItemStyle. A change meant for every item state must be made in all
		/// four blocks.
		/// </summary>
		private static void InitializeSilverItemSettings()
		{
			// A fresh ItemSettings is built here, so any property not assigned below keeps
			// whatever value the ItemSettings constructor gives it. No value is carried over from
			// an earlier theme object.
			instance3.itemSettings = new ItemSettings(null);
			instance3.itemSettings.CapIncompleteSegments = State.Enabled;
			instance3.itemSettings.EnableDefaultRendering = State.Enabled;
			instance3.itemSettings.HeaderSize = 20;
			instance3.itemSettings.ItemsVisible = State.Enabled;
			instance3.itemSettings.MoveBandSize = 5;
			instance3.itemSettings.Padding = 2;
			// The four side paddings are all set to the same -1 while the uniform Padding is 2.
			// Edit them together so the sides stay consistent with one another.
			instance3.itemSettings.PaddingLeft = -1;
			instance3.itemSettings.PaddingTop = -1;
			instance3.itemSettings.PaddingRight = -1;
			instance3.itemSettings.PaddingBottom = -1;
			// Every font in this method comes from the same resource id at 7 points, with bold
			// used only for headers. Changing the typeface means editing each of these calls. Each
			// call also creates a separate Font object for that style.
			instance3.itemSettings.PointedItemStyle.Font = new Font(StringResources.GetString(45459), 7f);
			instance3.itemSettings.PointedItemStyle.TextColor = Color.FromArgb(96, 96, 96);
			instance3.itemSettings.PointedItemStyle.TextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.PointedItemStyle.TextShadowColor = Color.Black;
			instance3.itemSettings.PointedItemStyle.TextShadowOffset = 2;
			instance3.itemSettings.PointedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
			instance3.itemSettings.PointedItemStyle.TextLeftMargin = 0;
			instance3.itemSettings.PointedItemStyle.TextTopMargin = 0;
			instance3.itemSettings.PointedItemStyle.TextRightMargin = 0;
			instance3.itemSettings.PointedItemStyle.TextBottomMargin = 0;
			// The body borders use white on the top and left and a darker grey on the bottom and
			// right, each one pixel wide. The pointed styles use 144,144,144 for the dark sides,
			// where the other two styles use Color.Gray.
			instance3.itemSettings.PointedItemStyle.BorderTopColor = Color.White;
			instance3.itemSettings.PointedItemStyle.BorderTopWidth = 1;
			instance3.itemSettings.PointedItemStyle.BorderLeftColor = Color.White;
			instance3.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
			instance3.itemSettings.PointedItemStyle.BorderBottomColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
			instance3.itemSettings.PointedItemStyle.BorderRightColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedItemStyle.BorderRightWidth = 1;
			instance3.itemSettings.PointedItemStyle.LineColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedItemStyle.FillColor = Color.FromArgb(200, 200, 200);
			// The pointed item body and its header use gradients that differ slightly. They share
			// the 240,240,250 start, but the body ends at 200,200,215 and the header ends at
			// 200,200,210.
			instance3.itemSettings.PointedItemStyle.Brush = new IxvoTran.Drawing.LinearGradientBrush(Color.FromArgb(240, 240, 250), Color.FromArgb(200, 200, 215), 90f);
			instance3.itemSettings.PointedItemStyle.HeaderFont = new Font(StringResources.GetString(45459), 7f, FontStyle.Bold);
			instance3.itemSettings.PointedItemStyle.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.itemSettings.PointedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.PointedItemStyle.HeaderTextShadowColor = Color.Black;
			instance3.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 2;
			instance3.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
			instance3.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
			instance3.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
			instance3.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
			instance3.itemSettings.PointedItemStyle.HeaderBorderTopColor = Color.White;
			// Header border widths are 0 in all four styles, while the body borders are 1. The
			// header border colors still follow the body colors of the same style.
			instance3.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
			instance3.itemSettings.PointedItemStyle.HeaderBorderLeftColor = Color.White;
			instance3.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
			instance3.itemSettings.PointedItemStyle.HeaderBorderBottomColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
			instance3.itemSettings.PointedItemStyle.HeaderBorderRightColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
			instance3.itemSettings.PointedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
			instance3.itemSettings.PointedItemStyle.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(Color.FromArgb(240, 240, 250), Color.FromArgb(200,200,210), 90f);
			instance3.itemSettings.PointedItemStyle.Image = null;
			// The expression -1 - 1 evaluates to -2. The same value is used for ImageIndex in all
			// four styles, and in each one Image is null.
			instance3.itemSettings.PointedItemStyle.ImageIndex = -1 - 1;
			instance3.itemSettings.PointedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
			instance3.itemSettings.PointedItemStyle.ImageTransparency = 255;
			// The pointed-and-selected style matches PointedItemStyle except in three places:
			// FillColor is 210 instead of 200, and both the body and header brushes are a solid
			// 250 grey instead of gradients.
			instance3.itemSettings.PointedSelectedItemStyle.Font = new Font(StringResources.GetString(45459), 7f);
			instance3.itemSettings.PointedSelectedItemStyle.TextColor = Color.FromArgb(96, 96, 96);
			instance3.itemSettings.PointedSelectedItemStyle.TextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.PointedSelectedItemStyle.TextShadowColor = Color.Black;
			instance3.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 2;
			instance3.itemSettings.PointedSelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
			instance3.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.BorderTopColor = Color.White;
			instance3.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 1;
			instance3.itemSettings.PointedSelectedItemStyle.BorderLeftColor = Color.White;
			instance3.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
			instance3.itemSettings.PointedSelectedItemStyle.BorderBottomColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
			instance3.itemSettings.PointedSelectedItemStyle.BorderRightColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
			instance3.itemSettings.PointedSelectedItemStyle.LineColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedSelectedItemStyle.FillColor = Color.FromArgb(210, 210, 210);
			instance3.itemSettings.PointedSelectedItemStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(250, 250, 250));
			instance3.itemSettings.PointedSelectedItemStyle.HeaderFont = new Font(StringResources.GetString(45459), 7f, FontStyle.Bold);
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = Color.Black;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 2;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = Color.White;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = Color.White;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = Color.FromArgb(144,144,144);
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
			instance3.itemSettings.PointedSelectedItemStyle.HeaderBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(250, 250, 250));
			instance3.itemSettings.PointedSelectedItemStyle.Image = null;
			instance3.itemSettings.PointedSelectedItemStyle.ImageIndex = -1 - 1;
			instance3.itemSettings.PointedSelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
			instance3.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
			// The resize band has the same size of 5 as MoveBandSize above.
			instance3.itemSettings.ResizeBandSize = 5;
			// ScaleClocks is disabled, while ShowClocks further down is left at
			// ShowClocks.Default.
			instance3.itemSettings.ScaleClocks = State.Disabled;
			// The selected style uses Color.Gray for its dark borders and line, and a solid 240
			// grey brush for both body and header. This gives selected items a flat fill, where
			// unselected items use a gradient.
			instance3.itemSettings.SelectedItemStyle.Font = new Font(StringResources.GetString(45459), 7f);
			instance3.itemSettings.SelectedItemStyle.TextColor = Color.FromArgb(96, 96, 96);
			instance3.itemSettings.SelectedItemStyle.TextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.SelectedItemStyle.TextShadowColor = Color.Black;
			instance3.itemSettings.SelectedItemStyle.TextShadowOffset = 2;
			instance3.itemSettings.SelectedItemStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
			instance3.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
			instance3.itemSettings.SelectedItemStyle.TextTopMargin = 0;
			instance3.itemSettings.SelectedItemStyle.TextRightMargin = 0;
			instance3.itemSettings.SelectedItemStyle.TextBottomMargin = 0;
			instance3.itemSettings.SelectedItemStyle.BorderTopColor = Color.White;
			instance3.itemSettings.SelectedItemStyle.BorderTopWidth = 1;
			instance3.itemSettings.SelectedItemStyle.BorderLeftColor = Color.White;
			instance3.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
			instance3.itemSettings.SelectedItemStyle.BorderBottomColor = Color.Gray;
			instance3.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
			instance3.itemSettings.SelectedItemStyle.BorderRightColor = Color.Gray;
			instance3.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
			instance3.itemSettings.SelectedItemStyle.LineColor = Color.Gray;
			instance3.itemSettings.SelectedItemStyle.FillColor = Color.FromArgb(200, 200, 200);
			instance3.itemSettings.SelectedItemStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(240, 240, 240));
			instance3.itemSettings.SelectedItemStyle.HeaderFont = new Font(StringResources.GetString(45459), 7f, FontStyle.Bold);
			instance3.itemSettings.SelectedItemStyle.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.SelectedItemStyle.HeaderTextShadowColor = Color.Black;
			instance3.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 2;
			instance3.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderTopColor = Color.White;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = Color.White;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = Color.Gray;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderRightColor = Color.Gray;
			instance3.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
			instance3.itemSettings.SelectedItemStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
			instance3.itemSettings.SelectedItemStyle.HeaderBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(240, 240, 240));
			instance3.itemSettings.SelectedItemStyle.Image = null;
			instance3.itemSettings.SelectedItemStyle.ImageIndex = -1 - 1;
			instance3.itemSettings.SelectedItemStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
			instance3.itemSettings.SelectedItemStyle.ImageTransparency = 255;
			// A shadow of black at alpha 40 out of 255 is drawn about 16% opaque (40 / 255 ≈
			// 0.157), offset by 2 and using the Fading style.
			instance3.itemSettings.ShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance3.itemSettings.ShadowOffset = 2;
			instance3.itemSettings.ShadowStyle = ShadowStyle.Fading;
			instance3.itemSettings.ShowContinuationArrows = State.Enabled;
			instance3.itemSettings.ShowMoreItemsCue = State.Enabled;
			// Items are 16 high with 2 spacing, against the 20 set for HeaderSize at the top of
			// the method.
			instance3.itemSettings.Size = 16;
			instance3.itemSettings.Spacing = 2;
			// The base Style is the plain item look. Its body and header gradients both run from
			// 230,230,240 to 190,190,200, and its FillColor of 190 matches the gray channel of the
			// gradient's end color.
			instance3.itemSettings.Style.Font = new Font(StringResources.GetString(45459), 7f);
			instance3.itemSettings.Style.TextColor = Color.FromArgb(96, 96, 96);
			instance3.itemSettings.Style.TextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.Style.TextShadowColor = Color.Black;
			instance3.itemSettings.Style.TextShadowOffset = 2;
			instance3.itemSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
			instance3.itemSettings.Style.TextLeftMargin = 0;
			instance3.itemSettings.Style.TextTopMargin = 0;
			instance3.itemSettings.Style.TextRightMargin = 0;
			instance3.itemSettings.Style.TextBottomMargin = 0;
			instance3.itemSettings.Style.BorderTopColor = Color.White;
			instance3.itemSettings.Style.BorderTopWidth = 1;
			instance3.itemSettings.Style.BorderLeftColor = Color.White;
			instance3.itemSettings.Style.BorderLeftWidth = 1;
			instance3.itemSettings.Style.BorderBottomColor = Color.Gray;
			instance3.itemSettings.Style.BorderBottomWidth = 1;
			instance3.itemSettings.Style.BorderRightColor = Color.Gray;
			instance3.itemSettings.Style.BorderRightWidth = 1;
			instance3.itemSettings.Style.LineColor = Color.Gray;
			// The fill steps from 190 here, to 200 for the selected and pointed styles, to 210 for
			// pointed-and-selected. This keeps the plain state darkest and the combined hover and
			// selection lightest.
			instance3.itemSettings.Style.FillColor = Color.FromArgb(190, 190, 190);
			instance3.itemSettings.Style.Brush = new IxvoTran.Drawing.LinearGradientBrush(Color.FromArgb(230, 230, 240), Color.FromArgb(190, 190, 200), 90f);
			instance3.itemSettings.Style.HeaderFont = new Font(StringResources.GetString(45459), 7f, FontStyle.Bold);
			instance3.itemSettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.itemSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.itemSettings.Style.HeaderTextShadowColor = Color.Black;
			instance3.itemSettings.Style.HeaderTextShadowOffset = 2;
			instance3.itemSettings.Style.HeaderTextLeftMargin = 0;
			instance3.itemSettings.Style.HeaderTextTopMargin = 0;
			instance3.itemSettings.Style.HeaderTextRightMargin = 0;
			instance3.itemSettings.Style.HeaderTextBottomMargin = 0;
			instance3.itemSettings.Style.HeaderBorderTopColor = Color.White;
			instance3.itemSettings.Style.HeaderBorderTopWidth = 0;
			instance3.itemSettings.Style.HeaderBorderLeftColor = Color.White;
			instance3.itemSettings.Style.HeaderBorderLeftWidth = 0;
			instance3.itemSettings.Style.HeaderBorderBottomColor = Color.Gray;
			instance3.itemSettings.Style.HeaderBorderBottomWidth = 0;
			instance3.itemSettings.Style.HeaderBorderRightColor = Color.Gray;
			instance3.itemSettings.Style.HeaderBorderRightWidth = 0;
			instance3.itemSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
			instance3.itemSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(Color.FromArgb(230, 230, 240), Color.FromArgb(190,190,200), 90f);
			instance3.itemSettings.Style.Image = null;
			instance3.itemSettings.Style.ImageIndex = -1 - 1;
			instance3.itemSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
			instance3.itemSettings.Style.ImageTransparency = 255;
			instance3.itemSettings.ShowClocks = ShowClocks.Default;
			// The recurrence, recurrence-exception and reminder icons are all enabled. Extended
			// styles and styled text are disabled.
			instance3.itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
			instance3.itemSettings.ShowRecurrenceIcons = State.Enabled;
			instance3.itemSettings.ShowReminderIcons = State.Enabled;
			instance3.itemSettings.UseExtendedStyles = State.Disabled;
			instance3.itemSettings.UseStyledText = State.Disabled;
		}

		/// <summary>
		/// Writes instance3's selection style, its items-visible state, a new default Style, and
		/// the secondary and tertiary states. Like the item helper, it needs instance3 to exist
		/// already. It replaces defaultStyle outright, so it should run after anything else that
		/// touches defaultStyle.
		/// </summary>
		private static void InitializeSilverStyles()
		{
			instance3.selectionStyle = SelectionStyle.None;
			instance3.itemsVisibleState = State.Enabled;
			// No font is assigned to the default style, and its header border widths are not set.
			// Those values stay at whatever the Style constructor provides.
			instance3.defaultStyle = new Style();
			instance3.defaultStyle.TextColor = Color.FromArgb(96, 96, 96);
			instance3.defaultStyle.TextShadowStyle = ShadowStyle.None;
			instance3.defaultStyle.TextShadowColor = Color.Black;
			instance3.defaultStyle.TextShadowOffset = 2;
			// All four body borders are Color.Gray at width 1, unlike the item styles, which use
			// white on top and left.
			instance3.defaultStyle.BorderTopColor = Color.Gray;
			instance3.defaultStyle.BorderTopWidth = 1;
			instance3.defaultStyle.BorderLeftColor = Color.Gray;
			instance3.defaultStyle.BorderLeftWidth = 1;
			instance3.defaultStyle.BorderBottomColor = Color.Gray;
			instance3.defaultStyle.BorderBottomWidth = 1;
			instance3.defaultStyle.BorderRightColor = Color.Gray;
			instance3.defaultStyle.BorderRightWidth = 1;
			instance3.defaultStyle.LineColor = Color.Gray;
			instance3.defaultStyle.FillColor = Color.FromArgb(180, 180, 180);
			instance3.defaultStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(220, 220, 220));
			// The header borders use Color.Silver, a lighter grey than the body borders.
			instance3.defaultStyle.HeaderBorderTopColor = Color.Silver;
			instance3.defaultStyle.HeaderBorderLeftColor = Color.Silver;
			instance3.defaultStyle.HeaderBorderBottomColor = Color.Silver;
			instance3.defaultStyle.HeaderBorderRightColor = Color.Silver;
			instance3.defaultStyle.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.defaultStyle.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.defaultStyle.HeaderTextShadowColor = Color.Black;
			instance3.defaultStyle.HeaderTextShadowOffset = 2;
			// The header brush, a solid 200 grey, is darker than the body brush of 220. The body
			// brush is in turn lighter than the 180 FillColor.
			instance3.defaultStyle.HeaderBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(200, 200, 200));
			// Only the secondary state is enabled. The tertiary state is disabled.
			instance3.secondaryState = State.Enabled;
			instance3.tertiaryState = State.Disabled;
		}

		/// <summary>
		/// Replaces instance3's control style with a new ControlStyle, and needs instance3 to
		/// exist. The button and both scroll bars share one palette: 180,180,190 at rest,
		/// 210,210,220 under the pointer, 140,140,150 when pressed, and a 110,110,120 border.
		/// </summary>
		private static void InitializeSilverControlStyle()
		{
			// The appearance is switched to Custom in the same step that the custom ControlStyle
			// is assigned, so the two settings match.
			instance3.controlAppearance = ControlAppearance.Custom;
			instance3.controlStyle = new ControlStyle(null);
			instance3.controlStyle.ButtonBorderColor = Color.FromArgb(110, 110, 120);
			instance3.controlStyle.ButtonFillBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 180, 190));
			instance3.controlStyle.ButtonFillBrushDown = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(140, 140, 150));
			instance3.controlStyle.ButtonFillBrushOver = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(210, 210, 220));
			// Each scroll bar background has a light brush of 240 grey and a dark brush of
			// 180,180,190. The dark brush reuses the button's resting color.
			instance3.controlStyle.HScrollBarBackBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(240, 240, 240));
			instance3.controlStyle.HScrollBarBackBrushDark = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 180, 190));
			instance3.controlStyle.HScrollBarBorderColor = Color.FromArgb(110, 110, 120);
			instance3.controlStyle.HScrollBarFillBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 180, 190));
			instance3.controlStyle.HScrollBarFillBrushDown = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(140, 140, 150));
			instance3.controlStyle.HScrollBarFillBrushOver = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(210, 210, 220));
			instance3.controlStyle.VScrollBarBackBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(240, 240, 240));
			instance3.controlStyle.VScrollBarBackBrushDark = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 180, 190));
			instance3.controlStyle.VScrollBarBorderColor = Color.FromArgb(110, 110, 120);
			instance3.controlStyle.VScrollBarFillBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(180, 180, 190));
			instance3.controlStyle.VScrollBarFillBrushDown = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(140, 140, 150));
			instance3.controlStyle.VScrollBarFillBrushOver = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(210, 210, 220));
			// The scroll bar sizes are copied from the system metrics once, when this method runs.
			// Later changes to the system settings are not read here.
			instance3.controlStyle.VScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
			instance3.controlStyle.HScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
		}

		/// <summary>
		/// Entry point for the Silver theme. Each helper it calls reads and writes instance3, so
		/// the instance must be created before any of them runs.
		/// </summary>
		private static void InitializeSilverTheme()
		{
			// This assignment replaces any earlier object in the static instance3. A second call
			// builds a whole new theme object rather than changing the existing one.
			instance3 = new BlackTheme();
			InitializeSilverMonthSettings();
			InitializeSilverMonthRangeSettings();
			InitializeSilverListViewSettings();
			InitializeSilverWeekRangeSettings();
			InitializeSilverTimetableSettings();
			InitializeSilverResourceViewSettings();
			// InitializeSilverItemSettings assigns a fresh ItemSettings, so any item setting made on
			// instance3 by an earlier helper is discarded. Item tweaks belong inside that method
			// or in a step placed after this call.
			InitializeSilverItemSettings();
			// The default style and state fields are separate from itemSettings, so this step does
			// not undo the item settings above it.
			InitializeSilverStyles();
			// InitializeSilverControlStyle likewise replaces controlStyle outright. Keep it after
			// anything else that might touch control styling.
			InitializeSilverControlStyle();
		}

		/// <summary>
		/// Assumes instance4 is already set, because this method only fills in its fields and never
		/// creates it. It replaces instance4's control style with a new ControlStyle built from
		/// serialized brushes.
		/// </summary>
		private static void InitializeVistaControlStyle()
		{
			instance4.controlAppearance = ControlAppearance.Custom;
			instance4.controlStyle = new ControlStyle(null);
			// Each brush comes from GraphicObject.Deserialize of a resource string and is then
			// cast to Brush. If the deserialized object is not a Brush, the cast throws
			// InvalidCastException. The button and the horizontal scroll bar share resource ids
			// 45483, 45315 and 45307 for their rest, hover and pressed fills.
			instance4.controlStyle.ButtonFillBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45483));
			instance4.controlStyle.ButtonFillBrushOver = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45315));
			instance4.controlStyle.ButtonFillBrushDown = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45307));
			// The same 39,44,63 border color is used for the button and for both scroll bars.
			instance4.controlStyle.ButtonBorderColor = Color.FromArgb(39, 44, 63);
			instance4.controlStyle.HScrollBarFillBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45483));
			instance4.controlStyle.HScrollBarFillBrushOver = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45315));
			instance4.controlStyle.HScrollBarFillBrushDown = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45307));
			// Both scroll bars take their background brushes from the same pair of ids, 45219 and
			// 45143.
			instance4.controlStyle.HScrollBarBackBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45219));
			instance4.controlStyle.HScrollBarBackBrushDark = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45143));
			instance4.controlStyle.HScrollBarBorderColor = Color.FromArgb(39, 44, 63);
			// The vertical scroll bar fills use their own ids (45147, 45108 and 46061), separate
			// from the button and the horizontal bar.
			instance4.controlStyle.VScrollBarFillBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45147));
			instance4.controlStyle.VScrollBarFillBrushOver = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45108));
			instance4.controlStyle.VScrollBarFillBrushDown = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(46061));
			instance4.controlStyle.VScrollBarBackBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45219));
			instance4.controlStyle.VScrollBarBackBrushDark = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45143));
			instance4.controlStyle.VScrollBarBorderColor = Color.FromArgb(39, 44, 63);
			// As in the Silver control style, the scroll bar sizes are copied from the system
			// metrics at the moment this method runs.
			instance4.controlStyle.VScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
			instance4.controlStyle.HScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
		}
	}
