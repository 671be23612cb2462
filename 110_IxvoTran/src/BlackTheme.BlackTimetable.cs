/*
 * Builds the dark theme's timetable settings by creating a new TimetableSettings object on
 * instance5 and then writing its style and layout properties in one pass. Four style groups are
 * filled in turn: Style, TimelineStyle, CellStyle and WorkTimeCellStyle. Each gets the same
 * sequence of font, text, border, line, fill, brush, header and image values. Layout sizes, the
 * time range, format strings and feature switches follow. Fonts, format strings and time spans
 * come from StringResources by numeric id, and brushes are rebuilt through
 * GraphicObject.Deserialize. Nothing is returned; the result lives in instance5.timetableSettings,
 * so instance5 must already be assigned when this runs.
 */
using System;
using System.Drawing;
using IxvoTran;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using Brush = IxvoTran.Drawing.Brush;

/// <summary>
/// Represents an assembly of timetable control settings.
/// </summary>
internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// The method is static and takes no arguments, so it can only act on the shared instance5.
	/// Calling it again assigns a brand-new settings object and drops every value that a previous
	/// call or other code set on the old one.
	/// </summary>
	private static void InitializeBlackTimetableSettings()
	{
		// This must come before every other line, because each later assignment reaches through
		// this new object into its sub-objects. The constructor is passed null here.
		instance5.timetableSettings = new TimetableSettings(null);
		// Font(string, float) reads the size in points. The family comes from resource id 26706,
		// which is reused for the header and timeline fonts; those differ only in size, 11.25
		// against 8.25 here.
		instance5.timetableSettings.Style.Font = new Font(StringResources.GetString(26706), 8.25F);
		// Color.FromArgb takes alpha first, so 255 is fully opaque. The grey channel value 190 is
		// shared with LineColor and the header text below.
		instance5.timetableSettings.Style.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.timetableSettings.Style.TextShadowStyle = ShadowStyle.None;
		// An alpha of 40 out of 255 makes this black shadow mostly transparent. The colour and the
		// offset of 1 are set even though the shadow style on the line above is None.
		instance5.timetableSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.Style.TextShadowOffset = 1;
		instance5.timetableSettings.Style.TextAlignment = TextAlignment.TopLeft;
		// All four text margins of this group are zero, and the same holds for every margin set in
		// the other three groups.
		instance5.timetableSettings.Style.TextLeftMargin = 0;
		instance5.timetableSettings.Style.TextTopMargin = 0;
		instance5.timetableSettings.Style.TextRightMargin = 0;
		instance5.timetableSettings.Style.TextBottomMargin = 0;
		// Every body border in all four groups uses the same opaque grey 212 with width 1, so a
		// uniform grid change means editing every one of these pairs.
		instance5.timetableSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.BorderTopWidth = 1;
		instance5.timetableSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.BorderLeftWidth = 1;
		instance5.timetableSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.BorderBottomWidth = 1;
		instance5.timetableSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.BorderRightWidth = 1;
		instance5.timetableSettings.Style.LineColor = Color.FromArgb(255, 190, 190, 190);
		// The group gets both a solid near-black fill of 26 and the brush on the next line. Both
		// are kept, so a colour change may need the brush resource changed as well.
		instance5.timetableSettings.Style.FillColor = Color.FromArgb(255, 26, 26, 26);
		// The cast requires Deserialize to return a Brush or null. Any other object throws
		// InvalidCastException, which ends the method and leaves timetableSettings only partly
		// filled. Resource 26743 is deserialized again separately for WorkTimeCellStyle and
		// InfoHeaderBrush.
		instance5.timetableSettings.Style.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26743));
		instance5.timetableSettings.Style.HeaderFont = new Font(StringResources.GetString(26706), 11.25F);
		instance5.timetableSettings.Style.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.timetableSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.Style.HeaderTextShadowOffset = 1;
		instance5.timetableSettings.Style.HeaderTextLeftMargin = 0;
		instance5.timetableSettings.Style.HeaderTextTopMargin = 0;
		instance5.timetableSettings.Style.HeaderTextRightMargin = 0;
		instance5.timetableSettings.Style.HeaderTextBottomMargin = 0;
		// For this header only the left and bottom edges have width 1; top and right are 0. Their
		// colours are still set, so widening them later shows the same grey.
		instance5.timetableSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.HeaderBorderTopWidth = 0;
		instance5.timetableSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.HeaderBorderLeftWidth = 1;
		instance5.timetableSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.HeaderBorderBottomWidth = 1;
		instance5.timetableSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.Style.HeaderBorderRightWidth = 0;
		instance5.timetableSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		// Resource 26636 is also deserialized for the timeline body brush and the timeline header
		// brush, so all three read the same stored brush text.
		instance5.timetableSettings.Style.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26636));
		// Image null and ImageIndex -1 are set together in all four groups, so no group refers to
		// a picture. Transparency 255 and centre alignment are set regardless.
		instance5.timetableSettings.Style.Image = null;
		instance5.timetableSettings.Style.ImageIndex = -1;
		instance5.timetableSettings.Style.ImageTransparency = 255;
		instance5.timetableSettings.Style.ImageAlignment = ImageAlignment.Center;
		// The timeline group repeats the Style sequence with its own values: an 11.25 body font, a
		// lighter fill of 40, brush 26636, and a header with no borders and centred text.
		instance5.timetableSettings.TimelineStyle.Font = new Font(StringResources.GetString(26706), 11.25F);
		instance5.timetableSettings.TimelineStyle.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.timetableSettings.TimelineStyle.TextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.TimelineStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.TimelineStyle.TextShadowOffset = 1;
		instance5.timetableSettings.TimelineStyle.TextAlignment = TextAlignment.TopLeft;
		instance5.timetableSettings.TimelineStyle.TextLeftMargin = 0;
		instance5.timetableSettings.TimelineStyle.TextTopMargin = 0;
		instance5.timetableSettings.TimelineStyle.TextRightMargin = 0;
		instance5.timetableSettings.TimelineStyle.TextBottomMargin = 0;
		instance5.timetableSettings.TimelineStyle.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.BorderTopWidth = 1;
		instance5.timetableSettings.TimelineStyle.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.BorderLeftWidth = 1;
		instance5.timetableSettings.TimelineStyle.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.BorderBottomWidth = 1;
		instance5.timetableSettings.TimelineStyle.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.BorderRightWidth = 1;
		instance5.timetableSettings.TimelineStyle.LineColor = Color.FromArgb(255, 190, 190, 190);
		// Fill 40 sits against 26 for Style and WorkTimeCellStyle, so the timeline stays a shade
		// lighter than the body.
		instance5.timetableSettings.TimelineStyle.FillColor = Color.FromArgb(255, 40, 40, 40);
		instance5.timetableSettings.TimelineStyle.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26636));
		instance5.timetableSettings.TimelineStyle.HeaderFont = new Font(StringResources.GetString(26706), 11.25F);
		instance5.timetableSettings.TimelineStyle.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.timetableSettings.TimelineStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.TimelineStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.TimelineStyle.HeaderTextShadowOffset = 1;
		instance5.timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
		instance5.timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
		instance5.timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
		instance5.timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
		instance5.timetableSettings.TimelineStyle.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// All four timeline header border widths are 0, unlike Style's header, which keeps its
		// left and bottom edges.
		instance5.timetableSettings.TimelineStyle.HeaderBorderTopWidth = 0;
		instance5.timetableSettings.TimelineStyle.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 0;
		instance5.timetableSettings.TimelineStyle.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 0;
		instance5.timetableSettings.TimelineStyle.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.TimelineStyle.HeaderBorderRightWidth = 0;
		instance5.timetableSettings.TimelineStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance5.timetableSettings.TimelineStyle.HeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26636));
		instance5.timetableSettings.TimelineStyle.Image = null;
		instance5.timetableSettings.TimelineStyle.ImageIndex = -1;
		instance5.timetableSettings.TimelineStyle.ImageTransparency = 255;
		instance5.timetableSettings.TimelineStyle.ImageAlignment = ImageAlignment.Center;
		// CellStyle leaves Font, HeaderFont, Brush and HeaderBrush null, so only colours, borders
		// and alignment are given for plain cells.
		instance5.timetableSettings.CellStyle.Font = null;
		// The darker grey 116 is used for this group's text, line and header text.
		instance5.timetableSettings.CellStyle.TextColor = Color.FromArgb(255, 116, 116, 116);
		instance5.timetableSettings.CellStyle.TextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.CellStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.CellStyle.TextShadowOffset = 1;
		instance5.timetableSettings.CellStyle.TextAlignment = TextAlignment.TopLeft;
		instance5.timetableSettings.CellStyle.TextLeftMargin = 0;
		instance5.timetableSettings.CellStyle.TextTopMargin = 0;
		instance5.timetableSettings.CellStyle.TextRightMargin = 0;
		instance5.timetableSettings.CellStyle.TextBottomMargin = 0;
		instance5.timetableSettings.CellStyle.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.BorderTopWidth = 1;
		instance5.timetableSettings.CellStyle.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.BorderLeftWidth = 1;
		instance5.timetableSettings.CellStyle.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.BorderBottomWidth = 1;
		instance5.timetableSettings.CellStyle.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.BorderRightWidth = 1;
		instance5.timetableSettings.CellStyle.LineColor = Color.FromArgb(255, 116, 116, 116);
		// This is opaque white with Brush left null. In this group, no other fill value is set
		// besides this colour.
		instance5.timetableSettings.CellStyle.FillColor = Color.FromArgb(255, 255, 255, 255);
		instance5.timetableSettings.CellStyle.Brush = null;
		instance5.timetableSettings.CellStyle.HeaderFont = null;
		instance5.timetableSettings.CellStyle.HeaderTextColor = Color.FromArgb(255, 116, 116, 116);
		instance5.timetableSettings.CellStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.CellStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.CellStyle.HeaderTextShadowOffset = 1;
		instance5.timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
		instance5.timetableSettings.CellStyle.HeaderTextTopMargin = 0;
		instance5.timetableSettings.CellStyle.HeaderTextRightMargin = 0;
		instance5.timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
		instance5.timetableSettings.CellStyle.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
		instance5.timetableSettings.CellStyle.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
		instance5.timetableSettings.CellStyle.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
		instance5.timetableSettings.CellStyle.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
		instance5.timetableSettings.CellStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance5.timetableSettings.CellStyle.HeaderBrush = null;
		instance5.timetableSettings.CellStyle.Image = null;
		instance5.timetableSettings.CellStyle.ImageIndex = -1;
		instance5.timetableSettings.CellStyle.ImageTransparency = 255;
		instance5.timetableSettings.CellStyle.ImageAlignment = ImageAlignment.Center;
		// The work-time cell group has the same layout as CellStyle but lighter text of 201, the
		// near-black fill 26 and brush 26743 that Style also uses. Cells in the work-time range
		// therefore look unlike plain cells.
		instance5.timetableSettings.WorkTimeCellStyle.Font = null;
		instance5.timetableSettings.WorkTimeCellStyle.TextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.timetableSettings.WorkTimeCellStyle.TextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.WorkTimeCellStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.WorkTimeCellStyle.TextShadowOffset = 1;
		instance5.timetableSettings.WorkTimeCellStyle.TextAlignment = TextAlignment.TopLeft;
		instance5.timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
		instance5.timetableSettings.WorkTimeCellStyle.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
		instance5.timetableSettings.WorkTimeCellStyle.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
		instance5.timetableSettings.WorkTimeCellStyle.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
		instance5.timetableSettings.WorkTimeCellStyle.LineColor = Color.FromArgb(255, 201, 201, 201);
		instance5.timetableSettings.WorkTimeCellStyle.FillColor = Color.FromArgb(255, 26, 26, 26);
		instance5.timetableSettings.WorkTimeCellStyle.Brush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26743));
		instance5.timetableSettings.WorkTimeCellStyle.HeaderFont = null;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 1;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance5.timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
		instance5.timetableSettings.WorkTimeCellStyle.Image = null;
		instance5.timetableSettings.WorkTimeCellStyle.ImageIndex = -1;
		instance5.timetableSettings.WorkTimeCellStyle.ImageTransparency = 255;
		instance5.timetableSettings.WorkTimeCellStyle.ImageAlignment = ImageAlignment.Center;
		// These are the layout sizes in the control's own units: timeline 75 with no padding, main
		// and sub headers 28 and 24, and cells 30.
		instance5.timetableSettings.TimelineSize = 75;
		instance5.timetableSettings.TimelinePadding = 0;
		instance5.timetableSettings.MainHeaderSize = 28;
		instance5.timetableSettings.SubHeaderSize = 24;
		instance5.timetableSettings.CellSize = 30;
		// Resource 26659 is read only here. InfoHeaderBrush reuses 26743 even though
		// ShowInfoHeader is disabled further down, so the brush is ready if that switch is turned
		// on.
		instance5.timetableSettings.DayHeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26659));
		instance5.timetableSettings.InfoHeaderBrush = (Brush)GraphicObject.Deserialize(StringResources.GetString(26743));
		// The range is set from 0 to 1440. The work-time hours below are separate, whole-hour
		// values.
		instance5.timetableSettings.StartTime = 0;
		instance5.timetableSettings.EndTime = 1440;
		// TimeSpan.Parse throws FormatException on malformed text and OverflowException on
		// out-of-range text, either of which stops the method. The same resource is parsed again
		// for SnapInterval, so the two spans start out equal.
		instance5.timetableSettings.CellTime = TimeSpan.Parse(StringResources.GetString(27601));
		// The work-time hours 8 and 17 pair with ShowWorkTime, which is enabled below, and with
		// WorkTimeCellStyle above.
		instance5.timetableSettings.WorkTimeStartHour = 8;
		instance5.timetableSettings.WorkTimeEndHour = 17;
		// Minutes are hidden and the twelve-hour form is on while ShowAM is off. HourFormat comes
		// from resource 27628, which GeneralFormat also reads.
		instance5.timetableSettings.MinuteFormat = MinuteFormat.Hidden;
		instance5.timetableSettings.ShowAM = State.Disabled;
		instance5.timetableSettings.TwelveHourFormat = State.Enabled;
		instance5.timetableSettings.HourFormat = StringResources.GetString(27628);
		instance5.timetableSettings.ShowMinutesInHourHeaders = State.Enabled;
		// The enum is written with its full namespace. SecondTimelineStyle is None, but an offset
		// of 1 is still stored with it.
		instance5.timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
		instance5.timetableSettings.SecondTimelineOffset = 1;
		// The current-time marker is off, yet its colours are set: opaque red for the line, and a
		// fill whose alpha of 0 makes it fully transparent.
		instance5.timetableSettings.ShowCurrentTime = State.Disabled;
		instance5.timetableSettings.NowColor = Color.FromArgb(255, 255, 0, 0);
		instance5.timetableSettings.NowFillColor = Color.FromArgb(0, 255, 255, 255);
		// Two columns are visible at once, with the day header shown.
		instance5.timetableSettings.VisibleColumns = 2;
		instance5.timetableSettings.ShowDayHeader = State.Enabled;
		// The info header is disabled, but its size of 20 and its brush are set, so enabling it
		// needs no other change.
		instance5.timetableSettings.ShowInfoHeader = State.Disabled;
		instance5.timetableSettings.DayHeaderMinSize = 20;
		instance5.timetableSettings.InfoHeaderSize = 20;
		// At most four all-day items are set. Column resizing is allowed, with a minimum column
		// size of 20 given below.
		instance5.timetableSettings.MaxAllDayItems = 4;
		instance5.timetableSettings.AllowResizeColumns = State.Enabled;
		// The header date text pattern comes from resource 27524.
		instance5.timetableSettings.HeaderDateFormat = StringResources.GetString(27524);
		instance5.timetableSettings.MinColumnSize = 20;
		// The item size has a minimum of 15 and a MaxItemSize of 0. ColumnBandSize is also 0.
		instance5.timetableSettings.MinItemSize = 15;
		instance5.timetableSettings.MaxItemSize = 0;
		instance5.timetableSettings.ColumnBandSize = 0;
		instance5.timetableSettings.ShowNavigationButtons = State.Disabled;
		instance5.timetableSettings.ShowMoreItemsCue = State.Enabled;
		// The header shadow is off, but its colour (alpha 100 black) and offset of 3 are kept.
		instance5.timetableSettings.HeaderShadowStyle = ShadowStyle.None;
		instance5.timetableSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance5.timetableSettings.HeaderShadowOffset = 3;
		// The layout is vertical, with header and timeline text rotation both enabled.
		instance5.timetableSettings.Orientation = Orientation.Vertical;
		instance5.timetableSettings.RotateHeaderTexts = State.Enabled;
		instance5.timetableSettings.RotateTimelineTexts = State.Enabled;
		// Zoom is disabled, and its factor is left at 100.
		instance5.timetableSettings.UseZoom = State.Disabled;
		instance5.timetableSettings.ZoomFactor = 100;
		instance5.timetableSettings.GeneralFormat = StringResources.GetString(27628);
		// Hour grouping is on with a count of 1.
		instance5.timetableSettings.GroupHours = State.Enabled;
		instance5.timetableSettings.GroupHourCount = 1;
		instance5.timetableSettings.ShowWorkTime = State.Enabled;
		instance5.timetableSettings.SelectWholeDayOnHeaderClick = State.Enabled;
		instance5.timetableSettings.ScrollStep = 1;
		instance5.timetableSettings.ReverseGrouping = State.Disabled;
		instance5.timetableSettings.ShowPadding = State.Enabled;
		// Snapping is off, yet SnapInterval is still parsed and can fail the same way as CellTime.
		instance5.timetableSettings.EnableSnapping = State.Disabled;
		instance5.timetableSettings.SnapInterval = TimeSpan.Parse(StringResources.GetString(27601));
		// No item action expands the active item. Day items and item spans are enabled, with an
		// item offset of 0.
		instance5.timetableSettings.ExpandActiveItemOn = ItemAction.None;
		instance5.timetableSettings.EnableDayItems = State.Enabled;
		instance5.timetableSettings.ShowItemSpans = State.Enabled;
		instance5.timetableSettings.ItemOffset = 0;
		instance5.timetableSettings.EnableAutoDayChange = State.Disabled;
		// Collisions are enabled and weekend work is disabled. These are the last values written,
		// so a failure anywhere above leaves them unset.
		instance5.timetableSettings.EnableCollisions = State.Enabled;
		instance5.timetableSettings.EnableWorkOnWeekends = State.Disabled;
	}
}
