/*
 * Fills in the dark theme's timetable settings on the shared BlackTheme.instance6 object by
 * building a fresh TimetableSettings and setting its properties one by one. Four style groups come
 * first (general, timeline, normal cell and work-time cell), each with the same run of font, text,
 * shadow, margin, border, colour, brush and image properties. Layout sizes, time range, hour
 * formats and behaviour switches follow. Fonts, brushes, time spans and format strings come from
 * StringResources by numeric id, so a missing or unparseable resource surfaces as an exception
 * partway through and leaves the settings only partly filled.
 */
using System;
using IxvoTran.Scheduling.WinForms;

			internal sealed partial class BlackTheme : Theme
			{
				/// <summary>
				/// Static initializer for the timetable part of the theme. It needs
				/// BlackTheme.instance6 to exist already, or the first assignment throws a
				/// NullReferenceException. Calling it again discards the current settings object
				/// and builds a new one, so any changes made to the old object after a previous
				/// call are lost.
				/// </summary>
				private static void InitializeDarkTimetableSettings()
				{
					// A new settings object is created before anything else because every later
					// line writes through it. The property setters below also rely on Style,
					// TimelineStyle, CellStyle and WorkTimeCellStyle being non-null on a freshly
					// built object; otherwise the first write into a group throws.
					BlackTheme.instance6.timetableSettings = new TimetableSettings(null);
					// Each new Font call creates a separate Font object. The constructor without a
					// unit argument measures size in points, so body text here is 8.25 pt and the
					// header fonts further down are 11.25 pt, three points larger.
					BlackTheme.instance6.timetableSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(39448), 8.25f);
					// FromArgb takes alpha first, so 255 means fully opaque. This blue-grey text
					// colour (176, 195, 207) appears again as the line colour and as the timeline
					// and header text colour, so changing the theme's text tone means editing each
					// of those lines.
					BlackTheme.instance6.timetableSettings.Style.TextColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					BlackTheme.instance6.timetableSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					// Alpha 40 out of 255 gives a shadow that is about 16 percent opaque. The
					// colour and the 1-pixel offset are set even though the shadow style above is
					// None.
					BlackTheme.instance6.timetableSettings.Style.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.Style.TextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
					BlackTheme.instance6.timetableSettings.Style.TextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.Style.TextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.Style.TextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.Style.TextBottomMargin = 0;
					// All four outer borders of the general style share the light grey 212, 212,
					// 212 with width 1. The same grey and width recur in the timeline, cell and
					// work-time styles.
					BlackTheme.instance6.timetableSettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.BorderTopWidth = 1;
					BlackTheme.instance6.timetableSettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.BorderLeftWidth = 1;
					BlackTheme.instance6.timetableSettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.BorderBottomWidth = 1;
					BlackTheme.instance6.timetableSettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.BorderRightWidth = 1;
					BlackTheme.instance6.timetableSettings.Style.LineColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					// Base fill (69, 74, 84) for the general style, also used for the timeline and
					// ordinary cells. Work-time cells use a lighter variant further down.
					BlackTheme.instance6.timetableSettings.Style.FillColor = System.Drawing.Color.FromArgb(255, 69, 74, 84);
					// The brush is stored as a serialized string resource and rebuilt by
					// GraphicObject.Deserialize. The explicit cast throws InvalidCastException if
					// the result is not a Brush; a null result passes through as a null brush.
					BlackTheme.instance6.timetableSettings.Style.Brush = (IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(33891)));
					BlackTheme.instance6.timetableSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(39448), 11.25f);
					BlackTheme.instance6.timetableSettings.Style.HeaderTextColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					BlackTheme.instance6.timetableSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.Style.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.Style.HeaderTextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.Style.HeaderTextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.Style.HeaderTextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.Style.HeaderTextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.Style.HeaderTextBottomMargin = 0;
					// In the general style's header, only the left and bottom header borders have
					// width 1. Top and right are 0, so their grey colour is carried but has width
					// zero.
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderTopWidth = 0;
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderLeftWidth = 1;
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderBottomWidth = 1;
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.Style.HeaderBorderRightWidth = 0;
					BlackTheme.instance6.timetableSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
					// Resource 33820 feeds several header brushes: this one, the timeline header
					// brush, DayHeaderBrush and InfoHeaderBrush. Each assignment makes its own
					// Deserialize call, so changing that one resource changes all four.
					BlackTheme.instance6.timetableSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(33820)));
					BlackTheme.instance6.timetableSettings.Style.Image = null;
					// Image is null and ImageIndex is -1 together. Neither a direct image nor an
					// indexed one is selected for this style. The same pair is repeated in every
					// style group.
					BlackTheme.instance6.timetableSettings.Style.ImageIndex = -1;
					BlackTheme.instance6.timetableSettings.Style.ImageTransparency = 255;
					BlackTheme.instance6.timetableSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
					// The timeline group starts here. It mirrors the general style except that its
					// body font is 11.25 pt rather than 8.25 pt, and it uses its own brush
					// resource.
					BlackTheme.instance6.timetableSettings.TimelineStyle.Font = new System.Drawing.Font(StringResources.GetString(39448), 11.25f);
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.TextBottomMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderTopWidth = 1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderLeftWidth = 1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderBottomWidth = 1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.BorderRightWidth = 1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.LineColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					BlackTheme.instance6.timetableSettings.TimelineStyle.FillColor = System.Drawing.Color.FromArgb(255, 69, 74, 84);
					BlackTheme.instance6.timetableSettings.TimelineStyle.Brush = ((IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(33844))));
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(39448), 11.25f);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
					// Every timeline header border has width 0, unlike the general style's header,
					// where left and bottom are 1.
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderTopWidth = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 0;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBorderRightWidth = 0;
					// Timeline header text is aligned middle-right, while the general style's
					// header uses middle-left. This is the alignment to change if hour labels
					// should sit differently against the timeline.
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleRight;
					BlackTheme.instance6.timetableSettings.TimelineStyle.HeaderBrush = (IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(33820)));
					BlackTheme.instance6.timetableSettings.TimelineStyle.Image = null;
					BlackTheme.instance6.timetableSettings.TimelineStyle.ImageIndex = -1;
					BlackTheme.instance6.timetableSettings.TimelineStyle.ImageTransparency = 255;
					BlackTheme.instance6.timetableSettings.TimelineStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
					// The cell group starts here. Font and HeaderFont are null in this group and
					// in the work-time group. Text colour drops to a neutral grey (116, 116, 116)
					// instead of the blue-grey used above.
					BlackTheme.instance6.timetableSettings.CellStyle.Font = null;
					BlackTheme.instance6.timetableSettings.CellStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
					BlackTheme.instance6.timetableSettings.CellStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.CellStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.CellStyle.TextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.CellStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
					BlackTheme.instance6.timetableSettings.CellStyle.TextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.TextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.TextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.TextBottomMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.BorderTopWidth = 1;
					BlackTheme.instance6.timetableSettings.CellStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.BorderLeftWidth = 1;
					BlackTheme.instance6.timetableSettings.CellStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.BorderBottomWidth = 1;
					BlackTheme.instance6.timetableSettings.CellStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.BorderRightWidth = 1;
					BlackTheme.instance6.timetableSettings.CellStyle.LineColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					BlackTheme.instance6.timetableSettings.CellStyle.FillColor = System.Drawing.Color.FromArgb(255, 69, 74, 84);
					// Ordinary cells get no brush, while work-time cells get a deserialized one.
					// Only the fill colour, and whatever brush the work-time style uses,
					// distinguish the two kinds of cell here.
					BlackTheme.instance6.timetableSettings.CellStyle.Brush = null;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderFont = null;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
					// Cell headers centre their text (MiddleCenter), have all four header borders
					// at width 0, and have a null header brush.
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
					BlackTheme.instance6.timetableSettings.CellStyle.HeaderBrush = null;
					BlackTheme.instance6.timetableSettings.CellStyle.Image = null;
					BlackTheme.instance6.timetableSettings.CellStyle.ImageIndex = -1;
					BlackTheme.instance6.timetableSettings.CellStyle.ImageTransparency = 255;
					BlackTheme.instance6.timetableSettings.CellStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
					// The work-time group starts here. It repeats the cell group value for value
					// except for FillColor and Brush.
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.Font = null;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.LineColor = System.Drawing.Color.FromArgb(255, 176, 195, 207);
					// The work-time fill (80, 87, 98) is the base fill (69, 74, 84) raised by 11,
					// 13 and 14 per channel. Keep that gap if the base fill is retuned, so working
					// hours stay distinguishable.
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.FillColor = System.Drawing.Color.FromArgb(255, 80, 87, 98);
					// Resource 32770 is used only here, so the work-time brush can be changed
					// without affecting other styles.
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.Brush = ((IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(32770))));
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderFont = null;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextColor = System.Drawing.Color.FromArgb(255, 116, 116, 116);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor = System.Drawing.Color.FromArgb(255, 212, 212, 212);
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.Image = null;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.ImageIndex = -1;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.ImageTransparency = 255;
					BlackTheme.instance6.timetableSettings.WorkTimeCellStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
					// From here on the lines set layout and behaviour rather than drawing style.
					// TimelineSize 75, MainHeaderSize 28, SubHeaderSize 24 and CellSize 30 are
					// plain integers; their unit is whatever TimetableSettings interprets.
					BlackTheme.instance6.timetableSettings.TimelineSize = 75;
					BlackTheme.instance6.timetableSettings.TimelinePadding = 0;
					BlackTheme.instance6.timetableSettings.MainHeaderSize = 28;
					BlackTheme.instance6.timetableSettings.SubHeaderSize = 24;
					BlackTheme.instance6.timetableSettings.CellSize = 30;
					BlackTheme.instance6.timetableSettings.DayHeaderBrush = (IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(33820)));
					BlackTheme.instance6.timetableSettings.InfoHeaderBrush = (IxvoTran.Drawing.Brush)(IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(33820)));
					// StartTime 0 and EndTime 1440 bound the displayed range. 1440 equals 24 × 60,
					// the number of minutes in one day.
					BlackTheme.instance6.timetableSettings.StartTime = 0;
					BlackTheme.instance6.timetableSettings.EndTime = 1440;
					// CellTime and SnapInterval below both parse resource 32816, so the two always
					// start equal. TimeSpan.Parse throws FormatException if the resource text is
					// not a valid time span, which stops the method partway through.
					BlackTheme.instance6.timetableSettings.CellTime = System.TimeSpan.Parse(StringResources.GetString(32816));
					// Work hours run from hour 8 to hour 17, a span of 17 − 8 = 9 hours.
					// ShowWorkTime further down is Enabled, and WorkTimeCellStyle holds the
					// matching colours.
					BlackTheme.instance6.timetableSettings.WorkTimeStartHour = 8;
					BlackTheme.instance6.timetableSettings.WorkTimeEndHour = 17;
					BlackTheme.instance6.timetableSettings.MinuteFormat = IxvoTran.Scheduling.WinForms.MinuteFormat.Hidden;
					BlackTheme.instance6.timetableSettings.ShowAM = IxvoTran.Scheduling.WinForms.State.Disabled;
					// Twelve-hour format is enabled with ShowAM disabled and minutes hidden.
					// HourFormat and GeneralFormat both read resource 32807, so they share one
					// format string.
					BlackTheme.instance6.timetableSettings.TwelveHourFormat = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.HourFormat = StringResources.GetString(32807);
					BlackTheme.instance6.timetableSettings.ShowMinutesInHourHeaders = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
					BlackTheme.instance6.timetableSettings.SecondTimelineOffset = 1;
					BlackTheme.instance6.timetableSettings.ShowCurrentTime = IxvoTran.Scheduling.WinForms.State.Disabled;
					// NowColor is opaque red. NowFillColor has alpha 0, so it is fully transparent
					// whatever its RGB. ShowCurrentTime is Disabled here anyway.
					BlackTheme.instance6.timetableSettings.NowColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
					BlackTheme.instance6.timetableSettings.NowFillColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
					// VisibleColumns is 2. The day header is shown and the info header is hidden,
					// although InfoHeaderSize (20) and InfoHeaderBrush are still filled in.
					BlackTheme.instance6.timetableSettings.VisibleColumns = 2;
					BlackTheme.instance6.timetableSettings.ShowDayHeader = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.ShowInfoHeader = IxvoTran.Scheduling.WinForms.State.Disabled;
					BlackTheme.instance6.timetableSettings.DayHeaderMinSize = 20;
					BlackTheme.instance6.timetableSettings.InfoHeaderSize = 20;
					BlackTheme.instance6.timetableSettings.MaxAllDayItems = 4;
					BlackTheme.instance6.timetableSettings.AllowResizeColumns = IxvoTran.Scheduling.WinForms.State.Enabled;
					// HeaderDateFormat comes from its own resource, 33749, separate from the hour
					// and general formats.
					BlackTheme.instance6.timetableSettings.HeaderDateFormat = StringResources.GetString(33749);
					BlackTheme.instance6.timetableSettings.MinColumnSize = 20;
					BlackTheme.instance6.timetableSettings.MinItemSize = 15;
					// MaxItemSize and ColumnBandSize are set to 0, while MinItemSize is 15 and
					// MinColumnSize is 20.
					BlackTheme.instance6.timetableSettings.MaxItemSize = 0;
					BlackTheme.instance6.timetableSettings.ColumnBandSize = 0;
					BlackTheme.instance6.timetableSettings.ShowNavigationButtons = IxvoTran.Scheduling.WinForms.State.Disabled;
					BlackTheme.instance6.timetableSettings.ShowMoreItemsCue = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.None;
					// The header shadow uses alpha 100, about 39 percent opaque and stronger than
					// the 40-alpha text shadows, with a 3-pixel offset. HeaderShadowStyle is None
					// on the line above.
					BlackTheme.instance6.timetableSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
					BlackTheme.instance6.timetableSettings.HeaderShadowOffset = 3;
					// Vertical orientation is set, and rotation is enabled for both header and
					// timeline texts.
					BlackTheme.instance6.timetableSettings.Orientation = IxvoTran.Scheduling.WinForms.Orientation.Vertical;
					BlackTheme.instance6.timetableSettings.RotateHeaderTexts = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.RotateTimelineTexts = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.UseZoom = IxvoTran.Scheduling.WinForms.State.Disabled;
					// ZoomFactor is 100, but UseZoom is Disabled on the line above.
					BlackTheme.instance6.timetableSettings.ZoomFactor = 100;
					BlackTheme.instance6.timetableSettings.GeneralFormat = StringResources.GetString(32807);
					// Hour grouping is enabled with a group count of 1. ScrollStep is also 1
					// below.
					BlackTheme.instance6.timetableSettings.GroupHours = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.GroupHourCount = 1;
					BlackTheme.instance6.timetableSettings.ShowWorkTime = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.SelectWholeDayOnHeaderClick = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.ScrollStep = 1;
					BlackTheme.instance6.timetableSettings.ReverseGrouping = IxvoTran.Scheduling.WinForms.State.Disabled;
					BlackTheme.instance6.timetableSettings.ShowPadding = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.EnableSnapping = IxvoTran.Scheduling.WinForms.State.Disabled;
					// Snapping is disabled, yet its interval is still parsed from the same
					// resource as CellTime. A bad resource string therefore throws here as well.
					BlackTheme.instance6.timetableSettings.SnapInterval = System.TimeSpan.Parse(StringResources.GetString(32816));
					BlackTheme.instance6.timetableSettings.ExpandActiveItemOn = IxvoTran.Scheduling.WinForms.ItemAction.None;
					BlackTheme.instance6.timetableSettings.EnableDayItems = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.ShowItemSpans = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.ItemOffset = 0;
					// The last block sets behaviour flags: auto day change and weekend work are
					// disabled, and collisions are enabled. This is the final assignment, so the
					// settings object is complete only after this line runs.
					BlackTheme.instance6.timetableSettings.EnableAutoDayChange = IxvoTran.Scheduling.WinForms.State.Disabled;
					BlackTheme.instance6.timetableSettings.EnableCollisions = IxvoTran.Scheduling.WinForms.State.Enabled;
					BlackTheme.instance6.timetableSettings.EnableWorkOnWeekends = IxvoTran.Scheduling.WinForms.State.Disabled;

				}
			}
