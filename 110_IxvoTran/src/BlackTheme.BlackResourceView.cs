/*
 * Fills in the black theme's resource-view look and behaviour by building a new
 * ResourceViewSettings on the shared instance5 object and setting its properties one by one to
 * fixed values. The body cell Style comes first, then WeekendStyle, then the timeline count and
 * the bottom, middle and top timeline blocks, and last the layout, grid, snapping and row-header
 * options. Font family names, date formats, time spans and serialized brushes are read from
 * StringResources by numeric id. Brushes are rebuilt through GraphicObject.Deserialize. Nothing is
 * computed from input, so what the method leaves behind is just the data written here.
 */
using System;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Brush = IxvoTran.Drawing.Brush;

internal sealed partial class BlackTheme: Theme
{
	/// <summary>
	/// Static and parameterless, so it works only through side effects on instance5, which must
	/// therefore be reachable from a static context. There is no try/catch. If a resource lookup, a
	/// TimeSpan.Parse or a brush cast throws, the exception leaves the method, and
	/// instance5.resourceViewSettings keeps the new object with only the properties set before the
	/// failure.
	/// </summary>
	private static void InitializeBlackResourceViewSettings(){
		// Has to run before every other line, because each later line writes into the object
		// created here. Calling the method again swaps in a fresh object, so changes made to the
		// previous settings object no longer show through instance5.
		instance5.resourceViewSettings = new ResourceViewSettings(null);
		// Every Font in this method takes its family from the same resource id, so editing that
		// one string changes the typeface everywhere. Only sizes differ: 8.25 for cell text, 9 for
		// most headers and 11.25 for the middle and top timeline headers.
		instance5.resourceViewSettings.Style.Font = new Font(StringResources.GetString(27154), 8.250000f, FontStyle.Regular);
		// FromArgb takes alpha first. Here (255, 201, 201, 201) is an opaque light grey, drawn
		// against the near-black fill (26, 26, 26) set further down.
		instance5.resourceViewSettings.Style.TextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.resourceViewSettings.Style.TextShadowStyle = ShadowStyle.None;
		// Alpha 40 out of 255 gives a shadow about 16% opaque. The colour and offset are stored
		// even though the style just above is None. The same 40/offset-1 pair is repeated for
		// every text and header shadow in this method.
		instance5.resourceViewSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.Style.TextShadowOffset = 1;
		instance5.resourceViewSettings.Style.TextAlignment = TextAlignment.TopLeft;
		// All four text margins are zero here and in every other style block below, so text starts
		// right at the cell edges given by the alignment.
		instance5.resourceViewSettings.Style.TextLeftMargin = 0;
		instance5.resourceViewSettings.Style.TextTopMargin = 0;
		instance5.resourceViewSettings.Style.TextRightMargin = 0;
		instance5.resourceViewSettings.Style.TextBottomMargin = 0;
		// Body borders use grey 212 at width 1 on all four sides. The same four-sided pattern is
		// repeated in every style's body part below; only header borders vary.
		instance5.resourceViewSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.BorderTopWidth = 1;
		instance5.resourceViewSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.BorderLeftWidth = 1;
		instance5.resourceViewSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.BorderBottomWidth = 1;
		instance5.resourceViewSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.BorderRightWidth = 1;
		instance5.resourceViewSettings.Style.LineColor = Color.FromArgb(255, 201, 201, 201);
		// The plain cell fill is (26, 26, 26), while the weekend style and all three timelines use
		// the slightly lighter (40, 40, 40).
		instance5.resourceViewSettings.Style.FillColor = Color.FromArgb(255, 26, 26, 26);
		// The explicit cast throws InvalidCastException if the deserialized object is not a Brush.
		// A null result passes the cast and is stored as null. Id 27140 is used only here.
		instance5.resourceViewSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27140));
		// Header text is one step larger than cell text, 9 against 8.25, and uses MiddleLeft
		// alignment instead of TopLeft.
		instance5.resourceViewSettings.Style.HeaderFont = new Font(StringResources.GetString(27154), 9.000000f, FontStyle.Regular);
		instance5.resourceViewSettings.Style.HeaderTextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.resourceViewSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.Style.HeaderTextShadowOffset = 1;
		instance5.resourceViewSettings.Style.HeaderTextLeftMargin = 0;
		instance5.resourceViewSettings.Style.HeaderTextTopMargin = 0;
		instance5.resourceViewSettings.Style.HeaderTextRightMargin = 0;
		instance5.resourceViewSettings.Style.HeaderTextBottomMargin = 0;
		// The normal header draws borders only on its left and bottom, at width 1. Top and right
		// are width 0, yet their colours are still set, so raising a width alone is enough to make
		// that side appear in grey 212.
		instance5.resourceViewSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.HeaderBorderTopWidth = 0;
		instance5.resourceViewSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.HeaderBorderLeftWidth = 1;
		instance5.resourceViewSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.HeaderBorderBottomWidth = 1;
		instance5.resourceViewSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.Style.HeaderBorderRightWidth = 0;
		instance5.resourceViewSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		// Id 27195 is also used for every timeline header brush and for the bottom and top
		// timeline body brushes, so changing that resource affects most header areas at once.
		instance5.resourceViewSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27195));
		instance5.resourceViewSettings.Style.Image = null;
		// -1 is never a valid zero-based index, so together with the null Image set just above, no
		// picture is chosen for this style. The same trio of image settings is repeated in every
		// style block.
		instance5.resourceViewSettings.Style.ImageIndex = -1;
		instance5.resourceViewSettings.Style.ImageTransparency = 255;
		instance5.resourceViewSettings.Style.ImageAlignment = ImageAlignment.Center;
		// WeekendStyle sets the same property list in the same order as Style. Only the colours,
		// the two brushes and the header borders differ, so comparing the two blocks line by line
		// shows exactly how weekend cells are set apart.
		instance5.resourceViewSettings.WeekendStyle.Font = new Font(StringResources.GetString(27154), 8.250000f, FontStyle.Regular);
		// Weekend text and lines use the bluish grey (176, 195, 207) instead of the neutral 201
		// grey of normal cells.
		instance5.resourceViewSettings.WeekendStyle.TextColor = Color.FromArgb(255, 176, 195, 207);
		instance5.resourceViewSettings.WeekendStyle.TextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.WeekendStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.WeekendStyle.TextShadowOffset = 1;
		instance5.resourceViewSettings.WeekendStyle.TextAlignment = TextAlignment.TopLeft;
		instance5.resourceViewSettings.WeekendStyle.TextLeftMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.TextTopMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.TextRightMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.TextBottomMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.BorderTopWidth = 1;
		instance5.resourceViewSettings.WeekendStyle.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.BorderLeftWidth = 1;
		instance5.resourceViewSettings.WeekendStyle.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.BorderBottomWidth = 1;
		instance5.resourceViewSettings.WeekendStyle.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.BorderRightWidth = 1;
		instance5.resourceViewSettings.WeekendStyle.LineColor = Color.FromArgb(255, 176, 195, 207);
		// Weekend fill (40, 40, 40) is lighter than the normal fill of 26, so weekend columns
		// stand out slightly against the dark background.
		instance5.resourceViewSettings.WeekendStyle.FillColor = Color.FromArgb(255, 40, 40, 40);
		// Id 27183 appears nowhere else in this method, so it affects only the weekend body brush.
		instance5.resourceViewSettings.WeekendStyle.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27183));
		instance5.resourceViewSettings.WeekendStyle.HeaderFont = new Font(StringResources.GetString(27154), 9.000000f, FontStyle.Regular);
		instance5.resourceViewSettings.WeekendStyle.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
		instance5.resourceViewSettings.WeekendStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.WeekendStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.WeekendStyle.HeaderTextShadowOffset = 1;
		instance5.resourceViewSettings.WeekendStyle.HeaderTextLeftMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderTextTopMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderTextRightMargin = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderTextBottomMargin = 0;
		// All four weekend header border widths are 0, unlike the normal header's left and bottom
		// width of 1. The colours are still filled in as grey 212.
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderTopWidth = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderLeftWidth = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderBottomWidth = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.WeekendStyle.HeaderBorderRightWidth = 0;
		instance5.resourceViewSettings.WeekendStyle.HeaderTextAlignment = TextAlignment.MiddleLeft;
		// Id 38377 is shared with the middle timeline's body brush further down.
		instance5.resourceViewSettings.WeekendStyle.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(38377));
		instance5.resourceViewSettings.WeekendStyle.Image = null;
		instance5.resourceViewSettings.WeekendStyle.ImageIndex = -1;
		instance5.resourceViewSettings.WeekendStyle.ImageTransparency = 255;
		instance5.resourceViewSettings.WeekendStyle.ImageAlignment = ImageAlignment.Center;
		// Lanes is the chosen view style. The Timelines count of 3 matches the three timeline
		// blocks (bottom, middle, top) configured next.
		instance5.resourceViewSettings.ViewStyle = ResourceViewStyle.Lanes;
		instance5.resourceViewSettings.Timelines = 3;
		instance5.resourceViewSettings.TimelineScale = 100;
		// The bottom timeline style copies the normal style's layout but uses grey 190 for text
		// and lines and the 40 fill. Its body brush and header brush both come from id 27195.
		instance5.resourceViewSettings.BottomTimelineSettings.Style.Font = new Font(StringResources.GetString(27154), 8.250000f, FontStyle.Regular);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextShadowOffset = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextLeftMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextTopMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextRightMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.TextBottomMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderTopWidth = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftWidth = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomWidth = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.BorderRightWidth = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.LineColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.FillColor = Color.FromArgb(255, 40, 40, 40);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27195));
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(27154), 9.000000f, FontStyle.Regular);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextTopMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextRightMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// All four header border widths on the bottom timeline are 0. The middle and top timelines
		// differ only by a bottom header border of width 2.
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth = 0;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27195));
		instance5.resourceViewSettings.BottomTimelineSettings.Style.Image = null;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.ImageIndex = -1;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.ImageTransparency = 255;
		instance5.resourceViewSettings.BottomTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
		// Unit and UnitCount go together: Day with 1 here, Month with 1 in the middle and Year
		// with 1 on top, so the three rows run from finest to coarsest. Changing a unit does not
		// change its Format id, which is set on its own line.
		instance5.resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Day;
		instance5.resourceViewSettings.BottomTimelineSettings.UnitCount = 1;
		instance5.resourceViewSettings.BottomTimelineSettings.Format = StringResources.GetString(38334);
		// Size and TickSize are both 28, and the middle and top timelines repeat that pair, so the
		// three Size values add up to 84.
		instance5.resourceViewSettings.BottomTimelineSettings.Size = 28;
		instance5.resourceViewSettings.BottomTimelineSettings.ShowTicks = State.Enabled;
		instance5.resourceViewSettings.BottomTimelineSettings.TickSize = 28;
		instance5.resourceViewSettings.BottomTimelineSettings.SpanTexts = State.Disabled;
		instance5.resourceViewSettings.BottomTimelineSettings.SpanCellCount = 0;
		// ShowCurrentTime is Disabled on all three timelines, while their NowColor is still set to
		// opaque red (255, 255, 0, 0).
		instance5.resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = State.Disabled;
		instance5.resourceViewSettings.BottomTimelineSettings.NowColor = Color.FromArgb(255, 255, 0, 0);
		// The bottom timeline's NowFillColor is an opaque peach (255, 224, 192). The middle uses
		// alpha 0 and the top an opaque (255, 192, 203), so the three fills are not alike.
		instance5.resourceViewSettings.BottomTimelineSettings.NowFillColor = Color.FromArgb(255, 255, 224, 192);
		// The middle timeline matches the bottom one except for its body brush (id 38377), its
		// 11.25 header font, its bottom header border of width 2, its Month unit, its format id
		// and its transparent NowFillColor.
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.Font = new Font(StringResources.GetString(27154), 8.250000f, FontStyle.Regular);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowOffset = 1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextLeftMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextTopMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextRightMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.TextBottomMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopWidth = 1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftWidth = 1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomWidth = 1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightWidth = 1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.LineColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.FillColor = Color.FromArgb(255, 40, 40, 40);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(38377));
		// 11.25 is the 9-point header size plus 2.25. Only the middle and top timeline headers use
		// this larger size.
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(27154), 11.250000f, FontStyle.Regular);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset = 1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		// Width 2 on the bottom header edge is the only border wider than 1 in the method, and it
		// appears only on the middle and top timelines.
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth = 2;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27195));
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.Image = null;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.ImageIndex = -1;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.ImageTransparency = 255;
		instance5.resourceViewSettings.MiddleTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance5.resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
		instance5.resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
		// The format id differs per timeline (38334 for days, 38237 here, 38243 for years), so
		// each row's text can be changed on its own.
		instance5.resourceViewSettings.MiddleTimelineSettings.Format = StringResources.GetString(38237);
		instance5.resourceViewSettings.MiddleTimelineSettings.Size = 28;
		instance5.resourceViewSettings.MiddleTimelineSettings.ShowTicks = State.Enabled;
		instance5.resourceViewSettings.MiddleTimelineSettings.TickSize = 28;
		instance5.resourceViewSettings.MiddleTimelineSettings.SpanTexts = State.Disabled;
		instance5.resourceViewSettings.MiddleTimelineSettings.SpanCellCount = 0;
		instance5.resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = State.Disabled;
		instance5.resourceViewSettings.MiddleTimelineSettings.NowColor = Color.FromArgb(255, 255, 0, 0);
		// With alpha 0 the colour is fully transparent whatever its RGB parts are, so the 255,
		// 255, 255 here has no visible effect.
		instance5.resourceViewSettings.MiddleTimelineSettings.NowFillColor = Color.FromArgb(0, 255, 255, 255);
		// The top timeline mirrors the middle one except for its Year unit, its format id, its
		// body brush id 27195 and its pink NowFillColor.
		instance5.resourceViewSettings.TopTimelineSettings.Style.Font = new Font(StringResources.GetString(27154), 8.250000f, FontStyle.Regular);
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextShadowOffset = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextLeftMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextTopMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextRightMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.TextBottomMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderTopWidth = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderLeftWidth = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderBottomWidth = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.BorderRightWidth = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.LineColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.TopTimelineSettings.Style.FillColor = Color.FromArgb(255, 40, 40, 40);
		instance5.resourceViewSettings.TopTimelineSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27195));
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(27154), 11.250000f, FontStyle.Regular);
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowOffset = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextLeftMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextTopMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextRightMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextBottomMargin = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopWidth = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		// Same width-2 bottom header border as the middle timeline. Keep the two equal if the
		// stacked headers should look uniform.
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth = 2;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightWidth = 0;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance5.resourceViewSettings.TopTimelineSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(27195));
		instance5.resourceViewSettings.TopTimelineSettings.Style.Image = null;
		instance5.resourceViewSettings.TopTimelineSettings.Style.ImageIndex = -1;
		instance5.resourceViewSettings.TopTimelineSettings.Style.ImageTransparency = 255;
		instance5.resourceViewSettings.TopTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance5.resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
		instance5.resourceViewSettings.TopTimelineSettings.UnitCount = 1;
		instance5.resourceViewSettings.TopTimelineSettings.Format = StringResources.GetString(38243);
		instance5.resourceViewSettings.TopTimelineSettings.Size = 28;
		instance5.resourceViewSettings.TopTimelineSettings.ShowTicks = State.Enabled;
		instance5.resourceViewSettings.TopTimelineSettings.TickSize = 28;
		instance5.resourceViewSettings.TopTimelineSettings.SpanTexts = State.Disabled;
		instance5.resourceViewSettings.TopTimelineSettings.SpanCellCount = 0;
		instance5.resourceViewSettings.TopTimelineSettings.ShowCurrentTime = State.Disabled;
		instance5.resourceViewSettings.TopTimelineSettings.NowColor = Color.FromArgb(255, 255, 0, 0);
		instance5.resourceViewSettings.TopTimelineSettings.NowFillColor = Color.FromArgb(255, 255, 192, 203);
		// TimeSpan.Parse throws FormatException or OverflowException when the resource text is not
		// a valid time span. Id 38160 also feeds VisibleEndTime below, so editing that resource
		// changes both the scroll step and the visible end.
		instance5.resourceViewSettings.ScrollStep = System.TimeSpan.Parse(StringResources.GetString(38160));
		instance5.resourceViewSettings.HeaderSpacing = -1;
		// LaneSize 26 stays above MinRowSize 20 and MinItemSize 15 set further down. If the lane
		// size is lowered, compare it against those two minimums.
		instance5.resourceViewSettings.LaneSize = 26;
		instance5.resourceViewSettings.GroupRowHeader = State.Enabled;
		// The row header width of 100 is fixed here, and resizing and moving row headers are both
		// set to Disabled further down.
		instance5.resourceViewSettings.RowHeaderSize = 100;
		instance5.resourceViewSettings.ExpandableRows = State.Enabled;
		// Rows are expandable, but ExpandActiveItemOn is None, so no item action is tied to
		// expansion in these settings.
		instance5.resourceViewSettings.ExpandActiveItemOn = ItemAction.None;
		// Both the outer and the inner grid use dotted lines. They are set separately, so each can
		// be changed without affecting the other.
		instance5.resourceViewSettings.GridStyle = LineStyle.Dotted;
		instance5.resourceViewSettings.InnerGridStyle = LineStyle.Dotted;
		// Exact is paired with a MinResourceLength of 50. Both are plain numbers here and are not
		// checked against each other.
		instance5.resourceViewSettings.ResourceLengthMethod = ResourceLengthMethod.Exact;
		instance5.resourceViewSettings.MinResourceLength = 50;
		instance5.resourceViewSettings.VisibleRows = 1;
		instance5.resourceViewSettings.MinRowSize = 20;
		instance5.resourceViewSettings.MinItemSize = 15;
		instance5.resourceViewSettings.MaxItemSize = 0;
		// The snap setting of Day with count 1 matches the bottom timeline's Day with UnitCount 1.
		// If one is changed, change the other too to keep them equal.
		instance5.resourceViewSettings.SnapUnit = TimeUnit.Day;
		instance5.resourceViewSettings.SnapUnitCount = 1;
		// Sub-ticks are Disabled, but SubTickSize is still set to 4, so enabling them needs only
		// the flag.
		instance5.resourceViewSettings.ShowSubTicks = State.Disabled;
		instance5.resourceViewSettings.SubTickSize = 4;
		instance5.resourceViewSettings.ShowResourceDuration = State.Enabled;
		instance5.resourceViewSettings.ResourceResizeMethod = ResourceResizeMethod.ItemBounds;
		// The header shadow uses alpha 100 (about 39% opaque) and offset 3, heavier than the alpha
		// 40, offset 1 text shadows above. Its style is None, like every shadow here.
		instance5.resourceViewSettings.HeaderShadowStyle = ShadowStyle.None;
		instance5.resourceViewSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance5.resourceViewSettings.HeaderShadowOffset = 3;
		instance5.resourceViewSettings.ShowPaddingDates = State.Enabled;
		// None hides no weekday, so all seven days are shown. ShowPaddingDates just above is
		// Enabled.
		instance5.resourceViewSettings.HiddenDays = DaysOfWeek.None;
		// The start comes from id 38157 and the end from 38160, which is the same resource as
		// ScrollStep. Both parses throw on malformed text, the same way as the ScrollStep parse.
		instance5.resourceViewSettings.VisibleStartTime = System.TimeSpan.Parse(StringResources.GetString(38157));
		instance5.resourceViewSettings.VisibleEndTime = System.TimeSpan.Parse(StringResources.GetString(38160));
		instance5.resourceViewSettings.CellOffset = 0.000000f;
		// The row title format flag is Disabled, yet RowTitleFormat is still filled from id 38204
		// on the last line.
		instance5.resourceViewSettings.EnableRowTitleFormat = State.Disabled;
		instance5.resourceViewSettings.AllowResizeRowHeaders = State.Disabled;
		instance5.resourceViewSettings.AllowMoveRowHeaders = State.Disabled;
		// EnableCollisions is Enabled in this theme, next to the disabled row-header resize and
		// move options.
		instance5.resourceViewSettings.EnableCollisions = State.Enabled;
		// This is the last assignment. After it returns, every property named in this method holds
		// the black theme's value on the new settings object.
		instance5.resourceViewSettings.RowTitleFormat = StringResources.GetString(38204);
	}	
}
