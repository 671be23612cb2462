/*
 * Builds a fixed set of default display settings for a scheduling control and keeps them in static
 * state shared by the whole process. The static constructor runs a sequence of Initialize* steps
 * once. Each InitializeStandard* method shown creates one settings object (month view, month range
 * or list view), stores it in an instance field of the object held by the static Instance field,
 * and then fills in its properties one assignment at a time. Font family names and format strings
 * are looked up in StringResources by numeric id, and most colors come from SystemColors. Because
 * every step writes through Instance, that field must hold an object before any of them runs, and
 * calling a method again replaces the object it stored before rather than merging into it.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

[ToolboxItem(false)]
internal sealed partial class BlackTheme : Theme
{
	const string DefaultFontName = "Microsoft Sans Serif";

	/// <summary>
	/// Static, so a single object receives the settings built by every InitializeStandard* method.
	/// Those methods reach the instance fields below only as Instance.field and never through this,
	/// which is why they can be static and run from the static constructor.
	/// </summary>
	static BlackTheme Instance = null;

	static BlackTheme instance = null;

	static BlackTheme instance2 = null;

	static BlackTheme instance3 = null;

	static BlackTheme instance4 = null;

	static BlackTheme instance5 = null;

	static BlackTheme instance6 = null;

	static CustomTheme defaultsBuilder = null;

	// styles
	MonthSettings monthSettings = null;

	/// <summary>
	/// Like monthSettings above, this starts as null. It gets a value only when the matching
	/// InitializeStandard* method builds a fresh object and stores it here through Instance.
	/// </summary>
	MonthRangeSettings monthRangeSettings = null;

	ListViewSettings listViewConfig = null;

	WeekRangeSettings weekRangeConfig = null;

	TimetableSettings timetableSettings = null;

	ResourceViewSettings resourceViewSettings = null;

	ItemSettings itemSettings = null;

	SelectionStyle selectionStyle;

	State itemsVisibleState;

	IxvoTran.Scheduling.Style defaultStyle = null;
	
	State secondaryState;
	
	State tertiaryState;

	// generic styles
	ControlAppearance controlAppearance;

	ControlStyle controlStyle = null;

	/// <summary>
	/// Runs once, before the first use of any static member, and the order of these calls matters.
	/// The InitializeStandard* methods write through Instance, so whichever step assigns Instance must
	/// come before any of them, or they throw NullReferenceException. An exception thrown anywhere
	/// in this chain surfaces as TypeInitializationException and leaves the type unusable for the
	/// life of the process, so each step must not fail.
	/// </summary>
	static BlackTheme() {
		InitializeStandardTheme();
		InitializeWindows2003Theme();
		InitializeLilaTheme();
		InitializeSilverTheme();
		InitializeVistaTheme();
		InitializeBlackTheme();
		InitializeDarkTheme();
		InitializeLightTheme();
	}

	/// <summary>
	/// Private and empty, so objects of this class can only be created by code inside the class,
	/// including its other partial parts. The constructor leaves every instance field at its
	/// initializer, which is null for the settings fields.
	/// </summary>
	private BlackTheme()
	{
	}

	/// <summary>
	/// Builds the month view defaults: grid cell layout, the per-day cell settings and style, the
	/// padding-day style, the month-level style and the header and week-header options. It reads
	/// nothing back, so its result depends only on the constants and the resource lookups it makes.
	/// </summary>
	private static void InitializeStandardMonthSettings()
	{
		// The new object is stored before any property is set because every following line reaches
		// it through Instance.monthSettings. Those lines also read DaySettings, Style and
		// PaddingDaysStyle from the new object and assign into them, so these members must already
		// be non-null when the object is created.
		Instance.monthSettings = new MonthSettings(null);
		Instance.monthSettings.CellLayout = MonthCellLayout.Grid;
		Instance.monthSettings.ContentsMargin = 0;
		Instance.monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		// All three day-label formats use the same resource id, 19621. The first day of a month,
		// the first day of a year and every other day therefore get identical format strings, and
		// changing one id is enough to tell that case apart.
		Instance.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(19621);
		Instance.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(19621);
		Instance.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(19621);
		Instance.monthSettings.DaySettings.HeaderPosition = Position.Top;
		Instance.monthSettings.DaySettings.HeaderSize = 20;
		Instance.monthSettings.DaySettings.Margin = 0;
		Instance.monthSettings.DaySettings.RotateHeader = State.Disabled;
		Instance.monthSettings.DaySettings.ShowToday = State.Disabled;
		// Each style gets its own new Font rather than sharing one instance. The size 8f is in
		// points, the default unit of this System.Drawing.Font constructor, and every font in this
		// method takes its family name from resource 19526.
		Instance.monthSettings.DaySettings.Style.Font = new System.Drawing.Font(StringResources.GetString(19526), 8f, FontStyle.Regular);
		Instance.monthSettings.DaySettings.Style.TextColor = System.Drawing.SystemColors.ControlText;
		Instance.monthSettings.DaySettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		Instance.monthSettings.DaySettings.Style.TextLeftMargin = 0;
		Instance.monthSettings.DaySettings.Style.TextTopMargin = 0;
		Instance.monthSettings.DaySettings.Style.TextRightMargin = 0;
		Instance.monthSettings.DaySettings.Style.TextBottomMargin = 0;
		// Border colors follow a pattern of light top and left edges with dark bottom and right
		// edges. The same pattern is repeated for header borders and in every style block in this
		// file, and every width is set to 0 alongside it.
		Instance.monthSettings.DaySettings.Style.BorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.DaySettings.Style.BorderTopWidth = 0;
		Instance.monthSettings.DaySettings.Style.BorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.DaySettings.Style.BorderLeftWidth = 0;
		Instance.monthSettings.DaySettings.Style.BorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.DaySettings.Style.BorderBottomWidth = 0;
		Instance.monthSettings.DaySettings.Style.BorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.DaySettings.Style.BorderRightWidth = 0;
		Instance.monthSettings.DaySettings.Style.LineColor = System.Drawing.SystemColors.WindowFrame;
		Instance.monthSettings.DaySettings.Style.FillColor = System.Drawing.SystemColors.Window;
		// Day cells get no brush and no header brush. The month-level Style further down is
		// different: it gets a SolidBrush of the same Window color as its FillColor.
		Instance.monthSettings.DaySettings.Style.Brush = null;
		Instance.monthSettings.DaySettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(19526), 8f, FontStyle.Regular);
		Instance.monthSettings.DaySettings.Style.HeaderTextColor = System.Drawing.SystemColors.ControlText;
		Instance.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
		Instance.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
		Instance.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
		Instance.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
		Instance.monthSettings.DaySettings.Style.HeaderBorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
		Instance.monthSettings.DaySettings.Style.HeaderBorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
		Instance.monthSettings.DaySettings.Style.HeaderBorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
		Instance.monthSettings.DaySettings.Style.HeaderBorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
		Instance.monthSettings.DaySettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.monthSettings.DaySettings.Style.HeaderBrush = null;
		Instance.monthSettings.DaySettings.Style.Image = null;
		// Two negative sentinels are in use here. Every full style block sets ImageIndex to -2,
		// and only PaddingDaysStyle below sets -1, so keep the two values distinct when copying
		// blocks.
		Instance.monthSettings.DaySettings.Style.ImageIndex = -2;
		Instance.monthSettings.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		Instance.monthSettings.DaySettings.Style.ImageTransparency = 255;
		// Both today colors are set to Orange even though ShowToday was set to Disabled above, so
		// these values are stored whatever that switch says.
		Instance.monthSettings.DaySettings.TodayColor = System.Drawing.Color.Orange;
		Instance.monthSettings.DaySettings.TodayFillColor = System.Drawing.Color.Orange;
		Instance.monthSettings.DaySpacing = 1;
		// Black with alpha 100 out of 255, which is about 39 percent opaque. It is paired with a
		// 3-unit offset, but the shadow style itself is None.
		Instance.monthSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
		Instance.monthSettings.HeaderShadowOffset = 3;
		Instance.monthSettings.HeaderShadowStyle = ShadowStyle.None;
		Instance.monthSettings.HeaderSpacing = 0;
		// Two header flags are combined with a bitwise OR, so both the title and the month buttons
		// are requested. To add another header part, OR its value into this expression.
		Instance.monthSettings.HeaderStyle = (MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons);
		Instance.monthSettings.HideTrailingWeeks = State.Disabled;
		Instance.monthSettings.LeadingWeekCount = 0;
		// The main header is 30 high and the sub header, set further down, is 16. The same shadow
		// color, offset and None shadow style reappear in the month range and list view settings.
		Instance.monthSettings.MainHeaderHeight = 30;
		Instance.monthSettings.Margin = 1;
		// Only three properties of PaddingDaysStyle are set: both text colors become GrayText and
		// ImageIndex becomes -1. Every other property keeps whatever the newly built MonthSettings
		// gave it.
		Instance.monthSettings.PaddingDaysStyle.TextColor = System.Drawing.SystemColors.GrayText;
		Instance.monthSettings.PaddingDaysStyle.HeaderTextColor = System.Drawing.SystemColors.GrayText;
		Instance.monthSettings.PaddingDaysStyle.ImageIndex = -1;
		Instance.monthSettings.RotateWeekHeaderTexts = State.Disabled;
		Instance.monthSettings.ShowDayOfWeek = State.Enabled;
		Instance.monthSettings.ShowPaddingDays = State.Enabled;
		Instance.monthSettings.ShowPaddingItems = State.Disabled;
		Instance.monthSettings.FilterWeekends = State.Disabled;
		Instance.monthSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(19526), 8f, FontStyle.Regular);
		Instance.monthSettings.Style.TextColor = System.Drawing.SystemColors.ActiveCaption;
		Instance.monthSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.monthSettings.Style.TextLeftMargin = 0;
		Instance.monthSettings.Style.TextTopMargin = 0;
		Instance.monthSettings.Style.TextRightMargin = 0;
		Instance.monthSettings.Style.TextBottomMargin = 0;
		Instance.monthSettings.Style.BorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.Style.BorderTopWidth = 0;
		Instance.monthSettings.Style.BorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.Style.BorderLeftWidth = 0;
		Instance.monthSettings.Style.BorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.Style.BorderBottomWidth = 0;
		Instance.monthSettings.Style.BorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.Style.BorderRightWidth = 0;
		Instance.monthSettings.Style.LineColor = System.Drawing.SystemColors.WindowFrame;
		Instance.monthSettings.Style.FillColor = System.Drawing.SystemColors.Window;
		Instance.monthSettings.Style.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.Window);
		// Uses the same family id as the body font, 19526, but in Bold, so month headers differ
		// from body text only by weight, both at 8 points.
		Instance.monthSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(19526), 8f, FontStyle.Bold);
		// Header text is HighlightText drawn over a HeaderBrush of ActiveCaption, while the body
		// TextColor above is also ActiveCaption. SystemColors values follow the user's Windows
		// color scheme rather than fixed RGB values.
		Instance.monthSettings.Style.HeaderTextColor = System.Drawing.SystemColors.HighlightText;
		Instance.monthSettings.Style.HeaderTextLeftMargin = 0;
		Instance.monthSettings.Style.HeaderTextTopMargin = 0;
		Instance.monthSettings.Style.HeaderTextRightMargin = 0;
		Instance.monthSettings.Style.HeaderTextBottomMargin = 0;
		Instance.monthSettings.Style.HeaderBorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.Style.HeaderBorderTopWidth = 0;
		Instance.monthSettings.Style.HeaderBorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthSettings.Style.HeaderBorderLeftWidth = 0;
		Instance.monthSettings.Style.HeaderBorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.Style.HeaderBorderBottomWidth = 0;
		Instance.monthSettings.Style.HeaderBorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthSettings.Style.HeaderBorderRightWidth = 0;
		Instance.monthSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.monthSettings.Style.HeaderBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
		Instance.monthSettings.Style.Image = null;
		Instance.monthSettings.Style.ImageIndex = -2;
		Instance.monthSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		Instance.monthSettings.Style.ImageTransparency = 255;
		Instance.monthSettings.SubHeaderHeight = 16;
		Instance.monthSettings.TitleFormat = StringResources.GetString(19561);
		Instance.monthSettings.TrailingWeekCount = 0;
		// A week header format is assigned even though WeekHeaderStyle is None and
		// WeekNumbersHeaderWidth is 0, so the string is stored alongside settings that turn that
		// header off.
		Instance.monthSettings.WeekHeaderFormat = StringResources.GetString(19468);
		Instance.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
		Instance.monthSettings.WeekNumbersHeaderWidth = 0;
	}

	/// <summary>
	/// Builds the month range defaults: header and title options, layout counts and one style
	/// block. This style block follows the same pattern as the month-level style, with a different
	/// font resource id.
	/// </summary>
	private static void InitializeStandardMonthRangeSettings()
	{
		// Created and stored before any property is set, for the same reason as in the month
		// settings: each later line reaches the object through Instance.monthRangeSettings and
		// writes into its Style.
		Instance.monthRangeSettings = new MonthRangeSettings(null);
		Instance.monthRangeSettings.ContentsMargin = 0;
		Instance.monthRangeSettings.HeaderHeight = 24;
		Instance.monthRangeSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
		Instance.monthRangeSettings.HeaderShadowOffset = 3;
		Instance.monthRangeSettings.HeaderShadowStyle = ShadowStyle.None;
		Instance.monthRangeSettings.HeaderSpacing = 0;
		Instance.monthRangeSettings.HeaderStyle = (MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons);
		Instance.monthRangeSettings.Margin = 1;
		Instance.monthRangeSettings.MonthSpacing = 0;
		// The layout numbers agree with each other. Two months per row times two visible rows, set
		// at the end of this method, gives 4, the same as NumberOfMonths, and ScrollInterval is
		// also 4.
		Instance.monthRangeSettings.MonthsPerRow = 2;
		Instance.monthRangeSettings.NumberOfMonths = 4;
		Instance.monthRangeSettings.ScrollInterval = 4;
		// The font family comes from resource 20440, not the 19526 used for month settings. Each
		// settings block in this file uses its own id, so changing one view's font means changing
		// only its own id.
		Instance.monthRangeSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(20440), 8f, FontStyle.Regular);
		Instance.monthRangeSettings.Style.TextColor = System.Drawing.SystemColors.ControlText;
		Instance.monthRangeSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		Instance.monthRangeSettings.Style.TextLeftMargin = 0;
		Instance.monthRangeSettings.Style.TextTopMargin = 0;
		Instance.monthRangeSettings.Style.TextRightMargin = 0;
		Instance.monthRangeSettings.Style.TextBottomMargin = 0;
		Instance.monthRangeSettings.Style.BorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthRangeSettings.Style.BorderTopWidth = 0;
		Instance.monthRangeSettings.Style.BorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthRangeSettings.Style.BorderLeftWidth = 0;
		Instance.monthRangeSettings.Style.BorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthRangeSettings.Style.BorderBottomWidth = 0;
		Instance.monthRangeSettings.Style.BorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthRangeSettings.Style.BorderRightWidth = 0;
		Instance.monthRangeSettings.Style.LineColor = System.Drawing.SystemColors.WindowFrame;
		Instance.monthRangeSettings.Style.FillColor = System.Drawing.SystemColors.Window;
		Instance.monthRangeSettings.Style.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.Window);
		Instance.monthRangeSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(20440), 8f, FontStyle.Bold);
		Instance.monthRangeSettings.Style.HeaderTextColor = System.Drawing.SystemColors.HighlightText;
		Instance.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
		Instance.monthRangeSettings.Style.HeaderTextTopMargin = 0;
		Instance.monthRangeSettings.Style.HeaderTextRightMargin = 0;
		Instance.monthRangeSettings.Style.HeaderTextBottomMargin = 0;
		Instance.monthRangeSettings.Style.HeaderBorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthRangeSettings.Style.HeaderBorderTopWidth = 0;
		Instance.monthRangeSettings.Style.HeaderBorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.monthRangeSettings.Style.HeaderBorderLeftWidth = 0;
		Instance.monthRangeSettings.Style.HeaderBorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthRangeSettings.Style.HeaderBorderBottomWidth = 0;
		Instance.monthRangeSettings.Style.HeaderBorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.monthRangeSettings.Style.HeaderBorderRightWidth = 0;
		Instance.monthRangeSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.monthRangeSettings.Style.HeaderBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
		Instance.monthRangeSettings.Style.Image = null;
		Instance.monthRangeSettings.Style.ImageIndex = -2;
		Instance.monthRangeSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		Instance.monthRangeSettings.Style.ImageTransparency = 255;
		// Both the title format and the separator placed between titles come from resources, so
		// their text depends on what StringResources returns for these ids.
		Instance.monthRangeSettings.TitleFormat = StringResources.GetString(20473);
		Instance.monthRangeSettings.TitleSeparator = StringResources.GetString(20357);
		Instance.monthRangeSettings.VisibleRows = 2;
	}

	/// <summary>
	/// Builds the list view defaults: cell settings, a group header style, the header, footer and
	/// subheader sizes, cell counts, scrolling and snapping options, and the main style.
	/// </summary>
	private static void InitializeStandardListViewSettings()
	{
		// Stored first so that every later line can reach it through Instance.listViewConfig.
		// Those lines assign into CellSettings, GroupHeaderStyle and Style, so these members must
		// already be non-null on the new object.
		Instance.listViewConfig = new ListViewSettings(null);
		Instance.listViewConfig.ContentsMargin = 1;
		// Unlike the month view, the first-day-of-month format uses its own id, 20289. The
		// first-day-of-year format and the general format share 20297.
		Instance.listViewConfig.CellSettings.FirstDayOfMonthFormat = StringResources.GetString(20289);
		Instance.listViewConfig.CellSettings.FirstDayOfYearFormat = StringResources.GetString(20297);
		Instance.listViewConfig.CellSettings.GeneralFormat = StringResources.GetString(20297);
		Instance.listViewConfig.CellSettings.HeaderPosition = Position.Top;
		Instance.listViewConfig.CellSettings.HeaderSize = 20;
		Instance.listViewConfig.CellSettings.Margin = 0;
		Instance.listViewConfig.CellSettings.RotateHeader = State.Disabled;
		Instance.listViewConfig.CellSettings.ShowToday = State.Disabled;
		Instance.listViewConfig.CellSettings.Style.Font = new System.Drawing.Font(StringResources.GetString(20342), 8f, FontStyle.Regular);
		Instance.listViewConfig.CellSettings.Style.TextColor = System.Drawing.SystemColors.ControlText;
		Instance.listViewConfig.CellSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		Instance.listViewConfig.CellSettings.Style.TextLeftMargin = 0;
		Instance.listViewConfig.CellSettings.Style.TextTopMargin = 0;
		Instance.listViewConfig.CellSettings.Style.TextRightMargin = 0;
		Instance.listViewConfig.CellSettings.Style.TextBottomMargin = 0;
		Instance.listViewConfig.CellSettings.Style.BorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.CellSettings.Style.BorderTopWidth = 0;
		Instance.listViewConfig.CellSettings.Style.BorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.CellSettings.Style.BorderLeftWidth = 0;
		Instance.listViewConfig.CellSettings.Style.BorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.CellSettings.Style.BorderBottomWidth = 0;
		Instance.listViewConfig.CellSettings.Style.BorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.CellSettings.Style.BorderRightWidth = 0;
		Instance.listViewConfig.CellSettings.Style.LineColor = System.Drawing.SystemColors.WindowFrame;
		Instance.listViewConfig.CellSettings.Style.FillColor = System.Drawing.SystemColors.Window;
		Instance.listViewConfig.CellSettings.Style.Brush = null;
		Instance.listViewConfig.CellSettings.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(20342), 8f, FontStyle.Regular);
		Instance.listViewConfig.CellSettings.Style.HeaderTextColor = System.Drawing.SystemColors.ControlText;
		Instance.listViewConfig.CellSettings.Style.HeaderTextLeftMargin = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderTextTopMargin = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderTextRightMargin = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderTextBottomMargin = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderTopWidth = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderLeftWidth = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderBottomWidth = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.CellSettings.Style.HeaderBorderRightWidth = 0;
		Instance.listViewConfig.CellSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.listViewConfig.CellSettings.Style.HeaderBrush = null;
		Instance.listViewConfig.CellSettings.Style.Image = null;
		Instance.listViewConfig.CellSettings.Style.ImageIndex = -2;
		Instance.listViewConfig.CellSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		Instance.listViewConfig.CellSettings.Style.ImageTransparency = 255;
		Instance.listViewConfig.CellSettings.TodayColor = System.Drawing.Color.Orange;
		Instance.listViewConfig.CellSettings.TodayFillColor = System.Drawing.Color.Orange;
		Instance.listViewConfig.CellSpacing = 1;
		// Cells are counted in days. NumberOfCells, set to 14 further down, is twice VisibleCells,
		// set to 7 at the end, and ScrollStep is 1.
		Instance.listViewConfig.CellUnits = TimeUnit.Day;
		Instance.listViewConfig.EnableMilestoneMode = State.Disabled;
		Instance.listViewConfig.FilterWeekends = State.Disabled;
		// Snapping is disabled here, but SnapUnit is still set to Second further down, so the unit
		// is already stored should snapping be enabled.
		Instance.listViewConfig.EnableSnapping = State.Disabled;
		Instance.listViewConfig.EnableVirtualItemSpace = State.Disabled;
		Instance.listViewConfig.EvenWeeksBrush = null;
		Instance.listViewConfig.FreeDrag = State.Disabled;
		// The group header size is 0 and ShowGroupHeader is set to Disabled below, yet the full
		// GroupHeaderStyle block is still filled in.
		Instance.listViewConfig.GroupHeaderSize = 0;
		Instance.listViewConfig.GroupHeaderStyle.Font = new System.Drawing.Font(StringResources.GetString(20342), 8f, FontStyle.Regular);
		Instance.listViewConfig.GroupHeaderStyle.TextColor = System.Drawing.SystemColors.ControlText;
		Instance.listViewConfig.GroupHeaderStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		Instance.listViewConfig.GroupHeaderStyle.TextLeftMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.TextTopMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.TextRightMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.TextBottomMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.BorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.GroupHeaderStyle.BorderTopWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.BorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.GroupHeaderStyle.BorderLeftWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.BorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.GroupHeaderStyle.BorderBottomWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.BorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.GroupHeaderStyle.BorderRightWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.LineColor = System.Drawing.SystemColors.WindowFrame;
		Instance.listViewConfig.GroupHeaderStyle.FillColor = System.Drawing.SystemColors.Window;
		Instance.listViewConfig.GroupHeaderStyle.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.Window);
		Instance.listViewConfig.GroupHeaderStyle.HeaderFont = new System.Drawing.Font(StringResources.GetString(20342), 8f, FontStyle.Bold);
		Instance.listViewConfig.GroupHeaderStyle.HeaderTextColor = System.Drawing.SystemColors.HighlightText;
		Instance.listViewConfig.GroupHeaderStyle.HeaderTextLeftMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderTextTopMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderTextRightMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderTextBottomMargin = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderTopWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderLeftWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderBottomWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBorderRightWidth = 0;
		Instance.listViewConfig.GroupHeaderStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.listViewConfig.GroupHeaderStyle.HeaderBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
		Instance.listViewConfig.GroupHeaderStyle.Image = null;
		Instance.listViewConfig.GroupHeaderStyle.ImageIndex = -2;
		Instance.listViewConfig.GroupHeaderStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		Instance.listViewConfig.GroupHeaderStyle.ImageTransparency = 255;
		Instance.listViewConfig.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
		Instance.listViewConfig.HeaderShadowOffset = 3;
		Instance.listViewConfig.HeaderShadowStyle = ShadowStyle.None;
		// The overall header size is 80, and the main header, footer and subheader are each 24.
		Instance.listViewConfig.HeaderSize = 80;
		Instance.listViewConfig.MainHeaderSize = 24;
		Instance.listViewConfig.FooterSize = 24;
		Instance.listViewConfig.SubHeaderSize = 24;
		// Seven subheader divisions match the seven visible cells set at the end of this method.
		Instance.listViewConfig.SubHeaderDivisions = 7;
		// Flags are combined with a bitwise OR, requesting the title together with a subheader per
		// cell.
		Instance.listViewConfig.HeaderStyle = (ListViewHeaderStyles.Title | ListViewHeaderStyles.SubheaderPerCell);
		Instance.listViewConfig.NumberOfCells = 14;
		Instance.listViewConfig.OddWeeksBrush = null;
		// A vertical orientation is set together with rotated texts for both the headers and the
		// group headers.
		Instance.listViewConfig.Orientation = Orientation.Vertical;
		Instance.listViewConfig.RotateHeaderTexts = State.Enabled;
		Instance.listViewConfig.RotateGroupHeaderTexts = State.Enabled;
		Instance.listViewConfig.SnapUnit = TimeUnit.Second;
		Instance.listViewConfig.ScrollStep = 1;
		Instance.listViewConfig.ShowGroupHeader = State.Disabled;
		Instance.listViewConfig.ShowNavigationButtons = State.Disabled;
		Instance.listViewConfig.Style.Font = new System.Drawing.Font(StringResources.GetString(20342), 8f, FontStyle.Regular);
		Instance.listViewConfig.Style.TextColor = System.Drawing.SystemColors.ControlText;
		Instance.listViewConfig.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		Instance.listViewConfig.Style.TextLeftMargin = 0;
		Instance.listViewConfig.Style.TextTopMargin = 0;
		Instance.listViewConfig.Style.TextRightMargin = 0;
		Instance.listViewConfig.Style.TextBottomMargin = 0;
		Instance.listViewConfig.Style.BorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.Style.BorderTopWidth = 0;
		Instance.listViewConfig.Style.BorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.Style.BorderLeftWidth = 0;
		Instance.listViewConfig.Style.BorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.Style.BorderBottomWidth = 0;
		Instance.listViewConfig.Style.BorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.Style.BorderRightWidth = 0;
		Instance.listViewConfig.Style.LineColor = System.Drawing.SystemColors.WindowFrame;
		Instance.listViewConfig.Style.FillColor = System.Drawing.SystemColors.Window;
		Instance.listViewConfig.Style.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.Window);
		Instance.listViewConfig.Style.HeaderFont = new System.Drawing.Font(StringResources.GetString(20342), 8f, FontStyle.Bold);
		Instance.listViewConfig.Style.HeaderTextColor = System.Drawing.SystemColors.HighlightText;
		Instance.listViewConfig.Style.HeaderTextLeftMargin = 0;
		Instance.listViewConfig.Style.HeaderTextTopMargin = 0;
		Instance.listViewConfig.Style.HeaderTextRightMargin = 0;
		Instance.listViewConfig.Style.HeaderTextBottomMargin = 0;
		Instance.listViewConfig.Style.HeaderBorderTopColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.Style.HeaderBorderTopWidth = 0;
		Instance.listViewConfig.Style.HeaderBorderLeftColor = System.Drawing.SystemColors.ControlLight;
		Instance.listViewConfig.Style.HeaderBorderLeftWidth = 0;
		Instance.listViewConfig.Style.HeaderBorderBottomColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.Style.HeaderBorderBottomWidth = 0;
		Instance.listViewConfig.Style.HeaderBorderRightColor = System.Drawing.SystemColors.ControlDark;
		Instance.listViewConfig.Style.HeaderBorderRightWidth = 0;
		Instance.listViewConfig.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		Instance.listViewConfig.Style.HeaderBrush = new IxvoTran.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
		Instance.listViewConfig.Style.Image = null;
		Instance.listViewConfig.Style.ImageIndex = -2;
		Instance.listViewConfig.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		Instance.listViewConfig.Style.ImageTransparency = 255;
		Instance.listViewConfig.TotalLaneCount = 0;
		Instance.listViewConfig.TitleFormat = StringResources.GetString(20321);
		Instance.listViewConfig.SubTitleFormat = StringResources.GetString(20276);
		Instance.listViewConfig.MainHeaderFormat = StringResources.GetString(20285);
		// The footer format uses resource 3238, while the list view's other format ids in this
		// method are all in the 20000s.
		Instance.listViewConfig.FooterFormat = StringResources.GetString(3238);
		Instance.listViewConfig.VisibleColumns = 1;
		Instance.listViewConfig.VisibleCells = 7;
	}
}
