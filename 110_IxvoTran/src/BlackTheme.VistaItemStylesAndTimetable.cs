/*
 * Fills the shared static theme object held in instance4 with a look for items and a complete
 * timetable setup, using System.Drawing colors and fonts plus brushes rebuilt from serialized
 * text. InitializeVistaStyles sets three State flags, builds a fresh defaultStyle and turns
 * selection styling off. InitializeVistaTimetableSettings replaces timetableSettings with a new
 * object, fills its four nested styles (Style, TimelineStyle, CellStyle, WorkTimeCellStyle), then
 * sets sizes, the time range, formats and behavior switches. Both methods only write through
 * instance4, so it must be assigned before either runs. They write disjoint fields, so neither
 * depends on the other having run first.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using System;
using System.Drawing;

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Writes only the three State flags, defaultStyle and selectionStyle of instance4, and reads
	/// nothing back, so calling it again just replaces defaultStyle with another newly built Style.
	/// </summary>
	private static void InitializeVistaStyles()
	{
		// This is the first dereference of instance4, so a null instance4 throws
		// NullReferenceException here, before any style object is created.
		instance4.secondaryState = State.Enabled;
		instance4.itemsVisibleState = State.Enabled;
		instance4.tertiaryState = State.Disabled;

		// A new Style is built rather than the old one edited, so anything still holding the
		// previous defaultStyle keeps its old values.
		instance4.defaultStyle = new Style();
		// Font and HeaderFont are left null here; of the styles in this file, only the timetable's
		// main Style is given explicit Font objects.
		instance4.defaultStyle.Font = null;
		instance4.defaultStyle.TextColor = Color.FromArgb(255, 255, 255);
		// TextShadowStyle, TextShadowColor and TextShadowOffset are assigned again near the end of
		// this method (Fading, black, offset 1), and those later lines run after these, so a
		// change to the item text shadow has to be made there to take effect.
		instance4.defaultStyle.TextShadowStyle = ShadowStyle.None;
		instance4.defaultStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.defaultStyle.TextShadowOffset = 2;
		instance4.defaultStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance4.defaultStyle.TextLeftMargin = 0;
		instance4.defaultStyle.TextTopMargin = 0;
		instance4.defaultStyle.TextRightMargin = 0;
		instance4.defaultStyle.TextBottomMargin = 0;
		instance4.defaultStyle.BorderTopColor = Color.FromArgb(89, 95, 103);
		instance4.defaultStyle.BorderLeftColor = Color.FromArgb(89, 95, 103);
		instance4.defaultStyle.BorderBottomColor = Color.FromArgb(89, 95, 103);
		instance4.defaultStyle.BorderRightColor = Color.FromArgb(89, 95, 103);
		instance4.defaultStyle.LineColor = Color.FromArgb(0, 0, 0);
		// The four-argument Color.FromArgb takes alpha first, so this fill is black at alpha 48
		// out of 255, roughly 19 percent opacity, a faint tint rather than solid black.
		instance4.defaultStyle.FillColor = Color.FromArgb(48, 0, 0, 0);
		// GraphicObject.Deserialize builds an object from the quoted text and the explicit cast
		// requires it to be a Brush; if the text produces any other type, the cast throws
		// InvalidCastException and initialization stops at this line.
		instance4.defaultStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'Transparent','FillColor':'0,0,0,0','Parent':null,'SaveID':1}");
		instance4.defaultStyle.HeaderFont = null;
		instance4.defaultStyle.HeaderTextColor = Color.FromArgb(255, 255, 255);
		// HeaderTextShadowStyle and HeaderTextShadowOffset are set again a few lines down (Fading
		// and 1), and those later assignments run after these, as with the body text shadow.
		instance4.defaultStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance4.defaultStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.defaultStyle.HeaderTextShadowOffset = 2;
		instance4.defaultStyle.HeaderTextLeftMargin = 0;
		instance4.defaultStyle.HeaderTextTopMargin = 0;
		instance4.defaultStyle.HeaderTextRightMargin = 0;
		instance4.defaultStyle.HeaderTextBottomMargin = 0;
		instance4.defaultStyle.HeaderBorderBottomColor = Color.FromArgb(89, 95, 103);
		instance4.defaultStyle.HeaderBorderBottomWidth = 1;
        instance4.defaultStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.Unspecified;
		instance4.defaultStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.defaultStyle.HeaderTextShadowOffset = 1;
		instance4.defaultStyle.HeaderTextShadowStyle = ShadowStyle.Fading;
		// Unlike the item Brush above, this text names the SolidBrush type; the cast still targets
		// Brush, so whatever type the text names has to be castable to Brush.
		instance4.defaultStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.SolidBrush','Type':'Solid','BackColor':'Transparent','FillColor':'89,95,103,96','Parent':null,'SaveID':1}");
		instance4.defaultStyle.Image = null;
		// The default style uses ImageIndex -1 together with ImageTransparency -1, while every
		// nested timetable style below pairs ImageIndex -1 with ImageTransparency 255.
		instance4.defaultStyle.ImageIndex = -1;
		instance4.defaultStyle.ImageTransparency = -1;
		instance4.defaultStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.None;
		instance4.defaultStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.defaultStyle.TextShadowOffset = 1;
		instance4.defaultStyle.TextShadowStyle = ShadowStyle.Fading;
		// Selection styling is set here alongside defaultStyle, not inside it, so it is replaced
		// only when this method runs.
		instance4.selectionStyle = SelectionStyle.None;
	}

	/// <summary>
	/// Builds a new TimetableSettings in one pass: first the four nested styles in order (Style,
	/// TimelineStyle, CellStyle, WorkTimeCellStyle), then layout numbers, the time range, formats
	/// and feature switches. Any earlier timetableSettings object is dropped rather than edited.
	/// </summary>
	private static void InitializeVistaTimetableSettings()
	{
		// The constructor receives null, and the lines below dereference Style, TimelineStyle,
		// CellStyle and WorkTimeCellStyle immediately, so construction must leave all four
		// non-null or the first such line throws.
		instance4.timetableSettings = new TimetableSettings(null);
		// The main Style gets a regular 9-point body font and a bold 9-point header font;
		// TimelineStyle, CellStyle and WorkTimeCellStyle set both Font and HeaderFont to null.
		instance4.timetableSettings.Style.Font = new Font("Segoe UI", 9.0F);
		instance4.timetableSettings.Style.TextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.Style.TextShadowStyle = ShadowStyle.Fading;
		instance4.timetableSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.Style.TextShadowOffset = 1;
		instance4.timetableSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.timetableSettings.Style.TextLeftMargin = 0;
		instance4.timetableSettings.Style.TextTopMargin = 0;
		instance4.timetableSettings.Style.TextRightMargin = 0;
		instance4.timetableSettings.Style.TextBottomMargin = 0;
		// Each body border of the main Style gets a color but width 0, while its header borders
		// below get the same color at width 1.
		instance4.timetableSettings.Style.BorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.BorderTopWidth = 0;
		instance4.timetableSettings.Style.BorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.BorderLeftWidth = 0;
		instance4.timetableSettings.Style.BorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.BorderBottomWidth = 0;
		instance4.timetableSettings.Style.BorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.BorderRightWidth = 0;
		instance4.timetableSettings.Style.LineColor = Color.FromArgb(89, 95, 103);
		instance4.timetableSettings.Style.FillColor = Color.FromArgb(255, 255, 255);
		// The identical serialized text appears again for TimelineStyle's Brush and HeaderBrush,
		// so a change intended for all three has to be repeated in each place.
		instance4.timetableSettings.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'255,255,255,255','FillColor':'255,255,255,255','Parent':null,'SaveID':1}");
		instance4.timetableSettings.Style.HeaderFont = new Font("Segoe UI", 9.0F, FontStyle.Bold);
		instance4.timetableSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.Style.HeaderTextShadowStyle = ShadowStyle.Fading;
		instance4.timetableSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.Style.HeaderTextShadowOffset = 1;
		instance4.timetableSettings.Style.HeaderTextLeftMargin = 0;
		instance4.timetableSettings.Style.HeaderTextTopMargin = 0;
		instance4.timetableSettings.Style.HeaderTextRightMargin = 0;
		instance4.timetableSettings.Style.HeaderTextBottomMargin = 0;
		instance4.timetableSettings.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.HeaderBorderTopWidth = 1;
		instance4.timetableSettings.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.HeaderBorderLeftWidth = 1;
		instance4.timetableSettings.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.HeaderBorderBottomWidth = 1;
		instance4.timetableSettings.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.Style.HeaderBorderRightWidth = 1;
		instance4.timetableSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// This header brush text is close to InfoHeaderBrush near the end but not identical, so
		// the two headers are configured separately.
		instance4.timetableSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'89,95,103,255','FillColor':'38,45,61,255','Parent':null,'SaveID':1}");
		instance4.timetableSettings.Style.Image = null;
		instance4.timetableSettings.Style.ImageIndex = -1;
		instance4.timetableSettings.Style.ImageTransparency = 255;
		instance4.timetableSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// TimelineStyle matches the main Style in shadows, alignment, fill, header borders and
		// image settings; it differs in its null fonts, its body borders (width 1 in a lighter
		// color) and its LineColor.
		instance4.timetableSettings.TimelineStyle.Font = null;
		instance4.timetableSettings.TimelineStyle.TextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.TimelineStyle.TextShadowStyle = ShadowStyle.Fading;
		instance4.timetableSettings.TimelineStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.TimelineStyle.TextShadowOffset = 1;
		instance4.timetableSettings.TimelineStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.timetableSettings.TimelineStyle.TextLeftMargin = 0;
		instance4.timetableSettings.TimelineStyle.TextTopMargin = 0;
		instance4.timetableSettings.TimelineStyle.TextRightMargin = 0;
		instance4.timetableSettings.TimelineStyle.TextBottomMargin = 0;
		instance4.timetableSettings.TimelineStyle.BorderTopColor = Color.FromArgb(89, 95, 103);
		instance4.timetableSettings.TimelineStyle.BorderTopWidth = 1;
		instance4.timetableSettings.TimelineStyle.BorderLeftColor = Color.FromArgb(89, 95, 103);
		instance4.timetableSettings.TimelineStyle.BorderLeftWidth = 1;
		instance4.timetableSettings.TimelineStyle.BorderBottomColor = Color.FromArgb(89, 95, 103);
		instance4.timetableSettings.TimelineStyle.BorderBottomWidth = 1;
		instance4.timetableSettings.TimelineStyle.BorderRightColor = Color.FromArgb(89, 95, 103);
		instance4.timetableSettings.TimelineStyle.BorderRightWidth = 1;
		instance4.timetableSettings.TimelineStyle.LineColor = Color.FromArgb(171, 175, 180);
		instance4.timetableSettings.TimelineStyle.FillColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.TimelineStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'255,255,255,255','FillColor':'255,255,255,255','Parent':null,'SaveID':1}");
		instance4.timetableSettings.TimelineStyle.HeaderFont = null;
		instance4.timetableSettings.TimelineStyle.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.TimelineStyle.HeaderTextShadowStyle = ShadowStyle.Fading;
		instance4.timetableSettings.TimelineStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.TimelineStyle.HeaderTextShadowOffset = 1;
		instance4.timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
		instance4.timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
		instance4.timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
		instance4.timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
		instance4.timetableSettings.TimelineStyle.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.TimelineStyle.HeaderBorderTopWidth = 1;
		instance4.timetableSettings.TimelineStyle.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 1;
		instance4.timetableSettings.TimelineStyle.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 1;
		instance4.timetableSettings.TimelineStyle.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.timetableSettings.TimelineStyle.HeaderBorderRightWidth = 1;
		instance4.timetableSettings.TimelineStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance4.timetableSettings.TimelineStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'255,255,255,255','FillColor':'255,255,255,255','Parent':null,'SaveID':1}");
		instance4.timetableSettings.TimelineStyle.Image = null;
		instance4.timetableSettings.TimelineStyle.ImageIndex = -1;
		instance4.timetableSettings.TimelineStyle.ImageTransparency = 255;
		instance4.timetableSettings.TimelineStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// CellStyle draws body borders at width 1 but sets every header border width to 0, the
		// reverse of the main Style's border widths.
		instance4.timetableSettings.CellStyle.Font = null;
		instance4.timetableSettings.CellStyle.TextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.CellStyle.TextShadowStyle = ShadowStyle.Fading;
		instance4.timetableSettings.CellStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.CellStyle.TextShadowOffset = 1;
		instance4.timetableSettings.CellStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.timetableSettings.CellStyle.TextLeftMargin = 0;
		instance4.timetableSettings.CellStyle.TextTopMargin = 0;
		instance4.timetableSettings.CellStyle.TextRightMargin = 0;
		instance4.timetableSettings.CellStyle.TextBottomMargin = 0;
		instance4.timetableSettings.CellStyle.BorderTopColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.BorderTopWidth = 1;
		instance4.timetableSettings.CellStyle.BorderLeftColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.BorderLeftWidth = 1;
		instance4.timetableSettings.CellStyle.BorderBottomColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.BorderBottomWidth = 1;
		instance4.timetableSettings.CellStyle.BorderRightColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.BorderRightWidth = 1;
		instance4.timetableSettings.CellStyle.LineColor = Color.FromArgb(89, 95, 103);
		instance4.timetableSettings.CellStyle.FillColor = Color.FromArgb(255, 255, 255);
		// Of the two cell styles, only WorkTimeCellStyle receives a body brush; here both Brush
		// and HeaderBrush are null.
		instance4.timetableSettings.CellStyle.Brush = null;
		instance4.timetableSettings.CellStyle.HeaderFont = null;
		instance4.timetableSettings.CellStyle.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.CellStyle.HeaderTextShadowStyle = ShadowStyle.Fading;
		instance4.timetableSettings.CellStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.CellStyle.HeaderTextShadowOffset = 1;
		instance4.timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
		instance4.timetableSettings.CellStyle.HeaderTextTopMargin = 0;
		instance4.timetableSettings.CellStyle.HeaderTextRightMargin = 0;
		instance4.timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
		instance4.timetableSettings.CellStyle.HeaderBorderTopColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
		instance4.timetableSettings.CellStyle.HeaderBorderLeftColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
		instance4.timetableSettings.CellStyle.HeaderBorderBottomColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
		instance4.timetableSettings.CellStyle.HeaderBorderRightColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
		instance4.timetableSettings.CellStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance4.timetableSettings.CellStyle.HeaderBrush = null;
		instance4.timetableSettings.CellStyle.Image = null;
		instance4.timetableSettings.CellStyle.ImageIndex = -1;
		instance4.timetableSettings.CellStyle.ImageTransparency = 255;
		instance4.timetableSettings.CellStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// WorkTimeCellStyle copies CellStyle's border colors and widths but turns text shadows off
		// (None, offset 2) and uses a black LineColor, unlike the Fading shadows at offset 1 in
		// the other three nested styles.
		instance4.timetableSettings.WorkTimeCellStyle.Font = null;
		instance4.timetableSettings.WorkTimeCellStyle.TextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.WorkTimeCellStyle.TextShadowStyle = ShadowStyle.None;
		instance4.timetableSettings.WorkTimeCellStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.WorkTimeCellStyle.TextShadowOffset = 2;
		instance4.timetableSettings.WorkTimeCellStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.BorderTopColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
		instance4.timetableSettings.WorkTimeCellStyle.BorderLeftColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
		instance4.timetableSettings.WorkTimeCellStyle.BorderBottomColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
		instance4.timetableSettings.WorkTimeCellStyle.BorderRightColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
		instance4.timetableSettings.WorkTimeCellStyle.LineColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.WorkTimeCellStyle.FillColor = Color.FromArgb(255, 255, 255);
		// Its FillColor text is the same as DayHeaderBrush's further down, though this one names
		// the SolidBrush type and that one names Brush; both go through the same Brush cast.
		instance4.timetableSettings.WorkTimeCellStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.SolidBrush','Type':'Solid','BackColor':'Transparent','FillColor':'245, 247, 249, 255','Parent':null,'SaveID':1}");
		instance4.timetableSettings.WorkTimeCellStyle.HeaderFont = null;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 2;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor = Color.FromArgb(120, 124, 142);
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance4.timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
		instance4.timetableSettings.WorkTimeCellStyle.Image = null;
		instance4.timetableSettings.WorkTimeCellStyle.ImageIndex = -1;
		instance4.timetableSettings.WorkTimeCellStyle.ImageTransparency = 255;
		instance4.timetableSettings.WorkTimeCellStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance4.timetableSettings.TimelineSize = 45;
		instance4.timetableSettings.TimelinePadding = 10;
		instance4.timetableSettings.MainHeaderSize = 24;
		instance4.timetableSettings.SubHeaderSize = 0;
		instance4.timetableSettings.CellSize = 25;
		instance4.timetableSettings.DayHeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'Transparent','FillColor':'245, 247, 249, 255','Parent':null,'SaveID':1}");
		instance4.timetableSettings.InfoHeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("{'T':'IxvoTran.Drawing.Brush','Type':'Solid','BackColor':'89,95,103,255','FillColor':'49,55,73,255','Parent':null,'SaveID':1}");
		// StartTime and EndTime are plain integers while CellTime is a TimeSpan, so the range and
		// the cell length are stored in different forms and changing one does not adjust the
		// other.
		instance4.timetableSettings.StartTime = 0;
		instance4.timetableSettings.EndTime = 1440;
		instance4.timetableSettings.CellTime = TimeSpan.FromMinutes(30);
		// The work-time hours here go together with ShowWorkTime further down and with
		// WorkTimeCellStyle above; all three are set independently in this method.
		instance4.timetableSettings.WorkTimeStartHour = 8;
		instance4.timetableSettings.WorkTimeEndHour = 17;
		instance4.timetableSettings.MinuteFormat = MinuteFormat.LeadingZero;
		instance4.timetableSettings.ShowAM = State.Enabled;
		instance4.timetableSettings.TwelveHourFormat = State.Enabled;
		instance4.timetableSettings.ShowMinutesInHourHeaders = State.Enabled;
		// SecondTimelineOffset is given a value even though SecondTimelineStyle is None, so it is
		// stored ready if the style is changed.
		instance4.timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
		instance4.timetableSettings.SecondTimelineOffset = 1;
		instance4.timetableSettings.ShowCurrentTime = State.Enabled;
		// The three-argument Color.FromArgb supplies full alpha 255, so NowColor and NowFillColor
		// are the same opaque color.
		instance4.timetableSettings.NowColor = Color.FromArgb(255, 140, 0);
		instance4.timetableSettings.NowFillColor = Color.FromArgb(255, 140, 0);
		instance4.timetableSettings.VisibleColumns = 1;
		instance4.timetableSettings.ShowDayHeader = State.Enabled;
		instance4.timetableSettings.ShowInfoHeader = State.Disabled;
		instance4.timetableSettings.DayHeaderMinSize = 20;
		instance4.timetableSettings.InfoHeaderSize = 20;
		instance4.timetableSettings.MaxAllDayItems = 4;
		instance4.timetableSettings.AllowResizeColumns = State.Enabled;
		// In .NET custom date syntax this pattern gives the full weekday name, a comma, the
		// abbreviated month name and the day of the month as two digits with a leading zero.
		instance4.timetableSettings.HeaderDateFormat = "dddd, MMM dd";
		instance4.timetableSettings.MaxItemSize = 0;
		instance4.timetableSettings.MinColumnSize = 20;
		instance4.timetableSettings.MinItemSize = 15;
		instance4.timetableSettings.ColumnBandSize = 5;
		instance4.timetableSettings.ShowNavigationButtons = State.Disabled;
		instance4.timetableSettings.ShowMoreItemsCue = State.Enabled;
		instance4.timetableSettings.HeaderShadowStyle = ShadowStyle.Fading;
		// Alpha comes first in this FromArgb call, so the header shadow is black at 50 out of 255,
		// about 20 percent opacity, unlike the opaque black used for text shadows.
		instance4.timetableSettings.HeaderShadowColor = Color.FromArgb(50, 0, 0, 0);
		instance4.timetableSettings.HeaderShadowOffset = 3;
		// Vertical orientation is set together with both Rotate flags enabled; the three are plain
		// assignments and none is checked against the others here.
		instance4.timetableSettings.Orientation = Orientation.Vertical;
		instance4.timetableSettings.RotateHeaderTexts = State.Enabled;
		instance4.timetableSettings.RotateTimelineTexts = State.Enabled;
		// ZoomFactor is stored as 100 even while UseZoom is disabled, so the value sits ready for
		// when zoom is turned on.
		instance4.timetableSettings.UseZoom = State.Disabled;
		instance4.timetableSettings.ZoomFactor = 100;
		// "g" is the .NET standard format for a short date followed by a short time.
		instance4.timetableSettings.GeneralFormat = "g";
		// Grouping is enabled with a group count of 1, and ReverseGrouping is set separately a few
		// lines below.
		instance4.timetableSettings.GroupHours = State.Enabled;
		instance4.timetableSettings.GroupHourCount = 1;
		instance4.timetableSettings.ShowWorkTime = State.Enabled;
		instance4.timetableSettings.SelectWholeDayOnHeaderClick = State.Enabled;
		instance4.timetableSettings.ScrollStep = 1;
		instance4.timetableSettings.ReverseGrouping = State.Disabled;
		instance4.timetableSettings.ShowPadding = State.Enabled;
		// Snapping is disabled, but SnapInterval is still set, to the same 30 minutes as CellTime;
		// the two TimeSpans are separate values, so changing one leaves the other as it is.
		instance4.timetableSettings.EnableSnapping = State.Disabled;
		instance4.timetableSettings.SnapInterval = TimeSpan.FromMinutes(30);
		instance4.timetableSettings.ExpandActiveItemOn = ItemAction.None;
		instance4.timetableSettings.EnableDayItems = State.Enabled;
		instance4.timetableSettings.ShowItemSpans = State.Enabled;
		instance4.timetableSettings.ItemOffset = 0;
		instance4.timetableSettings.EnableAutoDayChange = State.Disabled;
		instance4.timetableSettings.EnableCollisions = State.Enabled;
		// This is the last assignment, and nothing in this method reads the settings back, so the
		// switch lines in this block can be reordered without changing the result of this method.
		instance4.timetableSettings.EnableWorkOnWeekends = State.Disabled;
	}
}
