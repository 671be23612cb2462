/*
 * Fills the one static BlackTheme held in instance with fixed appearance values for calendar
 * items, the default style, selection and secondary/tertiary states, and the scroll bars and
 * buttons. InitializeWindows2003Theme creates that object and then runs the setup steps in a fixed
 * order, with the three methods here last. Each of the three methods starts by building a new
 * settings or style object, or by setting plain fields, and then sets its properties line by line.
 * No value is read back or computed, so each property gets exactly the literal or system value
 * written here. The colours are grouped into a blue family for normal and hovered items and an
 * orange family for selected items and pressed controls.
 */
using System.Windows.Forms;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using IxvoTran.Drawing;

internal sealed partial class BlackTheme : IxvoTran.Scheduling.WinForms.Theme
{
	#region Initialize theme

	/// <summary>
	/// Sets four complete item looks on one ItemSettings object: Style for plain items,
	/// PointedItemStyle for items under the pointer, SelectedItemStyle, and
	/// PointedSelectedItemStyle. Every one of the four sets the same property list, so a new look
	/// should set each of those properties too. Otherwise it carries whatever default ItemSettings
	/// gives it, not the values shown here. The blocks are separate and none copies another, so a
	/// change to one colour has to be repeated in each look that should share it.
	/// </summary>
	private static void InitializeWindows2003ItemSettings()
	{
		// The field gets a brand-new object, so every line below writes into that object, and
		// whatever itemSettings held before this call is no longer reachable through it.
		instance.itemSettings = new ItemSettings( null );
		instance.itemSettings.CapIncompleteSegments = State.Enabled;
		instance.itemSettings.EnableDefaultRendering = State.Enabled;
		// HeaderSize 20 is larger than the item Size of 16 set further down. Both are plain
		// integers, and nothing here ties one to the other.
		instance.itemSettings.HeaderSize = 20;
		instance.itemSettings.ItemsVisible = State.Enabled;
		// The move and resize bands are both 5 wide. ResizeBandSize is set further down, so keep
		// the two in step when you change either one.
		instance.itemSettings.MoveBandSize = 5;
		instance.itemSettings.Padding = 2;
		instance.itemSettings.PaddingLeft = -1;
		instance.itemSettings.PaddingTop = -1;
		instance.itemSettings.PaddingRight = -1;
		instance.itemSettings.PaddingBottom = -1;
		// With the Font(string, float) constructor the looked-up string is the font family name
		// and 8.0f is the size in points. Every body font in this method uses the same lookup and
		// size, and each line builds its own Font object.
		instance.itemSettings.PointedItemStyle.Font = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f );
		instance.itemSettings.PointedItemStyle.TextColor = System.Drawing.Color.Gray;
		instance.itemSettings.PointedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.PointedItemStyle.TextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.PointedItemStyle.TextShadowOffset = 2;
		instance.itemSettings.PointedItemStyle.TextAlignment = TextAlignment.TopLeft;
		instance.itemSettings.PointedItemStyle.TextLeftMargin = 0;
		instance.itemSettings.PointedItemStyle.TextTopMargin = 0;
		instance.itemSettings.PointedItemStyle.TextRightMargin = 0;
		instance.itemSettings.PointedItemStyle.TextBottomMargin = 0;
		// The hovered look keeps the normal border layout, 1 wide on all four sides, but uses a
		// darker blue (90,110,200) than the normal items' (130,140,255). LineColor uses the same
		// blue.
		instance.itemSettings.PointedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb( 90,110,200 );
		instance.itemSettings.PointedItemStyle.BorderTopWidth = 1;
		instance.itemSettings.PointedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb( 90,110,200 );
		instance.itemSettings.PointedItemStyle.BorderLeftWidth = 1;
		instance.itemSettings.PointedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb( 90,110,200 );
		instance.itemSettings.PointedItemStyle.BorderBottomWidth = 1;
		instance.itemSettings.PointedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb( 90,110,200 );
		instance.itemSettings.PointedItemStyle.BorderRightWidth = 1;
		instance.itemSettings.PointedItemStyle.LineColor = System.Drawing.Color.FromArgb( 90,110,200 );
		// FillColor (170,180,255) is the same as the normal Style below. Only the borders and the
		// gradient show a hovered item apart.
		instance.itemSettings.PointedItemStyle.FillColor = System.Drawing.Color.FromArgb( 170,180,255 );
		// The gradient runs from (150,160,220) to (210,210,240) at 270.0f. It is the normal item
		// gradient with its red and green 10 lower at both ends (160→150, 220→210), so a hovered
		// item looks slightly darker with the same direction.
		instance.itemSettings.PointedItemStyle.Brush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 150,160,220 ), System.Drawing.Color.FromArgb( 210,210,240 ), 270.0f );
		// Header fonts match the body fonts in family and size and add FontStyle.Bold. The same
		// pairing appears in all four looks.
		instance.itemSettings.PointedItemStyle.HeaderFont = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f, System.Drawing.FontStyle.Bold );
		instance.itemSettings.PointedItemStyle.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
		instance.itemSettings.PointedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.PointedItemStyle.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.PointedItemStyle.HeaderTextShadowOffset = 2;
		instance.itemSettings.PointedItemStyle.HeaderTextLeftMargin = 0;
		instance.itemSettings.PointedItemStyle.HeaderTextTopMargin = 0;
		instance.itemSettings.PointedItemStyle.HeaderTextRightMargin = 0;
		instance.itemSettings.PointedItemStyle.HeaderTextBottomMargin = 0;
		instance.itemSettings.PointedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb( 130,140,255 );
		// All four header border widths are 0 in this look and the other three. The header border
		// colours beside them are stored but given no width here.
		instance.itemSettings.PointedItemStyle.HeaderBorderTopWidth = 0;
		instance.itemSettings.PointedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.PointedItemStyle.HeaderBorderLeftWidth = 0;
		instance.itemSettings.PointedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.PointedItemStyle.HeaderBorderBottomWidth = 0;
		instance.itemSettings.PointedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.PointedItemStyle.HeaderBorderRightWidth = 0;
		// Body text sits at TopLeft and header text at MiddleCenter in all four looks, and all
		// text and header margins are 0.
		instance.itemSettings.PointedItemStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// Plain and hovered items take a solid header in the system window colour, unlike the two
		// selected looks, which reuse their body gradient as the header.
		instance.itemSettings.PointedItemStyle.HeaderBrush = new IxvoTran.Drawing.SolidBrush( System.Drawing.SystemColors.Window );
		instance.itemSettings.PointedItemStyle.Image = null;
		// ImageIndex -2, a null Image, Center alignment and transparency 255 are the same in all
		// four looks, so images behave alike whatever the item's state.
		instance.itemSettings.PointedItemStyle.ImageIndex = -2;
		instance.itemSettings.PointedItemStyle.ImageAlignment = ImageAlignment.Center;
		instance.itemSettings.PointedItemStyle.ImageTransparency = 255;
		// The hovered-and-selected look follows the selected look. Its text is the same grey
		// (96,96,96) and its fill is the same (255,128,32), but its borders and gradient are
		// slightly darker.
		instance.itemSettings.PointedSelectedItemStyle.Font = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f );
		instance.itemSettings.PointedSelectedItemStyle.TextColor = System.Drawing.Color.FromArgb( 96,96,96 );
		instance.itemSettings.PointedSelectedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.PointedSelectedItemStyle.TextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.PointedSelectedItemStyle.TextShadowOffset = 2;
		instance.itemSettings.PointedSelectedItemStyle.TextAlignment = TextAlignment.TopLeft;
		instance.itemSettings.PointedSelectedItemStyle.TextLeftMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.TextTopMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.TextRightMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.TextBottomMargin = 0;
		// The border orange here is (240,80,0), against (255,96,0) on a selected item that is not
		// hovered. Its red drops 15 and its green drops 16, so the pointer darkens the outline a
		// little.
		instance.itemSettings.PointedSelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.BorderTopWidth = 1;
		instance.itemSettings.PointedSelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.BorderLeftWidth = 1;
		instance.itemSettings.PointedSelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.BorderBottomWidth = 1;
		instance.itemSettings.PointedSelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.BorderRightWidth = 1;
		instance.itemSettings.PointedSelectedItemStyle.LineColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.FillColor = System.Drawing.Color.FromArgb( 255,128,32 );
		// The gradient runs from (250,130,70) to (250,180,120) at 90.0f. Each end is a little
		// darker than the selected gradient (254,141,75)→(255,198,130), and the angle is the same.
		instance.itemSettings.PointedSelectedItemStyle.Brush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 250,130,70 ), System.Drawing.Color.FromArgb( 250,180,120 ), 90.0f );
		instance.itemSettings.PointedSelectedItemStyle.HeaderFont = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f, System.Drawing.FontStyle.Bold );
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb( 128,64,0 );
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextShadowOffset = 2;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextLeftMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextTopMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextRightMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextBottomMargin = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderTopWidth = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderLeftWidth = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderBottomWidth = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb( 240,80,0 );
		instance.itemSettings.PointedSelectedItemStyle.HeaderBorderRightWidth = 0;
		instance.itemSettings.PointedSelectedItemStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// As in SelectedItemStyle, the header brush repeats this look's own body gradient exactly.
		// Change the two together, or the header and body will no longer match.
		instance.itemSettings.PointedSelectedItemStyle.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 250,130,70 ), System.Drawing.Color.FromArgb( 250,180,120 ), 90.0f );
		instance.itemSettings.PointedSelectedItemStyle.Image = null;
		instance.itemSettings.PointedSelectedItemStyle.ImageIndex = -2;
		instance.itemSettings.PointedSelectedItemStyle.ImageAlignment = ImageAlignment.Center;
		instance.itemSettings.PointedSelectedItemStyle.ImageTransparency = 255;
		instance.itemSettings.ResizeBandSize = 5;
		// ScaleClocks is disabled here, and ShowClocks is set to its Default value near the end of
		// the method.
		instance.itemSettings.ScaleClocks = State.Disabled;
		// The selected look switches from the blue family to orange. Its text is a darker grey
		// (96,96,96) instead of Gray, and its borders and line are (255,96,0).
		instance.itemSettings.SelectedItemStyle.Font = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f );
		instance.itemSettings.SelectedItemStyle.TextColor = System.Drawing.Color.FromArgb( 96,96,96 );
		instance.itemSettings.SelectedItemStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.SelectedItemStyle.TextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.SelectedItemStyle.TextShadowOffset = 2;
		instance.itemSettings.SelectedItemStyle.TextAlignment = TextAlignment.TopLeft;
		instance.itemSettings.SelectedItemStyle.TextLeftMargin = 0;
		instance.itemSettings.SelectedItemStyle.TextTopMargin = 0;
		instance.itemSettings.SelectedItemStyle.TextRightMargin = 0;
		instance.itemSettings.SelectedItemStyle.TextBottomMargin = 0;
		instance.itemSettings.SelectedItemStyle.BorderTopColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.BorderTopWidth = 1;
		instance.itemSettings.SelectedItemStyle.BorderLeftColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.BorderLeftWidth = 1;
		instance.itemSettings.SelectedItemStyle.BorderBottomColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.BorderBottomWidth = 1;
		instance.itemSettings.SelectedItemStyle.BorderRightColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.BorderRightWidth = 1;
		instance.itemSettings.SelectedItemStyle.LineColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.FillColor = System.Drawing.Color.FromArgb( 255,128,32 );
		// This gradient, (254,141,75)→(255,198,130) at 90.0f, is the brightest orange of the item
		// looks. It is also used for the body, the header and every pressed control brush.
		instance.itemSettings.SelectedItemStyle.Brush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 254,141,75 ), System.Drawing.Color.FromArgb( 255,198,130 ), 90.0f );
		instance.itemSettings.SelectedItemStyle.HeaderFont = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f, System.Drawing.FontStyle.Bold );
		instance.itemSettings.SelectedItemStyle.HeaderTextColor = System.Drawing.Color.FromArgb( 128,64,0 );
		instance.itemSettings.SelectedItemStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.SelectedItemStyle.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.SelectedItemStyle.HeaderTextShadowOffset = 2;
		instance.itemSettings.SelectedItemStyle.HeaderTextLeftMargin = 0;
		instance.itemSettings.SelectedItemStyle.HeaderTextTopMargin = 0;
		instance.itemSettings.SelectedItemStyle.HeaderTextRightMargin = 0;
		instance.itemSettings.SelectedItemStyle.HeaderTextBottomMargin = 0;
		instance.itemSettings.SelectedItemStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.HeaderBorderTopWidth = 0;
		instance.itemSettings.SelectedItemStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.HeaderBorderLeftWidth = 0;
		instance.itemSettings.SelectedItemStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.HeaderBorderBottomWidth = 0;
		instance.itemSettings.SelectedItemStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb( 255,96,0 );
		instance.itemSettings.SelectedItemStyle.HeaderBorderRightWidth = 0;
		instance.itemSettings.SelectedItemStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// The header brush repeats the body brush so a selected item's header and body blend
		// together. These are also the pressed-button colours in InitializeWindows2003ControlStyle.
		instance.itemSettings.SelectedItemStyle.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 254,141,75 ), System.Drawing.Color.FromArgb( 255,198,130 ), 90.0f );
		instance.itemSettings.SelectedItemStyle.Image = null;
		instance.itemSettings.SelectedItemStyle.ImageIndex = -2;
		instance.itemSettings.SelectedItemStyle.ImageAlignment = ImageAlignment.Center;
		instance.itemSettings.SelectedItemStyle.ImageTransparency = 255;
		// FromArgb with four arguments takes alpha first, so the item shadow is black at alpha 40
		// of 255. It is drawn 2 pixels offset with the Fading style.
		instance.itemSettings.ShadowColor = System.Drawing.Color.FromArgb( 40,0,0,0 );
		instance.itemSettings.ShadowOffset = 2;
		instance.itemSettings.ShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance.itemSettings.ShowContinuationArrows = State.Enabled;
		instance.itemSettings.ShowMoreItemsCue = State.Enabled;
		// Size 16 and Spacing 2 are set together. Any layout that stacks items would step by both,
		// for example 16 + 2 = 18 per item if they are simply added.
		instance.itemSettings.Size = 16;
		instance.itemSettings.Spacing = 2;
		// The plain item look sets the base values the other three vary. It has Gray text,
		// (130,140,255) borders and line, (170,180,255) fill, and a (160,170,220)→(220,220,240)
		// gradient at 270.0f.
		instance.itemSettings.Style.Font = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f );
		instance.itemSettings.Style.TextColor = System.Drawing.Color.Gray;
		instance.itemSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.Style.TextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.Style.TextShadowOffset = 2;
		instance.itemSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance.itemSettings.Style.TextLeftMargin = 0;
		instance.itemSettings.Style.TextTopMargin = 0;
		instance.itemSettings.Style.TextRightMargin = 0;
		instance.itemSettings.Style.TextBottomMargin = 0;
		instance.itemSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.BorderTopWidth = 1;
		instance.itemSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.BorderLeftWidth = 1;
		instance.itemSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.BorderBottomWidth = 1;
		instance.itemSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.BorderRightWidth = 1;
		instance.itemSettings.Style.LineColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.FillColor = System.Drawing.Color.FromArgb( 170,180,255 );
		// The 270.0f angle here and in the hovered look differs from the 90.0f used by both
		// selected looks. Blue items and orange items therefore run their gradients at opposite
		// angles.
		instance.itemSettings.Style.Brush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 160,170,220 ), System.Drawing.Color.FromArgb( 220,220,240 ), 270.0f );
		instance.itemSettings.Style.HeaderFont = new System.Drawing.Font( StringResources.GetString( 35642 ), 8.0f, System.Drawing.FontStyle.Bold );
		instance.itemSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
		instance.itemSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.itemSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.itemSettings.Style.HeaderTextShadowOffset = 2;
		instance.itemSettings.Style.HeaderTextLeftMargin = 0;
		instance.itemSettings.Style.HeaderTextTopMargin = 0;
		instance.itemSettings.Style.HeaderTextRightMargin = 0;
		instance.itemSettings.Style.HeaderTextBottomMargin = 0;
		instance.itemSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.HeaderBorderTopWidth = 0;
		instance.itemSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.HeaderBorderLeftWidth = 0;
		instance.itemSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.HeaderBorderBottomWidth = 0;
		instance.itemSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb( 130,140,255 );
		instance.itemSettings.Style.HeaderBorderRightWidth = 0;
		instance.itemSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// Plain items get a solid header in SystemColors.Window, which takes its colour from the
		// system palette and not from a fixed value.
		instance.itemSettings.Style.HeaderBrush = new IxvoTran.Drawing.SolidBrush( System.Drawing.SystemColors.Window );
		instance.itemSettings.Style.Image = null;
		instance.itemSettings.Style.ImageIndex = -2;
		instance.itemSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance.itemSettings.Style.ImageTransparency = 255;
		// The icon flags for recurrence, recurrence exceptions and reminders are all enabled,
		// while extended styles and styled text stay disabled.
		instance.itemSettings.ShowClocks = ShowClocks.Default;
		instance.itemSettings.ShowRecurrenceExceptionIcons = State.Enabled;
		instance.itemSettings.ShowRecurrenceIcons = State.Enabled;
		instance.itemSettings.ShowReminderIcons = State.Enabled;
		instance.itemSettings.UseExtendedStyles = State.Disabled;
		instance.itemSettings.UseStyledText = State.Disabled;
		
	}

	/// <summary>
	/// Sets plain fields on instance and builds defaultStyle from a fresh Style. Unlike the item
	/// looks, defaultStyle sets no fonts, margins, border widths or images, so those keep whatever
	/// Style provides.
	/// </summary>
	private static void InitializeWindows2003Styles()
	{
		// Selection drawing is set to None here, while the selected-item look comes from
		// SelectedItemStyle in InitializeWindows2003ItemSettings.
		instance.selectionStyle = SelectionStyle.None;
		// itemsVisibleState repeats the ItemsVisible value already set on itemSettings. The two
		// are separate fields, so changing one does not change the other.
		instance.itemsVisibleState = State.Enabled;
		// A new Style replaces any earlier defaultStyle, so the property lines below start from
		// Style's own defaults.
		instance.defaultStyle = new Style();
		instance.defaultStyle.TextColor = System.Drawing.Color.White;
		instance.defaultStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.defaultStyle.TextShadowColor = System.Drawing.Color.Black;
		instance.defaultStyle.TextShadowOffset = 2;
		// All four body borders and all four header borders are SteelBlue. LineColor and FillColor
		// are a dark navy (10,36,106) instead.
		instance.defaultStyle.BorderTopColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.BorderLeftColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.BorderBottomColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.BorderRightColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.LineColor = System.Drawing.Color.FromArgb( 10,36,106 );
		instance.defaultStyle.FillColor = System.Drawing.Color.FromArgb( 10,36,106 );
		// With four arguments alpha comes first, so this brush is pure blue at alpha 40 of 255.
		// Whatever lies behind it shows through strongly.
		instance.defaultStyle.Brush = new IxvoTran.Drawing.SolidBrush( System.Drawing.Color.FromArgb( 40,0,0,255 ) );
		instance.defaultStyle.HeaderBorderTopColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.HeaderBorderLeftColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.HeaderBorderBottomColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.HeaderBorderRightColor = System.Drawing.Color.SteelBlue;
		instance.defaultStyle.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
		instance.defaultStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
		instance.defaultStyle.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.defaultStyle.HeaderTextShadowOffset = 2;
		// The header brush is a separate SolidBrush with the same translucent blue as the body
		// brush. Changing one does not change the other.
		instance.defaultStyle.HeaderBrush = new IxvoTran.Drawing.SolidBrush( System.Drawing.Color.FromArgb( 40,0,0,255 ) );

		// The secondary state is enabled and the tertiary state is disabled. Both are plain State
		// fields on instance, with nothing else set here.
		instance.secondaryState = State.Enabled;
		instance.tertiaryState = State.Disabled;
	}

	/// <summary>
	/// Builds the control look for buttons and both scroll bars from three shared gradient pairs.
	/// The normal pair is (220,220,240)→(135,140,200), the hover pair is
	/// (255,243,201)→(255,210,150), and the pressed pair is the selected-item orange.
	/// </summary>
	private static void InitializeWindows2003ControlStyle()
	{
		// The appearance is set to Custom before controlStyle is filled in. The two fields are
		// assigned separately, so this order has no effect within the method.
		instance.controlAppearance = ControlAppearance.Custom;
		instance.controlStyle = new ControlStyle( null );
		// The button and the horizontal scroll bar use identical brushes at 90.0f. The vertical
		// scroll bar reuses the same colours at 0.0f, so only the angle argument differs between
		// the two bars.
		instance.controlStyle.ButtonFillBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 220,220,240 ), System.Drawing.Color.FromArgb( 135,140,200 ), 90.0f );
		// The Over brushes are the only place the pale yellow-to-orange pair is used. All three
		// control kinds share it, so a change here should be copied to the other two.
		instance.controlStyle.ButtonFillBrushOver = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 255,243,201 ), System.Drawing.Color.FromArgb( 255,210,150 ), 90.0f );
		instance.controlStyle.ButtonFillBrushDown = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 254,141,75 ), System.Drawing.Color.FromArgb( 255,198,130 ), 90.0f );
		// One border colour (110,120,220) is shared by the button and both scroll bars. It lies
		// between the hovered-item border (90,110,200) and the plain-item border (130,140,255).
		instance.controlStyle.ButtonBorderColor = System.Drawing.Color.FromArgb( 110,120,220 );
		instance.controlStyle.HScrollBarFillBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 220,220,240 ), System.Drawing.Color.FromArgb( 135,140,200 ), 90.0f );
		instance.controlStyle.HScrollBarFillBrushOver = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 255,243,201 ), System.Drawing.Color.FromArgb( 255,210,150 ), 90.0f );
		instance.controlStyle.HScrollBarFillBrushDown = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 254,141,75 ), System.Drawing.Color.FromArgb( 255,198,130 ), 90.0f );
		// Each scroll bar gets a light track brush (241,242,249) and a darker one (182,183,198).
		// The horizontal and vertical bars use the same pair.
		instance.controlStyle.HScrollBarBackBrush = new IxvoTran.Drawing.SolidBrush( System.Drawing.Color.FromArgb( 241,242,249 ) );
		instance.controlStyle.HScrollBarBackBrushDark = new IxvoTran.Drawing.SolidBrush( System.Drawing.Color.FromArgb( 182,183,198 ) );
		instance.controlStyle.HScrollBarBorderColor = System.Drawing.Color.FromArgb( 110,120,220 );
		instance.controlStyle.VScrollBarFillBrush = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 220,220,240 ), System.Drawing.Color.FromArgb( 135,140,200 ), 0.0f );
		instance.controlStyle.VScrollBarFillBrushOver = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 255,243,201 ), System.Drawing.Color.FromArgb( 255,210,150 ), 0.0f );
		instance.controlStyle.VScrollBarFillBrushDown = new IxvoTran.Drawing.LinearGradientBrush(System.Drawing.Color.FromArgb( 254,141,75 ), System.Drawing.Color.FromArgb( 255,198,130 ), 0.0f );
		instance.controlStyle.VScrollBarBackBrush = new IxvoTran.Drawing.SolidBrush( System.Drawing.Color.FromArgb( 241,242,249 ) );
		instance.controlStyle.VScrollBarBackBrushDark = new IxvoTran.Drawing.SolidBrush( System.Drawing.Color.FromArgb( 182,183,198 ) );
		instance.controlStyle.VScrollBarBorderColor = System.Drawing.Color.FromArgb( 110,120,220 );
		// SystemInformation gives the current system scroll bar sizes. The bars take the system's
		// width and height as they are when this method runs, not a fixed number.
		instance.controlStyle.VScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
		instance.controlStyle.HScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
	}
	#endregion Initialize theme

	/// <summary>
	/// Each call builds a new BlackTheme and stores it in instance, replacing the previous one.
	/// Code that kept a reference to the old object still sees that old object.
	/// </summary>
	private static void InitializeWindows2003Theme()
	{
		// Every Initialize method below writes through instance, so the theme object has to exist before
		// any of them runs.
		instance = new BlackTheme();
		InitializeWindows2003MonthSettings();
		InitializeWindows2003MonthRangeSettings();
		InitializeWindows2003ListViewSettings();
		InitializeWindows2003WeekRangeSettings();
		InitializeWindows2003TimetableSettings();
		InitializeWindows2003ResourceViewSettings();
		// These last three calls replace itemSettings, defaultStyle and controlStyle with new
		// objects. Anything an earlier Initialize step wrote into those objects is discarded,
		// so these calls must stay at the end.
		InitializeWindows2003ItemSettings();
		InitializeWindows2003Styles();
		InitializeWindows2003ControlStyle();
	}
}
