/*
 * Builds the resource view settings of a dark theme in one static method: it puts a new
 * ResourceViewSettings object on instance6 and then assigns its values one by one. The values come
 * in a fixed order: the ordinary cell Style, the WeekendStyle, three timeline settings objects
 * (bottom, middle, top), and then the view-wide layout, row, snapping, time-range and collision
 * options. Font family names, serialized brushes, date formats and time spans are not written as
 * literals. They are fetched by numeric key from StringResources, so their actual values live in
 * that resource table. The method needs instance6 to exist when it runs, because every line writes
 * through it.
 */
using System;
using System.Text;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

	sealed partial class BlackTheme : Theme
	{
		/// <summary>
		/// Static and parameterless, so it works only through the shared instance6 member and
		/// returns nothing. Its whole effect is the state it leaves in
		/// instance6.resourceViewSettings. A second call replaces the whole settings object with a
		/// fresh one and applies the same values again, so anything that other code wrote into the
		/// old object is no longer reachable through instance6.
		/// </summary>
		private static void InitializeDarkResourceViewSettings()
		{
		// Must stay first, because every later line writes into the object created here. Moving
		// this line down would throw away all values assigned before it.
		instance6 .resourceViewSettings=new ResourceViewSettings(null);
		// Every Font in this method takes its family name from resource 33571, and only the point
		// size varies: 8.25 for body text, 9.0 for ordinary headers and 11.25 for the middle and
		// top timeline headers. Each assignment creates its own Font object, so no two styles
		// share a Font instance.
		instance6.resourceViewSettings.Style.Font=new Font(StringResources.GetString( 33571),(System.Single)( 8.25F));
		// Text, line and header text colors in every style of this method use the same opaque
		// value, alpha 255 with RGB 176,195,207. Changing the theme's text tone therefore means
		// editing each of these lines, since no shared constant holds it.
		instance6.resourceViewSettings.Style.TextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.Style.TextShadowStyle=ShadowStyle. None;
		// Alpha 40 out of 255 makes this shadow color about 16 percent opaque (40 / 255 ≈ 0.157).
		// It is assigned even though the shadow style just above is None, and the offset of 1
		// follows the same pattern.
		instance6.resourceViewSettings.Style.TextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.Style.TextShadowOffset=1;
		// Text alignment is TopLeft for body text in every style here. All four text margins, and
		// all four header text margins, are 0 in every style of the method.
		instance6.resourceViewSettings.Style.TextAlignment=IxvoTran.Drawing.TextAlignment.TopLeft;
		instance6.resourceViewSettings.Style.TextLeftMargin=0;
		instance6.resourceViewSettings.Style.TextTopMargin=0;
		instance6.resourceViewSettings.Style.TextRightMargin=0;
		instance6.resourceViewSettings.Style.TextBottomMargin=0;
		// Border colors are opaque RGB 212,212,212 in every style of this method, so sections
		// differ only in border widths. For the cell body, all four edges get width 1.
		instance6.resourceViewSettings.Style.BorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.BorderTopWidth=1;
		instance6.resourceViewSettings.Style.BorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.BorderLeftWidth=1;
		instance6.resourceViewSettings.Style.BorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.BorderBottomWidth=1;
		instance6.resourceViewSettings.Style.BorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.BorderRightWidth=1;
		instance6.resourceViewSettings.Style.LineColor=Color.FromArgb( 255,176,195,207);
		// Ordinary cells fill with RGB 69,74,84, and all three timeline styles reuse this value.
		// The weekend style below uses 80,86,98, which is lighter by 11, 12 and 14 on the red,
		// green and blue channels.
		instance6.resourceViewSettings.Style.FillColor=Color.FromArgb( 255,69,74,84);
		// Brushes are not built in code; each one is deserialized from a string resource. The as
		// cast yields null instead of throwing when the deserialized object is not a Brush, so a
		// resource of the wrong kind leaves this property null. Key 33487 appears only on this
		// line.
		instance6.resourceViewSettings.Style.Brush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33487)) as IxvoTran.Drawing.Brush;
		// Header text uses the same family with a 9.0 point size, 0.75 points larger than the 8.25
		// body text above.
		instance6.resourceViewSettings.Style.HeaderFont=new Font(StringResources.GetString( 33571),(System.Single)( 9.0F));
		instance6.resourceViewSettings.Style.HeaderTextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.Style.HeaderTextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.Style.HeaderTextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.Style.HeaderTextShadowOffset=1;
		instance6.resourceViewSettings.Style.HeaderTextLeftMargin=0;
		instance6.resourceViewSettings.Style.HeaderTextTopMargin=0;
		instance6.resourceViewSettings.Style.HeaderTextRightMargin=0;
		instance6.resourceViewSettings.Style.HeaderTextBottomMargin=0;
		instance6.resourceViewSettings.Style.HeaderBorderTopColor=Color.FromArgb( 255,212,212,212);
		// For cell headers, only the left and bottom edges get width 1, while the top and right
		// stay 0. The weekend style and the timeline styles set their header widths differently,
		// so check each block when changing header borders.
		instance6.resourceViewSettings.Style.HeaderBorderTopWidth=0;
		instance6.resourceViewSettings.Style.HeaderBorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.HeaderBorderLeftWidth=1;
		instance6.resourceViewSettings.Style.HeaderBorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.HeaderBorderBottomWidth=1;
		instance6.resourceViewSettings.Style.HeaderBorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.Style.HeaderBorderRightWidth=0;
		instance6.resourceViewSettings.Style.HeaderTextAlignment=IxvoTran.Drawing.TextAlignment.MiddleLeft;
		// Resource 33523 feeds six brushes in this method: this header brush, both brushes of the
		// bottom timeline, the middle timeline's header brush and both brushes of the top
		// timeline. Editing that one resource changes all six together.
		instance6.resourceViewSettings.Style.HeaderBrush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33523)) as IxvoTran.Drawing.Brush;
		// The triple of a null Image, ImageIndex -1 and ImageTransparency 255, with Center
		// alignment, is repeated unchanged in every style of this method.
		instance6.resourceViewSettings.Style.Image=null;
		instance6.resourceViewSettings.Style.ImageIndex=-1;
		instance6.resourceViewSettings.Style.ImageTransparency=255;
		instance6.resourceViewSettings.Style.ImageAlignment=IxvoTran.Drawing.ImageAlignment.Center;
		// WeekendStyle repeats the cell Style field by field. It differs in three places: the
		// lighter fill, its two brush keys (33511 and 33515), and header border widths that are
		// all 0. Keep the two blocks in step when changing a value they share, such as the font or
		// text color.
		instance6.resourceViewSettings.WeekendStyle.Font=new Font(StringResources.GetString( 33571),(System.Single)( 8.25F));
		instance6.resourceViewSettings.WeekendStyle.TextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.WeekendStyle.TextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.WeekendStyle.TextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.WeekendStyle.TextShadowOffset=1;
		instance6.resourceViewSettings.WeekendStyle.TextAlignment=IxvoTran.Drawing.TextAlignment.TopLeft;
		instance6.resourceViewSettings.WeekendStyle.TextLeftMargin=0;
		instance6.resourceViewSettings.WeekendStyle.TextTopMargin=0;
		instance6.resourceViewSettings.WeekendStyle.TextRightMargin=0;
		instance6.resourceViewSettings.WeekendStyle.TextBottomMargin=0;
		instance6.resourceViewSettings.WeekendStyle.BorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.BorderTopWidth=1;
		instance6.resourceViewSettings.WeekendStyle.BorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.BorderLeftWidth=1;
		instance6.resourceViewSettings.WeekendStyle.BorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.BorderBottomWidth=1;
		instance6.resourceViewSettings.WeekendStyle.BorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.BorderRightWidth=1;
		instance6.resourceViewSettings.WeekendStyle.LineColor=Color.FromArgb( 255,176,195,207);
		// Lighter weekend fill: 80,86,98 against 69,74,84 for ordinary cells.
		instance6.resourceViewSettings.WeekendStyle.FillColor=Color.FromArgb( 255,80,86,98);
		// Key 33511 is used only for this brush.
		instance6.resourceViewSettings.WeekendStyle.Brush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33511)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.WeekendStyle.HeaderFont=new Font(StringResources.GetString( 33571),(System.Single)( 9.0F));
		instance6.resourceViewSettings.WeekendStyle.HeaderTextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.WeekendStyle.HeaderTextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.WeekendStyle.HeaderTextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.WeekendStyle.HeaderTextShadowOffset=1;
		instance6.resourceViewSettings.WeekendStyle.HeaderTextLeftMargin=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderTextTopMargin=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderTextRightMargin=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderTextBottomMargin=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderTopColor=Color.FromArgb( 255,212,212,212);
		// All four weekend header border widths are 0, unlike the cell Style, which gives the left
		// and bottom header edges width 1.
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderTopWidth=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderLeftWidth=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderBottomWidth=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.WeekendStyle.HeaderBorderRightWidth=0;
		instance6.resourceViewSettings.WeekendStyle.HeaderTextAlignment=IxvoTran.Drawing.TextAlignment.MiddleLeft;
		// Key 33515 is shared with the middle timeline's Style.Brush further down, so changing
		// that resource affects both.
		instance6.resourceViewSettings.WeekendStyle.HeaderBrush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33515)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.WeekendStyle.Image=null;
		instance6.resourceViewSettings.WeekendStyle.ImageIndex=-1;
		instance6.resourceViewSettings.WeekendStyle.ImageTransparency=255;
		instance6.resourceViewSettings.WeekendStyle.ImageAlignment=IxvoTran.Drawing.ImageAlignment.Center;
		// ViewStyle picks Lanes. The lane size of 26 is assigned later on the same object, after
		// the timeline blocks.
		instance6.resourceViewSettings.ViewStyle=ResourceViewStyle. Lanes;
		// Timelines is 3, and three timeline settings objects follow, each with UnitCount 1:
		// bottom in Day units, middle in Month units and top in Year units. TimelineScale is set
		// once here for the whole view, not per timeline.
		instance6.resourceViewSettings.Timelines=3;
		instance6.resourceViewSettings.TimelineScale=100;
		// The bottom timeline style copies the cell Style's text, border and fill values. Its
		// header borders are all 0, and both its brushes come from resource 33523 rather than the
		// cell keys.
		instance6.resourceViewSettings.BottomTimelineSettings.Style.Font=new Font(StringResources.GetString( 33571),(System.Single)( 8.25F));
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextShadowOffset=1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextAlignment=IxvoTran.Drawing.TextAlignment.TopLeft;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextLeftMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextTopMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextRightMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.TextBottomMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderTopWidth=1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftWidth=1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomWidth=1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.BorderRightWidth=1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.LineColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.FillColor=Color.FromArgb( 255,69,74,84);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.Brush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33523)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderFont=new Font(StringResources.GetString( 33571),(System.Single)( 9.0F));
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset=1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextTopMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextRightMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth=0;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextAlignment=IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.HeaderBrush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33523)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.Image=null;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.ImageIndex=-1;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.ImageTransparency=255;
		instance6.resourceViewSettings.BottomTimelineSettings.Style.ImageAlignment=IxvoTran.Drawing.ImageAlignment.Center;
		// One Day per step, the same unit and count that SnapUnit and SnapUnitCount receive near
		// the end of the method.
		instance6.resourceViewSettings.BottomTimelineSettings.Unit=TimeUnit. Day;
		instance6.resourceViewSettings.BottomTimelineSettings.UnitCount=1;
		// Each timeline reads its own format key: 33439 here, 33433 for the middle timeline and
		// 33302 for the top timeline.
		instance6.resourceViewSettings.BottomTimelineSettings.Format=StringResources.GetString( 33439);
		// Size and TickSize are both 28 here, and the middle and top timelines use 28 for both as
		// well. The three levels stay uniform only while these six values change together.
		instance6.resourceViewSettings.BottomTimelineSettings.Size=28;
		instance6.resourceViewSettings.BottomTimelineSettings.ShowTicks=State. Enabled;
		instance6.resourceViewSettings.BottomTimelineSettings.TickSize=28;
		instance6.resourceViewSettings.BottomTimelineSettings.SpanTexts=State.Disabled;
		instance6.resourceViewSettings.BottomTimelineSettings.SpanCellCount=0;
		instance6.resourceViewSettings.BottomTimelineSettings.ShowCurrentTime=State.Disabled;
		// NowColor is opaque pure red (255,0,0) on all three timelines. The fill here is opaque
		// 255,224,192, which differs from the middle timeline (alpha 0) and the top timeline
		// (255,192,203).
		instance6.resourceViewSettings.BottomTimelineSettings.NowColor=Color.FromArgb( 255,255,0,0);
		instance6.resourceViewSettings.BottomTimelineSettings.NowFillColor=Color.FromArgb( 255,255,224,192);
		// The middle timeline style matches the bottom one except in three places: its Style.Brush
		// comes from 33515, its header font is 11.25 points, and its header bottom border is 2
		// wide.
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.Font=new Font(StringResources.GetString( 33571),(System.Single)( 8.25F));
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowOffset=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextAlignment=IxvoTran.Drawing.TextAlignment.TopLeft;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextLeftMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextTopMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextRightMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.TextBottomMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopWidth=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftWidth=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomWidth=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightWidth=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.LineColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.FillColor=Color.FromArgb( 255,69,74,84);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.Brush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33515)) as IxvoTran.Drawing.Brush;
		// At 11.25 points, this header font is 2.25 points larger than the 9.0 headers of the
		// cell, weekend and bottom timeline styles. The top timeline uses 11.25 as well.
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderFont=new Font(StringResources.GetString( 33571),(System.Single)( 11.25F));
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor=Color.FromArgb( 255,212,212,212);
		// The bottom header edge is the only header edge with a width here, and at 2 it is the
		// widest border in the method. The top timeline repeats this layout.
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth=2;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextAlignment=IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBrush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33523)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.Image=null;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.ImageIndex=-1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.ImageTransparency=255;
		instance6.resourceViewSettings.MiddleTimelineSettings.Style.ImageAlignment=IxvoTran.Drawing.ImageAlignment.Center;
		// Month units, one per step, placed between the Day timeline below and the Year timeline
		// above.
		instance6.resourceViewSettings.MiddleTimelineSettings.Unit=TimeUnit. Month;
		instance6.resourceViewSettings.MiddleTimelineSettings.UnitCount=1;
		instance6.resourceViewSettings.MiddleTimelineSettings.Format=StringResources.GetString( 33433);
		instance6.resourceViewSettings.MiddleTimelineSettings.Size=28;
		instance6.resourceViewSettings.MiddleTimelineSettings.ShowTicks=State. Enabled;
		instance6.resourceViewSettings.MiddleTimelineSettings.TickSize=28;
		instance6.resourceViewSettings.MiddleTimelineSettings.SpanTexts=State.Disabled;
		instance6.resourceViewSettings.MiddleTimelineSettings.SpanCellCount=0;
		instance6.resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime=State.Disabled;
		instance6.resourceViewSettings.MiddleTimelineSettings.NowColor=Color.FromArgb( 255,255,0,0);
		// Alpha 0 makes this fill fully transparent, so its RGB of 255,255,255 contributes nothing
		// when the color is blended. The bottom and top timelines both use opaque fills.
		instance6.resourceViewSettings.MiddleTimelineSettings.NowFillColor=Color.FromArgb( 0,255,255,255);
		// The top timeline style matches the middle one, except that its Style.Brush also comes
		// from resource 33523 instead of 33515.
		instance6.resourceViewSettings.TopTimelineSettings.Style.Font=new Font(StringResources.GetString( 33571),(System.Single)( 8.25F));
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextShadowOffset=1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextAlignment=IxvoTran.Drawing.TextAlignment.TopLeft;
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextLeftMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextTopMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextRightMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.TextBottomMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderTopWidth=1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderLeftWidth=1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderBottomWidth=1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.BorderRightWidth=1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.LineColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.TopTimelineSettings.Style.FillColor=Color.FromArgb( 255,69,74,84);
		instance6.resourceViewSettings.TopTimelineSettings.Style.Brush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33523)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderFont=new Font(StringResources.GetString( 33571),(System.Single)( 11.25F));
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextColor=Color.FromArgb( 255,176,195,207);
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowStyle=ShadowStyle. None;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowColor=Color.FromArgb( 40,0,0,0);
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowOffset=1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextLeftMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextTopMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextRightMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextBottomMargin=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopWidth=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth=2;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightColor=Color.FromArgb( 255,212,212,212);
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightWidth=0;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderTextAlignment=IxvoTran.Drawing.TextAlignment.MiddleLeft;
		instance6.resourceViewSettings.TopTimelineSettings.Style.HeaderBrush=IxvoTran.Drawing.GraphicObject.Deserialize( StringResources.GetString(33523)) as IxvoTran.Drawing.Brush;
		instance6.resourceViewSettings.TopTimelineSettings.Style.Image=null;
		instance6.resourceViewSettings.TopTimelineSettings.Style.ImageIndex=-1;
		instance6.resourceViewSettings.TopTimelineSettings.Style.ImageTransparency=255;
		instance6.resourceViewSettings.TopTimelineSettings.Style.ImageAlignment=IxvoTran.Drawing.ImageAlignment.Center;
		// Year units, one per step; this is the coarsest of the three levels.
		instance6.resourceViewSettings.TopTimelineSettings.Unit=TimeUnit. Year;
		instance6.resourceViewSettings.TopTimelineSettings.UnitCount=1;
		// Format key 33302 is used only for this timeline.
		instance6.resourceViewSettings.TopTimelineSettings.Format=StringResources.GetString( 33302);
		instance6.resourceViewSettings.TopTimelineSettings.Size=28;
		instance6.resourceViewSettings.TopTimelineSettings.ShowTicks=State. Enabled;
		instance6.resourceViewSettings.TopTimelineSettings.TickSize=28;
		instance6.resourceViewSettings.TopTimelineSettings.SpanTexts=State.Disabled;
		instance6.resourceViewSettings.TopTimelineSettings.SpanCellCount=0;
		instance6.resourceViewSettings.TopTimelineSettings.ShowCurrentTime=State.Disabled;
		instance6.resourceViewSettings.TopTimelineSettings.NowColor=Color.FromArgb( 255,255,0,0);
		// Opaque fill of RGB 255,192,203, unlike the transparent fill of the middle timeline.
		instance6.resourceViewSettings.TopTimelineSettings.NowFillColor=Color.FromArgb( 255,255,192,203);
		// TimeSpan.Parse throws FormatException or OverflowException when the resource text is not
		// a valid time span. Either one stops the method part way, with every earlier setting
		// already assigned. ScrollStep and VisibleEndTime both parse resource 33284, so they
		// always receive equal values.
		instance6.resourceViewSettings.ScrollStep=TimeSpan.Parse(StringResources.GetString( 33284));
		instance6.resourceViewSettings.HeaderSpacing=-1;
		// Lanes are 26 tall. MinRowSize (20) and MinItemSize (15), set further down, are both
		// smaller than this.
		instance6.resourceViewSettings.LaneSize=26;
		instance6.resourceViewSettings.GroupRowHeader=State. Enabled;
		// RowHeaderSize is 100. Resizing and moving row headers are both set to Disabled near the
		// end of the method.
		instance6.resourceViewSettings.RowHeaderSize=100;
		instance6.resourceViewSettings.ExpandableRows=State. Enabled;
		instance6.resourceViewSettings.ExpandActiveItemOn=ItemAction.None;
		// Outer and inner grid lines use the same Dotted style.
		instance6.resourceViewSettings.GridStyle=LineStyle. Dotted;
		instance6.resourceViewSettings.InnerGridStyle=LineStyle. Dotted;
		// Exact length method, with MinResourceLength of 50 as its floor value.
		instance6.resourceViewSettings.ResourceLengthMethod=ResourceLengthMethod. Exact;
		instance6.resourceViewSettings.MinResourceLength=50;
		instance6.resourceViewSettings.VisibleRows=1;
		instance6.resourceViewSettings.MinRowSize=20;
		instance6.resourceViewSettings.MinItemSize=15;
		instance6.resourceViewSettings.MaxItemSize=0;
		// Snapping uses one Day, matching the bottom timeline's unit and count.
		instance6.resourceViewSettings.SnapUnit=TimeUnit. Day;
		instance6.resourceViewSettings.SnapUnitCount=1;
		// Sub-ticks are Disabled, and their size of 4 is assigned anyway.
		instance6.resourceViewSettings.ShowSubTicks=State.Disabled;
		instance6.resourceViewSettings.SubTickSize=4;
		instance6.resourceViewSettings.ShowResourceDuration=State. Enabled;
		instance6.resourceViewSettings.ResourceResizeMethod=ResourceResizeMethod. ItemBounds;
		instance6.resourceViewSettings.HeaderShadowStyle=ShadowStyle. None;
		// Alpha 100 out of 255 is about 39 percent opaque, more than twice the 40 used for the
		// text shadows. The offset of 3 is also larger than their 1.
		instance6.resourceViewSettings.HeaderShadowColor=Color.FromArgb( 100,0,0,0);
		instance6.resourceViewSettings.HeaderShadowOffset=3;
		instance6.resourceViewSettings.ShowPaddingDates=State. Enabled;
		// None means no day of the week is marked as hidden.
		instance6.resourceViewSettings.HiddenDays=DaysOfWeek. None;
		// The start time parses resource 36257 and the end time parses 33284. That second key is
		// shared with ScrollStep, so editing it moves both the end time and the scroll step.
		instance6.resourceViewSettings.VisibleStartTime=TimeSpan.Parse(StringResources.GetString( 36257));
		instance6.resourceViewSettings.VisibleEndTime=TimeSpan.Parse(StringResources.GetString( 33284));
		// A float literal of zero, matching the float type of CellOffset.
		instance6.resourceViewSettings.CellOffset=0.0F;
		instance6.resourceViewSettings.EnableRowTitleFormat=State.Disabled;
		// Row header resizing and moving are both Disabled, along with the row title format flag
		// just above.
		instance6.resourceViewSettings.AllowResizeRowHeaders=State.Disabled;
		instance6.resourceViewSettings.AllowMoveRowHeaders=State.Disabled;
		// Collision handling is Enabled for the view.
		instance6.resourceViewSettings.EnableCollisions=State. Enabled;
		// Last assignment. Once it runs, instance6.resourceViewSettings holds every value set in
		// this method, and the row title format text comes from resource 36264.
		instance6.resourceViewSettings.RowTitleFormat=StringResources.GetString( 36264);
		}
	}
