/*
 * Builds the list view appearance and layout for this theme by creating one ListViewSettings
 * object, storing it in the static instance4.listViewConfig, and then assigning every property on
 * it in a fixed sequence. The assignments fall into three style blocks (CellSettings.Style, Style
 * and GroupHeaderStyle), followed by sizing, orientation, format and behaviour values. Fonts take
 * their family name from StringResources, and brushes are rebuilt from resource strings through
 * GraphicObject.Deserialize. The method has no parameters and returns nothing, so its only effect
 * is to replace the listViewConfig held by instance4.
 */
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal sealed partial class BlackTheme : IxvoTran.Scheduling.WinForms.Theme
{
	/// <summary>
	/// Reached from a static context, so instance4 must be a static member that the rest of the
	/// theme shares; every call replaces the previous listViewConfig entirely rather than patching
	/// it.
	/// </summary>
	private static void InitializeVistaListViewSettings()
	{
		// The settings object must be created first, because every following line dereferences
		// listViewConfig and would throw NullReferenceException if this assignment moved below
		// them.
		instance4.listViewConfig = new IxvoTran.Scheduling.WinForms.ListViewSettings(null);
		// The Font(string, float) constructor takes an em-size in points, so 8f is an 8-point font
		// whose family name is read from resource 45913; the same key feeds every font in this
		// method.
		instance4.listViewConfig.CellSettings.Style.Font = new Font(StringResources.GetString(45913), 8f);
		instance4.listViewConfig.CellSettings.Style.TextColor = Color.FromArgb(0, 0, 0);
		// Text and its shadow are both black here, with an offset of 1, unlike the outer Style
		// block further down, which draws white text over the same black shadow.
		instance4.listViewConfig.CellSettings.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance4.listViewConfig.CellSettings.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.CellSettings.Style.TextShadowOffset = 1;
		instance4.listViewConfig.CellSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.listViewConfig.CellSettings.Style.TextLeftMargin = 0;
		instance4.listViewConfig.CellSettings.Style.TextTopMargin = 0;
		instance4.listViewConfig.CellSettings.Style.TextRightMargin = 0;
		instance4.listViewConfig.CellSettings.Style.TextBottomMargin = 0;
		// The four-argument FromArgb puts alpha first, so alpha 0 makes each of these border
		// colors fully transparent, and each one is paired with a width of 0 on the line after it.
		instance4.listViewConfig.CellSettings.Style.BorderTopColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.BorderTopWidth = 0;
		instance4.listViewConfig.CellSettings.Style.BorderLeftColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.BorderLeftWidth = 0;
		instance4.listViewConfig.CellSettings.Style.BorderBottomColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.BorderBottomWidth = 0;
		instance4.listViewConfig.CellSettings.Style.BorderRightColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.BorderRightWidth = 0;
		// The three-argument FromArgb always yields an opaque color (alpha 255).
		instance4.listViewConfig.CellSettings.Style.LineColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.CellSettings.Style.FillColor = Color.FromArgb(255, 255, 255);
		// This block sets Brush to null, while the Style and GroupHeaderStyle blocks below assign
		// deserialized brushes to the same property.
		instance4.listViewConfig.CellSettings.Style.Brush = null;
		instance4.listViewConfig.CellSettings.Style.HeaderFont = new Font(StringResources.GetString(45913), 8f);
		instance4.listViewConfig.CellSettings.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance4.listViewConfig.CellSettings.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.CellSettings.Style.HeaderTextShadowOffset = 1;
		instance4.listViewConfig.CellSettings.Style.HeaderTextLeftMargin = 0;
		instance4.listViewConfig.CellSettings.Style.HeaderTextTopMargin = 0;
		instance4.listViewConfig.CellSettings.Style.HeaderTextRightMargin = 0;
		instance4.listViewConfig.CellSettings.Style.HeaderTextBottomMargin = 0;
		instance4.listViewConfig.CellSettings.Style.HeaderBorderTopColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.HeaderBorderTopWidth = 0;
		instance4.listViewConfig.CellSettings.Style.HeaderBorderLeftColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.HeaderBorderLeftWidth = 0;
		// This is the only cell header edge given both an opaque color (alpha 255) and a non-zero
		// width (1); the other three header edges stay transparent with width 0.
		instance4.listViewConfig.CellSettings.Style.HeaderBorderBottomColor = Color.FromArgb(255, 89, 95, 103);
		instance4.listViewConfig.CellSettings.Style.HeaderBorderBottomWidth = 1;
		instance4.listViewConfig.CellSettings.Style.HeaderBorderRightColor = Color.FromArgb(0, 255, 255, 255);
		instance4.listViewConfig.CellSettings.Style.HeaderBorderRightWidth = 0;
		instance4.listViewConfig.CellSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// The explicit cast throws InvalidCastException if the object deserialized from resource
		// 45939 is not an IxvoTran.Drawing.Brush, which would abort the rest of this method and
		// leave listViewConfig partly configured.
		instance4.listViewConfig.CellSettings.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45939));
		instance4.listViewConfig.CellSettings.Style.Image = null;
		// Each of the three style blocks pairs Image = null with ImageIndex = -1, so no style here
		// supplies an image by object or by index.
		instance4.listViewConfig.CellSettings.Style.ImageIndex = -1;
		instance4.listViewConfig.CellSettings.Style.ImageTransparency = 255;
		instance4.listViewConfig.CellSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance4.listViewConfig.CellSettings.Margin = 0;
		instance4.listViewConfig.CellSettings.HeaderPosition = IxvoTran.Scheduling.WinForms.Position.Top;
		// The cell header height of 20 applies together with HeaderPosition Top set on the
		// previous line.
		instance4.listViewConfig.CellSettings.HeaderSize = 20;
		// The today colors below are both the same opaque RGB (255, 140, 0), assigned even though
		// ShowToday is Disabled.
		instance4.listViewConfig.CellSettings.ShowToday = State.Disabled;
		instance4.listViewConfig.CellSettings.TodayColor = Color.FromArgb(255, 140, 0);
		instance4.listViewConfig.CellSettings.TodayFillColor = Color.FromArgb(255, 140, 0);
		// General, first-day-of-month and first-day-of-year formats all read the same resource
		// key, 45869, so cells get one format string regardless of which case applies.
		instance4.listViewConfig.CellSettings.GeneralFormat = StringResources.GetString(45869);
		instance4.listViewConfig.CellSettings.FirstDayOfMonthFormat = StringResources.GetString(45869);
		instance4.listViewConfig.CellSettings.FirstDayOfYearFormat = StringResources.GetString(45869);
		instance4.listViewConfig.CellSettings.RotateHeader = State.Disabled;
		// The Style block repeats the CellSettings.Style property set for the list view as a
		// whole, switching to white text and the opaque color (39, 44, 63) for borders and lines.
		instance4.listViewConfig.Style.Font = new Font(StringResources.GetString(45913), 8f);
		instance4.listViewConfig.Style.TextColor = Color.FromArgb(255, 255, 255);
		instance4.listViewConfig.Style.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance4.listViewConfig.Style.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.Style.TextShadowOffset = 1;
		instance4.listViewConfig.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.listViewConfig.Style.TextLeftMargin = 0;
		instance4.listViewConfig.Style.TextTopMargin = 0;
		instance4.listViewConfig.Style.TextRightMargin = 0;
		instance4.listViewConfig.Style.TextBottomMargin = 0;
		// Body border widths in this block are all 0 while the colors are still assigned, so each
		// edge keeps a defined color alongside its width.
		instance4.listViewConfig.Style.BorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.BorderTopWidth = 0;
		instance4.listViewConfig.Style.BorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.BorderLeftWidth = 0;
		instance4.listViewConfig.Style.BorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.BorderBottomWidth = 0;
		instance4.listViewConfig.Style.BorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.BorderRightWidth = 0;
		instance4.listViewConfig.Style.LineColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.FillColor = Color.FromArgb(255, 255, 255);
		// Deserialized from resource 45788; the same cast rule as the cell header brush applies,
		// so a non-Brush result throws here.
		instance4.listViewConfig.Style.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45788));
		// This header font, and the group header font below, add FontStyle.Bold to the shared
		// 8-point family, while the cell header font above stays regular.
		instance4.listViewConfig.Style.HeaderFont = new Font(StringResources.GetString(45913), 8f, FontStyle.Bold);
		instance4.listViewConfig.Style.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.listViewConfig.Style.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance4.listViewConfig.Style.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.Style.HeaderTextShadowOffset = 1;
		instance4.listViewConfig.Style.HeaderTextLeftMargin = 0;
		instance4.listViewConfig.Style.HeaderTextTopMargin = 0;
		instance4.listViewConfig.Style.HeaderTextRightMargin = 0;
		instance4.listViewConfig.Style.HeaderTextBottomMargin = 0;
		// All four header edges in this block get width 1 and the same opaque color, unlike the
		// cell header, which draws only its bottom edge.
		instance4.listViewConfig.Style.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.HeaderBorderTopWidth = 1;
		instance4.listViewConfig.Style.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.HeaderBorderLeftWidth = 1;
		instance4.listViewConfig.Style.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.HeaderBorderBottomWidth = 1;
		instance4.listViewConfig.Style.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.Style.HeaderBorderRightWidth = 1;
		instance4.listViewConfig.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// The header brush comes from a different resource key (45701) than the body brush
		// (45788), so header and body fill can differ.
		instance4.listViewConfig.Style.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45701));
		instance4.listViewConfig.Style.Image = null;
		instance4.listViewConfig.Style.ImageIndex = -1;
		instance4.listViewConfig.Style.ImageTransparency = 255;
		instance4.listViewConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// GroupHeaderStyle is filled with the same values as Style, apart from its brushes.
		instance4.listViewConfig.GroupHeaderStyle.Font = new Font(StringResources.GetString(45913), 8f);
		instance4.listViewConfig.GroupHeaderStyle.TextColor = Color.FromArgb(255, 255, 255);
		instance4.listViewConfig.GroupHeaderStyle.TextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance4.listViewConfig.GroupHeaderStyle.TextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.GroupHeaderStyle.TextShadowOffset = 1;
		instance4.listViewConfig.GroupHeaderStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance4.listViewConfig.GroupHeaderStyle.TextLeftMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.TextTopMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.TextRightMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.TextBottomMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.BorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.BorderTopWidth = 0;
		instance4.listViewConfig.GroupHeaderStyle.BorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.BorderLeftWidth = 0;
		instance4.listViewConfig.GroupHeaderStyle.BorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.BorderBottomWidth = 0;
		instance4.listViewConfig.GroupHeaderStyle.BorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.BorderRightWidth = 0;
		instance4.listViewConfig.GroupHeaderStyle.LineColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.FillColor = Color.FromArgb(255, 255, 255);
		// Brush and HeaderBrush in this block both come from resource 45676 through two separate
		// Deserialize calls.
		instance4.listViewConfig.GroupHeaderStyle.Brush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45676));
		instance4.listViewConfig.GroupHeaderStyle.HeaderFont = new Font(StringResources.GetString(45913), 8f, FontStyle.Bold);
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextColor = Color.FromArgb(255, 255, 255);
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextShadowColor = Color.FromArgb(0, 0, 0);
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextShadowOffset = 1;
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextLeftMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextTopMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextRightMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextBottomMargin = 0;
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderTopColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderTopWidth = 1;
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderLeftColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderLeftWidth = 1;
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderBottomColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderBottomWidth = 1;
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderRightColor = Color.FromArgb(39, 44, 63);
		instance4.listViewConfig.GroupHeaderStyle.HeaderBorderRightWidth = 1;
		instance4.listViewConfig.GroupHeaderStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// Shares resource key 45676 with the group header Brush set above.
		instance4.listViewConfig.GroupHeaderStyle.HeaderBrush = (IxvoTran.Drawing.Brush)IxvoTran.Drawing.GraphicObject.Deserialize(StringResources.GetString(45676));
		instance4.listViewConfig.GroupHeaderStyle.Image = null;
		instance4.listViewConfig.GroupHeaderStyle.ImageIndex = -1;
		instance4.listViewConfig.GroupHeaderStyle.ImageTransparency = 255;
		instance4.listViewConfig.GroupHeaderStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		// Worked example: CellUnits Day, NumberOfCells 14 and VisibleCells 7 give 14 day cells
		// with 7 of them visible, so the visible range covers half of the cells.
		instance4.listViewConfig.CellUnits = IxvoTran.Scheduling.WinForms.TimeUnit.Day;
		instance4.listViewConfig.NumberOfCells = 14;
		instance4.listViewConfig.VisibleCells = 7;
		// The flags are combined with a bitwise OR, so both Title and SubheaderPerCell are set in
		// a single value.
		instance4.listViewConfig.HeaderStyle = IxvoTran.Scheduling.WinForms.ListViewHeaderStyles.Title | IxvoTran.Scheduling.WinForms.ListViewHeaderStyles.SubheaderPerCell;
		// HeaderSize and MainHeaderSize share 32, and FooterSize and SubHeaderSize share 24.
		instance4.listViewConfig.HeaderSize = 32;
		instance4.listViewConfig.MainHeaderSize = 32;
		instance4.listViewConfig.FooterSize = 24;
		instance4.listViewConfig.SubHeaderSize = 24;
		instance4.listViewConfig.ContentsMargin = 0;
		instance4.listViewConfig.Orientation = IxvoTran.Scheduling.WinForms.Orientation.Horizontal;
		instance4.listViewConfig.ItemOrientation = IxvoTran.Scheduling.WinForms.Orientation.Horizontal;
		instance4.listViewConfig.OddWeeksBrush = null;
		instance4.listViewConfig.EvenWeeksBrush = null;
		// A spacing of 2 applies between cells, while CellSettings.Margin and ContentsMargin are
		// both 0.
		instance4.listViewConfig.CellSpacing = 2;
		// Title, subtitle and main header formats come from three distinct resource keys; the
		// footer format on the line after them is assigned a literal instead.
		instance4.listViewConfig.TitleFormat = StringResources.GetString(48581);
		instance4.listViewConfig.SubTitleFormat = StringResources.GetString(48625);
		instance4.listViewConfig.MainHeaderFormat = StringResources.GetString(48637);
		instance4.listViewConfig.FooterFormat = "";
		instance4.listViewConfig.HeaderShadowStyle = IxvoTran.Scheduling.ShadowStyle.Fading;
		// Alpha 100 out of 255 makes this a partly transparent black, and the offset of 2 is
		// larger than the offset of 1 used for text shadows in the style blocks.
		instance4.listViewConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
		instance4.listViewConfig.HeaderShadowOffset = 2;
		instance4.listViewConfig.RotateHeaderTexts = State.Disabled;
		// Of the rotation switches in this method, this is the only one set to Enabled;
		// RotateHeader and RotateHeaderTexts are both Disabled.
		instance4.listViewConfig.RotateGroupHeaderTexts = State.Enabled;
		instance4.listViewConfig.VisibleColumns = 1;
		// The group header is switched off and its size set to 0, while GroupHeaderStyle above is
		// still fully populated.
		instance4.listViewConfig.ShowGroupHeader = State.Disabled;
		instance4.listViewConfig.GroupHeaderSize = 0;
		instance4.listViewConfig.EnableMilestoneMode = State.Disabled;
		instance4.listViewConfig.FilterWeekends = State.Disabled;
		instance4.listViewConfig.EnableSnapping = State.Disabled;
		instance4.listViewConfig.FreeDrag = State.Disabled;
		instance4.listViewConfig.EnableVirtualItemSpace = State.Disabled;
		// TotalLaneCount stays 0, with EnableVirtualItemSpace Disabled on the line before.
		instance4.listViewConfig.TotalLaneCount = 0;
		instance4.listViewConfig.ShowNavigationButtons = State.Disabled;
		// With ScrollStep 1 and CellUnits Day, each scroll moves by one cell.
		instance4.listViewConfig.ScrollStep = 1;
		// The seven subheader divisions match the VisibleCells value of 7 set earlier.
		instance4.listViewConfig.SubHeaderDivisions = 7;
		// SnapUnit is Second while EnableSnapping is Disabled, so this unit takes effect only if
		// snapping is turned on elsewhere.
		instance4.listViewConfig.SnapUnit = IxvoTran.Scheduling.WinForms.TimeUnit.Second;
	}
}
