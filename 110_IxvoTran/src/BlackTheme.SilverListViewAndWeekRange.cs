/*
 * Builds the two silver-grey settings objects for the theme instance held in instance3: one for
 * the list view and one for the week-range view. Each static method creates a new settings object,
 * stores it on instance3, and then assigns every property it sets in one long flat sequence. The
 * result therefore depends only on this code and not on whatever that object held before. Both
 * methods draw on the same small grey palette, take their font faces and format strings from
 * string resources, and repeat identical border, shadow and image values. Neither reads the
 * other's output, so they can run in either order, but instance3 must already be non-null.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
	using System.Drawing;
	using IxvoTran.Drawing;
	using SolidBrush = IxvoTran.Drawing.SolidBrush;

	sealed partial class BlackTheme : Theme
	{
		/// <summary>
		/// Replaces instance3's list-view settings with a newly built object laid out vertically in
		/// day-sized cells. Any list-view settings stored there before are discarded. It throws
		/// NullReferenceException if instance3 is null.
		/// </summary>
		private static void InitializeSilverListViewSettings()
		{
			// This must come first, because every later line writes through
			// instance3.listViewConfig. The new object has to exist before any nested CellSettings
			// or Style property is touched.
			instance3.listViewConfig = new ListViewSettings(null);
			instance3.listViewConfig.ContentsMargin = 1;
			// Date formats are looked up in the string resource table by numeric key rather than
			// written as literals, so changing how a cell date reads means editing the resource,
			// not this line. The first-day-of-year format and the general format use the same key.
			instance3.listViewConfig.CellSettings.FirstDayOfMonthFormat = StringResources.GetString(46973);
			instance3.listViewConfig.CellSettings.FirstDayOfYearFormat = StringResources.GetString(46949);
			instance3.listViewConfig.CellSettings.GeneralFormat = StringResources.GetString(46949);
			// The cell header sits on the left edge of each cell, is 20 units deep and is not
			// rotated. The week-range initializer below puts its day headers at the top instead.
			instance3.listViewConfig.CellSettings.HeaderPosition = Position.Left;
			instance3.listViewConfig.CellSettings.HeaderSize = 20;
			instance3.listViewConfig.CellSettings.Margin = 0;
			instance3.listViewConfig.CellSettings.RotateHeader = State.Disabled;
			instance3.listViewConfig.CellSettings.ShowToday = State.Enabled;
			// Every font face in this method comes from the same resource key; only the size (7 or
			// 8 points) and the bold flag change. Each assignment constructs its own Font, so no
			// two styles share a Font object.
			instance3.listViewConfig.CellSettings.Style.Font = new Font(StringResources.GetString(46946), 7f);
			// Body text for cells and group headers uses the 96,96,96 grey, while headers and the
			// main style use the darker 64,64,64. Keep these pairs consistent if the palette
			// changes, because both methods repeat them.
			instance3.listViewConfig.CellSettings.Style.TextColor = Color.FromArgb(96, 96, 96);
			instance3.listViewConfig.CellSettings.Style.TextShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.CellSettings.Style.TextShadowColor = Color.Black;
			instance3.listViewConfig.CellSettings.Style.TextShadowOffset = 2;
			instance3.listViewConfig.CellSettings.Style.TextAlignment = TextAlignment.TopLeft;
			instance3.listViewConfig.CellSettings.Style.TextLeftMargin = 0;
			instance3.listViewConfig.CellSettings.Style.TextTopMargin = 0;
			instance3.listViewConfig.CellSettings.Style.TextRightMargin = 0;
			instance3.listViewConfig.CellSettings.Style.TextBottomMargin = 0;
			instance3.listViewConfig.CellSettings.Style.BorderTopColor = Color.Silver;
			instance3.listViewConfig.CellSettings.Style.BorderTopWidth = 1;
			instance3.listViewConfig.CellSettings.Style.BorderLeftColor = Color.Silver;
			instance3.listViewConfig.CellSettings.Style.BorderLeftWidth = 1;
			instance3.listViewConfig.CellSettings.Style.BorderBottomColor = Color.Silver;
			instance3.listViewConfig.CellSettings.Style.BorderBottomWidth = 1;
			instance3.listViewConfig.CellSettings.Style.BorderRightColor = Color.Silver;
			instance3.listViewConfig.CellSettings.Style.BorderRightWidth = 1;
			instance3.listViewConfig.CellSettings.Style.LineColor = Color.Gray;
			instance3.listViewConfig.CellSettings.Style.FillColor = Color.White;
			// The cell body gets a null Brush, whereas the group header and the main Style each
			// get a solid 240 grey brush. FillColor is still set to white.
			instance3.listViewConfig.CellSettings.Style.Brush = null;
			instance3.listViewConfig.CellSettings.Style.HeaderFont = new Font(StringResources.GetString(46946), 7f);
			instance3.listViewConfig.CellSettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.listViewConfig.CellSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.CellSettings.Style.HeaderTextShadowColor = Color.Black;
			instance3.listViewConfig.CellSettings.Style.HeaderTextShadowOffset = 2;
			instance3.listViewConfig.CellSettings.Style.HeaderTextLeftMargin = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderTextTopMargin = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderTextRightMargin = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderTextBottomMargin = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderTopColor = Color.White;
			// Every cell-header border width is 0, even though colours are assigned to them. The
			// group header and main Style headers use a width of 1 on all four sides.
			instance3.listViewConfig.CellSettings.Style.HeaderBorderTopWidth = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderLeftColor = Color.White;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderLeftWidth = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderBottomColor = Color.Gray;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderBottomWidth = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderRightColor = Color.Gray;
			instance3.listViewConfig.CellSettings.Style.HeaderBorderRightWidth = 0;
			instance3.listViewConfig.CellSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
			// A solid 210 grey fills the cell header strip. Across both methods the grey steps are
			// 240 for bodies, 225 for alternating shading, 210 for day and cell headers, and 192
			// as the gradient end.
			instance3.listViewConfig.CellSettings.Style.HeaderBrush = new SolidBrush(Color.FromArgb(210, 210, 210));
			instance3.listViewConfig.CellSettings.Style.Image = null;
			instance3.listViewConfig.CellSettings.Style.ImageIndex = -2;
			instance3.listViewConfig.CellSettings.Style.ImageAlignment = ImageAlignment.Center;
			instance3.listViewConfig.CellSettings.Style.ImageTransparency = 255;
			// Alpha 0 makes TodayColor fully transparent white. Of the two today colours, only
			// TodayFillColor (orange) is opaque, and ShowToday is enabled above.
			instance3.listViewConfig.CellSettings.TodayColor = Color.FromArgb(0, 255, 255, 255);
			instance3.listViewConfig.CellSettings.TodayFillColor = Color.Orange;
			instance3.listViewConfig.CellSpacing = 0;
			instance3.listViewConfig.CellUnits = TimeUnit.Day;
			instance3.listViewConfig.EnableMilestoneMode = State.Disabled;
			instance3.listViewConfig.FilterWeekends = State.Disabled;
			instance3.listViewConfig.EnableSnapping = State.Disabled;
			instance3.listViewConfig.EnableVirtualItemSpace = State.Disabled;
			// Shading alternates by week: even weeks get a solid 225 grey brush, and OddWeeksBrush
			// is set to null further down, so only one set of weeks receives a fill. The
			// week-range initializer repeats this pattern for months.
			instance3.listViewConfig.EvenWeeksBrush = new SolidBrush(Color.FromArgb(225, 225, 225));
			instance3.listViewConfig.FreeDrag = State.Disabled;
			instance3.listViewConfig.GroupHeaderSize = 24;
			instance3.listViewConfig.GroupHeaderStyle.Font = new Font(StringResources.GetString(46946), 7f);
			instance3.listViewConfig.GroupHeaderStyle.TextColor = Color.FromArgb(96, 96, 96);
			instance3.listViewConfig.GroupHeaderStyle.TextShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.GroupHeaderStyle.TextShadowColor = Color.Black;
			instance3.listViewConfig.GroupHeaderStyle.TextShadowOffset = 2;
			instance3.listViewConfig.GroupHeaderStyle.TextAlignment = TextAlignment.TopLeft;
			instance3.listViewConfig.GroupHeaderStyle.TextLeftMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.TextTopMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.TextRightMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.TextBottomMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.BorderTopColor = Color.Silver;
			instance3.listViewConfig.GroupHeaderStyle.BorderTopWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.BorderLeftColor = Color.Silver;
			instance3.listViewConfig.GroupHeaderStyle.BorderLeftWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.BorderBottomColor = Color.Silver;
			instance3.listViewConfig.GroupHeaderStyle.BorderBottomWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.BorderRightColor = Color.Silver;
			instance3.listViewConfig.GroupHeaderStyle.BorderRightWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.LineColor = Color.Gray;
			instance3.listViewConfig.GroupHeaderStyle.FillColor = Color.White;
			instance3.listViewConfig.GroupHeaderStyle.Brush = new SolidBrush(Color.FromArgb(240, 240, 240));
			// Group header text is bold at 7 points, while the cell header font above is regular.
			// ShowGroupHeader is set to Disabled further down, yet the full group-header style is
			// still assigned here.
			instance3.listViewConfig.GroupHeaderStyle.HeaderFont = new Font(StringResources.GetString(46946), 7f, FontStyle.Bold);
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextShadowColor = Color.Black;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextShadowOffset = 2;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextLeftMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextTopMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextRightMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextBottomMargin = 0;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderTopColor = Color.White;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderTopWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderLeftColor = Color.White;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderLeftWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderBottomColor = Color.Gray;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderBottomWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderRightColor = Color.Gray;
			instance3.listViewConfig.GroupHeaderStyle.HeaderBorderRightWidth = 1;
			instance3.listViewConfig.GroupHeaderStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
			// GDI+'s LinearGradientBrush lives in System.Drawing.Drawing2D, which is not imported,
			// so this name resolves to IxvoTran.Drawing. It runs from 240 grey to 192 grey with
			// 90f as its third argument. The same gradient is used for the main Style header here
			// and the week-range Style header.
			instance3.listViewConfig.GroupHeaderStyle.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90f);
			instance3.listViewConfig.GroupHeaderStyle.Image = null;
			instance3.listViewConfig.GroupHeaderStyle.ImageIndex = -2;
			instance3.listViewConfig.GroupHeaderStyle.ImageAlignment = ImageAlignment.Center;
			instance3.listViewConfig.GroupHeaderStyle.ImageTransparency = 255;
			// Alpha 100 out of 255 gives black at about 39% opacity, with an offset of 3.
			// HeaderShadowStyle is set to None on the next lines. The week-range method repeats
			// this same colour, offset and style trio.
			instance3.listViewConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
			instance3.listViewConfig.HeaderShadowOffset = 3;
			instance3.listViewConfig.HeaderShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.HeaderSize = 50;
			instance3.listViewConfig.MainHeaderSize = 24;
			instance3.listViewConfig.FooterSize = 24;
			instance3.listViewConfig.SubHeaderSize = 24;
			instance3.listViewConfig.SubHeaderDivisions = 7;
			// HeaderStyle is a flags value: the bitwise OR turns on both the title and a subheader
			// per cell. Each subheader is split into 7 divisions by the line above.
			instance3.listViewConfig.HeaderStyle = ListViewHeaderStyles.Title | ListViewHeaderStyles.SubheaderPerCell;
			// With CellUnits set to Day, 14 cells cover fourteen days. VisibleCells is 7 and
			// VisibleColumns is 1 at the end of the method, so seven of those fourteen cells fit
			// in the single visible column, and ScrollStep is 1.
			instance3.listViewConfig.NumberOfCells = 14;
			instance3.listViewConfig.OddWeeksBrush = null;
			instance3.listViewConfig.Orientation = Orientation.Vertical;
			// Rotation of header and group-header text is switched on here, while the per-cell
			// RotateHeader in CellSettings was disabled. These are separate switches and must be
			// changed independently.
			instance3.listViewConfig.RotateHeaderTexts = State.Enabled;
			instance3.listViewConfig.RotateGroupHeaderTexts = State.Enabled;
			// SnapUnit is set to seconds while EnableSnapping above is Disabled. Review both
			// together when turning snapping on.
			instance3.listViewConfig.SnapUnit = TimeUnit.Second;
			instance3.listViewConfig.ScrollStep = 1;
			instance3.listViewConfig.ShowGroupHeader = State.Disabled;
			instance3.listViewConfig.ShowNavigationButtons = State.Disabled;
			// The main list-view style is the only one in this method with an 8-point regular text
			// font. Its header font, gradient and header border widths of 1 match the group-header
			// style, so the two need to be edited together to stay alike.
			instance3.listViewConfig.Style.Font = new Font(StringResources.GetString(46946), 8f);
			instance3.listViewConfig.Style.TextColor = Color.FromArgb(64, 64, 64);
			instance3.listViewConfig.Style.TextShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.Style.TextShadowColor = Color.Black;
			instance3.listViewConfig.Style.TextShadowOffset = 2;
			instance3.listViewConfig.Style.TextAlignment = TextAlignment.TopLeft;
			instance3.listViewConfig.Style.TextLeftMargin = 0;
			instance3.listViewConfig.Style.TextTopMargin = 0;
			instance3.listViewConfig.Style.TextRightMargin = 0;
			instance3.listViewConfig.Style.TextBottomMargin = 0;
			instance3.listViewConfig.Style.BorderTopColor = Color.Silver;
			instance3.listViewConfig.Style.BorderTopWidth = 1;
			instance3.listViewConfig.Style.BorderLeftColor = Color.Silver;
			instance3.listViewConfig.Style.BorderLeftWidth = 1;
			instance3.listViewConfig.Style.BorderBottomColor = Color.Silver;
			instance3.listViewConfig.Style.BorderBottomWidth = 1;
			instance3.listViewConfig.Style.BorderRightColor = Color.Silver;
			instance3.listViewConfig.Style.BorderRightWidth = 1;
			instance3.listViewConfig.Style.LineColor = Color.Gray;
			instance3.listViewConfig.Style.FillColor = Color.White;
			instance3.listViewConfig.Style.Brush = new SolidBrush(Color.FromArgb(240, 240, 240));
			instance3.listViewConfig.Style.HeaderFont = new Font(StringResources.GetString(46946), 7f, FontStyle.Bold);
			instance3.listViewConfig.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.listViewConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.listViewConfig.Style.HeaderTextShadowColor = Color.Black;
			instance3.listViewConfig.Style.HeaderTextShadowOffset = 2;
			instance3.listViewConfig.Style.HeaderTextLeftMargin = 0;
			instance3.listViewConfig.Style.HeaderTextTopMargin = 0;
			instance3.listViewConfig.Style.HeaderTextRightMargin = 0;
			instance3.listViewConfig.Style.HeaderTextBottomMargin = 0;
			instance3.listViewConfig.Style.HeaderBorderTopColor = Color.White;
			instance3.listViewConfig.Style.HeaderBorderTopWidth = 1;
			instance3.listViewConfig.Style.HeaderBorderLeftColor = Color.White;
			instance3.listViewConfig.Style.HeaderBorderLeftWidth = 1;
			instance3.listViewConfig.Style.HeaderBorderBottomColor = Color.Gray;
			instance3.listViewConfig.Style.HeaderBorderBottomWidth = 1;
			instance3.listViewConfig.Style.HeaderBorderRightColor = Color.Gray;
			instance3.listViewConfig.Style.HeaderBorderRightWidth = 1;
			instance3.listViewConfig.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
			instance3.listViewConfig.Style.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90f);
			instance3.listViewConfig.Style.Image = null;
			instance3.listViewConfig.Style.ImageIndex = -2;
			instance3.listViewConfig.Style.ImageAlignment = ImageAlignment.Center;
			instance3.listViewConfig.Style.ImageTransparency = 255;
			instance3.listViewConfig.TotalLaneCount = 0;
			// Title, subtitle and main header formats each come from their own resource key. The
			// footer format on the line after is a literal instead of a resource.
			instance3.listViewConfig.TitleFormat = StringResources.GetString(46879);
			instance3.listViewConfig.SubTitleFormat = StringResources.GetString(46851);
			instance3.listViewConfig.MainHeaderFormat = StringResources.GetString(46896);
			instance3.listViewConfig.FooterFormat = "";
			instance3.listViewConfig.VisibleColumns = 1;
			instance3.listViewConfig.VisibleCells = 7;
		}

		/// <summary>
		/// Does the same for the week-range view: it replaces instance3.weekRangeConfig with a new
		/// object and fills it in. Like the list-view initializer, it needs instance3 to be
		/// non-null and discards any earlier week-range settings.
		/// </summary>
		private static void InitializeSilverWeekRangeSettings()
		{
			// This is created before any property assignment for the same reason as the list-view
			// object: every later line dereferences weekRangeConfig.
			instance3.weekRangeConfig = new WeekRangeSettings(null);
			instance3.weekRangeConfig.DayDistance = 0;
			instance3.weekRangeConfig.DayNamesHeaderHeight = 24;
			// Day names are shown as single letters in a header row 24 units high. ShowDayOfWeek
			// is enabled further down.
			instance3.weekRangeConfig.DayOfWeekFormat = DayOfWeekFormat.SingleLetter;
			// Day date formats use their own resource keys, separate from the list view's. As
			// there, the first-day-of-year format and the general format share one key.
			instance3.weekRangeConfig.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(46812);
			instance3.weekRangeConfig.DaySettings.FirstDayOfYearFormat = StringResources.GetString(46789);
			instance3.weekRangeConfig.DaySettings.GeneralFormat = StringResources.GetString(46789);
			// Day headers sit at the top of each day, while list-view cell headers sit on the
			// left. Both are 20 units deep and unrotated.
			instance3.weekRangeConfig.DaySettings.HeaderPosition = Position.Top;
			instance3.weekRangeConfig.DaySettings.HeaderSize = 20;
			instance3.weekRangeConfig.DaySettings.Margin = 0;
			instance3.weekRangeConfig.DaySettings.RotateHeader = State.Disabled;
			instance3.weekRangeConfig.DaySettings.ShowToday = State.Enabled;
			// The week-range fonts use a different resource key from the list-view fonts. Changing
			// one theme view's font face therefore does not change the other.
			instance3.weekRangeConfig.DaySettings.Style.Font = new Font(StringResources.GetString(46786), 7f);
			instance3.weekRangeConfig.DaySettings.Style.TextColor = Color.FromArgb(96, 96, 96);
			instance3.weekRangeConfig.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
			instance3.weekRangeConfig.DaySettings.Style.TextShadowColor = Color.Black;
			instance3.weekRangeConfig.DaySettings.Style.TextShadowOffset = 2;
			instance3.weekRangeConfig.DaySettings.Style.TextAlignment = TextAlignment.TopLeft;
			instance3.weekRangeConfig.DaySettings.Style.TextLeftMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.TextTopMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.TextRightMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.TextBottomMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.BorderTopColor = Color.Silver;
			instance3.weekRangeConfig.DaySettings.Style.BorderTopWidth = 1;
			instance3.weekRangeConfig.DaySettings.Style.BorderLeftColor = Color.Silver;
			instance3.weekRangeConfig.DaySettings.Style.BorderLeftWidth = 1;
			instance3.weekRangeConfig.DaySettings.Style.BorderBottomColor = Color.Silver;
			instance3.weekRangeConfig.DaySettings.Style.BorderBottomWidth = 1;
			instance3.weekRangeConfig.DaySettings.Style.BorderRightColor = Color.Silver;
			instance3.weekRangeConfig.DaySettings.Style.BorderRightWidth = 1;
			instance3.weekRangeConfig.DaySettings.Style.LineColor = Color.Gray;
			instance3.weekRangeConfig.DaySettings.Style.FillColor = Color.White;
			instance3.weekRangeConfig.DaySettings.Style.Brush = null;
			instance3.weekRangeConfig.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(46786), 7f);
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextShadowColor = Color.Black;
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextShadowOffset = 2;
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextLeftMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextTopMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextRightMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextBottomMargin = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderTopColor = Color.White;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderTopWidth = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderLeftColor = Color.White;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderLeftWidth = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderBottomColor = Color.Gray;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderBottomWidth = 0;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderRightColor = Color.Gray;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBorderRightWidth = 0;
			// Day header text is aligned top-right, with all four header border widths at 0. It
			// sits on the same solid 210 grey header fill that list-view cells use.
			instance3.weekRangeConfig.DaySettings.Style.HeaderTextAlignment = TextAlignment.TopRight;
			instance3.weekRangeConfig.DaySettings.Style.HeaderBrush = new SolidBrush(Color.FromArgb(210, 210, 210));
			instance3.weekRangeConfig.DaySettings.Style.Image = null;
			instance3.weekRangeConfig.DaySettings.Style.ImageIndex = -2;
			instance3.weekRangeConfig.DaySettings.Style.ImageAlignment = ImageAlignment.Center;
			instance3.weekRangeConfig.DaySettings.Style.ImageTransparency = 255;
			instance3.weekRangeConfig.DaySettings.TodayColor = Color.FromArgb(0, 255, 255, 255);
			instance3.weekRangeConfig.DaySettings.TodayFillColor = Color.Orange;
			// Shading alternates by month here rather than by week: even months get the 225 grey
			// brush and OddMonthsBrush is set to null below.
			instance3.weekRangeConfig.EvenMonthsBrush = new SolidBrush(Color.FromArgb(225, 225, 225));
			// GroupWeekends is enabled with its own separator string from resources. That
			// separator is distinct from the TitleSeparator assigned near the end of the method.
			instance3.weekRangeConfig.GroupWeekends = State.Enabled;
			instance3.weekRangeConfig.GroupWeekendsTitleSeparator = StringResources.GetString(46843);
			instance3.weekRangeConfig.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
			instance3.weekRangeConfig.HeaderShadowOffset = 3;
			instance3.weekRangeConfig.HeaderShadowStyle = ShadowStyle.None;
			// HeaderStyle is None here, and ReferenceHeaderHeight and TimePeriodHeaderHeight are
			// both set to 0 in this method.
			instance3.weekRangeConfig.HeaderStyle = WeekRangeHeaderStyle.None;
			instance3.weekRangeConfig.Margin = 1;
			instance3.weekRangeConfig.OddMonthsBrush = null;
			instance3.weekRangeConfig.ReferenceHeaderHeight = 0;
			instance3.weekRangeConfig.ShowDayOfWeek = State.Enabled;
			// The week-range main style uses a bold 7-point text font and a bold 8-point header
			// font. Its text is centred, unlike the top-left text of the list-view main style.
			instance3.weekRangeConfig.Style.Font = new Font(StringResources.GetString(46786), 7f, FontStyle.Bold);
			instance3.weekRangeConfig.Style.TextColor = Color.FromArgb(96, 96, 96);
			instance3.weekRangeConfig.Style.TextShadowStyle = ShadowStyle.None;
			instance3.weekRangeConfig.Style.TextShadowColor = Color.Black;
			instance3.weekRangeConfig.Style.TextShadowOffset = 2;
			instance3.weekRangeConfig.Style.TextAlignment = TextAlignment.MiddleCenter;
			instance3.weekRangeConfig.Style.TextLeftMargin = 0;
			instance3.weekRangeConfig.Style.TextTopMargin = 0;
			instance3.weekRangeConfig.Style.TextRightMargin = 0;
			instance3.weekRangeConfig.Style.TextBottomMargin = 0;
			instance3.weekRangeConfig.Style.BorderTopColor = Color.Silver;
			instance3.weekRangeConfig.Style.BorderTopWidth = 1;
			instance3.weekRangeConfig.Style.BorderLeftColor = Color.Silver;
			instance3.weekRangeConfig.Style.BorderLeftWidth = 1;
			instance3.weekRangeConfig.Style.BorderBottomColor = Color.Silver;
			instance3.weekRangeConfig.Style.BorderBottomWidth = 1;
			instance3.weekRangeConfig.Style.BorderRightColor = Color.Silver;
			instance3.weekRangeConfig.Style.BorderRightWidth = 1;
			instance3.weekRangeConfig.Style.LineColor = Color.Gray;
			// FillColor is Transparent while Brush is a solid 240 grey, so both are set. In the
			// list-view main style, by contrast, FillColor is white.
			instance3.weekRangeConfig.Style.FillColor = Color.Transparent;
			instance3.weekRangeConfig.Style.Brush = new SolidBrush(Color.FromArgb(240, 240, 240));
			instance3.weekRangeConfig.Style.HeaderFont = new Font(StringResources.GetString(46786), 8f, FontStyle.Bold);
			instance3.weekRangeConfig.Style.HeaderTextColor = Color.FromArgb(64, 64, 64);
			instance3.weekRangeConfig.Style.HeaderTextShadowStyle = ShadowStyle.None;
			instance3.weekRangeConfig.Style.HeaderTextShadowColor = Color.Black;
			instance3.weekRangeConfig.Style.HeaderTextShadowOffset = 2;
			instance3.weekRangeConfig.Style.HeaderTextLeftMargin = 0;
			instance3.weekRangeConfig.Style.HeaderTextTopMargin = 0;
			instance3.weekRangeConfig.Style.HeaderTextRightMargin = 0;
			instance3.weekRangeConfig.Style.HeaderTextBottomMargin = 0;
			instance3.weekRangeConfig.Style.HeaderBorderTopColor = Color.White;
			instance3.weekRangeConfig.Style.HeaderBorderTopWidth = 1;
			instance3.weekRangeConfig.Style.HeaderBorderLeftColor = Color.White;
			instance3.weekRangeConfig.Style.HeaderBorderLeftWidth = 1;
			instance3.weekRangeConfig.Style.HeaderBorderBottomColor = Color.Gray;
			instance3.weekRangeConfig.Style.HeaderBorderBottomWidth = 1;
			instance3.weekRangeConfig.Style.HeaderBorderRightColor = Color.Gray;
			instance3.weekRangeConfig.Style.HeaderBorderRightWidth = 1;
			instance3.weekRangeConfig.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
			instance3.weekRangeConfig.Style.HeaderBrush = new LinearGradientBrush(Color.FromArgb(240, 240, 240), Color.FromArgb(192, 192, 192), 90f);
			instance3.weekRangeConfig.Style.Image = null;
			instance3.weekRangeConfig.Style.ImageIndex = -2;
			instance3.weekRangeConfig.Style.ImageAlignment = ImageAlignment.Center;
			instance3.weekRangeConfig.Style.ImageTransparency = 255;
			instance3.weekRangeConfig.TimePeriodHeaderHeight = 0;
			instance3.weekRangeConfig.TitleFormat = StringResources.GetString(46841);
			instance3.weekRangeConfig.TitleSeparator = StringResources.GetString(46818);
			// Each row holds one week. With VisibleColumns at 1 and VisibleRows at 5, the view is
			// a single column of five week rows.
			instance3.weekRangeConfig.ViewStyle = WeekRangeViewStyle.WeekPerRow;
			instance3.weekRangeConfig.VisibleColumns = 1;
			instance3.weekRangeConfig.VisibleRows = 5;
		}
	}
