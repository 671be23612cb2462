/*
 * Builds the shared BlackTheme instance and fills in the starting values for a month calendar view
 * and a multi-month range view, assigning each property directly on private fields of that
 * instance. InitializeWindows2003MonthSettings replaces the instance with a new BlackTheme and
 * attaches a MonthSettings object. InitializeWindows2003MonthRangeSettings then attaches a
 * MonthRangeSettings object to whatever instance is current. The two must run in that order, and
 * running the first again afterwards drops the range settings, because it swaps in a fresh object.
 * Text formats and font family names are looked up through StringResources.GetString by numeric id
 * rather than written inline.
 */
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;
using System.Text;
using System.Drawing;
using System.Resources;

internal sealed partial class BlackTheme : Theme
{
	/// <summary>
	/// Calling this a second time replaces the instance object itself, so anything attached to the
	/// old object, monthRangeSettings included, no longer reaches the shared field and has to be
	/// set again.
	/// </summary>
	private static void InitializeWindows2003MonthSettings()
	{
		// Every later assignment, including those in InitializeWindows2003MonthRangeSettings, goes through this
		// shared instance, so it has to be created before anything else is set.
		instance = new BlackTheme();

		// Properties not assigned below keep whatever value the MonthSettings constructor gives
		// them; only the listed ones are overridden here.
		instance.monthSettings = new MonthSettings(null);
		instance.monthSettings.CellLayout = MonthCellLayout.Grid;
		instance.monthSettings.ContentsMargin = 0;
		instance.monthSettings.DayOfWeekFormat = DayOfWeekFormat.Abbreviated;
		// The first-of-month, first-of-year and general day formats all use the same resource id,
		// so those days get identical label formats; giving one of them its own id is what would
		// set it apart.
		instance.monthSettings.DaySettings.FirstDayOfMonthFormat = StringResources.GetString(35055);
		instance.monthSettings.DaySettings.FirstDayOfYearFormat = StringResources.GetString(35055);
		instance.monthSettings.DaySettings.GeneralFormat = StringResources.GetString(35055);
		instance.monthSettings.DaySettings.HeaderPosition = Position.Top;
		instance.monthSettings.DaySettings.HeaderSize = 20;
		instance.monthSettings.DaySettings.Margin = 0;
		instance.monthSettings.DaySettings.RotateHeader = State.Disabled;
		instance.monthSettings.DaySettings.ShowToday = State.Enabled;
		// Each font assignment builds its own Font object, so the day text, day header and month
		// text fonts are three separate instances that share one resource-named family at 8
		// points.
		instance.monthSettings.DaySettings.Style.Font = new Font(StringResources.GetString(35052), 8f);
		// The shadow color and offset are filled in even though the style is None, so every shadow
		// field has a value set here; the same pattern repeats for header text and for both header
		// shadows.
		instance.monthSettings.DaySettings.Style.TextColor = System.Drawing.Color.Gray;
		instance.monthSettings.DaySettings.Style.TextShadowStyle = ShadowStyle.None;
		instance.monthSettings.DaySettings.Style.TextShadowColor = System.Drawing.Color.Black;
		instance.monthSettings.DaySettings.Style.TextShadowOffset = 2;
		instance.monthSettings.DaySettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance.monthSettings.DaySettings.Style.TextLeftMargin = 0;
		instance.monthSettings.DaySettings.Style.TextTopMargin = 0;
		instance.monthSettings.DaySettings.Style.TextRightMargin = 0;
		instance.monthSettings.DaySettings.Style.TextBottomMargin = 0;
		// All four day borders and the grid line share the color (200, 200, 240), but each border
		// width is 0.
		instance.monthSettings.DaySettings.Style.BorderTopColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.BorderTopWidth = 0;
		instance.monthSettings.DaySettings.Style.BorderLeftColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.BorderLeftWidth = 0;
		instance.monthSettings.DaySettings.Style.BorderBottomColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.BorderBottomWidth = 0;
		instance.monthSettings.DaySettings.Style.BorderRightColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.BorderRightWidth = 0;
		instance.monthSettings.DaySettings.Style.LineColor = System.Drawing.Color.FromArgb(200, 200, 240);
		// A White fill with a null Brush leaves the plain color as the only background set for day
		// cells, unlike the month style below, which pairs a Transparent fill with a gradient
		// brush.
		instance.monthSettings.DaySettings.Style.FillColor = System.Drawing.Color.White;
		instance.monthSettings.DaySettings.Style.Brush = null;
		instance.monthSettings.DaySettings.Style.HeaderFont = new Font(StringResources.GetString(35052), 8f);
		instance.monthSettings.DaySettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
		instance.monthSettings.DaySettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance.monthSettings.DaySettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.monthSettings.DaySettings.Style.HeaderTextShadowOffset = 2;
		instance.monthSettings.DaySettings.Style.HeaderTextLeftMargin = 0;
		instance.monthSettings.DaySettings.Style.HeaderTextTopMargin = 0;
		instance.monthSettings.DaySettings.Style.HeaderTextRightMargin = 0;
		instance.monthSettings.DaySettings.Style.HeaderTextBottomMargin = 0;
		instance.monthSettings.DaySettings.Style.HeaderBorderTopColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.HeaderBorderTopWidth = 0;
		instance.monthSettings.DaySettings.Style.HeaderBorderLeftColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.HeaderBorderLeftWidth = 0;
		instance.monthSettings.DaySettings.Style.HeaderBorderBottomColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.HeaderBorderBottomWidth = 0;
		instance.monthSettings.DaySettings.Style.HeaderBorderRightColor = System.Drawing.Color.FromArgb(200, 200, 240);
		instance.monthSettings.DaySettings.Style.HeaderBorderRightWidth = 0;
		instance.monthSettings.DaySettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance.monthSettings.DaySettings.Style.HeaderBrush = null;
		instance.monthSettings.DaySettings.Style.Image = null;
		// Day and month styles use image index -2, while PaddingDaysStyle below uses -1, so the
		// two kinds of cells are given different indexes.
		instance.monthSettings.DaySettings.Style.ImageIndex = -2;
		instance.monthSettings.DaySettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance.monthSettings.DaySettings.Style.ImageTransparency = 255;
		// FromArgb takes alpha first, so (0, 255, 255, 255) is white with alpha 0, a fully
		// transparent color; the only opaque today color set here is the Orange fill on the next
		// line.
		instance.monthSettings.DaySettings.TodayColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
		instance.monthSettings.DaySettings.TodayFillColor = System.Drawing.Color.Orange;
		instance.monthSettings.DaySpacing = 1;
		// Alpha 100 out of 255 makes this black about 39 percent opaque; the range settings use
		// the same color and the same offset of 3.
		instance.monthSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
		instance.monthSettings.HeaderShadowOffset = 3;
		instance.monthSettings.HeaderShadowStyle = ShadowStyle.None;
		instance.monthSettings.HeaderSpacing = 0;
		// The header style is a flag combination, so the title and the month buttons are both
		// enabled at once; clearing one flag with & ~ keeps the other.
		instance.monthSettings.HeaderStyle = MonthHeaderStyles.Title | MonthHeaderStyles.MonthButtons;
		instance.monthSettings.HideTrailingWeeks = State.Disabled;
		// Leading and trailing week counts are both 0, and HideTrailingWeeks is Disabled.
		instance.monthSettings.LeadingWeekCount = 0;
		instance.monthSettings.MainHeaderHeight = 30;
		instance.monthSettings.Margin = 1;
		// PaddingDaysStyle receives only a text color, a header text color and an image index, and
		// both colors are (160, 160, 200); its other style properties keep their constructor
		// values.
		instance.monthSettings.PaddingDaysStyle.TextColor = System.Drawing.Color.FromArgb(160, 160, 200);
		instance.monthSettings.PaddingDaysStyle.HeaderTextColor = System.Drawing.Color.FromArgb(160, 160, 200);
		instance.monthSettings.PaddingDaysStyle.ImageIndex = -1;
		instance.monthSettings.RotateWeekHeaderTexts = State.Disabled;
		instance.monthSettings.ShowDayOfWeek = State.Enabled;
		instance.monthSettings.ShowPaddingDays = State.Enabled;
		instance.monthSettings.ShowPaddingItems = State.Disabled;
		instance.monthSettings.FilterWeekends = State.Disabled;
		// The month-level text font uses the same resource family and size as the day fonts, and
		// its header font below adds FontStyle.Bold.
		instance.monthSettings.Style.Font = new Font(StringResources.GetString(35052), 8f);
		instance.monthSettings.Style.TextColor = System.Drawing.Color.SlateBlue;
		instance.monthSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance.monthSettings.Style.TextShadowColor = System.Drawing.Color.Black;
		instance.monthSettings.Style.TextShadowOffset = 2;
		instance.monthSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		instance.monthSettings.Style.TextLeftMargin = 0;
		instance.monthSettings.Style.TextTopMargin = 0;
		instance.monthSettings.Style.TextRightMargin = 0;
		instance.monthSettings.Style.TextBottomMargin = 0;
		instance.monthSettings.Style.BorderTopColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.BorderTopWidth = 0;
		instance.monthSettings.Style.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.BorderLeftWidth = 0;
		instance.monthSettings.Style.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.BorderBottomWidth = 0;
		instance.monthSettings.Style.BorderRightColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.BorderRightWidth = 0;
		instance.monthSettings.Style.LineColor = System.Drawing.Color.LightSteelBlue;
		// The Transparent fill is paired with a gradient from (220, 220, 240) to White. The same
		// start color also opens the header gradient and is the solid brush color of the range
		// style.
		instance.monthSettings.Style.FillColor = System.Drawing.Color.Transparent;
		instance.monthSettings.Style.Brush = new LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.White, 246f);
		instance.monthSettings.Style.HeaderFont = new Font(StringResources.GetString(35052), 8f, FontStyle.Bold);
		instance.monthSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
		instance.monthSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance.monthSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.monthSettings.Style.HeaderTextShadowOffset = 2;
		instance.monthSettings.Style.HeaderTextLeftMargin = 0;
		instance.monthSettings.Style.HeaderTextTopMargin = 0;
		instance.monthSettings.Style.HeaderTextRightMargin = 0;
		instance.monthSettings.Style.HeaderTextBottomMargin = 0;
		instance.monthSettings.Style.HeaderBorderTopColor = System.Drawing.Color.LightSteelBlue;
		// The day header's border widths are all 0, but the month header draws each of its four
		// LightSteelBlue borders at width 1.
		instance.monthSettings.Style.HeaderBorderTopWidth = 1;
		instance.monthSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.HeaderBorderLeftWidth = 1;
		instance.monthSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.HeaderBorderBottomWidth = 1;
		instance.monthSettings.Style.HeaderBorderRightColor = System.Drawing.Color.LightSteelBlue;
		instance.monthSettings.Style.HeaderBorderRightWidth = 1;
		instance.monthSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// This header gradient, from (220, 220, 240) to (160, 170, 220) at 90f, is repeated as a
		// separate object in the range settings, so editing the values here leaves the range
		// header unchanged.
		instance.monthSettings.Style.HeaderBrush = new LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.FromArgb(160, 170, 220), 90f);
		instance.monthSettings.Style.Image = null;
		instance.monthSettings.Style.ImageIndex = -2;
		instance.monthSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance.monthSettings.Style.ImageTransparency = 255;
		instance.monthSettings.SubHeaderHeight = 16;
		// The title and week header formats come from separate resource ids. WeekHeaderStyle is
		// None and WeekNumbersHeaderWidth is 0, so the week header format is set without a style
		// or width.
		instance.monthSettings.TitleFormat = StringResources.GetString(34974);
		instance.monthSettings.TrailingWeekCount = 0;
		instance.monthSettings.WeekHeaderFormat = StringResources.GetString(34996);
		instance.monthSettings.WeekHeaderStyle = MonthWeekHeaderStyle.None;
		instance.monthSettings.WeekNumbersHeaderWidth = 0;
	}

	/// <summary>
	/// This reads and writes the shared instance without creating it, so it must run after
	/// InitializeWindows2003MonthSettings; called first, the first assignment throws a NullReferenceException.
	/// </summary>
	private static void InitializeWindows2003MonthRangeSettings()
	{
		// As with MonthSettings, only the properties assigned below override the constructor's
		// values.
		instance.monthRangeSettings = new MonthRangeSettings(null);
		instance.monthRangeSettings.ContentsMargin = 0;
		instance.monthRangeSettings.HeaderHeight = 24;
		instance.monthRangeSettings.HeaderShadowColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
		instance.monthRangeSettings.HeaderShadowOffset = 3;
		instance.monthRangeSettings.HeaderShadowStyle = ShadowStyle.None;
		instance.monthRangeSettings.HeaderSpacing = 0;
		// The Title and Buttons flags are combined, the same title-plus-buttons choice as the
		// month header but expressed in the range enum's own flag names.
		instance.monthRangeSettings.HeaderStyle = MonthRangeHeaderStyles.Title | MonthRangeHeaderStyles.Buttons;
		instance.monthRangeSettings.Margin = 1;
		instance.monthRangeSettings.MonthSpacing = 0;
		// These counts agree: 2 months per row times 2 visible rows gives the 4 months in
		// NumberOfMonths, and ScrollInterval is also 4. Changing one of them without the others
		// breaks that match.
		instance.monthRangeSettings.MonthsPerRow = 2;
		instance.monthRangeSettings.NumberOfMonths = 4;
		instance.monthRangeSettings.ScrollInterval = 4;
		// Range fonts are looked up by a different resource id from the month fonts. The header is
		// 9 points bold, against 8 points for body text.
		instance.monthRangeSettings.Style.Font = new Font(StringResources.GetString(34875), 8f);
		instance.monthRangeSettings.Style.TextColor = System.Drawing.Color.DarkSlateBlue;
		instance.monthRangeSettings.Style.TextShadowStyle = ShadowStyle.None;
		instance.monthRangeSettings.Style.TextShadowColor = System.Drawing.Color.Black;
		instance.monthRangeSettings.Style.TextShadowOffset = 2;
		instance.monthRangeSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
		instance.monthRangeSettings.Style.TextLeftMargin = 0;
		instance.monthRangeSettings.Style.TextTopMargin = 0;
		instance.monthRangeSettings.Style.TextRightMargin = 0;
		instance.monthRangeSettings.Style.TextBottomMargin = 0;
		instance.monthRangeSettings.Style.BorderTopColor = System.Drawing.Color.LightSteelBlue;
		// The month style's body borders have width 0, but the range body draws all four borders
		// at width 1 in LightSteelBlue.
		instance.monthRangeSettings.Style.BorderTopWidth = 1;
		instance.monthRangeSettings.Style.BorderLeftColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.BorderLeftWidth = 1;
		instance.monthRangeSettings.Style.BorderBottomColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.BorderBottomWidth = 1;
		instance.monthRangeSettings.Style.BorderRightColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.BorderRightWidth = 1;
		instance.monthRangeSettings.Style.LineColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.FillColor = System.Drawing.Color.White;
		// SolidBrush is qualified with IxvoTran.Drawing because both IxvoTran.Drawing and
		// System.Drawing are imported and System.Drawing also defines a SolidBrush, so the short
		// name would be ambiguous and fail to compile.
		instance.monthRangeSettings.Style.Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.FromArgb(220, 220, 240));
		instance.monthRangeSettings.Style.HeaderFont = new Font(StringResources.GetString(34875), 9f, FontStyle.Bold);
		instance.monthRangeSettings.Style.HeaderTextColor = System.Drawing.Color.DarkSlateBlue;
		instance.monthRangeSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
		instance.monthRangeSettings.Style.HeaderTextShadowColor = System.Drawing.Color.Black;
		instance.monthRangeSettings.Style.HeaderTextShadowOffset = 2;
		instance.monthRangeSettings.Style.HeaderTextLeftMargin = 0;
		instance.monthRangeSettings.Style.HeaderTextTopMargin = 0;
		instance.monthRangeSettings.Style.HeaderTextRightMargin = 0;
		instance.monthRangeSettings.Style.HeaderTextBottomMargin = 0;
		instance.monthRangeSettings.Style.HeaderBorderTopColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.HeaderBorderTopWidth = 1;
		instance.monthRangeSettings.Style.HeaderBorderLeftColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.HeaderBorderLeftWidth = 1;
		instance.monthRangeSettings.Style.HeaderBorderBottomColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.HeaderBorderBottomWidth = 1;
		instance.monthRangeSettings.Style.HeaderBorderRightColor = System.Drawing.Color.LightSteelBlue;
		instance.monthRangeSettings.Style.HeaderBorderRightWidth = 1;
		instance.monthRangeSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
		// Same values as the month header gradient, but built as its own brush object.
		instance.monthRangeSettings.Style.HeaderBrush = new LinearGradientBrush(System.Drawing.Color.FromArgb(220, 220, 240), System.Drawing.Color.FromArgb(160, 170, 220), 90f);
		instance.monthRangeSettings.Style.Image = null;
		instance.monthRangeSettings.Style.ImageIndex = -2;
		instance.monthRangeSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
		instance.monthRangeSettings.Style.ImageTransparency = 255;
		// The title format and the separator between titles both come from resource strings, so
		// changing their text means changing the resources rather than this code.
		instance.monthRangeSettings.TitleFormat = StringResources.GetString(34852);
		instance.monthRangeSettings.TitleSeparator = StringResources.GetString(34857);
		instance.monthRangeSettings.VisibleRows = 2;
	}
}
