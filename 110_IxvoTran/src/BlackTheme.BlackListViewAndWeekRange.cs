/*
 * Fills in the black theme's list view and week range settings on the shared instance5 object, one
 * property at a time. InitializeBlackListViewSettings and InitializeBlackWeekRangeSettings each
 * first assign a new settings object built with a null argument, which replaces any object already
 * in that field, and then set its nested cell or day style, its outer style and its layout values.
 * Font family names, date formats and serialized brushes come from StringResources.GetString by
 * numeric id, while colors are literal ARGB values. Both methods dereference instance5 directly,
 * so it must already be assigned when either runs, or the first statement throws
 * NullReferenceException. The two methods write separate fields and read nothing the other writes,
 * so their relative order does not matter.
 */
using System.Drawing;

using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Builds the list view configuration in four passes: the per-cell style and cell layout under
	/// CellSettings, the view's own Style, GroupHeaderStyle, and then the view-wide size, format
	/// and behavior values. Every font here uses the family name at resource id 25396, at 8.25, 9
	/// or 11.25 points, since the Font(string, float) constructor measures in points.
	/// </summary>
	private static void InitializeBlackListViewSettings()
	{
		// Calling this method again discards everything set on the previous listViewConfig object,
		// because the field gets a brand new settings object before any property is set.
		instance5.listViewConfig = new ListViewSettings(null);
		// Each style property gets its own new Font rather than sharing one instance, so changing
		// one style's font later does not affect the others.
		instance5.listViewConfig.CellSettings.Style.Font = new Font(StringResources.GetString(25396), 8.25f);
		// Alpha 255 makes the color fully opaque; 201 on each of red, green and blue gives a light
		// neutral gray.
		instance5.listViewConfig.CellSettings.Style.TextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.listViewConfig.CellSettings.Style.TextShadowStyle = ShadowStyle.None;
		// Alpha 40 of 255 is about 16 percent opaque black, but the shadow style above is None, so
		// these shadow values only take effect if that style is changed.
		instance5.listViewConfig.CellSettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.listViewConfig.CellSettings.Style.TextShadowOffset = 1;
		instance5.listViewConfig.CellSettings.Style.TextAlignment = TextAlignment.MiddleLeft;
		instance5.listViewConfig.CellSettings.Style.TextLeftMargin = 0;
		instance5.listViewConfig.CellSettings.Style.TextTopMargin = 0;
		instance5.listViewConfig.CellSettings.Style.TextRightMargin = 0;
		instance5.listViewConfig.CellSettings.Style.TextBottomMargin = 0;
		// Cells use a 212 gray for every border color, yet only the top and right widths are 1,
		// while left and bottom are 0, so each cell draws a line on its top and right edges only.
		instance5.listViewConfig.CellSettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.BorderTopWidth = 1;
		instance5.listViewConfig.CellSettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.BorderLeftWidth = 0;
		instance5.listViewConfig.CellSettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.BorderBottomWidth = 0;
		instance5.listViewConfig.CellSettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.BorderRightWidth = 1;
		instance5.listViewConfig.CellSettings.Style.LineColor = Color.FromArgb(255, 201, 201, 201);
		// The cell fill is opaque white, and the cell Brush on the next line is null, so no brush
		// is given for cells.
		instance5.listViewConfig.CellSettings.Style.FillColor = Color.FromArgb(255, 255, 255, 255);
		instance5.listViewConfig.CellSettings.Style.Brush = null;
		instance5.listViewConfig.CellSettings.Style.HeaderFont = new Font(StringResources.GetString(25396), 9f);
		instance5.listViewConfig.CellSettings.Style.HeaderTextColor = Color.FromArgb(255, 201, 201, 201);
		instance5.listViewConfig.CellSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.listViewConfig.CellSettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.listViewConfig.CellSettings.Style.HeaderTextShadowOffset = 1;
		instance5.listViewConfig.CellSettings.Style.HeaderTextLeftMargin = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderTextTopMargin = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderTextRightMargin = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderTextBottomMargin = 0;
		// All four cell header border widths in this block are 0, so the 212 gray colors set here
		// are given only for use if a width is raised.
		instance5.listViewConfig.CellSettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.HeaderBorderTopWidth = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.HeaderBorderLeftWidth = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.HeaderBorderBottomWidth = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.CellSettings.Style.HeaderBorderRightWidth = 0;
		instance5.listViewConfig.CellSettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance5.listViewConfig.CellSettings.Style.HeaderBrush = null;
		// Image is null and ImageIndex is -1, the usual index for no selection, so no image is
		// chosen for cells.
		instance5.listViewConfig.CellSettings.Style.Image = null;
		instance5.listViewConfig.CellSettings.Style.ImageIndex = -1;
		instance5.listViewConfig.CellSettings.Style.ImageTransparency = 255;
		instance5.listViewConfig.CellSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance5.listViewConfig.CellSettings.Margin = 0;
		instance5.listViewConfig.CellSettings.HeaderPosition = Position.Top;
		// Cell headers sit on top of each cell and are 20 high, within the 28-high view header set
		// further down.
		instance5.listViewConfig.CellSettings.HeaderSize = 20;
		instance5.listViewConfig.CellSettings.ShowToday = State.Disabled;
		// TodayColor is opaque red and TodayFillColor has alpha 0, fully transparent; ShowToday is
		// Disabled just above, so both are preset values.
		instance5.listViewConfig.CellSettings.TodayColor = Color.FromArgb(255, 255, 0, 0);
		instance5.listViewConfig.CellSettings.TodayFillColor = Color.FromArgb(0, 255, 255, 255);
		instance5.listViewConfig.CellSettings.GeneralFormat = StringResources.GetString(25390);
		// The first-day-of-month and first-day-of-year formats read the same resource id 25387, so
		// both kinds of date use one format string.
		instance5.listViewConfig.CellSettings.FirstDayOfMonthFormat = StringResources.GetString(25387);
		instance5.listViewConfig.CellSettings.FirstDayOfYearFormat = StringResources.GetString(25387);
		instance5.listViewConfig.CellSettings.RotateHeader = State.Disabled;
		// The view's own Style starts here; its text gray of 190 is slightly darker than the cell
		// text gray of 201.
		instance5.listViewConfig.Style.Font = new Font(StringResources.GetString(25396), 9f);
		instance5.listViewConfig.Style.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.listViewConfig.Style.TextShadowStyle = ShadowStyle.None;
		instance5.listViewConfig.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.listViewConfig.Style.TextShadowOffset = 1;
		instance5.listViewConfig.Style.TextAlignment = TextAlignment.MiddleLeft;
		instance5.listViewConfig.Style.TextLeftMargin = 0;
		instance5.listViewConfig.Style.TextTopMargin = 0;
		instance5.listViewConfig.Style.TextRightMargin = 0;
		instance5.listViewConfig.Style.TextBottomMargin = 0;
		instance5.listViewConfig.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.Style.BorderTopWidth = 1;
		instance5.listViewConfig.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		// The outer style turns on the top and left borders, width 1 each, the opposite pair from
		// the cells' top and right borders.
		instance5.listViewConfig.Style.BorderLeftWidth = 1;
		instance5.listViewConfig.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.Style.BorderBottomWidth = 0;
		instance5.listViewConfig.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.Style.BorderRightWidth = 0;
		instance5.listViewConfig.Style.LineColor = Color.FromArgb(255, 190, 190, 190);
		// An opaque near-black fill of 26 on each channel is the dark backdrop of the black theme,
		// paired with the brush deserialized next.
		instance5.listViewConfig.Style.FillColor = Color.FromArgb(255, 26, 26, 26);
		// The explicit cast throws InvalidCastException if the deserialized object is not a
		// IxvoTran Brush. A null result passes through and leaves the style without a brush.
		instance5.listViewConfig.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(25301));
		// The outer header font is 11.25 points, the largest size in this method, against 9 points
		// for cell headers and 8.25 for cell text.
		instance5.listViewConfig.Style.HeaderFont = new Font(StringResources.GetString(25396), 11.25f);
		instance5.listViewConfig.Style.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.listViewConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.listViewConfig.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.listViewConfig.Style.HeaderTextShadowOffset = 1;
		instance5.listViewConfig.Style.HeaderTextLeftMargin = 0;
		instance5.listViewConfig.Style.HeaderTextTopMargin = 0;
		instance5.listViewConfig.Style.HeaderTextRightMargin = 0;
		instance5.listViewConfig.Style.HeaderTextBottomMargin = 0;
		instance5.listViewConfig.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.Style.HeaderBorderTopWidth = 0;
		instance5.listViewConfig.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.Style.HeaderBorderLeftWidth = 0;
		instance5.listViewConfig.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.Style.HeaderBorderBottomWidth = 0;
		instance5.listViewConfig.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		// Only the right edge of the outer header gets a border of width 1; the other three header
		// widths are 0.
		instance5.listViewConfig.Style.HeaderBorderRightWidth = 1;
		instance5.listViewConfig.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		// The header brush string at id 25305 is also used for GroupHeaderStyle.HeaderBrush
		// further down; each assignment calls Deserialize again on that string.
		instance5.listViewConfig.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(25305));
		instance5.listViewConfig.Style.Image = null;
		instance5.listViewConfig.Style.ImageIndex = -1;
		instance5.listViewConfig.Style.ImageTransparency = 255;
		instance5.listViewConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// Group header text is aligned TopLeft, unlike the MiddleLeft text of the cell and outer
		// styles.
		instance5.listViewConfig.GroupHeaderStyle.Font = new Font(StringResources.GetString(25396), 9f);
		instance5.listViewConfig.GroupHeaderStyle.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.listViewConfig.GroupHeaderStyle.TextShadowStyle = ShadowStyle.None;
		instance5.listViewConfig.GroupHeaderStyle.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.listViewConfig.GroupHeaderStyle.TextShadowOffset = 1;
		instance5.listViewConfig.GroupHeaderStyle.TextAlignment = TextAlignment.TopLeft;
		instance5.listViewConfig.GroupHeaderStyle.TextLeftMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.TextTopMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.TextRightMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.TextBottomMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.BorderTopWidth = 0;
		instance5.listViewConfig.GroupHeaderStyle.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.BorderLeftWidth = 0;
		instance5.listViewConfig.GroupHeaderStyle.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.BorderBottomWidth = 0;
		instance5.listViewConfig.GroupHeaderStyle.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.BorderRightWidth = 0;
		instance5.listViewConfig.GroupHeaderStyle.LineColor = Color.FromArgb(255, 190, 190, 190);
		instance5.listViewConfig.GroupHeaderStyle.FillColor = Color.FromArgb(255, 255, 255, 255);
		// The group header body brush comes from its own resource id 25293, separate from the
		// outer style's brush at id 25301.
		instance5.listViewConfig.GroupHeaderStyle.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(25293));
		instance5.listViewConfig.GroupHeaderStyle.HeaderFont = new Font(StringResources.GetString(25396), 11.25f);
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextShadowOffset = 1;
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextLeftMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextTopMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextRightMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextBottomMargin = 0;
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// Group header headers draw top and right borders of width 1, while left and bottom stay
		// 0.
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderTopWidth = 1;
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderLeftWidth = 0;
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderBottomWidth = 0;
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.listViewConfig.GroupHeaderStyle.HeaderBorderRightWidth = 1;
		// Group header titles are centered both ways, unlike the MiddleLeft header text of the
		// other two styles.
		instance5.listViewConfig.GroupHeaderStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance5.listViewConfig.GroupHeaderStyle.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(25305));
		instance5.listViewConfig.GroupHeaderStyle.Image = null;
		instance5.listViewConfig.GroupHeaderStyle.ImageIndex = -1;
		instance5.listViewConfig.GroupHeaderStyle.ImageTransparency = 255;
		instance5.listViewConfig.GroupHeaderStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// With a one-day cell unit, 14 cells cover two weeks, and 7 visible cells show one week of
		// them at a time: 14 / 7 = 2 screens of cells.
		instance5.listViewConfig.CellUnits = TimeUnit.Day;
		instance5.listViewConfig.NumberOfCells = 14;
		instance5.listViewConfig.VisibleCells = 7;
		// The flags are combined with a bitwise or, so the header shows both a title and a
		// subheader for each cell.
		instance5.listViewConfig.HeaderStyle = ListViewHeaderStyles.Title | ListViewHeaderStyles.SubheaderPerCell;
		// The view header and main header are both 28 high; footer, subheader and group header
		// (set below) are 24 each.
		instance5.listViewConfig.HeaderSize = 28;
		instance5.listViewConfig.MainHeaderSize = 28;
		instance5.listViewConfig.FooterSize = 24;
		instance5.listViewConfig.SubHeaderSize = 24;
		instance5.listViewConfig.ContentsMargin = 0;
		instance5.listViewConfig.Orientation = Orientation.Horizontal;
		instance5.listViewConfig.ItemOrientation = Orientation.Horizontal;
		// Both week-striping brushes are null, so no separate brush is given for odd or even
		// weeks.
		instance5.listViewConfig.OddWeeksBrush = null;
		instance5.listViewConfig.EvenWeeksBrush = null;
		instance5.listViewConfig.CellSpacing = 0;
		// The title, subtitle and main header formats are read from resource ids 25329, 25337 and
		// 25317.
		instance5.listViewConfig.TitleFormat = StringResources.GetString(25329);
		instance5.listViewConfig.SubTitleFormat = StringResources.GetString(25337);
		instance5.listViewConfig.MainHeaderFormat = StringResources.GetString(25317);
		instance5.listViewConfig.FooterFormat = "";
		// Header shadow values use black at alpha 100 of 255, about 39 percent, offset 3, but the
		// style is None, so they apply only if the style changes.
		instance5.listViewConfig.HeaderShadowStyle = ShadowStyle.None;
		instance5.listViewConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance5.listViewConfig.HeaderShadowOffset = 3;
		instance5.listViewConfig.RotateHeaderTexts = State.Disabled;
		// Group header texts are rotated while the general header texts are not.
		instance5.listViewConfig.RotateGroupHeaderTexts = State.Enabled;
		instance5.listViewConfig.VisibleColumns = 1;
		instance5.listViewConfig.ShowGroupHeader = State.Enabled;
		instance5.listViewConfig.GroupHeaderSize = 24;
		// Snapping is off, yet SnapUnit is still set to Second below, so enabling snapping later
		// uses one-second steps.
		instance5.listViewConfig.EnableSnapping = State.Disabled;
		instance5.listViewConfig.FreeDrag = State.Enabled;
		instance5.listViewConfig.EnableVirtualItemSpace = State.Disabled;
		// A lane count of 0 goes with EnableVirtualItemSpace being Disabled on the line above.
		instance5.listViewConfig.TotalLaneCount = 0;
		instance5.listViewConfig.ShowNavigationButtons = State.Disabled;
		instance5.listViewConfig.ScrollStep = 1;
		// Seven subheader divisions match the seven visible day cells, giving one division per
		// visible day.
		instance5.listViewConfig.SubHeaderDivisions = 7;
		instance5.listViewConfig.SnapUnit = TimeUnit.Second;
		instance5.listViewConfig.EnableMilestoneMode = State.Disabled;
		instance5.listViewConfig.FilterWeekends = State.Disabled;
	}

	/// <summary>
	/// Builds the week range configuration in the same order as the list view method: day style and
	/// day layout under DaySettings, the outer Style, then header, row and format values. Every
	/// font here uses the family name at resource id 25200, not the list view's 25396.
	/// </summary>
	private static void InitializeBlackWeekRangeSettings()
	{
		instance5.weekRangeConfig = new WeekRangeSettings(null);
		// Day text is 8.25 points, the same size as list view cell text.
		instance5.weekRangeConfig.DaySettings.Style.Font = new Font(StringResources.GetString(25200), 8.25f);
		// Day text and day lines use an opaque 116 gray, darker than the list view cell text gray
		// of 201.
		instance5.weekRangeConfig.DaySettings.Style.TextColor = Color.FromArgb(255, 116, 116, 116);
		instance5.weekRangeConfig.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
		instance5.weekRangeConfig.DaySettings.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.weekRangeConfig.DaySettings.Style.TextShadowOffset = 1;
		instance5.weekRangeConfig.DaySettings.Style.TextAlignment = TextAlignment.MiddleLeft;
		instance5.weekRangeConfig.DaySettings.Style.TextLeftMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.TextTopMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.TextRightMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.TextBottomMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// Days draw top, bottom and right borders of width 1 and no left border, unlike list view
		// cells, which leave out the bottom edge too.
		instance5.weekRangeConfig.DaySettings.Style.BorderTopWidth = 1;
		instance5.weekRangeConfig.DaySettings.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.BorderLeftWidth = 0;
		instance5.weekRangeConfig.DaySettings.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.BorderBottomWidth = 1;
		instance5.weekRangeConfig.DaySettings.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.BorderRightWidth = 1;
		instance5.weekRangeConfig.DaySettings.Style.LineColor = Color.FromArgb(255, 116, 116, 116);
		instance5.weekRangeConfig.DaySettings.Style.FillColor = Color.FromArgb(255, 255, 255, 255);
		instance5.weekRangeConfig.DaySettings.Style.Brush = null;
		instance5.weekRangeConfig.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(25200), 9f);
		// Day header text is a light gray with blue at 225, just above red at 213 and green at
		// 217.
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextColor = Color.FromArgb(255, 213, 217, 225);
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextShadowOffset = 1;
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextTopMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextRightMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextBottomMargin = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderLeftWidth = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderBottomWidth = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance5.weekRangeConfig.DaySettings.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		// Day header and day body brushes are both null, so days rely on the fill color of white
		// given above.
		instance5.weekRangeConfig.DaySettings.Style.HeaderBrush = null;
		instance5.weekRangeConfig.DaySettings.Style.Image = null;
		instance5.weekRangeConfig.DaySettings.Style.ImageIndex = -1;
		instance5.weekRangeConfig.DaySettings.Style.ImageTransparency = 255;
		instance5.weekRangeConfig.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance5.weekRangeConfig.DaySettings.Margin = 0;
		instance5.weekRangeConfig.DaySettings.HeaderPosition = Position.Top;
		instance5.weekRangeConfig.DaySettings.HeaderSize = 20;
		instance5.weekRangeConfig.DaySettings.ShowToday = State.Disabled;
		instance5.weekRangeConfig.DaySettings.TodayColor = Color.FromArgb(255, 255, 0, 0);
		instance5.weekRangeConfig.DaySettings.TodayFillColor = Color.FromArgb(0, 255, 255, 255);
		// General day format comes from id 25109, while first-of-month and first-of-year both read
		// id 25088, so both kinds of date share one format.
		instance5.weekRangeConfig.DaySettings.GeneralFormat = StringResources.GetString(25109);
		instance5.weekRangeConfig.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(25088);
		instance5.weekRangeConfig.DaySettings.FirstDayOfYearFormat = StringResources.GetString(25088);
		instance5.weekRangeConfig.DaySettings.RotateHeader = State.Disabled;
		// The outer style's text is centered at the top, unlike the MiddleLeft alignment of its
		// header text set below.
		instance5.weekRangeConfig.Style.Font = new Font(StringResources.GetString(25200), 9f);
		instance5.weekRangeConfig.Style.TextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.weekRangeConfig.Style.TextShadowStyle = ShadowStyle.None;
		instance5.weekRangeConfig.Style.TextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.weekRangeConfig.Style.TextShadowOffset = 1;
		instance5.weekRangeConfig.Style.TextAlignment = TextAlignment.TopCenter;
		instance5.weekRangeConfig.Style.TextLeftMargin = 0;
		instance5.weekRangeConfig.Style.TextTopMargin = 0;
		instance5.weekRangeConfig.Style.TextRightMargin = 0;
		instance5.weekRangeConfig.Style.TextBottomMargin = 0;
		instance5.weekRangeConfig.Style.BorderTopColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.Style.BorderTopWidth = 0;
		instance5.weekRangeConfig.Style.BorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		// Only the left border of the outer style has width 1.
		instance5.weekRangeConfig.Style.BorderLeftWidth = 1;
		instance5.weekRangeConfig.Style.BorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.Style.BorderBottomWidth = 0;
		instance5.weekRangeConfig.Style.BorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.Style.BorderRightWidth = 0;
		instance5.weekRangeConfig.Style.LineColor = Color.FromArgb(255, 201, 201, 201);
		// The outer fill of 40 gray per channel is a little lighter than the list view's 26.
		instance5.weekRangeConfig.Style.FillColor = Color.FromArgb(255, 40, 40, 40);
		// Body and header brushes come from ids 28118 and 28122 through the same
		// deserialize-and-cast step as the list view brushes, so a non-brush object throws
		// InvalidCastException here too.
		instance5.weekRangeConfig.Style.Brush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(28118));
		instance5.weekRangeConfig.Style.HeaderFont = new Font(StringResources.GetString(25200), 11.25f);
		instance5.weekRangeConfig.Style.HeaderTextColor = Color.FromArgb(255, 190, 190, 190);
		instance5.weekRangeConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance5.weekRangeConfig.Style.HeaderTextShadowColor = Color.FromArgb(40, 0, 0, 0);
		instance5.weekRangeConfig.Style.HeaderTextShadowOffset = 1;
		instance5.weekRangeConfig.Style.HeaderTextLeftMargin = 0;
		instance5.weekRangeConfig.Style.HeaderTextTopMargin = 0;
		instance5.weekRangeConfig.Style.HeaderTextRightMargin = 0;
		instance5.weekRangeConfig.Style.HeaderTextBottomMargin = 0;
		instance5.weekRangeConfig.Style.HeaderBorderTopColor = Color.FromArgb(255, 212, 212, 212);
		// The outer header draws top and right borders of width 1, as the list view's group header
		// headers do.
		instance5.weekRangeConfig.Style.HeaderBorderTopWidth = 1;
		instance5.weekRangeConfig.Style.HeaderBorderLeftColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.Style.HeaderBorderLeftWidth = 0;
		instance5.weekRangeConfig.Style.HeaderBorderBottomColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.Style.HeaderBorderBottomWidth = 0;
		instance5.weekRangeConfig.Style.HeaderBorderRightColor = Color.FromArgb(255, 212, 212, 212);
		instance5.weekRangeConfig.Style.HeaderBorderRightWidth = 1;
		instance5.weekRangeConfig.Style.HeaderTextAlignment = TextAlignment.MiddleLeft;
		instance5.weekRangeConfig.Style.HeaderBrush = (IxvoTran.Drawing.Brush)GraphicObject.Deserialize(StringResources.GetString(28122));
		instance5.weekRangeConfig.Style.Image = null;
		instance5.weekRangeConfig.Style.ImageIndex = -1;
		instance5.weekRangeConfig.Style.ImageTransparency = 255;
		instance5.weekRangeConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// The header style is Title alone, a single value, where the list view combines two flags.
		instance5.weekRangeConfig.HeaderStyle = WeekRangeHeaderStyle.Title;
		instance5.weekRangeConfig.ShowDayOfWeek = State.Enabled;
		instance5.weekRangeConfig.OddMonthsBrush = null;
		instance5.weekRangeConfig.EvenMonthsBrush = null;
		// The time period header is 28 high and the day names header 24, matching the list view's
		// header and subheader sizes; the reference header is given height 0.
		instance5.weekRangeConfig.TimePeriodHeaderHeight = 28;
		instance5.weekRangeConfig.ReferenceHeaderHeight = 0;
		instance5.weekRangeConfig.DayNamesHeaderHeight = 24;
		// Five visible rows with the WeekPerRow view style set below lay out five week rows at
		// once.
		instance5.weekRangeConfig.VisibleRows = 5;
		// Weekends are grouped, and GroupWeekendsTitleSeparator below gives the separator text
		// used for grouped weekend titles.
		instance5.weekRangeConfig.GroupWeekends = State.Enabled;
		instance5.weekRangeConfig.ViewStyle = WeekRangeViewStyle.WeekPerRow;
		instance5.weekRangeConfig.Margin = 0;
		instance5.weekRangeConfig.DayDistance = 0;
		// Title format and both separators are read from resource ids 28047, 27950 and 27875.
		instance5.weekRangeConfig.TitleFormat = StringResources.GetString(28047);
		instance5.weekRangeConfig.TitleSeparator = StringResources.GetString(27950);
		instance5.weekRangeConfig.GroupWeekendsTitleSeparator = StringResources.GetString(27875);
		// Day names are abbreviated and shown, since ShowDayOfWeek is Enabled above.
		instance5.weekRangeConfig.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		instance5.weekRangeConfig.HeaderShadowStyle = ShadowStyle.None;
		// Header shadow values repeat the list view's: alpha 100 black, offset 3, with the style
		// left at None.
		instance5.weekRangeConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance5.weekRangeConfig.HeaderShadowOffset = 3;
		// One visible column, the same value the list view uses.
		instance5.weekRangeConfig.VisibleColumns = 1;
	}
}
