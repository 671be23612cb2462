/*
 * Fills in the timetable settings of instance2 with a palette of white, orchid, violet and purple.
 * Two gradient brushes are built first as local templates. A fresh TimetableSettings object is
 * then assigned and configured: layout sizes, behaviour flags and formats, and four nested style
 * objects (CellStyle, Style, TimelineStyle, WorkTimeCellStyle). Each style is filled in the same
 * order: text, borders, fill, header and image. The gradients reach the settings only as clones,
 * and instance2 must be non-null when this runs because every assignment dereferences it.
 */
using System.Drawing;

using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

using ColorBlend = System.Drawing.Drawing2D.ColorBlend;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Static and parameterless, so it works only through instance2. Calling it again does not
	/// adjust the old settings: it builds a complete new set from scratch.
	/// </summary>
	static void InitializeLilaTimetableSettings()
	{

		// Through the alias above, this LinearGradientBrush is the IxvoTran.Drawing type, not the
		// System.Drawing.Drawing2D one. Both constructor colours are Color.Empty, so the only
		// colours this method gives the gradient come from the three-stop blend assigned below.
		LinearGradientBrush headerBrush =
			new LinearGradientBrush(Color.Empty, Color.Empty);
		// The angle is the only setting in which this brush differs from timelineHeaderBrush: 90
		// here, 0 there. Both use the same stops and colours.
		headerBrush.Angle = 90;
		// ColorBlend is the System.Drawing.Drawing2D class through the alias. Its count of 3
		// matches the three positions and three colours assigned next, which replace the arrays
		// the constructor creates.
		headerBrush.InterpolationColors = new ColorBlend(3);
		// Positions and Colors pair up by index. Position 0 is White, 0.5 is MediumOrchid and 1 is
		// Violet, so the blend runs from white to orchid at the midpoint and then on to violet.
		headerBrush.InterpolationColors.Positions = new float[]
			{ 0, 0.5f, 1 };
		headerBrush.InterpolationColors.Colors = new Color[]
			{ Color.White, Color.MediumOrchid, Color.Violet };

		// A second template for the timeline header. It is built independently instead of copied
		// from headerBrush, so changing one does not change the other.
		LinearGradientBrush timelineHeaderBrush =
			new LinearGradientBrush(Color.Empty, Color.Empty);
		timelineHeaderBrush.Angle = 0;
		timelineHeaderBrush.InterpolationColors = new ColorBlend(3);
		timelineHeaderBrush.InterpolationColors.Positions = new float[]
			{ 0, 0.5f, 1 };
		timelineHeaderBrush.InterpolationColors.Colors = new Color[]
			{ Color.White, Color.MediumOrchid, Color.Violet };

		// Assigns a new object, so anything instance2.timetableSettings held before is replaced,
		// not merged. Every value below applies to this fresh instance.
		instance2.timetableSettings = new TimetableSettings(null);
		instance2.timetableSettings.AllowResizeColumns = State.Enabled;
		// CellSize 25 pairs with CellTime of 30 minutes further down, so each 30-minute slot gets
		// one 25-unit cell.
		instance2.timetableSettings.CellSize = 25;
		// CellStyle, TimelineStyle and WorkTimeCellStyle all leave Font and HeaderFont null. Only
		// Style receives concrete fonts, at 140 and 164.
		instance2.timetableSettings.CellStyle.Font = null;
		instance2.timetableSettings.CellStyle.TextColor = Color.Black;
		instance2.timetableSettings.CellStyle.TextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.CellStyle.TextShadowColor = Color.Black;
		instance2.timetableSettings.CellStyle.TextShadowOffset = 2;
		instance2.timetableSettings.CellStyle.TextAlignment =
			TextAlignment.TopLeft;
		instance2.timetableSettings.CellStyle.TextLeftMargin = 0;
		instance2.timetableSettings.CellStyle.TextTopMargin = 0;
		instance2.timetableSettings.CellStyle.TextRightMargin = 0;
		instance2.timetableSettings.CellStyle.TextBottomMargin = 0;
		// Cell borders use Violet at width 1 on all four sides, and the header borders of this
		// style use Purple at width 0.
		instance2.timetableSettings.CellStyle.BorderTopColor = Color.Violet;
		instance2.timetableSettings.CellStyle.BorderTopWidth = 1;
		instance2.timetableSettings.CellStyle.BorderLeftColor = Color.Violet;
		instance2.timetableSettings.CellStyle.BorderLeftWidth = 1;
		instance2.timetableSettings.CellStyle.BorderBottomColor = Color.Violet;
		instance2.timetableSettings.CellStyle.BorderBottomWidth = 1;
		instance2.timetableSettings.CellStyle.BorderRightColor = Color.Violet;
		instance2.timetableSettings.CellStyle.BorderRightWidth = 1;
		instance2.timetableSettings.CellStyle.LineColor = Color.Violet;
		instance2.timetableSettings.CellStyle.FillColor = Color.White;
		// The three-argument Color.FromArgb takes red, green and blue with full opacity, giving a
		// light purple-pink. TimelineStyle uses the same colour, Style uses the paler (255, 240,
		// 255), and WorkTimeCellStyle's brush is null.
		instance2.timetableSettings.CellStyle.Brush =
			new SolidBrush(Color.FromArgb(255, 200, 255));
		instance2.timetableSettings.CellStyle.HeaderFont = null;
		instance2.timetableSettings.CellStyle.HeaderTextColor = Color.Black;
		instance2.timetableSettings.CellStyle.HeaderTextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.CellStyle.HeaderTextShadowColor = Color.Black;
		instance2.timetableSettings.CellStyle.HeaderTextShadowOffset = 2;
		instance2.timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
		instance2.timetableSettings.CellStyle.HeaderTextTopMargin = 0;
		instance2.timetableSettings.CellStyle.HeaderTextRightMargin = 0;
		instance2.timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
		instance2.timetableSettings.CellStyle.HeaderBorderTopColor = Color.Purple;
		// Header border widths are 0 in CellStyle and WorkTimeCellStyle but 1 in Style and
		// TimelineStyle. The Purple colours are still set here even though the width is 0.
		instance2.timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
		instance2.timetableSettings.CellStyle.HeaderBorderLeftColor = Color.Purple;
		instance2.timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
		instance2.timetableSettings.CellStyle.HeaderBorderBottomColor = Color.Purple;
		instance2.timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
		instance2.timetableSettings.CellStyle.HeaderBorderRightColor = Color.Purple;
		instance2.timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
		instance2.timetableSettings.CellStyle.HeaderTextAlignment =
			TextAlignment.MiddleCenter;
		// Only Style and TimelineStyle receive a header brush, each a clone of one of the
		// gradients. This style and WorkTimeCellStyle keep HeaderBrush null.
		instance2.timetableSettings.CellStyle.HeaderBrush = null;
		instance2.timetableSettings.CellStyle.Image = null;
		// All four styles set ImageIndex to -2 together with a null Image, Center alignment and
		// ImageTransparency 255.
		instance2.timetableSettings.CellStyle.ImageIndex = -2;
		instance2.timetableSettings.CellStyle.ImageAlignment =
			ImageAlignment.Center;
		instance2.timetableSettings.CellStyle.ImageTransparency = 255;
		// CellTime and SnapInterval below are both 30 minutes, built through TimeSpanFactory from
		// a long minute count. EnableSnapping is disabled a few lines down.
		instance2.timetableSettings.CellTime = TimeSpanFactory.FromMinutes(30L);
		instance2.timetableSettings.ColumnBandSize = 5;
		// DayHeaderBrush and InfoHeaderBrush are both plain MediumOrchid solid brushes, the middle
		// colour of the header gradients.
		instance2.timetableSettings.DayHeaderBrush = new SolidBrush(Color.MediumOrchid);
		instance2.timetableSettings.DayHeaderMinSize = 20;
		// The behaviour flags use State values, not bools. Collisions and day items are enabled,
		// while automatic day change, weekend work and snapping are disabled.
		instance2.timetableSettings.EnableAutoDayChange = State.Disabled;
		instance2.timetableSettings.EnableCollisions = State.Enabled;
		instance2.timetableSettings.EnableWorkOnWeekends = State.Disabled;
		instance2.timetableSettings.EnableDayItems = State.Enabled;
		instance2.timetableSettings.EnableSnapping = State.Disabled;
		instance2.timetableSettings.EndTime = 1440;
		instance2.timetableSettings.ExpandActiveItemOn = ItemAction.None;
		// GeneralFormat, HeaderDateFormat and the font family name are read from the string
		// resources by numeric key, not written inline. Key 46462 supplies the family for both
		// Style fonts, so they share one typeface.
		instance2.timetableSettings.GeneralFormat = StringResources.GetString(46403);
		instance2.timetableSettings.GroupHours = State.Enabled;
		// With GroupHours enabled and GroupHourCount 1, each group spans a single hour.
		instance2.timetableSettings.GroupHourCount = 1;
		instance2.timetableSettings.HeaderDateFormat = StringResources.GetString(46411);
		// Alpha 100 of 255 makes this a translucent black. HeaderShadowStyle is None on the next
		// lines.
		instance2.timetableSettings.HeaderShadowColor =
			Color.FromArgb(100, 0, 0, 0);
		instance2.timetableSettings.HeaderShadowOffset = 3;
		instance2.timetableSettings.HeaderShadowStyle = ShadowStyle.None;
		instance2.timetableSettings.InfoHeaderBrush =
			new SolidBrush(Color.MediumOrchid);
		// InfoHeaderSize is given a value of 20 while ShowInfoHeader is set to Disabled further
		// down.
		instance2.timetableSettings.InfoHeaderSize = 20;
		instance2.timetableSettings.ItemOffset = 0;
		instance2.timetableSettings.MainHeaderSize = 24;
		instance2.timetableSettings.MaxAllDayItems = 4;
		instance2.timetableSettings.MaxItemSize = 0;
		instance2.timetableSettings.MinColumnSize = 20;
		instance2.timetableSettings.MinItemSize = 15;
		instance2.timetableSettings.MinuteFormat = MinuteFormat.LeadingZero;
		// NowColor and NowFillColor are both Orange. ShowCurrentTime is set to Disabled later in
		// this method.
		instance2.timetableSettings.NowColor = Color.Orange;
		instance2.timetableSettings.NowFillColor =
			Color.Orange;
		// Vertical orientation is set together with RotateHeaderTexts and RotateTimelineTexts both
		// enabled.
		instance2.timetableSettings.Orientation = Orientation.Vertical;
		instance2.timetableSettings.ReverseGrouping = State.Disabled;
		instance2.timetableSettings.RotateHeaderTexts = State.Enabled;
		instance2.timetableSettings.RotateTimelineTexts = State.Enabled;
		instance2.timetableSettings.ScrollStep = 1;
		instance2.timetableSettings.SecondTimelineOffset = 1;
		instance2.timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
		instance2.timetableSettings.SelectWholeDayOnHeaderClick =
			State.Enabled;
		// ShowAM is enabled here and TwelveHourFormat is enabled near the end.
		// MinuteFormat.LeadingZero was chosen above.
		instance2.timetableSettings.ShowAM = State.Enabled;
		instance2.timetableSettings.ShowCurrentTime = State.Disabled;
		instance2.timetableSettings.ShowDayHeader = State.Enabled;
		instance2.timetableSettings.ShowInfoHeader = State.Disabled;
		instance2.timetableSettings.ShowItemSpans = State.Enabled;
		instance2.timetableSettings.ShowMinutesInHourHeaders = State.Enabled;
		instance2.timetableSettings.ShowMoreItemsCue = State.Enabled;
		instance2.timetableSettings.ShowNavigationButtons = State.Disabled;
		instance2.timetableSettings.ShowPadding = State.Enabled;
		instance2.timetableSettings.ShowWorkTime = State.Enabled;
		instance2.timetableSettings.SnapInterval = TimeSpanFactory.FromMinutes(30L);
		// System.Drawing.Font with the family name from resources and an 8-point size. This
		// style's header font at 164 uses the same family and size, only bold.
		instance2.timetableSettings.Style.Font = new Font(StringResources.GetString(46462), 8);
		instance2.timetableSettings.Style.TextColor = Color.Black;
		instance2.timetableSettings.Style.TextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.Style.TextShadowColor = Color.Black;
		instance2.timetableSettings.Style.TextShadowOffset = 2;
		instance2.timetableSettings.Style.TextAlignment =
			TextAlignment.TopLeft;
		instance2.timetableSettings.Style.TextLeftMargin = 0;
		instance2.timetableSettings.Style.TextTopMargin = 0;
		instance2.timetableSettings.Style.TextRightMargin = 0;
		instance2.timetableSettings.Style.TextBottomMargin = 0;
		instance2.timetableSettings.Style.BorderTopColor = Color.Violet;
		instance2.timetableSettings.Style.BorderTopWidth = 1;
		instance2.timetableSettings.Style.BorderLeftColor = Color.Violet;
		instance2.timetableSettings.Style.BorderLeftWidth = 1;
		instance2.timetableSettings.Style.BorderBottomColor = Color.Violet;
		instance2.timetableSettings.Style.BorderBottomWidth = 1;
		instance2.timetableSettings.Style.BorderRightColor = Color.Violet;
		instance2.timetableSettings.Style.BorderRightWidth = 1;
		instance2.timetableSettings.Style.LineColor = Color.Violet;
		instance2.timetableSettings.Style.FillColor = Color.White;
		// Style's fill brush is paler than the (255, 200, 255) used by CellStyle and
		// TimelineStyle, while FillColor stays White.
		instance2.timetableSettings.Style.Brush =
			new SolidBrush(Color.FromArgb(255, 240, 255));
		instance2.timetableSettings.Style.HeaderFont = new Font(StringResources.GetString(46462), 8,
			FontStyle.Bold);
		instance2.timetableSettings.Style.HeaderTextColor = Color.Black;
		instance2.timetableSettings.Style.HeaderTextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.Style.HeaderTextShadowColor = Color.Black;
		instance2.timetableSettings.Style.HeaderTextShadowOffset = 2;
		instance2.timetableSettings.Style.HeaderTextLeftMargin = 0;
		instance2.timetableSettings.Style.HeaderTextTopMargin = 0;
		instance2.timetableSettings.Style.HeaderTextRightMargin = 0;
		instance2.timetableSettings.Style.HeaderTextBottomMargin = 0;
		instance2.timetableSettings.Style.HeaderBorderTopColor = Color.Purple;
		// Unlike CellStyle, Style draws its header borders in Purple at width 1 on every side.
		instance2.timetableSettings.Style.HeaderBorderTopWidth = 1;
		instance2.timetableSettings.Style.HeaderBorderLeftColor = Color.Purple;
		instance2.timetableSettings.Style.HeaderBorderLeftWidth = 1;
		instance2.timetableSettings.Style.HeaderBorderBottomColor = Color.Purple;
		instance2.timetableSettings.Style.HeaderBorderBottomWidth = 1;
		instance2.timetableSettings.Style.HeaderBorderRightColor = Color.Purple;
		instance2.timetableSettings.Style.HeaderBorderRightWidth = 1;
		instance2.timetableSettings.Style.HeaderTextAlignment =
			TextAlignment.MiddleCenter;
		// The header brush is a clone of headerBrush, not headerBrush itself. The style then holds its own
		// brush object, and changing one gradient later does not alter the other.
		instance2.timetableSettings.Style.HeaderBrush =
			((GraphicObject)headerBrush).Clone() as IxvoTran.Drawing.Brush;
		instance2.timetableSettings.Style.Image = null;
		instance2.timetableSettings.Style.ImageIndex = -2;
		instance2.timetableSettings.Style.ImageAlignment =
			ImageAlignment.Center;
		instance2.timetableSettings.Style.ImageTransparency = 255;
		// SubHeaderSize is 0, while MainHeaderSize is 24, InfoHeaderSize 20 and DayHeaderMinSize
		// 20 above.
		instance2.timetableSettings.SubHeaderSize = 0;
		// TimelineSize 40 with TimelinePadding 10 on the next line.
		instance2.timetableSettings.TimelineSize = 40;
		instance2.timetableSettings.TimelinePadding = 10;
		instance2.timetableSettings.TimelineStyle.Font = null;
		instance2.timetableSettings.TimelineStyle.TextColor = Color.Black;
		instance2.timetableSettings.TimelineStyle.TextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.TimelineStyle.TextShadowColor = Color.Black;
		instance2.timetableSettings.TimelineStyle.TextShadowOffset = 2;
		instance2.timetableSettings.TimelineStyle.TextAlignment =
			TextAlignment.TopLeft;
		instance2.timetableSettings.TimelineStyle.TextLeftMargin = 0;
		instance2.timetableSettings.TimelineStyle.TextTopMargin = 0;
		instance2.timetableSettings.TimelineStyle.TextRightMargin = 0;
		instance2.timetableSettings.TimelineStyle.TextBottomMargin = 0;
		// TimelineStyle draws its borders and lines in Purple, where CellStyle, Style and
		// WorkTimeCellStyle use Violet.
		instance2.timetableSettings.TimelineStyle.BorderTopColor = Color.Purple;
		instance2.timetableSettings.TimelineStyle.BorderTopWidth = 1;
		instance2.timetableSettings.TimelineStyle.BorderLeftColor = Color.Purple;
		instance2.timetableSettings.TimelineStyle.BorderLeftWidth = 1;
		instance2.timetableSettings.TimelineStyle.BorderBottomColor =
			Color.Purple;
		instance2.timetableSettings.TimelineStyle.BorderBottomWidth = 1;
		instance2.timetableSettings.TimelineStyle.BorderRightColor = Color.Purple;
		instance2.timetableSettings.TimelineStyle.BorderRightWidth = 1;
		instance2.timetableSettings.TimelineStyle.LineColor = Color.Purple;
		// SystemColors.Window follows the operating system's window colour instead of a fixed
		// value. TimelineStyle and WorkTimeCellStyle fill with it, while CellStyle and Style use
		// White.
		instance2.timetableSettings.TimelineStyle.FillColor =
			SystemColors.Window;
		instance2.timetableSettings.TimelineStyle.Brush =
			new SolidBrush(Color.FromArgb(255, 200, 255));
		instance2.timetableSettings.TimelineStyle.HeaderFont = null;
		instance2.timetableSettings.TimelineStyle.HeaderTextColor = Color.Black;
		instance2.timetableSettings.TimelineStyle.HeaderTextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.TimelineStyle.HeaderTextShadowColor = Color.Black;
		instance2.timetableSettings.TimelineStyle.HeaderTextShadowOffset = 2;
		instance2.timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
		instance2.timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
		instance2.timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
		instance2.timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
		instance2.timetableSettings.TimelineStyle.HeaderBorderTopColor = Color.Purple;
		instance2.timetableSettings.TimelineStyle.HeaderBorderTopWidth = 1;
		instance2.timetableSettings.TimelineStyle.HeaderBorderLeftColor =
			Color.Purple;
		instance2.timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 1;
		instance2.timetableSettings.TimelineStyle.HeaderBorderBottomColor =
			Color.Purple;
		instance2.timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 1;
		instance2.timetableSettings.TimelineStyle.HeaderBorderRightColor =
			Color.Purple;
		instance2.timetableSettings.TimelineStyle.HeaderBorderRightWidth = 1;
		instance2.timetableSettings.TimelineStyle.HeaderTextAlignment =
			TextAlignment.MiddleCenter;
		// The timeline header also gets its own clone, this time of the horizontal timelineHeaderBrush. The
		// timeline header and the cell-area header differ only in gradient direction.
		instance2.timetableSettings.TimelineStyle.HeaderBrush =
			((GraphicObject)timelineHeaderBrush).Clone() as IxvoTran.Drawing.Brush;
		instance2.timetableSettings.TimelineStyle.Image = null;
		instance2.timetableSettings.TimelineStyle.ImageIndex = -2;
		instance2.timetableSettings.TimelineStyle.ImageAlignment =
			ImageAlignment.Center;
		instance2.timetableSettings.TimelineStyle.ImageTransparency = 255;
		// TwelveHourFormat is enabled, matching ShowAM above. UseZoom is disabled, while
		// ZoomFactor is still set to 100 at the end.
		instance2.timetableSettings.TwelveHourFormat = State.Enabled;
		instance2.timetableSettings.UseZoom = State.Disabled;
		// VisibleColumns is 1, with MinColumnSize 20 and ColumnBandSize 5 set earlier.
		instance2.timetableSettings.VisibleColumns = 1;
		// WorkTimeCellStyle repeats CellStyle's text, border and header values. It differs in
		// having a SystemColors.Window fill and a null Brush.
		instance2.timetableSettings.WorkTimeCellStyle.Font = null;
		instance2.timetableSettings.WorkTimeCellStyle.TextColor = Color.Black;
		instance2.timetableSettings.WorkTimeCellStyle.TextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.WorkTimeCellStyle.TextShadowColor = Color.Black;
		instance2.timetableSettings.WorkTimeCellStyle.TextShadowOffset = 2;
		instance2.timetableSettings.WorkTimeCellStyle.TextAlignment =
			TextAlignment.TopLeft;
		instance2.timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.BorderTopColor = Color.Violet;
		instance2.timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
		instance2.timetableSettings.WorkTimeCellStyle.BorderLeftColor =
			Color.Violet;
		instance2.timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
		instance2.timetableSettings.WorkTimeCellStyle.BorderBottomColor =
			Color.Violet;
		instance2.timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
		instance2.timetableSettings.WorkTimeCellStyle.BorderRightColor =
			Color.Violet;
		instance2.timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
		instance2.timetableSettings.WorkTimeCellStyle.LineColor = Color.Violet;
		instance2.timetableSettings.WorkTimeCellStyle.FillColor =
			SystemColors.Window;
		// A null Brush here, where the other three styles assign a SolidBrush.
		instance2.timetableSettings.WorkTimeCellStyle.Brush = null;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderFont = null;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextColor =
			Color.Black;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle =
			ShadowStyle.None;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor =
			Color.Black;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 2;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor =
			Color.Purple;
		// The work-time header borders are width 0, as in CellStyle.
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor =
			Color.Purple;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor =
			Color.Purple;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor =
			Color.Purple;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderTextAlignment =
			TextAlignment.MiddleCenter;
		instance2.timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
		instance2.timetableSettings.WorkTimeCellStyle.Image = null;
		instance2.timetableSettings.WorkTimeCellStyle.ImageIndex = -2;
		instance2.timetableSettings.WorkTimeCellStyle.ImageAlignment =
			ImageAlignment.Center;
		instance2.timetableSettings.WorkTimeCellStyle.ImageTransparency = 255;
		// Between hour 8 and hour 17 lie 9 hours. With the 30-minute CellTime set above, that is
		// 18 cells.
		instance2.timetableSettings.WorkTimeEndHour = 17;
		instance2.timetableSettings.WorkTimeStartHour = 8;
		// ZoomFactor 100 is assigned although UseZoom was set to Disabled above.
		instance2.timetableSettings.ZoomFactor = 100;
	}
}
