/*
 * Builds a list-view settings object and a week-range settings object in a violet and purple
 * palette and stores them on the shared instance2 object. Each static method first builds local
 * LinearGradientBrush objects. It then replaces its target field with a newly constructed settings
 * object and assigns a long run of style, size, format and flag properties on it, handing each
 * gradient over through Clone. The two methods write separate fields (listViewConfig and
 * weekRangeConfig), so their order does not matter, but instance2 must be ready before either
 * runs. Format strings and font family names come from StringResources by numeric key.
 */
using System.Drawing;
using IxvoTran.Drawing;
using System.Text;

using IxvoTran.Scheduling.WinForms;

using WinForms = IxvoTran.Scheduling.WinForms;
using Drawing2D = System.Drawing.Drawing2D;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using ShadowStyle = IxvoTran.Scheduling.ShadowStyle;

/// <summary>
/// Represents the colors and settings used to paint a Calendar in the Black style.
/// </summary>
sealed partial class BlackTheme : Theme
{
    /// <summary>
    /// Replaces instance2.listViewConfig with a new ListViewSettings and sets it up as a vertical
    /// list of day cells. Three gradients are built first; then cell, group-header and overall
    /// styles, sizes, counts and format strings are assigned. CellSettings, GroupHeaderStyle and
    /// Style are written here without being created, so the code relies on the ListViewSettings
    /// constructor having already supplied them.
    /// </summary>
    static void InitializeLilaListViewSettings()
	{
		#region Settings code
		// A vertical (Angle 90) three-stop blend: the Positions and Colors arrays below pair up by
		// index, giving white at 0, medium orchid at the midpoint 0.5 and violet at 1. Both
		// constructor colors are Color.Empty; only the blend names real colors.
		LinearGradientBrush groupHeaderBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		groupHeaderBrush.Angle = 90;
		// ColorBlend(3) is sized for three stops, and the two assignments that follow replace its
		// arrays with arrays of the same length. Because stops are matched by index, an edit that
		// adds or removes a stop has to change both arrays together.
		groupHeaderBrush.InterpolationColors = new Drawing2D.ColorBlend(3);
		groupHeaderBrush.InterpolationColors.Positions = new float[3] {0, 0.5f, 1};
		groupHeaderBrush.InterpolationColors.Colors = new Color[3] {Color.White, Color.MediumOrchid, Color.Violet};
		LinearGradientBrush cellHeaderBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		// An angle of 0 runs this gradient horizontally, unlike groupHeaderBrush.
		cellHeaderBrush.Angle = 0;
		cellHeaderBrush.InterpolationColors = new Drawing2D.ColorBlend(3);
		cellHeaderBrush.InterpolationColors.Positions = new float[3] {0, 0.5f, 1};
		// Transparent at both ends with violet only at 0.5, so the colour peaks in the middle of
		// the band. This gradient becomes the cell header brush, and the cell header borders
		// further down have width 0.
		cellHeaderBrush.InterpolationColors.Colors = new Color[3] {Color.Transparent, Color.Violet, Color.Transparent};
		// These colours and stops are the same as groupHeaderBrush, but the angle is 0 instead of 90. This
		// brush is horizontal while the group header brush is vertical.
		LinearGradientBrush headerBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		headerBrush.Angle = 0;
		headerBrush.InterpolationColors = new Drawing2D.ColorBlend(3);
		headerBrush.InterpolationColors.Positions = new float[3] {0, 0.5f, 1};
		headerBrush.InterpolationColors.Colors = new Color[3] {Color.White, Color.MediumOrchid, Color.Violet};
		// ListViewSettings is constructed with a null argument. Assigning it here drops whatever
		// listViewConfig held before, so calling this method again resets every list-view setting
		// to the values below.
		instance2.listViewConfig = new ListViewSettings(null);
		instance2.listViewConfig.ContentsMargin = 1;
		// The month-start format uses resource 35403, while the year-start and general formats
		// share 35448, so a day that opens a year gets the same format string as an ordinary day.
		instance2.listViewConfig.CellSettings.FirstDayOfMonthFormat = StringResources.GetString(35403);
		instance2.listViewConfig.CellSettings.FirstDayOfYearFormat = StringResources.GetString(35448);
		instance2.listViewConfig.CellSettings.GeneralFormat = StringResources.GetString(35448);
		// Cell headers sit on the left edge, size 20, with RotateHeader off. The week-range day
		// headers, by contrast, are placed at Top.
		instance2.listViewConfig.CellSettings.HeaderPosition = WinForms.Position.Left;
		instance2.listViewConfig.CellSettings.HeaderSize = 20;
		instance2.listViewConfig.CellSettings.Margin = 0;
		instance2.listViewConfig.CellSettings.RotateHeader = State.Disabled;
		instance2.listViewConfig.CellSettings.ShowToday = WinForms.State.Enabled;
		// Every list-view font in this method uses the family name returned by resource 35429 at
		// size 8. Cell fonts are regular, while the group-header and overall header fonts below
		// add FontStyle.Bold.
		instance2.listViewConfig.CellSettings.Style.Font = new Font(StringResources.GetString(35429), (float)8);
		instance2.listViewConfig.CellSettings.Style.TextColor = Color.Black;
		// The shadow colour and offset are filled in even though the style is None. The same None,
		// black, offset 2 triple repeats for every text and header-text shadow in both methods.
		instance2.listViewConfig.CellSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.CellSettings.Style.TextShadowColor = Color.Black;
		instance2.listViewConfig.CellSettings.Style.TextShadowOffset = 2;
		instance2.listViewConfig.CellSettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance2.listViewConfig.CellSettings.Style.TextLeftMargin = 0;
		instance2.listViewConfig.CellSettings.Style.TextTopMargin = 0;
		instance2.listViewConfig.CellSettings.Style.TextRightMargin = 0;
		instance2.listViewConfig.CellSettings.Style.TextBottomMargin = 0;
		// Cell bodies get a violet border of width 1 on all four sides, lighter than the purple
		// used for the overall list border. Their own Brush is set to null, leaving white
		// FillColor as the only fill given.
		instance2.listViewConfig.CellSettings.Style.BorderTopColor = Color.Violet;
		instance2.listViewConfig.CellSettings.Style.BorderTopWidth = 1;
		instance2.listViewConfig.CellSettings.Style.BorderLeftColor = Color.Violet;
		instance2.listViewConfig.CellSettings.Style.BorderLeftWidth = 1;
		instance2.listViewConfig.CellSettings.Style.BorderBottomColor = Color.Violet;
		instance2.listViewConfig.CellSettings.Style.BorderBottomWidth = 1;
		instance2.listViewConfig.CellSettings.Style.BorderRightColor = Color.Violet;
		instance2.listViewConfig.CellSettings.Style.BorderRightWidth = 1;
		instance2.listViewConfig.CellSettings.Style.LineColor = Color.Purple;
		instance2.listViewConfig.CellSettings.Style.FillColor = Color.White;
		instance2.listViewConfig.CellSettings.Style.Brush = null;
		instance2.listViewConfig.CellSettings.Style.HeaderFont = new Font(StringResources.GetString(35429), (float)8);
		instance2.listViewConfig.CellSettings.Style.HeaderTextColor = Color.Black;
		instance2.listViewConfig.CellSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.CellSettings.Style.HeaderTextShadowColor = Color.Black;
		instance2.listViewConfig.CellSettings.Style.HeaderTextShadowOffset = 2;
		instance2.listViewConfig.CellSettings.Style.HeaderTextLeftMargin = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderTextTopMargin = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderTextRightMargin = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderTextBottomMargin = 0;
		// Cell header borders keep a purple colour but have width 0 on every side, so no side of
		// the cell header gets a border width.
		instance2.listViewConfig.CellSettings.Style.HeaderBorderTopColor = Color.Purple;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderTopWidth = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderLeftColor = Color.Purple;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderLeftWidth = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderBottomColor = Color.Purple;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderBottomWidth = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderRightColor = Color.Purple;
		instance2.listViewConfig.CellSettings.Style.HeaderBorderRightWidth = 0;
		instance2.listViewConfig.CellSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		// The local gradient goes through GraphicObject.Clone and is cast with as, which yields
		// null rather than throwing if the result is not an IxvoTran Brush. The same pattern hands
		// each local gradient in this file to exactly one style.
		instance2.listViewConfig.CellSettings.Style.HeaderBrush = ((GraphicObject)cellHeaderBrush).Clone() as global::IxvoTran.Drawing.Brush;
		instance2.listViewConfig.CellSettings.Style.Image = null;
		instance2.listViewConfig.CellSettings.Style.ImageIndex = -2;
		instance2.listViewConfig.CellSettings.Style.ImageAlignment = ImageAlignment.Center;
		instance2.listViewConfig.CellSettings.Style.ImageTransparency = 255;
		// Color.FromArgb(0, 255, 255, 255) is white with alpha 0, fully transparent, unlike the
		// opaque orange TodayFillColor that follows.
		instance2.listViewConfig.CellSettings.TodayColor = Color.FromArgb(0, 255, 255, 255);
		instance2.listViewConfig.CellSettings.TodayFillColor = Color.Orange;
		// CellUnits is Day. With NumberOfCells 14 and VisibleCells 7 further down, the cell count
		// is twice the visible count, and SubHeaderDivisions is also 7.
		instance2.listViewConfig.CellUnits = WinForms.TimeUnit.Day;
		instance2.listViewConfig.CellSpacing = 2;
		// Milestone mode, weekend filtering, snapping, virtual item space and free drag are all
		// Disabled here, although SnapUnit is still set to Second below.
		instance2.listViewConfig.EnableMilestoneMode = WinForms.State.Disabled;
		instance2.listViewConfig.FilterWeekends = WinForms.State.Disabled;
		instance2.listViewConfig.EnableSnapping = WinForms.State.Disabled;
		instance2.listViewConfig.EnableVirtualItemSpace = WinForms.State.Disabled;
		// FromArgb with three arguments gives an opaque RGB colour. Even weeks get this pink
		// brush, while OddWeeksBrush is set to null further down.
		instance2.listViewConfig.EvenWeeksBrush = new SolidBrush(Color.FromArgb(255, 200, 255));
		instance2.listViewConfig.FreeDrag = WinForms.State.Disabled;
		// GroupHeaderSize is 0 and ShowGroupHeader is Disabled below, yet the full
		// GroupHeaderStyle is still assigned, including the vertical groupHeaderBrush.
		instance2.listViewConfig.GroupHeaderSize = 0;
		instance2.listViewConfig.GroupHeaderStyle.Font = new Font(StringResources.GetString(35429), (float)8);
		instance2.listViewConfig.GroupHeaderStyle.TextColor = Color.Black;
		instance2.listViewConfig.GroupHeaderStyle.TextShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.GroupHeaderStyle.TextShadowColor = Color.Black;
		instance2.listViewConfig.GroupHeaderStyle.TextShadowOffset = 2;
		instance2.listViewConfig.GroupHeaderStyle.TextAlignment = TextAlignment.TopLeft;
		instance2.listViewConfig.GroupHeaderStyle.TextLeftMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.TextTopMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.TextRightMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.TextBottomMargin = 0;
		// Group headers pair purple body borders of width 1 with medium orchid header borders of
		// width 1, the same pairing the overall Style uses further down.
		instance2.listViewConfig.GroupHeaderStyle.BorderTopColor = Color.Purple;
		instance2.listViewConfig.GroupHeaderStyle.BorderTopWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.BorderLeftColor = Color.Purple;
		instance2.listViewConfig.GroupHeaderStyle.BorderLeftWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.BorderBottomColor = Color.Purple;
		instance2.listViewConfig.GroupHeaderStyle.BorderBottomWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.BorderRightColor = Color.Purple;
		instance2.listViewConfig.GroupHeaderStyle.BorderRightWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.LineColor = Color.Purple;
		instance2.listViewConfig.GroupHeaderStyle.FillColor = Color.White;
		// RGB(255, 240, 255) is a paler tint than the even-week RGB(255, 200, 255). The
		// group-header and overall list styles share it, and the week-range Style uses it too.
		instance2.listViewConfig.GroupHeaderStyle.Brush = new SolidBrush(Color.FromArgb(255, 240, 255));
		instance2.listViewConfig.GroupHeaderStyle.HeaderFont = new Font(StringResources.GetString(35429), (float)8, FontStyle.Bold);
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextColor = Color.Black;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextShadowColor = Color.Black;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextShadowOffset = 2;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextLeftMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextTopMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextRightMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextBottomMargin = 0;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderTopColor = Color.MediumOrchid;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderTopWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderLeftColor = Color.MediumOrchid;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderLeftWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderBottomColor = Color.MediumOrchid;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderBottomWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderRightColor = Color.MediumOrchid;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBorderRightWidth = 1;
		instance2.listViewConfig.GroupHeaderStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance2.listViewConfig.GroupHeaderStyle.HeaderBrush = ((GraphicObject)groupHeaderBrush).Clone() as global::IxvoTran.Drawing.Brush;
		instance2.listViewConfig.GroupHeaderStyle.Image = null;
		instance2.listViewConfig.GroupHeaderStyle.ImageIndex = -2;
		instance2.listViewConfig.GroupHeaderStyle.ImageAlignment = ImageAlignment.Center;
		instance2.listViewConfig.GroupHeaderStyle.ImageTransparency = 255;
		// FromArgb(100, 0, 0, 0) is black at alpha 100 out of 255. This colour and the offset of 3
		// are set while HeaderShadowStyle is None, with the same three values as the week-range
		// header shadow.
		instance2.listViewConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance2.listViewConfig.HeaderShadowOffset = 3;
		instance2.listViewConfig.HeaderShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.HeaderSize = 50;
		instance2.listViewConfig.MainHeaderSize = 24;
		instance2.listViewConfig.FooterSize = 24;
		instance2.listViewConfig.SubHeaderSize = 24;
		instance2.listViewConfig.SubHeaderDivisions = 7;
		// HeaderStyle is a flags value: Title and SubheaderPerCell are combined with bitwise OR,
		// so both are set at once. Removing one means dropping it from the OR expression.
		instance2.listViewConfig.HeaderStyle = ListViewHeaderStyles.Title | ListViewHeaderStyles.SubheaderPerCell;
		instance2.listViewConfig.NumberOfCells = 14;
		instance2.listViewConfig.OddWeeksBrush = null;
		// The list runs vertically, and both header and group-header texts are rotated, whereas
		// the cell headers above had RotateHeader Disabled.
		instance2.listViewConfig.Orientation = WinForms.Orientation.Vertical;
		instance2.listViewConfig.RotateHeaderTexts = WinForms.State.Enabled;
		instance2.listViewConfig.RotateGroupHeaderTexts = WinForms.State.Enabled;
		instance2.listViewConfig.SnapUnit = WinForms.TimeUnit.Second;
		instance2.listViewConfig.ScrollStep = 1;
		instance2.listViewConfig.ShowGroupHeader = WinForms.State.Disabled;
		instance2.listViewConfig.ShowNavigationButtons = WinForms.State.Disabled;
		instance2.listViewConfig.Style.Font = new Font(StringResources.GetString(35429), (float)8);
		instance2.listViewConfig.Style.TextColor = Color.Black;
		instance2.listViewConfig.Style.TextShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.Style.TextShadowColor = Color.Black;
		instance2.listViewConfig.Style.TextShadowOffset = 2;
		instance2.listViewConfig.Style.TextAlignment = TextAlignment.TopLeft;
		instance2.listViewConfig.Style.TextLeftMargin = 0;
		instance2.listViewConfig.Style.TextTopMargin = 0;
		instance2.listViewConfig.Style.TextRightMargin = 0;
		instance2.listViewConfig.Style.TextBottomMargin = 0;
		// The overall list border is purple at width 1 on all sides, with medium orchid header
		// borders and the horizontal headerBrush assigned below.
		instance2.listViewConfig.Style.BorderTopColor = Color.Purple;
		instance2.listViewConfig.Style.BorderTopWidth = 1;
		instance2.listViewConfig.Style.BorderLeftColor = Color.Purple;
		instance2.listViewConfig.Style.BorderLeftWidth = 1;
		instance2.listViewConfig.Style.BorderBottomColor = Color.Purple;
		instance2.listViewConfig.Style.BorderBottomWidth = 1;
		instance2.listViewConfig.Style.BorderRightColor = Color.Purple;
		instance2.listViewConfig.Style.BorderRightWidth = 1;
		instance2.listViewConfig.Style.LineColor = Color.Purple;
		instance2.listViewConfig.Style.FillColor = Color.White;
		instance2.listViewConfig.Style.Brush = new SolidBrush(Color.FromArgb(255, 240, 255));
		instance2.listViewConfig.Style.HeaderFont = new Font(StringResources.GetString(35429), (float)8, FontStyle.Bold);
		instance2.listViewConfig.Style.HeaderTextColor = Color.Black;
		instance2.listViewConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.listViewConfig.Style.HeaderTextShadowColor = Color.Black;
		instance2.listViewConfig.Style.HeaderTextShadowOffset = 2;
		instance2.listViewConfig.Style.HeaderTextLeftMargin = 0;
		instance2.listViewConfig.Style.HeaderTextTopMargin = 0;
		instance2.listViewConfig.Style.HeaderTextRightMargin = 0;
		instance2.listViewConfig.Style.HeaderTextBottomMargin = 0;
		instance2.listViewConfig.Style.HeaderBorderTopColor = Color.MediumOrchid;
		instance2.listViewConfig.Style.HeaderBorderTopWidth = 1;
		instance2.listViewConfig.Style.HeaderBorderLeftColor = Color.MediumOrchid;
		instance2.listViewConfig.Style.HeaderBorderLeftWidth = 1;
		instance2.listViewConfig.Style.HeaderBorderBottomColor = Color.MediumOrchid;
		instance2.listViewConfig.Style.HeaderBorderBottomWidth = 1;
		instance2.listViewConfig.Style.HeaderBorderRightColor = Color.MediumOrchid;
		instance2.listViewConfig.Style.HeaderBorderRightWidth = 1;
		instance2.listViewConfig.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance2.listViewConfig.Style.HeaderBrush = ((GraphicObject)headerBrush).Clone() as global::IxvoTran.Drawing.Brush;
		instance2.listViewConfig.Style.Image = null;
		instance2.listViewConfig.Style.ImageIndex = -2;
		instance2.listViewConfig.Style.ImageAlignment = ImageAlignment.Center;
		instance2.listViewConfig.Style.ImageTransparency = 255;
		instance2.listViewConfig.TotalLaneCount = 0;
		// The title, sub-title and main header formats each come from their own resource key,
		// unlike the cell formats above, where two settings share one key.
		instance2.listViewConfig.TitleFormat = StringResources.GetString(35354);
		instance2.listViewConfig.SubTitleFormat = StringResources.GetString(35342);
		instance2.listViewConfig.MainHeaderFormat = StringResources.GetString(35365);
		instance2.listViewConfig.FooterFormat = "";
		instance2.listViewConfig.VisibleColumns = 1;
		instance2.listViewConfig.VisibleCells = 7;
		#endregion
	}

    /// <summary>
    /// Replaces instance2.weekRangeConfig with a new WeekRangeSettings and configures a
    /// week-per-row view. Two gradients are built, then day cells, the overall style, header
    /// heights and title formats are assigned. As in the list-view method, DaySettings and Style
    /// are written without being created here, so the WeekRangeSettings constructor has to supply
    /// them.
    /// </summary>
    static void InitializeLilaWeekRangeSettings()
	{
		#region Settings code
		// Same white, medium orchid and violet stops at Angle 90 as the list view's
		// groupHeaderBrush. Here the gradient ends up on the week range's overall Style.
		LinearGradientBrush headerBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		headerBrush.Angle = 90;
		headerBrush.InterpolationColors = new Drawing2D.ColorBlend(3);
		headerBrush.InterpolationColors.Positions = new float[3] {0, 0.5f, 1};
		headerBrush.InterpolationColors.Colors = new Color[3] {Color.White, Color.MediumOrchid, Color.Violet};
		LinearGradientBrush dayHeaderBrush = new LinearGradientBrush(Color.Empty, Color.Empty);
		// Unlike the list view's cellHeaderBrush, this transparent-violet-transparent band runs vertically,
		// at angle 90, across the day headers.
		dayHeaderBrush.Angle = 90;
		dayHeaderBrush.InterpolationColors = new Drawing2D.ColorBlend(3);
		dayHeaderBrush.InterpolationColors.Positions = new float[3] {0, 0.5f, 1};
		dayHeaderBrush.InterpolationColors.Colors = new Color[3] {Color.Transparent, Color.Violet, Color.Transparent};
		// Constructed with a null argument. Reassigning the field discards any earlier week-range
		// settings, so a repeated call resets them.
		instance2.weekRangeConfig = new WeekRangeSettings(null);
		// DayDistance 0 and Margin 0 further down set no spacing between day cells. The day-names
		// header row is 24 high, using the abbreviated format, with ShowDayOfWeek Enabled below.
		instance2.weekRangeConfig.DayDistance = 0;
		instance2.weekRangeConfig.DayNamesHeaderHeight = 24;
		instance2.weekRangeConfig.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		// Mirrors the list-view cell formats: month starts use resource 46572, while year starts
		// and ordinary days share 46485.
		instance2.weekRangeConfig.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(46572);
		instance2.weekRangeConfig.DaySettings.FirstDayOfYearFormat = StringResources.GetString(46485);
		instance2.weekRangeConfig.DaySettings.GeneralFormat = StringResources.GetString(46485);
		// Day headers sit along the top, size 20, with TopRight header text alignment, where the
		// list-view cell headers use Left and MiddleCenter.
		instance2.weekRangeConfig.DaySettings.HeaderPosition = WinForms.Position.Top;
		instance2.weekRangeConfig.DaySettings.HeaderSize = 20;
		instance2.weekRangeConfig.DaySettings.Margin = 0;
		instance2.weekRangeConfig.DaySettings.RotateHeader = State.Disabled;
		instance2.weekRangeConfig.DaySettings.ShowToday = WinForms.State.Enabled;
		// All week-range fonts use the family name from resource 46482 at size 8. Day text and day
		// headers are regular, while the overall Style text and header fonts are bold.
		instance2.weekRangeConfig.DaySettings.Style.Font = new Font(StringResources.GetString(46482), (float)8);
		instance2.weekRangeConfig.DaySettings.Style.TextColor = Color.Black;
		instance2.weekRangeConfig.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
		instance2.weekRangeConfig.DaySettings.Style.TextShadowColor = Color.Black;
		instance2.weekRangeConfig.DaySettings.Style.TextShadowOffset = 2;
		instance2.weekRangeConfig.DaySettings.Style.TextAlignment = TextAlignment.TopLeft;
		instance2.weekRangeConfig.DaySettings.Style.TextLeftMargin = 0;
		instance2.weekRangeConfig.DaySettings.Style.TextTopMargin = 0;
		instance2.weekRangeConfig.DaySettings.Style.TextRightMargin = 0;
		instance2.weekRangeConfig.DaySettings.Style.TextBottomMargin = 0;
		// Day cells repeat the list-view cell look: violet borders of width 1, purple lines, white
		// fill and a null Brush.
		instance2.weekRangeConfig.DaySettings.Style.BorderTopColor = Color.Violet;
		instance2.weekRangeConfig.DaySettings.Style.BorderTopWidth = 1;
		instance2.weekRangeConfig.DaySettings.Style.BorderLeftColor = Color.Violet;
		instance2.weekRangeConfig.DaySettings.Style.BorderLeftWidth = 1;
		instance2.weekRangeConfig.DaySettings.Style.BorderBottomColor = Color.Violet;
		instance2.weekRangeConfig.DaySettings.Style.BorderBottomWidth = 1;
		instance2.weekRangeConfig.DaySettings.Style.BorderRightColor = Color.Violet;
		instance2.weekRangeConfig.DaySettings.Style.BorderRightWidth = 1;
		instance2.weekRangeConfig.DaySettings.Style.LineColor = Color.Purple;
		instance2.weekRangeConfig.DaySettings.Style.FillColor = Color.White;
		instance2.weekRangeConfig.DaySettings.Style.Brush = null;
		instance2.weekRangeConfig.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(46482), (float)8);
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextColor = Color.Black;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextShadowColor = Color.Black;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextShadowOffset = 2;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextTopMargin = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextRightMargin = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextBottomMargin = 0;
		// Day header borders are purple with width 0 on every side, as for the list-view cell
		// headers.
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderTopColor = Color.Purple;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderLeftColor = Color.Purple;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderLeftWidth = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderBottomColor = Color.Purple;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderBottomWidth = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderRightColor = Color.Purple;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance2.weekRangeConfig.DaySettings.Style.HeaderTextAlignment = TextAlignment.TopRight;
		instance2.weekRangeConfig.DaySettings.Style.HeaderBrush = ((GraphicObject)dayHeaderBrush).Clone() as global::IxvoTran.Drawing.Brush;
		instance2.weekRangeConfig.DaySettings.Style.Image = null;
		instance2.weekRangeConfig.DaySettings.Style.ImageIndex = -2;
		instance2.weekRangeConfig.DaySettings.Style.ImageAlignment = ImageAlignment.Center;
		instance2.weekRangeConfig.DaySettings.Style.ImageTransparency = 255;
		// Alpha 0 makes TodayColor fully transparent white; TodayFillColor is opaque orange, the
		// same pair as the list-view cells.
		instance2.weekRangeConfig.DaySettings.TodayColor = Color.FromArgb(0, 255, 255, 255);
		instance2.weekRangeConfig.DaySettings.TodayFillColor = Color.Orange;
		// Even months get the opaque pink RGB(255, 200, 255) brush and OddMonthsBrush is set to
		// null below. This is the month-based counterpart of the list view's even and odd week
		// brushes.
		instance2.weekRangeConfig.EvenMonthsBrush = new SolidBrush(Color.FromArgb(255, 200, 255));
		// Weekend grouping is on, and the separator placed between grouped weekend titles comes
		// from resource 46492.
		instance2.weekRangeConfig.GroupWeekends = State.Enabled;
		instance2.weekRangeConfig.GroupWeekendsTitleSeparator = StringResources.GetString(46492);
		instance2.weekRangeConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance2.weekRangeConfig.HeaderShadowOffset = 3;
		instance2.weekRangeConfig.HeaderShadowStyle = ShadowStyle.None;
		// HeaderStyle is None and both ReferenceHeaderHeight and TimePeriodHeaderHeight are 0, yet
		// the header shadow values, header font and header brush are still set.
		instance2.weekRangeConfig.HeaderStyle = WeekRangeHeaderStyle.None;
		instance2.weekRangeConfig.Margin = 0;
		instance2.weekRangeConfig.OddMonthsBrush = null;
		instance2.weekRangeConfig.ReferenceHeaderHeight = 0;
		instance2.weekRangeConfig.ShowDayOfWeek = WinForms.State.Enabled;
		instance2.weekRangeConfig.Style.Font = new Font(StringResources.GetString(46482), (float)8, FontStyle.Bold);
		instance2.weekRangeConfig.Style.TextColor = Color.Black;
		instance2.weekRangeConfig.Style.TextShadowStyle = ShadowStyle.None;
		instance2.weekRangeConfig.Style.TextShadowColor = Color.Black;
		instance2.weekRangeConfig.Style.TextShadowOffset = 2;
		instance2.weekRangeConfig.Style.TextAlignment = TextAlignment.MiddleCenter;
		instance2.weekRangeConfig.Style.TextLeftMargin = 0;
		instance2.weekRangeConfig.Style.TextTopMargin = 0;
		instance2.weekRangeConfig.Style.TextRightMargin = 0;
		instance2.weekRangeConfig.Style.TextBottomMargin = 0;
		instance2.weekRangeConfig.Style.BorderTopColor = Color.Purple;
		instance2.weekRangeConfig.Style.BorderTopWidth = 1;
		instance2.weekRangeConfig.Style.BorderLeftColor = Color.Purple;
		instance2.weekRangeConfig.Style.BorderLeftWidth = 1;
		instance2.weekRangeConfig.Style.BorderBottomColor = Color.Purple;
		instance2.weekRangeConfig.Style.BorderBottomWidth = 1;
		instance2.weekRangeConfig.Style.BorderRightColor = Color.Purple;
		instance2.weekRangeConfig.Style.BorderRightWidth = 1;
		// Unlike the list view, the overall Style uses a black line colour and a transparent
		// FillColor next to the pale RGB(255, 240, 255) brush, with bold MiddleCenter text.
		instance2.weekRangeConfig.Style.LineColor = Color.Black;
		instance2.weekRangeConfig.Style.FillColor = Color.Transparent;
		instance2.weekRangeConfig.Style.Brush = new SolidBrush(Color.FromArgb(255, 240, 255));
		instance2.weekRangeConfig.Style.HeaderFont = new Font(StringResources.GetString(46482), (float)8, FontStyle.Bold);
		instance2.weekRangeConfig.Style.HeaderTextColor = Color.Black;
		instance2.weekRangeConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance2.weekRangeConfig.Style.HeaderTextShadowColor = Color.Black;
		instance2.weekRangeConfig.Style.HeaderTextShadowOffset = 2;
		instance2.weekRangeConfig.Style.HeaderTextLeftMargin = 0;
		instance2.weekRangeConfig.Style.HeaderTextTopMargin = 0;
		instance2.weekRangeConfig.Style.HeaderTextRightMargin = 0;
		instance2.weekRangeConfig.Style.HeaderTextBottomMargin = 0;
		instance2.weekRangeConfig.Style.HeaderBorderTopColor = Color.MediumOrchid;
		instance2.weekRangeConfig.Style.HeaderBorderTopWidth = 1;
		instance2.weekRangeConfig.Style.HeaderBorderLeftColor = Color.MediumOrchid;
		instance2.weekRangeConfig.Style.HeaderBorderLeftWidth = 1;
		instance2.weekRangeConfig.Style.HeaderBorderBottomColor = Color.MediumOrchid;
		instance2.weekRangeConfig.Style.HeaderBorderBottomWidth = 1;
		instance2.weekRangeConfig.Style.HeaderBorderRightColor = Color.MediumOrchid;
		instance2.weekRangeConfig.Style.HeaderBorderRightWidth = 1;
		instance2.weekRangeConfig.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
		instance2.weekRangeConfig.Style.HeaderBrush = ((GraphicObject)headerBrush).Clone() as global::IxvoTran.Drawing.Brush;
		instance2.weekRangeConfig.Style.Image = null;
		instance2.weekRangeConfig.Style.ImageIndex = -2;
		instance2.weekRangeConfig.Style.ImageAlignment = ImageAlignment.Center;
		instance2.weekRangeConfig.Style.ImageTransparency = 255;
		instance2.weekRangeConfig.TimePeriodHeaderHeight = 0;
		// The title format and the title separator come from separate resource keys.
		instance2.weekRangeConfig.TitleFormat = StringResources.GetString(46476);
		instance2.weekRangeConfig.TitleSeparator = StringResources.GetString(46517);
		// WeekPerRow with VisibleRows 5 and VisibleColumns 1 asks for a single column of five week
		// rows.
		instance2.weekRangeConfig.ViewStyle = WeekRangeViewStyle.WeekPerRow;
		instance2.weekRangeConfig.VisibleColumns = 1;
		instance2.weekRangeConfig.VisibleRows = 5;
		#endregion
	}
}
