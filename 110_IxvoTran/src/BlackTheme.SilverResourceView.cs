/*
 * Builds the resource-view look and behaviour for the theme object held in instance3. One static
 * method creates a new ResourceViewSettings, stores it in that object's resourceViewSettings
 * field, and then fills it in a fixed order. The order is: view-wide layout and behaviour values,
 * then the cell Style, the WeekendStyle, and finally the bottom, middle and top timeline settings.
 * Each style block follows the same sequence of text, borders, header and image fields. The method
 * takes no input and returns nothing; its only effect is the settings object it leaves on
 * instance3, together with the Font and brush objects it creates and hands to that object.
 */
using System.Drawing;

using IxvoTran.Drawing;
using IxvoTran.Scheduling.WinForms;

using ShadowStyle = IxvoTran.Scheduling.ShadowStyle;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

/// <summary>
/// Contains properties describing the "Black" visual style.
/// </summary>
sealed partial class BlackTheme : Theme
{
	#region Settings

	/// <summary>
	/// The method is static, so it works through instance3 rather than this, and instance3 must
	/// already be assigned when it runs because the first statement dereferences it. Calling it a
	/// second time drops the earlier settings object and builds a new one with the same values.
	/// </summary>
	private static void InitializeSilverResourceViewSettings()
	{
		// Every later statement writes through this new object, so this assignment has to come
		// first. The later lines read Style, WeekendStyle and the three timeline settings straight
		// off the object without any null checks. They therefore depend on the constructor leaving
		// those members non-null. The null argument is passed as it stands.
		instance3.resourceViewSettings = new ResourceViewSettings(null);
		// The flags in this group use the State values Enabled and Disabled rather than bool.
		// Row-header resizing, row-header moving and row title formatting are Disabled.
		// Collisions, expandable rows and grouped row headers are Enabled.
		instance3.resourceViewSettings.AllowResizeRowHeaders = State.Disabled;
		instance3.resourceViewSettings.AllowMoveRowHeaders = State.Disabled;
		instance3.resourceViewSettings.EnableCollisions = State.Enabled;
		instance3.resourceViewSettings.EnableRowTitleFormat = State.Disabled;
		instance3.resourceViewSettings.ExpandableRows = State.Enabled;
		instance3.resourceViewSettings.ExpandActiveItemOn = ItemAction.None;
		instance3.resourceViewSettings.GridStyle = LineStyle.Dotted;
		instance3.resourceViewSettings.GroupRowHeader = State.Enabled;
		// With four arguments, Color.FromArgb takes alpha first, so 100 out of 255 gives black at
		// roughly 39 percent opacity. This colour and the offset of 3 are stored even though
		// HeaderShadowStyle is set to ShadowStyle.None.
		instance3.resourceViewSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance3.resourceViewSettings.HeaderShadowOffset = 3;
		instance3.resourceViewSettings.HeaderShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.HeaderSpacing = 0;
		instance3.resourceViewSettings.InnerGridStyle = LineStyle.Dotted;
		// LaneSize 26 is larger than both MinItemSize 15 and MinRowSize 20. MaxItemSize is left at
		// 0, and this method gives that value no meaning of its own.
		instance3.resourceViewSettings.LaneSize = 26;
		instance3.resourceViewSettings.MinItemSize = 15;
		instance3.resourceViewSettings.MaxItemSize = 0;
		instance3.resourceViewSettings.MinResourceLength = 50;
		instance3.resourceViewSettings.MinRowSize = 20;
		instance3.resourceViewSettings.ResourceLengthMethod = ResourceLengthMethod.Exact;
		instance3.resourceViewSettings.ResourceResizeMethod = ResourceResizeMethod.ItemBounds;
		instance3.resourceViewSettings.RowHeaderSize = 100;
		// The row title format is looked up from the string table by numeric key rather than
		// written as a literal. It is assigned even though EnableRowTitleFormat was set to
		// Disabled above.
		instance3.resourceViewSettings.RowTitleFormat = StringResources.GetString(46707);
		// ScrollStep of one day and SnapUnit Day match the Day unit of the bottom timeline
		// configured further down. Changing that timeline's unit alone would leave scrolling and
		// snapping at day granularity.
		instance3.resourceViewSettings.ScrollStep = TimeSpanFactory.OneDay;
		instance3.resourceViewSettings.ShowPaddingDates = State.Enabled;
		instance3.resourceViewSettings.ShowResourceDuration = State.Enabled;
		// SubTickSize 4 is stored on the next lines while ShowSubTicks is Disabled, in the same
		// way the shadow colour and offset are kept alongside ShadowStyle.None.
		instance3.resourceViewSettings.ShowSubTicks = State.Disabled;
		instance3.resourceViewSettings.SnapUnit = TimeUnit.Day;
		instance3.resourceViewSettings.SubTickSize = 4;
		// Timelines is set to 2, yet all three timeline blocks, bottom, middle and top, are filled
		// in below. This method does not decide which of them are drawn for a given count.
		instance3.resourceViewSettings.Timelines = 2;
		instance3.resourceViewSettings.TimelineScale = 100;
		instance3.resourceViewSettings.ViewStyle = ResourceViewStyle.General;
		instance3.resourceViewSettings.VisibleRows = 1;

		// Every Font built in this method takes its family name from the same string key 46716, so
		// changing that entry changes all of them together. Each call creates a separate
		// System.Drawing.Font instance. Sizes are in points because this constructor overload
		// defaults to GraphicsUnit.Point.
		instance3.resourceViewSettings.Style.Font = new Font(StringResources.GetString(46716), 7.0f);
		// With three arguments, FromArgb returns a fully opaque colour, and equal components give
		// a gray. Body text uses 96 and header text uses 64, so header text is the darker of the
		// two throughout.
		instance3.resourceViewSettings.Style.TextColor = Color.FromArgb(96, 96, 96);
		instance3.resourceViewSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.Style.TextShadowColor = Color.Black;
		instance3.resourceViewSettings.Style.TextShadowOffset = 2;
		instance3.resourceViewSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance3.resourceViewSettings.Style.TextLeftMargin = 0;
		instance3.resourceViewSettings.Style.TextTopMargin = 0;
		instance3.resourceViewSettings.Style.TextRightMargin = 0;
		instance3.resourceViewSettings.Style.TextBottomMargin = 0;
		// All four cell borders are Silver at width 1. The header borders further down use White
		// on the top and left and Gray on the bottom and right.
		instance3.resourceViewSettings.Style.BorderTopColor = Color.Silver;
		instance3.resourceViewSettings.Style.BorderTopWidth = 1;
		instance3.resourceViewSettings.Style.BorderLeftColor = Color.Silver;
		instance3.resourceViewSettings.Style.BorderLeftWidth = 1;
		instance3.resourceViewSettings.Style.BorderBottomColor = Color.Silver;
		instance3.resourceViewSettings.Style.BorderBottomWidth = 1;
		instance3.resourceViewSettings.Style.BorderRightColor = Color.Silver;
		instance3.resourceViewSettings.Style.BorderRightWidth = 1;
		instance3.resourceViewSettings.Style.LineColor = Color.Gray;
		// FillColor White and a solid brush of gray 240 are both set on the same style.
		instance3.resourceViewSettings.Style.FillColor = Color.White;
		// SolidBrush here is the IxvoTran.Drawing type chosen by the alias at the top of the file,
		// not System.Drawing.SolidBrush, even though System.Drawing is also imported. Removing
		// that alias would make this name ambiguous.
		instance3.resourceViewSettings.Style.Brush = new SolidBrush(Color.FromArgb(240, 240, 240));

		// Header text uses the same family and 7-point size as the body text, only in bold.
		instance3.resourceViewSettings.Style.HeaderFont = new Font(StringResources.GetString(46716), 7.0f, FontStyle.Bold);
		instance3.resourceViewSettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
		instance3.resourceViewSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.Style.HeaderTextShadowColor = Color.Black;
		instance3.resourceViewSettings.Style.HeaderTextShadowOffset = 2;
		instance3.resourceViewSettings.Style.HeaderTextLeftMargin = 0;
		instance3.resourceViewSettings.Style.HeaderTextTopMargin = 0;
		instance3.resourceViewSettings.Style.HeaderTextRightMargin = 0;
		instance3.resourceViewSettings.Style.HeaderTextBottomMargin = 0;
		instance3.resourceViewSettings.Style.HeaderBorderTopColor = Color.White;
		instance3.resourceViewSettings.Style.HeaderBorderTopWidth = 1;
		instance3.resourceViewSettings.Style.HeaderBorderLeftColor = Color.White;
		instance3.resourceViewSettings.Style.HeaderBorderLeftWidth = 1;
		instance3.resourceViewSettings.Style.HeaderBorderBottomColor = Color.Gray;
		instance3.resourceViewSettings.Style.HeaderBorderBottomWidth = 1;
		instance3.resourceViewSettings.Style.HeaderBorderRightColor = Color.Gray;
		instance3.resourceViewSettings.Style.HeaderBorderRightWidth = 1;
		// The cell header centres its text (MiddleCenter). The three timeline header styles use
		// MiddleLeft instead.
		instance3.resourceViewSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// The header gradient runs from gray 240 to gray 192 at an angle of 90 degrees. The same
		// construction is repeated for each timeline header, and each repetition creates its own
		// brush object.
		instance3.resourceViewSettings.Style.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90.0f);

		// Every style block in this method ends with the same image values: no image, ImageIndex
		// -2, centred alignment and ImageTransparency 255.
		instance3.resourceViewSettings.Style.Image = null;
		instance3.resourceViewSettings.Style.ImageIndex = -2;
		instance3.resourceViewSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance3.resourceViewSettings.Style.ImageTransparency = 255;

		// WeekendStyle repeats the cell Style field for field. Nothing in this method copies one
		// style into the other, so a shared change has to be made in both blocks. The differences
		// between them are the body brush, the header border widths and the header brush.
		instance3.resourceViewSettings.WeekendStyle.Font = new Font(StringResources.GetString(46716), 7.0f);
		instance3.resourceViewSettings.WeekendStyle.TextColor = Color.FromArgb(96, 96, 96);
		instance3.resourceViewSettings.WeekendStyle.TextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.WeekendStyle.TextShadowColor = Color.Black;
		instance3.resourceViewSettings.WeekendStyle.TextShadowOffset = 2;
		instance3.resourceViewSettings.WeekendStyle.TextAlignment = TextAlignment.TopLeft;
		instance3.resourceViewSettings.WeekendStyle.TextLeftMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.TextTopMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.TextRightMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.TextBottomMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.BorderTopColor = Color.Silver;
		instance3.resourceViewSettings.WeekendStyle.BorderTopWidth = 1;
		instance3.resourceViewSettings.WeekendStyle.BorderLeftColor = Color.Silver;
		instance3.resourceViewSettings.WeekendStyle.BorderLeftWidth = 1;
		instance3.resourceViewSettings.WeekendStyle.BorderBottomColor = Color.Silver;
		instance3.resourceViewSettings.WeekendStyle.BorderBottomWidth = 1;
		instance3.resourceViewSettings.WeekendStyle.BorderRightColor = Color.Silver;
		instance3.resourceViewSettings.WeekendStyle.BorderRightWidth = 1;
		instance3.resourceViewSettings.WeekendStyle.LineColor = Color.Gray;
		instance3.resourceViewSettings.WeekendStyle.FillColor = Color.White;
		// The only difference in the cell-body fields between the two styles is this brush: gray
		// 225 here against 240 for regular cells.
		instance3.resourceViewSettings.WeekendStyle.Brush = new SolidBrush(Color.FromArgb(225, 225, 225));

		instance3.resourceViewSettings.WeekendStyle.HeaderFont = new Font(StringResources.GetString(46716), 7.0f, FontStyle.Bold);
		instance3.resourceViewSettings.WeekendStyle.HeaderTextColor = Color.FromArgb(64, 64, 64);
		instance3.resourceViewSettings.WeekendStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextShadowColor = Color.Black;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextShadowOffset = 2;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextLeftMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextTopMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextRightMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextBottomMargin = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderTopColor = Color.White;
		// The weekend header keeps the same border colours as the regular header, but all four
		// widths are 0 instead of the width 1 used by the regular header and the timeline headers.
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderTopWidth = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderLeftColor = Color.White;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderLeftWidth = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderBottomColor = Color.Gray;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderBottomWidth = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderRightColor = Color.Gray;
		instance3.resourceViewSettings.WeekendStyle.HeaderBorderRightWidth = 0;
		instance3.resourceViewSettings.WeekendStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// The weekend header has no brush, where the regular cell header uses the gradient. This
		// is the last of the three differences from Style.
		instance3.resourceViewSettings.WeekendStyle.HeaderBrush = null;

		instance3.resourceViewSettings.WeekendStyle.Image = null;
		instance3.resourceViewSettings.WeekendStyle.ImageIndex = -2;
		instance3.resourceViewSettings.WeekendStyle.ImageAlignment = ImageAlignment.Center;
		instance3.resourceViewSettings.WeekendStyle.ImageTransparency = 255;

		// Each timeline block sets the same fields in the same order: Format from the string
		// table, Orange now colours with ShowCurrentTime Disabled, ticks on, a Size, SpanCellCount
		// 0 with SpanTexts off, then its Style, and finally TickSize, Unit and UnitCount. This
		// bottom block uses format key 46623 and Size 24.
		instance3.resourceViewSettings.BottomTimelineSettings.Format = StringResources.GetString(46623);
		instance3.resourceViewSettings.BottomTimelineSettings.NowColor = Color.Orange;
		instance3.resourceViewSettings.BottomTimelineSettings.NowFillColor = Color.Orange;
		instance3.resourceViewSettings.BottomTimelineSettings.ShowCurrentTime = State.Disabled;
		instance3.resourceViewSettings.BottomTimelineSettings.ShowTicks = State.Enabled;
		instance3.resourceViewSettings.BottomTimelineSettings.Size = 24;
		instance3.resourceViewSettings.BottomTimelineSettings.SpanCellCount = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.SpanTexts = State.Disabled;

		// The timeline styles leave Font null and set only HeaderFont. The two cell styles above
		// set both.
		instance3.resourceViewSettings.BottomTimelineSettings.Style.Font = null;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextColor = Color.FromArgb(96, 96, 96);
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextShadowColor = Color.Black;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextShadowOffset = 2;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextLeftMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextTopMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextRightMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.TextBottomMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderTopColor = Color.Silver;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderTopWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftColor = Color.Silver;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderLeftWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomColor = Color.Silver;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderBottomWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderRightColor = Color.Silver;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.BorderRightWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.LineColor = Color.Gray;
		// SystemColors.Window follows the operating system's window colour, so this fill can
		// change with the user's colour scheme, unlike the fixed colours used elsewhere. Brush is
		// null on the next line.
		instance3.resourceViewSettings.BottomTimelineSettings.Style.FillColor = SystemColors.Window;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.Brush = null;

		// The bottom timeline's header font is 7 point regular, the middle is 8 bold and the top
		// is 10 bold, so header text grows as the time unit grows.
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(46716), 7.0f);
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowColor = Color.Black;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset = 2;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextTopMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextRightMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin = 0;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopColor = Color.White;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor = Color.White;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor = Color.Gray;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightColor = Color.Gray;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth = 1;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90.0f);

		instance3.resourceViewSettings.BottomTimelineSettings.Style.Image = null;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.ImageIndex = -2;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance3.resourceViewSettings.BottomTimelineSettings.Style.ImageTransparency = 255;
		// TickSize 7 is the same on all three timelines. With Unit Day and UnitCount 1, each
		// bottom cell spans one day.
		instance3.resourceViewSettings.BottomTimelineSettings.TickSize = 7;
		instance3.resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Day;
		instance3.resourceViewSettings.BottomTimelineSettings.UnitCount = 1;

		// The middle timeline differs from the bottom one only in its format key 46617, its
		// 8-point bold header font and its Month unit. Its Size is also 24, and every other field
		// repeats the bottom block.
		instance3.resourceViewSettings.MiddleTimelineSettings.Format = StringResources.GetString(46617);
		instance3.resourceViewSettings.MiddleTimelineSettings.NowColor = Color.Orange;
		instance3.resourceViewSettings.MiddleTimelineSettings.NowFillColor = Color.Orange;
		instance3.resourceViewSettings.MiddleTimelineSettings.ShowCurrentTime = State.Disabled;
		instance3.resourceViewSettings.MiddleTimelineSettings.ShowTicks = State.Enabled;
		instance3.resourceViewSettings.MiddleTimelineSettings.Size = 24;
		instance3.resourceViewSettings.MiddleTimelineSettings.SpanCellCount = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.SpanTexts = State.Disabled;

		instance3.resourceViewSettings.MiddleTimelineSettings.Style.Font = null;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextColor = Color.FromArgb(96, 96, 96);
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowColor = Color.Black;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextShadowOffset = 2;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextLeftMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextTopMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextRightMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.TextBottomMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopColor = Color.Silver;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderTopWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftColor = Color.Silver;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderLeftWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomColor = Color.Silver;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderBottomWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightColor = Color.Silver;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.BorderRightWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.LineColor = Color.Gray;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.FillColor = SystemColors.Window;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.Brush = null;

		// This 8-point bold font sits between the bottom timeline's 7 point regular and the top
		// timeline's 10 point bold.
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(46716), 8.0f, FontStyle.Bold);
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor = Color.Black;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset = 2;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin = 0;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor = Color.White;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor = Color.White;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor = Color.Gray;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor = Color.Gray;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth = 1;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90.0f);

		instance3.resourceViewSettings.MiddleTimelineSettings.Style.Image = null;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.ImageIndex = -2;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance3.resourceViewSettings.MiddleTimelineSettings.Style.ImageTransparency = 255;
		instance3.resourceViewSettings.MiddleTimelineSettings.TickSize = 7;
		// One month per cell, so a middle cell lines up with 28 to 31 day cells in the bottom
		// timeline, depending on the calendar month.
		instance3.resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
		instance3.resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;

		// The top timeline uses format key 46640 and has the largest Size, 30, against 24 for the
		// other two. The three Size values together total 24 + 24 + 30 = 78.
		instance3.resourceViewSettings.TopTimelineSettings.Format = StringResources.GetString(46640);
		instance3.resourceViewSettings.TopTimelineSettings.NowColor = Color.Orange;
		instance3.resourceViewSettings.TopTimelineSettings.NowFillColor = Color.Orange;
		instance3.resourceViewSettings.TopTimelineSettings.ShowCurrentTime = State.Disabled;
		instance3.resourceViewSettings.TopTimelineSettings.ShowTicks = State.Enabled;
		instance3.resourceViewSettings.TopTimelineSettings.Size = 30;
		instance3.resourceViewSettings.TopTimelineSettings.SpanCellCount = 0;
		instance3.resourceViewSettings.TopTimelineSettings.SpanTexts = State.Disabled;

		instance3.resourceViewSettings.TopTimelineSettings.Style.Font = null;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextColor = Color.FromArgb(96, 96, 96);
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextShadowColor = Color.Black;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextShadowOffset = 2;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextLeftMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextTopMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextRightMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.TextBottomMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderTopColor = Color.Silver;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderTopWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderLeftColor = Color.Silver;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderLeftWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderBottomColor = Color.Silver;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderBottomWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderRightColor = Color.Silver;
		instance3.resourceViewSettings.TopTimelineSettings.Style.BorderRightWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.LineColor = Color.Gray;
		instance3.resourceViewSettings.TopTimelineSettings.Style.FillColor = SystemColors.Window;
		instance3.resourceViewSettings.TopTimelineSettings.Style.Brush = null;

		// At 10 point bold, this is the largest font created in the method, and it is used only
		// for the top timeline headers.
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(46716), 10.0f, FontStyle.Bold);
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowColor = Color.Black;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextShadowOffset = 2;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextLeftMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextTopMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextRightMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextBottomMargin = 0;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopColor = Color.White;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderTopWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftColor = Color.White;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomColor = Color.Gray;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightColor = Color.Gray;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBorderRightWidth = 1;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance3.resourceViewSettings.TopTimelineSettings.Style.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90.0f);

		instance3.resourceViewSettings.TopTimelineSettings.Style.Image = null;
		instance3.resourceViewSettings.TopTimelineSettings.Style.ImageIndex = -2;
		instance3.resourceViewSettings.TopTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance3.resourceViewSettings.TopTimelineSettings.Style.ImageTransparency = 255;
		instance3.resourceViewSettings.TopTimelineSettings.TickSize = 7;
		// Year with UnitCount 1 completes the Day, Month, Year sequence from bottom to top, each
		// timeline advancing one calendar unit per cell. Changing a unit here without adjusting
		// its neighbours would break that ordering.
		instance3.resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
		instance3.resourceViewSettings.TopTimelineSettings.UnitCount = 1;
	}

	#endregion
}
