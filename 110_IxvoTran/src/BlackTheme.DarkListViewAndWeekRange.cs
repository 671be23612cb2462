/*
 * Builds the dark list-view and week-range settings on the shared instance6 object. Each method
 * creates a fresh settings object and then assigns its visual and layout properties one by one.
 * The two static methods write different fields of instance6, so they can run in either order.
 * Both write straight through instance6, so that field must already hold an object, or the first
 * assignment throws NullReferenceException. Six of the brushes are rebuilt from XML text through
 * GraphicObject.Deserialize rather than built in code.
 */
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Replaces instance6.listViewConfig with a new ListViewSettings and then styles it in a fixed
	/// order: cell settings, the outer Style, GroupHeaderStyle, and finally the view-wide sizes,
	/// formats and State switches. Because the field is reassigned, a caller still holding the
	/// previous ListViewSettings keeps its old values. Calling this again also discards any changes
	/// made to the current object. Constructor defaults survive only for properties not assigned
	/// below.
	/// </summary>
	static void InitializeDarkListViewSettings()
	{
		// The nested CellSettings, CellSettings.Style, Style and GroupHeaderStyle objects are only
		// dereferenced here, never created. The constructor must therefore supply them, or the
		// first assignment through a null level throws NullReferenceException.
		instance6.listViewConfig = new ListViewSettings(null);
		{
			// Font(string, float) measures size in points, so cell text is 8.25 pt, below the 9 pt
			// cell headers and outer style. Every text and line colour in this method is
			// 176,195,207, so changing that colour means editing each occurrence.
			instance6.listViewConfig.CellSettings.Style.Font = new Font("Microsoft Sans Serif", 8.25f);
			instance6.listViewConfig.CellSettings.Style.TextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.CellSettings.Style.TextShadowStyle = ShadowStyle.None;
			// Color.FromArgb takes alpha first, so this shadow colour is black at alpha 40 of 255.
			// It is stored even though TextShadowStyle is None.
			instance6.listViewConfig.CellSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.listViewConfig.CellSettings.Style.TextShadowOffset = 1;
			instance6.listViewConfig.CellSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.listViewConfig.CellSettings.Style.TextLeftMargin = 0;
			instance6.listViewConfig.CellSettings.Style.TextTopMargin = 0;
			instance6.listViewConfig.CellSettings.Style.TextRightMargin = 0;
			instance6.listViewConfig.CellSettings.Style.TextBottomMargin = 0;
			// All four cell border colours are 212,212,212, but only the top and right widths are
			// 1. The left and bottom widths are 0.
			instance6.listViewConfig.CellSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.BorderTopWidth = 1;
			instance6.listViewConfig.CellSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.BorderLeftWidth = 0;
			instance6.listViewConfig.CellSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.BorderBottomWidth = 0;
			instance6.listViewConfig.CellSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.BorderRightWidth = 1;
			instance6.listViewConfig.CellSettings.Style.LineColor = Color.FromArgb(255, 176, 195, 207);
			// Cells get an opaque white FillColor and no Brush. The outer Style later pairs a dark
			// FillColor with a gradient brush instead.
			instance6.listViewConfig.CellSettings.Style.FillColor = Color.FromArgb(255, 255, 255, 255);
			instance6.listViewConfig.CellSettings.Style.Brush = null;

			instance6.listViewConfig.CellSettings.Style.HeaderFont = new Font("Microsoft Sans Serif", 9f);
			instance6.listViewConfig.CellSettings.Style.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.CellSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance6.listViewConfig.CellSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.listViewConfig.CellSettings.Style.HeaderTextShadowOffset = 1;
			instance6.listViewConfig.CellSettings.Style.HeaderTextLeftMargin = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderTextTopMargin = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderTextRightMargin = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderTextBottomMargin = 0;
			// Every cell-header border width in this block is 0, although each side still receives
			// the same colour.
			instance6.listViewConfig.CellSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.HeaderBorderTopWidth = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.HeaderBorderLeftWidth = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.HeaderBorderBottomWidth = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.CellSettings.Style.HeaderBorderRightWidth = 0;
			instance6.listViewConfig.CellSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.listViewConfig.CellSettings.Style.HeaderBrush = null;
			// Image null with ImageIndex -1 is the same pair used in every style block in this
			// file.
			instance6.listViewConfig.CellSettings.Style.Image = null;
			instance6.listViewConfig.CellSettings.Style.ImageIndex = -1;
			instance6.listViewConfig.CellSettings.Style.ImageTransparency = 255;
			instance6.listViewConfig.CellSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

			// Each cell header is 20 high, smaller than the 28 of the view header and the 24 of
			// the subheader set further down.
			instance6.listViewConfig.CellSettings.Margin = 0;
			instance6.listViewConfig.CellSettings.HeaderPosition = Position.Top;
			instance6.listViewConfig.CellSettings.HeaderSize = 20;
			// ShowToday is Disabled, yet TodayColor and TodayFillColor are still assigned.
			// TodayFillColor has alpha 0, which makes it fully transparent.
			instance6.listViewConfig.CellSettings.ShowToday = State.Disabled;
			instance6.listViewConfig.CellSettings.TodayColor = Color.FromArgb(255, 255, 0, 0);
			instance6.listViewConfig.CellSettings.TodayFillColor = Color.FromArgb(0, 255, 255, 255);
			// The list cells use GeneralFormat "%D" while the week-range days use "%d". The two
			// views differ only in that code.
			instance6.listViewConfig.CellSettings.GeneralFormat = "%D";
			instance6.listViewConfig.CellSettings.FirstDayOfMonthFormat = "%M";
			instance6.listViewConfig.CellSettings.FirstDayOfYearFormat = "%M";
			instance6.listViewConfig.CellSettings.RotateHeader = State.Disabled;

			// The outer list style uses 9 pt text. Its top and left borders have width 1, unlike
			// the cells, which use top and right.
			instance6.listViewConfig.Style.Font = new Font("Microsoft Sans Serif", 9f);
			instance6.listViewConfig.Style.TextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.Style.TextShadowStyle = ShadowStyle.None;
			instance6.listViewConfig.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.listViewConfig.Style.TextShadowOffset = 1;
			instance6.listViewConfig.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.listViewConfig.Style.TextLeftMargin = 0;
			instance6.listViewConfig.Style.TextTopMargin = 0;
			instance6.listViewConfig.Style.TextRightMargin = 0;
			instance6.listViewConfig.Style.TextBottomMargin = 0;
			instance6.listViewConfig.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.BorderTopWidth = 1;
			instance6.listViewConfig.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.BorderLeftWidth = 1;
			instance6.listViewConfig.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.BorderBottomWidth = 0;
			instance6.listViewConfig.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.BorderRightWidth = 0;
			instance6.listViewConfig.Style.LineColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.Style.FillColor = Color.FromArgb(255, 69, 74, 84);
			// Deserialize's result is cast to IxvoTran.Drawing.Brush, so a result of another type
			// throws InvalidCastException here, while a null result passes through. The week-range
			// Style.Brush uses this exact XML text.
			instance6.listViewConfig.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
				"<LinearGradientBrush Color=\"ff454a54\" EndColor=\"ff383c42\" " +
				"Points=\"0,8192;16384,8192\"/>");
			// Header text is 11.25 pt, the largest size in this method. Only the right header
			// border has width 1.
			instance6.listViewConfig.Style.HeaderFont = new Font("Microsoft Sans Serif", 11.25f);
			instance6.listViewConfig.Style.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance6.listViewConfig.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.listViewConfig.Style.HeaderTextShadowOffset = 1;
			instance6.listViewConfig.Style.HeaderTextLeftMargin = 0;
			instance6.listViewConfig.Style.HeaderTextTopMargin = 0;
			instance6.listViewConfig.Style.HeaderTextRightMargin = 0;
			instance6.listViewConfig.Style.HeaderTextBottomMargin = 0;
			instance6.listViewConfig.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.HeaderBorderTopWidth = 0;
			instance6.listViewConfig.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.HeaderBorderLeftWidth = 0;
			instance6.listViewConfig.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.HeaderBorderBottomWidth = 0;
			instance6.listViewConfig.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.Style.HeaderBorderRightWidth = 1;
			instance6.listViewConfig.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			// This brush has the same Color and EndColor attributes as Style.Brush but a different
			// Points string. The same text reappears for the group-header HeaderBrush and the
			// week-range HeaderBrush. Each assignment makes its own Deserialize call.
			instance6.listViewConfig.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
				"<LinearGradientBrush Color=\"ff454a54\" EndColor=\"ff383c42\" " +
				"Points=\"0,0;0,16384\"/>");
			instance6.listViewConfig.Style.Image = null;
			instance6.listViewConfig.Style.ImageIndex = -1;
			instance6.listViewConfig.Style.ImageTransparency = 255;
			instance6.listViewConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

			instance6.listViewConfig.GroupHeaderStyle.Font = new Font("Microsoft Sans Serif", 9f);
			instance6.listViewConfig.GroupHeaderStyle.TextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.GroupHeaderStyle.TextShadowStyle = ShadowStyle.None;
			instance6.listViewConfig.GroupHeaderStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.listViewConfig.GroupHeaderStyle.TextShadowOffset = 1;
			// TopLeft is one of only two text alignments in this file that are not MiddleLeft. The
			// other is the group header's MiddleCenter.
			instance6.listViewConfig.GroupHeaderStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
			instance6.listViewConfig.GroupHeaderStyle.TextLeftMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.TextTopMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.TextRightMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.TextBottomMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.BorderTopWidth = 0;
			instance6.listViewConfig.GroupHeaderStyle.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.BorderLeftWidth = 0;
			instance6.listViewConfig.GroupHeaderStyle.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.BorderBottomWidth = 0;
			instance6.listViewConfig.GroupHeaderStyle.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.BorderRightWidth = 0;
			instance6.listViewConfig.GroupHeaderStyle.LineColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.GroupHeaderStyle.FillColor = Color.FromArgb(255, 255, 255, 255);
			// This is the only serialized brush in the file whose Color and EndColor attributes
			// differ from the others. An opaque white FillColor is set alongside it.
			instance6.listViewConfig.GroupHeaderStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
				"<LinearGradientBrush Color=\"ff565c68\" EndColor=\"ff828f99\" Points=\"8192,0;" +
				"8192,16384\"/>");
			instance6.listViewConfig.GroupHeaderStyle.HeaderFont = new Font("Microsoft Sans Serif", 11.25f);
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextShadowStyle = ShadowStyle.None;
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextShadowOffset = 1;
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextLeftMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextTopMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextRightMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextBottomMargin = 0;
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
			// Group-header header borders use width 1 on top and right only, matching the cell
			// body borders.
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderTopWidth = 1;
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderLeftWidth = 0;
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderBottomWidth = 0;
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.listViewConfig.GroupHeaderStyle.HeaderBorderRightWidth = 1;
			// MiddleCenter centres the group-header header text, while every other header text in
			// this file stays MiddleLeft.
			instance6.listViewConfig.GroupHeaderStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
			instance6.listViewConfig.GroupHeaderStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
				"<LinearGradientBrush Color=\"ff454a54\" EndColor=\"ff383c42\" " +
				"Points=\"0,0;0,16384\"/>");
			instance6.listViewConfig.GroupHeaderStyle.Image = null;
			instance6.listViewConfig.GroupHeaderStyle.ImageIndex = -1;
			instance6.listViewConfig.GroupHeaderStyle.ImageTransparency = 255;
			instance6.listViewConfig.GroupHeaderStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

			// View-wide layout is measured in TimeUnit.Day. NumberOfCells 14 against VisibleCells
			// 7 gives twice as many cells as are visible at once, and SubHeaderDivisions below is
			// also 7.
			instance6.listViewConfig.CellUnits = TimeUnit.Day;
			instance6.listViewConfig.NumberOfCells = 14;
			instance6.listViewConfig.VisibleCells = 7;
			// HeaderStyle is a flags value, and the bitwise OR switches on both Title and
			// SubheaderPerCell together.
			instance6.listViewConfig.HeaderStyle = ListViewHeaderStyles.Title | ListViewHeaderStyles.SubheaderPerCell;
			// HeaderSize and MainHeaderSize are both 28, and FooterSize and SubHeaderSize are both
			// 24. FooterFormat is set to the empty string.
			instance6.listViewConfig.HeaderSize = 28;
			instance6.listViewConfig.MainHeaderSize = 28;
			instance6.listViewConfig.FooterSize = 24;
			instance6.listViewConfig.SubHeaderSize = 24;
			instance6.listViewConfig.ContentsMargin = 0;
			instance6.listViewConfig.Orientation = Orientation.Horizontal;
			instance6.listViewConfig.ItemOrientation = Orientation.Horizontal;
			// Both week-parity brushes are null, so no brush is set for odd or even weeks.
			instance6.listViewConfig.OddWeeksBrush = null;
			instance6.listViewConfig.EvenWeeksBrush = null;
			instance6.listViewConfig.CellSpacing = 0;
			instance6.listViewConfig.TitleFormat = "%a %By";
			instance6.listViewConfig.SubTitleFormat = "%Wk.%W";
			instance6.listViewConfig.MainHeaderFormat = "%D";
			instance6.listViewConfig.FooterFormat = "";
			// The header shadow is black at alpha 100 with offset 3, stored while
			// HeaderShadowStyle is None. The week-range view uses the same three values.
			instance6.listViewConfig.HeaderShadowStyle = ShadowStyle.None;
			instance6.listViewConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
			instance6.listViewConfig.HeaderShadowOffset = 3;
			// Only group-header texts are rotated; ordinary header texts are not.
			instance6.listViewConfig.RotateHeaderTexts = State.Disabled;
			instance6.listViewConfig.RotateGroupHeaderTexts = State.Enabled;
			instance6.listViewConfig.VisibleColumns = 1;
			instance6.listViewConfig.ShowGroupHeader = State.Enabled;
			instance6.listViewConfig.GroupHeaderSize = 24;
			// Snapping is Disabled while FreeDrag is Enabled. SnapUnit is still set to Second
			// further down.
			instance6.listViewConfig.EnableSnapping = State.Disabled;
			instance6.listViewConfig.FreeDrag = State.Enabled;
			instance6.listViewConfig.EnableVirtualItemSpace = State.Disabled;
			// TotalLaneCount is 0, with EnableVirtualItemSpace Disabled just above.
			instance6.listViewConfig.TotalLaneCount = 0;
			// Navigation buttons are off, and ScrollStep is 1.
			instance6.listViewConfig.ShowNavigationButtons = State.Disabled;
			instance6.listViewConfig.ScrollStep = 1;
			instance6.listViewConfig.SubHeaderDivisions = 7;
			instance6.listViewConfig.SnapUnit = TimeUnit.Second;
			instance6.listViewConfig.EnableMilestoneMode = State.Disabled;
			instance6.listViewConfig.FilterWeekends = State.Disabled;
		}
	}

	/// <summary>
	/// Replaces instance6.weekRangeConfig with a new WeekRangeSettings and styles it in the same
	/// order as the list view: DaySettings first, then the outer Style, then view-wide options. Old
	/// references to the replaced settings object are not updated.
	/// </summary>
	static void InitializeDarkWeekRangeSettings()
	{
		// DaySettings, DaySettings.Style and Style must exist after construction for the chained
		// assignments below to succeed.
		instance6.weekRangeConfig = new WeekRangeSettings(null);
		{
			// Week-range text uses Tahoma instead of Microsoft Sans Serif, at the same point sizes
			// of 8.25, 9 and 11.25.
			instance6.weekRangeConfig.DaySettings.Style.Font = new Font("Tahoma", 8.25f);
			// Day text and lines are grey 116,116,116. Day headers use 213,217,225, and the outer
			// week-range style uses 176,195,207.
			instance6.weekRangeConfig.DaySettings.Style.TextColor = Color.FromArgb(255, 116, 116, 116);
			instance6.weekRangeConfig.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
			instance6.weekRangeConfig.DaySettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.weekRangeConfig.DaySettings.Style.TextShadowOffset = 1;
			instance6.weekRangeConfig.DaySettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.weekRangeConfig.DaySettings.Style.TextLeftMargin = 0;
			instance6.weekRangeConfig.DaySettings.Style.TextTopMargin = 0;
			instance6.weekRangeConfig.DaySettings.Style.TextRightMargin = 0;
			instance6.weekRangeConfig.DaySettings.Style.TextBottomMargin = 0;
			// Day borders have width 1 on top, bottom and right, with left 0.
			instance6.weekRangeConfig.DaySettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.BorderTopWidth = 1;
			instance6.weekRangeConfig.DaySettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.BorderLeftWidth = 0;
			instance6.weekRangeConfig.DaySettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.BorderBottomWidth = 1;
			instance6.weekRangeConfig.DaySettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.BorderRightWidth = 1;
			instance6.weekRangeConfig.DaySettings.Style.LineColor = Color.FromArgb(255, 116, 116, 116);
			instance6.weekRangeConfig.DaySettings.Style.FillColor = Color.FromArgb(255, 255, 255, 255);
			instance6.weekRangeConfig.DaySettings.Style.Brush = null;

			instance6.weekRangeConfig.DaySettings.Style.HeaderFont = new Font("Tahoma", 9f);
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextColor = Color.FromArgb(255, 213, 217, 225);
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextShadowOffset = 1;
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextLeftMargin = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextTopMargin = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextRightMargin = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextBottomMargin = 0;
			// All day-header border widths are 0.
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderTopWidth = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderLeftWidth = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderBottomWidth = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.DaySettings.Style.HeaderBorderRightWidth = 0;
			instance6.weekRangeConfig.DaySettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.weekRangeConfig.DaySettings.Style.HeaderBrush = null;
			instance6.weekRangeConfig.DaySettings.Style.Image = null;
			instance6.weekRangeConfig.DaySettings.Style.ImageIndex = -1;
			instance6.weekRangeConfig.DaySettings.Style.ImageTransparency = 255;
			instance6.weekRangeConfig.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

			instance6.weekRangeConfig.DaySettings.Margin = 0;
			instance6.weekRangeConfig.DaySettings.HeaderPosition = Position.Top;
			instance6.weekRangeConfig.DaySettings.HeaderSize = 20;
			// These are the same today settings as the list cells: disabled, with a TodayFillColor
			// at alpha 0.
			instance6.weekRangeConfig.DaySettings.ShowToday = State.Disabled;
			instance6.weekRangeConfig.DaySettings.TodayColor = Color.FromArgb(255, 255, 0, 0);
			instance6.weekRangeConfig.DaySettings.TodayFillColor = Color.FromArgb(0, 255, 255, 255);
			instance6.weekRangeConfig.DaySettings.GeneralFormat = "%d";
			instance6.weekRangeConfig.DaySettings.FirstDayOfMonthFormat = "%M";
			instance6.weekRangeConfig.DaySettings.FirstDayOfYearFormat = "%M";
			instance6.weekRangeConfig.DaySettings.RotateHeader = State.Disabled;

			// The outer week-range style draws only its left border, at width 1.
			instance6.weekRangeConfig.Style.Font = new Font("Tahoma", 9f);
			instance6.weekRangeConfig.Style.TextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.weekRangeConfig.Style.TextShadowStyle = ShadowStyle.None;
			instance6.weekRangeConfig.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.weekRangeConfig.Style.TextShadowOffset = 1;
			instance6.weekRangeConfig.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.weekRangeConfig.Style.TextLeftMargin = 0;
			instance6.weekRangeConfig.Style.TextTopMargin = 0;
			instance6.weekRangeConfig.Style.TextRightMargin = 0;
			instance6.weekRangeConfig.Style.TextBottomMargin = 0;
			instance6.weekRangeConfig.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.BorderTopWidth = 0;
			instance6.weekRangeConfig.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.BorderLeftWidth = 1;
			instance6.weekRangeConfig.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.BorderBottomWidth = 0;
			instance6.weekRangeConfig.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.BorderRightWidth = 0;
			instance6.weekRangeConfig.Style.LineColor = Color.FromArgb(255, 176, 195, 207);
			instance6.weekRangeConfig.Style.FillColor = Color.FromArgb(255, 69, 74, 84);
			// This is the same serialized text as the list view's Style.Brush, and the same cast
			// rule applies. FillColor above is the plain fill paired with it.
			instance6.weekRangeConfig.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
				"<LinearGradientBrush Color=\"ff454a54\" EndColor=\"ff383c42\" " +
				"Points=\"0,8192;16384,8192\"/>");
			// Header text is 11.25 pt, and the header borders have width 1 on top and right.
			instance6.weekRangeConfig.Style.HeaderFont = new Font("Tahoma", 11.25f);
			instance6.weekRangeConfig.Style.HeaderTextColor = Color.FromArgb(255, 176, 195, 207);
			instance6.weekRangeConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance6.weekRangeConfig.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
			instance6.weekRangeConfig.Style.HeaderTextShadowOffset = 1;
			instance6.weekRangeConfig.Style.HeaderTextLeftMargin = 0;
			instance6.weekRangeConfig.Style.HeaderTextTopMargin = 0;
			instance6.weekRangeConfig.Style.HeaderTextRightMargin = 0;
			instance6.weekRangeConfig.Style.HeaderTextBottomMargin = 0;
			instance6.weekRangeConfig.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.HeaderBorderTopWidth = 1;
			instance6.weekRangeConfig.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.HeaderBorderLeftWidth = 0;
			instance6.weekRangeConfig.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.HeaderBorderBottomWidth = 0;
			instance6.weekRangeConfig.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
			instance6.weekRangeConfig.Style.HeaderBorderRightWidth = 1;
			instance6.weekRangeConfig.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleLeft;
			instance6.weekRangeConfig.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
				"<LinearGradientBrush Color=\"ff454a54\" EndColor=\"ff383c42\" " +
				"Points=\"0,0;0,16384\"/>");
			instance6.weekRangeConfig.Style.Image = null;
			instance6.weekRangeConfig.Style.ImageIndex = -1;
			instance6.weekRangeConfig.Style.ImageTransparency = 255;
			instance6.weekRangeConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;

			// HeaderStyle here is the single value Title, with no flags combined.
			instance6.weekRangeConfig.HeaderStyle = WeekRangeHeaderStyle.Title;
			instance6.weekRangeConfig.ShowDayOfWeek = State.Enabled;
			instance6.weekRangeConfig.OddMonthsBrush = null;
			instance6.weekRangeConfig.EvenMonthsBrush = null;
			// Header heights match the list view. TimePeriodHeaderHeight is 28 like its
			// HeaderSize, and DayNamesHeaderHeight is 24 like its SubHeaderSize.
			// ReferenceHeaderHeight is 0.
			instance6.weekRangeConfig.TimePeriodHeaderHeight = 28;
			instance6.weekRangeConfig.ReferenceHeaderHeight = 0;
			instance6.weekRangeConfig.DayNamesHeaderHeight = 24;
			// The layout shows five rows by one column (VisibleColumns at the end) with ViewStyle
			// WeekPerRow. Margin and DayDistance are both 0.
			instance6.weekRangeConfig.VisibleRows = 5;
			instance6.weekRangeConfig.GroupWeekends = State.Enabled;
			instance6.weekRangeConfig.ViewStyle = WeekRangeViewStyle.WeekPerRow;
			instance6.weekRangeConfig.Margin = 0;
			instance6.weekRangeConfig.DayDistance = 0;
			// TitleFormat is followed by two separators: "-" in TitleSeparator and "/" in
			// GroupWeekendsTitleSeparator. The second is paired with GroupWeekends being Enabled
			// above.
			instance6.weekRangeConfig.TitleFormat = "%Mnn %Y";
			instance6.weekRangeConfig.TitleSeparator = "-";
			instance6.weekRangeConfig.GroupWeekendsTitleSeparator = "/";
			// Day names are shown, since ShowDayOfWeek is Enabled above, and use the Abbreviated
			// format.
			instance6.weekRangeConfig.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
			instance6.weekRangeConfig.HeaderShadowStyle = ShadowStyle.None;
			// The header shadow uses alpha 100 with offset 3, the same as the list view, while its
			// style is None.
			instance6.weekRangeConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
			instance6.weekRangeConfig.HeaderShadowOffset = 3;
			instance6.weekRangeConfig.VisibleColumns = 1;
		}
	}
}
